/*
 * View model for joining a public league with a paid or free entry. Shell hands in the league ID
 * and two flags through query parameters. Appearing loads the league's join details from the web
 * API into JoinLeagueVM and decides which price, insurance and payment sections show. Promo codes
 * are validated against the server and written into JoinLeagueVM, and the add-funds popup
 * refreshes the balance when it closes. ConfirmPayment checks the team name; for a non-zero fee it
 * also needs a device location and a verified user. It then posts the join with the total fee and
 * navigates to the contest lobby or the draft room. geoLocationInfo is the state shared between
 * GetGeolocationInfo and ConfirmPayment.
 */
using MvvmHelpers;
using MvvmHelpers.Commands;
using Guillotine.Shared.Models;
using System;
using Guillotine.Services;
using System.Threading.Tasks;
using System.Linq;
using System.Threading;
using Xamarin.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http.Headers;
using Xamarin.Essentials;
using Syncfusion.SfListView.XForms;
using Rg.Plugins.Popup.Services;
using Guillotine.Views;
using Plugin.FirebasePushNotification;

namespace Guillotine.ViewModels
{
    /// <summary>
    /// Each query key matches its property name, so a route such as
    /// JoinLeaguePage?LeagueID=5&amp;ZeroEntryFeeLeague=true sets these properties from the URL.
    /// </summary>
    [QueryProperty(nameof(LeagueID), nameof(LeagueID))]
    [QueryProperty(nameof(SuperChopContestLeague), nameof(SuperChopContestLeague))]
    [QueryProperty(nameof(ZeroEntryFeeLeague), nameof(ZeroEntryFeeLeague))]
    public class JoinLeagueViewModel : ViewModelBase
    {
        /// <summary>
        /// Stays 0 and false unless the navigating route supplies them. Appearing builds its
        /// request from these values.
        /// </summary>
        public int LeagueID { get; set; } = 0;
        public bool SuperChopContestLeague { get; set; } = false;
        public bool ZeroEntryFeeLeague { get; set; } = false;

        /// <summary>
        /// Holds the server's join details. The promo, insurance, balance and payment code all
        /// write into this object, and it is null until Appearing succeeds.
        /// </summary>
        private GuillotineMobile_JoinLeagueVM joinLeagueVM;
        public GuillotineMobile_JoinLeagueVM JoinLeagueVM
        {
            get { return joinLeagueVM; }
            set { this.SetProperty(ref joinLeagueVM, value); }
        }

        private string teamName;
        public string TeamName
        {
            get { return teamName; }
            set { this.SetProperty(ref teamName, value); }
        }

        private string validationMessage;
        public string ValidationMessage
        {
            get { return validationMessage; }
            set { this.SetProperty(ref validationMessage, value); }
        }

        private bool insurancePurchased = false;
        public bool InsurancePurchased
        {
            get { return insurancePurchased; }
            // The setter writes through to JoinLeagueVM, so it must not run before Appearing has
            // loaded that object, or the assignment throws.
            set { this.SetProperty(ref insurancePurchased, value);
                JoinLeagueVM.InsurancePurchased = value;
            }
        }

        /// <summary>
        /// GetGeolocationInfo fills this and ConfirmPayment reads it for the verification call and
        /// the payment coordinates. It can remain null even after a lookup that did not fail.
        /// </summary>
        private Xamarin.Essentials.Location geoLocationInfo = null; //will be looked up when needed

        private bool showContestDetails;
        public bool ShowContestDetails
        {
            get { return showContestDetails; }
            set { this.SetProperty(ref showContestDetails, value); }
        }
        /// <summary>
        /// The inverse of showContestDetails. SetProperty only raises notification for
        /// ShowContestDetails.
        /// </summary>
        public bool HideContestDetails
        {
            get { return !showContestDetails; }
        }

        private bool showInsuranceOption;
        public bool ShowInsuranceOption
        {
            get { return showInsuranceOption; }
            set { this.SetProperty(ref showInsuranceOption, value);}
        }

        /// <summary>
        /// Appearing sets the row to 40 and its separator to 1 when insurance is offered, or both
        /// to 0 so the row collapses.
        /// </summary>
        private int insuranceRowHeight;
        public int InsuranceRowHeight
        {
            get { return insuranceRowHeight; }
            set { this.SetProperty(ref insuranceRowHeight, value); }
        }

        private int insuranceRowSeparatorHeight;
        public int InsuranceRowSeparatorHeight
        {
            get { return insuranceRowSeparatorHeight; }
            set { this.SetProperty(ref insuranceRowSeparatorHeight, value); }
        }

        private bool showPaymentDetailsSection;
        public bool ShowPaymentDetailsSection
        {
            get { return showPaymentDetailsSection; }
            set { this.SetProperty(ref showPaymentDetailsSection, value); }
        }

        private bool showZeroEntryFeeLeagueSection;
        public bool ShowZeroEntryFeeLeagueSection
        {
            get { return showZeroEntryFeeLeagueSection; }
            set { this.SetProperty(ref showZeroEntryFeeLeagueSection, value); }
        }

        public AsyncCommand PageAppearingCommand { get; }

        public AsyncCommand AddFundsCommand { get; }

        public AsyncCommand ConfirmPaymentCommand { get; }

        public AsyncCommand ApplyRemovePromoCodeCommand { get; }

        public AsyncCommand AboutRegulatoryFeeCommand { get; }

        public AsyncCommand AboutInsuranceFeeCommand { get; }

        public AsyncCommand CloseCommand { get; }

        public JoinLeagueViewModel()
        {
            Title = "Join League";
            PageAppearingCommand = new AsyncCommand(Appearing);
            AddFundsCommand = new AsyncCommand(AddFunds);
            ConfirmPaymentCommand = new AsyncCommand(ConfirmPayment);
            ApplyRemovePromoCodeCommand = new AsyncCommand(ApplyRemovePromoCode);
            AboutRegulatoryFeeCommand = new AsyncCommand(AboutRegulatoryFee);
            AboutInsuranceFeeCommand = new AsyncCommand(AboutInsuranceFee);
            CloseCommand = new AsyncCommand(Close);
        }


        async Task Appearing()
        {
            IsBusy = true;

            ValidationMessage = string.Empty;

            var jlrRequest = new JoinLeagueRequestInputModel
            {
                SessionID = App.sessionID, 
                LeagueID = LeagueID, 
                SuperChopContestLeague = SuperChopContestLeague
            };

            // Derived from the query flag before the request, so the payment and zero-fee sections
            // are chosen even if the request then fails.
            ShowPaymentDetailsSection = !ZeroEntryFeeLeague;
            ShowZeroEntryFeeLeagueSection = ZeroEntryFeeLeague;

            var response = await GuillotineWebAPIService.GetJoinLeagueRequestVM(jlrRequest);

            if (response.Status)
            {
                // The API returns Data as an untyped object, which Json.NET has parsed into a
                // JObject. It is cast and then deserialized into the typed view model.
                JObject dataObject = (JObject)response.Data;

                JoinLeagueVM = dataObject.ToObject<GuillotineMobile_JoinLeagueVM>();
                // The freshly loaded object replaces the previous one, so the user's current
                // insurance choice is copied into it.
                JoinLeagueVM.InsurancePurchased = InsurancePurchased;

                // Insurance is offered only when the fee is above zero and the server marks the
                // option visible. An InsuranceFee of 0 hides the row even if it is visible.
                if (JoinLeagueVM.InsuranceFee > 0m && JoinLeagueVM.InsuranceOptionVisible)
                {
                    ShowInsuranceOption = true;
                    InsuranceRowHeight = 40;
                    InsuranceRowSeparatorHeight = 1;
                }
                else
                {
                    ShowInsuranceOption = false;
                    InsuranceRowHeight = 0;
                    InsuranceRowSeparatorHeight = 0;
                }

            }
            else
            {
                ValidationMessage = response.Message;
            }

            // Details show only on a successful load. On failure the page shows just
            // ValidationMessage.
            ShowContestDetails = response.Status;

            IsBusy = false;

        }

        async Task AddFunds()
        {
            var modalPage = new AddFundsPopup();

            var addFundsPopupVM = new AddFundsPopupViewModel();

            // Pre-fills the deposit with the purchase total to two decimals, e.g. 25.5m becomes
            // "25.50". It reads the backing field, which Appearing must already have loaded.
            addFundsPopupVM.PrepopulatedDepositAmount = this.joinLeagueVM.PurchaseTotalFee.ToString("F2");

            modalPage.BindingContext = addFundsPopupVM;

            await NavigationUtility.PushAsync(modalPage, true);

            // Waits for the popup to close and refreshes the balance only when the popup reports
            // true.
            if (await modalPage.PopupClosedTask)
            {
                //update account balance
                await RefreshAccountBalance();
            }
        }



        /// <summary>
        /// Two paths are possible. A fee of zero skips both location and identity checks. Any other
        /// fee needs a located device and a verified user before allowJoin becomes true.
        /// </summary>
        async Task ConfirmPayment()
        {

            if (IsValid() == false)
            {
                return;
            }

            IsBusy = true;

            bool allowJoin = false;

            if (JoinLeagueVM.LeagueEntryFee == 0m)
            {
                //don't need to check the user ID or location since fee is $0
                allowJoin = true;
            }
            else
            {
                //user needs to verify they're not in a restricted jurisdiction

                //check location
                if( await GetGeolocationInfo() == false)
                {
                    IsBusy = false;
                    return;
                }

                // Covers the case where neither the cached nor the fresh lookup threw but no
                // position came back.
                if (geoLocationInfo == null)
                {
                    //false geolocation info indicates the location setting isn't enabled and couldn't get geolocation info
                    string message = "ContestHub.example are unable to detect your location. You will be unable to make a deposit or register for a league until we are able to detect that you are not currently in a restricted jurisdiction according to ContestHub.example’s Terms & Conditions.";
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Location not detected", message, "OK");
                    IsBusy = false;
                    return;
                }

                //check user ID
                var userVerificationResponse = await GuillotineWebAPIService.UserVerification(new UserVerificationInputModel
                {
                    SessionID = App.sessionID,
                    SiteUserID = App.siteUserID,
                    LocationLatitude = geoLocationInfo.Latitude,
                    LocationLongitude = geoLocationInfo.Longitude
                });

                if (userVerificationResponse.Verified)
                {
                    allowJoin = true;
                }
                else
                {
                    // An unverified user is sent to the verification page. allowJoin stays false,
                    // so no join is posted.
                    await NavigationUtility.GoToAsync($"UserIDVerificationPage");
                }
            }

            if (allowJoin)
            {
                // The total sent is JoinLeagueVM.PurchaseTotalFee as the server computed it. A
                // null promo code is sent as an empty string.
                var jlpInputModel = new JoinLeaguePaymentInputModel(
                                        App.sessionID, 
                                        LeagueID, 
                                        SuperChopContestLeague, 
                                        TeamName, 
                                        InsurancePurchased, 
                                        JoinLeagueVM.PurchaseTotalFee, 
                                        JoinLeagueVM.PromoCode ?? string.Empty);

                //include location info so won't get a response error saying it's missing
                if (JoinLeagueVM.LeagueEntryFee > 0m)
                {
                    jlpInputModel.Longitude = geoLocationInfo.Longitude;
                    jlpInputModel.Latitude = geoLocationInfo.Latitude;

                }

                var jlpResponse = await GuillotineWebAPIService.JoinLeague(jlpInputModel);

                if (jlpResponse.Status)
                {
                    // A SuperChop contest returns to the lobby. Any other league reads the
                    // response Data as the new LTUID and opens the draft room for it.
                    if (SuperChopContestLeague)
                    {
                        //navigate to contest lobby

                        await NavigationUtility.GoToAsync($"ContestLobbyPage");

                        IsBusy = false;

                    }
                    else
                    {
                        //navigate to draft page
                        string ltuid = jlpResponse.Data.ToString();

                        await NavigationUtility.GoToAsync($"DraftRoomPage?LTUID={ltuid}");

                        IsBusy = false;
                    }

                    
                }
                else
                {
                    // The server's message replaces any team name error. The page stays open so
                    // the user can retry.
                    ValidationMessage = jlpResponse.Message;
                }
            }

            // Every path that reaches the end clears the busy flag, including a failed join and an
            // unverified user.
            IsBusy = false;
        }

        /// <summary>
        /// The same command both applies and removes a code. When a code is already applied it
        /// clears the code, description and discount without a server call.
        /// </summary>
        async Task ApplyRemovePromoCode()
        {

            ValidationMessage = string.Empty;

            if (JoinLeagueVM.ManualPromoCodeApplied == true)
            {
                JoinLeagueVM.PromoCode = string.Empty;
                JoinLeagueVM.ManualPromoCodeDescription = string.Empty;
                JoinLeagueVM.AmountToReduceLeaguePriceWithPromoCodeApplied = 0;
                JoinLeagueVM.ManualPromoCodeApplied = false;
                return;
            }

            string userInput = JoinLeagueVM.PromoCode;

            // An empty entry shows a long toast through the platform IMessage service and stops
            // before IsBusy is set.
            if (string.IsNullOrEmpty(userInput))
            {
                var toast = DependencyService.Get<IMessage>();
                toast.LongAlert("Enter promo code");
                return;
            }

            IsBusy = true;

            var response = await GuillotineWebAPIService.ValidatePromoCode(new PromoCodeValidationInputModel(App.sessionID, LeagueID, userInput, SuperChopContestLeague));

            // On success the code and discount come from the server's response, not from what the
            // user typed.
            if (response.IsValid == true)
            {
                JoinLeagueVM.PromoCode = response.PromoCode;
                JoinLeagueVM.ManualPromoCodeDescription = response.PromoCodeDescription;
                JoinLeagueVM.AmountToReduceLeaguePriceWithPromoCodeApplied = response.AmountToReduceLeaguePriceWithPromoCodeApplied;
                JoinLeagueVM.ManualPromoCodeApplied = true;
            }
            else
            {
                // An invalid code clears all promo fields, so no earlier discount stays applied,
                // and the server's reason is shown.
                JoinLeagueVM.PromoCode = string.Empty;
                JoinLeagueVM.ManualPromoCodeDescription = string.Empty;
                JoinLeagueVM.AmountToReduceLeaguePriceWithPromoCodeApplied = 0;
                JoinLeagueVM.ManualPromoCodeApplied = false;

                ValidationMessage = response.InvalidReason; 
            }


            IsBusy = false;
        }

        /// <summary>
        /// The two About commands only show fixed explanatory alerts and change no state.
        /// </summary>
        async Task AboutRegulatoryFee()
        {
            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Why this fee?", "We don't like it either, but the reality of running a fantasy football contest in today's regulatory climate means that we're forced to pay a wide variety of fees every time you play. These include costs for location verification, user identification, state taxes, processing fees, filing fees, registration fees, auditing, and more. Thanks for understanding.", "OK");
        }

        async Task AboutInsuranceFee()
        {
            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Insurance", "You can purchase insurance against a Week 1 elimination from your guillotine league. Here's how it works: With insurance, if you are eliminated in Week 1, you will be able to join a league at the same price point any time in the future at no cost. We offer new leagues during the season, so you can immediately join a new league. This is a one time offer. Right now is the only time you can purchase insurance.", "OK");
        }

        async Task Close()
        {
            // ".." goes back one level in the Shell navigation stack.
            await NavigationUtility.GoToAsync("..");
        }

        /// <summary>
        /// Unlike the private-league version, this check does not clear ValidationMessage first, so
        /// an earlier message remains when the name is valid.
        /// </summary>
        private bool IsValid()
        {
            bool result = true;

            if (string.IsNullOrWhiteSpace(teamName))
            {
                ValidationMessage = "Please enter a Team Name.";
                return false;
            }
            return result;
        }

        /// <summary>
        /// Writes the new balance to both App.accountBalance and JoinLeagueVM, and does nothing
        /// when Status is false.
        /// </summary>
        async Task RefreshAccountBalance()
        {
            var accountBalanceRequest = new AddFundsInputModel { SessionID = App.sessionID };
            var accountBalanceResponse = await GuillotineWebAPIService.GetAddFundsViewModel(accountBalanceRequest);

            if (accountBalanceResponse.Status == true)
            {
                App.accountBalance = accountBalanceResponse.UserAccountBalance;
                JoinLeagueVM.UserAvailableBalance = App.accountBalance;
            }
        }

        /// <summary>
        /// Tries the cached last known location first. If that is null it asks for a fresh fix at
        /// medium accuracy with a 30 second timeout. It returns true even when both give null, so
        /// callers must still check geoLocationInfo.
        /// </summary>
        private async Task<bool> GetGeolocationInfo()
        {
            try
            {
                var location = await Geolocation.GetLastKnownLocationAsync();
                geoLocationInfo = location;

                if (geoLocationInfo == null)
                {
                    GeolocationRequest request = new GeolocationRequest
                    {
                        DesiredAccuracy = GeolocationAccuracy.Medium,
                        Timeout = TimeSpan.FromSeconds(30)
                    };

                    var location2 = await Geolocation.GetLocationAsync(request);
                    geoLocationInfo = location2;
                }

                return true;

            }
            catch (Exception exc)
            {
                string message = "ContestHub.example are unable to detect your location. Contact admin with the following error: " + exc.Message;

                // A message containing "Denied", which typically comes from missing location
                // permission, gets the jurisdiction explanation instead of the raw error text.
                if (exc.Message.IndexOf("Denied") > -1)
                {
                    message = "ContestHub.example are unable to detect your location. You will be unable to make a deposit or register for a league until we are able to detect that you are not currently in a restricted jurisdiction according to ContestHub.example’s Terms & Conditions.";
                }

                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Location not detected", message, "OK");

                // Returns false only after the alert has been shown, so callers just stop.
                return false;
            }
        }

    }
}
