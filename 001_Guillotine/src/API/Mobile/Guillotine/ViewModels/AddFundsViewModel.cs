/*
 * Drives the add-funds page. When the page appears, it gets the device location and asks the web
 * API for the balance and form lookup lists for that location. It then shows the form, a
 * geoblocked message, or a location-unavailable message. On submit it validates the fields, which
 * also parses the amount into depAmt, then takes a fresh location and asks the user to confirm
 * amounts over 500. It then builds an input model from the bound fields and posts it.
 * geoLocationInfo is written by GetGeolocationInfo and read by Refresh and AddFunds, so a location
 * lookup must come before either reads coordinates.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Guillotine.Services;
using Guillotine.Shared;
using Guillotine.Shared.Models;
using MvvmHelpers.Commands;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Guillotine.ViewModels
{
    /// <summary>
    /// Maps a navigation query parameter of the same name onto PrepopulatedDepositAmount; Refresh
    /// copies it into DepositAmount each time the page appears.
    /// </summary>
    [QueryProperty(nameof(PrepopulatedDepositAmount), nameof(PrepopulatedDepositAmount))]
    public class AddFundsViewModel : ViewModelBase
    {
        /// <summary>
        /// Plain auto-property with no change notification; it only reaches the view through
        /// DepositAmount in Refresh.
        /// </summary>
        public string PrepopulatedDepositAmount { get; set; }

        public AsyncCommand CloseCommand { get; }
        /// <summary>
        /// Each time Refresh succeeds, it clears these picker sources and refills them from the API
        /// response, except expiry years, which are built locally.
        /// </summary>
        public MvvmHelpers.ObservableRangeCollection<Lookup> CreditCards { get; set; }
        public MvvmHelpers.ObservableRangeCollection<Lookup> States { get; set; }
        public MvvmHelpers.ObservableRangeCollection<Lookup> Countries { get; set; }
        public MvvmHelpers.ObservableRangeCollection<Lookup> CreditCardExpiryMonths { get; set; }
        public MvvmHelpers.ObservableRangeCollection<Lookup> CreditCardExpiryYears { get; set; }

        string accountBalance;
        public string AccountBalance
        {
            get { return accountBalance; }
            set { SetProperty(ref accountBalance, value); }
        }

        string depositAmount;
        public string DepositAmount
        {
            get { return depositAmount; }
            set { SetProperty(ref depositAmount, value); }
        }

        string firstName;
        public string FirstName
        {
            get { return firstName; }
            set { SetProperty(ref firstName, value); }
        }

        string lastName;
        public string LastName
        {
            get { return lastName; }
            set { SetProperty(ref lastName, value); }
        }

        string address;
        public string Address
        {
            get { return address; }
            set { SetProperty(ref address, value); }
        }
        string address2;
        public string Address2
        {
            get { return address2; }
            set { SetProperty(ref address2, value); }
        }
        string city;
        public string City
        {
            get { return city; }
            set { SetProperty(ref city, value); }
        }

        Lookup state;
        public Lookup State
        {
            get { return state; }
            set { SetProperty(ref state, value); }
        }

        Lookup country;
        public Lookup Country
        {
            get { return country; }
            set { SetProperty(ref country, value); }
        }

        string zip;
        public string Zip
        {
            get { return zip; }
            set { SetProperty(ref zip, value); }
        }

        string cardNumber;
        public string CardNumber
        {
            get { return cardNumber; }
            set { SetProperty(ref cardNumber, value); }
        }

        Lookup creditCard;
        public Lookup CreditCard
        {
            get { return creditCard; }
            set { SetProperty(ref creditCard, value); }
        }

        Lookup creditCardExpiryMonth;
        public Lookup CreditCardExpiryMonth
        {
            get { return creditCardExpiryMonth; }
            set { SetProperty(ref creditCardExpiryMonth, value); }
        }

        Lookup creditCardExpiryYear;
        public Lookup CreditCardExpiryYear
        {
            get { return creditCardExpiryYear; }
            set { SetProperty(ref creditCardExpiryYear, value); }
        }

        string validationMessage;
        public string ValidationMessage
        {
            get { return validationMessage; }
            set
            {
                // Also raises change events for the two derived properties below, so the view
                // re-reads the error row's visibility and height whenever the message changes.
                SetProperty(ref validationMessage, value);
                OnPropertyChanged("ShowValidationMessage");
                OnPropertyChanged("ValidationRowHeight");
            }
        }
         
        /// <summary>
        /// Navigates up one Shell route level with "..", the same target Close uses.
        /// </summary>
        async Task Back()
        {
            await NavigationUtility.GoToAsync("..");
        }

        public bool ShowValidationMessage
        {
            get { return !string.IsNullOrEmpty(ValidationMessage); }
        }

        public int ValidationRowHeight
        {
            get
            {
                // A row height of 40 when there is a message and 0 when it is empty or null, so
                // the error row collapses when there is nothing to show.
                if(!string.IsNullOrEmpty(ValidationMessage))
                {
                    return 40;
                }
                return 0;
            }
        }

        /// <summary>
        /// Refresh sets these Show flags only to true; nothing in this class sets them back to
        /// false.
        /// </summary>
        bool showLocationNotAvilableMessageOnly;
        public bool ShowLocationNotAvilableMessageOnly
        {
            get { return showLocationNotAvilableMessageOnly; }
            set { SetProperty(ref showLocationNotAvilableMessageOnly, value); }
        }

        bool showAddFundsForm;
        public bool ShowAddFundsForm
        {
            get { return showAddFundsForm; }
            set { SetProperty(ref showAddFundsForm, value); }
        }

        bool showGeoblockedMessageOnly;
        public bool ShowGeoblockedMessageOnly
        {
            get { return showGeoblockedMessageOnly; }
            set { SetProperty(ref showGeoblockedMessageOnly, value); }
        }

        /// <summary>
        /// Holds the API's message when the server answers Status false, shown instead of the form.
        /// </summary>
        string geoblockedMessage;
        public string GeoblockedMessage
        {
            get { return geoblockedMessage; }
            set { SetProperty(ref geoblockedMessage, value); }
        }

        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand AddFundsCommand { get; }

        /// <summary>
        /// The collections are created here before any binding, so Refresh can Clear and AddRange
        /// on them without null checks.
        /// </summary>
        public AddFundsViewModel()
        {
            Title = "Add Funds";

            CreditCards = new MvvmHelpers.ObservableRangeCollection<Lookup>();
            States = new MvvmHelpers.ObservableRangeCollection<Lookup>();
            Countries = new MvvmHelpers.ObservableRangeCollection<Lookup>();
            CreditCardExpiryMonths = new MvvmHelpers.ObservableRangeCollection<Lookup>();
            CreditCardExpiryYears = new MvvmHelpers.ObservableRangeCollection<Lookup>();

            PageAppearingCommand = new AsyncCommand(async() => await Appearing());
            AddFundsCommand = new AsyncCommand(async () => await AddFunds());
            CloseCommand = new AsyncCommand(async () => await Close());
        }

        /// <summary>
        /// Runs on each appearance through PageAppearingCommand, so the form is rebuilt every time
        /// the page is shown.
        /// </summary>
        async Task Appearing()
        {
            await Refresh();
        }

        async Task Refresh()
        {
            // A false result means GetGeolocationInfo already showed its own alert, so only the
            // flag is set here. A true result with a null location means neither a cached nor a
            // fresh fix was found, so this method shows the alert itself.
            var geoLocationInfotemp = await GetGeolocationInfo();
            if (geoLocationInfotemp)
            {
                if (geoLocationInfo == null)
                {
                    var locationNotAvailableMessage = "PriroLin are unable to detect your location. You will be unable to make a deposit or register for a league until we are able to detect that you are not currently in a restricted jurisdiction according to PriroLin’s Terms & Conditions.";
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Location not detected", locationNotAvailableMessage, "OK");
                    ShowLocationNotAvilableMessageOnly = true;
                    return;
                }
            } else
            {
                ShowLocationNotAvilableMessageOnly = true;
                return;
            }

            // Resets every field so values from an earlier visit do not carry over; DepositAmount
            // takes whatever was passed in the query, possibly null.
            DepositAmount = PrepopulatedDepositAmount;
            FirstName = string.Empty;
            LastName = string.Empty;
            Address = string.Empty;
            Address2 = string.Empty;
            City = string.Empty;
            State = null;
            Country = null;
            Zip = string.Empty;
            CardNumber = string.Empty;
            ValidationMessage = string.Empty;

            // Clearing before AddRange stops entries from being duplicated when the page appears
            // again.
            CreditCards.Clear();
            States.Clear();
            Countries.Clear();
            CreditCardExpiryMonths.Clear();
            CreditCardExpiryYears.Clear();

            // Sends the session and coordinates so the server can decide whether deposits are
            // allowed at this location; a false Status is handled as the geoblocked case.
            Guillotine.Shared.Models.AddFundsViewModel vm = await GuillotineWebAPIService.GetAddFundsViewModel(new AddFundsInputModel() {
                SessionID = App.sessionID,
                Latitude = geoLocationInfo.Latitude,
                Longitude = geoLocationInfo.Longitude
            });

            if (vm.Status)
            {
                App.accountBalance = vm.UserAccountBalance;
                // "C2" renders the balance as currency with two decimals in the current culture,
                // while App.accountBalance keeps the raw number.
                AccountBalance = vm.UserAccountBalance.ToString("C2");
                CreditCards.AddRange(vm.CreditCards);
                States.AddRange(vm.States);
                Countries.AddRange(vm.Countries);
                CreditCardExpiryMonths.AddRange(vm.CreditCardExpiryMonths);

                List<Lookup> expiryYears = new List<Lookup>();
                int year = DateTime.Now.Year;
                // The loop is inclusive, giving 21 entries from the current year through twenty
                // years ahead. Substring(2,2) keeps the last two digits of a four-digit year, so
                // 2031 yields the pair "31" and "2031".
                for (int i = 0; i <= 20; i++)
                {
                    expiryYears.Add(new Lookup((year + i).ToString().Substring(2,2), (year + i).ToString()));
                }
                CreditCardExpiryYears.AddRange(expiryYears);

                ShowAddFundsForm = true;
            } else
            {
                GeoblockedMessage = vm.Message;
                ShowGeoblockedMessageOnly = true;
            }
        }

        /// <summary>
        /// Bound to CloseCommand; it leaves the page without sending anything.
        /// </summary>
        async Task Close()
        {
            await NavigationUtility.GoToAsync("..");
        }

        /// <summary>
        /// Written by IsValid through TryParse and read by AddFunds; it holds a checked value only
        /// after IsValid has returned true.
        /// </summary>
        decimal depAmt;
        async Task AddFunds()
        {
            // Validation runs first because it fills depAmt and needs no location or dialog; on
            // failure, ValidationMessage already holds the reason.
            if (!IsValid())
            {
                return;
            }
            // Location is read again at submit time so the coordinates sent with the deposit are
            // current. A false result has already been alerted, so this method returns silently.
            var geoLocationInfotemp = await GetGeolocationInfo();
            if (geoLocationInfotemp)
            {
                if (geoLocationInfo == null)
                {
                    var locationNotAvailableMessage = "PriroLin.example are unable to detect your location. You will be unable to make a deposit or register for a league until we are able to detect that you are not currently in a restricted jurisdiction according to PriroLin.example’s Terms & Conditions.";
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Location not detected", locationNotAvailableMessage, "OK");
                    return;
                }
            } else
            {
                return;
            }
            // Amounts above 500 need explicit confirmation, and Cancel stops before any request is
            // built. For example, 750 triggers the prompt, while 500 and below do not.
            if (depAmt > 500)
            {
                string greaterThanFiveHundredMessage = "The amount to deposit is greater than $500, please confirm if this is correct.";
                    var result5 = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Add Funds", greaterThanFiveHundredMessage, "Yes", "Cancel");
                if(!result5)
                {
                    return;
                }
            }
            AddFundsInputModel inputModel = new AddFundsInputModel();
            inputModel.SessionID = App.sessionID;
            inputModel.DepositAmount = DepositAmount;
            inputModel.BillingAddress = Address;
            inputModel.BillingCity = City;
            // These lookups are dereferenced without checks because IsValid has already rejected a
            // null State, Country, expiry month, expiry year or card type.
            inputModel.BillingStateProv = State.ShortName;
            inputModel.BillingCountry = Country.ShortName;
            inputModel.BillingZIP = Zip;
            inputModel.CCExpiryMonth = CreditCardExpiryMonth.ShortName;
            inputModel.CCExpiryYear = CreditCardExpiryYear.ShortName;
            // The name on the card is built from the two name fields joined by a single space.
            inputModel.CCNameOnCard = FirstName + " " + LastName;
            // Only dashes are removed from the card number; spaces or other characters are sent as
            // typed.
            inputModel.CCNumber = CardNumber.Replace("-", "");
            inputModel.CCType = CreditCard.ShortName;
            inputModel.Latitude = geoLocationInfo.Latitude;
            inputModel.Longitude = geoLocationInfo.Longitude;
            // Clears any earlier error before the request, so a stale message is not shown beside
            // a new result.
            ValidationMessage = string.Empty;

            var result = await GuillotineWebAPIService.AddFunds(inputModel);
            if (result.Status)
            {
                // result.Data is formatted as currency and presented as the new balance; for
                // example, 125.5 becomes "$125.50" under a US English culture.
                string dollarsAdded = string.Format("{0:C}", result.Data);
                string successMessage = "Success! Thanks for adding funds. Your new account balance is " + dollarsAdded + ".";
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Funds Added", successMessage, "OK");
                
                // The page closes only after the user dismisses the success alert.
                await NavigationUtility.GoToAsync("..");
            } else
            {
                // The server's failure text goes into the validation row, and the user stays on
                // the page with the fields intact to correct and retry.
                ValidationMessage = result.Message;
            }
        }

        /// <summary>
        /// Checks fields in a fixed order and stops at the first failure, putting that single error
        /// in ValidationMessage. It reads the backing fields directly. On success it leaves
        /// ValidationMessage unchanged; AddFunds clears it later.
        /// </summary>
        bool IsValid()
        {
            var valid = true;

            if (string.IsNullOrWhiteSpace(depositAmount))
            {
                ValidationMessage = "Please enter a Deposit Amount.";
                return false;
            }

            // Parsing follows the current culture and stores the result in depAmt for AddFunds.
            // "abc" fails here; "0.50" parses but is caught by the check below.
            if (!decimal.TryParse(depositAmount, out depAmt))
            {
                ValidationMessage = "Please enter a number for the Deposit Amount.";
                return false;
            }

            // The accepted range is 1 to 10000 inclusive. For example, "10000" passes and
            // "10000.01" is rejected.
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

            if (string.IsNullOrWhiteSpace(zip))
            {
                ValidationMessage = "Zip is required.";
                return false;
            }

            // Picker selections are checked for null instead of whitespace because they hold
            // Lookup objects, not strings.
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

            if (creditCard == null)
            {
                ValidationMessage = "Credit card type is required.";
                return false;
            }

            return valid;
        }

        /// <summary>
        /// Written only by GetGeolocationInfo; Refresh and AddFunds read its coordinates after
        /// checking it for null.
        /// </summary>
        Location geoLocationInfo;
        /// <summary>
        /// Returns true whenever no exception occurs, even if both lookups produce null, so callers
        /// must still check geoLocationInfo. The cached last-known location is tried first; only if
        /// that is null is a fresh fix requested at medium accuracy with a 30-second timeout.
        /// </summary>
        private async Task<bool> GetGeolocationInfo()
        {
            try
            {
                var location = await Geolocation.GetLastKnownLocationAsync();

                geoLocationInfo = location;

                if(geoLocationInfo == null)
                {
                    GeolocationRequest request = new GeolocationRequest
                    {
                        DesiredAccuracy = GeolocationAccuracy.Medium,
                        Timeout = TimeSpan.FromSeconds(30)
                    };
                    location = await Geolocation.GetLocationAsync(request);
                    geoLocationInfo = location;
                }
                
                return true;
            } catch (Exception ex)
            {
                var locationNotAvailableMessage = "PriroLin.example are unable to detect your location. Contact admin with the following error: "+ ex.Message;
                // The match is a case-sensitive search for "Denied" in the exception text. On a
                // match the user gets the general restriction notice; otherwise the raw exception
                // message is appended for support.
                if (ex.Message.IndexOf("Denied")>-1)
                {
                    locationNotAvailableMessage = "PriroLin.example are unable to detect your location. You will be unable to make a deposit or register for a league until we are able to detect that you are not currently in a restricted jurisdiction according to PriroLin.example’s Terms & Conditions.";
                }
                // Returning false after the alert tells callers the user has already been told, so
                // they should stop without another dialog.
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Location not detected", locationNotAvailableMessage, "OK");
                return false;
            }
        }
    }
}
