/*
 * Drives the login screen. On appearing it reconciles the locally stored session with the server
 * and jumps to the contest lobby when the server reports the session as already logged in. Login
 * checks the fields and sends the credentials with the current session ID. On success it resets
 * the app-wide league state and routes to the starting page chosen by RouteToStartingPage.
 * Appearing must run before Login, because Login reuses the app settings loaded there.
 */
using Guillotine.Services;
using Guillotine.Shared.Models;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using System.Threading.Tasks;

namespace Guillotine.ViewModels
{
    public class LoginViewModel : ViewModelBase
    {
        #region Login Member Variables
        private string emailAddress;
        private string password;
        private string loginValidationMessage;
        #endregion
        #region Observable Properties
        public string EmailAddress
        {
            get => emailAddress;
            set => SetProperty(ref emailAddress, value);
        }
        public string Password
        {
            get => password;
            set => SetProperty(ref password, value);
        }
        public string LoginValidationMessage
        {
            get => loginValidationMessage;
            set => SetProperty(ref loginValidationMessage, value);
        }
        #endregion

        #region Commands

        #region Page Appearing
        public AsyncCommand PageAppearingCommand { get; }
        #endregion
        #region Commands From OnScreen Buttons
        public AsyncCommand LoginCommand { get; }
        public AsyncCommand SignInCommand { get; }
        public AsyncCommand RegisterCommand { get; }
        public AsyncCommand ForgotPasswordCommand { get; }
        #endregion

        #endregion

        public LoginViewModel()
        {
            PageAppearingCommand = new AsyncCommand(Appearing);
            LoginCommand = new AsyncCommand(Login);
            // Both commands run the same Login method.
            SignInCommand = new AsyncCommand(Login);
            RegisterCommand = new AsyncCommand(Register);
            ForgotPasswordCommand = new AsyncCommand(ForgotPassword);
        }

        /// <summary>
        /// Both are filled by Appearing; appSettings is passed to GetSessVars again after a
        /// successful login.
        /// </summary>
        private bool appSettingsEmpty = true;
        private AppSettings appSettings;
        private async Task Appearing()
        {
            int numAppSettingsRecs = await SessionService.GetNumRecsInAppSettings();
            // Used below to decide whether the server's session ID is inserted as a new settings
            // record or updates the existing one.
            appSettingsEmpty = numAppSettingsRecs == 0;
            appSettings = await SessionService.GetSessionInfo();
            // Set from storage first, then replaced by the session ID the server returns.
            App.sessionID = appSettings.SessionID;
            SessVars sessVars = await GuillotineWebAPIService.GetSessVars(appSettings);
            if (appSettingsEmpty)
            {
                await SessionService.AddSessionInfo(sessVars.SessionID);
            }
            else
            {
                await SessionService.UpdateSessionInfo(sessVars.SessionID);
            }
            App.sessionID = sessVars.SessionID;
            if (sessVars.IsLoggedIn)
                await NavigationUtility.GoToAsync($"//ContestLobbyPage");

            // Runs whether or not the page navigated away, so the form is empty when this page is
            // shown again.
            EmailAddress = string.Empty;
            Password = string.Empty;
            LoginValidationMessage = string.Empty;
        }
        private async Task Login()
        {
            // Blank or whitespace-only values are rejected here without calling the server.
            if (string.IsNullOrWhiteSpace(emailAddress) || string.IsNullOrWhiteSpace(password))
            {
                LoginValidationMessage = "Invalid email/password";
                return;
            }
            ResponseModel response = await GuillotineWebAPIService.Login(new LoginCredentialsInputModel { SessionID = App.sessionID, Email = emailAddress, Password = password });
            if (response.Status == true)
            {
                // 3/24/21 - populate the global SiteUserID variable.
                SessVars sessVars = await GuillotineWebAPIService.GetSessVars(appSettings);
                App.siteUserID = sessVars.SiteUserID;
                // 5/11/21 - instantiate the global LeagueID variable in case it was not.
                App.leagueID = 0;
                App.ltuid = string.Empty;   // 5/12/21
                await RouteToStartingPage();
            }
            else
                LoginValidationMessage = response.Message;
        }
        private async Task Register()
        {
            await NavigationUtility.GoToAsync("RegistrationPage");
        }
        private async Task ForgotPassword()
        {
            await NavigationUtility.GoToAsync("ForgotPasswordPage");
        }

        /// <summary>
        /// Chooses where to land after login, in this order: a pending app link request, then the
        /// league the server returns for launch, then the contest lobby. The launch league is
        /// always fetched, even when an app link takes priority.
        /// </summary>
        private async Task RouteToStartingPage()
        {
            LaunchLeague launchLeague = await GuillotineWebAPIService.GetUsersLeagueToViewOnLaunch(App.sessionID);
            if (App.appLinkRequestReceived)
            {
                App.showFlyoutOnLaunch = false;
                // The app link wins over any launch league, and the flyout stays hidden.
                await NavigationUtility.GoToAsync($"JoinPrivateLeaguePage?RefID={App.appLinkRequestRefID}");
            }
            else if (launchLeague.LeagueFound)
            {
                App.leagueID = launchLeague.LeagueID;
                App.teamID = launchLeague.TeamID;
                App.ltuid = launchLeague.LTUID;
                App.leagueName = launchLeague.LeagueName;
                App.lastReadActivityFeedEventID = launchLeague.LastReadActivityFeedEventID;
                // A finished draft lands on the lineup page with the flyout shown; otherwise the
                // draft room opens for that league team ID, with the flyout hidden.
                if (launchLeague.DraftComplete)
                {
                    App.showFlyoutOnLaunch = true;
                    await NavigationUtility.GoToAsync($"//SetLineupPage");
                }
                else
                {
                    App.showFlyoutOnLaunch = false;
                    await NavigationUtility.GoToAsync($"DraftRoomPage?LTUID={launchLeague.LTUID}");
                }
            }
            else
            {
                App.showFlyoutOnLaunch = false;
                await NavigationUtility.GoToAsync($"//ContestLobbyPage");
            }
        }
    }
}
