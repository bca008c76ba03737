/*
 * Backs the My Teams screen. On appearing, it subscribes to connectivity changes, loads
 * application settings, calls Refresh to fill the bindable collections and layout heights from the
 * web API, and starts a 20-second timer that updates live teams' status in place. Disappearing
 * clears the flag the timer checks, so the timer stops on its next tick, and unsubscribes from
 * connectivity changes. The networkConnectionFound field, kept current by the connectivity
 * handler, gates Refresh and most commands. Team commands copy the tapped team's identifiers into
 * static App fields before navigating, and popups that report closing trigger another Refresh.
 */
using MvvmHelpers;
using MvvmHelpers.Commands;

using Guillotine.Models;
using Guillotine.ViewModelModels;

using Guillotine.Services;
using Guillotine.Views;
using Guillotine.Shared.Models;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Linq;
using Xamarin.Forms;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Guillotine.ViewModels
{
    /// <summary>
    /// View model bound to the My Teams page, which drives it through PageAppearingCommand and
    /// PageDisappearingCommand plus the tap and navigation commands below.
    /// </summary>
    public class MyTeamsViewModel : ViewModelBase
    {
        #region Fields

        private string token = String.Empty;
        
        /// <summary>
        /// Starts true so Refresh and the commands are not blocked before Appearing reads the real
        /// network state. Appearing and the connectivity handler write this field directly rather
        /// than through NetworkConnectionFound, so those writes raise no property-change
        /// notification.
        /// </summary>
        private bool networkConnectionFound = true;
        /// <summary>
        /// Read on each timer tick: while true the tick updates team status and keeps the timer
        /// alive. Appearing sets it to true and Disappearing sets it to false.
        /// </summary>
        private bool keepRunningTimerFunctions = true;
        /// <summary>
        /// True means no timer is running, so setupTimerFunctions may start one. It becomes false
        /// when a timer starts and true again when a tick finds keepRunningTimerFunctions false. If
        /// the page disappears and reappears within one 20-second interval, the old timer never
        /// sees false, so it simply continues and no second timer is started.
        /// </summary>
        private bool timerFunctionsStopped = true;

        private string accountBalance;

        private string nflWeek;

        private bool showPendingWithdrawalRequestsPanel;

        private bool showLeagueCreateJoinActions;
        private bool showRenewablesLeaguesHeader;

        private bool showChoppedTeams;
        /// <summary>
        /// Looked up in application resources when the view model is constructed, so
        /// Application.Current must already exist and hold a "ChoppedTeam" style at that point.
        /// </summary>
        private Style teamChoppedStyle = (Style)Application.Current.Resources["ChoppedTeam"];
        /// <summary>
        /// These row and list heights are computed by Refresh from item counts, so the bound lists
        /// size to their contents instead of scrolling.
        /// </summary>
        private int renewableLeaguesHeaderRowHeight;
        private int renewableLeaguesListRowHeight;
        private int pendingWithdrawalRequestsListRowHeight;
        private int superChopContestPurchasesHeaderRowHeight;
        private int superChopContestPurchasesListRowHeight;
        private int liveTeamsListViewHeight;
        private int choppedTeamsListViewHeight;

        public string AccountBalance
        {
            get { return accountBalance; }
            set { SetProperty(ref accountBalance, value); }
        }

        public string NFLWeek
        {
            get { return nflWeek; }
            set { SetProperty(ref nflWeek, value); }
        }

        public Style TeamChoppedStyle
        {
            get { return teamChoppedStyle; }
            set { SetProperty(ref teamChoppedStyle, value); }
        }
        public bool ShowRenewablesLeaguesHeader
        {
            get { return showRenewablesLeaguesHeader; }
            set { SetProperty(ref showRenewablesLeaguesHeader, value); }
        }

        public bool ShowChoppedTeams
        {
            get { return showChoppedTeams; }
            set { SetProperty(ref showChoppedTeams, value); }
        }
        public int RenewableLeaguesHeaderRowHeight
        {
            get { return renewableLeaguesHeaderRowHeight; }
            set { SetProperty(ref renewableLeaguesHeaderRowHeight, value); }
        }

        public int RenewableLeaguesListRowHeight
        {
            get { return renewableLeaguesListRowHeight; }
            set { SetProperty(ref renewableLeaguesListRowHeight, value); }
        }

        public bool ShowPendingWithdrawalRequestsPanel
        {
            get { return showPendingWithdrawalRequestsPanel; }
            set { SetProperty(ref showPendingWithdrawalRequestsPanel, value); }
        }

        public int PendingWithdrawalRequestsListRowHeight
        {
            get { return pendingWithdrawalRequestsListRowHeight; }
            set { SetProperty(ref pendingWithdrawalRequestsListRowHeight, value); }
        }
        public bool ShowLeagueCreateJoinActions
        {
            get { return showLeagueCreateJoinActions; }
            set { SetProperty(ref showLeagueCreateJoinActions, value); }
        }

        public int SuperChopContestPurchasesHeaderRowHeight
        {
            get { return superChopContestPurchasesHeaderRowHeight; }
            set { SetProperty(ref superChopContestPurchasesHeaderRowHeight, value); }
        }

        public int SuperChopContestPurchasesListRowHeight
        {
            get { return superChopContestPurchasesListRowHeight; }
            set { SetProperty(ref superChopContestPurchasesListRowHeight, value); }
        }

        public int LiveTeamsListViewHeight
        {
            get { return liveTeamsListViewHeight; }
            set { SetProperty(ref liveTeamsListViewHeight, value); }
        }

        public int ChoppedTeamsListViewHeight
        {
            get { return choppedTeamsListViewHeight; }
            set { SetProperty(ref choppedTeamsListViewHeight, value); }
        }

        public bool NetworkConnectionFound
        {
            get { return networkConnectionFound; }
            set { SetProperty(ref networkConnectionFound, value); }
        }

        /// <summary>
        /// Each collection is created once in the constructor and refilled with Clear plus
        /// AddRange, so bindings keep pointing at the same instances across refreshes.
        /// </summary>
        public ObservableRangeCollection<GuillotinePrivateLeagueForRollover> RenewableLeagues { get; set; }
        public ObservableRangeCollection<MyTeamsVMModelTeam> Teams { get; set; }
        public ObservableRangeCollection<MyTeamsVMModelTeam> ChoppedTeams { get; set; }
        public ObservableRangeCollection<WithdrawalRequest> UsersWithdrawals { get; set; }
        public ObservableRangeCollection<SuperChopContest> SuperChopContestPurchases { get; set; }
        public ObservableRangeCollection<MobileBannerAd> BannerItems { get; set; }

        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand RefreshCommand { get; }
        public AsyncCommand AddFundsCommand { get; }
        public AsyncCommand JoinLeagueCommand { get; }
        public AsyncCommand<GuillotinePrivateLeagueForRollover> RenewableLeagueTappedCommand { get; }
        public AsyncCommand<MyTeamsVMModelTeam> LeagueOrTeamNameTappedCommand { get; }
        public AsyncCommand<MyTeamsVMModelTeam> DraftScoreCellTappedCommand { get; }
        public AsyncCommand<int> ResendWithdrawalRequestConfirmationEmailCommand { get; }
        public AsyncCommand<int> ShowWithdrawalRequestStatusInfoCommand { get; }
        public AsyncCommand<MobileBannerAd> CarouselBannerItemActionCommand { get; }
        public AsyncCommand ShowPopupCommand { get; }
        public AsyncCommand CreatePrivateLeagueCommand { get; }
        public AsyncCommand JoinCashContestCommand { get; }
        public AsyncCommand<MyTeamsVMModelTeam> ViewCorpseCommand { get; }
        public AsyncCommand ShowMyTeamsFlyoutPanelCommand { get; }
        public AsyncCommand ShowMyAccountViewPageCommand { get; }
        public AsyncCommand ShowFAABCreateBidGroupLandingPageCommand { get; }
        public AsyncCommand ShowCreateTradePageCommand { get; }
        public AsyncCommand ShowChatPageCommand { get; }
        public AsyncCommand ShowPlayerCardPopupCommand { get; }
        public AsyncCommand ShowAddFundsPopupCommand { get; }
        public AsyncCommand ShowFCFSAddPlayerPageCommand { get; }
        public AsyncCommand ShowBiddingDataPopupCommand { get; }
        public AsyncCommand ShowFAABResultsPopupCommand { get; }
        public AsyncCommand ShowGraveyardPopupCommand { get; }
        public AsyncCommand ShowDraftBoardPageCommand { get; }
        public AsyncCommand ShowManagePaymentMethodsPopupCommand { get; }
        public AsyncCommand ShowTeamRankingInfoCommand { get; }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the empty collections before any binding can read them and wires each command to
        /// its private handler. No data is loaded here; loading waits for PageAppearingCommand.
        /// </summary>
        public MyTeamsViewModel()
        {
            Title = "My Teams";

            RenewableLeagues = new ObservableRangeCollection<GuillotinePrivateLeagueForRollover>();
            Teams = new ObservableRangeCollection<MyTeamsVMModelTeam>();
            ChoppedTeams = new ObservableRangeCollection<MyTeamsVMModelTeam>();
            UsersWithdrawals = new ObservableRangeCollection<WithdrawalRequest>();
            SuperChopContestPurchases = new ObservableRangeCollection<SuperChopContest>();
            BannerItems = new ObservableRangeCollection<MobileBannerAd>();

            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Disappearing);
            RefreshCommand = new AsyncCommand(Refresh);

            AddFundsCommand = new AsyncCommand(AddFunds);
            JoinLeagueCommand = new AsyncCommand(JoinLeague);

            RenewableLeagueTappedCommand = new AsyncCommand<GuillotinePrivateLeagueForRollover>(RenewableLeagueTapped);
            LeagueOrTeamNameTappedCommand = new AsyncCommand<MyTeamsVMModelTeam>(LeagueOrTeamNameTapped);
            DraftScoreCellTappedCommand = new AsyncCommand<MyTeamsVMModelTeam>(DraftScoreCellTapped);

            ResendWithdrawalRequestConfirmationEmailCommand = new AsyncCommand<int>(ResendWithdrawalRequestConfirmationEmail);
            ShowWithdrawalRequestStatusInfoCommand = new AsyncCommand<int>(ShowWithdrawalRequestStatusInfo);

            CarouselBannerItemActionCommand = new AsyncCommand<MobileBannerAd>(CarouselBannerItemAction);

            CreatePrivateLeagueCommand = new AsyncCommand(CreatePrivateLeague);
            JoinCashContestCommand = new AsyncCommand(JoinCashContest);
            
            ViewCorpseCommand = new AsyncCommand<MyTeamsVMModelTeam>(ViewCorpse);

            ShowMyTeamsFlyoutPanelCommand = new AsyncCommand(ShowMyTeamsFlyoutPanel);
            ShowMyAccountViewPageCommand = new AsyncCommand(ShowMyAccountViewPage);
            ShowFAABCreateBidGroupLandingPageCommand = new AsyncCommand(ShowFAABCreateBidGroupLandingPage);
            ShowCreateTradePageCommand = new AsyncCommand(ShowCreateTradePage);
            ShowChatPageCommand = new AsyncCommand(ShowChatPage);
            ShowPlayerCardPopupCommand = new AsyncCommand(ShowPlayerCardPopup);
            ShowAddFundsPopupCommand = new AsyncCommand(ShowAddFundsPopup);
            ShowFCFSAddPlayerPageCommand = new AsyncCommand(ShowFCFSAddPlayerPage);
            ShowBiddingDataPopupCommand = new AsyncCommand(ShowBiddingDataPopup);
            ShowFAABResultsPopupCommand = new AsyncCommand(ShowFAABResultsPopup);
            ShowGraveyardPopupCommand = new AsyncCommand(ShowGraveyardPopup);
            ShowDraftBoardPageCommand = new AsyncCommand(ShowDraftBoardPage);
            ShowManagePaymentMethodsPopupCommand = new AsyncCommand(ShowManagePaymentMethodsPopup);
            ShowTeamRankingInfoCommand = new AsyncCommand(ShowTeamRankingInfo);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs each time the page appears, so the connectivity subscription and timer start are
        /// paired with Disappearing.
        /// </summary>
        private async Task Appearing()
        {
            // Seeds the network flag from the current state, because the change event only fires
            // on later transitions.
            this.networkConnectionFound = Connectivity.NetworkAccess == NetworkAccess.Internet;

            // Subscribed here and removed in Disappearing, so each appear/disappear pair adds and
            // removes exactly one handler.
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            try
            {
                // Resets the balance shown before loading; Refresh overwrites it with the server
                // value unless it returns early or throws first.
                this.AccountBalance = "$0.00";

                // Must be set to true before setupTimerFunctions, otherwise the first tick would
                // stop the new timer immediately.
                this.keepRunningTimerFunctions = true;

                // Site settings are fetched and applied before Refresh, so they are in place when
                // the team data loads.
                GuillotineApplicationSettingsViewModel appSettingsVM = await GuillotineWebAPIService.GetGuillotineApplicationSettingsViewModel();

                appSettingsVM.UpdateSiteSettings();

                // The timer starts only after the first Refresh completes, because it updates
                // items in Teams, which Refresh fills.
                await Refresh();
                setupTimerFunctions();
            }
            catch (Exception ex)
            {
                // Any failure in settings, Refresh or timer setup is logged rather than rethrown.
                // The page then keeps whatever state was set before the exception.
                await GuillotineWebAPIService.WriteToAppErrorLog(new AppErrorReport("MyTeams", "Appearing", string.Empty, String.Empty, ex.Message));
            }
        }

        /// <summary>
        /// Only clears the flag; the running timer stops on its next tick, up to 20 seconds later,
        /// rather than at once.
        /// </summary>
        private async Task Disappearing()
        {
            keepRunningTimerFunctions = false;

            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        /// <summary>
        /// Starts the repeating status timer only when none is running, using timerFunctionsStopped
        /// as the guard against duplicates.
        /// </summary>
        private void setupTimerFunctions()
        {
            if (timerFunctionsStopped)
            {
                // Start a timer to update the teams' status every 20 seconds
                Device.StartTimer(TimeSpan.FromSeconds(20), () =>
                {
                    // Each tick polls for status while the page is active; updateTeamsStatus is
                    // async void, so the tick does not wait for it to finish.
                    if (this.keepRunningTimerFunctions == true)
                    {
                        updateTeamsStatus();
                    }

                    // Marks the timer as stopped so the next Appearing can start a fresh one.
                    if (this.keepRunningTimerFunctions == false)
                    {
                        timerFunctionsStopped = true;
                    }

                    // Device.StartTimer repeats while the callback returns true, so returning
                    // false here ends the timer.
                    return this.keepRunningTimerFunctions; 
                });

                // Set once the timer is scheduled; the callback sets it back to true only when it
                // stops.
                timerFunctionsStopped = false;
            }
        }

        /// <summary>
        /// Keeps the network flag in step with the device: any access level other than full
        /// Internet, including local or constrained access, counts as no connection.
        /// </summary>
        void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (e.NetworkAccess == NetworkAccess.Internet)
            {
                this.networkConnectionFound = true;
            }
            else
            {
                this.networkConnectionFound = false;
            }
        }

        /// <summary>
        /// Reloads the whole screen from the web API: fetches the My Teams model and any admin
        /// message, recomputes visibility flags and layout heights, splits teams into live and
        /// chopped lists, checks the app version, and reloads the banner carousel. It returns
        /// without change when offline.
        /// </summary>
        private async Task Refresh()
        {
            if (!NetworkConnectionFound)
            {
                return;
            }

            // The request carries the session ID plus, when known, the push-notification token for
            // the current platform: the APNs token on iOS and the FCM token elsewhere.
            MyTeamsInputModel inputModel = new MyTeamsInputModel(App.sessionID);

            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                if (string.IsNullOrEmpty(App.apnsDeviceToken) == false)
                {
                    inputModel.DeviceToken = App.apnsDeviceToken.ToString();
                }
            }
            else
            {
                if (string.IsNullOrEmpty(App.fcmDeviceToken) == false)
                {
                    inputModel.AndroidDeviceToken = App.fcmDeviceToken.ToString();
                }
            }

            // Both requests reuse the same input model, so the admin-message call also carries the
            // session ID and device token.
            MyTeamsViewModelForMobile myTeamsModel = await GuillotineWebAPIService.GetMyTeamsVM(inputModel);

            string adminMsg = await GuillotineWebAPIService.GetAdminMsg(inputModel);

            // An empty string means there is no admin message. The alert appears only when
            // CommishMessageInteract returns true for this user and message.
            if (adminMsg != string.Empty)
            {
                bool msgWasShown = await GuillotineWebAPIService.CommishMessageInteract(new MessageInteractInputModel(App.siteUserID, 0, adminMsg, 2));

                if (msgWasShown == true)
                {
                    await Application.Current.MainPage.DisplayAlert("Message from PriroLin", adminMsg, "OK");
                }
            }
            
            // Renewable leagues are only reloaded during weeks 0 and 1. In later weeks the header
            // flag, heights and list keep whatever values an earlier Refresh set.
            if ((myTeamsModel.NFLWeek == 0) || (myTeamsModel.NFLWeek == 1))
            {
                // Example: two renewable leagues give a visible header 60 high and a list 2 × 80 =
                // 160 high. With none, both heights are 0.
                this.ShowRenewablesLeaguesHeader = myTeamsModel.PrivateLeaguesForRollover.Count > 0 ? true : false;
                this.RenewableLeaguesHeaderRowHeight = myTeamsModel.PrivateLeaguesForRollover.Count == 0 ? 0 : 60;
                this.RenewableLeaguesListRowHeight = (myTeamsModel.PrivateLeaguesForRollover.Count * 80);

                this.RenewableLeagues.Clear();
                this.RenewableLeagues.AddRange(myTeamsModel.PrivateLeaguesForRollover, NotifyCollectionChangedAction.Add);
            }

            // Same sizing rule as renewable leagues: a 60-high header only when there are
            // purchases, and 80 per row.
            this.SuperChopContestPurchasesHeaderRowHeight = myTeamsModel.SuperChopContestPurchases.Count == 0 ? 0 : 60;
            this.SuperChopContestPurchasesListRowHeight = (myTeamsModel.SuperChopContestPurchases.Count * 80);

            // The raw mobile model is wrapped in MyTeamsVMModel, which supplies the balance, week,
            // teams and withdrawals used below. The contest purchases are still read from the raw
            // model.
            MyTeamsVMModel myTeamsVMModel = new MyTeamsVMModel(myTeamsModel);

            // "C2" formats as currency with two decimals in the current culture; in a US culture,
            // for example, 12.5 becomes "$12.50".
            this.AccountBalance = myTeamsVMModel.AccountBalance.ToString("C2");
            this.NFLWeek = "Week " + myTeamsVMModel.NFLWeek.ToString();

            // Create and join actions are shown through week 11 and hidden from week 12 on.
            this.ShowLeagueCreateJoinActions = myTeamsVMModel.NFLWeek <= 11 ? true : false;

            // Each pending withdrawal row is allotted 50, so three requests give a list 150 high.
            this.PendingWithdrawalRequestsListRowHeight = myTeamsVMModel.UsersWithdrawals.Count * 50;
                        
            // Teams, UsersWithdrawals and SuperChopContestPurchases are always cleared here and
            // refilled below.
            this.Teams.Clear();

            this.UsersWithdrawals.Clear();
            this.SuperChopContestPurchases.Clear();

            // Only live teams set this height. Example: 3 live teams give 3 × 66.5 = 199.5, which
            // Math.Ceiling rounds up to 200.
            int numberOfLiveTeams = myTeamsVMModel.Teams.FindAll(t => t.Chopped == false).Count;

            this.LiveTeamsListViewHeight = (int)(Math.Ceiling(numberOfLiveTeams * (decimal)66.5));


            // Chopped teams go to their own list. Teams receives only the live ones, and the timer
            // updates only that list.
            List<MyTeamsVMModelTeam> choppedTeams = myTeamsVMModel.Teams.FindAll(t => t.Chopped == true);

            this.Teams.AddRange(myTeamsVMModel.Teams.FindAll(t => t.Chopped == false), NotifyCollectionChangedAction.Add);

            // ChoppedTeams, its height and ShowChoppedTeams are only written when at least one
            // chopped team exists. With none, they keep the values from the previous Refresh.
            if (choppedTeams.Count > 0)
            {
                this.ChoppedTeamsListViewHeight = (int)(Math.Ceiling(choppedTeams.Count * (decimal)66.5));

                this.ChoppedTeams.Clear();

                this.ChoppedTeams.AddRange(myTeamsVMModel.Teams.FindAll(t => t.Chopped == true), NotifyCollectionChangedAction.Add);

                this.ShowChoppedTeams = true;
            }

            // Both lists were cleared above, so these calls replace their contents.
            this.UsersWithdrawals.AddRange(myTeamsVMModel.UsersWithdrawals, NotifyCollectionChangedAction.Add);
            this.SuperChopContestPurchases.AddRange(myTeamsModel.SuperChopContestPurchases, NotifyCollectionChangedAction.Add);

            // The withdrawal panel shows whenever the refilled list has at least one item.
            this.ShowPendingWithdrawalRequestsPanel = this.UsersWithdrawals.Count > 0 ? true : false;

            IsBusy = false;

            // Compares the server-reported app version with App.appVersion. When the server's is
            // higher, the user is told a newer version is available, with a store message on iOS
            // and a download message elsewhere.
            if (myTeamsModel.XamarinAppVersion > App.appVersion)
            {
                string xamarinAppAvailableMessage = "A new version of the app, v" + myTeamsModel.XamarinAppVersion.ToString() + ", is available for download at https://app-downloads.example/AndroidApp.aspx";

                if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    xamarinAppAvailableMessage = "A new version of the app, v" + myTeamsModel.XamarinAppVersion.ToString() + ", is available from the App Store.";
                }

                await Application.Current.MainPage.DisplayAlert("There is a new version of the Guillotine mobile app available.", xamarinAppAvailableMessage, "OK");
            }


            // Banner ads are fetched last, with input value 1, and replace the carousel items.
            // This call runs after any alerts above have been dismissed.
            var bannerItems = await GuillotineWebAPIService.GetMobileBannerAdsForCarousel(new MobileBannerAdsInputModel(1));

            this.BannerItems.Clear();
            this.BannerItems.AddRange(bannerItems, NotifyCollectionChangedAction.Add);
        }

        /// <summary>
        /// Opens the add-funds popup with a fresh view model and waits for it to close. Balances
        /// are reloaded only when PopupClosedTask yields true.
        /// </summary>
        private async Task AddFunds()
        {
            if (!NetworkConnectionFound)
            {
                return;
            }

            AddFundsPopup modalPage = new AddFundsPopup();
            AddFundsPopupViewModel viewModel = new AddFundsPopupViewModel();

            modalPage.BindingContext = viewModel;
            await NavigationUtility.PushAsync(modalPage, true);

            if (await modalPage.PopupClosedTask)
            {
                await Refresh();
            }
        }

        private async Task JoinLeague()
        {
            if (!NetworkConnectionFound)
            {
                return;
            }

            // The leading "//" makes this an absolute Shell route, so the contest lobby replaces
            // the current navigation stack instead of being pushed onto it.
            await NavigationUtility.GoToAsync("//ContestLobbyPage");
        }

        /// <summary>
        /// A commissioner gets the renewal confirmation popup. Any other user gets an alert telling
        /// them to contact the commissioner.
        /// </summary>
        private async Task RenewableLeagueTapped(GuillotinePrivateLeagueForRollover league)
        {
            if (!NetworkConnectionFound)
            {
                return;
            }

            if (league == null)
                return;
            
            if (league.UserWasCommish)
            {
                // The league to renew is passed through the static App.renewalLTUID rather than
                // through the popup's constructor, so it must be set before the popup is pushed.
                App.renewalLTUID = league.LTUID;
                PrivateLeagueRenewalConfirmationPopup modalPage = new PrivateLeagueRenewalConfirmationPopup();

                await NavigationUtility.PushAsync(modalPage, true);

                bool wasPopupClosed = await modalPage.PopupClosedTask;

                if (wasPopupClosed)
                {
                    this.Refresh();
                }
            }
            else
            {
                string contactCommishEmailText = string.IsNullOrEmpty(league.LeagueCommissionerEmail) ? " " : ", " + league.LeagueCommissionerEmail + ", ";

                string alertText = "Only the league commissioner can renew a private league for the upcoming season. " +
                                   "Please contact the league commissioner" + contactCommishEmailText + "to renew this league.";

                await Application.Current.MainPage.DisplayAlert("Renew League", alertText, "OK");
            }
        }

        /// <summary>
        /// Copies the tapped team's league, team, LTUID, league type, zombie flag and league name
        /// into static App fields, then opens the lineup page.
        /// </summary>
        private async Task LeagueOrTeamNameTapped(MyTeamsVMModelTeam team)
        {
            if (!NetworkConnectionFound)
            {
                return;
            }

            if (team == null)
                return;
            
            App.leagueID = team.LeagueID;
            App.teamID = team.UsersTeamID;
            App.ltuid = team.LTUID;
            App.calmedorLeagueTypeID = team.CALMEDORLeagueTypeID;
            App.viewingTeamIsZombie = team.Zombie;
            App.leagueName = team.LeagueName;

            await NavigationUtility.GoToAsync(team.DraftCurrState == 3 ? "SetLineupPage" : "SetLineupPage");
        }
        /// <summary>
        /// Copies the same team identifiers into App, without the league name, then navigates
        /// according to draft state. State 3 opens the league scoreboard; any other state opens the
        /// draft room with the team's LTUID in the query string.
        /// </summary>
        private async Task DraftScoreCellTapped(MyTeamsVMModelTeam team)
        {
            if (!NetworkConnectionFound)
            {
                return;
            }

            if (team == null)
                return;

            App.leagueID = team.LeagueID;
            App.teamID = team.UsersTeamID;
            App.ltuid = team.LTUID;
            App.calmedorLeagueTypeID = team.CALMEDORLeagueTypeID;
            App.viewingTeamIsZombie = team.Zombie;

            await NavigationUtility.GoToAsync(team.DraftCurrState == 3 ? "LeagueScoreboardPage" : "DraftRoomPage?LTUID=" + team.LTUID);
        }
        /// <summary>
        /// Fetches one withdrawal request by its account transaction ID and shows the
        /// server-supplied modal text. This handler does not check the network flag.
        /// </summary>
        private async Task ShowWithdrawalRequestStatusInfo(int accountTranID)
        {
            WithdrawalRequest withdrawalRequest = await GuillotineWebAPIService.GetWithdrawalRequest(new WithdrawalRequestInputModel(App.sessionID, accountTranID));

            await Application.Current.MainPage.DisplayAlert("Withdrawal Request", withdrawalRequest.WithdrawalModalText, "OK");
        }

        /// <summary>
        /// Asks the server to resend the confirmation email. The alert title depends on
        /// response.Status, and the message body always comes from the server.
        /// </summary>
        private async Task ResendWithdrawalRequestConfirmationEmail(int accountTranID)
        {
            ResponseModel response = await GuillotineWebAPIService.ResendWithdrawalRequestConfirmationEmail(new WithdrawalRequestInputModel(App.sessionID, accountTranID));

            if (response.Status == true)
            {
                await Application.Current.MainPage.DisplayAlert("Withdrawal Request Sent", response.Message, "OK");
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("Operation Failed", response.Message, "OK");
            }
        }

        /// <summary>
        /// Acts on a tapped carousel banner by ActionType. Type 1 opens a public league landing
        /// page as a normal league, type 2 opens it as a super chop contest league, and any other
        /// type does nothing.
        /// </summary>
        private async Task CarouselBannerItemAction(MobileBannerAd bannerItem)
        {
            switch (bannerItem.ActionType)
            {
                case 1:
                    int givenLeagueID = 0;
                    bool givenSuperChopContestLeague = false;

                    // TryParse leaves 0 when ActionParameter1 is not a number, and the check below
                    // treats 0 as no league, so such a banner does nothing.
                    int.TryParse(bannerItem.ActionParameter1, out givenLeagueID);

                    if (givenLeagueID != 0)
                    {
                        // bool.ToString gives "False" here, so ActionParameter1 "42" navigates to
                        // "PublicLeagueLandingPage?LeagueID=42&SuperChopContestLeague=False".
                        await NavigationUtility.GoToAsync($"{nameof(PublicLeagueLandingPage)}?LeagueID={givenLeagueID}&SuperChopContestLeague={String.Format("{0}", givenSuperChopContestLeague.ToString())}");
                    }
                    break;
                case 2:
                    int.TryParse(bannerItem.ActionParameter1, out givenLeagueID);

                    if (givenLeagueID != 0)
                    {
                        // Same route as type 1, but the flag formats as "True", so this league
                        // opens as a super chop contest league.
                        await NavigationUtility.GoToAsync($"{nameof(PublicLeagueLandingPage)}?LeagueID={givenLeagueID}&SuperChopContestLeague={String.Format("{0}", true)}");
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Uses the static App.nflWeek, not this view model's NFLWeek string. From week 11 onward,
        /// an alert is shown instead of navigating.
        /// </summary>
        private async Task CreatePrivateLeague()
        {
            if (!NetworkConnectionFound)
            {
                return;
            }

            if (App.nflWeek > 10)
            {
                string competitionNotOpen = "New leagues will be available to be created next year.";

                await Application.Current.MainPage.DisplayAlert("League Creation Closed", competitionNotOpen, "OK");
                return;
            }

            await NavigationUtility.GoToAsync("PrivateLeaguePage");
        }

        /// <summary>
        /// The cutoff is one week later than for creating a league: joining is refused only from
        /// week 12 onward.
        /// </summary>
        private async Task JoinCashContest()
        {
            if (!NetworkConnectionFound)
            {
                return;
            }

            if (App.nflWeek > 11)
            {
                string competitionNotOpen = "New leagues will be available to join next year.";

                await Application.Current.MainPage.DisplayAlert("New Leagues Closed", competitionNotOpen, "OK");
                return;
            }

            await NavigationUtility.GoToAsync("//ContestLobbyPage");
        }
        
        /// <summary>
        /// Writes the team context into App and opens the graveyard popup for it. The popup is
        /// given no arguments, so it has only the App fields to go on.
        /// </summary>
        private async Task ViewCorpse(MyTeamsVMModelTeam team)
        {
            if (!NetworkConnectionFound)
            {
                return;
            }

            if (team == null)
                return;

            App.leagueID = team.LeagueID;
            App.teamID = team.UsersTeamID;
            App.ltuid = team.LTUID;
            App.calmedorLeagueTypeID = team.CALMEDORLeagueTypeID;
            App.viewingTeamIsZombie = team.Zombie;

            await NavigationUtility.PushAsync(new GraveyardPopup(), true);
        }

        /// <summary>
        /// async void because it is called from the synchronous timer callback. Every exception is
        /// therefore caught and logged here, since nothing awaits this method to observe one.
        /// </summary>
        private async void updateTeamsStatus()
        {
            try
            {
                // A new input model with only the session ID is used, so no device token is sent
                // on these polls.
                IEnumerable<TeamStateSummaryItem> teamStates = await GuillotineWebAPIService.GetTeamsStateSummaryVMForMobile(new MyTeamsInputModel(App.sessionID));

                List<MyTeamsVMModelTeam> teams = new List<MyTeamsVMModelTeam>();

                foreach (var tssi in teamStates)
                {
                    // Matches on both league ID and team ID. Summaries for chopped teams or teams
                    // not currently in Teams find nothing and are skipped.
                    MyTeamsVMModelTeam FindTeam = this.Teams.FirstOrDefault(x => x.LeagueID == tssi.LeagueID && x.UsersTeamID == tssi.TeamID);

                    if (FindTeam != null)
                    {
                        // Updates the existing item in place rather than replacing it, so the list
                        // keeps its rows and only these five fields change.
                        FindTeam.PicksUntilTurn = tssi.PicksUntilTurn;
                        FindTeam.DraftCurrState = tssi.CurrentDraftState;
                        FindTeam.LockedStarters = tssi.LockedStarters;
                        FindTeam.UsersTeamStandingsPlace = tssi.UsersTeamStandingsPlace;
                        FindTeam.UsersTeamStandingsPlaceSuffix = tssi.UsersTeamStandingsPlaceSuffix;
                    }
                }
            }
            catch (Exception ex)
            {
                await GuillotineWebAPIService.WriteToAppErrorLog(new AppErrorReport("MyTeams", "updateTeamsStatus", string.Empty, String.Empty, ex.Message));
            }
        }

        /// <summary>
        /// Opens the flyout popup with a new view model each time. There is no network check here.
        /// </summary>
        private async Task ShowMyTeamsFlyoutPanel()
        {
            MyTeamsFlyoutPopup modalPage = new MyTeamsFlyoutPopup();

            MyTeamsFlyoutPopupViewModel viewModel = new MyTeamsFlyoutPopupViewModel();
            modalPage.BindingContext = viewModel;
            await NavigationUtility.PushAsync(modalPage, true);
        }
        private async Task ShowMyAccountViewPage()
        {
            if (!NetworkConnectionFound)
            {
                return;
            }

            await NavigationUtility.GoToAsync("MyAccountViewPage");
        }

        /// <summary>
        /// Overwrites App.ltuid with a fixed literal before navigating, replacing any value set by
        /// an earlier team tap.
        /// </summary>
        private async Task ShowFAABCreateBidGroupLandingPage()
        {
            if (!NetworkConnectionFound)
            {
                return;
            }

            App.ltuid = "E7D-89772C5F1744";
            await NavigationUtility.GoToAsync(nameof(FAABCreateBidGroupLandingPage));
        }

        private async Task ShowCreateTradePage()
        {
            if (!NetworkConnectionFound)
            {
                return;
            }

            App.ltuid = "E7D-89772C5F1744";
            // The trade offer is built from the current App.teamID and passed as a serialized
            // query parameter, so the target page receives it through the route.
            TradeOffer tradeOffer = new TradeOffer(App.teamID, 2);

            await NavigationUtility.GoToAsync($"{nameof(TradeCreatePage)}?{nameof(TradeCreateViewModel.TradeOfferSerialized)}={tradeOffer.TradeOfferSerialized}");
        }

        private async Task ShowChatPage()
        {
            if (!NetworkConnectionFound)
            {
                return;
            }

            App.ltuid = "E7D-89772C5F1744";
            await NavigationUtility.GoToAsync("LeagueChatPage");
        }

        /// <summary>
        /// Opens a player card for a fixed league ID and player ID set on the view model before it
        /// is bound.
        /// </summary>
        private async Task ShowPlayerCardPopup()
        {
            PlayerCardPopup modalPage = new PlayerCardPopup();

            PlayerCardPopupViewModel viewModel = new PlayerCardPopupViewModel();

            viewModel.LeagueID = 5972;
            viewModel.PlayerID = "27887";
            modalPage.BindingContext = viewModel;
            await NavigationUtility.PushAsync(modalPage, true);
        }

        /// <summary>
        /// Same flow as AddFunds, but the deposit amount is prefilled with "150" and no network
        /// check is made first.
        /// </summary>
        private async Task ShowAddFundsPopup()
        {
            AddFundsPopup modalPage = new AddFundsPopup();
            AddFundsPopupViewModel viewModel = new AddFundsPopupViewModel();

            viewModel.PrepopulatedDepositAmount = "150";
            modalPage.BindingContext = viewModel;
            await NavigationUtility.PushAsync(modalPage, true);

            if (await modalPage.PopupClosedTask)
            {
                await Refresh();
            }
        }

        private async Task ShowFCFSAddPlayerPage()
        {
            if (!NetworkConnectionFound)
            {
                return;
            }

            App.ltuid = "E7D-89772C5F1744";
            await NavigationUtility.GoToAsync("FCFSAddPlayerPage");
        }

        private async Task ShowBiddingDataPopup()
        {
            if (!NetworkConnectionFound)
            {
                return;
            }

            // Like the other fixed-value commands, it sets App.ltuid first and then pushes a popup
            // that takes no arguments.
            App.ltuid = "E7D-89772C5F1744";

            await NavigationUtility.PushAsync(new BiddingDataPopup(), true);
        }

        private async Task ShowFAABResultsPopup()
        {
            if (!NetworkConnectionFound)
            {
                return;
            }

            App.ltuid = "E7D-89772C5F1744";
            // Sets both a fixed LTUID and a fixed league ID before the results popup opens.
            App.leagueID = 5976;

            await NavigationUtility.PushAsync(new FAABResultsPopup(), true);
        }

        private async Task ShowGraveyardPopup()
        {
            if (!NetworkConnectionFound)
            {
                return;
            }

            // Unlike ViewCorpse, this sets only App.ltuid and leaves the other App team fields as
            // they are.
            App.ltuid = "BFA-CBBD93EA0B3D";

            await NavigationUtility.PushAsync(new GraveyardPopup(), true);
        }

        private async Task ShowDraftBoardPage()
        {
            if (!NetworkConnectionFound)
            {
                return;
            }

            // Sets a fixed LTUID, then navigates with a relative route, so the draft board is
            // pushed onto the current stack.
            App.ltuid = "597-6D04BA3677ED";

            await NavigationUtility.GoToAsync("DraftBoardPage");
        }

        private async Task ShowManagePaymentMethodsPopup()
        {
            if (!NetworkConnectionFound)
            {
                return;
            }

            await NavigationUtility.PushAsync(new ManagePaymentMethodsPopup(), true);
        }

        /// <summary>
        /// Opens a generic info popup whose title and body text are set on its view model before it
        /// is bound.
        /// </summary>
        private async Task ShowTeamRankingInfo()
        {
            InfoPopup modalPage = new InfoPopup();

            InfoPopupViewModel viewModel = new InfoPopupViewModel();

            viewModel.TitleText = "Team Ranking";
            viewModel.Label1 = "This is your team's place during the current week. All teams will show a value of 1 until the week's first game is underway.";

            modalPage.BindingContext = viewModel;
            await NavigationUtility.PushAsync(modalPage, true);
        }
        #endregion
    }
}
