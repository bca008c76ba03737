/*
 * Drives a page for building a free-agent bid group, where the first player chosen is the primary
 * player and later ones are ranked contingencies. On appearing, it loads the free-agent pool from
 * the web service. It then rebuilds the current BidGroup from its serialized form and fills each
 * requested player's details from that pool. Add, remove and move commands each build a deep copy,
 * sort it by priority and assign it, so the derived primary and contingency properties refresh.
 * getFilteredPlayerPool rebuilds the visible list from the pool using the search text, position
 * filter and sort column, and Next validates the group before passing it on in serialized form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Command = MvvmHelpers.Commands.Command;

using Guillotine.Shared.Models;
using Guillotine.Services;

namespace Guillotine.ViewModels
{
    /// <summary>
    /// Shell navigation copies the BidGroupSerialized query value into the property of the same
    /// name; Refresh reads it only while CurrentBidGroup is null.
    /// </summary>
    [QueryProperty("BidGroupSerialized", "BidGroupSerialized")]
    public class FAABAddPlayerViewModelObsolete : ViewModelBase
    {
        #region Private Vars

        /// <summary>
        /// Page data fetched in Appearing. Its FreeAgents list is the source for the filtered pool,
        /// for player details and for the add and remove checks, and its FAABBalance feeds
        /// validation. Most handlers dereference it, so they depend on Appearing having run first.
        /// </summary>
        FreeAgentPickupViewModel freeAgentPickupPageVM;
        /// <summary>
        /// Scratch list built by getFilteredPlayerPool and then copied into FilteredPlayerPool in
        /// one ReplaceRange call.
        /// </summary>
        List<FreeAgentForPickup> filteredPlayerPool;
        /// <summary>
        /// Lower-case position code compared against each player's lower-cased Position, or "all"
        /// to skip the position test.
        /// </summary>
        string playerPositionFilter = "all";
        string playerSearchText;
        /// <summary>
        /// The default column "rank" matches no case in getFilteredPlayerPool's sort switches, so
        /// until another column is chosen the list keeps the order of FreeAgents.
        /// </summary>
        string sortColumn = "rank";
        string sortOrder = "asc";
        /// <summary>
        /// Toggled together with searchPanelHeight by FilterBySearch: the height is 50 while the
        /// panel shows and 0 when it is hidden.
        /// </summary>
        bool showSearchPanel;
        int searchPanelHeight;
        Style searchFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];
        /// <summary>
        /// The all-positions frame starts with the active style and each position frame with the
        /// inactive one, matching the initial "all" filter.
        /// </summary>
        Style allPositionsFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterActive"];
        Style qbFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];
        Style rbFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];
        Style wrFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];
        Style teFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];
        string backgroundImageSourceFile = "guillotine_background_full.png";
        #endregion

        #region Public Context Vars

        /// <summary>
        /// Set by Shell from the navigation query; used only as Refresh's fallback source before
        /// any group has been built.
        /// </summary>
        public string BidGroupSerialized { get; set; }
        public string BackgroundImageSourceFile
        {
            get => backgroundImageSourceFile;
            set => SetProperty(ref backgroundImageSourceFile, value);
        }

        public FreeAgentPickupViewModel FreeAgentPickupPageVM { get => freeAgentPickupPageVM; set => SetProperty(ref freeAgentPickupPageVM, value); }

        public ObservableRangeCollection<FreeAgentForPickup> FilteredPlayerPool { get; set; }

        public string PlayerPositionFilter
        {
            get => playerPositionFilter;
            set
            {
                // Filtering runs on every assignment, even when the value is unchanged, so the
                // pool must already be loaded whenever this is set.
                SetProperty(ref playerPositionFilter, value);
                getFilteredPlayerPool();
            }
        }

        BidGroup currentBidGroup;
        public BidGroup CurrentBidGroup
        {
            get => currentBidGroup;
            set
            {
                // SetProperty notifies only when the reference changes. The four derived
                // properties are notified unconditionally because they read the group's player
                // list.
                SetProperty(ref currentBidGroup, value);
                OnPropertyChanged(nameof(PrimaryPlayer));
                OnPropertyChanged(nameof(ContingencyPlayers));
                OnPropertyChanged(nameof(PrimaryPlayerSet));
                OnPropertyChanged(nameof(ContingencyPlayersSet));
            }
        }

        public BidGroupRequestedPlayer PrimaryPlayer
        {
            get
            {
                // Index 0 holds the primary player because every path that assigns the group sorts
                // it by priority first. An empty placeholder is returned instead of null, so
                // bindings always have an object to read.
                if (currentBidGroup != null && currentBidGroup.BidGroupRequestedPlayers.Count > 0)
                    return currentBidGroup.BidGroupRequestedPlayers[0];
                else
                    return new BidGroupRequestedPlayer();
            }
        }

        public List<BidGroupRequestedPlayer> ContingencyPlayers
        {
            get
            {
                if (currentBidGroup != null && currentBidGroup.BidGroupRequestedPlayers.Count > 1)
                {
                    // GetRange(1, Count - 1) takes everything after the primary; with four players
                    // it returns indices 1 to 3.
                    int endIndex = currentBidGroup.BidGroupRequestedPlayers.Count - 1;
                    return currentBidGroup.BidGroupRequestedPlayers.GetRange(1, endIndex);
                }
                else
                    return new List<BidGroupRequestedPlayer>();
            }
        }

        /// <summary>
        /// True once a primary exists, while ContingencyPlayersSet needs at least two players;
        /// these thresholds match PrimaryPlayer and ContingencyPlayers.
        /// </summary>
        public bool PrimaryPlayerSet
        {
            get
            {
                if (currentBidGroup != null && currentBidGroup.BidGroupRequestedPlayers.Count > 0)
                    return true;
                else
                    return false;
            }
        }

        public bool ContingencyPlayersSet
        {
            get
            {
                if (currentBidGroup != null && currentBidGroup.BidGroupRequestedPlayers.Count > 1)
                    return true;
                else
                    return false;
            }
        }

        public string PlayerSearchText
        {
            get => playerSearchText;
            set => SetProperty(ref playerSearchText, value);
        }

        public Style AllPositionsFrameStyle
        {
            get => allPositionsFrameStyle;
            set => SetProperty(ref allPositionsFrameStyle, value);
        }

        public Style QBFrameStyle
        {
            get => qbFrameStyle;
            set => SetProperty(ref qbFrameStyle, value);
        }

        public Style RBFrameStyle
        {
            get => rbFrameStyle;
            set => SetProperty(ref rbFrameStyle, value);
        }

        public Style WRFrameStyle
        {
            get => wrFrameStyle;
            set => SetProperty(ref wrFrameStyle, value);
        }

        public Style TEFrameStyle
        {
            get => teFrameStyle;
            set => SetProperty(ref teFrameStyle, value);
        }

        public bool ShowSearchPanel
        {
            get => showSearchPanel;
            set => SetProperty(ref showSearchPanel, value);
        }

        public int SearchPanelHeight
        {
            get => searchPanelHeight;
            set => SetProperty(ref searchPanelHeight, value);
        }

        public Style SearchFrameStyle
        {
            get => searchFrameStyle;
            set => SetProperty(ref searchFrameStyle, value);
        }

        // Command handlers
        #region Command Handlers

        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand RefreshCommand { get; }
        public AsyncCommand SearchPlayersCommand { get; }
        public AsyncCommand SearchTextChangedCommand { get; }
        public AsyncCommand<FreeAgentForPickup> PlayerCardCommand { get; }
        public AsyncCommand<FreeAgentForPickup> AddPlayerCommand { get; }
        public AsyncCommand<BidGroupRequestedPlayer> MovePlayerDownCommand { get; }
        public AsyncCommand<BidGroupRequestedPlayer> MovePlayerUpCommand { get; }
        public AsyncCommand<BidGroupRequestedPlayer> RemovePlayerCommand { get; }
        public AsyncCommand CancelCommand { get; }
        public AsyncCommand NextCommand { get; }
        /// <summary>
        /// The filter and search-toggle commands are plain Commands, since their handlers only set
        /// properties and filter in memory.
        /// </summary>
        public Command FilterBySearchCommand { get; }
        public Command FilterByAllPositionsCommand { get; }
        public Command FilterByQBCommand { get; }
        public Command FilterByRBCommand { get; }
        public Command FilterByWRCommand { get; }
        public Command FilterByTECommand { get; }
        public AsyncCommand<string> SortByColumnCommand { get; }
        public AsyncCommand ShowExplanationVideoCommand { get; }

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// FilteredPlayerPool is created once here and afterwards refilled with ReplaceRange, so
        /// bindings keep the same collection instance.
        /// </summary>
        public FAABAddPlayerViewModelObsolete()
        {
            Title = "Add Player";
            FilteredPlayerPool = new ObservableRangeCollection<FreeAgentForPickup>();

            #region Command Implementation

            PageAppearingCommand = new AsyncCommand(Appearing);
            RefreshCommand = new AsyncCommand(Refresh);
            SearchPlayersCommand = new AsyncCommand(SearchPlayers);
            SearchTextChangedCommand = new AsyncCommand(SearchTextChanged);
            PlayerCardCommand = new AsyncCommand<FreeAgentForPickup>(ShowPlayerCard);
            AddPlayerCommand = new AsyncCommand<FreeAgentForPickup>(AddPlayer);
            MovePlayerUpCommand = new AsyncCommand<BidGroupRequestedPlayer>(MovePlayerUp);
            MovePlayerDownCommand = new AsyncCommand<BidGroupRequestedPlayer>(MovePlayerDown);
            RemovePlayerCommand = new AsyncCommand<BidGroupRequestedPlayer>(RemovePlayer);
            CancelCommand = new AsyncCommand(Cancel);
            NextCommand = new AsyncCommand(Next);
            FilterBySearchCommand = new Command(FilterBySearch);
            FilterByAllPositionsCommand = new Command(FilterByAllPositions);
            FilterByQBCommand = new Command(FilterByQB);
            FilterByRBCommand = new Command(FilterByRB);
            FilterByWRCommand = new Command(FilterByWR);
            FilterByTECommand = new Command(FilterByTE);
            SortByColumnCommand = new AsyncCommand<string>(SortByColumn);
            ShowExplanationVideoCommand = new AsyncCommand(ShowExplanationVideo);

            #endregion
        }

        #endregion

        #region Trigger Handlers

        /// <summary>
        /// Loads the pool before calling Refresh, because both Refresh and the filter read
        /// FreeAgentPickupPageVM.FreeAgents. The input model carries App.ltuid with fixed values
        /// for the remaining arguments.
        /// </summary>
        private async Task Appearing()
        {
            SetBackgroundImageSource();

            FreeAgentPickupPageVM = await GuillotineWebAPIService.GetFreeAgentAddPlayerVM(new FreeAgentPickupInputModel(App.ltuid, String.Empty, -1, String.Empty));
            await Refresh();
        }

        private async Task Disappearing()
        {
        }
        #endregion

        #region Command Functions

        /// <summary>
        /// Rebuilds the group from its serialized form instead of reusing the existing object, so
        /// player details are refilled against the latest pool. On first appearance CurrentBidGroup
        /// is null and the query value is used.
        /// </summary>
        private async Task Refresh()
        {
            // Update the display prop based on the bid group being edited, else the passed serialized bid group
            BidGroup deserialized = new BidGroup(CurrentBidGroup?.BidGroupSerialized ?? BidGroupSerialized);
            // Sorting before the lookup keeps the primary at index 0 when the group is assigned
            // below.
            deserialized.SortPlayersByPriority();
            foreach (BidGroupRequestedPlayer rp in deserialized.BidGroupRequestedPlayers)
            {
                // Players missing from the current pool keep only the data carried in the
                // serialized form.
                FreeAgentForPickup freeAgentPlayer = freeAgentPickupPageVM.FreeAgents.Find(x => x.PlayerID == rp.PlayerID);
                if (freeAgentPlayer != null)
                    rp.FillPlayerDetails(freeAgentPlayer);
            }

            // Assigned before getFilteredPlayerPool because the filter marks each pool entry as
            // added or not by checking this group.
            CurrentBidGroup = deserialized;
            getFilteredPlayerPool();
        }

        /// <summary>
        /// Applies the current search text. Typing alone does not filter; the list changes only
        /// when this command runs.
        /// </summary>
        private async Task SearchPlayers()
        {
            getFilteredPlayerPool();
        }

        private async Task SearchTextChanged()
        {
            // Only the cleared-text case is handled: the full list is rebuilt through Refresh and
            // the keyboard is closed. Non-empty text waits for SearchPlayersCommand.
            if (String.IsNullOrEmpty(playerSearchText))
            {
                await Refresh();
                DependencyService.Get<IKeyboardHelper>().HideKeyboard();
            }
        }

        /// <summary>
        /// Tapping the active column flips the order. Picking a new column starts at that column's
        /// default, which is descending for the point and percentage columns and ascending
        /// otherwise. Example: when sorted by "prnk" ascending, tapping "projfp" gives descending,
        /// and tapping it again gives ascending.
        /// </summary>
        private async Task SortByColumn(string newSortColumn)
        {
            string currentSortOrder = "asc";

            switch (newSortColumn.ToLower())
            {
                case "projfp":
                case "startperc":
                case "ownperc":
                case "avgfp":
                case "lastfp":
                    currentSortOrder = "desc";
                    break;
            }

            if (newSortColumn == sortColumn)
            {
                if (sortOrder == "asc")
                    sortOrder = "desc";
                else
                    sortOrder = "asc";
            }
            else
                sortOrder = currentSortOrder;

            sortColumn = newSortColumn;

            getFilteredPlayerPool();
        }

        private async Task ShowPlayerCard(FreeAgentForPickup playerSelected)
        {
            if (playerSelected == null)
                return;

            // SourcePageID is fixed and the league comes from App.leagueID; only PlayerID varies
            // with the selection.
            await NavigationUtility.GoToAsync($"PlayerCardPage?SourcePageID={1}&LeagueID={App.leagueID}&PlayerID={playerSelected.PlayerID}");
        }

        /// <summary>
        /// Only players present in the loaded pool can be added, and a player already in the group
        /// is ignored, so duplicates never enter through this path.
        /// </summary>
        private async Task AddPlayer(FreeAgentForPickup player)
        {
            if (player == null)
                return;

            // Check to see if this player is in the entry list
            FreeAgentForPickup entryListPlayer = FreeAgentPickupPageVM.FreeAgents.Find(fa => fa.PlayerID == player.PlayerID);
            if (entryListPlayer == null)
                return;

            if (!CurrentBidGroup.BidGroupRequestedPlayers.Exists(p => p.PlayerID == player.PlayerID))
            {
                // Add this player to the bid group
                bool isPrimary = CurrentBidGroup.BidGroupRequestedPlayers.Count == 0 ? true : false;
                // The first player added becomes primary, and each new player takes the next
                // priority after the current count. Example: with two players already listed, the
                // new one gets priority 3 and lands last after sorting.
                int priority = CurrentBidGroup.BidGroupRequestedPlayers.Count + 1;
                BidGroupRequestedPlayer newPlayerBG = new BidGroupRequestedPlayer(player, isPrimary, priority);

                // A copy is assigned instead of editing the list in place, so SetProperty sees a
                // new reference and the derived properties are re-read.
                BidGroup clone = CurrentBidGroup.DeepCopy();
                clone.BidGroupRequestedPlayers.Add(newPlayerBG);
                clone.SortPlayersByPriority();
                CurrentBidGroup = clone;

                // Only the flag is set here; AddButtonLabel changes the next time
                // getFilteredPlayerPool runs.
                entryListPlayer.AddedToBidGroup = true;
            }
        }

        /// <summary>
        /// Swaps priorities with the entry just above and re-sorts, which relies on the list being
        /// in priority order with neighbouring priorities one apart. Example: with priorities 1, 2
        /// and 3, moving index 2 sets it to 2 and sets index 1 to 3, so after sorting the two
        /// entries trade places.
        /// </summary>
        private async Task MovePlayerUp(BidGroupRequestedPlayer player)
        {
            if (player == null)
                return;

            // Move the passed player up
            if (CurrentBidGroup.BidGroupRequestedPlayers.Exists(p => p.PlayerID == player.PlayerID))
            {
                BidGroupRequestedPlayer bgPlayer = CurrentBidGroup.BidGroupRequestedPlayers.Find(p => p.PlayerID == player.PlayerID);
                int index = CurrentBidGroup.BidGroupRequestedPlayers.IndexOf(bgPlayer);
                // Index 0 is already first, so nothing happens for the primary.
                if (index > 0)
                {
                    int thisPlayerPriority = bgPlayer.Priority;
                    // These writes change the current group's own entries; the deep copy made next
                    // carries them into the newly assigned group.
                    CurrentBidGroup.BidGroupRequestedPlayers[index].Priority = thisPlayerPriority - 1;
                    CurrentBidGroup.BidGroupRequestedPlayers[index - 1].Priority = thisPlayerPriority;
                    BidGroup clone = CurrentBidGroup.DeepCopy();
                    clone.SortPlayersByPriority();
                    CurrentBidGroup = clone;
                }
            }
        }

        /// <summary>
        /// Mirrors MovePlayerUp: the entry takes its priority plus one and the entry below takes
        /// its old priority. The last entry, at endIndex, cannot move down, and an index of -1 is
        /// also skipped.
        /// </summary>
        private async Task MovePlayerDown(BidGroupRequestedPlayer player)
        {
            if (player == null)
                return;

            // Move the passed player down
            if (CurrentBidGroup.BidGroupRequestedPlayers.Exists(p => p.PlayerID == player.PlayerID))
            {
                int endIndex = CurrentBidGroup.BidGroupRequestedPlayers.Count - 1;

                BidGroupRequestedPlayer bgPlayer = CurrentBidGroup.BidGroupRequestedPlayers.Find(p => p.PlayerID == player.PlayerID);
                int index = CurrentBidGroup.BidGroupRequestedPlayers.IndexOf(bgPlayer);
                if (index != -1 && index < endIndex)
                {
                    int thisPlayerPriority = bgPlayer.Priority;
                    CurrentBidGroup.BidGroupRequestedPlayers[index].Priority = thisPlayerPriority + 1;
                    CurrentBidGroup.BidGroupRequestedPlayers[index + 1].Priority = thisPlayerPriority;
                    BidGroup clone = CurrentBidGroup.DeepCopy();
                    clone.SortPlayersByPriority();
                    CurrentBidGroup = clone;
                }
            }
        }

        /// <summary>
        /// Like AddPlayer, this handles only players found in the loaded pool. RemoveAll drops
        /// every entry with the player's ID, and the remaining entries are re-sorted by their
        /// stored Priority values; this method assigns no new priorities.
        /// </summary>
        private async Task RemovePlayer(BidGroupRequestedPlayer player)
        {
            if (player == null)
                return;

            // Check to see if this player is in the entry list
            FreeAgentForPickup entryListPlayer = FreeAgentPickupPageVM.FreeAgents.Find(fa => fa.PlayerID == player.PlayerID);
            if (entryListPlayer == null)
                return;

            if (CurrentBidGroup.BidGroupRequestedPlayers.Exists(p => p.PlayerID == player.PlayerID))
            {
                // Remove this player from the bid group
                BidGroup clone = CurrentBidGroup.DeepCopy();
                clone.BidGroupRequestedPlayers.RemoveAll(p => p.PlayerID == player.PlayerID);
                clone.SortPlayersByPriority();
                CurrentBidGroup = clone;
                // The flag is cleared directly; the button label follows on the next filtering
                // pass.
                entryListPlayer.AddedToBidGroup = false;
            }
        }

        private async Task Cancel()
        {
            // ".." moves back one level in the Shell navigation stack without passing the edited
            // group anywhere.
            await NavigationUtility.GoToAsync("..");
        }

        /// <summary>
        /// The edited group travels only as its serialized string in the query, so the next page
        /// receives BidGroupSerialized and not this object.
        /// </summary>
        private async Task Next()
        {
            // Validate the bid group
            if (AllowTransitionToDropPlayersPage())
                await NavigationUtility.GoToAsync($"FAABDropPlayerPage?BidGroupSerialized={CurrentBidGroup.BidGroupSerialized}");
        }

        /// <summary>
        /// Opens the explanation video in the system's preferred browser, outside the app.
        /// </summary>
        private async Task ShowExplanationVideo()
        {
            await Browser.OpenAsync("https://www.youtube.com/watch?v=-qJ31x3klSQ", BrowserLaunchMode.SystemPreferred);
        }

        #endregion

        #region Helper Functions
        /// <summary>
        /// Rebuilds the visible list from the full pool on each call: search filter, then position
        /// filter, then sort, then one ReplaceRange into the bound collection. It requires both
        /// FreeAgentPickupPageVM and CurrentBidGroup to be set.
        /// </summary>
        private void getFilteredPlayerPool()
        {
            filteredPlayerPool = new List<FreeAgentForPickup>();

            // Search is a case-insensitive substring match on FullName, so "son" matches any name
            // containing it, and empty text passes every player. PlayerPositionFilter is compared
            // as stored, so it must be lower case, like the values the FilterBy methods set.
            foreach (FreeAgentForPickup fa in FreeAgentPickupPageVM.FreeAgents)
            {
                // First, apply player search text filter
                if (String.IsNullOrEmpty(PlayerSearchText) || fa.FullName.ToLower().IndexOf(PlayerSearchText.ToLower()) != -1)
                {
                    // Then, apply position filter
                    if (PlayerPositionFilter.Equals("all") || fa.Position.ToLower().Equals(PlayerPositionFilter))
                    {
                        // set add / remove button display
                        if (CurrentBidGroup.BidGroupRequestedPlayers.Any(p => p.PlayerID == fa.PlayerID))
                        {
                            // Added players are labelled "Remove" and the others "Add"; both
                            // branches use the same button style. The flag and label are rewritten
                            // for each shown player on every pass.
                            fa.AddedToBidGroup = true;
                            fa.AddButtonLabel = "Remove";
                            fa.AddButtonStyle = Application.Current.Resources["SetLineupMoveButton"] as Style;
                        }
                        else
                        {
                            fa.AddedToBidGroup = false;
                            fa.AddButtonLabel = "Add";
                            fa.AddButtonStyle = Application.Current.Resources["SetLineupMoveButton"] as Style;
                        }

                        // Players hidden by a filter keep the flag and label from an earlier pass.
                        filteredPlayerPool.Add(fa);
                    }
                }
            }

            // Sort based upon set column and order
            if (sortOrder == "asc")
            {
                // Column names that match no case, including the default "rank", leave the order
                // in which players were added from FreeAgents. List.Sort is not stable, so players
                // with equal values may change relative order between passes.
                switch (sortColumn.ToLower())
                {
                    case "playername":
                        filteredPlayerPool.Sort((x, y) => x.FirstInitialAndLastName.CompareTo(y.FirstInitialAndLastName));
                        break;
                    case "opp":
                        filteredPlayerPool.Sort((x, y) => x.NextGameOpponent.CompareTo(y.NextGameOpponent));
                        break;
                    case "byeweek":
                        filteredPlayerPool.Sort((x, y) => x.ByeWeek.CompareTo(y.ByeWeek));
                        break;
                    case "projfp":
                        filteredPlayerPool.Sort((x, y) => x.ProjectedFantasyPoints.CompareTo(y.ProjectedFantasyPoints));
                        break;
                    case "prnk":
                        filteredPlayerPool.Sort((x, y) => x.PositionRank.CompareTo(y.PositionRank));
                        break;
                    case "oppprnk":
                        filteredPlayerPool.Sort((x, y) => x.OpponentPositionRank.CompareTo(y.OpponentPositionRank));
                        break;
                    case "startperc":
                        filteredPlayerPool.Sort((x, y) => x.StartingPercentage.CompareTo(y.StartingPercentage));
                        break;
                    case "ownperc":
                        filteredPlayerPool.Sort((x, y) => x.OwnedPercentage.CompareTo(y.OwnedPercentage));
                        break;
                    case "avgfp":
                        filteredPlayerPool.Sort((x, y) => x.AvgFP.CompareTo(y.AvgFP));
                        break;
                    case "lastfp":
                        filteredPlayerPool.Sort((x, y) => x.LastWeekFP.CompareTo(y.LastWeekFP));
                        break;
                }
            }
            else
            {
                // Descending uses the same keys with x and y swapped in each comparison.
                switch (sortColumn.ToLower())
                {
                    case "playername":
                        filteredPlayerPool.Sort((x, y) => y.FirstInitialAndLastName.CompareTo(x.FirstInitialAndLastName));
                        break;
                    case "opp":
                        filteredPlayerPool.Sort((x, y) => y.NextGameOpponent.CompareTo(x.NextGameOpponent));
                        break;
                    case "byeweek":
                        filteredPlayerPool.Sort((x, y) => y.ByeWeek.CompareTo(x.ByeWeek));
                        break;
                    case "projfp":
                        filteredPlayerPool.Sort((x, y) => y.ProjectedFantasyPoints.CompareTo(x.ProjectedFantasyPoints));
                        break;
                    case "prnk":
                        filteredPlayerPool.Sort((x, y) => y.PositionRank.CompareTo(x.PositionRank));
                        break;
                    case "oppprnk":
                        filteredPlayerPool.Sort((x, y) => y.OpponentPositionRank.CompareTo(x.OpponentPositionRank));
                        break;
                    case "startperc":
                        filteredPlayerPool.Sort((x, y) => y.StartingPercentage.CompareTo(x.StartingPercentage));
                        break;
                    case "ownperc":
                        filteredPlayerPool.Sort((x, y) => y.OwnedPercentage.CompareTo(x.OwnedPercentage));
                        break;
                    case "avgfp":
                        filteredPlayerPool.Sort((x, y) => y.AvgFP.CompareTo(x.AvgFP));
                        break;
                    case "lastfp":
                        filteredPlayerPool.Sort((x, y) => y.LastWeekFP.CompareTo(x.LastWeekFP));
                        break;
                }
            }

            // ReplaceRange swaps the collection's contents in one step while keeping the same
            // instance bound to the view.
            FilteredPlayerPool.ReplaceRange(filteredPlayerPool);
        }

        /// <summary>
        /// Each position handler first sets the filter, which re-filters through the
        /// PlayerPositionFilter setter. It then gives the chosen frame the active style and the
        /// other four frames the inactive one.
        /// </summary>
        private void FilterByAllPositions()
        {
            PlayerPositionFilter = "all";
            AllPositionsFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterActive"];
            QBFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];
            RBFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];
            WRFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];
            TEFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];
        }

        private void FilterByQB()
        {
            PlayerPositionFilter = "qb";
            AllPositionsFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];
            QBFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterActive"];
            RBFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];
            WRFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];
            TEFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];
        }

        private void FilterByRB()
        {
            PlayerPositionFilter = "rb";
            AllPositionsFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];
            QBFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];
            RBFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterActive"];
            WRFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];
            TEFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];
        }

        private void FilterByWR()
        {
            PlayerPositionFilter = "wr";
            AllPositionsFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];
            QBFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];
            RBFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];
            WRFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterActive"];
            TEFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];
        }

        private void FilterByTE()
        {
            PlayerPositionFilter = "te";
            AllPositionsFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];
            QBFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];
            RBFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];
            WRFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];
            TEFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterActive"];
        }

        /// <summary>
        /// Closing the panel collapses it, clears the search text and re-filters, so a hidden
        /// search no longer narrows the list; opening only expands it. The flag is flipped last
        /// because both branches test its old value.
        /// </summary>
        private void FilterBySearch()
        {
            if (ShowSearchPanel)
            {
                SearchPanelHeight = 0;
                SearchFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];

                PlayerSearchText = String.Empty;
                getFilteredPlayerPool();
            }
            else
            {
                SearchPanelHeight = 50;
                SearchFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterActive"];
            }

            ShowSearchPanel = !ShowSearchPanel;
        }

        /// <summary>
        /// Validate's result codes map as follows: 1 is valid, 2 means no players, 3 means a bid
        /// outside 1 to the FAAB balance, and 4 means the primary does not hold the highest bid.
        /// Any other code shows the support message with the number. Every failure shows a long
        /// alert and keeps the user on this page.
        /// </summary>
        private bool AllowTransitionToDropPlayersPage()
        {
            int resultCode = CurrentBidGroup.Validate(FreeAgentPickupPageVM.FAABBalance);
            string validationMessage = String.Empty;

            switch (resultCode)
            {
                case 1:
                    return true;
                case 2:
                    validationMessage = "Bid group must have at least one requested player.";
                    DependencyService.Get<IMessage>().LongAlert(validationMessage);
                    return false;
                case 3:
                    validationMessage = "Bid amount must be between 1 and your FAAB balance.";
                    DependencyService.Get<IMessage>().LongAlert(validationMessage);
                    return false;
                case 4:
                    validationMessage = "Primary player must have highest bid.";
                    DependencyService.Get<IMessage>().LongAlert(validationMessage);
                    return false;
                default:
                    validationMessage = "Unknown bid group validation error. Please contact support. Result Code: " + resultCode.ToString();
                    DependencyService.Get<IMessage>().LongAlert(validationMessage);
                    return false;
            }
        }

        /// <summary>
        /// Picks the zombie background when App flags the viewed team as zombie and the standard
        /// one otherwise; Appearing calls this each time the page shows.
        /// </summary>
        private void SetBackgroundImageSource()
        {
            if (App.viewingTeamIsZombie)
                BackgroundImageSourceFile = "guillotine_background_full_zombie.png";
            else
                BackgroundImageSourceFile = "guillotine_background_full.png";
        }

        #endregion
    }
}
