/*
 * Shows players' winning-bid statistics. It loads a bidding report from the web API on the page's
 * first appearance and again whenever internet access returns, then builds a filtered, sorted copy
 * in FilteredReportItems for the view to bind. Search, position, window and sort actions change
 * view-model state and, where the list can change, call getFilteredReportItems, which rebuilds the
 * list from BiddingDataReportPageVM each time. SeasonViewMode picks which per-window figures are
 * copied into each item's Report* properties, and the sort and the view read those properties.
 * Connectivity events are attached in Appearing and detached in Disappearing, and the style
 * properties swap between active and inactive resources to show which filters are on.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Guillotine.Services;
using Guillotine.Views;
using Xamarin.Forms;
using Guillotine.Shared.Models;
using Command = MvvmHelpers.Commands.Command;

namespace Guillotine.ViewModels
{
    /// <summary>
    /// Each property setter goes through SetProperty, so bindings are told when a value changes.
    /// </summary>
    public class BiddingDataViewModel : ViewModelBase
    {
        /// <summary>
        /// Set to false on the first Appearing, and later appearances skip the automatic Refresh.
        /// It is cleared even when that first Refresh returns early while offline; the connectivity
        /// handler then loads the data once access returns.
        /// </summary>
        public bool firstLoad = true;

        /// <summary>
        /// Last report fetched by Refresh. It is null until the first fetch completes, and
        /// getFilteredReportItems does nothing while it is null.
        /// </summary>
        BiddingDataReportVMExpanded biddingDataReportPageVM;
        public BiddingDataReportVMExpanded BiddingDataReportPageVM
        {
            get
            {
                return biddingDataReportPageVM;
            }
            set
            {
                SetProperty(ref biddingDataReportPageVM, value);
            }
        }

        /// <summary>
        /// Starts true and is overwritten on each Appearing from the current network access.
        /// Refresh reads this field and returns while it is false.
        /// </summary>
        bool networkConnectionFound = true;

        string backgroundImageSourceFile = "guillotine_background_full.png";
        public string BackgroundImageSourceFile
        {
            get
            {
                return backgroundImageSourceFile;
            }
            set
            {
                SetProperty(ref backgroundImageSourceFile, value);
            }
        }

        /// <summary>
        /// Bound height of the search panel, set by FilterBySearch: 0 when closed, 50 when open.
        /// </summary>
        int searchPanelHeight;

        public int SearchPanelHeight
        {
            get
            {
                return searchPanelHeight;
            }
            set
            {
                SetProperty(ref searchPanelHeight, value);
            }
        }

        /// <summary>
        /// Selected time window: 1 is last week, 2 is the last three weeks, 3 is the last six weeks
        /// and 4 is the season. getFilteredReportItems uses it to choose which figures each item
        /// shows.
        /// </summary>
        int seasonViewMode = 1;

        public int SeasonViewMode
        {
            get
            {
                return seasonViewMode;
            }
            set
            {
                SetProperty(ref seasonViewMode, value);
            }
        }

        /// <summary>
        /// True while the search panel is open. FilterBySearch reads it before flipping it.
        /// </summary>
        bool showSearchPanel;

        public bool ShowSearchPanel
        {
            get
            {
                return showSearchPanel;
            }
            set
            {
                SetProperty(ref showSearchPanel, value);
            }
        }

        /// <summary>
        /// Matched case-insensitively as a substring of each player's FullName. Null or empty turns
        /// the name filter off.
        /// </summary>
        string playerSearchText;

        public string PlayerSearchText
        {
            get
            {
                return playerSearchText;
            }
            set
            {
                SetProperty(ref playerSearchText, value);
            }
        }

        /// <summary>
        /// The collection the view binds to. It is cleared and refilled rather than replaced, so
        /// the binding keeps the same instance.
        /// </summary>
        public MvvmHelpers.ObservableRangeCollection<GuillotineBiddingDataReportItemExpanded> FilteredReportItems { get; set; }

        /// <summary>
        /// Positions currently toggled on, and an empty list means no position filter. Each
        /// FilterBy handler adds or removes its own code, so a code appears at most once.
        /// </summary>
        List<string> filterByPositionList = new List<string>();

        /// <summary>
        /// sortColumn is lowercased when the list is sorted. sortOrder is either "asc" or anything
        /// else, which sorts descending. The defaults put the highest average winning bid first.
        /// </summary>
        string sortColumn = "avgwinbid";
        string sortOrder = "desc";

        /// <summary>
        /// Working list that getFilteredReportItems builds before copying it into
        /// FilteredReportItems. A new list is created on each call.
        /// </summary>
        List<GuillotineBiddingDataReportItemExpanded> filteredReportItems;

        /// <summary>
        /// These style fields read Application.Current.Resources at construction. The view model
        /// must therefore be created after the application's resources hold these keys, and each
        /// entry must be a Style for the cast to succeed.
        /// </summary>
        Style searchFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];
        public Style SearchFrameStyle
        {
            get
            {
                return searchFrameStyle;
            }
            set
            {
                SetProperty(ref searchFrameStyle, value);
            }
        }

        /// <summary>
        /// Position button styles start inactive to match the empty filterByPositionList.
        /// </summary>
        Style qbButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonInactive"];
        public Style QBButtonStyle
        {
            get
            {
                return qbButtonStyle;
            }
            set
            {
                SetProperty(ref qbButtonStyle, value);
            }
        }

        Style rbButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonInactive"];
        public Style RBButtonStyle
        {
            get
            {
                return rbButtonStyle;
            }
            set
            {
                SetProperty(ref rbButtonStyle, value);
            }
        }

        Style wrButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonInactive"];
        public Style WRButtonStyle
        {
            get
            {
                return wrButtonStyle;
            }
            set
            {
                SetProperty(ref wrButtonStyle, value);
            }
        }

        Style teButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonInactive"];
        public Style TEButtonStyle
        {
            get
            {
                return teButtonStyle;
            }
            set
            {
                SetProperty(ref teButtonStyle, value);
            }
        }

        /// <summary>
        /// Label and underline styles start with the last-week entry active, matching the initial
        /// SeasonViewMode of 1.
        /// </summary>
        Style lastWeekStatsLabelStyle = (Style)Application.Current.Resources["BiddingDataMenuActive"];
        public Style LastWeekStatsLabelStyle
        {
            get
            {
                return lastWeekStatsLabelStyle;
            }
            set
            {
                SetProperty(ref lastWeekStatsLabelStyle, value);
            }
        }

        Style last3WeekStatsLabelStyle = (Style)Application.Current.Resources["BiddingDataMenuInactive"];
        public Style Last3WeekStatsLabelStyle
        {
            get
            {
                return last3WeekStatsLabelStyle;
            }
            set
            {
                SetProperty(ref last3WeekStatsLabelStyle, value);
            }
        }

        Style last6WeekStatsLabelStyle = (Style)Application.Current.Resources["BiddingDataMenuInactive"];
        public Style Last6WeekStatsLabelStyle
        {
            get
            {
                return last6WeekStatsLabelStyle;
            }
            set
            {
                SetProperty(ref last6WeekStatsLabelStyle, value);
            }
        }

        Style seasonStatsLabelStyle = (Style)Application.Current.Resources["BiddingDataMenuInactive"];
        public Style SeasonStatsLabelStyle
        {
            get
            {
                return seasonStatsLabelStyle;
            }
            set
            {
                SetProperty(ref seasonStatsLabelStyle, value);
            }
        }

        Style lastWeekStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"];
        public Style LastWeekStatsUnderlineStyle
        {
            get
            {
                return lastWeekStatsUnderlineStyle;
            }
            set
            {
                SetProperty(ref lastWeekStatsUnderlineStyle, value);
            }
        }

        Style last3WeekStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
        public Style Last3WeekStatsUnderlineStyle
        {
            get
            {
                return last3WeekStatsUnderlineStyle;
            }
            set
            {
                SetProperty(ref last3WeekStatsUnderlineStyle, value);
            }
        }

        Style last6WeekStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
        public Style Last6WeekStatsUnderlineStyle
        {
            get
            {
                return last6WeekStatsUnderlineStyle;
            }
            set
            {
                SetProperty(ref last6WeekStatsUnderlineStyle, value);
            }
        }

        Style seasonStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
        public Style SeasonStatsUnderlineStyle
        {
            get
            {
                return seasonStatsUnderlineStyle;
            }
            set
            {
                SetProperty(ref seasonStatsUnderlineStyle, value);
            }
        }

        /// <summary>
        /// The setter also raises a change for NetworkConnectionNotFound. That property has no
        /// field of its own, so without this its bindings would keep showing the old value.
        /// </summary>
        public bool NetworkConnectionFound
        {
            get
            {
                return networkConnectionFound;
            }
            set
            {
                SetProperty(ref networkConnectionFound, value);
                OnPropertyChanged("NetworkConnectionNotFound");
            }
        }

        /// <summary>
        /// Read-only inverse of NetworkConnectionFound; its change notification comes from that
        /// property's setter.
        /// </summary>
        public bool NetworkConnectionNotFound
        {
            get
            {
                return !networkConnectionFound;
            }
        }

        /// <summary>
        /// Created once in the constructor and exposed without setters, so bindings always see the
        /// same command instances.
        /// </summary>
        public AsyncCommand PageAppearingCommand { get; }

        public AsyncCommand PageDisappearingCommand { get; }

        public AsyncCommand RefreshCommand { get; }

        public AsyncCommand BackCommand { get; }

        public AsyncCommand<string> SortByColumnCommand { get; }

        public Command SearchPlayersCommand { get; }

        public Command FilterBySearchCommand { get; }

        public Command FilterByAllPositionsCommand { get; }

        public Command FilterByQBCommand { get; }

        public Command FilterByRBCommand { get; }

        public Command FilterByWRCommand { get; }

        public Command FilterByTECommand { get; }

        public Command ShowLastWeekStatsCommand { get; }

        public Command ShowLast3WeekStatsCommand { get; }

        public Command ShowLast6WeekStatsCommand { get; }

        public Command ShowSeasonStatsCommand { get; }

        /// <summary>
        /// Receives the tapped report item, which is passed to ShowPlayerCard.
        /// </summary>
        public AsyncCommand<GuillotineBiddingDataReportItemExpanded> PlayerCardCommand { get; }

        /// <summary>
        /// Wires each command to its private handler. No data is loaded here; loading waits for
        /// PageAppearingCommand.
        /// </summary>
        public BiddingDataViewModel()
        {
            Title = "Player Bidding Data";

            FilteredReportItems = new MvvmHelpers.ObservableRangeCollection<GuillotineBiddingDataReportItemExpanded>();

            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Disappearing);

            RefreshCommand = new AsyncCommand(Refresh);

            BackCommand = new AsyncCommand(Back);
            SearchPlayersCommand = new Command(SearchPlayers);
            FilterBySearchCommand = new Command(FilterBySearch);
            FilterByQBCommand = new Command(FilterByQB);
            FilterByRBCommand = new Command(FilterByRB);
            FilterByWRCommand = new Command(FilterByWR);
            FilterByTECommand = new Command(FilterByTE);
            SortByColumnCommand = new AsyncCommand<string>(SortByColumn);
            ShowLastWeekStatsCommand = new Command(ShowLastWeekStats);
            ShowLast3WeekStatsCommand = new Command(ShowLast3WeekStats);
            ShowLast6WeekStatsCommand = new Command(ShowLast6WeekStats);
            ShowSeasonStatsCommand = new Command(ShowSeasonStats);

            PlayerCardCommand = new AsyncCommand<GuillotineBiddingDataReportItemExpanded>(ShowPlayerCard);
        }

        private async Task Appearing()
        {
            // Network state is read first because Refresh relies on it to decide whether to call
            // the web API.
            NetworkConnectionFound = Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet;
            // Attached on every appearance and removed in Disappearing. While appearances and
            // disappearances alternate, the handler stays attached only once.
            Xamarin.Essentials.Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            // The background is re-evaluated on every appearance, before the firstLoad check, so
            // it follows App.viewingTeamIsZombie even when no reload happens.
            SetBackgroundImageSource();

            // After the first appearance, the loaded report and the current filters are kept.
            // Reloading then happens only through RefreshCommand or regained connectivity.
            if (!firstLoad)
            {
                return;
            }

            firstLoad = false;

            await Refresh();
        }

        private async Task Disappearing()
        {
            // Detaches the handler added in Appearing, so a hidden page stops reacting to
            // connectivity changes.
            Xamarin.Essentials.Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        private void Connectivity_ConnectivityChanged(object sender, Xamarin.Essentials.ConnectivityChangedEventArgs e)
        {
            // Regaining internet access triggers a reload with the current filters. Losing it only
            // updates the flag, and the list already shown stays as it is.
            if (e.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
            {
                NetworkConnectionFound = true;
                Refresh();
            }
            else
            {
                NetworkConnectionFound = false;
            }
        }

        private async Task Refresh()
        {
            // While offline, the call returns at once and keeps whatever report was loaded before.
            if (!networkConnectionFound)
            {
                return;
            }

            // Replaces the whole report with a fresh one for the user and session held in App.
            // Filters, sort and window are unchanged and are reapplied by the next line.
            BiddingDataReportPageVM = await GuillotineWebAPIService.GetBiddingDataReportVM(new BiddingDataReportInputModel(App.ltuid, App.sessionID));

            getFilteredReportItems();
        }

        private async Task Back()
        {
            // Navigates up one level using the relative route.
            await NavigationUtility.GoToAsync("..");
        }

        private void FilterBySearch()
        {
            // Closing the panel also clears the search text and refilters, so a hidden search box
            // never keeps narrowing the list. Opening the panel only shows it and leaves the list
            // unchanged.
            if (ShowSearchPanel)
            {
                SearchPanelHeight = 0;
                SearchFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];
                PlayerSearchText = string.Empty;
                getFilteredReportItems();
            }
            else
            {
                SearchPanelHeight = 50;
                SearchFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterActive"];
            }

            // Flipped last, so the branch above reads the state from before this toggle.
            ShowSearchPanel = !ShowSearchPanel;
        }

        /// <summary>
        /// Acts as a toggle: a second tap removes QB again, and the button style follows membership
        /// in filterByPositionList. The RB, WR and TE handlers below do the same for their own
        /// codes.
        /// </summary>
        private void FilterByQB()
        {
            if (filterByPositionList.Contains("QB"))
            {
                filterByPositionList.Remove("QB");

                QBButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonInactive"];
            }
            else
            {
                filterByPositionList.Add("QB");

                QBButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonActive"];
            }

            // Refilters on both add and remove. With only QB in the list, only items whose
            // PositionCode is exactly "QB" remain.
            getFilteredReportItems();
        }

        private void FilterByRB()
        {
            if (filterByPositionList.Contains("RB"))
            {
                filterByPositionList.Remove("RB");

                RBButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonInactive"];
            }
            else
            {
                filterByPositionList.Add("RB");

                RBButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonActive"];
            }

            getFilteredReportItems();
        }

        private void FilterByWR()
        {
            if (filterByPositionList.Contains("WR"))
            {
                filterByPositionList.Remove("WR");

                WRButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonInactive"];
            }
            else
            {
                filterByPositionList.Add("WR");

                WRButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonActive"];
            }

            getFilteredReportItems();
        }

        private void FilterByTE()
        {
            if (filterByPositionList.Contains("TE"))
            {
                filterByPositionList.Remove("TE");

                TEButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonInactive"];
            }
            else
            {
                filterByPositionList.Add("TE");

                TEButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonActive"];
            }

            getFilteredReportItems();
        }

        /// <summary>
        /// Reruns the filter with the current PlayerSearchText, sort and window.
        /// </summary>
        private void SearchPlayers()
        {
            getFilteredReportItems();
        }

        /// <summary>
        /// Tapping the current column reverses its direction, and a different column starts in its
        /// default direction. newSortColumn must not be null because ToLower is called on it.
        /// </summary>
        private async Task SortByColumn(string newSortColumn)
        {
            // Bid, spend and ownership columns start descending so the largest values come first;
            // any other column starts ascending.
            string newSortOrder = "asc";

            string newSortColumnLower = newSortColumn.ToLower();
            if (newSortColumnLower == "avgwinbid" ||
                newSortColumnLower == "minwinbid" ||
                newSortColumnLower == "maxwinbid" ||
                newSortColumnLower == "totalfaabspent" ||
                newSortColumnLower == "ownedpercentage")
            {
                newSortOrder = "desc";
            }

            // This comparison is case-sensitive, unlike the lowercased checks. Example: with
            // "avgwinbid" desc, tapping "avgwinbid" gives asc, tapping "playername" then gives
            // asc, and tapping "playername" again gives desc.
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
                sortOrder = newSortOrder;
            }

            // Stored as passed. A name that matches no case in getFilteredReportItems leaves the
            // list in report order.
            sortColumn = newSortColumn;

            getFilteredReportItems();
        }

        private void ShowLastWeekStats()
        {
            // Reselecting the active window does nothing, so no restyle or refilter runs.
            if (SeasonViewMode != 1)
            {
                SeasonViewMode = 1;

                // Exactly one label and one underline are active at a time. Each window handler
                // sets all eight styles, so nothing carries over from the previous selection.
                LastWeekStatsLabelStyle = (Style)Application.Current.Resources["BiddingDataMenuActive"];
                Last3WeekStatsLabelStyle = (Style)Application.Current.Resources["BiddingDataMenuInactive"];
                Last6WeekStatsLabelStyle = (Style)Application.Current.Resources["BiddingDataMenuInactive"];
                SeasonStatsLabelStyle = (Style)Application.Current.Resources["BiddingDataMenuInactive"];

                LastWeekStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"];
                Last3WeekStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
                Last6WeekStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
                SeasonStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];

                // Refilters because both the zero-bid check and the Report* figures depend on the
                // window.
                getFilteredReportItems();
            }
        }

        /// <summary>
        /// Last three weeks is mode 2 and follows the same pattern as ShowLastWeekStats.
        /// </summary>
        private void ShowLast3WeekStats()
        {
            if (SeasonViewMode != 2)
            {
                SeasonViewMode = 2;

                LastWeekStatsLabelStyle = (Style)Application.Current.Resources["BiddingDataMenuInactive"];
                Last3WeekStatsLabelStyle = (Style)Application.Current.Resources["BiddingDataMenuActive"];
                Last6WeekStatsLabelStyle = (Style)Application.Current.Resources["BiddingDataMenuInactive"];
                SeasonStatsLabelStyle = (Style)Application.Current.Resources["BiddingDataMenuInactive"];

                LastWeekStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
                Last3WeekStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"];
                Last6WeekStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
                SeasonStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];

                getFilteredReportItems();
            }
        }

        private void ShowLast6WeekStats()
        {
            if (SeasonViewMode != 3)
            {
                SeasonViewMode = 3;

                LastWeekStatsLabelStyle = (Style)Application.Current.Resources["BiddingDataMenuInactive"];
                Last3WeekStatsLabelStyle = (Style)Application.Current.Resources["BiddingDataMenuInactive"];
                Last6WeekStatsLabelStyle = (Style)Application.Current.Resources["BiddingDataMenuActive"];
                SeasonStatsLabelStyle = (Style)Application.Current.Resources["BiddingDataMenuInactive"];

                LastWeekStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
                Last3WeekStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
                Last6WeekStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"];
                SeasonStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
                getFilteredReportItems();
            }
        }

        /// <summary>
        /// Season is mode 4 and reads the *Season figures.
        /// </summary>
        private void ShowSeasonStats()
        {
            if (SeasonViewMode != 4)
            {
                SeasonViewMode = 4;

                LastWeekStatsLabelStyle = (Style)Application.Current.Resources["BiddingDataMenuInactive"];
                Last3WeekStatsLabelStyle = (Style)Application.Current.Resources["BiddingDataMenuInactive"];
                Last6WeekStatsLabelStyle = (Style)Application.Current.Resources["BiddingDataMenuInactive"];
                SeasonStatsLabelStyle = (Style)Application.Current.Resources["BiddingDataMenuActive"];

                LastWeekStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
                Last3WeekStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
                Last6WeekStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
                SeasonStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"];

                getFilteredReportItems();
            }
        }

        /// <summary>
        /// Rebuilds the bound list from BiddingDataReportPageVM.ReportItems. It drops items with no
        /// winning bid in the window and applies the name and position filters. It then copies the
        /// window's figures into the Report* properties, sorts, and adds the results in one batch.
        /// </summary>
        private void getFilteredReportItems()
        {
            // Before the first report arrives, filter and sort changes are only stored. They take
            // effect when Refresh calls this method.
            if (BiddingDataReportPageVM == null)
            {
                return;
            }

            // Cleared before rebuilding so results never pile up across calls. The bound list
            // stays empty until the AddRange at the end.
            FilteredReportItems.Clear();

            filteredReportItems = new List<GuillotineBiddingDataReportItemExpanded>();

            foreach (GuillotineBiddingDataReportItemExpanded playerReportItem in BiddingDataReportPageVM.ReportItems)
            {
                // A zero minimum winning bid in the window is treated as no bids, and the player
                // is left out. Modes other than 2, 3 or 4 use the last-week figure. Example: in
                // mode 2, an item with MinWinBidLast3Week 0 is skipped even if its season figure
                // is 5.
                if ((SeasonViewMode == 2 ? playerReportItem.MinWinBidLast3Week :
                    SeasonViewMode == 3 ? playerReportItem.MinWinBidLast6Week :
                    SeasonViewMode == 4 ? playerReportItem.MinWinBidSeason :
                    playerReportItem.MinWinBidLastWeek) == 0)
                {
                    continue;
                }

                // Case-insensitive substring match: "smi" keeps an item whose FullName contains
                // "Smith".
                if (!String.IsNullOrEmpty(PlayerSearchText) && playerReportItem.FullName.ToLower().IndexOf(PlayerSearchText.ToLower()) == -1)
                {
                    continue;
                }

                // An empty position list keeps every position. Otherwise PositionCode must exactly
                // equal one of the toggled codes.
                if (filterByPositionList.Count > 0 && !filterByPositionList.Contains(playerReportItem.PositionCode))
                {
                    continue;
                }

                // Writes the window's figures onto the shared report items, so they carry the
                // values of the most recent window. Modes outside 1 to 4 leave the previous values
                // in place.
                switch (SeasonViewMode)
                {
                    case 1:
                        playerReportItem.ReportAverageWinBid = playerReportItem.AverageWinBidLastWeek;
                        playerReportItem.ReportMinWinBid = playerReportItem.MinWinBidLastWeek;
                        playerReportItem.ReportMaxWinBid = playerReportItem.MaxWinBidLastWeek;
                        playerReportItem.ReportTotalFAABSpent = playerReportItem.TotalFAABSpentLastWeek;
                        break;
                    case 2:
                        playerReportItem.ReportAverageWinBid = playerReportItem.AverageWinBidLast3Week;
                        playerReportItem.ReportMinWinBid = playerReportItem.MinWinBidLast3Week;
                        playerReportItem.ReportMaxWinBid = playerReportItem.MaxWinBidLast3Week;
                        playerReportItem.ReportTotalFAABSpent = playerReportItem.TotalFAABSpentLast3Week;
                        break;
                    case 3:
                        playerReportItem.ReportAverageWinBid = playerReportItem.AverageWinBidLast6Week;
                        playerReportItem.ReportMinWinBid = playerReportItem.MinWinBidLast6Week;
                        playerReportItem.ReportMaxWinBid = playerReportItem.MaxWinBidLast6Week;
                        playerReportItem.ReportTotalFAABSpent = playerReportItem.TotalFAABSpentLast6Week;
                        break;
                    case 4:
                        playerReportItem.ReportAverageWinBid = playerReportItem.AverageWinBidSeason;
                        playerReportItem.ReportMinWinBid = playerReportItem.MinWinBidSeason;
                        playerReportItem.ReportMaxWinBid = playerReportItem.MaxWinBidSeason;
                        playerReportItem.ReportTotalFAABSpent = playerReportItem.TotalFAABSpentSeason;
                        break;
                }

                filteredReportItems.Add(playerReportItem);
            }

            // Any sortOrder other than "asc" sorts descending. An unknown sortColumn matches no
            // case and keeps the order in which the items were read.
            if (sortOrder == "asc")
            {
                switch (sortColumn.ToLower())
                {
                    case "playername":
                        // List.Sort is not stable, so items with equal keys can change order
                        // between rebuilds.
                        filteredReportItems.Sort(delegate (GuillotineBiddingDataReportItemExpanded x, GuillotineBiddingDataReportItemExpanded y)
                        {
                            return x.FirstInitialAndLastName.CompareTo(y.FirstInitialAndLastName);
                        });
                        break;
                    case "avgwinbid":
                        filteredReportItems.Sort(delegate (GuillotineBiddingDataReportItemExpanded x, GuillotineBiddingDataReportItemExpanded y)
                        {
                            return x.ReportAverageWinBid.CompareTo(y.ReportAverageWinBid);
                        });
                        break;
                    case "minwinbid":
                        filteredReportItems.Sort(delegate (GuillotineBiddingDataReportItemExpanded x, GuillotineBiddingDataReportItemExpanded y)
                        {
                            return x.ReportMinWinBid.CompareTo(y.ReportMinWinBid);
                        });
                        break;
                    case "maxwinbid":
                        filteredReportItems.Sort(delegate (GuillotineBiddingDataReportItemExpanded x, GuillotineBiddingDataReportItemExpanded y)
                        {
                            return x.ReportMaxWinBid.CompareTo(y.ReportMaxWinBid);
                        });
                        break;
                    case "totalfaabspent":
                        filteredReportItems.Sort(delegate (GuillotineBiddingDataReportItemExpanded x, GuillotineBiddingDataReportItemExpanded y)
                        {
                            return x.ReportTotalFAABSpent.CompareTo(y.ReportTotalFAABSpent);
                        });
                        break;
                    case "ownedpercentage":
                        filteredReportItems.Sort(delegate (GuillotineBiddingDataReportItemExpanded x, GuillotineBiddingDataReportItemExpanded y)
                        {
                            return x.PercentageOwned.CompareTo(y.PercentageOwned);
                        });
                        break;
                }
            }
            else
            {
                // Descending sorts swap x and y in the comparison instead of reversing afterwards.
                // "ownedpercentage" sorts by PercentageOwned, which no window changes.
                switch (sortColumn.ToLower())
                {
                    case "playername":
                        filteredReportItems.Sort(delegate (GuillotineBiddingDataReportItemExpanded x, GuillotineBiddingDataReportItemExpanded y)
                        {
                            return y.FirstInitialAndLastName.CompareTo(x.FirstInitialAndLastName);
                        });
                        break;
                    case "avgwinbid":
                        filteredReportItems.Sort(delegate (GuillotineBiddingDataReportItemExpanded x, GuillotineBiddingDataReportItemExpanded y)
                        {
                            return y.ReportAverageWinBid.CompareTo(x.ReportAverageWinBid);
                        });
                        break;
                    case "minwinbid":
                        filteredReportItems.Sort(delegate (GuillotineBiddingDataReportItemExpanded x, GuillotineBiddingDataReportItemExpanded y)
                        {
                            return y.ReportMinWinBid.CompareTo(x.ReportMinWinBid);
                        });
                        break;
                    case "maxwinbid":
                        filteredReportItems.Sort(delegate (GuillotineBiddingDataReportItemExpanded x, GuillotineBiddingDataReportItemExpanded y)
                        {
                            return y.ReportMaxWinBid.CompareTo(x.ReportMaxWinBid);
                        });
                        break;
                    case "totalfaabspent":
                        filteredReportItems.Sort(delegate (GuillotineBiddingDataReportItemExpanded x, GuillotineBiddingDataReportItemExpanded y)
                        {
                            return y.ReportTotalFAABSpent.CompareTo(x.ReportTotalFAABSpent);
                        });
                        break;
                    case "ownedpercentage":
                        filteredReportItems.Sort(delegate (GuillotineBiddingDataReportItemExpanded x, GuillotineBiddingDataReportItemExpanded y)
                        {
                            return y.PercentageOwned.CompareTo(x.PercentageOwned);
                        });
                        break;
                }
            }

            // Added after sorting as a single range, so the view receives the finished, ordered
            // list in one batch.
            FilteredReportItems.AddRange(filteredReportItems);
        }

        private async Task ShowPlayerCard(GuillotineBiddingDataReportItemExpanded playerSelected)
        {
            // A null selection opens nothing.
            if (playerSelected == null)
            {
                return;
            }

            PlayerCardPopup playerCardPopup = new PlayerCardPopup();

            // The popup takes the league from App.leagueID and the player from the tapped item.
            // The binding context is set before the push so the popup has its view model when it
            // is shown.
            PlayerCardPopupViewModel playerCardPopupViewModel = new PlayerCardPopupViewModel();
            playerCardPopupViewModel.LeagueID = App.leagueID;
            playerCardPopupViewModel.PlayerID = playerSelected.PlayerID;

            playerCardPopup.BindingContext = playerCardPopupViewModel;

            await NavigationUtility.PushAsync(playerCardPopup, true);
        }

        private void SetBackgroundImageSource()
        {
            // Uses the zombie background when App.viewingTeamIsZombie is true, and otherwise the
            // default the field starts with.
            BackgroundImageSourceFile = App.viewingTeamIsZombie ? "guillotine_background_full_zombie.png" : "guillotine_background_full.png";
        }
    }
}
