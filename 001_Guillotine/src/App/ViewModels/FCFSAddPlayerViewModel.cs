/*
 * Shows a searchable, filterable and sortable list of players who can be picked up, loaded from
 * GuillotineWebAPIService.GetFreeAgentAddPlayerVM when the page appears. Most filter, search and
 * sort actions change shared state (filterByPositionList, PlayerSearchText, FreeAgentsOnlyMode,
 * sortColumn, sortOrder) and then call getFilteredPlayerPool. That method reads all of this state
 * and is the only method here that fills AvailablePlayers. Style properties for the position
 * buttons, frames and labels and for the sort headers are swapped from application resources so
 * the view reflects the current filter and sort. Appearing subscribes to connectivity changes and
 * Disappearing unsubscribes, so the two calls must be paired.
 */
using Guillotine.Shared.Models;
using Guillotine.Services;
using Guillotine.Views;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Xamarin.Forms;
using Command = MvvmHelpers.Commands.Command;

namespace Guillotine.ViewModels
{
    /// <summary>
    /// View model for the add-player page. All loaded data lives in FreeAgentPickupPageVM, and the
    /// list the view shows is always derived from it.
    /// </summary>
    public class FCFSAddPlayerViewModel : ViewModelBase
    {
        /// <summary>
        /// GetData reads this backing flag directly and returns early when it is false. It starts
        /// true, but Appearing overwrites it from the current connectivity before any load.
        /// </summary>
        bool networkConnectionFound = true;
        public bool NetworkConnectionFound
        {
            get { return networkConnectionFound; }
            set
            {
                SetProperty(ref networkConnectionFound, value);
                // NetworkConnectionNotFound has no backing field of its own, so its change has to
                // be raised by hand whenever this flag is set through the property.
                OnPropertyChanged("NetworkConnectionNotFound");
            }
        }
        public bool NetworkConnectionNotFound
        {
            get { return !networkConnectionFound; }
        }

        /// <summary>
        /// Server result for the page. It is null until the first successful GetData, and
        /// getFilteredPlayerPool shows an empty list while it is null.
        /// </summary>
        FreeAgentPickupViewModel freeAgentPickupPageVM;
        public FreeAgentPickupViewModel FreeAgentPickupPageVM
        {
            get => freeAgentPickupPageVM;
            set => SetProperty(ref freeAgentPickupPageVM, value);
        }

        /// <summary>
        /// Scratch list that getFilteredPlayerPool recreates on every call. It is filled, sorted
        /// and then copied into AvailablePlayers.
        /// </summary>
        List<FreeAgentForPickup> filteredPlayerPool;

        /// <summary>
        /// Starts true, so the position buttons show first. FilterBySearch always sets this flag
        /// and showSearchPanel to opposite values.
        /// </summary>
        bool showPositionFilterButtonsPanel = true;

        string backgroundImageSourceFile = "guillotine_background_full.png";
        public string BackgroundImageSourceFile
        {
            get => backgroundImageSourceFile;
            set => SetProperty(ref backgroundImageSourceFile, value);
        }

        /// <summary>
        /// A height of 0 keeps the validation message row hidden. GetData switches it to Auto once
        /// data has arrived.
        /// </summary>
        GridLength faPickupValidationMessageRowHeight = 0;
        public GridLength FAPickupValidationMessageRowHeight
        {
            get => faPickupValidationMessageRowHeight;
            set => SetProperty(ref faPickupValidationMessageRowHeight, value);
        }

        /// <summary>
        /// Collection the view binds to. It is cleared and refilled only by getFilteredPlayerPool,
        /// so changes made to it elsewhere are lost on the next filter or sort.
        /// </summary>
        public ObservableRangeCollection<FreeAgentForPickup> AvailablePlayers { get; set; }
        List<string> filterByPositionListForFCFS = new List<string>();

        string playerSearchText;
        public string PlayerSearchText
        {
            get => playerSearchText;
            set => SetProperty(ref playerSearchText, value);
        }

        /// <summary>
        /// When true, getFilteredPlayerPool skips every player whose IsFreeAgent is false.
        /// Appearing turns it on each time the page shows.
        /// </summary>
        public bool FreeAgentsOnlyMode { get => freeAgentsOnlyMode; set
            {
                SetProperty(ref freeAgentsOnlyMode, value);
            }
        }
        /// <summary>
        /// Only the ShowFreeAgentsOnly and ShowAllPlayers commands set this flag, always as the
        /// opposite of FreeAgentsOnlyMode. The list filter itself never reads it.
        /// </summary>
        public bool AllPlayersMode { get => allPlayersMode; set
            {
                SetProperty(ref allPlayersMode, value);
            }
        }

        /// <summary>
        /// Position button styles start inactive. Each FilterBy command switches its own button
        /// between PositionFilterButtonInactive and PositionFilterButtonActive, in step with
        /// whether its code is in filterByPositionList.
        /// </summary>
        Style qbButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonInactive"];
        public Style QBButtonStyle
        {
            get => qbButtonStyle;
            set => SetProperty(ref qbButtonStyle, value);
        }
        Style rbButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonInactive"];
        public Style RBButtonStyle
        {
            get => rbButtonStyle;
            set => SetProperty(ref rbButtonStyle, value);
        }
        Style wrButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonInactive"];
        public Style WRButtonStyle
        {
            get => wrButtonStyle;
            set => SetProperty(ref wrButtonStyle, value);
        }
        Style teButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonInactive"];
        public Style TEButtonStyle
        {
            get => teButtonStyle;
            set => SetProperty(ref teButtonStyle, value);
        }

        /// <summary>
        /// Frame styles start with each position's own coloured look. SetPositionFilterClasses dims
        /// the positions that are not selected once at least one position filter is active.
        /// </summary>
        Style searchFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];
        public Style SearchFrameStyle
        {
            get => searchFrameStyle;
            set => SetProperty(ref searchFrameStyle, value);
        }
        Style qbFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterQB"];
        public Style QBFrameStyle
        {
            get => qbFrameStyle;
            set => SetProperty(ref qbFrameStyle, value);
        }
        Style rbFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterRB"];
        public Style RBFrameStyle
        {
            get => rbFrameStyle;
            set => SetProperty(ref rbFrameStyle, value);
        }
        Style wrFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterWR"];
        public Style WRFrameStyle
        {
            get => wrFrameStyle;
            set => SetProperty(ref wrFrameStyle, value);
        }
        Style teFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterTE"];
        public Style TEFrameStyle
        {
            get => teFrameStyle;
            set => SetProperty(ref teFrameStyle, value);
        }
        Style flexFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterFlex"];
        public Style FLEXFrameStyle
        {
            get => flexFrameStyle;
            set => SetProperty(ref flexFrameStyle, value);
        }

        /// <summary>
        /// Label styles follow the frame styles: DraftRoomPosFilterPos for a shown position,
        /// DraftRoomPosFilterPosInactive for a dimmed one.
        /// </summary>
        Style qbLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];
        public Style QBLabelStyle
        {
            get => qbLabelStyle;
            set => SetProperty(ref qbLabelStyle, value);
        }
        Style rbLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];
        public Style RBLabelStyle
        {
            get => rbLabelStyle;
            set => SetProperty(ref rbLabelStyle, value);
        }
        Style wrLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];
        public Style WRLabelStyle
        {
            get => wrLabelStyle;
            set => SetProperty(ref wrLabelStyle, value);
        }
        Style teLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];
        public Style TELabelStyle
        {
            get => teLabelStyle;
            set => SetProperty(ref teLabelStyle, value);
        }
        Style flexLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];
        public Style FLEXLabelStyle
        {
            get => flexLabelStyle;
            set => SetProperty(ref flexLabelStyle, value);
        }

        /// <summary>
        /// Position codes currently selected. An empty list means no position filter. The FilterBy
        /// commands add a code only when it is absent and remove it when it is present, so each
        /// code appears at most once.
        /// </summary>
        List<string> filterByPositionList = new List<string>();

        public bool ShowPositionFilterButtonsPanel
        {
            get => showPositionFilterButtonsPanel;
            set => SetProperty(ref showPositionFilterButtonsPanel, value);
        }

        /// <summary>
        /// True while the search panel replaces the position buttons. FilterBySearch toggles it.
        /// </summary>
        bool showSearchPanel;
        public bool ShowSearchPanel
        {
            get => showSearchPanel;
            set => SetProperty(ref showSearchPanel, value);
        }

        /// <summary>
        /// Lower-case key matched against the switches in getFilteredPlayerPool and
        /// SetSortButtonStyles. The initial "adp" matches no case in either, so until a header is
        /// tapped the list keeps the server's order and no header is highlighted.
        /// </summary>
        string sortColumn = "adp";//projfp;avgfp;lastfp
        /// <summary>
        /// Only the exact value "asc" sorts ascending. Any other value takes the descending branch
        /// of getFilteredPlayerPool.
        /// </summary>
        string sortOrder = "asc";//asc;desc
        /// <summary>
        /// Sort header icons. SetSortButtonStyles resets all of them to the Light icon and then
        /// marks only the active column.
        /// </summary>
        string sortByLWPtsButtonImageSourceFile = "fl_icon_Filter_Light.png";
        public string SortByLWPtsButtonImageSourceFile
        {
            get => sortByLWPtsButtonImageSourceFile;
            set => SetProperty(ref sortByLWPtsButtonImageSourceFile, value);
        }
        string sortByProjFPButtonImageSourceFile = "fl_icon_Filter_Light.png";
        public string SortByProjFPButtonImageSourceFile
        {
            get => sortByProjFPButtonImageSourceFile;
            set => SetProperty(ref sortByProjFPButtonImageSourceFile, value);
        }
        string sortByOwnPercButtonImageSourceFile = "fl_icon_Filter_Light.png";
        string sortByAvgFPButtonImageSourceFile = "fl_icon_Filter_Light.png";
        public string SortByAvgFPButtonImageSourceFile
        {
            get => sortByAvgFPButtonImageSourceFile;
            set => SetProperty(ref sortByAvgFPButtonImageSourceFile, value);
        }

        /// <summary>
        /// Sort header colours are not assigned until SetSortButtonStyles runs, and that happens
        /// only inside SortByColumn.
        /// </summary>
        Color sortByLWPtsLabelTextColor;
        public Color SortByLWPtsLabelTextColor
        {
            get => sortByLWPtsLabelTextColor;
            set => SetProperty(ref sortByLWPtsLabelTextColor, value);
        }
        Color sortByProjFPLabelTextColor;
        public Color SortByProjFPLabelTextColor
        {
            get => sortByProjFPLabelTextColor;
            set => SetProperty(ref sortByProjFPLabelTextColor, value);
        }
        Color sortByOwnPercLabelTextColor;
        Color sortByAvgFPLabelTextColor;
        public Color SortByAvgFPLabelTextColor
        {
            get => sortByAvgFPLabelTextColor;
            set => SetProperty(ref sortByAvgFPLabelTextColor, value);
        }

        /// <summary>
        /// Hook the view can set to clear its search bar. It is invoked with a null check, so
        /// leaving it unset is tolerated.
        /// </summary>
        public Action ClearSearchBarText;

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

        public AsyncCommand<FreeAgentForPickup> PlayerCardCommand { get; }
        public AsyncCommand<FreeAgentForPickup> AddPlayerCommand { get; }
        public AsyncCommand CloseCommand { get; }
        public AsyncCommand<string> SortByColumnCommand { get; }
        public AsyncCommand ShowFreeAgentsOnlyCommand { get; }
        public AsyncCommand ShowAllPlayersCommand { get; }
        public AsyncCommand WaiversCommand { get; }

        /// <summary>
        /// Only wires each command to its private handler. No data is loaded here; loading waits
        /// for PageAppearingCommand.
        /// </summary>
        public FCFSAddPlayerViewModel()
        {
            Title = "Add Player";

            AvailablePlayers = new ObservableRangeCollection<FreeAgentForPickup>();

            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Disappearing);
            SearchPlayersCommand = new AsyncCommand(SearchPlayers);
            SearchTextChangedCommand = new AsyncCommand(SearchTextChanged);
            PlayerCardCommand = new AsyncCommand<FreeAgentForPickup>(ShowPlayerCard);
            AddPlayerCommand = new AsyncCommand<FreeAgentForPickup>(AddPlayer);
            CloseCommand = new AsyncCommand(Close);

            FilterBySearchCommand = new Command(FilterBySearch);
            FilterByQBCommand = new Command(FilterByQB);
            FilterByRBCommand = new Command(FilterByRB);
            FilterByWRCommand = new Command(FilterByWR);
            FilterByTECommand = new Command(FilterByTE);
            FilterByFLEXCommand = new Command(FilterByFLEX);

            SortByColumnCommand = new AsyncCommand<string>(SortByColumn);

            ShowFreeAgentsOnlyCommand = new AsyncCommand(ShowFreeAgentsOnly);
            ShowAllPlayersCommand = new AsyncCommand(ShowAllPlayers);

            WaiversCommand = new AsyncCommand(WaiversActionForCurrentState);
            CloseSearchCommand = new AsyncCommand(CloseSearchPlayersPanel);
        }

        async Task Appearing()
        {
            // Connectivity is read before GetData, because GetData does nothing when this flag is
            // false.
            NetworkConnectionFound = Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet;
            // A handler is added on every appearance. Without the matching removal in
            // Disappearing, repeated visits would stack handlers, and each one would rebuild the
            // list.
            Xamarin.Essentials.Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            // The load must finish before UpdateUI, otherwise the list would be built from a null
            // or stale FreeAgentPickupPageVM.
            await GetData();
            SetBackgroundImageSource();

            // Resets to free-agents-only on every appearance, whatever mode was chosen on the
            // previous visit.
            FreeAgentsOnlyMode = true;

            UpdateUI();
        }
        async Task Disappearing()
        {
            Xamarin.Essentials.Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        /// <summary>
        /// When Internet access returns, the list is rebuilt from data already loaded. No new
        /// request is made here.
        /// </summary>
        void Connectivity_ConnectivityChanged(object sender, Xamarin.Essentials.ConnectivityChangedEventArgs e)
        {
            if (e.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
            {
                NetworkConnectionFound = true;
                UpdateUI();
            }
            else networkConnectionFound = false;
        }

        /// <summary>
        /// Requests the page data for the user in App.ltuid. IncludeRosteredPlayers is set so that
        /// rostered players are also returned, which the all-players mode needs in order to show
        /// anyone beyond free agents.
        /// </summary>
        async Task GetData()
        {
            // With no connection the method returns before IsBusy is set, and
            // FreeAgentPickupPageVM keeps its previous value (null on the first visit).
            if (!networkConnectionFound) return;
            IsBusy = true;

            var inputModel = new FreeAgentPickupInputModel(App.ltuid, string.Empty, -1, string.Empty);
            inputModel.RequestMode = 2;
            inputModel.IncludeRosteredPlayers = true;
            // The code that follows reads FreeAgentPickupPageVM.FreeAgents with no null check, so
            // it expects the service to return a view model that has a player list.
            var resultPageVM = await GuillotineWebAPIService.GetFreeAgentAddPlayerVM(inputModel);
            FreeAgentPickupPageVM = resultPageVM;
            FAPickupValidationMessageRowHeight = GridLength.Auto;

            // Select is used only for its side effect: it copies the page-level FAABOpen onto each
            // player. ToList forces the lazy query to run; without it, the lambda would never
            // execute and no player would change.
            FreeAgentPickupPageVM.FreeAgents.Select(fa =>
            {
                fa.FAABOpen = FreeAgentPickupPageVM.FAABOpen;
                return fa;
            }).ToList();
            // Same forced enumeration, this time copying the page-level FCFSOpen flag onto every
            // player.
            FreeAgentPickupPageVM.FreeAgents.Select(fa =>
            {
                fa.FCFSOpen = FreeAgentPickupPageVM.FCFSOpen;
                return fa;
            }).ToList();
            IsBusy = false;
        }

        /// <summary>
        /// Called after loading and after the connection comes back. For now it only rebuilds the
        /// player list.
        /// </summary>
        void UpdateUI()
        {
            getFilteredPlayerPool();
        }

        /// <summary>
        /// PlayerSearchText is already bound from the view, so running the search only means
        /// rebuilding the list with the current text.
        /// </summary>
        async Task SearchPlayers()
        {
            getFilteredPlayerPool();
        }

        /// <summary>
        /// Backing fields for FreeAgentsOnlyMode and AllPlayersMode. Because they are public,
        /// writes made straight to these fields raise no change notification.
        /// </summary>
        public bool freeAgentsOnlyMode = false;
        public bool allPlayersMode = false;

        /// <summary>
        /// Acts only when the text becomes empty: it restores the unsearched list and hides the
        /// keyboard. Typing non-empty text does not filter anything until SearchPlayersCommand
        /// runs.
        /// </summary>
        async Task SearchTextChanged()
        {
            if (string.IsNullOrEmpty(playerSearchText))
            {
                getFilteredPlayerPool();
                //close keyboard
                var keyboardHelper = DependencyService.Get<IKeyboardHelper>();
                keyboardHelper.HideKeyboard();
            }
        }

        /// <summary>
        /// First sets all three headers to the inactive icon and the theme's gray (the Dark or
        /// Light resource, depending on RequestedTheme). It then highlights only the header for
        /// sortColumn, in the theme's blue.
        /// </summary>
        void SetSortButtonStyles()
        {
            SortByLWPtsButtonImageSourceFile = "fl_icon_Filter_Light.png";
            SortByProjFPButtonImageSourceFile = "fl_icon_Filter_Light.png";
            SortByAvgFPButtonImageSourceFile = "fl_icon_Filter_Light.png";
            SortByLWPtsLabelTextColor = Application.Current.RequestedTheme == OSAppTheme.Dark ?
            (Color)Application.Current.Resources["SystemGrayDark"] : (Color)Application.Current.Resources["SystemGrayLight"];
            SortByProjFPLabelTextColor = Application.Current.RequestedTheme == OSAppTheme.Dark ?
            (Color)Application.Current.Resources["SystemGrayDark"] : (Color)Application.Current.Resources["SystemGrayLight"];
            SortByAvgFPLabelTextColor = Application.Current.RequestedTheme == OSAppTheme.Dark ?
            (Color)Application.Current.Resources["SystemGrayDark"] : (Color)Application.Current.Resources["SystemGrayLight"];
            // Only projfp, avgfp and lastfp have headers here. Other keys, such as "ownperc" or
            // "adp", fall to default and leave every header gray.
            switch (this.sortColumn.ToLower())
            {
                case "projfp":
                    SortByProjFPButtonImageSourceFile = "fl_icon_Filter_Active.png";
                    SortByProjFPLabelTextColor = Application.Current.RequestedTheme == OSAppTheme.Dark ?
                    (Color)Application.Current.Resources["SystemBlueDark"] : (Color)Application.Current.Resources["SystemBlueLight"];
                    break;
                case "avgfp":
                    SortByAvgFPButtonImageSourceFile = "fl_icon_Filter_Active.png";
                    SortByAvgFPLabelTextColor = Application.Current.RequestedTheme == OSAppTheme.Dark ?
                    (Color)Application.Current.Resources["SystemBlueDark"] : (Color)Application.Current.Resources["SystemBlueLight"];
                    break;
                case "lastfp":
                    SortByLWPtsButtonImageSourceFile = "fl_icon_Filter_Active.png";
                    SortByLWPtsLabelTextColor = Application.Current.RequestedTheme == OSAppTheme.Dark ?
                    (Color)Application.Current.Resources["SystemBlueDark"] : (Color)Application.Current.Resources["SystemBlueLight"];
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Picks the sort direction. A column that differs from the current one starts descending
        /// for projfp, startperc, ownperc, avgfp and lastfp, and ascending for all others. Tapping
        /// the current column again flips its order. Example: the state is "adp"/"asc"; tapping
        /// "avgfp" gives "desc"; tapping "avgfp" again gives "asc".
        /// </summary>
        async Task SortByColumn(string newSortColumn)
        {
            var newOrderType = "asc";
            switch (newSortColumn.ToLower())
            {
                case "projfp":
                case "startperc":
                case "ownperc":
                case "avgfp":
                case "lastfp":
                    newOrderType = "desc";
                    break;
                default: break;
            }

            if (newSortColumn == this.sortColumn)
            {
                if (this.sortOrder == "asc")
                    this.sortOrder = "desc";
                else this.sortOrder = "asc";
            }
            else this.sortOrder = newOrderType;

            // sortColumn must be stored before SetSortButtonStyles, because that method reads it
            // to decide which header to highlight.
            this.sortColumn = newSortColumn;
            SetSortButtonStyles();

            this.getFilteredPlayerPool();
        }

        /// <summary>
        /// Clears both the view's search bar and the bound text. FilterBySearch then closes the
        /// open panel and rebuilds the list with no search term. If the panel were already closed,
        /// FilterBySearch would open it instead.
        /// </summary>
        async Task CloseSearchPlayersPanel()
        {
            ClearSearchBarText?.Invoke();
            PlayerSearchText = string.Empty;
            this.FilterBySearch();
            var keyboardHelper = DependencyService.Get<IKeyboardHelper>();
            keyboardHelper.HideKeyboard();
        }

        /// <summary>
        /// Toggles between the search panel and the position buttons. Only closing the panel
        /// rebuilds the list. Opening it clears PlayerSearchText without rebuilding, so the list
        /// shown keeps its earlier filtering until a search runs or the text is cleared.
        /// </summary>
        void FilterBySearch()
        {
            if (ShowSearchPanel)
            {
                ShowSearchPanel = false;
                ShowPositionFilterButtonsPanel = true;
                this.getFilteredPlayerPool();
            }
            else
            {
                PlayerSearchText = string.Empty;
                ShowSearchPanel = true;
                ShowPositionFilterButtonsPanel = false;
            }
        }
        /// <summary>
        /// Toggles QB in the position filter and its button style. Frame and label styles are
        /// recomputed for every position, because selecting one position dims all the others.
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
            SetPositionFilterClasses();
            this.getFilteredPlayerPool();
        }
        /// <summary>
        /// Same toggle as FilterByQB, for RB.
        /// </summary>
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
            SetPositionFilterClasses();
            this.getFilteredPlayerPool();
        }
        /// <summary>
        /// Same toggle as FilterByQB, for WR.
        /// </summary>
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
            SetPositionFilterClasses();
            this.getFilteredPlayerPool();
        }
        /// <summary>
        /// Same toggle as FilterByQB, for TE.
        /// </summary>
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
            SetPositionFilterClasses();
            this.getFilteredPlayerPool();
        }
        /// <summary>
        /// FLEX has no button style property here, so only its frame and label styles change,
        /// through SetPositionFilterClasses.
        /// </summary>
        void FilterByFLEX()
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
            this.getFilteredPlayerPool();
        }
        /// <summary>
        /// With no filter selected, every frame keeps its own coloured style. Otherwise selected
        /// positions keep theirs and the rest get the Inactive styles. Example: with {"RB"}, the RB
        /// frame stays DraftRoomPosFilterRB while QB, WR, TE and FLEX become
        /// DraftRoomPosFilterInactive. Selecting FLEX does not light up the RB, WR or TE frames,
        /// even though the list filter includes those positions.
        /// </summary>
        void SetPositionFilterClasses()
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
            }
            else
            {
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
        }

        /// <summary>
        /// Ignores a null selection. Otherwise it builds the popup and its view model from
        /// App.leagueID and the player's ID, and binds them before pushing so the popup has its
        /// data as soon as it appears.
        /// </summary>
        async Task ShowPlayerCard(FreeAgentForPickup playerSelected)
        {
            if (playerSelected == null)
                return;

            var pcPopup = new PlayerCardPopup();
            var pcVM = new PlayerCardPopupViewModel();
            pcVM.LeagueID = App.leagueID;
            pcVM.PlayerID = playerSelected.PlayerID;
            pcPopup.BindingContext = pcVM;

            await NavigationUtility.PushAsync(pcPopup);
        }

        /// <summary>
        /// Adding does not happen here. The player's ID is passed in the route query to
        /// FCFSDropPlayerPage, which is expected to carry out the pickup.
        /// </summary>
        async Task AddPlayer(FreeAgentForPickup playerSelected)
        {
            if (playerSelected == null)
                return;

            await NavigationUtility.GoToAsync($"FCFSDropPlayerPage?RequestedPlayerID={playerSelected.PlayerID}");
        }

        /// <summary>
        /// Navigates with the relative route "..", leaving this page.
        /// </summary>
        async Task Close()
        {
            await NavigationUtility.GoToAsync("..");
        }

        /// <summary>
        /// Clears the visible list first, so a missing data set leaves the list empty. Each player
        /// must pass three checks in order: the mode check, the name search and the position check.
        /// The survivors are then sorted by sortColumn and sortOrder and pushed to AvailablePlayers
        /// in one call.
        /// </summary>
        void getFilteredPlayerPool()
        {
            AvailablePlayers.Clear();
            filteredPlayerPool = new List<FreeAgentForPickup>();

            // Runs before the first successful load, or when loading was skipped because there was
            // no connection.
            if (FreeAgentPickupPageVM?.FreeAgents == null)
                return;

            foreach (FreeAgentForPickup player in FreeAgentPickupPageVM.FreeAgents)
            {
                if ((FreeAgentsOnlyMode && (!player.IsFreeAgent)))
                {
                    continue;
                }
                // Case-insensitive substring match on FullName, done by lower-casing both sides.
                // Example: the search "DOE" matches "Jane Doe" because "jane doe" contains "doe".
                // An empty search keeps everyone.
                if (!string.IsNullOrEmpty(PlayerSearchText) && player.FullName.ToLower().IndexOf(PlayerSearchText.ToLower()) == -1)
                {
                    continue;
                }

                // A player is kept when no position is selected, when their Position is in the
                // list, or when FLEX is selected and they are RB, WR or TE. Example: with
                // {"QB","FLEX"}, QB, RB, WR and TE players are kept, and a player whose Position
                // is none of these is dropped.
                if (
                    (
                        filterByPositionList.Contains("FLEX") &&
                        (player.Position == "RB" || player.Position == "WR" || player.Position == "TE")
                    )
                    || (filterByPositionList.Count <= 0 || filterByPositionList.Contains(player.Position)))
                {
                    filteredPlayerPool.Add(player);
                }
            }
            // Each case compares one field with CompareTo. List.Sort is not stable, so players
            // with equal values may swap places between rebuilds. A key that matches no case
            // leaves the filtered order as the server sent it.
            if (this.sortOrder == "asc")
            {
                switch (this.sortColumn.ToLower())
                {
                    case "playername":
                        filteredPlayerPool.Sort(delegate (FreeAgentForPickup x, FreeAgentForPickup y)
                        {
                            // String CompareTo uses the current culture's comparison rules, so the
                            // order of names follows culture rules rather than raw character
                            // codes.
                            return x.FirstInitialAndLastName.CompareTo(y.FirstInitialAndLastName);
                        });
                        break;
                    case "opp":
                        filteredPlayerPool.Sort(delegate (FreeAgentForPickup x, FreeAgentForPickup y)
                        {
                            return x.NextGameOpponent.CompareTo(y.NextGameOpponent);
                        });
                        break;
                    case "byeweek":
                        filteredPlayerPool.Sort(delegate (FreeAgentForPickup x, FreeAgentForPickup y)
                        {
                            return x.ByeWeek.CompareTo(y.ByeWeek);
                        });
                        break;
                    case "projfp":
                        filteredPlayerPool.Sort(delegate (FreeAgentForPickup x, FreeAgentForPickup y)
                        {
                            return x.ProjectedFantasyPoints.CompareTo(y.ProjectedFantasyPoints);
                        });
                        break;
                    case "prnk":
                        filteredPlayerPool.Sort(delegate (FreeAgentForPickup x, FreeAgentForPickup y)
                        {
                            return x.PositionRank.CompareTo(y.PositionRank);
                        });
                        break;
                    case "oppprnk":
                        filteredPlayerPool.Sort(delegate (FreeAgentForPickup x, FreeAgentForPickup y)
                        {
                            return x.OpponentPositionRank.CompareTo(y.OpponentPositionRank);
                        });
                        break;
                    case "startperc":
                        filteredPlayerPool.Sort(delegate (FreeAgentForPickup x, FreeAgentForPickup y)
                        {
                            return x.StartingPercentage.CompareTo(y.StartingPercentage);
                        });
                        break;
                    case "ownperc":
                        filteredPlayerPool.Sort(delegate (FreeAgentForPickup x, FreeAgentForPickup y)
                        {
                            return x.OwnedPercentage.CompareTo(y.OwnedPercentage);
                        });
                        break;
                    case "avgfp":
                        filteredPlayerPool.Sort(delegate (FreeAgentForPickup x, FreeAgentForPickup y)
                        {
                            return x.AvgFP.CompareTo(y.AvgFP);
                        });
                        break;
                    case "lastfp":
                        filteredPlayerPool.Sort(delegate (FreeAgentForPickup x, FreeAgentForPickup y)
                        {
                            return x.LastWeekFP.CompareTo(y.LastWeekFP);
                        });
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // The descending branch reuses the same comparisons with the arguments swapped (y
                // against x), which reverses the order.
                switch (this.sortColumn.ToLower())
                {
                    case "playername":
                        filteredPlayerPool.Sort(delegate (FreeAgentForPickup x, FreeAgentForPickup y)
                        {
                            return y.FirstInitialAndLastName.CompareTo(x.FirstInitialAndLastName);
                        });
                        break;
                    case "opp":
                        filteredPlayerPool.Sort(delegate (FreeAgentForPickup x, FreeAgentForPickup y)
                        {
                            return y.NextGameOpponent.CompareTo(x.NextGameOpponent);
                        });
                        break;
                    case "byeweek":
                        filteredPlayerPool.Sort(delegate (FreeAgentForPickup x, FreeAgentForPickup y)
                        {
                            return y.ByeWeek.CompareTo(x.ByeWeek);
                        });
                        break;
                    case "projfp":
                        filteredPlayerPool.Sort(delegate (FreeAgentForPickup x, FreeAgentForPickup y)
                        {
                            return y.ProjectedFantasyPoints.CompareTo(x.ProjectedFantasyPoints);
                        });
                        break;
                    case "prnk":
                        filteredPlayerPool.Sort(delegate (FreeAgentForPickup x, FreeAgentForPickup y)
                        {
                            return y.PositionRank.CompareTo(x.PositionRank);
                        });
                        break;
                    case "oppprnk":
                        filteredPlayerPool.Sort(delegate (FreeAgentForPickup x, FreeAgentForPickup y)
                        {
                            return y.OpponentPositionRank.CompareTo(x.OpponentPositionRank);
                        });
                        break;
                    case "startperc":
                        filteredPlayerPool.Sort(delegate (FreeAgentForPickup x, FreeAgentForPickup y)
                        {
                            return y.StartingPercentage.CompareTo(x.StartingPercentage);
                        });
                        break;
                    case "ownperc":
                        filteredPlayerPool.Sort(delegate (FreeAgentForPickup x, FreeAgentForPickup y)
                        {
                            return y.OwnedPercentage.CompareTo(x.OwnedPercentage);
                        });
                        break;
                    case "avgfp":
                        filteredPlayerPool.Sort(delegate (FreeAgentForPickup x, FreeAgentForPickup y)
                        {
                            return y.AvgFP.CompareTo(x.AvgFP);
                        });
                        break;
                    case "lastfp":
                        filteredPlayerPool.Sort(delegate (FreeAgentForPickup x, FreeAgentForPickup y)
                        {
                            return y.LastWeekFP.CompareTo(x.LastWeekFP);
                        });
                        break;
                    default:
                        break;
                }
            }

            // ReplaceRange swaps the whole contents in a single operation rather than adding
            // players one at a time to the bound collection.
            AvailablePlayers.ReplaceRange(filteredPlayerPool);
        }

        /// <summary>
        /// Runs on each appearance, so the background follows App.viewingTeamIsZombie as it stands
        /// at that moment.
        /// </summary>
        void SetBackgroundImageSource()
        {
            if (App.viewingTeamIsZombie)
                BackgroundImageSourceFile = "guillotine_background_full_zombie.png";
            else BackgroundImageSourceFile = "guillotine_background_full.png";
        }

        /// <summary>
        /// Sets both mode flags as opposites and then rebuilds, so the free-agent check takes
        /// effect immediately.
        /// </summary>
        async Task ShowFreeAgentsOnly()
        {
            FreeAgentsOnlyMode = true;
            AllPlayersMode = false;
            getFilteredPlayerPool();
        }

        /// <summary>
        /// Turns off the free-agent check, so rostered players that GetData requested also appear
        /// in the list.
        /// </summary>
        async Task ShowAllPlayers()
        {
            FreeAgentsOnlyMode = false;
            AllPlayersMode = true;
            getFilteredPlayerPool();
        }

        /// <summary>
        /// Navigates only when FAABOpen is true. If FreeAgentPickupPageVM is null, the
        /// null-conditional yields null, null == true is false, and the command does nothing.
        /// </summary>
        async Task WaiversActionForCurrentState()
        {
            if (FreeAgentPickupPageVM?.FAABOpen == true)
                await NavigationUtility.GoToAsync("FAABLandingPage");
        }
    }
}
