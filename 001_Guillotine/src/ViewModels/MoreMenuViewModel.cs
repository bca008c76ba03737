/*
 * Backs a menu that shows the user's nickname and account balance and links to account, info,
 * support and logout pages. Network state is read when the page appears and is then followed
 * through a connectivity event. Refreshing, each navigation command and logout do nothing while
 * the device lacks Internet access. A successful logout sends the user to the login page.
 */
using Guillotine.Shared.Models;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Guillotine.ViewModels
{
    public class MoreMenuViewModel : ViewModelBase
    {
        private string userDisplayName;
        private string accountBalance;
        
        public string UserDisplayName { get { return userDisplayName; } set { SetProperty(ref userDisplayName, value); } }
        public string AccountBalance { get { return accountBalance; } set { SetProperty(ref accountBalance, value); } }
        /// <summary>
        /// Setting this also raises a change notice for NetworkConnectionNotFound, which is derived
        /// as its negation and has no backing field of its own.
        /// </summary>
        public bool NetworkConnectionFound { get { return networkConnectionFound; } set { SetProperty(ref networkConnectionFound, value); OnPropertyChanged(nameof(NetworkConnectionNotFound)); } }
        public bool NetworkConnectionNotFound { get { return !networkConnectionFound; } }

        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand CloseCommand { get; }
        public AsyncCommand ShowMyAccountPageCommand { get; }
        public AsyncCommand ShowTermsPageCommand { get; }
        public AsyncCommand ShowAboutPageCommand { get; }
        public AsyncCommand ShowPrivacyPageCommand { get; }
        public AsyncCommand ShowResponsiblePlayPageCommand { get; }
        public AsyncCommand ShowSupportPageCommand { get; }
        public AsyncCommand LogoutCommand { get; }

        /// <summary>
        /// Starts true, so commands work before Appearing has checked connectivity.
        /// </summary>
        private bool networkConnectionFound = true;

        public MoreMenuViewModel()
        {
            Title = "More Menu";

            PageAppearingCommand = new AsyncCommand(Appearing);
            CloseCommand = new AsyncCommand(Close);
            ShowMyAccountPageCommand = new AsyncCommand(ShowMyAccountPage);
            ShowTermsPageCommand = new AsyncCommand(ShowTermsPage);
            ShowAboutPageCommand = new AsyncCommand(ShowAboutPage);
            ShowPrivacyPageCommand = new AsyncCommand(ShowPrivacyPage);
            ShowResponsiblePlayPageCommand = new AsyncCommand(ShowResponsiblePlayPage);
            ShowSupportPageCommand = new AsyncCommand(ShowSupportPage);
            LogoutCommand = new AsyncCommand(Logout);
        }

        private async Task Appearing()
        {

            // Connectivity is read once here and then kept current by the handler subscribed next;
            // Disappearing removes that handler.
            NetworkConnectionFound = Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet;
            Xamarin.Essentials.Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            await Refresh();
        }

        private async Task Disappearing()
        {
            Xamarin.Essentials.Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }
        /// <summary>
        /// Only full Internet access counts as connected; limited, local-only or unknown access
        /// sets the flag to false.
        /// </summary>
        private void Connectivity_ConnectivityChanged(object sender, Xamarin.Essentials.ConnectivityChangedEventArgs e)
        {
            if (e.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
                NetworkConnectionFound = true;
            else
                NetworkConnectionFound = false;
        }

        /// <summary>
        /// Skipped entirely while offline. Fetches the nickname from the session variables, then
        /// the balance. The balance is stored app-wide in App.accountBalance and shown with the C2
        /// currency format, so 12.5 becomes "$12.50" under a US culture.
        /// </summary>
        private async Task Refresh()
        {
            if (!networkConnectionFound)
                return;

            SessVars sessVarsResult = await Services.GuillotineWebAPIService.GetSessVars(App.sessionID);
            UserDisplayName = sessVarsResult.UserNickname;
            ResponseModel response = await Services.GuillotineWebAPIService.GetUserAccountBalance(new AddFundsInputModel(App.sessionID));
            App.accountBalance = Convert.ToDecimal(response.Data);
            AccountBalance = App.accountBalance.ToString("C2");
        }

        private async Task Close()
        {

        }

        /// <summary>
        /// Each of these navigation commands returns without navigating while offline.
        /// </summary>
        private async Task ShowMyAccountPage()
        {
            if (!networkConnectionFound)
                return;

            await Services.NavigationUtility.GoToAsync("MyAccountPage");
        }
        private async Task ShowTermsPage()
        {
            if (!networkConnectionFound)
                return;

            await Services.NavigationUtility.GoToAsync("TermsPage");
        }
        private async Task ShowAboutPage()
        {
            if (!networkConnectionFound)
                return;

            await Services.NavigationUtility.GoToAsync("AboutPage");
        }
        private async Task ShowPrivacyPage()
        {
            if (!networkConnectionFound)
                return;

            await Services.NavigationUtility.GoToAsync("PrivacyPage");
        }
        private async Task ShowResponsiblePlayPage()
        {
            if (!networkConnectionFound)
                return;

            await Services.NavigationUtility.GoToAsync("ResponsiblePlayPage");
        }
        private async Task ShowSupportPage()
        {
            if (!networkConnectionFound)
                return;

            await Services.NavigationUtility.GoToAsync("SupportPage");
        }
        /// <summary>
        /// Goes to LoginPage only when the API reports success; otherwise the user stays on this
        /// menu and no message is shown.
        /// </summary>
        private async Task Logout()
        {
            if (!networkConnectionFound)
                return;

            var response = await Services.GuillotineWebAPIService.Logout(new LogoutInputModel(App.sessionID));

            if (response.Status == true)
            {
                await Services.NavigationUtility.GoToAsync("LoginPage");
            }
        }
    }
}
