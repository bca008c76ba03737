/*
 * Runs the read-only account summary page: on appearing it records whether internet access is
 * available, subscribes to connectivity changes, and loads the account details and balance from
 * the web API. NetworkConnectionFound gates Refresh and most navigation commands, while
 * NetworkConnectionNotFound mirrors it for bindings. Adding funds opens a popup and refreshes the
 * balance when the popup closes with a true result. Closing the account asks for confirmation,
 * calls the server, and then runs Logout, which navigates to the login page only when the server
 * reports success.
 */
using System.Threading.Tasks;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Guillotine.Services;
using Xamarin.Essentials;
using System;
using Guillotine.Shared.Models;
using Guillotine.Views;
using Xamarin.Forms;

namespace Guillotine.ViewModels
{
    public class MyAccountViewViewModel : ViewModelBase
    {
        #region "variables"
        private string accountBalance;
        /// <summary>
        /// Starts as true so that commands are not blocked before Appearing reads the real
        /// connectivity state.
        /// </summary>
        private bool networkConnectionFound = true;
        private MyAccountVM myAccountVM;
        #endregion

        #region "Properties"
        public string AccountBalance { get { return accountBalance; } set { SetProperty(ref accountBalance, value); } }
        /// <summary>
        /// NetworkConnectionNotFound has no backing field, so the setter raises its change
        /// notification by hand to keep both bindings in step.
        /// </summary>
        public bool NetworkConnectionFound { get { return networkConnectionFound; } set { SetProperty(ref networkConnectionFound, value); OnPropertyChanged("NetworkConnectionNotFound"); } }
        /// <summary>
        /// Derived inverse of networkConnectionFound for views that show content only while
        /// offline.
        /// </summary>
        public bool NetworkConnectionNotFound { get { return !networkConnectionFound; } }
        public MyAccountVM MyAccountVM { get { return myAccountVM; } set { SetProperty(ref myAccountVM, value); } }
        #endregion


        #region "commands"
        public AsyncCommand PageAppearingCommand { get; }

        public AsyncCommand BackCommand { get; }

        public AsyncCommand EditCommand { get; }

        public AsyncCommand AddFundsCommand { get; }

        public AsyncCommand ShowSupportPageCommand { get; }

        public AsyncCommand ShowResponsiblePlayPageCommand { get; }

        public AsyncCommand ShowAboutPageCommand { get; }

        public AsyncCommand ShowTermsPageCommand { get; }

        public AsyncCommand ShowPrivacyPageCommand { get; }
        public AsyncCommand LogoutCommand { get; }

        public AsyncCommand CloseYourAccountCommand { get; }
        #endregion

        #region "Methods"
        public MyAccountViewViewModel()
        {
            Title = "My Account";

            PageAppearingCommand = new AsyncCommand(Appearing);
            BackCommand = new AsyncCommand(Back);

            EditCommand = new AsyncCommand(Edit);

            AddFundsCommand = new AsyncCommand(AddFunds);
            LogoutCommand = new AsyncCommand(Logout);

            ShowSupportPageCommand = new AsyncCommand(ShowSupportPage);
            ShowResponsiblePlayPageCommand = new AsyncCommand(ShowResponsiblePlayPage);
            ShowAboutPageCommand = new AsyncCommand(ShowAboutPage);
            ShowTermsPageCommand = new AsyncCommand(ShowTermsPage);
            ShowPrivacyPageCommand = new AsyncCommand(ShowPrivacyPage);

            CloseYourAccountCommand = new AsyncCommand(CloseYourAccount);
        }

        async Task Appearing()
        {
            // Only full Internet access counts as connected; any other NetworkAccess value sets
            // the flag to false.
            NetworkConnectionFound = Connectivity.NetworkAccess == NetworkAccess.Internet;
            // Attaches the handler on each appearance; Disappearing detaches it.
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
            await Refresh();
        }

        /// <summary>
        /// Detaches the connectivity handler that Appearing attached.
        /// </summary>
        async Task Disappearing()
        {
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        /// <summary>
        /// Turns each connectivity event into the boolean flag, whose setter then updates both
        /// bound properties.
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
        /// When offline, returns early and leaves the previously loaded account and balance on
        /// screen.
        /// </summary>
        async Task Refresh()
        {
            if (NetworkConnectionFound == false)
            {
                return;
            }

            MyAccountVM = await GuillotineWebAPIService.GetMyAccountVM(new LogoutInputModel(App.sessionID));

            ResponseModel amountOM = await GuillotineWebAPIService.GetUserAccountBalance(new AddFundsInputModel(App.sessionID));

            // Data from the response is converted into the shared App.accountBalance, and a null
            // Data becomes 0. It is then formatted with two decimals, so 12.5 is shown as "12.50".
            App.accountBalance = Convert.ToDecimal(amountOM.Data);
            AccountBalance = App.accountBalance.ToString("F2");
        }

        async Task Back()
        {
            await NavigationUtility.GoToAsync("..");
        }

        async Task Edit()
        {
            if (NetworkConnectionFound == false)
            {
                return;
            }
            await NavigationUtility.GoToAsync(nameof(MyAccountPage));
        }

        /// <summary>
        /// Unlike the other navigation commands, AddFunds does not check connectivity first.
        /// </summary>
        async Task AddFunds()
        {
            var modalPage = new AddFundsPopup();
            var viewModel = new AddFundsPopupViewModel();
            modalPage.BindingContext = viewModel;
            await NavigationUtility.PushAsync(modalPage,true);

            // Waits until the popup reports that it has closed; only a true result triggers
            // Refresh, so the new balance is shown.
            bool popupResult = await modalPage.PopupClosedTask;
            if (popupResult)
            {
                await Refresh();
            }
        }

        async Task ShowSupportPage()
        {
            if (NetworkConnectionFound == false)
            {
                return;
            }
            await NavigationUtility.GoToAsync(nameof(SupportPage));
        }

        async Task ShowResponsiblePlayPage()
        {
            if (NetworkConnectionFound == false)
            {
                return;
            }
            await NavigationUtility.GoToAsync(nameof(ResponsiblePlayPage));
        }

        async Task ShowAboutPage()
        {
            if (NetworkConnectionFound == false)
            {
                return;
            }
            await NavigationUtility.GoToAsync(nameof(AboutPage));
        }

        async Task ShowTermsPage()
        {
            if (NetworkConnectionFound == false)
            {
                return;
            }
            await NavigationUtility.GoToAsync(nameof(TermsPage));
        }

        async Task ShowPrivacyPage()
        {
            if (NetworkConnectionFound == false)
            {
                return;
            }
            await NavigationUtility.GoToAsync(nameof(PrivacyPage));
        }

        /// <summary>
        /// Navigation to the login page happens only when the server reports success; on failure
        /// the user stays on this page with no message.
        /// </summary>
        async Task Logout()
        {
            if (NetworkConnectionFound == false)
            {
                return;
            }
            ResponseModel rm = await GuillotineWebAPIService.Logout(new LogoutInputModel(App.sessionID));
            if (rm.Status == true)
            {
                await NavigationUtility.GoToAsync(nameof(LoginPage));
            }
        }

        async Task CloseYourAccount()
        {
            string title = "Close Your Account";
            string message = "Are you sure you want to permanently delete your Guillotine account?";

            // The two-button DisplayAlert returns true when "OK" is chosen and false when "Cancel"
            // is chosen.
            bool response = await Application.Current.MainPage.DisplayAlert(title, message, "OK", "Cancel");

            if (response == true)
            {
                // Unlike the other server calls here, this request uses SessVarsInputModel to
                // carry the session id.
                ResponseModel rm = await GuillotineWebAPIService.CloseYourAccount(new SessVarsInputModel(App.sessionID));
                if (rm.Status == true)
                {
                    await Application.Current.MainPage.DisplayAlert("Operation Complete", rm.Message, "OK");
                    // Reuses Logout, which first checks connectivity and then navigates to the
                    // login page only after a successful server logout.
                    Logout();
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Operation Failed", rm.Message, "OK");
                }

            }

        }

        #endregion
    }
}
