/*
 * Drives a deposit popup: on appearing it checks the device location, asks the web API whether the
 * user is verified, and then loads saved card details, lookup lists and the user's address to
 * prefill the form. The location result sits in a shared field so both the load and the deposit
 * send current coordinates to the server. The amount parsed during validation sits in another
 * field that the deposit step reads afterwards. Adding funds validates, fetches the location
 * again, asks for confirmation above $500, and then sends either the saved card or the typed card
 * and billing details.
 */
using Guillotine.Services;
using Guillotine.Views;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Guillotine.Shared.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Guillotine.ViewModels
{
    public class AddFundsPopupViewModel : ViewModelBase
    {

        /// <summary>
        /// Set by whatever opens the popup; Refresh copies it into DepositAmount on every
        /// appearance, so an amount the user typed is replaced by this value when the page
        /// reappears.
        /// </summary>
        private string prepopulatedDepositAmount;
        public string PrepopulatedDepositAmount
        {
            get => prepopulatedDepositAmount;
            set => SetProperty(ref prepopulatedDepositAmount, value);
        }

        private string accountBalance;
        public string AccountBalance
        {
            get => accountBalance;
            set => SetProperty(ref accountBalance, value);
        }

        private string firstName;
        public string FirstName
        {
            get => firstName;
            set => SetProperty(ref firstName, value);
        }
        
        private string lastName;
        public string LastName
        {
            get => lastName;
            set => SetProperty(ref lastName, value);
        }
        private string address;
        public string Address
        {
            get => address;
            set => SetProperty(ref address, value);
        }

        private string address2;
        public string Address2
        {
            get => address2;
            set => SetProperty(ref address2, value);
        }
        
        private string city;
        public string City
        {
            get => city;
            set => SetProperty(ref city, value);
        }
        private Lookup state;
        public Lookup State
        {
            get => state;
            set => SetProperty(ref state, value);
        }
        private Lookup country;
        public Lookup Country
        {
            get => country;
            set => SetProperty(ref country, value);
        }
        private string zip;
        public string Zip
        {
            get => zip;
            set => SetProperty(ref zip, value);
        }
        private string cardNumber;
        public string CardNumber
        {
            get => cardNumber;
            set => SetProperty(ref cardNumber, value);
        }
        private string cardCVV;
        public string CardCVV
        {
            get => cardCVV;
            set => SetProperty(ref cardCVV, value);
        }
        private Lookup creditCard;
        public Lookup CreditCard
        {
            get => creditCard;
            set => SetProperty(ref creditCard, value);
        }
        private Lookup creditCardExpiryMonth;
        public Lookup CreditCardExpiryMonth
        {
            get => creditCardExpiryMonth;
            set => SetProperty(ref creditCardExpiryMonth, value);
        }
        private Lookup creditCardExpiryYear;
        public Lookup CreditCardExpiryYear
        {
            get => creditCardExpiryYear;
            set => SetProperty(ref creditCardExpiryYear, value);
        }
        private string validationMessage;
        public string ValidationMessage
        {
            get => validationMessage;
            // The setter also raises change notices for ShowValidationMessage and
            // ValidationRowHeight, which are computed from this value and have no setters; without
            // these notices the error row would not show or hide.
            set
            {
                SetProperty(ref validationMessage, value);
                OnPropertyChanged("ShowValidationMessage");
                OnPropertyChanged("ValidationRowHeight");
            }
        }
        private string depositAmount;
        public string DepositAmount
        {
            get => depositAmount;
            set => SetProperty(ref depositAmount, value);
        }

        private string geoblockedMessage;

        public bool ShowValidationMessage { get => !string.IsNullOrEmpty(ValidationMessage); }
        /// <summary>
        /// The row is 40 units tall when there is a message and 0 when the message is null or
        /// empty, which collapses the error area.
        /// </summary>
        public int ValidationRowHeight { get => !string.IsNullOrEmpty(ValidationMessage) ? 40 : 0; }
        /// <summary>
        /// Holds the parsed deposit amount, written by IsValid through TryParse and read by
        /// AddFunds for the $500 confirmation; it is only assigned on the new-card validation path.
        /// </summary>
        private decimal depAmt;
        /// <summary>
        /// Holds the last result of GetGeolocationInfo. Refresh and AddFunds read its coordinates
        /// right after calling it, and it stays null when neither lookup found a fix.
        /// </summary>
        private Location geoLocationInfo;

        /// <summary>
        /// Refresh sets one of these three flags to true: when the location is unavailable, when
        /// the form loads, or when the server returns a non-success status with a message.
        /// </summary>
        private bool showLocationNotAvilableMessageOnly;
        public bool ShowLocationNotAvilableMessageOnly { get => showLocationNotAvilableMessageOnly; set => SetProperty(ref showLocationNotAvilableMessageOnly, value); }

        private bool showAddFundsForm;
        public bool ShowAddFundsForm { get => showAddFundsForm; set => SetProperty(ref showAddFundsForm, value); }

        private bool showGeoblockedMessageOnly;
        public bool ShowGeoblockedMessageOnly { get => showGeoblockedMessageOnly; set => SetProperty(ref showGeoblockedMessageOnly, value); }

        public string GeoblockedMessage { get => geoblockedMessage; set => SetProperty(ref geoblockedMessage, value); }

        private bool agreeToTerms;
        public bool AgreeToTerms { get => agreeToTerms; set => SetProperty(ref agreeToTerms, value); }

        /// <summary>
        /// Set by Refresh from CCInfoFound, so the saved-card rows collapse when the server reports
        /// no stored card.
        /// </summary>
        private int savedCreditCardDetailsRowHeight;
        public int SavedCreditCardDetailsRowHeight { get => savedCreditCardDetailsRowHeight; set => SetProperty(ref savedCreditCardDetailsRowHeight, value); }
        private int savedCreditCardSeparatorRowHeight;
        public int SavedCreditCardSeparatorRowHeight { get => savedCreditCardSeparatorRowHeight; set => SetProperty(ref savedCreditCardSeparatorRowHeight, value); }

        /// <summary>
        /// Refresh sets these two flags to opposite values from CCInfoFound. IsValid checks the
        /// form only in the new-card case, and AddFunds chooses the card source from them.
        /// </summary>
        private bool savedCreditCardSelected;
        public bool SavedCreditCardSelected { get => savedCreditCardSelected; set => SetProperty(ref savedCreditCardSelected, value); }

        private bool newCreditCardSelected;
        public bool NewCreditCardSelected { get => newCreditCardSelected; set => SetProperty(ref newCreditCardSelected, value); }

        /// <summary>
        /// Created once in the constructor and refilled by Refresh. The same instances stay bound,
        /// so Refresh clears them before AddRange to avoid duplicate entries on each appearance.
        /// </summary>
        public ObservableRangeCollection<Lookup> CreditCards { get; set; }
        public ObservableRangeCollection<Lookup> States { get; set; }
        public ObservableRangeCollection<Lookup> Countries { get; set; }
        public ObservableRangeCollection<Lookup> CreditCardExpiryMonths { get; set; }
        public ObservableRangeCollection<Lookup> CreditCardExpiryYears { get; set; }

        /// <summary>
        /// Server response from GetAddFundsViewModel. It holds the status, the balance, the lookup
        /// lists and the saved-card fields that AddFunds sends when the saved card is selected.
        /// </summary>
        private Guillotine.Shared.Models.AddFundsViewModel addFundsVMObject;
        public Guillotine.Shared.Models.AddFundsViewModel AddFundsVMObject
        {
            get => addFundsVMObject;
            set => SetProperty(ref addFundsVMObject, value);
        }

        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand AddFundsCommand { get; }
        public AsyncCommand CloseCommand { get; }
        public AsyncCommand TCHyperlinkCommand { get; }
        public AddFundsPopupViewModel()
        {
            Title = "Add Funds";
            CreditCards = new ObservableRangeCollection<Lookup>();
            States = new ObservableRangeCollection<Lookup>();
            Countries = new ObservableRangeCollection<Lookup>();
            CreditCardExpiryMonths = new ObservableRangeCollection<Lookup>();
            CreditCardExpiryYears = new ObservableRangeCollection<Lookup>();

            PageAppearingCommand = new AsyncCommand(Appearing);
            AddFundsCommand = new AsyncCommand(AddFunds);
            CloseCommand = new AsyncCommand(Close);
            TCHyperlinkCommand = new AsyncCommand(TCHyperlink);
        }

        /// <summary>
        /// Each appearance reruns the full load, so the location, the verification and the lists
        /// are refreshed every time the popup shows.
        /// </summary>
        async Task Appearing()
        {
            await Refresh();
        }

        /// <summary>
        /// Runs its stages in a fixed order: location, then identity verification, then the form
        /// load. A failure at any stage stops before the later web calls, because verification
        /// needs the coordinates and the prefill uses the verification response.
        /// </summary>
        async Task Refresh()
        {
            IsBusy = true;
            bool locationEnabledSuccessfully = await GetGeolocationInfo();
            // GetGeolocationInfo returns true even when neither lookup produced a fix, so a null
            // location is checked separately. When it returns false it has already shown its own
            // alert.
            if (locationEnabledSuccessfully)
            {
                if (geoLocationInfo == null)
                {
                    var msgGeoblocked = "PriroLin are unable to detect your location. You will be unable to make a deposit or register for a league until we are able to detect that you are not currently in a restricted jurisdiction according to PriroLin’s Terms & Conditions.";
                    await Application.Current.MainPage.DisplayAlert($"Location not detected", msgGeoblocked, "OK");
                    ShowLocationNotAvilableMessageOnly = true;
                    IsBusy = false;
                    return;
                }
            }
            else
            {
                ShowLocationNotAvilableMessageOnly = true;
                IsBusy = false;
                return;
            }
            // Sends the session ID, the user ID and the current coordinates. The response carries
            // both the Verified flag and the UserInfo used to prefill the form below.
            var userVerificationResponse = await GuillotineWebAPIService.UserVerification(new UserVerificationInputModel()
            {
                SessionID = App.sessionID,
                SiteUserID = App.siteUserID,
                LocationLatitude = geoLocationInfo.Latitude,
                LocationLongitude = geoLocationInfo.Longitude
            });
 
            if (!userVerificationResponse.Verified)
            {
                // An unverified user is sent to the verification page instead of seeing the form.
                // The popup is then popped and the rest of the load is skipped.
                await NavigationUtility.GoToAsync("UserIDVerificationPage");
                await NavigationUtility.PopAsync(true);
                IsBusy = false;
                return;
            }

            // Resets the form before reloading: the typed card number and any old error are
            // cleared, and the lookup lists are emptied because AddRange below appends to them.
            DepositAmount = PrepopulatedDepositAmount;
            CardNumber = string.Empty;
            ValidationMessage = string.Empty;
            CreditCards.Clear();
            States.Clear();
            Countries.Clear();
            CreditCardExpiryMonths.Clear();
            CreditCardExpiryYears.Clear();
            var addFundsVM = await GuillotineWebAPIService.GetAddFundsViewModel(new AddFundsInputModel()
            {
                SessionID = App.sessionID
            });
 
            AddFundsVMObject = addFundsVM;
            // A false Status means the server declined to show the form, and its Message is
            // displayed as the geoblocked text in place of the form.
            if (AddFundsVMObject.Status)
            {
                SavedCreditCardDetailsRowHeight = AddFundsVMObject.CCInfoFound ? 40 : 0; //40: normal spacing    0: hide
                SavedCreditCardSeparatorRowHeight = AddFundsVMObject.CCInfoFound ? 1 : 0; //1: normal spacing    0: hide
                SavedCreditCardSelected = AddFundsVMObject.CCInfoFound;
                NewCreditCardSelected = !AddFundsVMObject.CCInfoFound;

                // Stores the raw balance in the app-wide field and a currency string for display.
                // "C2" gives two decimals, so 12.5 shows as $12.50 under a US culture.
                App.accountBalance = addFundsVMObject.UserAccountBalance;
                AccountBalance = AddFundsVMObject.UserAccountBalance.ToString("C2");
                CreditCards.AddRange(AddFundsVMObject.CreditCards);
                States.AddRange(AddFundsVMObject.States);
                Countries.AddRange(AddFundsVMObject.Countries);
                CreditCardExpiryMonths.AddRange(AddFundsVMObject.CreditCardExpiryMonths);

                FirstName = userVerificationResponse.UserInfo.FirstName;
                LastName = userVerificationResponse.UserInfo.LastName;
                Address = userVerificationResponse.UserInfo.AddressLine1;
                Address2 = userVerificationResponse.UserInfo.AddressLine2;
                City = userVerificationResponse.UserInfo.City;
                Zip = userVerificationResponse.UserInfo.PostalCode;
                // Matches the user's state and country codes against ShortName. A missing state
                // leaves State unchanged, while a missing country falls back to the first country,
                // which requires the server list to be non-empty.
                var prepopulatedState = States.Where(l => l.ShortName == userVerificationResponse.UserInfo.StateCode).FirstOrDefault();
                var prepopulatedCountry = Countries.Where(l => l.ShortName == userVerificationResponse.UserInfo.CountryCode).FirstOrDefault();
                if (prepopulatedState != null)
                    State = prepopulatedState;

                Country = prepopulatedCountry == null ? AddFundsVMObject.Countries[0] : prepopulatedCountry;
                List<Lookup> tempCCLookup = new List<Lookup>();
                // Builds 21 expiry years starting at the current year, each paired with its
                // two-digit form. For a current year of 2030 the list runs from 2030 to 2050, and
                // the first entry pairs "30" with "2030".
                var startyear = DateTime.Now.Year;
                for (int i = 0; i <= 20; i++)
                {
                    tempCCLookup.Add(new Lookup((startyear + i).ToString().Substring(2, 2), (startyear + i).ToString()));
                }
                CreditCardExpiryYears.AddRange(tempCCLookup);
                ShowAddFundsForm = true;
            }
            else
            {
                GeoblockedMessage = addFundsVM.Message;
                ShowGeoblockedMessageOnly = true;
            }


            IsBusy = false;
        }
        async Task Close()
        {
            await NavigationUtility.PopAsync(true);
        }

        /// <summary>
        /// Validation runs before IsBusy is raised, so a rejected form returns with no busy state
        /// to undo. The location is fetched again so the deposit carries coordinates from the
        /// moment of payment.
        /// </summary>
        async Task AddFunds()
        {
            if (IsValid() == false)
            {
                return;
            }

            IsBusy = true;

            bool locationEnabledSuccessfully = await GetGeolocationInfo();
            if (locationEnabledSuccessfully)
            {
                if (geoLocationInfo == null)
                {
                    var msgGeoblocked = "PriroLin.com are unable to detect your location. You will be unable to make a deposit or register for a league until we are able to detect that you are not currently in a restricted jurisdiction according to PriroLin.com’s Terms & Conditions.";
                    await Application.Current.MainPage.DisplayAlert($"Location not detected", msgGeoblocked, "OK");
                    IsBusy = false;
                    return;
                }
            }
            else
            {
                IsBusy = false;
                return;
            }


            // depAmt comes from IsValid. A deposit of 750 asks for confirmation here, while
            // exactly 500 goes straight through because the check is strictly greater-than.
            if (depAmt > 500)
            {
                var msg = "The amount to deposit is greater than $500, please confirm if this is correct.";
                var confirm = await Application.Current.MainPage.DisplayAlert("Add Funds", msg, "Yes", "Cancel");
                if (!confirm)
                {
                    IsBusy = false;
                    return;
                }
            }

            var addFundsInputModel = new AddFundsInputModel();
            addFundsInputModel.SessionID = App.sessionID;
            addFundsInputModel.DepositAmount = depositAmount;
            addFundsInputModel.Latitude = geoLocationInfo.Latitude;
            addFundsInputModel.Longitude = geoLocationInfo.Longitude;
            // The saved-card branch sends the server's stored card fields and widens the two-digit
            // expiry year, so "27" becomes "2027". The new-card branch sends the typed billing and
            // card fields instead.
            if (SavedCreditCardSelected)
            {
                addFundsInputModel.CCType = AddFundsVMObject.CardType;
                addFundsInputModel.CCNumber = AddFundsVMObject.CardNumber;
                addFundsInputModel.CCExpiryMonth = AddFundsVMObject.CardExpiryMonth;
                addFundsInputModel.CCExpiryYear = "20" + AddFundsVMObject.CardExpiryYear;
            }
            else if(NewCreditCardSelected)
            {
                // state, country, the card type and both expiry lookups are dereferenced here; on
                // this branch IsValid has already checked each of them for null.
                addFundsInputModel.BillingAddress = address;
                addFundsInputModel.BillingCity = city;
                addFundsInputModel.BillingStateProv = state.ShortName;
                addFundsInputModel.BillingCountry = country.ShortName;
                addFundsInputModel.BillingZIP = zip;
                addFundsInputModel.CCExpiryMonth = creditCardExpiryMonth.ShortName;
                addFundsInputModel.CCExpiryYear = creditCardExpiryYear.ShortName;
                addFundsInputModel.CCNameOnCard = firstName + " " + lastName;
                // Dashes typed in the card number are stripped, so "1234-5678" is sent as
                // "12345678". The name on the card is the first and last name joined by a space.
                addFundsInputModel.CCNumber = cardNumber.Replace("-", "");
                addFundsInputModel.CCType = creditCard.ShortName;
                addFundsInputModel.CCCVV = CardCVV;
            }
            // Clears any earlier error before the call, so only this attempt's server message can
            // appear.
            ValidationMessage = string.Empty;
            ResponseModel addFundsResponse = await GuillotineWebAPIService.AddFunds(addFundsInputModel);

            if (addFundsResponse.Status)
            {
                // IsBusy is cleared before the success alert so the busy indicator is hidden while
                // the user reads it. The popup closes after the alert is dismissed, and the new
                // balance uses the culture's default currency format.
                IsBusy = false;
                var newBalance = string.Format("{0:C}", addFundsResponse.Data);
                var msg = "Success! Thanks for adding funds. Your new account balance is " + newBalance + ".";
                await Application.Current.MainPage.DisplayAlert("Funds Added", msg, "OK");
                await NavigationUtility.PopAsync(true);
            }
            else
            {
                // On failure the server's message goes into the validation row and the popup stays
                // open for another attempt.
                ValidationMessage = addFundsResponse.Message;
            }
            IsBusy = false;
        }

        /// <summary>
        /// Checks the form only when a new card is selected; with the saved card it returns true.
        /// Checks stop at the first failure, so only the earliest problem in this order is shown.
        /// The amount must parse and lie between 1 and 10000 inclusive: "0.5" fails the minimum,
        /// "abc" fails the number check, and "10000" passes.
        /// </summary>
        bool IsValid()
        {
            bool result = true;
            if(SavedCreditCardSelected == false && NewCreditCardSelected)
            {
                if(string.IsNullOrWhiteSpace(depositAmount))
                {
                    ValidationMessage = "Please enter a Deposit Amount.";
                    return false;
                }
                // TryParse writes straight into the depAmt field that AddFunds reads for the
                // over-$500 confirmation.
                if (!decimal.TryParse(depositAmount, out depAmt))
                {
                    ValidationMessage = "Please enter a number for the Deposit Amount.";
                    return false;
                }
                if (depAmt < 1)
                {
                    ValidationMessage = "Please enter at least $1.";
                    return false;
                }
                if (depAmt > 10000)
                {
                    ValidationMessage = "The maximum deposit amount in one transaction is $10,000";
                    return false;
                }
                if (string.IsNullOrWhiteSpace(firstName))
                {
                    ValidationMessage = "First Name is required.";
                    return false;
                }
                if (string.IsNullOrWhiteSpace(lastName))
                {
                    ValidationMessage = "Last Name is required.";
                    return false;
                }
                if (string.IsNullOrWhiteSpace(address))
                {
                    ValidationMessage = "Address is required.";
                    return false;
                }
                if (string.IsNullOrWhiteSpace(city))
                {
                    ValidationMessage = "City is required.";
                    return false;
                }
                if (string.IsNullOrWhiteSpace(cardNumber))
                {
                    ValidationMessage = "Card number is required.";
                    return false;
                }
                if (string.IsNullOrWhiteSpace(cardCVV))
                {
                    ValidationMessage = "CVV is required.";
                    return false;
                }
                if (string.IsNullOrWhiteSpace(zip))
                {
                    ValidationMessage = "Zip is required.";
                    return false;
                }
                if (state == null)
                {
                    ValidationMessage = "State is required.";
                    return false;
                }
                if (country == null)
                {
                    ValidationMessage = "Country is required.";
                    return false;
                }
                if (creditCard == null)
                {
                    ValidationMessage = "Credit card type is required.";
                    return false;
                }
                if (creditCardExpiryMonth == null)
                {
                    ValidationMessage = "Credit card expiration month is required.";
                    return false;
                }
                if (creditCardExpiryYear == null)
                {
                    ValidationMessage = "Credit card expiration year is required.";
                    return false;
                }
                if(AgreeToTerms == false)
                {
                    ValidationMessage = "You must check that you agree to the terms of the deposit.";
                    return false;
                }
            }
            return result;
        }

        /// <summary>
        /// Tries the cached last known fix first and asks for a fresh one, at best accuracy with a
        /// 30-second limit, only when there is none. It returns true whenever no exception is
        /// thrown, even if the fix is still null; any exception shows an alert and returns false.
        /// </summary>
        async Task<bool> GetGeolocationInfo()
        {
            try
            {
                geoLocationInfo = await Geolocation.GetLastKnownLocationAsync();
                if (geoLocationInfo == null)
                {
                    geoLocationInfo = await Geolocation.GetLocationAsync(new GeolocationRequest()
                    {
                        DesiredAccuracy = GeolocationAccuracy.Best,
                        Timeout = TimeSpan.FromSeconds(30)
                    });
                }
                //location is enabled succesfully
                return true;
            }
            catch (Exception e)
            {
                var msg = "PriroLin.com are unable to detect your location. Contact admin with the following error: " + e.Message;
                // An exception message containing "Denied" gets the general text about restricted
                // jurisdictions; any other error puts its own message text in the alert.
                if (e.Message.IndexOf("Denied") > -1)
                {
                    msg = "PriroLin.com are unable to detect your location. You will be unable to make a deposit or register for a league until we are able to detect that you are not currently in a restricted jurisdiction according to PriroLin.com’s Terms & Conditions.";
                }
                await Application.Current.MainPage.DisplayAlert($"Location not detected", msg, "OK");
            }
            return false;
        }

        /// <summary>
        /// Pushes a browser popup for the terms page and awaits PopupClosedTask, so the command
        /// stays running until the popup is closed.
        /// </summary>
        async Task TCHyperlink()
        {
            var url = "https://contest-portal.example/public/terms-conditions?device=browser";

            var modalPage = new BrowserWrapperPopup("Terms and Conditions", url);
            await NavigationUtility.PushAsync(modalPage, true);
            await modalPage.PopupClosedTask;
        }
    }
}
