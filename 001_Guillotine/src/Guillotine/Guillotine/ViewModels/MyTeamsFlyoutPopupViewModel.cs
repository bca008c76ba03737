/*
 * Backs the My Teams popup. When the page appears it loads banner ads and a MyTeamsFlyoutViewModel
 * snapshot from the web API, then derives everything the popup binds to from that snapshot. The
 * four team lists (drafts not complete, public, private, graveyard) are each filtered by
 * LeagueSearchText into a matching Visible* collection. Each of those sections also has a show
 * flag, a row height and an arrow icon that change together. Refresh must finish before any
 * toggle, search or favorite command runs, because those read FlyoutVM directly. Navigation
 * commands open another route and then pop the popup, while a tapped team is recorded in public
 * fields before popping.
 */
using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Guillotine.Shared.Models;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Guillotine.Services;
using Guillotine.Controls;
using Xamarin.Forms;
using static Guillotine.Shared.Models.ChatInputModel;

namespace Guillotine.ViewModels
{
    /// <summary>
    /// Keeps no team data of its own apart from FlyoutVM; the Visible* collections and the
    /// per-section display properties are all recomputed from that snapshot.
    /// </summary>
    public class MyTeamsFlyoutPopupViewModel : ViewModelBase
    {
        /// <summary>
        /// Last snapshot returned by GetMyTeamsFlyoutVM. It is null until Refresh completes and is
        /// replaced as a whole on every refresh.
        /// </summary>
        private MyTeamsFlyoutViewModel flyoutVM;

        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand CloseCommand { get; }
        public AsyncCommand ItemClickActionCommand { get; }
        public AsyncCommand ShowHideDraftsNotCompleteLeagueTeamsCommand { get; }      
        public AsyncCommand ShowHideFavoritesCommand { get; }
        public AsyncCommand ShowHidePublicLeagueTeamsCommand { get; }
        public AsyncCommand ShowHidePrivateLeagueTeamsCommand { get; }
        public AsyncCommand ShowHideGraveyardTeamsCommand { get; }
        public AsyncCommand LeagueSearchCommand { get; }
        public AsyncCommand LeagueSearchTextChangedCommand { get; }
        /// <summary>
        /// Receives the team whose favorite flag should flip; a null parameter is ignored.
        /// </summary>
        public AsyncCommand<MyTeamsFlyoutTeam> SetTeamFavoriteStateCommand { get; }
        public AsyncCommand JoinPublicLeagueCommand { get; }
        public AsyncCommand AccountSettingsCommand { get; }
        public AsyncCommand HelpCommand { get; }       
        public AsyncCommand SignOutCommand { get; }
        /// <summary>
        /// Receives the tapped team; a null parameter is ignored.
        /// </summary>
        public AsyncCommand<MyTeamsFlyoutTeam> TeamTappedCommand { get; }
        public AsyncCommand<MobileBannerAd> MoreInfoCommand { get; }
        public AsyncCommand TestCommand { get; }
        public AsyncCommand RenewalsCommand { get; }
        public AsyncCommand JoinPrivateLeagueCommand { get; }

        /// <summary>
        /// Sent as the RefID query value when JoinPrivateLeague navigates, and reassigned every
        /// time Appearing runs.
        /// </summary>
        string _JoinPrivateLeagueRefID = string.Empty;
        public string JoinPrivateLeagueRefID
        {
            get => _JoinPrivateLeagueRefID;
            set => SetProperty(ref _JoinPrivateLeagueRefID, value);
        }

        /// <summary>
        /// Filtered, favorites-first view of FlyoutVM.DraftsNotCompleteLeagueTeams. Only
        /// getFilteredTeams changes its contents.
        /// </summary>
        public ObservableRangeCollection<MyTeamsFlyoutTeam> VisibleDraftNotCompleteLeagueTeams
        {
            get; set;
        }

        /// <summary>
        /// Filtered, favorites-first view of FlyoutVM.PublicLeagueTeams, rebuilt by
        /// getFilteredTeams.
        /// </summary>
        public ObservableRangeCollection<MyTeamsFlyoutTeam> VisiblePublicLeagueTeams
        {
            get; set;
        }

        /// <summary>
        /// Filtered, favorites-first view of FlyoutVM.PrivateLeagueTeams, rebuilt by
        /// getFilteredTeams.
        /// </summary>
        public ObservableRangeCollection<MyTeamsFlyoutTeam> VisiblePrivateLeagueTeams
        {
            get; set;
        }

        /// <summary>
        /// Filtered, favorites-first view of FlyoutVM.GraveyardTeams, rebuilt by getFilteredTeams.
        /// </summary>
        public ObservableRangeCollection<MyTeamsFlyoutTeam> VisibleGraveyardTeams
        {
            get; set;
        }

        /// <summary>
        /// Refilled on each Appearing, and ShowAdBanner follows whether it ends up non-empty.
        /// </summary>
        public ObservableRangeCollection<MobileBannerAd> BannerItems
        {
            get; set;
        }       

        /// <summary>
        /// Set to "teamtapped" only by TeamTapped. Together with actionTeam it keeps the selection
        /// readable after the popup has been popped.
        /// </summary>
        public string action = string.Empty;
        public MyTeamsFlyoutTeam actionTeam;
        public MyTeamsFlyoutViewModel FlyoutVM
        {
            get => flyoutVM;
            set => SetProperty(ref flyoutVM, value);
        }

        /// <summary>
        /// These flags start true, but Refresh resets each one to whether its list holds any teams.
        /// </summary>
        private bool showDraftNotCompleteLeagueTeams = true;
        private bool showFavoriteTeams = true;
        private bool showPublicLeagueTeams = true;
        private bool showPrivateLeagueTeams = true;
        private bool showGraveyardTeams = true;
        private bool userHasRenewablePrivateLeagues = false;

        /// <summary>
        /// Heights stay 0 until the Set*Display methods run during Refresh.
        /// </summary>
        private int draftNotCompleteLeaguesRowHeight = 0;
        private int favoritesRowHeight = 0;
        private int publicLeaguesRowHeight = 0;
        private int privateLeaguesRowHeight = 0;
        private int graveyardRowHeight = 0;

        /// <summary>
        /// Icons start as right arrows, the collapsed look, until the Set*Display methods choose an
        /// icon for each section.
        /// </summary>
        private string draftNotCompleteLeaguesNavigationIconSource = "fl_icon_ArrowRight_Light.png";
        private string favoritesNavigationIconSource = "fl_icon_ArrowRight_Light.png";
        private string publicLeaguesNavigationIconSource = "fl_icon_ArrowRight_Light.png";
        private string privateLeaguesNavigationIconSource = "fl_icon_ArrowRight_Light.png";
        private string graveyardNavigationIconSource = "fl_icon_ArrowRight_Light.png";


        private string leagueSearchText;

        public string LeagueSearchText
        {
            get => leagueSearchText;
            set => SetProperty(ref leagueSearchText, value);
        }       

        /// <summary>
        /// Starts true and is recomputed from BannerItems.Count on each Appearing.
        /// </summary>
        bool _ShowAdBanner = true;
        public bool ShowAdBanner
        {
            get => _ShowAdBanner;
            set => SetProperty(ref _ShowAdBanner, value);
        }       

        public bool ShowDraftNotCompleteLeagueTeams
        {
            get => showDraftNotCompleteLeagueTeams;
            set => SetProperty(ref showDraftNotCompleteLeagueTeams, value);
        }

        public bool ShowFavoriteTeams
        {
            get => showFavoriteTeams;
            set => SetProperty(ref showFavoriteTeams, value);
        }

        public bool ShowPublicLeagueTeams
        {
            get => showPublicLeagueTeams;
            set => SetProperty(ref showPublicLeagueTeams, value);
        }

        public bool ShowPrivateLeagueTeams
        {
            get => showPrivateLeagueTeams;
            set => SetProperty(ref showPrivateLeagueTeams, value);
        }

        public bool ShowGraveyardTeams
        {
            get => showGraveyardTeams;
            set => SetProperty(ref showGraveyardTeams, value);
        }

        public bool UserHasRenewablePrivateLeagues
        {
            get => userHasRenewablePrivateLeagues;
            set => SetProperty(ref userHasRenewablePrivateLeagues, value);
        }

        public int DraftNotCompleteLeagueRowHeight
        {
            get => draftNotCompleteLeaguesRowHeight;
            set => SetProperty(ref draftNotCompleteLeaguesRowHeight, value);
        }

        public int FavoritesRowHeight
        {
            get => favoritesRowHeight;
            set => SetProperty(ref favoritesRowHeight, value);
        }

        public int PublicLeaguesRowHeight
        {
            get => publicLeaguesRowHeight;
            set => SetProperty(ref publicLeaguesRowHeight, value);
        }

        public int PrivateLeaguesRowHeight
        {
            get => privateLeaguesRowHeight;
            set => SetProperty(ref privateLeaguesRowHeight, value);
        }

        public int GraveyardRowHeight
        {
            get => graveyardRowHeight;
            set => SetProperty(ref graveyardRowHeight, value);
        }

        public string DraftNotCompleteLeaguesNavigationIconSource
        {
            get => draftNotCompleteLeaguesNavigationIconSource;
            set => SetProperty(ref draftNotCompleteLeaguesNavigationIconSource, value);
        }

        public string FavoritesNavigationIconSource
        {
            get => favoritesNavigationIconSource;
            set => SetProperty(ref favoritesNavigationIconSource, value);
        }

        public string PublicLeaguesNavigationIconSource
        {
            get => publicLeaguesNavigationIconSource;
            set => SetProperty(ref publicLeaguesNavigationIconSource, value);
        }

        public string PrivateLeaguesNavigationIconSource
        {
            get => privateLeaguesNavigationIconSource;
            set => SetProperty(ref privateLeaguesNavigationIconSource, value);
        }

        public string GraveyardNavigationIconSource
        {
            get => graveyardNavigationIconSource;
            set => SetProperty(ref graveyardNavigationIconSource, value);
        }

        /// <summary>
        /// Only creates empty collections and wires commands to their handlers. No data is loaded
        /// until PageAppearingCommand runs Appearing.
        /// </summary>
        public MyTeamsFlyoutPopupViewModel()
        {
            Title = "My Teams Flyout";
            VisibleDraftNotCompleteLeagueTeams = new ObservableRangeCollection<MyTeamsFlyoutTeam>();
            VisiblePublicLeagueTeams = new ObservableRangeCollection<MyTeamsFlyoutTeam>();
            VisiblePrivateLeagueTeams = new ObservableRangeCollection<MyTeamsFlyoutTeam>();
            VisibleGraveyardTeams = new ObservableRangeCollection<MyTeamsFlyoutTeam>();
            BannerItems = new ObservableRangeCollection<MobileBannerAd>();
            PageAppearingCommand = new AsyncCommand(Appearing);
            CloseCommand = new AsyncCommand(Close);
            ShowHideDraftsNotCompleteLeagueTeamsCommand = new AsyncCommand(ShowHideDraftNotCompleteLeagueTeams);
            ShowHidePublicLeagueTeamsCommand = new AsyncCommand(ShowHidePublicLeagueTeams);
            ShowHidePrivateLeagueTeamsCommand = new AsyncCommand(ShowHidePrivateLeagueTeams);
            ShowHideGraveyardTeamsCommand = new AsyncCommand(ShowHideGraveyardTeams);
            LeagueSearchCommand = new AsyncCommand(SearchLeagues);
            LeagueSearchTextChangedCommand = new AsyncCommand(LeagueSearchTextChanged);
            SetTeamFavoriteStateCommand = new AsyncCommand<MyTeamsFlyoutTeam>(SetTeamFavoriteState);
            JoinPublicLeagueCommand = new AsyncCommand(OpenPublicLeagueLobby);
            AccountSettingsCommand = new AsyncCommand(OpenAccountSettings);
            HelpCommand = new AsyncCommand(OpenHelpPage);
            SignOutCommand = new AsyncCommand(SignOut);
            TeamTappedCommand = new AsyncCommand<MyTeamsFlyoutTeam>(TeamTapped);
            MoreInfoCommand = new AsyncCommand<MobileBannerAd>(MoreInfoClickedAsync);
            TestCommand = new AsyncCommand(Test);
            RenewalsCommand = new AsyncCommand(OpenRenewalsPage);
            JoinPrivateLeagueCommand = new AsyncCommand(JoinPrivateLeague);
        }

        /// <summary>
        /// Loads ads first and then teams. Because Refresh is awaited, both web calls have returned
        /// before this command completes.
        /// </summary>
        private async Task Appearing()
        {
            JoinPrivateLeagueRefID = "AA2-20D4BE4228D2";
            JoinPrivateLeagueRefID = "XXX";

            var adItems = await GuillotineWebAPIService.GetMobileBannerAdsForCarousel(new MobileBannerAdsInputModel(2)); ;

            // Clearing before AddRange replaces ads from an earlier appearance instead of
            // appending to them.
            BannerItems.Clear();
            BannerItems.AddRange(adItems);
            ShowAdBanner = BannerItems.Count > 0;

            await Refresh();
        }

        /// <summary>
        /// Fetches the user's teams for the current session, then rebuilds every section's flags,
        /// heights, icons and filtered lists from the result.
        /// </summary>
        private async Task Refresh()
        {            
            var inputModel = new MyTeamsInputModel(App.sessionID);

            // On iOS the APNs token goes into DeviceToken, and on other platforms the FCM token
            // goes into AndroidDeviceToken. A null or empty token leaves its field unset.
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                if (!string.IsNullOrEmpty(App.apnsDeviceToken))
                {
                    inputModel.DeviceToken = App.apnsDeviceToken.ToString();
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(App.fcmDeviceToken))
                {
                    inputModel.AndroidDeviceToken = App.fcmDeviceToken.ToString();
                }
            }

            // Assigned before every step below because they all dereference FlyoutVM, as do the
            // toggle, search and favorite handlers.
            FlyoutVM = await GuillotineWebAPIService.GetMyTeamsFlyoutVM(inputModel);

            //set the dark mode flag for each team
            foreach (var item in FlyoutVM.DraftsNotCompleteLeagueTeams)
            {
                item.DarkMode = Application.Current.RequestedTheme == OSAppTheme.Dark;
            }
            foreach (var item in FlyoutVM.PublicLeagueTeams)
            {
                item.DarkMode = Application.Current.RequestedTheme == OSAppTheme.Dark;
            }
            foreach (var item in FlyoutVM.PrivateLeagueTeams)
            {
                item.DarkMode = Application.Current.RequestedTheme == OSAppTheme.Dark;
            }
            foreach (var item in FlyoutVM.GraveyardTeams)
            {
                item.DarkMode = Application.Current.RequestedTheme == OSAppTheme.Dark;
            }

            UserHasRenewablePrivateLeagues = FlyoutVM.UserHasRenewablePrivateLeagues;

            // A section with no teams starts collapsed and one with teams starts expanded,
            // replacing any earlier toggles the user made.
            ShowDraftNotCompleteLeagueTeams = FlyoutVM.DraftsNotCompleteLeagueTeams.Count > 0;
            ShowPublicLeagueTeams = FlyoutVM.PublicLeagueTeams.Count > 0;
            ShowPrivateLeagueTeams = FlyoutVM.PrivateLeagueTeams.Count > 0;
            ShowGraveyardTeams = FlyoutVM.GraveyardTeams.Count > 0;

            // Must come after the flag assignments above, because each Set*Display method reads
            // its section's flag.
            SetDraftNotCompleteLeagueTeamsDisplay();
            SetPublicLeagueTeamsDisplay();
            SetPrivateLeagueTeamsDisplay();
            SetGraveyardTeamsDisplay();

            // Applies the current LeagueSearchText, so a search typed before a refresh stays in
            // effect afterwards.
            getFilteredTeams();

            // Runs only when the server reports a higher version than App.appVersion. The alert
            // text differs by platform and is shown after the lists are already populated.
            if (FlyoutVM.XamarinAppVersion > App.appVersion)
            {
                var strMessage = "A new version of the app, v" + FlyoutVM.XamarinAppVersion.ToString() + ", is available for download at https://app-download.example/AndroidApp.aspx";

                if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    strMessage = "A new version of the app, v" + FlyoutVM.XamarinAppVersion.ToString() + ", is available from the App Store.";
                }

                await Application.Current.MainPage.DisplayAlert("There is a new version of the Guillotine mobile app available.", strMessage, "OK");
            }
        }

        /// <summary>
        /// Pops the popup without navigating anywhere else.
        /// </summary>
        private async Task Close()
        {
            await NavigationUtility.PopAsync(true);
        }

        /// <summary>
        /// Flips the flag and then recomputes height and icon, so the three properties stay
        /// consistent with each other.
        /// </summary>
        private async Task ShowHideDraftNotCompleteLeagueTeams()
        {
            ShowDraftNotCompleteLeagueTeams = !ShowDraftNotCompleteLeagueTeams;
            SetDraftNotCompleteLeagueTeamsDisplay();
        }

        /// <summary>
        /// When expanded, the height is one 35-unit header plus 35 per team. For example, 3 teams
        /// give 35 + 3*35 = 140, and 0 teams give 35. The count comes from the full FlyoutVM list,
        /// not the filtered visible list, so a search that hides teams does not shrink the row.
        /// </summary>
        private void SetDraftNotCompleteLeagueTeamsDisplay()
        {
            if (ShowDraftNotCompleteLeagueTeams)
            {
                DraftNotCompleteLeagueRowHeight = (FlyoutVM.DraftsNotCompleteLeagueTeams.Count == 0 ? 35 : 35 + (FlyoutVM.DraftsNotCompleteLeagueTeams.Count * 35));
                DraftNotCompleteLeaguesNavigationIconSource = (Application.Current.RequestedTheme == OSAppTheme.Dark ? "fl_icon_ArrowDown_Gray.png" : "fl_icon_ArrowDown_Gray.png");
            }
            else
            {
                // When collapsed, only the 35-unit header row is reserved, whatever the team
                // count.
                DraftNotCompleteLeagueRowHeight = 35;
                DraftNotCompleteLeaguesNavigationIconSource = (Application.Current.RequestedTheme == OSAppTheme.Dark ? "fl_icon_ArrowRight_Light.png" : "fl_icon_ArrowRight_Light.png");
            }
        }

        /// <summary>
        /// Toggles the public section and recomputes its height and icon.
        /// </summary>
        private async Task ShowHidePublicLeagueTeams()
        {
            ShowPublicLeagueTeams = !ShowPublicLeagueTeams;
            SetPublicLeagueTeamsDisplay();
        }

        /// <summary>
        /// Follows the same rules as SetDraftNotCompleteLeagueTeamsDisplay for PublicLeagueTeams.
        /// For example, 5 teams expanded give 35 + 175 = 210.
        /// </summary>
        private void SetPublicLeagueTeamsDisplay()
        {
            if (ShowPublicLeagueTeams)
            {
                PublicLeaguesRowHeight = (FlyoutVM.PublicLeagueTeams.Count == 0 ? 35 : 35 + (FlyoutVM.PublicLeagueTeams.Count * 35));
                PublicLeaguesNavigationIconSource = (Application.Current.RequestedTheme == OSAppTheme.Dark ? "fl_icon_ArrowDown_Gray.png" : "fl_icon_ArrowDown_Gray.png");
            }
            else
            {
                PublicLeaguesRowHeight = 35;
                PublicLeaguesNavigationIconSource = (Application.Current.RequestedTheme == OSAppTheme.Dark ? "fl_icon_ArrowRight_Light.png" : "fl_icon_ArrowRight_Light.png");
            }
        }

        /// <summary>
        /// Toggles the private section and recomputes its height and icon.
        /// </summary>
        private async Task ShowHidePrivateLeagueTeams()
        {
            ShowPrivateLeagueTeams = !ShowPrivateLeagueTeams;
            SetPrivateLeagueTeamsDisplay();
        }

        /// <summary>
        /// Follows the same rules as SetDraftNotCompleteLeagueTeamsDisplay for PrivateLeagueTeams,
        /// so 2 teams expanded give 35 + 70 = 105.
        /// </summary>
        private void SetPrivateLeagueTeamsDisplay()
        {
            if (ShowPrivateLeagueTeams)
            {
                PrivateLeaguesRowHeight = (FlyoutVM.PrivateLeagueTeams.Count == 0 ? 35 : 35 + (FlyoutVM.PrivateLeagueTeams.Count * 35));
                PrivateLeaguesNavigationIconSource = (Application.Current.RequestedTheme == OSAppTheme.Dark ? "fl_icon_ArrowDown_Gray.png" : "fl_icon_ArrowDown_Gray.png");
            }
            else
            {
                PrivateLeaguesRowHeight = 35;
                PrivateLeaguesNavigationIconSource = (Application.Current.RequestedTheme == OSAppTheme.Dark ? "fl_icon_ArrowRight_Light.png" : "fl_icon_ArrowRight_Light.png");
            }
        }

        /// <summary>
        /// Toggles the graveyard section and recomputes its height and icon.
        /// </summary>
        private async Task ShowHideGraveyardTeams()
        {
            ShowGraveyardTeams = !ShowGraveyardTeams;
            SetGraveyardTeamsDisplay();
        }

        /// <summary>
        /// Follows the same rules as SetDraftNotCompleteLeagueTeamsDisplay for GraveyardTeams. A
        /// collapsed section stays at 35 however many teams it holds.
        /// </summary>
        private void SetGraveyardTeamsDisplay()
        {
            if (ShowGraveyardTeams)
            {
                GraveyardRowHeight = (FlyoutVM.GraveyardTeams.Count == 0 ? 35 : 35 + (FlyoutVM.GraveyardTeams.Count * 35));
                GraveyardNavigationIconSource = (Application.Current.RequestedTheme == OSAppTheme.Dark ? "fl_icon_ArrowDown_Gray.png" : "fl_icon_ArrowDown_Gray.png");
            }
            else
            {
                GraveyardRowHeight = 35;
                GraveyardNavigationIconSource = (Application.Current.RequestedTheme == OSAppTheme.Dark ? "fl_icon_ArrowRight_Light.png" : "fl_icon_ArrowRight_Light.png");
            }
        }

        /// <summary>
        /// Re-filters with the current LeagueSearchText and makes no web call.
        /// </summary>
        private async Task SearchLeagues()
        {
            getFilteredTeams();
        }

        /// <summary>
        /// Both branches re-filter, so the lists follow every keystroke. Clearing the text also
        /// hides the keyboard.
        /// </summary>
        private async Task LeagueSearchTextChanged()
        {
            if (string.IsNullOrEmpty(LeagueSearchText))
            {
                getFilteredTeams();

                // Resolved through DependencyService, so each platform supplies its own
                // IKeyboardHelper for hiding the keyboard.
                DependencyService.Get<IKeyboardHelper>().HideKeyboard();
            }
            else
            {
                getFilteredTeams();
            }
        }

        /// <summary>
        /// Rebuilds all four Visible* collections from FlyoutVM using the current LeagueSearchText.
        /// FlyoutVM must already be loaded. The snapshot's own lists are only read, never changed.
        /// </summary>
        private void getFilteredTeams()
        {
            VisibleDraftNotCompleteLeagueTeams.Clear();
            var additems0 = new List<MyTeamsFlyoutTeam>();
            // Ordering by Favorite descending puts true before false, so favorites come first.
            // OrderByDescending is a stable sort, so within each group the server's order is kept.
            foreach (var item in FlyoutVM.DraftsNotCompleteLeagueTeams.OrderByDescending(x => x.Favorite))
            {
                // The match is a case-insensitive substring test on the league name. For example,
                // a search of "sun" matches "Sunday League". A null or empty search keeps every
                // team.
                if (string.IsNullOrEmpty(LeagueSearchText) || item.LeagueName.ToLower().IndexOf(LeagueSearchText.ToLower()) != -1)
                {
                    additems0.Add(item);
                }
            }
            // ReplaceRange swaps in the whole filtered list as one batch rather than one add per
            // team.
            VisibleDraftNotCompleteLeagueTeams.ReplaceRange(additems0);

            VisiblePublicLeagueTeams.Clear();
            var additems1 = new List<MyTeamsFlyoutTeam>();
            foreach (var item in FlyoutVM.PublicLeagueTeams.OrderByDescending(x => x.Favorite))
            {
                if (string.IsNullOrEmpty(LeagueSearchText) || item.LeagueName.ToLower().IndexOf(LeagueSearchText.ToLower()) != -1)
                {
                    additems1.Add(item);
                }
            }
            VisiblePublicLeagueTeams.ReplaceRange(additems1);

            VisiblePrivateLeagueTeams.Clear();
            var additems2 = new List<MyTeamsFlyoutTeam>();
            foreach (var item in FlyoutVM.PrivateLeagueTeams.OrderByDescending(x => x.Favorite))
            {
                if (string.IsNullOrEmpty(LeagueSearchText) || item.LeagueName.ToLower().IndexOf(LeagueSearchText.ToLower()) != -1)
                {
                    additems2.Add(item);
                }
            }
            VisiblePrivateLeagueTeams.ReplaceRange(additems2);

            VisibleGraveyardTeams.Clear();
            var additems3 = new List<MyTeamsFlyoutTeam>();
            foreach (var item in FlyoutVM.GraveyardTeams.OrderByDescending(x => x.Favorite))
            {
                if (string.IsNullOrEmpty(LeagueSearchText) || item.LeagueName.ToLower().IndexOf(LeagueSearchText.ToLower()) != -1)
                {
                    additems3.Add(item);
                }
            }
            VisibleGraveyardTeams.ReplaceRange(additems3);
        }

        /// <summary>
        /// Flips the flag on the shared team object first, so the snapshot list and the visible
        /// list both see the change. Then it sends the new state to the server and re-filters.
        /// </summary>
        private async Task SetTeamFavoriteState(MyTeamsFlyoutTeam team)
        {
            if (team == null)
            {
                return;
            }

            team.Favorite = !team.Favorite;
            await GuillotineWebAPIService.SetTeamFavoriteState(new MyTeamsFlyoutInputModel(App.sessionID, team));
            // Re-filtering moves the team into or out of the favorites-first group at the top of
            // its section.
            getFilteredTeams();
        }

        /// <summary>
        /// Each navigation handler follows the same order: go to the target route, then pop the
        /// popup.
        /// </summary>
        private async Task OpenPublicLeagueLobby()
        {
            await NavigationUtility.GoToAsync("//ContestLobbyPage");
            await NavigationUtility.PopAsync(true);
        }

        private async Task OpenAccountSettings()
        {
            await NavigationUtility.GoToAsync("MyAccountViewPage");
            await NavigationUtility.PopAsync(true);
        }

        private async Task OpenHelpPage()
        {
            await NavigationUtility.GoToAsync("SupportPage");
            await NavigationUtility.PopAsync(true);
        }
        
        /// <summary>
        /// Session state is cleared and the user is sent to LoginPage only when the logout result
        /// reports Status true. Otherwise nothing changes and the popup stays open.
        /// </summary>
        private async Task SignOut()
        {           
            var resultModel = await GuillotineWebAPIService.Logout(new LogoutInputModel(App.sessionID));
            if (resultModel.Status)
            {
                // Resets the app-wide league, team and account fields that the previous session
                // had set.
                App.leagueID = 0;
                App.teamID = 0;
                App.ltuid = string.Empty;
                App.leagueName = string.Empty;
                App.accountBalance = 0;
                await NavigationUtility.GoToAsync("LoginPage");
                await NavigationUtility.PopAsync(true);
            }
        }

        /// <summary>
        /// Does not navigate. It stores the choice in action and actionTeam, sets App.leagueName
        /// from the team, and then pops.
        /// </summary>
        private async Task TeamTapped(MyTeamsFlyoutTeam team)
        {
            if (team == null)
            {
                return;
            }

            action = "teamtapped";
            actionTeam = team;
            App.leagueName = team.LeagueName;
            await NavigationUtility.PopAsync(true);
        }

        /// <summary>
        /// Builds the landing page route from the ad, passing ActionParameter1 as LeagueID along
        /// with its TargetIsSuperChopContest flag.
        /// </summary>
        private async Task MoreInfoClickedAsync(MobileBannerAd model)
        {
            await NavigationUtility.GoToAsync($"PublicLeagueLandingPage?LeagueID={model.ActionParameter1}&SuperChopContestLeague={model.TargetIsSuperChopContest}");
            await NavigationUtility.PopAsync(true);
        }

        /// <summary>
        /// Opens RenewalsPage and then closes the popup.
        /// </summary>
        private async Task OpenRenewalsPage()
        {
            await NavigationUtility.GoToAsync("RenewalsPage");
            await NavigationUtility.PopAsync(true);
        }

        /// <summary>
        /// Only pops the popup, the same as Close.
        /// </summary>
        private async Task Test()
        {
            await NavigationUtility.PopAsync(true);
        }

        /// <summary>
        /// Passes the current JoinPrivateLeagueRefID as the RefID query value, then closes the
        /// popup.
        /// </summary>
        private async Task JoinPrivateLeague()
        {
            await NavigationUtility.GoToAsync($"JoinPrivateLeaguePage?RefID={JoinPrivateLeagueRefID}");
            await NavigationUtility.PopAsync(true);
        }
    }
}
