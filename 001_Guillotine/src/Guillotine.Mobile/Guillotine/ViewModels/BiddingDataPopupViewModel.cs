/*
 * Backs a popup that lists player bidding figures from a web report and lets the user narrow and
 * reorder them. Appearing loads the report once while online, and Disappearing removes the
 * connectivity subscription that Appearing adds. A reconnect triggers a reload. Every filter,
 * search, window and sort action changes shared state and then calls getFilteredReportItems. That
 * method rebuilds the bound FilteredReportItems from the stored report, so the displayed list is
 * always derived fresh from BiddingDataReportPageVM rather than edited in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Guillotine.Services;
using Guillotine.Models;
using Guillotine.Shared.Models;
using System.Collections.Specialized;
using Xamarin.Essentials;
using Command = MvvmHelpers.Commands.Command;

namespace Guillotine.ViewModels
{
    public class BiddingDataPopupViewModel : ViewModelBase
    {
        /// <summary>
        /// Cleared by Appearing before its first Refresh, so later appearances, such as coming back
        /// from a player card, keep the loaded report instead of downloading it again.
        /// </summary>
        public bool firstLoad = true;
        /// <summary>
        /// Starts true so the first Refresh is not blocked before Appearing reads the real state;
        /// Refresh checks this field directly, not the property.
        /// </summary>
        private bool networkConnectionFound = true;
        private string backgroundImageSourceFile = "guillotine_background_full.png";
        public string BackgroundImageSourceFile
        {
            get { return backgroundImageSourceFile; }
            set { SetProperty(ref backgroundImageSourceFile, value); }
        }

        /// <summary>
        /// Holds the downloaded report and stays null until the first successful Refresh;
        /// getFilteredReportItems shows an empty list while it is null.
        /// </summary>
        private BiddingDataReportVMExpanded biddingDataReportPageVM;
        public BiddingDataReportVMExpanded BiddingDataReportPageVM
        {
            get { return biddingDataReportPageVM; }
            set { SetProperty(ref biddingDataReportPageVM, value); }
        }

        /// <summary>
        /// Takes only 0 (search panel closed) or 58 (open), both set in FilterBySearch.
        /// </summary>
        private int searchPanelHeight;
        public int SearchPanelHeight
        {
            get { return searchPanelHeight; }
            set
            {
                SetProperty(ref searchPanelHeight, value);
            }
        }


        //1=Last Week 2=Last 3 Weeks 3=Last 6 Weeks 4=Season
        private int seasonViewMode = 1;
        /// <summary>
        /// Chosen only by the four Show*Stats methods; it picks which window's MinWinBid decides
        /// exclusion and which window's figures are copied into the Report* fields for display and
        /// sorting.
        /// </summary>
        public int SeasonViewMode
        {
            get { return seasonViewMode; }
            set { SetProperty(ref seasonViewMode, value); }
        }

        /// <summary>
        /// FilterBySearch reads the old value to pick its branch and flips this only at the end.
        /// </summary>
        private bool showSearchPanel;
        public bool ShowSearchPanel
        {
            get { return showSearchPanel; }
            set { SetProperty(ref showSearchPanel, value); }
        }
        /// <summary>
        /// Matched as a case-insensitive substring of FullName; null or empty disables the name
        /// filter.
        /// </summary>
        private string playerSearchText;
        public string PlayerSearchText
        {
            get { return playerSearchText; }
            set { SetProperty(ref playerSearchText, value); }

        }

        /// <summary>
        /// Optional hook the view can set to clear its search bar; CloseSearchPlayersPanel calls it
        /// only when it is assigned.
        /// </summary>
        public Action ClearSearchBarText;

        /// <summary>
        /// Holds any of "QB", "RB", "WR", "TE" at most once each, because the toggles add a code
        /// only when it is absent; an empty list lets every position through.
        /// </summary>
        List<string> filterByPositionList = new List<string>();

        /// <summary>
        /// SortByColumn compares this case-sensitively, but getFilteredReportItems lowercases it; a
        /// name that matches no case there leaves items in report order.
        /// </summary>
        string sortColumn = "avgwinbid";//default sorting.
        string sortOrder = "desc";//default sorting.

        /// <summary>
        /// Scratch list rebuilt on each filter pass and then copied into FilteredReportItems in one
        /// range call.
        /// </summary>
        List<GuillotineBiddingDataReportItemExpanded> filteredReportItems;
        public ObservableRangeCollection<GuillotineBiddingDataReportItemExpanded> FilteredReportItems { get; set; }

        /// <summary>
        /// Looked up from application resources when the field is initialised, so
        /// Application.Current and these keys must exist before the view model is built.
        /// </summary>
        private Style searchFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];
        public Style SearchFrameStyle
        {
            get { return searchFrameStyle; }
            set { SetProperty(ref searchFrameStyle, value); }
        }

        /// <summary>
        /// Each position button style flips between PositionFilterButtonInactive and
        /// PositionFilterButtonActive together with its code's membership in filterByPositionList.
        /// </summary>
        private Style qbButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonInactive"];
        public Style QBButtonStyle
        {
            get { return qbButtonStyle; }
            set { SetProperty(ref qbButtonStyle, value); }
        }

        private Style rbButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonInactive"];
        public Style RBButtonStyle
        {
            get { return rbButtonStyle; }
            set { SetProperty(ref rbButtonStyle, value); }
        }

        private Style wrButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonInactive"];
        public Style WRButtonStyle
        {
            get { return wrButtonStyle; }
            set { SetProperty(ref wrButtonStyle, value); }
        }

        private Style teButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonInactive"];
        public Style TEButtonStyle
        {
            get { return teButtonStyle; }
            set { SetProperty(ref teButtonStyle, value); }
        }

        /// <summary>
        /// The label and underline initial values mark the last-week tab active, matching the
        /// starting SeasonViewMode of 1.
        /// </summary>
        private Style lastWeekStatsLabelStyle = (Style)Application.Current.Resources["BiddingDataMenuActive"];
        public Style LastWeekStatsLabelStyle
        {
            get { return lastWeekStatsLabelStyle; }
            set { SetProperty(ref lastWeekStatsLabelStyle, value); }
        }

        private Style last3WeekStatsLabelStyle = (Style)Application.Current.Resources["BiddingDataMenuInactive"];
        public Style Last3WeekStatsLabelStyle
        {
            get { return last3WeekStatsLabelStyle; }
            set { SetProperty(ref last3WeekStatsLabelStyle, value); }
        }

        private Style last6WeekStatsLabelStyle = (Style)Application.Current.Resources["BiddingDataMenuInactive"];
        public Style Last6WeekStatsLabelStyle
        {
            get { return last6WeekStatsLabelStyle; }
            set { SetProperty(ref last6WeekStatsLabelStyle, value); }
        }

        private Style seasonStatsLabelStyle = (Style)Application.Current.Resources["BiddingDataMenuInactive"];
        public Style SeasonStatsLabelStyle
        {
            get { return seasonStatsLabelStyle; }
            set { SetProperty(ref seasonStatsLabelStyle, value); }
        }

        private Style lastWeekStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"];
        public Style LastWeekStatsUnderlineStyle
        {
            get { return lastWeekStatsUnderlineStyle; }
            set { SetProperty(ref lastWeekStatsUnderlineStyle, value); }
        }

        private Style last3WeekStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
        public Style Last3WeekStatsUnderlineStyle
        {
            get { return last3WeekStatsUnderlineStyle; }
            set { SetProperty(ref last3WeekStatsUnderlineStyle, value); }
        }


        private Style last6WeekStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
        public Style Last6WeekStatsUnderlineStyle
        {
            get { return last6WeekStatsUnderlineStyle; }
            set { SetProperty(ref last6WeekStatsUnderlineStyle, value); }
        }


        private Style seasonStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
        public Style SeasonStatsUnderlineStyle
        {
            get { return seasonStatsUnderlineStyle; }
            set { SetProperty(ref seasonStatsUnderlineStyle, value); }
        }

        /// <summary>
        /// Binds each command to its handler; nothing loads here, since loading waits for
        /// PageAppearingCommand.
        /// </summary>
        public BiddingDataPopupViewModel()
        {
            Title = "Player Bidding Data";
            FilteredReportItems = new ObservableRangeCollection<GuillotineBiddingDataReportItemExpanded>();
            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Disappearing);
            RefreshCommand = new AsyncCommand(Refresh);
            CloseCommand = new AsyncCommand(Close);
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
            CloseSearchCommand = new AsyncCommand(CloseSearchPlayersPanel);
            PlayerCardCommand = new AsyncCommand<GuillotineBiddingDataReportItemExpanded>(ShowPlayerCard);
        }


        /// <summary>
        /// NetworkConnectionNotFound is computed from the same field, so the setter raises its
        /// change too; otherwise bindings to it would not update.
        /// </summary>
        public bool NetworkConnectionFound
        {
            get { return networkConnectionFound; }
            set { SetProperty(ref networkConnectionFound, value);
                  OnPropertyChanged("NetworkConnectionNotFound");
            }
        }

        public bool NetworkConnectionNotFound
        {
            get
            {
                return !networkConnectionFound;
            }
        }

        public AsyncCommand PageAppearingCommand { get; }

        /// <summary>
        /// Reads connectivity on every appearance, because it may have changed while the page was
        /// hidden.
        /// </summary>
        async Task Appearing()
        {
            NetworkConnectionFound = (Connectivity.NetworkAccess == NetworkAccess.Internet);
            // Paired with the removal in Disappearing; each unpaired appearance would add another
            // handler, and every connectivity change would then trigger that many refreshes.
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
            SetBackgroundImageSource();
            if (firstLoad == true)
            {
                // Cleared before the await, so a second appearance during the download does not
                // start another first load.
                firstLoad = false;
                await Refresh();
            }
        }

        public AsyncCommand PageDisappearingCommand { get; }

        async Task Disappearing()
        {
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }
        /// <summary>
        /// Going online reloads the report and rebuilds the list; going offline only sets the flag,
        /// leaving the current rows on screen.
        /// </summary>
        void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (e.NetworkAccess == NetworkAccess.Internet)
            {
                NetworkConnectionFound = true;
                // Refresh is started without being awaited, so this handler returns before the new
                // report arrives.
                Refresh();
            }
            else
            {
                NetworkConnectionFound = false;
            }
        }

        public AsyncCommand RefreshCommand { get; }

        /// <summary>
        /// While offline it returns at once and keeps whatever report was already loaded; otherwise
        /// it replaces the whole report with the current App.ltuid and App.sessionID and then
        /// reapplies the current filters and sort to it.
        /// </summary>
        async Task Refresh()
        {
            if (networkConnectionFound == false) return;
            BiddingDataReportPageVM = await GuillotineWebAPIService.GetBiddingDataReportVM(new BiddingDataReportInputModel(App.ltuid, App.sessionID));
            getFilteredReportItems();
        }

        public AsyncCommand CloseCommand { get; }
        /// <summary>
        /// Pops this popup from navigation with animation.
        /// </summary>
        async Task Close()
        {
            await NavigationUtility.PopAsync(true);
        }
        /// <summary>
        /// Toggles the search panel. Closing collapses it, restores the inactive frame style,
        /// clears the text and rebuilds the list so hidden search results return. Opening only
        /// expands it and highlights the frame, because the text has not changed yet.
        /// </summary>
        void FilterBySearch()
        {
            if (ShowSearchPanel == true)
            {
                SearchPanelHeight = 0;
                SearchFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];
                PlayerSearchText = string.Empty;
                getFilteredReportItems();
            }
            else
            {
                SearchPanelHeight = 58;
                SearchFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterActive"];
            }

            ShowSearchPanel = !ShowSearchPanel;
        }

        /// <summary>
        /// Toggles the QB code in the position filter and swaps its button style to match, then
        /// rebuilds the list. The RB, WR and TE handlers below follow the same pattern for their
        /// own code and style.
        /// </summary>
        void FilterByQB()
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
            getFilteredReportItems();
        }

        void FilterByRB()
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

        void FilterByWR()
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
        void FilterByTE()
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
        /// Relies on PlayerSearchText already holding the bound search text; it only reruns the
        /// filter pass.
        /// </summary>
        void SearchPlayers()
        {
            getFilteredReportItems();
        }
        public Command SearchPlayersCommand { get; }

        public Command FilterBySearchCommand { get; }

        public Command FilterByAllPositionsCommand { get; }

        public Command FilterByQBCommand { get; }

        public Command FilterByRBCommand { get; }

        public Command FilterByWRCommand { get; }

        public Command FilterByTECommand { get; }


        public AsyncCommand<string> SortByColumnCommand { get; }
        /// <summary>
        /// Money and ownership columns open descending and the name column opens ascending;
        /// choosing the current column again flips the order. Example from the default avgwinbid
        /// desc: avgwinbid gives asc, then playername gives asc, playername again gives desc, then
        /// maxwinbid gives desc.
        /// </summary>
        async Task SortByColumn(string newSortColumn)
        {
            string newSortOrder = "asc";
            string nsc = newSortColumn.ToLower();
            if(nsc == "avgwinbid" || nsc == "minwinbid" || nsc == "maxwinbid" || nsc == "totalfaabspent" || nsc == "ownedpercentage")
            {
                newSortOrder = "desc";
            }
            // The comparison is exact, so a differently cased name for the current column counts
            // as a new column and takes its default order instead of flipping.
            if(newSortColumn == sortColumn)
            {
                if(sortOrder == "asc")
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
            sortColumn = newSortColumn;
            getFilteredReportItems();
        }

        public Command ShowLastWeekStatsCommand { get; }
        /// <summary>
        /// Does nothing when this window is already shown. Otherwise it sets mode 1, marks only
        /// this tab's label and underline active, and rebuilds the list so exclusion and Report*
        /// figures use last-week data. The three handlers below do the same for modes 2, 3 and 4.
        /// </summary>
        void ShowLastWeekStats()
        {
            if (SeasonViewMode != 1)
            {
                SeasonViewMode = 1;
                LastWeekStatsLabelStyle = (Style)Application.Current.Resources["BiddingDataMenuActive"];
                Last3WeekStatsLabelStyle = (Style)Application.Current.Resources["BiddingDataMenuInactive"];
                Last6WeekStatsLabelStyle = (Style)Application.Current.Resources["BiddingDataMenuInactive"];
                SeasonStatsLabelStyle = (Style)Application.Current.Resources["BiddingDataMenuInactive"];
                LastWeekStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"];
                Last3WeekStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
                Last6WeekStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
                SeasonStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
                getFilteredReportItems();
            }
        }

        public Command ShowLast3WeekStatsCommand { get; }
        void ShowLast3WeekStats()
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

        public Command ShowLast6WeekStatsCommand { get; }
        void ShowLast6WeekStats()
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
        public Command ShowSeasonStatsCommand { get; }
        void ShowSeasonStats()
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

        public AsyncCommand CloseSearchCommand { get; }
        /// <summary>
        /// Clears the view's search bar through the hook, then clears the text and calls
        /// FilterBySearch. That call closes the panel and restores the unfiltered list when the
        /// panel is open; if the panel is already closed, the same call opens it. Last, it hides
        /// the keyboard through the IKeyboardHelper dependency service.
        /// </summary>
        async Task CloseSearchPlayersPanel()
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
        /// Rebuilds the displayed list from the full report. It skips players with no winning bid
        /// in the current window, keeps those matching the search text and the selected positions,
        /// copies the window's figures into the Report* fields and sorts by sortColumn and
        /// sortOrder. The bound collection is cleared first, so with no report loaded the view ends
        /// up empty.
        /// </summary>
        private void getFilteredReportItems()
        {
            FilteredReportItems.Clear();
            if (BiddingDataReportPageVM == null) return;
            filteredReportItems = new List<GuillotineBiddingDataReportItemExpanded>();
            foreach (GuillotineBiddingDataReportItemExpanded reportItem in BiddingDataReportPageVM.ReportItems)
            {
                // A zero minimum winning bid in the chosen window hides the player before any
                // other test. Example: in mode 3, an item whose MinWinBidLast6Week is 0 is skipped
                // even if its name matches the search; in mode 1 the same item is shown if
                // MinWinBidLastWeek is nonzero.
                if((SeasonViewMode == 2 ? reportItem.MinWinBidLast3Week :
                    SeasonViewMode == 3 ? reportItem.MinWinBidLast6Week :
                    SeasonViewMode == 4 ? reportItem.MinWinBidSeason :
                    reportItem.MinWinBidLastWeek) == 0)
                {
                    continue;
                }
                // Both sides are lowercased, so searching "smi" matches a FullName containing
                // "Smith".
                if (string.IsNullOrEmpty(PlayerSearchText) ||
                        reportItem.FullName.ToLower().IndexOf(PlayerSearchText.ToLower()) != -1)
                {
                    // Compares PositionCode exactly with the codes stored by the toggle handlers.
                    if (filterByPositionList.Count == 0 || filterByPositionList.Contains(reportItem.PositionCode))
                    {
                        // Writes the chosen window's figures onto the shared report item itself.
                        // The sort below and the bound Report* columns then read one set of fields
                        // whatever window is active.
                        switch (SeasonViewMode)
                        {
                            case 1:
                                reportItem.ReportAverageWinBid = reportItem.AverageWinBidLastWeek;
                                reportItem.ReportMinWinBid = reportItem.MinWinBidLastWeek;
                                reportItem.ReportMaxWinBid = reportItem.MaxWinBidLastWeek;
                                reportItem.ReportTotalFAABSpent = reportItem.TotalFAABSpentLastWeek;
                                break;
                            case 2:
                                reportItem.ReportAverageWinBid = reportItem.AverageWinBidLast3Week;
                                reportItem.ReportMinWinBid = reportItem.MinWinBidLast3Week;
                                reportItem.ReportMaxWinBid = reportItem.MaxWinBidLast3Week;
                                reportItem.ReportTotalFAABSpent = reportItem.TotalFAABSpentLast3Week;
                                break;
                            case 3:
                                reportItem.ReportAverageWinBid = reportItem.AverageWinBidLast6Week;
                                reportItem.ReportMinWinBid = reportItem.MinWinBidLast6Week;
                                reportItem.ReportMaxWinBid = reportItem.MaxWinBidLast6Week;
                                reportItem.ReportTotalFAABSpent = reportItem.TotalFAABSpentLast6Week;
                                break;
                            case 4:
                                reportItem.ReportAverageWinBid = reportItem.AverageWinBidSeason;
                                reportItem.ReportMinWinBid = reportItem.MinWinBidSeason;
                                reportItem.ReportMaxWinBid = reportItem.MaxWinBidSeason;
                                reportItem.ReportTotalFAABSpent = reportItem.TotalFAABSpentSeason;
                                break;
                        }
                        filteredReportItems.Add(reportItem);
                    }
                }
            }
            // Descending order reuses the same comparisons with x and y swapped. List.Sort is not
            // stable, so players with equal values may change relative order between rebuilds.
            if(sortOrder == "asc")
            {
                switch(sortColumn.ToLower())
                {
                    case "playername":
                        filteredReportItems.Sort((x, y) => x.FirstInitialAndLastName.CompareTo(y.FirstInitialAndLastName));
                        break;
                    case "avgwinbid":
                        filteredReportItems.Sort((x, y) => x.ReportAverageWinBid.CompareTo(y.ReportAverageWinBid));
                        break;
                    case "minwinbid":
                        filteredReportItems.Sort((x, y) => x.ReportMinWinBid.CompareTo(y.ReportMinWinBid));
                        break;
                    case "maxwinbid":
                        filteredReportItems.Sort((x, y) => x.ReportMaxWinBid.CompareTo(y.ReportMaxWinBid));
                        break;
                    case "totalfaabspent":
                        filteredReportItems.Sort((x, y) => x.ReportTotalFAABSpent.CompareTo(y.ReportTotalFAABSpent));
                        break;
                    case "ownedpercentage":
                        filteredReportItems.Sort((x, y) => x.PercentageOwned.CompareTo(y.PercentageOwned));
                        break;
                }
            }
            else
            {
                switch (sortColumn.ToLower())
                {
                    case "playername":
                        filteredReportItems.Sort((x, y) => y.FirstInitialAndLastName.CompareTo(x.FirstInitialAndLastName));
                        break;
                    case "avgwinbid":
                        filteredReportItems.Sort((x, y) => y.ReportAverageWinBid.CompareTo(x.ReportAverageWinBid));
                        break;
                    case "minwinbid":
                        filteredReportItems.Sort((x, y) => y.ReportMinWinBid.CompareTo(x.ReportMinWinBid));
                        break;
                    case "maxwinbid":
                        filteredReportItems.Sort((x, y) => y.ReportMaxWinBid.CompareTo(x.ReportMaxWinBid));
                        break;
                    case "totalfaabspent":
                        filteredReportItems.Sort((x, y) => y.ReportTotalFAABSpent.CompareTo(x.ReportTotalFAABSpent));
                        break;
                    case "ownedpercentage":
                        filteredReportItems.Sort((x, y) => y.PercentageOwned.CompareTo(x.PercentageOwned));
                        break;
                }
            }
            
            // Adds the whole sorted batch in one range call after the earlier Clear, rather than
            // raising a change for each item.
            FilteredReportItems.AddRange(filteredReportItems, NotifyCollectionChangedAction.Add);
        }

        public AsyncCommand<GuillotineBiddingDataReportItemExpanded> PlayerCardCommand { get; }

        /// <summary>
        /// Ignores a null selection. Otherwise it opens a player card popup whose view model
        /// carries App.leagueID and the selected PlayerID. Because firstLoad is already false,
        /// returning from the card does not reload the report.
        /// </summary>
        private async Task ShowPlayerCard(GuillotineBiddingDataReportItemExpanded playerSelected)
        {
            if (playerSelected == null) return;
            Views.PlayerCardPopup popUpPage = new Views.PlayerCardPopup();
            PlayerCardPopupViewModel playerCardPopupVM = new PlayerCardPopupViewModel();
            playerCardPopupVM.LeagueID = App.leagueID;
            playerCardPopupVM.PlayerID = playerSelected.PlayerID;
            popUpPage.BindingContext = playerCardPopupVM;
            await NavigationUtility.PushAsync(popUpPage, true);
        }

        /// <summary>
        /// Runs on every appearance, so the background follows App.viewingTeamIsZombie if it
        /// changed while this page was hidden.
        /// </summary>
        private void SetBackgroundImageSource()
        {
            BackgroundImageSourceFile = (App.viewingTeamIsZombie) ? "guillotine_background_full_zombie.png" : "guillotine_background_full.png";
        }

    }
}
