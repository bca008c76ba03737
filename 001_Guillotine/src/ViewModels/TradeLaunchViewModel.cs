/*
 * Backs a page that lists rostered players fetched from the web API and lets the user narrow them
 * by name search and position toggles, sort them by a column, open a player card, or start a trade
 * for one player. Data arrives in Appearing, or when connectivity returns, through GetData into
 * TradeLauncherVMObject. Every later filter, search or sort change rebuilds AvailablePlayers from
 * that cached object through getFilteredPlayerPool. The filter state (filterByPositionList,
 * PlayerSearchText, sortColumn, sortOrder) is shared by those handlers. The style and
 * sort-indicator properties are updated alongside it so bound controls reflect the active choices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Guillotine.ViewModels;
using Guillotine.Services;
using Guillotine.Views;
using Guillotine.Shared.Models;
using Xamarin.Forms;

using MvvmHelpers.Commands;
using MvvmHelpers;
using Command = MvvmHelpers.Commands.Command;

using Xamarin.Essentials;
using Rg.Plugins.Popup.Extensions;


namespace Guillotine.ViewModels
{
    public class TradeLaunchViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts true, so the page counts as online until Appearing reads the real connectivity
        /// state.
        /// </summary>
        private bool networkConnectionFound = true;
        
        public bool NetworkConnectionFound
        {
            get => networkConnectionFound;
            set
            {
                SetProperty(ref networkConnectionFound, value);
                // NetworkConnectionNotFound has no field of its own and is computed from the same
                // backing field, so it needs this extra notification; without it, bindings to it
                // would keep showing the old value.
                OnPropertyChanged("NetworkConnectionNotFound");
            }
        }
        /// <summary>
        /// Read-only inverse of NetworkConnectionFound for bindings that need the opposite flag; it
        /// changes only through the notification raised in that setter.
        /// </summary>
        public bool NetworkConnectionNotFound
        {
            get
            {
                return !networkConnectionFound;
            }
        }

        /// <summary>
        /// The collection the page binds to; getFilteredPlayerPool refills it in place rather than
        /// replacing it, so the binding keeps the same instance.
        /// </summary>
        public ObservableRangeCollection<RosteredPlayerViewModel> AvailablePlayers { get; set; }

        /// <summary>
        /// The search panel and the position filter buttons panel are shown one at a time;
        /// FilterBySearch flips both together.
        /// </summary>
        bool showSearchPanel = false;
        private bool showPositionFilterButtonsPanel = true;
        /// <summary>
        /// Cached server response, null until the first fetch completes; getFilteredPlayerPool
        /// yields an empty list while it or its player list is null.
        /// </summary>
        TradeLauncherViewModel TradeLauncherVMObject = null;
        /// <summary>
        /// Scratch list rebuilt on every getFilteredPlayerPool call; it holds the filtered and
        /// sorted players before they are copied into AvailablePlayers.
        /// </summary>
        List<RosteredPlayerViewModel> filteredRosteredPlayers;
        
        /// <summary>
        /// Current name search, where an empty string means no name filtering; it narrows the list
        /// only when getFilteredPlayerPool runs, not on each keystroke.
        /// </summary>
        private string playerSearchText = "";
        public string PlayerSearchText
        {
            get => playerSearchText;
            set
            {
                SetProperty(ref playerSearchText, value);
            }
        }

        #region Style Properties
        /// <summary>
        /// Each style field below is looked up in the application resources once, when the view
        /// model is constructed, so Application.Current and these resource keys must already exist
        /// when an instance is created.
        /// </summary>
        private Style qbButtonStyle = Application.Current.Resources["PositionFilterButtonInactive"] as Style;
        public Style QBButtonStyle
        {
            get => qbButtonStyle;
            set
            {
                SetProperty(ref qbButtonStyle, value);
            }
        }
        private Style rbButtonStyle = Application.Current.Resources["PositionFilterButtonInactive"] as Style;
        public Style RBButtonStyle
        {
            get => rbButtonStyle;
            set
            {
                SetProperty(ref rbButtonStyle, value);
            }
        }
        private Style wrButtonStyle = Application.Current.Resources["PositionFilterButtonInactive"] as Style;
        public Style WRButtonStyle
        {
            get => wrButtonStyle;
            set
            {
                SetProperty(ref wrButtonStyle, value);
            }
        }
        private Style teButtonStyle = Application.Current.Resources["PositionFilterButtonInactive"] as Style;
        public Style TEButtonStyle
        {
            get => teButtonStyle;
            set
            {
                SetProperty(ref teButtonStyle, value);
            }
        }

        private Style searchFrameStyle = Application.Current.Resources["DraftRoomPosFilter"] as Style;
        public Style SearchFrameStyle
        {
            get => searchFrameStyle;
            set
            {
                SetProperty(ref searchFrameStyle, value);
            }
        }
        /// <summary>
        /// Frame and label styles start in their active look, matching an empty position filter,
        /// where every position is shown.
        /// </summary>
        private Style qbFrameStyle = Application.Current.Resources["DraftRoomPosFilterQB"] as Style;
        public Style QBFrameStyle
        {
            get => qbFrameStyle;
            set
            {
                SetProperty(ref qbFrameStyle, value);
            }
        }
        private Style rbFrameStyle = Application.Current.Resources["DraftRoomPosFilterRB"] as Style;
        public Style RBFrameStyle
        {
            get => rbFrameStyle;
            set
            {
                SetProperty(ref rbFrameStyle, value);
            }
        }
        private Style wrFrameStyle = Application.Current.Resources["DraftRoomPosFilterWR"] as Style;
        public Style WRFrameStyle
        {
            get => wrFrameStyle;
            set
            {
                SetProperty(ref wrFrameStyle, value);
            }
        }
        private Style teFrameStyle = Application.Current.Resources["DraftRoomPosFilterTE"] as Style;
        public Style TEFrameStyle
        {
            get => teFrameStyle;
            set
            {
                SetProperty(ref teFrameStyle, value);
            }
        }
        private Style flexFrameStyle = Application.Current.Resources["DraftRoomPosFilterFlex"] as Style;
        public Style FLEXFrameStyle
        {
            get => flexFrameStyle;
            set
            {
                SetProperty(ref flexFrameStyle, value);
            }
        }

        private Style qbLabelStyle = Application.Current.Resources["DraftRoomPosFilterPos"] as Style;
        public Style QBLabelStyle
        {
            get => qbLabelStyle;
            set
            {
                SetProperty(ref qbLabelStyle, value);
            }
        }
        private Style rbLabelStyle = Application.Current.Resources["DraftRoomPosFilterPos"] as Style;
        public Style RBLabelStyle
        {
            get => rbLabelStyle;
            set
            {
                SetProperty(ref rbLabelStyle, value);
            }
        }
        private Style wrLabelStyle = Application.Current.Resources["DraftRoomPosFilterPos"] as Style;
        public Style WRLabelStyle
        {
            get => wrLabelStyle;
            set
            {
                SetProperty(ref wrLabelStyle, value);
            }
        }
        private Style teLabelStyle = Application.Current.Resources["DraftRoomPosFilterPos"] as Style;
        public Style TELabelStyle
        {
            get => teLabelStyle;
            set
            {
                SetProperty(ref teLabelStyle, value);
            }
        }
        private Style flexLabelStyle = Application.Current.Resources["DraftRoomPosFilterPos"] as Style;
        public Style FLEXLabelStyle
        {
            get => flexLabelStyle;
            set
            {
                SetProperty(ref flexLabelStyle, value);
            }
        }

        /// <summary>
        /// Positions the user has toggled on; each toggle adds a code only if it is absent and
        /// removes it otherwise, so each code appears at most once. Empty means no position filter.
        /// </summary>
        private List<string> filterByPositionList = new List<string>();
        /// <summary>
        /// The initial column is not one that getFilteredPlayerPool sorts on, so until the user
        /// picks a column the players keep the order they arrived in, and no sort indicator is
        /// highlighted.
        /// </summary>
        private string sortColumn = "adp";
        /// <summary>
        /// Holds asc or desc; getFilteredPlayerPool treats any value other than asc as descending.
        /// </summary>
        private string sortOrder = "asc";
        #endregion

        #region Sort Properties
        /// <summary>
        /// Icon file names for the sort buttons; SetSortButtonStyles switches one of them to the
        /// active icon for the current sort column.
        /// </summary>
        private string sortByLWPtsButtonImageSourceFile = "fl_icon_Filter_Light.png";
        public string SortByLWPtsButtonImageSourceFile
        {
            get => sortByLWPtsButtonImageSourceFile;
            set
            {
                SetProperty(ref sortByLWPtsButtonImageSourceFile, value);
            }
        }

        private string sortByProjFPButtonImageSourceFile = "fl_icon_Filter_Light.png";
        public string SortByProjFPButtonImageSourceFile
        {
            get => sortByProjFPButtonImageSourceFile;
            set
            {
                SetProperty(ref sortByProjFPButtonImageSourceFile, value);
            }
        }
        private string sortByOwnPercButtonImageSourceFile = "fl_icon_Filter_Light.png";
        private string sortByAvgFPButtonImageSourceFile = "fl_icon_Filter_Light.png";
        public string SortByAvgFPButtonImageSourceFile
        {
            get => sortByAvgFPButtonImageSourceFile;
            set
            {
                SetProperty(ref sortByAvgFPButtonImageSourceFile, value);
            }
        }
       
        /// <summary>
        /// Label colours for the sort buttons, assigned from theme-specific resources in
        /// SetSortButtonStyles.
        /// </summary>
        private Color sortByLWPtsLabelTextColor;
        public Color SortByLWPtsLabelTextColor
        {
            get => sortByLWPtsLabelTextColor;
            set
            {
                SetProperty(ref sortByLWPtsLabelTextColor, value);
            }
        }
        private Color sortByProjFPLabelTextColor;
        public Color SortByProjFPLabelTextColor
        {
            get => sortByProjFPLabelTextColor;
            set
            {
                SetProperty(ref sortByProjFPLabelTextColor, value);
            }
        }
        private Color sortByOwnPercLabelTextColor;
        private Color sortByAvgFPLabelTextColor;
        public Color SortByAvgFPLabelTextColor
        {
            get => sortByAvgFPLabelTextColor;
            set
            {
                SetProperty(ref sortByAvgFPLabelTextColor, value);
            }
        }
        #endregion

        public bool ShowPositionFilterButtonsPanel
        {
            get => showPositionFilterButtonsPanel;
            set => SetProperty(ref showPositionFilterButtonsPanel, value);
        }
        public bool ShowSearchPanel
        {
            get => showSearchPanel;
            set => SetProperty(ref showSearchPanel, value);
        }



        /// <summary>
        /// Wires each bindable command to its handler; the player commands take the tapped
        /// RosteredPlayerViewModel, and the sort command takes a column key string.
        /// </summary>
        public TradeLaunchViewModel()
        {
            Title = "Trade Launch Player";

            AvailablePlayers = new ObservableRangeCollection<RosteredPlayerViewModel>();
            PageAppearingCommand = new AsyncCommand(Appearing);
            SearchPlayersCommand = new AsyncCommand(SearchPlayers);
            SearchTextChangedCommand = new AsyncCommand(SearchTextChanged);
            PlayerCardCommand = new AsyncCommand<RosteredPlayerViewModel>(ShowPlayerCard);
            AddPlayerCommand = new AsyncCommand<RosteredPlayerViewModel>(AddPlayer);
            CloseCommand = new AsyncCommand(Close);
            FilterBySearchCommand = new Command(FilterBySearch);
            FilterByQBCommand = new Command(FilterByQB);
            FilterByRBCommand = new Command(FilterByRB);
            FilterByWRCommand = new Command(FilterByWR);
            FilterByTECommand = new Command(FilterByTE);
            FilterByFLEXCommand = new Command(FilterByFLEX);
            SortByColumnCommand = new AsyncCommand<string>(SortByColumn);
            CloseSearchCommand = new AsyncCommand(CloseSearchPlayersPanel);
        }

        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand CloseSearchCommand { get; }
        public AsyncCommand SearchPlayersCommand { get; }
        public AsyncCommand SearchTextChangedCommand { get; }
        public Command FilterByQBCommand { get; }
        public Command FilterByRBCommand { get; }
        public Command FilterByWRCommand { get; }
        public Command FilterByTECommand { get; }
        public Command FilterByFLEXCommand { get; }
        public Command FilterBySearchCommand { get; }

        public AsyncCommand<RosteredPlayerViewModel> PlayerCardCommand { get; }
        public AsyncCommand<RosteredPlayerViewModel> AddPlayerCommand { get; }
        public AsyncCommand CloseCommand { get; }

        public AsyncCommand<string> SortByColumnCommand { get; }
        /// <summary>
        /// The view sets this so the view model can clear the search bar control directly; it may
        /// stay null, which CloseSearchPlayersPanel checks before invoking it.
        /// </summary>
        public Action ClearSearchBarText;


        /// <summary>
        /// Runs each time the page appears: it records whether internet access is available,
        /// listens for later connectivity changes, then fetches and shows the data. The flag must
        /// be set before GetData, which skips the fetch when offline.
        /// </summary>
        async Task Appearing()
        {
            NetworkConnectionFound = Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet;
            Xamarin.Essentials.Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
            await GetData();
            UpdateUI();
        }

        /// <summary>
        /// When internet access returns, the data is fetched again and the list rebuilt; when it is
        /// lost, only the flag changes, so the last list stays visible. It is async void because it
        /// is an event handler.
        /// </summary>
        private async void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (e.NetworkAccess == NetworkAccess.Internet)
            {
                NetworkConnectionFound = true;
                await GetData();
                UpdateUI();
            }
            else
            {
                NetworkConnectionFound = false;
            }
        }

        /// <summary>
        /// Fetches the trade launcher data for App.sessionID and App.ltuid and stores it for
        /// getFilteredPlayerPool; IsBusy is raised around the call so the page can show progress.
        /// </summary>
        async Task GetData()
        {
            // When offline, the fetch is skipped and any previously cached response is kept.
            if (!networkConnectionFound) {
                return;
            }

            IsBusy = true;
            TradeLauncherVMObject = await GuillotineWebAPIService.GetTradeLauncherVM(new TradeLauncherInputModel(App.sessionID, App.ltuid));
            IsBusy = false;
        }
        /// <summary>
        /// Rebuilds the visible list from the cached data with the current filters and sort.
        /// </summary>
        private void UpdateUI()
        {
            getFilteredPlayerPool();
        }

        /// <summary>
        /// Applies the current search text, for example when the user submits the search bar.
        /// </summary>
        async Task SearchPlayers()
        {
            getFilteredPlayerPool();
        }
        /// <summary>
        /// Acts only when the text becomes empty: the full list is restored at once and the
        /// keyboard hidden. Non-empty text is not applied here and waits for SearchPlayers.
        /// </summary>
        async Task SearchTextChanged()
        {
            if (String.IsNullOrEmpty(playerSearchText))
            {
                getFilteredPlayerPool();
                DependencyService.Get<IKeyboardHelper>().HideKeyboard();
            }
        }
        /// <summary>
        /// Clears the search in both the view control and the bound text, then hands over to
        /// FilterBySearch. If the search panel is open, that closes it, shows the position buttons
        /// again and rebuilds with no name filter; if the panel is already closed, FilterBySearch
        /// opens it instead.
        /// </summary>
        async Task CloseSearchPlayersPanel()
        {
            if (ClearSearchBarText != null)
            {
                ClearSearchBarText.Invoke();
            }
            PlayerSearchText = string.Empty;
            FilterBySearch();
            DependencyService.Get<IKeyboardHelper>().HideKeyboard();
        }

        #region Sorting Funcs
        /// <summary>
        /// Resets all three sort indicators to the inactive icon and the grey colour for the
        /// current theme, then marks the one matching sortColumn. Only projfp, avgfp and lastfp
        /// have indicators, so sorting by any other column leaves all three grey.
        /// </summary>
        private void SetSortButtonStyles()
        {
            SortByLWPtsButtonImageSourceFile = "fl_icon_Filter_Light.png";
            SortByProjFPButtonImageSourceFile = "fl_icon_Filter_Light.png";
            SortByAvgFPButtonImageSourceFile = "fl_icon_Filter_Light.png";

            SortByLWPtsLabelTextColor = (Application.Current.RequestedTheme == OSAppTheme.Dark) ? (Color)Application.Current.Resources["SystemGrayDark"] : (Color)Application.Current.Resources["SystemGrayLight"];
            SortByProjFPLabelTextColor = (Application.Current.RequestedTheme == OSAppTheme.Dark) ? (Color)Application.Current.Resources["SystemGrayDark"] : (Color)Application.Current.Resources["SystemGrayLight"];
            SortByAvgFPLabelTextColor = (Application.Current.RequestedTheme == OSAppTheme.Dark) ? (Color)Application.Current.Resources["SystemGrayDark"] : (Color)Application.Current.Resources["SystemGrayLight"];

            // The switch uses the lower-cased column, so keys passed with different casing still
            // match.
            switch (sortColumn.ToLower())
            {
                case "projfp":
                    SortByProjFPButtonImageSourceFile = "fl_icon_Filter_Active.png";
                    SortByProjFPLabelTextColor = (Application.Current.RequestedTheme == OSAppTheme.Dark) ? (Color)Application.Current.Resources["SystemBlueDark"] : (Color)Application.Current.Resources["SystemBlueLight"];
                    break;
                case "avgfp":
                    SortByAvgFPButtonImageSourceFile = "fl_icon_Filter_Active.png";
                    SortByAvgFPLabelTextColor = (Application.Current.RequestedTheme == OSAppTheme.Dark) ? (Color)Application.Current.Resources["SystemBlueDark"] : (Color)Application.Current.Resources["SystemBlueLight"];
                    break;
                case "lastfp":
                    SortByLWPtsButtonImageSourceFile = "fl_icon_Filter_Active.png";
                    SortByLWPtsLabelTextColor = (Application.Current.RequestedTheme == OSAppTheme.Dark) ? (Color)Application.Current.Resources["SystemBlueDark"] : (Color)Application.Current.Resources["SystemBlueLight"];
                    break;
            }
        }

        /// <summary>
        /// Works out the new sort order and column, refreshes the sort indicators, then rebuilds
        /// the list. newSortColumn must not be null, because it is lower-cased first.
        /// </summary>
        async Task SortByColumn(string newSortColumn)
        {
            //ADP will always favor sorting in ascending order until active
            string sortDefaultOrder = "asc";
            // Score-style columns default to descending so the highest values come first; every
            // other column defaults to ascending.
            switch (newSortColumn.ToLower())
            {
                case "ownperc":
                case "avgfp":
                case "projfp":
                case "lastfp":
                    sortDefaultOrder = "desc";
                    break;
            }

            // Tapping the active column flips the order, and tapping a different column starts at
            // its default. Example: from adp ascending, projfp gives projfp descending, projfp
            // again gives ascending, then playername gives ascending. This check is
            // case-sensitive, unlike the switches.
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
                sortOrder = sortDefaultOrder;
            }
            // sortColumn is updated only after the comparison above, which needs the previous
            // value.
            sortColumn = newSortColumn;

            SetSortButtonStyles();
            getFilteredPlayerPool();
        }
        #endregion

        #region Filter Funcs
        /// <summary>
        /// Toggles between the search panel and the position filter buttons. Opening the search
        /// clears the text but leaves the list as it is; closing it rebuilds the list with whatever
        /// text PlayerSearchText holds at that point.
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
        /// Each position handler toggles its code in filterByPositionList, restyles the buttons,
        /// then rebuilds the list; the restyling must follow the list change because
        /// SetPositionFilterClasses reads the list.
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
        /// Derives every position button's frame and label style from filterByPositionList.
        /// </summary>
        private void SetPositionFilterClasses()
        {
            // With no position chosen, every button shows its active colour, matching
            // getFilteredPlayerPool, which then shows all positions.
            if (filterByPositionList.Count == 0)
            {
                QBFrameStyle = Application.Current.Resources["DraftRoomPosFilterQB"] as Style;
                QBLabelStyle = Application.Current.Resources["DraftRoomPosFilterPos"] as Style;
                RBFrameStyle = Application.Current.Resources["DraftRoomPosFilterRB"] as Style;
                RBLabelStyle = Application.Current.Resources["DraftRoomPosFilterPos"] as Style;
                WRFrameStyle = Application.Current.Resources["DraftRoomPosFilterWR"] as Style;
                WRLabelStyle = Application.Current.Resources["DraftRoomPosFilterPos"] as Style;
                TEFrameStyle = Application.Current.Resources["DraftRoomPosFilterTE"] as Style;
                TELabelStyle = Application.Current.Resources["DraftRoomPosFilterPos"] as Style;
                FLEXFrameStyle = Application.Current.Resources["DraftRoomPosFilterFlex"] as Style;
                FLEXLabelStyle = Application.Current.Resources["DraftRoomPosFilterPos"] as Style;
                return;
            }

            // Otherwise, chosen positions keep their colour and the rest turn inactive. Example:
            // with only RB chosen, RB stays coloured and QB, WR, TE and FLEX use the inactive
            // styles.
            if (filterByPositionList.Contains("QB"))
            {
                QBFrameStyle = Application.Current.Resources["DraftRoomPosFilterQB"] as Style;
                QBLabelStyle = Application.Current.Resources["DraftRoomPosFilterPos"] as Style;
            }
            else
            {
                QBFrameStyle = Application.Current.Resources["DraftRoomPosFilterInactive"] as Style;
                QBLabelStyle = Application.Current.Resources["DraftRoomPosFilterPosInactive"] as Style;
            }

            if (filterByPositionList.Contains("RB"))
            {
                RBFrameStyle = Application.Current.Resources["DraftRoomPosFilterRB"] as Style;
                RBLabelStyle = Application.Current.Resources["DraftRoomPosFilterPos"] as Style;
            }
            else
            {
                RBFrameStyle = Application.Current.Resources["DraftRoomPosFilterInactive"] as Style;
                RBLabelStyle = Application.Current.Resources["DraftRoomPosFilterPosInactive"] as Style;
            }

            if (filterByPositionList.Contains("WR"))
            {
                WRFrameStyle = Application.Current.Resources["DraftRoomPosFilterWR"] as Style;
                WRLabelStyle = Application.Current.Resources["DraftRoomPosFilterPos"] as Style;
            }
            else
            {
                WRFrameStyle = Application.Current.Resources["DraftRoomPosFilterInactive"] as Style;
                WRLabelStyle = Application.Current.Resources["DraftRoomPosFilterPosInactive"] as Style;
            }
            if (filterByPositionList.Contains("TE"))
            {
                TEFrameStyle = Application.Current.Resources["DraftRoomPosFilterTE"] as Style;
                TELabelStyle = Application.Current.Resources["DraftRoomPosFilterPos"] as Style;
            }
            else
            {
                TEFrameStyle = Application.Current.Resources["DraftRoomPosFilterInactive"] as Style;
                TELabelStyle = Application.Current.Resources["DraftRoomPosFilterPosInactive"] as Style;
            }

            if (filterByPositionList.Contains("FLEX"))
            {
                FLEXFrameStyle = Application.Current.Resources["DraftRoomPosFilterFlex"] as Style;
                FLEXLabelStyle = Application.Current.Resources["DraftRoomPosFilterPos"] as Style;
            }
            else
            {
                FLEXFrameStyle = Application.Current.Resources["DraftRoomPosFilterInactive"] as Style;
                FLEXLabelStyle = Application.Current.Resources["DraftRoomPosFilterPosInactive"] as Style;
            }
        }
        #endregion

        /// <summary>
        /// Opens the player card popup for the tapped player on a new popup view model that carries
        /// the current league and the player's ID; a null selection does nothing.
        /// </summary>
        async Task ShowPlayerCard(RosteredPlayerViewModel playerSelected)
        {
            if (playerSelected == null)
            {
                return;
            }

            var playerCardPopupModal = new PlayerCardPopup();
            var playerCardPopupModel = new PlayerCardPopupViewModel();
            playerCardPopupModel.LeagueID = App.leagueID;
            playerCardPopupModel.PlayerID = playerSelected.PlayerID;
            playerCardPopupModal.BindingContext = playerCardPopupModel;
            await NavigationUtility.PushAsync(playerCardPopupModal, true);
        }

        /// <summary>
        /// Starts a new trade between the current team and the selected player's team, lists the
        /// selected player as one the other team gives up, then navigates to the trade creation
        /// page; a null selection does nothing.
        /// </summary>
        async Task AddPlayer(RosteredPlayerViewModel playerSelected)
        {
            if (playerSelected == null)
            {
                return;
            }

            // hydrate the serialized object to what was initially selected and send up a new trade
            TradeOffer newTradeOffer = new TradeOffer(App.teamID, playerSelected.TeamID);
            newTradeOffer.PlayersTradedAwayByOtherTeam.Add(playerSelected);

            // The offer reaches the next page in serialized form, as the TradeOfferSerialized
            // query parameter.
            await NavigationUtility.GoToAsync($"TradeCreatePage?TradeOfferSerialized=" + newTradeOffer.TradeOfferSerialized);
        }

        /// <summary>
        /// Leaves the page by navigating to the relative route "..".
        /// </summary>
        async Task Close()
        {
            await NavigationUtility.GoToAsync("..");
        }



        /// <summary>
        /// Rebuilds AvailablePlayers from the cached response: it filters by name search and
        /// positions, sorts by sortColumn in sortOrder, then copies the result in.
        /// </summary>
        private void getFilteredPlayerPool()
        {
            //reset collection
            AvailablePlayers.Clear();
            filteredRosteredPlayers = new List<RosteredPlayerViewModel>();

            // The clear above runs first, so a missing response or player list leaves the page
            // showing no players rather than stale ones.
            if (TradeLauncherVMObject == null || TradeLauncherVMObject.RosteredPlayers == null)
            {
                return;
            }

            #region APPLY FILTER BY STRINGS           
            // A player passes the search when the text is empty or the lower-cased full name
            // contains the lower-cased text, which makes it a case-insensitive substring match.
            // For positions, FLEX admits every RB, WR and TE whatever else is chosen; otherwise a
            // player passes when no position is chosen or the player's position is in the list.
            foreach (RosteredPlayerViewModel player in TradeLauncherVMObject.RosteredPlayers)
            {
                //player not filtered by search (if search is applied)
                if (String.IsNullOrEmpty(PlayerSearchText) || player.FullName.ToLower().IndexOf(PlayerSearchText.ToLower()) != -1)
                {
                    //handle flex position show: RB, WR, TE
                    if (filterByPositionList.Contains("FLEX") && (player.Position == "RB" || player.Position == "WR" || player.Position == "TE"))
                    {
                        filteredRosteredPlayers.Add(player);
                    }
                    //else, show players whose position is in the position filter ref list
                    else if (filterByPositionList.Count <= 0 || filterByPositionList.Contains(player.Position))
                    {
                        // Example: with QB and FLEX chosen, QBs pass here while RBs, WRs and TEs
                        // pass in the FLEX branch above; with only FLEX chosen, a QB fails both
                        // branches and is left out.
                        filteredRosteredPlayers.Add(player);
                    }
                }
            }
            #endregion

            // The ascending branch compares each player x to y, and the descending branch swaps
            // the operands. A column not listed, such as the initial adp, leaves the filtered
            // order unchanged. List.Sort is not stable, so players with equal keys may come out in
            // any order.
            if (sortOrder == "asc")
            {
                switch (sortColumn.ToLower())
                {
                    case "playername":
                        filteredRosteredPlayers.Sort((x, y) => x.FirstInitialAndLastName.CompareTo(y.FirstInitialAndLastName));
                        break;
                    case "opp":
                        filteredRosteredPlayers.Sort((x, y) => x.NextGameOpponent.CompareTo(y.NextGameOpponent));
                        break;
                    case "byeweek":
                        filteredRosteredPlayers.Sort((x, y) => x.ByeWeek.CompareTo(y.ByeWeek));
                        break;
                    case "projfp":
                        filteredRosteredPlayers.Sort((x, y) => x.ProjectedFantasyPoints.CompareTo(y.ProjectedFantasyPoints));
                        break;
                    case "prnk":
                        filteredRosteredPlayers.Sort((x, y) => x.PositionRank.CompareTo(y.PositionRank));
                        break;
                    case "oppprnk":
                        filteredRosteredPlayers.Sort((x, y) => x.OpponentPositionRank.CompareTo(y.OpponentPositionRank));
                        break;
                    case "startperc":
                        filteredRosteredPlayers.Sort((x, y) => x.StartingPercentage.CompareTo(y.StartingPercentage));
                        break;
                    case "ownperc":
                        filteredRosteredPlayers.Sort((x, y) => x.OwnedPercentage.CompareTo(y.OwnedPercentage));
                        break;
                    case "avgfp":
                        filteredRosteredPlayers.Sort((x, y) => x.AvgFP.CompareTo(y.AvgFP));
                        break;
                    case "lastfp":
                        filteredRosteredPlayers.Sort((x, y) => x.LastWeekFP.CompareTo(y.LastWeekFP));
                        break;
                    }
            }
            else
            {
                switch (sortColumn.ToLower())
                {
                    case "playername":
                        filteredRosteredPlayers.Sort((x, y) => y.FirstInitialAndLastName.CompareTo(x.FirstInitialAndLastName));
                        break;
                    case "opp":
                        filteredRosteredPlayers.Sort((x, y) => y.NextGameOpponent.CompareTo(x.NextGameOpponent));
                        break;
                    case "byeweek":
                        filteredRosteredPlayers.Sort((x, y) => y.ByeWeek.CompareTo(x.ByeWeek));
                        break;
                    case "projfp":
                        filteredRosteredPlayers.Sort((x, y) => y.ProjectedFantasyPoints.CompareTo(x.ProjectedFantasyPoints));
                        break;
                    case "prnk":
                        filteredRosteredPlayers.Sort((x, y) => y.PositionRank.CompareTo(x.PositionRank));
                        break;
                    case "oppprnk":
                        filteredRosteredPlayers.Sort((x, y) => y.OpponentPositionRank.CompareTo(x.OpponentPositionRank));
                        break;
                    case "startperc":
                        filteredRosteredPlayers.Sort((x, y) => y.StartingPercentage.CompareTo(x.StartingPercentage));
                        break;
                    case "ownperc":
                        filteredRosteredPlayers.Sort((x, y) => y.OwnedPercentage.CompareTo(x.OwnedPercentage));
                        break;
                    case "avgfp":
                        filteredRosteredPlayers.Sort((x, y) => y.AvgFP.CompareTo(x.AvgFP));
                        break;
                    case "lastfp":
                        filteredRosteredPlayers.Sort((x, y) => y.LastWeekFP.CompareTo(x.LastWeekFP));
                        break;
                }
            }

            // ReplaceRange puts the whole filtered set into the bound collection in one call
            // rather than adding players one by one.
            AvailablePlayers.ReplaceRange(filteredRosteredPlayers);
        }
    }
}
