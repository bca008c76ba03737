/*
 * Backs the contest lobby page. It loads banner ads and league rows from the web API and exposes
 * them in observable collections for binding, and it drives the page's visual state through
 * setters that raise change notifications: public or private tab, compact or expanded list, filter
 * panel, and demo row. Filtering is handed off to the ApplyFilters action, which is supplied from
 * outside through its public setter. Appearing is the entry point: it records network state,
 * subscribes to connectivity changes, seeds the default filter picks on first load, fetches
 * banners, and then calls Refresh. Only after that does it clear loadingPage, so the seeded picks
 * do not start a filter pass. The tap, swipe and header commands share one join-or-alert path and
 * do nothing while offline.
 */
using Guillotine.Models;
using Guillotine.Services;
using Guillotine.Shared.Models;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Guillotine.ViewModels
{
    public class ContestLobbyViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts at 204, the same height Appearing restores when at least one banner is loaded; a
        /// height of 0 collapses the banner row.
        /// </summary>
        private GridLength _BannerRowHeight = new GridLength(204d);
        public GridLength AdBannerRowHeight
        {
            get
            {
                return _BannerRowHeight;
            }
            set
            {
                _BannerRowHeight = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Holds the single placeholder item added in the constructor, so a one-row list has
        /// something to bind to.
        /// </summary>
        public ObservableRangeCollection<EmptySwipeData> OneRowData { get; set; }

        private bool networkConnectionFound = true;
        /// <summary>
        /// Setting this also raises a change for NetworkConnectionNotFound, because that property
        /// is computed from the same field and has no setter of its own to announce itself.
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
        public bool NetworkConnectionNotFound
        {
            get
            {
                return !networkConnectionFound;
            }
        }

        private bool _today = false;
        /// <summary>
        /// Flipped by SetToday, which runs a filter pass after each flip; DisplayTomorrow is
        /// handled the same way by SetTomorrow.
        /// </summary>
        public bool DisplayToday
        {
            get
            {
                return _today;
            }
            set
            {
                _today = value;
                OnPropertyChanged();
            }
        }

        private bool _tomorrow = false;
        public bool DisplayTomorrow
        {
            get
            {
                return _tomorrow;
            }
            set
            {
                _tomorrow = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Compact and expanded start as opposites (true and false). CompactView inverts both, so
        /// they stay opposites as long as only that command changes them.
        /// </summary>
        private bool _isCompactViewVisible = true;
        public bool IsCompactViewVisible
        {
            get
            {
                return _isCompactViewVisible;
            }
            set
            {
                _isCompactViewVisible = value;
                OnPropertyChanged();
            }
        }

        private bool _isExpandedViewVisible = false;
        public bool IsExpandedViewVisible
        {
            get
            {
                return _isExpandedViewVisible;
            }
            set
            {
                _isExpandedViewVisible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Public and private visibility are set together by PublicView and PrivateView, so exactly
        /// one tab's content shows after either runs.
        /// </summary>
        private bool _isPublicViewVisible = true;
        public bool IsPublicViewVisible
        {
            get
            {
                return _isPublicViewVisible;
            }
            set
            {
                _isPublicViewVisible = value;
                OnPropertyChanged();
            }
        }

        private bool _isPrivateViewVisible = false;
        public bool IsPrivateViewVisible
        {
            get
            {
                return _isPrivateViewVisible;
            }
            set
            {
                _isPrivateViewVisible = value;
                OnPropertyChanged();
            }
        }

        private bool _isFilterVisible = false;
        /// <summary>
        /// The backing flag is assigned before FilterIconSource is set, so when bindings re-read
        /// the icon after that notification, its getter already sees the new state.
        /// </summary>
        public bool IsFilterCollapsedVisible
        {
            get
            {
                return _isFilterVisible;
            }
            set
            {
                _isFilterVisible = value;
                // enable auto row height so our grid will size to content of our grid
                // if we are collapsing our view, then set height to 0 so we are as small as possible
                //   otherwise, set it to 500 and let our grid from AutoRowHeight do the auto-sizing and we won't use this 500 value
                FilterRowHeight = value ? new GridLength(500) : new GridLength(0);
                // adjust our chevron button icon based on whether or not we are expanding or collapsing the filter row
                FilterIconSource = value ? "fl_icon_ArrowUp_Light.png" : "fl_icon_ArrowDown_Light.png";
                OnPropertyChanged();
            }
        }


        private GridLength _filterRowHeight = new GridLength(0d);
        public GridLength FilterRowHeight
        {
            get
            {
                return _filterRowHeight;
            }
            set
            {
                _filterRowHeight = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The icon is computed from IsFilterCollapsedVisible. Any string assigned here is not
        /// stored; assigning only prompts bindings to re-read the computed value.
        /// </summary>
        public string FilterIconSource
        {
            get
            {
                return IsFilterCollapsedVisible ? "fl_icon_ArrowUp_Light.png" : "fl_icon_ArrowDown_Light.png";
            }
            set
            {
                OnPropertyChanged("FilterIconSource");
            }
        }

        private bool showPublicLeaguesComingSoonMessage = true;
        /// <summary>
        /// Passing false collapses the demo row by writing DemoRowHeight's backing field directly.
        /// Passing true leaves the current height unchanged.
        /// </summary>
        public bool ShowPublicLeaguesComingSoonMessage
        {
            get
            {
                return showPublicLeaguesComingSoonMessage;
            }
            set
            {
                // if we are hiding the message, then hide the row + spacing
                if (!value)
                {
                    _demoRowHeight = new GridLength(0d);
                }
                SetProperty(ref showPublicLeaguesComingSoonMessage, value);
            }
        }

        private bool showSwipeDemo = true;
        /// <summary>
        /// The initial value comes from a stored preference in the constructor. If that preference
        /// is false, the demo row starts at 0 height through the branch below.
        /// </summary>
        public bool ShowSwipeDemoRow
        {
            get
            {
                return showSwipeDemo;
            }
            set
            {
                // if we are hiding the message, then hide the row + spacing
                if (!value)
                {
                    _demoRowHeight = new GridLength(0d);
                }
                SetProperty(ref showSwipeDemo, value);
            }
        }

        /// <summary>
        /// Shared by the coming-soon message and the swipe demo row. It starts at 56, and hiding
        /// either of them sets it to 0.
        /// </summary>
        private GridLength _demoRowHeight = new GridLength(56d);
        public GridLength DemoRowHeight
        {
            get
            {
                return _demoRowHeight;
            }
            set
            {
                SetProperty(ref _demoRowHeight, value);
            }
        }

        /// <summary>
        /// Stays true until the first Appearing finishes. While it is true, the Lookup filter
        /// setters skip ApplyFilters, and Appearing seeds the default picks only in this state.
        /// </summary>
        bool loadingPage = true;

        public ICommand OptInCommand { get; }
        public ICommand MoreInfoCommand { get; }

        public AsyncCommand SelectToday { get; }
        public AsyncCommand SelectTomorrow { get; }
        public AsyncCommand CompactViewCommand { get; }
        public AsyncCommand FilterExpandCommand { get; }    // for compact view row
        public AsyncCommand PublicViewCommand { get; }  // for public leagues tab
        public AsyncCommand PrivateViewCommand { get; } // for private leagues tab

        /// <summary>
        /// These four initial styles match the public tab being active, the same combination
        /// PublicView assigns.
        /// </summary>
        private Style _publicButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonActive"];
        public Style PublicButtonStyle
        {
            get
            {
                return _publicButtonStyle;
            }
            set
            {
                SetProperty(ref _publicButtonStyle, value);
            }
        }

        private Style _privateButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonInactive"];
        public Style PrivateButtonStyle
        {
            get
            {
                return _privateButtonStyle;
            }
            set
            {
                SetProperty(ref _privateButtonStyle, value);
            }
        }

        private Style _publicButtonUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"];
        public Style PublicButtonUnderlineStyle
        {
            get
            {
                return _publicButtonUnderlineStyle;
            }
            set
            {
                SetProperty(ref _publicButtonUnderlineStyle, value);
            }
        }

        private Style _privateButtonUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
        public Style PrivateButtonUnderlineStyle
        {
            get
            {
                return _privateButtonUnderlineStyle;
            }
            set
            {
                SetProperty(ref _privateButtonUnderlineStyle, value);
            }
        }

        /// <summary>
        /// MinValue and MaxValue make the range span every date until it is narrowed. The
        /// null-conditional call means that setting a date before ApplyFilters is assigned only
        /// stores the value.
        /// </summary>
        private DateTime _dateFrom = DateTime.MinValue;
        public DateTime DateFrom
        {
            get
            {
                return _dateFrom;
            }
            set
            {
                SetProperty(ref _dateFrom, value);
                ApplyFilters?.Invoke();
            }
        }

        private DateTime _dateTo = DateTime.MaxValue;
        public DateTime DateTo
        {
            get
            {
                return _dateTo;
            }
            set
            {
                SetProperty(ref _dateTo, value);
                ApplyFilters?.Invoke();
            }
        }

        /// <summary>
        /// Prize pool and fee bounds are kept as formatted display text, such as "$150+", and are
        /// only stored and announced here.
        /// </summary>
        string _PrizePoolMin = "$0";
        public string PrizePoolMin
        {
            get
            {
                return _PrizePoolMin;
            }
            set
            {
                SetProperty(ref _PrizePoolMin, value);
            }
        }

        string _PrizePoolMax = "$3,000,000";
        public string PrizePoolMax
        {
            get
            {
                return _PrizePoolMax;
            }
            set
            {
                SetProperty(ref _PrizePoolMax, value);
            }
        }

        string _FeeMin = "$0";
        public string FeeMin
        {
            get
            {
                return _FeeMin;
            }
            set
            {
                SetProperty(ref _FeeMin, value);
            }
        }

        string _FeeMax = "$150+";
        public string FeeMax
        {
            get
            {
                return _FeeMax;
            }
            set
            {
                SetProperty(ref _FeeMax, value);
            }
        }

        public ObservableRangeCollection<GuillotineMobile_ContestLobbyLeague> Leagues { get; set; }
        public ObservableRangeCollection<GuillotineMobile_ContestLobbyLeagueExpanded> LeaguesExpanded { get; set; }
        /// <summary>
        /// These pass through to shared GlobalModels collections. Appearing reads index 0 of each
        /// on first load, so each needs at least one item by then.
        /// </summary>
        public ObservableRangeCollection<Lookup> GameModes => GlobalModels.GameModes;
        public ObservableRangeCollection<Lookup> PlayoffFormats => GlobalModels.PlayoffFormats;
        public ObservableRangeCollection<Lookup> DraftSpeeds => GlobalModels.DraftSpeeds;
        public ObservableRangeCollection<MobileBannerAd> BannerItems { get; set; }

        /// <summary>
        /// SetToday, SetTomorrow, Refresh and the Lookup setters call this directly rather than
        /// null-conditionally, so it needs to be assigned before any of them runs.
        /// </summary>
        public Action ApplyFilters { get; set; }

        Lookup filterByLeagueType;
        public Lookup FilterByLeagueType
        {
            get
            {
                return filterByLeagueType;
            }
            set
            {
                // Computed before SetProperty, because once the field holds the new value the
                // comparison would no longer see a difference. A null value never triggers
                // filtering.
                bool changed = filterByLeagueType != value;

                SetProperty(ref filterByLeagueType, value);

                if (!loadingPage && changed && value != null)
                {
                    ApplyFilters();
                }
            }
        }

        Lookup filterByDraftSpeed;
        public Lookup FilterByDraftSpeed
        {
            get
            {
                return filterByDraftSpeed;
            }
            set
            {
                bool changed = filterByDraftSpeed != value;

                SetProperty(ref filterByDraftSpeed, value);

                if (!loadingPage && changed && value != null)
                {
                    ApplyFilters();
                }
            }
        }

        Lookup filterByPlayoff;
        public Lookup FilterByPlayoff
        {
            get
            {
                return filterByPlayoff;
            }
            set
            {
                bool changed = filterByPlayoff != value;

                SetProperty(ref filterByPlayoff, value);

                if (!loadingPage && changed && value != null)
                {
                    ApplyFilters();
                }
            }
        }

        public AsyncCommand PageAppearingCommand { get; }

        public AsyncCommand RefreshCommand { get; }
        public AsyncCommand BackCommand { get; }

        public AsyncCommand<object> GroupHeaderTappedCommand { get; }
        public AsyncCommand<object> LeagueTappedCommand { get; }
        public AsyncCommand<object> LeagueSwipedCommand { get; }
        public AsyncCommand CreatePrivateLeagueCommand { get; }

        /// <summary>
        /// Builds empty collections, wires every command to its handler, and applies the stored
        /// demo-row preference; no data is fetched until Appearing runs.
        /// </summary>
        public ContestLobbyViewModel()
        {
            Title = "Contest Lobby";

            Leagues = new ObservableRangeCollection<GuillotineMobile_ContestLobbyLeague>();
            LeaguesExpanded = new ObservableRangeCollection<GuillotineMobile_ContestLobbyLeagueExpanded>();
            BannerItems = new ObservableRangeCollection<MobileBannerAd>();
            OneRowData = new ObservableRangeCollection<EmptySwipeData>();
            OneRowData.Add(new EmptySwipeData());

            PageAppearingCommand = new AsyncCommand(Appearing);
            RefreshCommand = new AsyncCommand(Refresh);
            BackCommand = new AsyncCommand(Back);
            SelectToday = new AsyncCommand(SetToday);
            SelectTomorrow = new AsyncCommand(SetTomorrow);
            GroupHeaderTappedCommand = new AsyncCommand<object>(GroupHeaderTapped);
            LeagueTappedCommand = new AsyncCommand<object>(LeagueTapped);
            LeagueSwipedCommand = new AsyncCommand<object>(LeagueSwiped);
            CreatePrivateLeagueCommand = new AsyncCommand(CreatePrivateLeague);
            CompactViewCommand = new AsyncCommand(CompactView);
            PublicViewCommand = new AsyncCommand(PublicView);
            PrivateViewCommand = new AsyncCommand(PrivateView);
            FilterExpandCommand = new AsyncCommand(FilterView);
            // Typed as AsyncCommand<MobileBannerAd>, so the handlers receive the banner model
            // bound as the command parameter.
            OptInCommand = new AsyncCommand<MobileBannerAd>(OptInClickedAsync);
            MoreInfoCommand = new AsyncCommand<MobileBannerAd>(MoreInfoClickedAsync);

            // The key defaults to true when absent. Because the value is assigned through the
            // property, a stored false also zeroes the demo row height.
            ShowSwipeDemoRow = Preferences.Get("ShowContestLobbyDemoRow", true);
        }

        /// <summary>
        /// Opt-in and more-info both build the same landing route from the banner. For example,
        /// ActionParameter1 of 42 with a false flag gives
        /// "PublicLeagueLandingPage?LeagueID=42&amp;SuperChopContestLeague=False".
        /// </summary>
        async Task OptInClickedAsync(MobileBannerAd model)
        {
            await NavigationUtility.GoToAsync($"PublicLeagueLandingPage?LeagueID={model.ActionParameter1}&SuperChopContestLeague={model.TargetIsSuperChopContest}");
        }

        async Task MoreInfoClickedAsync(MobileBannerAd model)
        {
            await NavigationUtility.GoToAsync($"PublicLeagueLandingPage?LeagueID={model.ActionParameter1}&SuperChopContestLeague={model.TargetIsSuperChopContest}");
        }

        /// <summary>
        /// Swaps the active and inactive resource styles between the two tab buttons and their
        /// underlines, then shows the public content. PrivateView mirrors this.
        /// </summary>
        async Task PublicView()
        {
            PublicButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonActive"];
            PrivateButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonInactive"];
            PublicButtonUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"];
            PrivateButtonUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
            IsPublicViewVisible = true;
            IsPrivateViewVisible = false;
        }

        async Task PrivateView()
        {            
            PrivateButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonActive"];
            PublicButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonInactive"];
            PrivateButtonUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"];
            PublicButtonUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
            IsPublicViewVisible = false;
            IsPrivateViewVisible = true;
        }

        /// <summary>
        /// Each call inverts both flags, switching between the compact and expanded lists.
        /// </summary>
        async Task CompactView()
        {
            IsCompactViewVisible = !IsCompactViewVisible;
            IsExpandedViewVisible = !IsExpandedViewVisible;
        }

        /// <summary>
        /// Toggles the filter panel; the IsFilterCollapsedVisible setter takes care of the row
        /// height and the chevron icon.
        /// </summary>
        async Task FilterView()
        {
            IsFilterCollapsedVisible = !IsFilterCollapsedVisible;
        }

        /// <summary>
        /// Runs on every appearance. Network state and the tab reset happen each time, but default
        /// filter seeding happens only while loadingPage is true.
        /// </summary>
        async Task Appearing()
        {
            NetworkConnectionFound = Connectivity.NetworkAccess == NetworkAccess.Internet;
            // Disappearing removes this same handler.
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            // PublicView contains no await, so its body finishes before this line returns even
            // though the task is not awaited; each appearance therefore reopens the public tab.
            PublicView();

            // Seeding with loadingPage still true means the three Lookup setters store their
            // values without calling ApplyFilters.
            if (loadingPage)
            {
                FilterByLeagueType = GameModes[0];
                FilterByDraftSpeed = DraftSpeeds[0];
                FilterByPlayoff = PlayoffFormats[0];
            }

            var inputModel = new MobileBannerAdsInputModel(2);
            var adResults = await GuillotineWebAPIService.GetMobileBannerAdsForCarousel(inputModel);

            BannerItems.Clear();
            BannerItems.AddRange(adResults);
            // Example: two ads returned gives a row height of 204, and none returned collapses the
            // row to 0.
            AdBannerRowHeight = BannerItems.Count > 0 ? new GridLength(204d) : new GridLength(0d);

            // Refresh returns early when offline, so the league list keeps whatever it held
            // before.
            await Refresh();

            // Cleared last, so only later filter changes made by the user trigger ApplyFilters
            // from the Lookup setters.
            loadingPage = false;
        }

        async Task Disappearing()
        {
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        /// <summary>
        /// Only NetworkAccess.Internet counts as connected; any other level, such as
        /// ConstrainedInternet, sets the flag to false.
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
        /// Each tap flips the today flag, so a second tap turns it off again, and a filter pass
        /// follows either way.
        /// </summary>
        async Task SetToday()
        {
            DisplayToday = !DisplayToday;
            ApplyFilters();
        }

        async Task SetTomorrow()
        {
            DisplayTomorrow = !DisplayTomorrow;
            ApplyFilters();
        }

        /// <summary>
        /// Checks the raw field, which the connectivity handler and Appearing keep current, and
        /// skips the web call entirely when offline.
        /// </summary>
        async Task Refresh()
        {
            if (!networkConnectionFound) { return; }

            IsBusy = true;
            var data = await GuillotineWebAPIService.GetLeagues(new MyTeamsInputModel(App.sessionID));
            // Example: three leagues returned hides the message, which also collapses the demo row
            // height; zero leagues shows it.
            ShowPublicLeaguesComingSoonMessage = data.Count() == 0;  // if there are 0 rows, then show the coming soon message
            Leagues.Clear();
            Leagues.AddRange(data);
            // Filtering runs after the collection is refilled, so it works on the fresh rows.
            ApplyFilters();
            IsBusy = false;
        }

        async Task Back()
        {
            await NavigationUtility.GoToAsync("..");
        }

        /// <summary>
        /// Header taps, row taps and swipes share this logic: a joinable league opens its landing
        /// page, and any other league shows an alert.
        /// </summary>
        async Task GroupHeaderTapped(object args)
        {
            if (!networkConnectionFound)
                return;

            // An argument of any other type becomes null under the as cast and is ignored.
            GuillotineMobile_ContestLobbyLeague item = args as GuillotineMobile_ContestLobbyLeague;

            if (item == null) return;
            if (item.UserCanJoinLeague)
                await NavigationUtility.GoToAsync($"PublicLeagueLandingPage?LeagueID={item.LeagueID}&SuperChopContestLeague={item.SuperChopContestLeague}");
            else
            {
                // The alert wording depends on whether the league is a Super Chop contest, and the
                // league name is shown as the message body.
                var str = item.SuperChopContestLeague ? "You already own a team in this Super Chop contest" : "You already own a team in this league";
                await Application.Current.MainPage.DisplayAlert($"{str}", item.LeagueName, "OK");
            }
        }

        async Task LeagueTapped(object args)
        {
            if (!networkConnectionFound)
                return;

            GuillotineMobile_ContestLobbyLeague item = args as GuillotineMobile_ContestLobbyLeague;

            if (item == null) return;
            if(item.UserCanJoinLeague)
                await NavigationUtility.GoToAsync($"PublicLeagueLandingPage?LeagueID={item.LeagueID}&SuperChopContestLeague={item.SuperChopContestLeague}");
            else
            {
                var str = item.SuperChopContestLeague ? "You already own a team in this Super Chop contest" : "You already own a team in this league";
                await Application.Current.MainPage.DisplayAlert($"{str}", item.LeagueName, "OK");
            }
                
        }
        
        /// <summary>
        /// Public, unlike the other two handlers with the same logic, so it can also be invoked
        /// directly rather than only through LeagueSwipedCommand.
        /// </summary>
        public async Task LeagueSwiped(object args)
        {
            if (!networkConnectionFound)
                return;

            GuillotineMobile_ContestLobbyLeague item = args as GuillotineMobile_ContestLobbyLeague;

            if (item == null) return;
            if (item.UserCanJoinLeague)
                await NavigationUtility.GoToAsync($"PublicLeagueLandingPage?LeagueID={item.LeagueID}&SuperChopContestLeague={item.SuperChopContestLeague}");
            else
            {
                var str = item.SuperChopContestLeague ? "You already own a team in this Super Chop contest" : "You already own a team in this league";
                await Application.Current.MainPage.DisplayAlert($"{str}", item.LeagueName, "OK");
            }
        }

        async Task CreatePrivateLeague()
        {
            if (!networkConnectionFound)
                return;

            // Example: at week 10 or later an alert is shown and no navigation happens; at week 9
            // or earlier the private league page opens.
            if (App.nflWeek > 9)
            {
                var message = "New leagues will be available to be created next year.";
                await Application.Current.MainPage.DisplayAlert("League Creation Closed", message, "OK");
                return;
            }

            await NavigationUtility.GoToAsync("PrivateLeaguePage");
        }
    }

    /// <summary>
    /// The property has no access modifier and is therefore private, so each item exposes no
    /// bindable data and serves only as a placeholder row.
    /// </summary>
    public class EmptySwipeData
    {
        string EmptyContent { get; set; }
    }
}
