/*
 * Runs a popup where the user picks players for a bid group, either the single primary player or
 * any number of ordered contingency players. The group arrives as a string in BidGroupSerialized
 * and leaves through the same property: the re-serialized group after a save, or "ActionCancelled"
 * after Close. Candidates come from FreeAgentPickupPageVM.FreeAgents, and this class writes
 * selection, hiding and order flags straight onto those shared objects. Appearing calls Refresh to
 * mark current members; toggles, filters, search and sorting rebuild FilteredPlayerPool, and
 * SaveBidGroupChanges turns the flags back into a group and pops the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Guillotine.Services;
using Guillotine.Shared.Models;
using Guillotine.Views;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Xamarin.Essentials;
using Xamarin.Forms;
using Command = MvvmHelpers.Commands.Command;

namespace Guillotine.ViewModels
{
    /// <summary>
    /// One instance serves one mode, chosen through AddPrimaryPlayerMode before the page appears.
    /// Appearing reads that mode once for the header texts, while Refresh, AddPlayer and
    /// SaveBidGroupChanges branch on it again each time they run.
    /// </summary>
    public class FAABAddPlayerPopupViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts true and is overwritten from Connectivity in Appearing before Refresh reads this
        /// backing field, so the default only matters if Refresh runs without Appearing.
        /// </summary>
        private bool networkConnectionFound = true;
        /// <summary>
        /// Defaults to primary mode; a caller wanting contingency mode must set the property to
        /// false before the page appears.
        /// </summary>
        private bool addPrimaryPlayerMode = true;
        public BidGroupRequestedPlayer PrimaryPlayer;
        public List<BidGroupRequestedPlayer> ContingencyPlayers;
        private bool showSaveButton = true;

        /// <summary>
        /// Running counter that stamps AddOrder on players as they are flagged. Refresh continues
        /// from its current value and never resets it, and AddPlayer bumps it after every toggle,
        /// both add and remove. Only relative order matters, because SaveBidGroupChanges sorts by
        /// AddOrder and numbers priorities itself.
        /// </summary>
        private int addOrderCounter = 1;

        private string headerTitleText = string.Empty;

        public string HeaderTitleText
        {
            get { return headerTitleText; }
            set { SetProperty(ref headerTitleText, value); }
        }

        private string headerInstructionsText = string.Empty;

        public string HeaderInstructionsText
        {
            get { return headerInstructionsText; }
            set { SetProperty(ref headerInstructionsText, value); }
        }


        private string addPlayerButtonText = string.Empty;

        public string AddPlayerButtonText
        {
            get { return addPlayerButtonText; }
            set { SetProperty(ref addPlayerButtonText, value); }
        }

        /// <summary>
        /// Two-way channel: it must hold the serialized group before the page appears, since
        /// Refresh parses it, and after the page closes it holds either the new serialization or
        /// the cancel marker set by Close.
        /// </summary>
        private string bidGroupSerialized = string.Empty;

        public string BidGroupSerialized
        {
            get { return bidGroupSerialized; }
            set { SetProperty(ref bidGroupSerialized, value); }
        }

        /// <summary>
        /// Source of the FreeAgents list that every filter, toggle and save walks; it has to be
        /// assigned before Appearing, because Refresh and SetAddPlayersButtonState dereference it
        /// without a null check.
        /// </summary>
        private FreeAgentPickupViewModel freeAgentPickupPageVM;

        public FreeAgentPickupViewModel FreeAgentPickupPageVM
        {
            get { return freeAgentPickupPageVM; }
            set { SetProperty(ref freeAgentPickupPageVM, value); }
        }

        /// <summary>
        /// Bound list shown to the user; getFilteredPlayerPool clears and refills it in one pass
        /// instead of editing individual items.
        /// </summary>
        public ObservableRangeCollection<FreeAgentForPickup> FilteredPlayerPool { get; set; }

        /// <summary>
        /// Scratch list that getFilteredPlayerPool builds and sorts before copying into the bound
        /// collection; a new list is created on every call.
        /// </summary>
        private List<FreeAgentForPickup> filteredPlayerPool;

        /// <summary>
        /// Refresh and both save branches assign a new or deep-copied BidGroup here, so any binding
        /// is notified through SetProperty.
        /// </summary>
        private BidGroup currentBidGroup;

        public BidGroup CurrentBidGroup
        {
            get { return currentBidGroup; }
            set { SetProperty(ref currentBidGroup, value); }
        }

        private string playerSearchText;

        public string PlayerSearchText
        {
            get { return playerSearchText; }
            set { SetProperty(ref playerSearchText, value); }
        }

        /// <summary>
        /// These style initializers read Application.Current.Resources when the view model is
        /// constructed, so the application and those resource keys must exist before the instance
        /// is created.
        /// </summary>
        private Style searchFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];

        public Style SearchFrameStyle
        {
            get { return searchFrameStyle; }
            set { SetProperty(ref searchFrameStyle, value); }
        }

        private Style qbFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterQB"];

        public Style QBFrameStyle
        {
            get { return qbFrameStyle; }
            set { SetProperty(ref qbFrameStyle, value); }
        }

        private Style rbFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterRB"];

        public Style RBFrameStyle
        {
            get { return rbFrameStyle; }
            set { SetProperty(ref rbFrameStyle, value); }
        }

        private Style wrFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterWR"];

        public Style WRFrameStyle
        {
            get { return wrFrameStyle; }
            set { SetProperty(ref wrFrameStyle, value); }
        }

        private Style teFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterTE"];

        public Style TEFrameStyle
        {
            get { return teFrameStyle; }
            set { SetProperty(ref teFrameStyle, value); }
        }

        private Style flexFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterFlex"];

        public Style FLEXFrameStyle
        {
            get { return flexFrameStyle; }
            set { SetProperty(ref flexFrameStyle, value); }
        }

        /// <summary>
        /// All five label styles start from the same active resource; SetPositionFilterClasses
        /// swaps them to the inactive variant when a filter excludes that position.
        /// </summary>
        private Style qbLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];

        public Style QBLabelStyle
        {
            get { return qbLabelStyle; }
            set { SetProperty(ref qbLabelStyle, value); }
        }

        private Style rbLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];

        public Style RBLabelStyle
        {
            get { return rbLabelStyle; }
            set { SetProperty(ref rbLabelStyle, value); }
        }

        private Style wrLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];

        public Style WRLabelStyle
        {
            get { return wrLabelStyle; }
            set { SetProperty(ref wrLabelStyle, value); }
        }

        private Style teLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];

        public Style TELabelStyle
        {
            get { return teLabelStyle; }
            set { SetProperty(ref teLabelStyle, value); }
        }

        private Style flexLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];

        public Style FLEXLabelStyle
        {
            get { return flexLabelStyle; }
            set { SetProperty(ref flexLabelStyle, value); }
        }

        /// <summary>
        /// Positions the user has switched on. An empty list means no position filter, so every
        /// position is shown; "FLEX" is a pseudo-position that getFilteredPlayerPool expands to RB,
        /// WR and TE.
        /// </summary>
        private List<string> filterByPositionList = new List<string>();
        /// <summary>
        /// The initial sort is average fantasy points, descending, which matches the default order
        /// SortByColumn gives that column.
        /// </summary>
        private string sortColumn = "avgfp";
        private string sortOrder = "desc";

        /// <summary>
        /// Each sort button shows the light icon until SetSortButtonStyles marks the active column
        /// with the active icon.
        /// </summary>
        private string sortByLWPtsButtonImageSourceFile = "fl_icon_Filter_Light.png";

        public string SortByLWPtsButtonImageSourceFile
        {
            get { return sortByLWPtsButtonImageSourceFile; }
            set { SetProperty(ref sortByLWPtsButtonImageSourceFile, value); }
        }

        private string sortByProjFPButtonImageSourceFile = "fl_icon_Filter_Light.png";

        public string SortByProjFPButtonImageSourceFile
        {
            get { return sortByProjFPButtonImageSourceFile; }
            set { SetProperty(ref sortByProjFPButtonImageSourceFile, value); }
        }

        private string sortByOwnPercButtonImageSourceFile = "fl_icon_Filter_Light.png";

        public string SortByOwnPercButtonImageSourceFile
        {
            get { return sortByOwnPercButtonImageSourceFile; }
            set { SetProperty(ref sortByOwnPercButtonImageSourceFile, value); }
        }

        private string sortByAvgFPButtonImageSourceFile = "fl_icon_Filter_Light.png";

        public string SortByAvgFPButtonImageSourceFile
        {
            get { return sortByAvgFPButtonImageSourceFile; }
            set { SetProperty(ref sortByAvgFPButtonImageSourceFile, value); }
        }

        /// <summary>
        /// These colors keep their default value until SetSortButtonStyles runs, which happens only
        /// in an online Refresh or in SortByColumn.
        /// </summary>
        private Color sortByLWPtsLabelTextColor;

        public Color SortByLWPtsLabelTextColor
        {
            get { return sortByLWPtsLabelTextColor; }
            set { SetProperty(ref sortByLWPtsLabelTextColor, value); }
        }

        private Color sortByProjFPLabelTextColor;

        public Color SortByProjFPLabelTextColor
        {
            get { return sortByProjFPLabelTextColor; }
            set { SetProperty(ref sortByProjFPLabelTextColor, value); }
        }

        private Color sortByOwnPercLabelTextColor;

        public Color SortByOwnPercLabelTextColor
        {
            get { return sortByOwnPercLabelTextColor; }
            set { SetProperty(ref sortByOwnPercLabelTextColor, value); }
        }

        private Color sortByAvgFPLabelTextColor;

        public Color SortByAvgFPLabelTextColor
        {
            get { return sortByAvgFPLabelTextColor; }
            set { SetProperty(ref sortByAvgFPLabelTextColor, value); }
        }

        /// <summary>
        /// Swapped between the blue and disabled styles by SetAddPlayersButtonState, depending on
        /// whether any free agent is flagged.
        /// </summary>
        private Style addPlayersButtonStyle = (Style)Application.Current.Resources["BlueButton"];

        public Style AddPlayersButtonStyle
        {
            get { return addPlayersButtonStyle; }
            set { SetProperty(ref addPlayersButtonStyle, value); }
        }

        /// <summary>
        /// FilterBySearch keeps this panel and the search panel opposite to each other, so exactly
        /// one of them is visible after each toggle.
        /// </summary>
        private bool showPositionFilterButtonsPanel = true;

        public bool ShowPositionFilterButtonsPanel
        {
            get { return showPositionFilterButtonsPanel; }
            set { SetProperty(ref showPositionFilterButtonsPanel, value); }
        }

        private bool showSearchPanel;

        public bool ShowSearchPanel
        {
            get { return showSearchPanel; }
            set { SetProperty(ref showSearchPanel, value); }
        }

        private int searchPanelHeight;

        public int SearchPanelHeight
        {
            get { return searchPanelHeight; }
            set { SetProperty(ref searchPanelHeight, value); }
        }

        public bool NetworkConnectionFound
        {
            get { return networkConnectionFound; }
            set { SetProperty(ref networkConnectionFound, value); }
        }

        public bool AddPrimaryPlayerMode
        {
            get { return addPrimaryPlayerMode; }
            set { SetProperty(ref addPrimaryPlayerMode, value); }
        }

        public bool ShowSaveButton
        {
            get { return showSaveButton; }
            set { SetProperty(ref showSaveButton, value); }
        }


        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand CloseCommand { get; }
        public AsyncCommand SearchPlayersCommand { get; }
        public AsyncCommand SearchTextChangedCommand { get; }
        public AsyncCommand CloseSearchCommand { get; }
        public AsyncCommand<FreeAgentForPickup> PlayerCardCommand { get; }
        public Command FilterBySearchCommand { get; }
        public Command FilterByAllPositionsCommand { get; }
        public Command FilterByQBCommand { get; }
        public Command FilterByRBCommand { get; }
        public Command FilterByWRCommand { get; }
        public Command FilterByTECommand { get; }
        public Command FilterByFLEXCommand { get; }
        public AsyncCommand<string> SortByColumnCommand { get; }
        public AsyncCommand<FreeAgentForPickup> AddPlayerCommand { get; }
        public AsyncCommand SaveBidGroupChangesCommand { get; }
        /// <summary>
        /// Optional callback from the view to clear its search bar; CloseSearchPlayersPanel calls
        /// it only when it has been set.
        /// </summary>
        public Action ClearSearchBarText;

        /// <summary>
        /// Wires each bound command to its handler; the view model needs no constructor arguments,
        /// so the page and service links are set through properties afterwards.
        /// </summary>
        public FAABAddPlayerPopupViewModel()
        {
            Title = "FAAB Add Player";
            FilteredPlayerPool = new ObservableRangeCollection<FreeAgentForPickup>();
            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Disappearing);
            CloseCommand = new AsyncCommand(Close);
            SearchPlayersCommand = new AsyncCommand(SearchPlayers);
            SearchTextChangedCommand = new AsyncCommand(SearchTextChanged);
            PlayerCardCommand = new AsyncCommand<FreeAgentForPickup>(ShowPlayerCard);
            AddPlayerCommand = new AsyncCommand<FreeAgentForPickup>(AddPlayer);
            SaveBidGroupChangesCommand = new AsyncCommand(SaveBidGroupChanges);
            FilterBySearchCommand = new Command(FilterBySearch);
            FilterByQBCommand = new Command(FilterByQB);
            FilterByRBCommand = new Command(FilterByRB);
            FilterByWRCommand = new Command(FilterByWR);
            FilterByTECommand = new Command(FilterByTE);
            FilterByFLEXCommand = new Command(FilterByFLEX);
            SortByColumnCommand = new AsyncCommand<string>(SortByColumn);
            CloseSearchCommand = new AsyncCommand(CloseSearchPlayersPanel);
        }

        /// <summary>
        /// Reads connectivity before subscribing to changes, then sets the mode texts and
        /// refreshes. The subscription here is paired with the unsubscribe in Disappearing, so each
        /// appearance adds exactly one handler and each disappearance removes it.
        /// </summary>
        private async Task Appearing()
        {
            NetworkConnectionFound = Connectivity.NetworkAccess == NetworkAccess.Internet;
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            if (AddPrimaryPlayerMode)
            {
                HeaderTitleText = "Add Primary Player";
                HeaderInstructionsText = "Add 1 player you want on roster.";
                AddPlayerButtonText = "Add Player";
                ShowSaveButton = false;
            }
            else
            {
                HeaderTitleText = "Add Contingency Players";
                HeaderInstructionsText = "Add as many backup options as you would like.";
                AddPlayerButtonText = "Add Contingency Players";
                ShowSaveButton = true;

                // Runs before Refresh resets the flags, so it counts whatever BidGroupAddPlayer
                // values the shared FreeAgents list carries at that moment.
                SetAddPlayersButtonState();
            }

            // Refresh depends on networkConnectionFound having been set a few lines earlier.
            await Refresh();
        }

        /// <summary>
        /// Removes the handler added in Appearing so connectivity events stop updating this view
        /// model while it is off screen.
        /// </summary>
        private async Task Disappearing()
        {
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        /// <summary>
        /// Leaves the cancel marker in BidGroupSerialized instead of a serialized group, so whoever
        /// reads the property after the pop can tell that nothing was saved.
        /// </summary>
        private async Task Close()
        {
            BidGroupSerialized = "ActionCancelled";
            await NavigationUtility.PopAsync(true);
        }

        /// <summary>
        /// Parses the incoming group, copies player details from the matching free agents, then
        /// rebuilds every free agent's flags from the group's members before refreshing the sort
        /// styles and the visible list.
        /// </summary>
        private async Task Refresh()
        {
            // Offline, only the group is parsed: no free-agent flags change, sort styles are not
            // set and FilteredPlayerPool keeps whatever it held before.
            if (!networkConnectionFound)
            {
                CurrentBidGroup = new BidGroup(BidGroupSerialized);
                return;
            }

            // The group is sorted by priority right after parsing, so its members are visited in
            // priority order while their details are filled in.
            BidGroup newBidGroup = new BidGroup(BidGroupSerialized);
            newBidGroup.SortPlayersByPriority();

            // Members with no matching free agent keep only what the serialized string gave them;
            // fa is null for those, so they are skipped.
            foreach (BidGroupRequestedPlayer rp in newBidGroup.BidGroupRequestedPlayers)
            {
                FreeAgentForPickup fa = FreeAgentPickupPageVM.FreeAgents.Find(x => x.PlayerID == rp.PlayerID);
                if (fa != null)
                {
                    rp.FillPlayerDetails(fa);
                }
            }

            CurrentBidGroup = newBidGroup;

            // Select with a side-effecting lambda does nothing until ToList enumerates it; these
            // three lines clear the add flag, the hidden flag and the add order on every free
            // agent before the current group is applied.
            FreeAgentPickupPageVM.FreeAgents.Select(c => { c.BidGroupAddPlayer = false; return c; }).ToList(); // reset
            FreeAgentPickupPageVM.FreeAgents.Select(c => { c.HidePlayer = false; return c; }).ToList(); // reset
            FreeAgentPickupPageVM.FreeAgents.Select(c => { c.AddOrder=0; return c; }).ToList(); // reset

            // Primary mode flags the current primary player as selected and hides every
            // contingency player. Contingency mode, below, does the reverse, so a player in the
            // group never appears in the wrong list.
            if (AddPrimaryPlayerMode)
            {
                foreach (BidGroupRequestedPlayer player in CurrentBidGroup.BidGroupRequestedPlayers)
                {
                    if (player.PrimaryPlayer)
                    {
                        var fa = FreeAgentPickupPageVM.FreeAgents.Find(x => x.PlayerID == player.PlayerID);

                        if (fa != null)
                        {
                            fa.BidGroupAddPlayer = true;
                        }
                    }
                    else
                    {
                        // FindAll hides every free-agent entry with this player ID, while the
                        // flagging branches use Find and mark only the first match.
                        var faList = FreeAgentPickupPageVM.FreeAgents.FindAll(x => x.PlayerID == player.PlayerID);
                        foreach (FreeAgentForPickup vm in faList)
                        {
                            vm.HidePlayer = true;
                        }
                    }
                }
            }
            else
            {
                // Walking contingency players in priority order hands them increasing AddOrder
                // values. For example, with the counter at 1 and contingency players at priorities
                // 2 and 3, they get AddOrder 1 and 2, the counter ends at 3, and the next player
                // added gets 3 and sorts last on save.
                foreach (BidGroupRequestedPlayer player in CurrentBidGroup.BidGroupRequestedPlayers.OrderBy(x=>x.Priority))
                {
                    if (player.PrimaryPlayer)
                    {
                        var faList = FreeAgentPickupPageVM.FreeAgents.FindAll(x => x.PlayerID == player.PlayerID);
                        foreach (FreeAgentForPickup vm in faList)
                        {
                            vm.HidePlayer = true;
                        }
                    }
                    else
                    {
                        var fa = FreeAgentPickupPageVM.FreeAgents.Find(x => x.PlayerID == player.PlayerID);

                        if (fa != null)
                        {
                            fa.BidGroupAddPlayer = true;
                            fa.AddOrder = addOrderCounter;
                            addOrderCounter += 1;
                        }
                    }
                }
            }

            // Both calls run only online; the list filter needs CurrentBidGroup already replaced,
            // because it marks members through it.
            SetSortButtonStyles();
            getFilteredPlayerPool();
        }

        /// <summary>
        /// Applies the current search text to the list and dismisses the keyboard, using the
        /// platform helper resolved through DependencyService.
        /// </summary>
        private async Task SearchPlayers()
        {
            getFilteredPlayerPool();
            DependencyService.Get<IKeyboardHelper>().HideKeyboard();
        }

        /// <summary>
        /// Typing alone does not filter; only clearing the text to empty refilters, so that the
        /// full list comes back without an explicit search.
        /// </summary>
        private async Task SearchTextChanged()
        {
            if (String.IsNullOrEmpty(playerSearchText))
            {
                getFilteredPlayerPool();
                DependencyService.Get<IKeyboardHelper>().HideKeyboard();
            }
        }

        /// <summary>
        /// Clears the view's search bar and the bound text, then calls FilterBySearch. That call
        /// closes the panel and refilters only if the search panel is currently shown; if it is
        /// hidden, the same call opens it instead.
        /// </summary>
        private async Task CloseSearchPlayersPanel()
        {
            if (ClearSearchBarText != null)
            {
                ClearSearchBarText();
            }

            PlayerSearchText = string.Empty;
            FilterBySearch();

            DependencyService.Get<IKeyboardHelper>().HideKeyboard();
        }

        /// <summary>
        /// Resets all four sort buttons to the inactive icon and gray text, then highlights the
        /// current column in blue. Dark or light resources are chosen from the requested theme on
        /// each call.
        /// </summary>
        private void SetSortButtonStyles()
        {
            SortByLWPtsButtonImageSourceFile = "fl_icon_Filter_Light.png";
            SortByProjFPButtonImageSourceFile = "fl_icon_Filter_Light.png";
            SortByOwnPercButtonImageSourceFile = "fl_icon_Filter_Light.png";
            SortByAvgFPButtonImageSourceFile = "fl_icon_Filter_Light.png";

            SortByLWPtsLabelTextColor = Application.Current.RequestedTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["SystemGrayDark"] : (Color)Application.Current.Resources["SystemGrayLight"];
            SortByProjFPLabelTextColor = Application.Current.RequestedTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["SystemGrayDark"] : (Color)Application.Current.Resources["SystemGrayLight"];
            SortByOwnPercLabelTextColor = Application.Current.RequestedTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["SystemGrayDark"] : (Color)Application.Current.Resources["SystemGrayLight"];
            SortByAvgFPLabelTextColor = Application.Current.RequestedTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["SystemGrayDark"] : (Color)Application.Current.Resources["SystemGrayLight"];

            // Columns without a sort button here, such as playername or prnk, leave all four
            // buttons inactive after the reset above.
            switch (sortColumn.ToLower())
            {
                case "projfp":
                    SortByProjFPButtonImageSourceFile = "fl_icon_Filter_Active.png";
                    SortByProjFPLabelTextColor = Application.Current.RequestedTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["SystemBlueDark"] : (Color)Application.Current.Resources["SystemBlueLight"];
                    break;
                case "ownperc":
                    SortByOwnPercButtonImageSourceFile = "fl_icon_Filter_Active.png";
                    SortByOwnPercLabelTextColor = Application.Current.RequestedTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["SystemBlueDark"] : (Color)Application.Current.Resources["SystemBlueLight"];
                    break;
                case "avgfp":
                    SortByAvgFPButtonImageSourceFile = "fl_icon_Filter_Active.png";
                    SortByAvgFPLabelTextColor = Application.Current.RequestedTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["SystemBlueDark"] : (Color)Application.Current.Resources["SystemBlueLight"];
                    break;
                case "lastfp":
                    SortByLWPtsButtonImageSourceFile = "fl_icon_Filter_Active.png";
                    SortByLWPtsLabelTextColor = Application.Current.RequestedTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["SystemBlueDark"] : (Color)Application.Current.Resources["SystemBlueLight"];
                    break;
            }
        }

        /// <summary>
        /// Tapping the current column flips the order; tapping a different column starts it at that
        /// column's default. For example, with avgfp descending, tapping avgfp gives ascending,
        /// while tapping prnk gives ascending because prnk is not among the descending defaults.
        /// </summary>
        private async Task SortByColumn(string newSortColumn)
        {
            // Name, opponent, bye and rank columns default to ascending; the four point and
            // percentage columns listed below default to descending.
            string defaultSortOrder = "asc";
            switch (newSortColumn.ToLower())
            {
                case "ownperc":
                case "avgfp":
                case "projfp":
                case "lastfp":
                    defaultSortOrder = "desc";
                    break;
            }

            // This equality test is case-sensitive, while the switch above and the sorting code
            // lowercase the column name.
            if (newSortColumn == sortColumn)
            {
                if (sortOrder == "asc")
                {
                    sortOrder = "desc";
                }
                else
                {
                    sortOrder = "asc";
                }
            }
            else
            {
                sortOrder = defaultSortOrder;
            }

            // The column is stored before the styles and the list are rebuilt, because both read
            // sortColumn.
            sortColumn = newSortColumn;
            SetSortButtonStyles();
            getFilteredPlayerPool();
        }

        /// <summary>
        /// A null selection is ignored; otherwise a fresh player card page and view model are built
        /// for the selected player in the app's current league and pushed on the navigation stack.
        /// </summary>
        private async Task ShowPlayerCard(FreeAgentForPickup playerSelected)
        {
            if (playerSelected == null)
            {
                return;
            }

            PlayerCardPopup playerCardPopup = new PlayerCardPopup();
            PlayerCardPopupViewModel playerCardPopupViewModel = new PlayerCardPopupViewModel();
            playerCardPopupViewModel.LeagueID = App.leagueID;
            playerCardPopupViewModel.PlayerID = playerSelected.PlayerID;

            playerCardPopup.BindingContext = playerCardPopupViewModel;

            await NavigationUtility.PushAsync(playerCardPopup, true);
        }

        /// <summary>
        /// Toggles the tapped player's flag and stamps or clears its AddOrder. In primary mode it
        /// then clears every other flagged player and saves at once, which closes the page; in
        /// contingency mode it only updates the save button style.
        /// </summary>
        private async Task AddPlayer(FreeAgentForPickup player)
        {
            if (player == null)
            {
                return;
            }

            // Removing a player zeroes its AddOrder, so a later re-add takes a fresh counter value
            // and moves to the end of the contingency order.
            if (player.BidGroupAddPlayer)
            {
                player.BidGroupAddPlayer = false;
                player.AddOrder = 0;
            }
            else
            {
                player.BidGroupAddPlayer = true;
                player.AddOrder = addOrderCounter;
            }

            if (AddPrimaryPlayerMode)
            {
                // Keeps at most one flagged player in primary mode; the tapped player is skipped
                // by ID, so its new flag state, on or off, survives the loop.
                foreach (FreeAgentForPickup n in FreeAgentPickupPageVM.FreeAgents)
                {
                    if (n.BidGroupAddPlayer)
                    {
                        if (n.PlayerID != player.PlayerID)
                        {
                            n.BidGroupAddPlayer = false;
                        }
                    }
                }

                // If the tap turned the player off, no free agent is flagged and the save keeps
                // the group's existing primary player while still closing the page.
                await SaveBidGroupChanges();
            }
            else
            {
                SetAddPlayersButtonState();
            }

            // Runs after both branches and after removals too, so every toggle consumes one
            // counter value.
            addOrderCounter += 1;

        }

        /// <summary>
        /// Counts flagged free agents across the whole shared list, not just the filtered view, so
        /// the button stays enabled while a flagged player is hidden by a filter.
        /// </summary>
        private void SetAddPlayersButtonState()
        {
            int numPlayersAdded = FreeAgentPickupPageVM.FreeAgents.Count(fa => fa.BidGroupAddPlayer);
            AddPlayersButtonStyle = numPlayersAdded == 0 ? Application.Current.Resources["DisabledButton"] as Style : Application.Current.Resources["BlueButton"] as Style;
        }

        /// <summary>
        /// Rebuilds the group from the flags, keeping earlier bid amounts, serializes it into
        /// BidGroupSerialized and pops the page. New members start at a bid of 1; members that were
        /// already in the group keep their old amount.
        /// </summary>
        private async Task SaveBidGroupChanges()
        {
            // Snapshot of each current member's ID and bid amount, taken before the remove calls
            // below change the group, so amounts can be carried over to re-added players.
            List<BidGroupRequestedPlayer> newBidRequestedPlayers = new List<BidGroupRequestedPlayer>();
            foreach (BidGroupRequestedPlayer rp in CurrentBidGroup.BidGroupRequestedPlayers)
            {
                BidGroupRequestedPlayer newRP = new BidGroupRequestedPlayer();
                newRP.PlayerID = rp.PlayerID;
                newRP.BidAmount = rp.BidAmount;
                newBidRequestedPlayers.Add(newRP);
            }

            if (AddPrimaryPlayerMode)
            {
                // Find returns the first flagged free agent; AddPlayer keeps at most one flagged
                // in this mode.
                var primaryPlayer = FreeAgentPickupPageVM.FreeAgents.Find(x => x.BidGroupAddPlayer);

                if (primaryPlayer != null)
                {
                    int bidAmount = 1;

                    CurrentBidGroup.RemovePrimaryPlayer();

                    // The primary player always gets priority 1; contingency players are numbered
                    // from 2.
                    BidGroupRequestedPlayer newPrimaryPlayer = new BidGroupRequestedPlayer(primaryPlayer, true, 1);
                    var existingPrimaryPlayer = newBidRequestedPlayers.Find(x => x.PlayerID == primaryPlayer.PlayerID);
                    if (existingPrimaryPlayer != null)
                    {
                        bidAmount = existingPrimaryPlayer.BidAmount;
                    }
                    newPrimaryPlayer.BidAmount = bidAmount;

                    // The old primary is removed from the current group first, and the new one is
                    // added to a deep copy, which then replaces CurrentBidGroup so bindings see a
                    // new object.
                    BidGroup newBidGroup=  CurrentBidGroup.DeepCopy();
                    newBidGroup.BidGroupRequestedPlayers.Add(newPrimaryPlayer);
                    newBidGroup.SortPlayersByPriority();

                    CurrentBidGroup = newBidGroup;
                }
            }
            else
            {
                // All existing contingency players are dropped and the whole contingency list is
                // rebuilt from the flags, so unflagging a player removes it from the group.
                CurrentBidGroup.RemoveContingencyPlayers();
                int nextPriority = 2;

                BidGroup newBidGroup = CurrentBidGroup.DeepCopy();

                // Ordering by AddOrder turns tap order into priority. For example, flagged players
                // with AddOrder 4, 1 and 7 become priorities 3, 2 and 4 respectively.
                foreach (var contingencyPlayer in FreeAgentPickupPageVM.FreeAgents.FindAll(x => x.BidGroupAddPlayer).OrderBy(x=>x.AddOrder))
                {
                    int bidAmount = 1;

                    BidGroupRequestedPlayer newContingencyPlayer = new BidGroupRequestedPlayer(contingencyPlayer, false, nextPriority);
                    var existingContingencyPlayer = newBidRequestedPlayers.Find(x => x.PlayerID == contingencyPlayer.PlayerID);
                    if (existingContingencyPlayer != null)
                    {
                        bidAmount = existingContingencyPlayer.BidAmount;
                    }
                    newContingencyPlayer.BidAmount = bidAmount;

                    newBidGroup.BidGroupRequestedPlayers.Add(newContingencyPlayer);
                    nextPriority += 1;
                }

                newBidGroup.SortPlayersByPriority();

                CurrentBidGroup = newBidGroup;
            }


            // Reached in both modes, including the primary case where nothing was flagged, so the
            // page always closes with a serialized group.
            BidGroupSerialized = CurrentBidGroup.BidGroupSerialized;

            await NavigationUtility.PopAsync(true);
        }

        /// <summary>
        /// Toggles between the search panel and the position buttons. Closing search refilters with
        /// the current text, while opening it only clears the text, so the list keeps its old
        /// filter until the next search or refilter.
        /// </summary>
        private void FilterBySearch()
        {
            if (ShowSearchPanel)
            {
                ShowSearchPanel = false;
                ShowPositionFilterButtonsPanel = true;
                getFilteredPlayerPool();
            }
            else
            {
                PlayerSearchText = string.Empty;
                ShowSearchPanel = true;
                ShowPositionFilterButtonsPanel = false;
            }
        }

        /// <summary>
        /// Contains, Remove and Add keep each position in the list at most once, so repeated taps
        /// toggle it on and off; the four methods below follow the same pattern for their
        /// positions.
        /// </summary>
        private void FilterByQB()
        {
            if (filterByPositionList.Contains("QB"))
            {
                filterByPositionList.Remove("QB");
            }
            else
            {
                filterByPositionList.Add("QB");
            }

            SetPositionFilterClasses();
            getFilteredPlayerPool();
        }

        private void FilterByRB()
        {
            if (filterByPositionList.Contains("RB"))
            {
                filterByPositionList.Remove("RB");
            }
            else
            {
                filterByPositionList.Add("RB");
            }

            SetPositionFilterClasses();
            getFilteredPlayerPool();
        }

        private void FilterByWR()
        {
            if (filterByPositionList.Contains("WR"))
            {
                filterByPositionList.Remove("WR");
            }
            else
            {
                filterByPositionList.Add("WR");
            }

            SetPositionFilterClasses();
            getFilteredPlayerPool();
        }

        private void FilterByTE()
        {
            if (filterByPositionList.Contains("TE"))
            {
                filterByPositionList.Remove("TE");
            }
            else
            {
                filterByPositionList.Add("TE");
            }

            SetPositionFilterClasses();
            getFilteredPlayerPool();
        }

        private void FilterByFLEX()
        {
            if (filterByPositionList.Contains("FLEX"))
            {
                filterByPositionList.Remove("FLEX");
            }
            else
            {
                filterByPositionList.Add("FLEX");
            }

            SetPositionFilterClasses();
            getFilteredPlayerPool();
        }

        /// <summary>
        /// Colors the position buttons to match the filter list: with no filter every button looks
        /// active, since all positions are shown; otherwise only the selected positions keep their
        /// colored style and the rest take the inactive frame and label styles.
        /// </summary>
        private void SetPositionFilterClasses()
        {
            if (filterByPositionList.Count == 0)
            {
                QBFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterQB"];
                RBFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterRB"];
                WRFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterWR"];
                TEFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterTE"];
                FLEXFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterFlex"];

                QBLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];
                RBLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];
                WRLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];
                TELabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];
                FLEXLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];

                return;
            }

            if (filterByPositionList.Contains("QB"))
            {
                QBFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterQB"];
                QBLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];
            }
            else
            {
                QBFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterInactive"];
                QBLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPosInactive"];
            }

            if (filterByPositionList.Contains("RB"))
            {
                RBFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterRB"];
                RBLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];
            }
            else
            {
                RBFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterInactive"];
                RBLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPosInactive"];
            }


            if (filterByPositionList.Contains("WR"))
            {
                WRFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterWR"];
                WRLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];
            }
            else
            {
                WRFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterInactive"];
                WRLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPosInactive"];
            }

            if (filterByPositionList.Contains("TE"))
            {
                TEFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterTE"];
                TELabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];
            }
            else
            {
                TEFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterInactive"];
                TELabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPosInactive"];
            }

            if (filterByPositionList.Contains("FLEX"))
            {
                FLEXFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterFlex"];
                FLEXLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];
            }
            else
            {
                FLEXFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterInactive"];
                FLEXLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPosInactive"];
            }
        }

        /// <summary>
        /// Only updates the flag; a change in connectivity does not trigger a Refresh, so a page
        /// that opened offline stays unmarked until it appears again.
        /// </summary>
        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (e.NetworkAccess == NetworkAccess.Internet)
            {
                NetworkConnectionFound = true;
            }
            else
            {
                NetworkConnectionFound = false;
            }
        }

        /// <summary>
        /// Builds the visible list from the shared free agents by dropping hidden players, applying
        /// the search text and the position filter, and marking group members. It then sorts by the
        /// current column and order and replaces the bound collection's contents.
        /// </summary>
        private void getFilteredPlayerPool()
        {
            filteredPlayerPool = new List<FreeAgentForPickup>();
            foreach (FreeAgentForPickup fa in FreeAgentPickupPageVM.FreeAgents)
            {
                if (!fa.HidePlayer)
                {
                    // The match is a case-insensitive substring test on FullName; for example,
                    // "mit" matches a full name containing "Smith".
                    if (String.IsNullOrEmpty(PlayerSearchText) || fa.FullName.ToLower().IndexOf(PlayerSearchText.ToLower()) != -1)
                    {
                        // A player passes if no position is selected, if its own position is
                        // selected, or if FLEX is selected and it plays RB, WR or TE. For example,
                        // with QB and FLEX selected, QB, RB, WR and TE players all pass, and any
                        // other position is dropped.
                        if ((filterByPositionList.Contains("FLEX") && (fa.Position == "RB" || fa.Position == "WR" || fa.Position == "TE")) || filterByPositionList.Count == 0 || filterByPositionList.Contains(fa.Position))
                        {
                            // Membership is tested against the saved group, not the pending toggle
                            // flags, so the label reads "Remove" only for players already in
                            // CurrentBidGroup.
                            if (CurrentBidGroup.BidGroupRequestedPlayers.Any(p => p.PlayerID == fa.PlayerID))
                            {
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

                            filteredPlayerPool.Add(fa);
                        }
                    }
                }
            }

            // An unrecognized column leaves the filtered list in FreeAgents order. Each case
            // compares one property with CompareTo, using List.Sort, which does not keep the order
            // of equal items.
            if (sortOrder == "asc")
            {
                switch (sortColumn.ToLower())
                {
                    case "playername": filteredPlayerPool.Sort((x, y) => x.FirstInitialAndLastName.CompareTo(y.FirstInitialAndLastName)); break;
                    case "opp": filteredPlayerPool.Sort((x, y) => x.NextGameOpponent.CompareTo(y.NextGameOpponent)); break;
                    case "byeweek": filteredPlayerPool.Sort((x, y) => x.ByeWeek.CompareTo(y.ByeWeek)); break;
                    case "projfp": filteredPlayerPool.Sort((x, y) => x.ProjectedFantasyPoints.CompareTo(y.ProjectedFantasyPoints)); break;
                    case "prnk": filteredPlayerPool.Sort((x, y) => x.PositionRank.CompareTo(y.PositionRank)); break;
                    case "oppprnk": filteredPlayerPool.Sort((x, y) => x.OpponentPositionRank.CompareTo(y.OpponentPositionRank)); break;
                    case "startperc": filteredPlayerPool.Sort((x, y) => x.StartingPercentage.CompareTo(y.StartingPercentage)); break;
                    case "ownperc": filteredPlayerPool.Sort((x, y) => x.OwnedPercentage.CompareTo(y.OwnedPercentage)); break;
                    case "avgfp": filteredPlayerPool.Sort((x, y) => x.AvgFP.CompareTo(y.AvgFP)); break;
                    case "lastfp": filteredPlayerPool.Sort((x, y) => x.LastWeekFP.CompareTo(y.LastWeekFP)); break;
                }
            }
            else
            {
                // Descending order swaps the arguments in every comparison instead of reversing
                // the sorted list.
                switch (sortColumn.ToLower())
                {
                    case "playername": filteredPlayerPool.Sort((x, y) => y.FirstInitialAndLastName.CompareTo(x.FirstInitialAndLastName)); break;
                    case "opp": filteredPlayerPool.Sort((x, y) => y.NextGameOpponent.CompareTo(x.NextGameOpponent)); break;
                    case "byeweek": filteredPlayerPool.Sort((x, y) => y.ByeWeek.CompareTo(x.ByeWeek)); break;
                    case "projfp": filteredPlayerPool.Sort((x, y) => y.ProjectedFantasyPoints.CompareTo(x.ProjectedFantasyPoints)); break;
                    case "prnk": filteredPlayerPool.Sort((x, y) => y.PositionRank.CompareTo(x.PositionRank)); break;
                    case "oppprnk": filteredPlayerPool.Sort((x, y) => y.OpponentPositionRank.CompareTo(x.OpponentPositionRank)); break;
                    case "startperc": filteredPlayerPool.Sort((x, y) => y.StartingPercentage.CompareTo(x.StartingPercentage)); break;
                    case "ownperc": filteredPlayerPool.Sort((x, y) => y.OwnedPercentage.CompareTo(x.OwnedPercentage)); break;
                    case "avgfp": filteredPlayerPool.Sort((x, y) => y.AvgFP.CompareTo(x.AvgFP)); break;
                    case "lastfp": filteredPlayerPool.Sort((x, y) => y.LastWeekFP.CompareTo(x.LastWeekFP)); break;
                }
            }

            // The bound collection is cleared, then refilled with a single AddRange that raises an
            // Add notification for the whole range instead of one event per player.
            FilteredPlayerPool.Clear();

            FilteredPlayerPool.AddRange(filteredPlayerPool, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
        }

    }
}
