/*
 * Drives a popup that confirms renewal of a private league for a new season and then offers
 * follow-up actions. Refresh loads the renewal using the app-wide App.renewalLTUID, loads the
 * user's account balance, and resets the visibility flags the view binds to. SubmitRenewalRequest
 * asks the web API to renew. On success it switches to post-renewal content and keeps the returned
 * new league ID, which the email and settings commands then send. The add-funds and payment-method
 * popups are awaited, and when they report closing they trigger Refresh so the balance is current.
 */
using System;
using System.Threading.Tasks;

using Guillotine.Views;
using Guillotine.Services;
using Guillotine.Shared.Models;

using Xamarin.Forms;

using MvvmHelpers.Commands;

using Syncfusion.ListView.XForms;

namespace Guillotine.ViewModels
{
    public class PrivateLeagueRenewalConfirmationPopupViewModel : ViewModelBase
    {
        /// <summary>
        /// Zero until a renewal succeeds. EmailPrivateLeagueOwners and ShowPrivateLeagueSettings
        /// send whatever value it holds, so they belong after SubmitRenewalRequest has stored the
        /// new league's ID.
        /// </summary>
        public int NewLeagueID;
        /// <summary>
        /// Balance from the last Refresh, kept as a decimal so AddFunds can subtract it from the
        /// renewal price.
        /// </summary>
        private decimal accBalance;
        
        private PrivateLeagueRenewal renewal;
        public PrivateLeagueRenewal Renewal
        {
            get => renewal;
            set => SetProperty(ref renewal, value);
        }

        private bool showPreRenewalContent;
        public bool ShowPreRenewalContent
        {
            get => showPreRenewalContent;
            set => SetProperty(ref showPreRenewalContent, value);
        }

        private bool showPostRenewalContent;
        public bool ShowPostRenewalContent
        {
            get => showPostRenewalContent;
            set => SetProperty(ref showPostRenewalContent, value);
        }

        private bool showAddFundsButton;
        public bool ShowAddFundsButton
        {
            get => showAddFundsButton;
            set => SetProperty(ref showAddFundsButton, value);
        }

        private bool showRenewButton;
        public bool ShowRenewButton
        {
            get => showRenewButton;
            set => SetProperty(ref showRenewButton, value);
        }


        private string additionalFundsRequiredMessage;
        public string AdditionalFundsRequiredMessage
        {
            get => additionalFundsRequiredMessage;
            set => SetProperty(ref additionalFundsRequiredMessage, value);
        }

        private bool showAdditionalFundsRequiredMessage;
        public bool ShowAdditionalFundsRequiredMessage
        {
            get => showAdditionalFundsRequiredMessage;
            set => SetProperty(ref showAdditionalFundsRequiredMessage, value);
        }

        private string accountBalance;
        public string AccountBalance 
        {
            get => accountBalance;
            set => SetProperty(ref accountBalance, value);
        }

        /// <summary>
        /// Both button styles are looked up in the application's resource dictionary when the view
        /// model is constructed, so Application.Current and the named keys must exist by then.
        /// </summary>
        private Style addFundsButtonStyle = (Style)Application.Current.Resources["NeutralButton"];
        public Style AddFundsButtonStyle
        {
            get => addFundsButtonStyle;
            set => SetProperty(ref addFundsButtonStyle, value);
        }

        private Style renewButtonStyle = (Style)Application.Current.Resources["BlueButton"];
        public Style RenewButtonStyle
        {
            get => renewButtonStyle;
            set => SetProperty(ref renewButtonStyle, value);
        }

        private bool enoughFunds = true;
        public bool EnoughFunds
        {
            get => enoughFunds;
            set => SetProperty(ref enoughFunds, value);
        }

        private bool notEnoughFunds;
        public bool NotEnoughFunds
        {
            get => notEnoughFunds;
            set => SetProperty(ref notEnoughFunds, value);
        }

        private bool allowLeagueCreation;
        public bool AllowLeagueCreation
        {
            get => allowLeagueCreation;
            set => SetProperty(ref allowLeagueCreation, value);
        }

        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand SubmitRenewalRequestCommand { get; }
        public AsyncCommand EmailPrivateLeagueOwnersCommand { get; }
        public AsyncCommand CloseCommand { get; }
        public AsyncCommand AddFundsCommand { get; }
        public AsyncCommand ManagePaymentMethodsCommand { get; }
        public AsyncCommand ShowPrivateLeagueSettingsCommand { get; }

        /// <summary>
        /// Each command wraps one private method. Loading runs through PageAppearingCommand rather
        /// than the constructor, so no web calls happen until the page appears.
        /// </summary>
        public PrivateLeagueRenewalConfirmationPopupViewModel()
        {
            Title = "Private League Renewal Confirmation";

            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Disappearing);
            SubmitRenewalRequestCommand = new AsyncCommand(SubmitRenewalRequest);
            EmailPrivateLeagueOwnersCommand = new AsyncCommand(EmailPrivateLeagueOwners);
            CloseCommand = new AsyncCommand(Close);
            AddFundsCommand = new AsyncCommand(AddFunds);
            ManagePaymentMethodsCommand = new AsyncCommand(ManagePaymentMethods);
            ShowPrivateLeagueSettingsCommand = new AsyncCommand(ShowPrivateLeagueSettings);
        }

        private async Task Appearing()
        {
            await Refresh();
        }

        /// <summary>
        /// Assigns Renewal before touching its price, so later steps read the freshly loaded
        /// object. It runs on appearing and again after either child popup closes.
        /// </summary>
        private async Task Refresh()
        {
            Renewal = await GuillotineWebAPIService.GetPrivateLeagueRenewalUsingPreviousSeasonLeagueID(new RenewPrivateLeagueInputModel(App.sessionID, App.renewalLTUID));

            ShowPreRenewalContent = true;
            ShowPostRenewalContent = false;

            // This is a cash transaction, so how much money does the user have in their account?
            var result = await GuillotineWebAPIService.GetUserAccountBalance(new AddFundsInputModel(App.sessionID));
            // The balance is parsed from the response's Data with Convert.ToDecimal, which throws
            // if the value can't be converted. It is stored both app-wide and locally.
            App.accountBalance = accBalance = System.Convert.ToDecimal(result.Data);

            Renewal.PrivateLeagueRenewalPrice = 0;
            ShowAddFundsButton = false;
            AddFundsButtonStyle = (Style)Application.Current.Resources["NeutralButton"];
            ShowRenewButton = true;
            ShowAdditionalFundsRequiredMessage = false;
            AdditionalFundsRequiredMessage = string.Empty;
        }

        private async Task Disappearing()
        {

        }

        /// <summary>
        /// Clears the app-wide renewal league ID before popping, so that value no longer points at
        /// this league once the popup is gone.
        /// </summary>
        async Task Close()
        {
            App.renewalLTUID = string.Empty;
            await NavigationUtility.PopAsync(animate: true);
        }

        /// <summary>
        /// Hides both action buttons before the call so Renew can't be pressed again while the
        /// request is pending. They are shown again only when the response reports a failed status.
        /// </summary>
        private async Task SubmitRenewalRequest()
        {
            ShowPreRenewalContent = true;
            ShowPostRenewalContent = false;
            ShowRenewButton = false;
            ShowAddFundsButton = false;
            try
            {
                ResponseModel result = await GuillotineWebAPIService.RenewPrivateLeague(new RenewPrivateLeagueInputModel(App.sessionID, App.renewalLTUID));
                if (result.Status)
                {
                    ShowPreRenewalContent = false;
                    ShowPostRenewalContent = true;
                    ShowRenewButton = false;
                    ShowAddFundsButton = false;
                    // Data carries the new league's ID. Convert.ToInt32 throws on a non-numeric
                    // value, and the catch below turns that into a failure alert.
                    NewLeagueID = System.Convert.ToInt32(result.Data);
                }
                else
                {
                    string msg = result.Message;
                    ShowRenewButton = true;
                    // Result code 4 is the insufficient-funds case: it replaces the server message
                    // with fixed text and reveals Add Funds alongside Renew. Any other failure
                    // shows the server's message with Renew only.
                    if (result.ResultCode == 4)
                    {
                        msg = "Your account needs additional funds to renew your league for this season. Press Add Funds and bring your balance to $36.";
                        ShowAddFundsButton = true;
                    }
                    await Application.Current.MainPage.DisplayAlert("Renewal failed", msg, "OK");
                }
            }
            catch (Exception ex)
            {
                // On an exception the buttons stay hidden as set at the top, and the alert shows
                // the exception's message.
                await Application.Current.MainPage.DisplayAlert("Renewal failed", ex.Message, "OK");
            }
        }
        /// <summary>
        /// Sends NewLeagueID rather than the renewal LTUID, so it refers to the league created by
        /// the renewal. Success and failure both show the server's message; only the alert title
        /// differs.
        /// </summary>
        private async Task EmailPrivateLeagueOwners()
        {
            try
            {
                ResponseModel result = await GuillotineWebAPIService.EmailPrivateLeagueOwners(new RenewPrivateLeagueInputModel(App.sessionID, NewLeagueID));
                string msg = result.Message;
                if (result.Status)
                {
                    await Application.Current.MainPage.DisplayAlert("Success", msg, "OK");
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Operation Failed", msg, "OK");
                }
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("Operation Failed", ex.Message, "OK");
            }
        }

        private async Task AddFunds()
        {
            // Shortfall between renewal price and balance, passed on as a two-decimal string. For
            // example, a price of 36 and a balance of 20.5 give "15.50".
            var fundsNeeded = Renewal.PrivateLeagueRenewalPrice - accBalance;

            // First show the popup
            var modalPage = new AddFundsPopup();
            AddFundsPopupViewModel vm = new AddFundsPopupViewModel();
            vm.PrepopulatedDepositAmount = fundsNeeded.ToString("F2");
            modalPage.BindingContext = vm;

            await NavigationUtility.PushAsync(modalPage, true);

            // Waits until the popup reports closing. Only a true result triggers Refresh, which
            // reloads the balance and flags after a deposit attempt.
            bool popupClosed = await modalPage.PopupClosedTask;
            if (popupClosed)
            {
                await Refresh();
            }
        }
        /// <summary>
        /// Follows the same pattern as AddFunds: push the popup, await its close result, and
        /// refresh only when that result is true.
        /// </summary>
        private async Task ManagePaymentMethods()
        {
            // First show the popup
            var modalPage = new ManagePaymentMethodsPopup();
            ManagePaymentMethodsPopupViewModel vm = new ManagePaymentMethodsPopupViewModel();
            modalPage.BindingContext = vm;

            await NavigationUtility.PushAsync(modalPage, true);

            bool popupClosed = await modalPage.PopupClosedTask;
            if (popupClosed)
            {
                await Refresh();
            }
        }

        /// <summary>
        /// Marks the new league as last viewed, then asks for the league to show on launch. The
        /// LTUID passed to the settings page therefore comes from that second call rather than from
        /// NewLeagueID directly, so these two awaits must stay in this order.
        /// </summary>
        private async Task ShowPrivateLeagueSettings()
        {
            // Flag one particular league as the user's last viewed league.  Next launch of the app, the league settings for this league will be shown.
            await GuillotineWebAPIService.SetUsersLastViewedLeague(new SessVarsInputModel(App.sessionID, NewLeagueID));

            // Get the last viewed league's information
            LaunchLeague launchLeague = await GuillotineWebAPIService.GetUsersLeagueToViewOnLaunch(App.sessionID);

            // This popup is popped before the settings page is pushed modally through Shell, so
            // closing settings does not return to the renewal confirmation.
            await NavigationUtility.PopAsync(animate: true);

            var modalPage = new Views.PrivateLeagueSettingsPage();
            PrivateLeagueSettingsViewModel vm = new PrivateLeagueSettingsViewModel();
            vm.LTUID = launchLeague.LTUID;
            modalPage.BindingContext = vm;
            await Shell.Current.Navigation.PushModalAsync(modalPage);
        }
    }
}
