/*
 * Backs the popup that asks the server to send a confirmation email for changing the account's
 * email address. It also tracks whether the device has internet access, for the view to bind to.
 * Appearing reads the current network state and subscribes to connectivity changes, and
 * Disappearing removes that subscription. SendConfirmationEmail posts the request for the current
 * session and closes the popup only when the server reports success.
 */
using System;
using System.Timers;
using System.Threading.Tasks;
using Guillotine.Shared.Models;
using Guillotine.Services;
using Rg.Plugins.Popup.Services;
using MvvmHelpers.Commands;
using Xamarin.Forms.Internals;
using System.Net;
using Xamarin.Essentials;
using Guillotine.ViewModels;

namespace Guillotine.ViewModels
{
    public class ConfirmChangeEmailAddressPopupViewModel : ViewModelBase
    {
        // Flag to indicate if network is connected:
        private bool networkConnectionFound = true;
        public bool NetworkConnectionFound
        {
            get => networkConnectionFound;
            set
            {
                SetProperty(ref networkConnectionFound, value);
            }
        }

        public string emailAddress = String.Empty;
        public string EmailAddress
        {
            get => emailAddress;
            set
            {
                SetProperty(ref emailAddress, value);
            }
        }

        public ConfirmChangeEmailAddressPopupViewModel()
        {
            Title = "Change Email Address Popup";
            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Disappearing);
            CloseCommand = new AsyncCommand(Close);
            SendConfirmationEmailCommand = new AsyncCommand(SendConfirmationEmail);
        }

        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand CloseCommand { get; }

        public AsyncCommand SendConfirmationEmailCommand { get; }

        async Task Appearing()
        {
            // Seeded here because the change event only reports later transitions; only full
            // internet access counts as connected.
            NetworkConnectionFound = Connectivity.NetworkAccess == NetworkAccess.Internet;
            // Paired with the removal in Disappearing. Without that removal, the static
            // Connectivity event would keep this view model referenced and updating after the
            // popup closes.
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
        }

        /// <summary>
        /// Only the session ID is sent. On failure the popup stays open and shows the server's
        /// message, so the user can try again.
        /// </summary>
        async Task SendConfirmationEmail()
        {
            ResponseModel createChangeEmailAddressRequest = await GuillotineWebAPIService.CreateChangeEmailAddressRequest(new SessVarsInputModel(App.sessionID));
            if (createChangeEmailAddressRequest.Status == true)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Confirm Change Email Sent", createChangeEmailAddressRequest.Message, "OK");
                await NavigationUtility.PopAsync();
            }
            else
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Confirm Change Email Failed", createChangeEmailAddressRequest.Message, "OK");
            }
        }

        async Task Disappearing()
        {
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        /// <summary>
        /// Any access level other than Internet, such as ConstrainedInternet or Local, sets the
        /// flag to false.
        /// </summary>
        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            var networkAccess = e.NetworkAccess;
            if (networkAccess == NetworkAccess.Internet)
            {
                NetworkConnectionFound = true;
            }
            else
            {
                NetworkConnectionFound = false;
            }
        }

        async Task Close()
        {
            await NavigationUtility.PopAsync();
        }
    }
}
