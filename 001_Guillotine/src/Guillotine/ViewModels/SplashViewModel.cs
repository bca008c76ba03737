/*
 * Drives the splash and intro carousel. On appearing it reads the stored session record, fetches
 * session variables from the web API, saves the returned session ID and copies session values into
 * App statics. It then routes the user to login, a league page or the contest lobby. The fetch
 * only runs while Internet access is present; a connectivity handler attached on appearing and
 * removed on disappearing retries it when access returns. The sessVars field, filled by Launch, is
 * shared by the Skip and routing code, and loadingComplete stops carousel changes from toggling
 * the Skip and Begin buttons before that fetch has finished.
 */
using Guillotine.Services;
using Guillotine.Shared.Models;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.UI.Views.Options;
using Xamarin.Essentials;
using Xamarin.Forms;
using EssentialsNetworkAccess = Xamarin.Essentials.NetworkAccess;


namespace Guillotine.ViewModels
{
    public class SplashViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts true and is overwritten on appearing from the current network access; Launch
        /// returns early while it is false.
        /// </summary>
        bool networkConnectionFound = true;
        string debugInfo = "Marker A"; 
        public string DebugInfo
        {
            get => debugInfo;
            set => SetProperty(ref debugInfo, value);            
        }

        /// <summary>
        /// Null until Launch has fetched it; Skip checks for that before routing, because
        /// RouteToStartingPage reads IsLoggedIn from it.
        /// </summary>
        SessVars sessVars;
        AppSettings appSettings;
        /// <summary>
        /// Set on appearing from the stored record count; Launch uses it to choose between adding
        /// and updating the stored session ID.
        /// </summary>
        bool appSettingsEmpty = true;
        bool showSkipButton = false;
        bool showBeginButton = false;
        /// <summary>
        /// Becomes true once Launch has the session variables; until then, carousel item changes
        /// leave the buttons as they are.
        /// </summary>
        bool loadingComplete = false;

        public bool ShowSkipButton
        {
            get => showSkipButton;
            set => SetProperty(ref showSkipButton, value);
        }
            
        public bool ShowBeginButton
        {
            get => showBeginButton;
            set => SetProperty(ref showBeginButton, value);
        }        

        public bool NetworkConnectionFound
        {
            get => networkConnectionFound;
            set => SetProperty(ref networkConnectionFound, value);
        }

        public ObservableRangeCollection<MobileBannerAd> BannerItems { get; set; }

       
        public AsyncCommand<CurrentItemChangedEventArgs> CarouselViewItemChangedCommand { get; }
        public AsyncCommand BeginCommand { get; }
        public AsyncCommand SkipCommand { get; }
        public AsyncCommand PageAppearingCommand { get; }       
        public AsyncCommand PageDisappearingCommand { get; }


        public SplashViewModel()
        {
            BannerItems = new ObservableRangeCollection<MobileBannerAd>();
            CarouselViewItemChangedCommand = new AsyncCommand<CurrentItemChangedEventArgs>(CarouselViewItemChanged);
            BeginCommand = new AsyncCommand(Begin);
            SkipCommand = new AsyncCommand(Skip);
            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Disappearing);

            // Carousel records in display order; CarouselID 3 marks the last slide, where
            // CarouselViewItemChanged swaps Skip for Begin.
            List<MobileBannerAd> bannerItemsList = new List<MobileBannerAd>();
            //Record for the logo image
            MobileBannerAd logoItem = new MobileBannerAd();
            logoItem.CarouselID = 0;
            logoItem.ImageFileName = "guillotine_logo.png";
            logoItem.Description = "";
            bannerItemsList.Add(logoItem);

            //Record for the 1st real intro image
            MobileBannerAd item1 = new MobileBannerAd();
            item1.CarouselID = 1;
            item1.ImageFileName = "intro_1.png";
            item1.Description = "Up to 18 people join a Guillotine league.";
            bannerItemsList.Add(item1);
            
            //Record for the 2nd real intro image
            MobileBannerAd item2 = new MobileBannerAd();
            item2.CarouselID = 2;
            item2.ImageFileName = "intro_2.png";
            item2.Description = "Each week, the lowest scoring team is chopped and their roster goes into free agency.";
            bannerItemsList.Add(item2);

            //Record for the 3nd real intro image
            MobileBannerAd item3 = new MobileBannerAd();
            item3.CarouselID = 3;
            item3.ImageFileName = "intro_3.png";
            item3.Description = "Draft wisely, manage your bankroll, keep your head, and become a guillotine league champion!";
            bannerItemsList.Add(item3);


            // Clear followed by a single ranged Add, so the carousel receives all four records in
            // one notification.
            BannerItems.Clear();
            BannerItems.AddRange(bannerItemsList, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
        }


        private async Task Appearing()
        {
            // Only full Internet access counts as connected; local-only or constrained access
            // leaves the flag false.
            NetworkConnectionFound = Xamarin.Essentials.Connectivity.NetworkAccess == EssentialsNetworkAccess.Internet;
            // Subscribed on every appearing and removed in Disappearing; without that removal,
            // each return to the page would add another handler and repeat Launch on reconnect.
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;                    

            // A count of zero means no session record is stored yet, so Launch later inserts one
            // instead of updating it.
            int numRecs = await SessionService.GetNumRecsInAppSettings();
            if (numRecs == 0)
            {
                appSettingsEmpty = true;
            }
            else
            {
                appSettingsEmpty = false;
            }
            // The stored session ID is published to App before the web call, so it is set even
            // when Launch returns early for lack of network.
            appSettings = await SessionService.GetSessionInfo();
            App.sessionID = appSettings.SessionID;

            await Launch();
        }


        async Task Disappearing()
        {
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        async Task CarouselViewItemChanged(CurrentItemChangedEventArgs arg)
        {
            if (loadingComplete == false) { return; }

            MobileBannerAd bannerItem = (MobileBannerAd)arg.CurrentItem;
            if (bannerItem != null)
            {
                // On the last slide (CarouselID 3) Skip hides and Begin shows; on slides 0 to 2 it
                // is the reverse, so once loading is complete exactly one of the two is visible.
                ShowSkipButton = (bannerItem.CarouselID == 3) ? false : true;
                ShowBeginButton = (bannerItem.CarouselID == 3) ? true : false;                
            }                              
        }

        async Task Begin()
        {            
            await RouteToStartingPage();
        }

        /// <summary>
        /// Ignored until Launch has filled sessVars, so a tap during loading does nothing.
        /// </summary>
        async Task Skip()
        {
            if (sessVars == null)
            {
                return;
            }
            
            await RouteToStartingPage();
        }


        
        /// <summary>
        /// Runs from Appearing and again from the connectivity handler when access returns, so it
        /// can execute more than once per page visit.
        /// </summary>
        private async Task Launch()
        {
            if (networkConnectionFound == false)
            {
                return;
            }

            // The stored settings go to the web API. The returned session variables then supply
            // the session ID, user, week and login state used below.
            sessVars = await GuillotineWebAPIService.GetSessVars(appSettings);
            // Enables the carousel handler and shows Skip, which from now on passes its sessVars
            // check.
            loadingComplete = true;
            ShowSkipButton = true;

            // Inserts when no record existed at appearing; otherwise updates the existing record
            // with the server-issued ID.
            if (appSettingsEmpty)
            {
                await SessionService.AddSessionInfo(sessVars.SessionID);                
            }
            else
            {
                await SessionService.UpdateSessionInfo(sessVars.SessionID);
            }            

            // Replaces the ID set in Appearing with the one the server returned.
            App.sessionID = sessVars.SessionID;            
            App.siteUserID = sessVars.SiteUserID;
            App.nflWeek = sessVars.NFLWeek;

            if (sessVars.IsLoggedIn == true)
            {             
                // Registration analytics are best effort: any exception caught here is written to
                // the console and routing still happens.
                try
                {                                    
                    UserRegistrationEvent registrationEvent = await GuillotineWebAPIService.GetUserRegistrationEvent(App.siteUserID);
                    Guillotine.Services.Analytics.SendUserRegistrationEventAsync(registrationEvent);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error registering user in braze:" + ex);
                };
                await RouteToStartingPage();
            }
            else
            {
                // Not logged in: goes straight to the login route through Shell rather than
                // through RouteToStartingPage.
                string url = "LoginPage";
                await Shell.Current.GoToAsync(url);
            }
        }       


        void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {            
            if (e.NetworkAccess == EssentialsNetworkAccess.Internet)
            {
                NetworkConnectionFound = true;                
                // Retries the session fetch as soon as Internet access returns.
                Launch();               
            }
            else
            {
                NetworkConnectionFound = false;
            }            
        }


        /// <summary>
        /// Chooses the first page for the user. Every branch sets App.showFlyoutOnLaunch, and it is
        /// true only for a league whose draft is complete.
        /// </summary>
        async Task RouteToStartingPage()
        {
            if (sessVars.IsLoggedIn)
            {  
                // When an app link request has been received, no navigation happens here; only the
                // flyout flag is cleared.
                if (App.appLinkRequestReceived)
                {
                    App.showFlyoutOnLaunch = false;
                }
                else
                {
                    // Asks the server which league the user should land in, keyed by the session
                    // ID.
                    LaunchLeague launchLeague = await GuillotineWebAPIService.GetUsersLeagueToViewOnLaunch(sessVars.SessionID);
                    if (launchLeague.LeagueFound)
                    {
                        App.leagueID = launchLeague.LeagueID;
                        App.teamID = launchLeague.TeamID;
                        App.ltuid = launchLeague.LTUID;
                        App.leagueName = launchLeague.LeagueName;
                        App.lastReadActivityFeedEventID = launchLeague.LastReadActivityFeedEventID;

                        // A finished draft leads to the lineup page as an absolute Shell route
                        // with the flyout shown; an unfinished draft opens the draft room instead.
                        if (launchLeague.DraftComplete)
                        {
                            App.showFlyoutOnLaunch = true;
                            await NavigationUtility.GoToAsync("//SetLineupPage");
                        }
                        else
                        {
                            App.showFlyoutOnLaunch = false;
                            // The ID travels as a query parameter; for example, LTUID 42 gives
                            // "DraftRoomPage?LTUID=42".
                            string navPath = "DraftRoomPage?LTUID=" + launchLeague.LTUID;
                            await NavigationUtility.GoToAsync(navPath);
                        }
                    }
                    else
                    {
                        // With no league to show, the user lands in the contest lobby.
                        App.showFlyoutOnLaunch = false;
                        await NavigationUtility.GoToAsync("//ContestLobbyPage");
                    }
                }
            }
            else
            {
                // A logged-out session is sent to login.
                App.showFlyoutOnLaunch = false;
                await NavigationUtility.GoToAsync("LoginPage");
            }            
        }
    }
}
