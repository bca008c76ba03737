/*
 * Backs a popup where the user views, adds or deletes a saved credit card for the current session.
 * On appearing, the form is cleared and the picker lists are loaded before the saved-card state is
 * fetched. That state picks which of two sections the view shows. Adding runs local validation
 * first, posts the entered fields and re-fetches on success. Deleting posts only the session.
 * Errors from validation or from the server go into ValidationMessage, which also drives whether
 * the message row is visible and how tall it is.
 */
using Guillotine.Shared.Models;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Guillotine.ViewModels
{
    public class ManagePaymentMethodsPopupViewModel : ViewModelBase
    {
        /// <summary>
        /// Last state loaded from the server; its SavedCreditCard flag decides which of the two
        /// sections is shown.
        /// </summary>
        private PaymentMethodsVM paymentMethodsVMObject;
        private string firstName;
        private string lastName;
        private string address;
        private string address2;
        private string city;
        private string zip;
        private string cardNumber;
        private string validationMessage;

        private Lookup creditCard;
        private Lookup state;
        private Lookup country;
        private Lookup creditCardExpiryMonth;
        private Lookup creditCardExpiryYear;

        /// <summary>
        /// Both flags start false; Refresh sets them as opposites, so after a successful load
        /// exactly one section is visible.
        /// </summary>
        private bool showUserDoesNotHaveSavedPaymentMethodSection;
        private bool showUserHasSavedPaymentMethodSection;


        /// <summary>
        /// Bound option lists for the pickers. SetupCreditCardSection clears and refills them
        /// rather than replacing them, so bindings keep the same instances.
        /// </summary>
        public ObservableRangeCollection<Lookup> CreditCards { get; set; }
        public ObservableRangeCollection<Lookup> States { get; set; }
        public ObservableRangeCollection<Lookup> Countries { get; set; }
        public ObservableRangeCollection<Lookup> CreditCardExpiryMonths { get; set; }
        public ObservableRangeCollection<Lookup> CreditCardExpiryYears { get; set; }
        

        public PaymentMethodsVM PaymentMethodsVMObject { get { return paymentMethodsVMObject; } set { SetProperty(ref paymentMethodsVMObject, value); } }
        public string FirstName { get { return firstName; } set { SetProperty(ref firstName, value); } }
        public string LastName { get { return lastName; } set { SetProperty(ref lastName, value); } }
        public string Address { get { return address; } set { SetProperty(ref address, value); } }
        public string Address2 { get { return address2; } set { SetProperty(ref address2, value); } }
        public string City { get { return city; } set { SetProperty(ref city, value); } }
        public Lookup State { get { return state; } set { SetProperty(ref state, value); } }
        public Lookup Country { get { return country; } set { SetProperty(ref country, value); } }
        public string Zip { get { return zip; } set { SetProperty(ref zip, value); } }
        public string CardNumber { get { return cardNumber; } set { SetProperty(ref cardNumber, value); } }
        public Lookup CreditCard { get { return creditCard; } set { SetProperty(ref creditCard, value); } }
        public Lookup CreditCardExpiryMonth { get { return creditCardExpiryMonth; } set { SetProperty(ref creditCardExpiryMonth, value); } }
        public Lookup CreditCardExpiryYear { get { return creditCardExpiryYear; } set { SetProperty(ref creditCardExpiryYear, value); } }
        public string ValidationMessage
        {
            get { return validationMessage; }
            set
            {
                SetProperty(ref validationMessage, value);

                // ShowValidationMessage and ValidationRowHeight are computed from this value and
                // have no setters, so their change notices must be raised here or the view would
                // not update them.
                OnPropertyChanged(nameof(ShowValidationMessage));
                OnPropertyChanged(nameof(ValidationRowHeight));
            }
        }


        public bool ShowValidationMessage => !String.IsNullOrEmpty(ValidationMessage);
        /// <summary>
        /// Height of the message row: 40 when there is a message and 0 otherwise, so an empty
        /// message collapses the row.
        /// </summary>
        public int ValidationRowHeight
        {
            get
            {
                if (!String.IsNullOrEmpty(ValidationMessage))
                    return 40;
                else
                    return 0;
            }
        }
        public bool ShowUserDoesNotHaveSavedPaymentMethodSection { get { return showUserDoesNotHaveSavedPaymentMethodSection; } set { SetProperty(ref showUserDoesNotHaveSavedPaymentMethodSection, value); } }
        public bool ShowUserHasSavedPaymentMethodSection { get { return showUserHasSavedPaymentMethodSection; } set { SetProperty(ref showUserHasSavedPaymentMethodSection, value); } }
        

        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand CloseCommand { get; }
        public AsyncCommand AddPaymentMethodCommand { get; }
        public AsyncCommand DeletePaymentMethodCommand { get; }
        

        public ManagePaymentMethodsPopupViewModel()
        {
            Title = "Manage Payment Methods";

            CreditCards = new ObservableRangeCollection<Lookup>();
            States = new ObservableRangeCollection<Lookup>();
            Countries = new ObservableRangeCollection<Lookup>();
            CreditCardExpiryMonths = new ObservableRangeCollection<Lookup>();
            CreditCardExpiryYears = new ObservableRangeCollection<Lookup>();
            
            PageAppearingCommand = new AsyncCommand(Appearing);
            CloseCommand = new AsyncCommand(Close);
            AddPaymentMethodCommand = new AsyncCommand(AddPaymentMethod);
            DeletePaymentMethodCommand = new AsyncCommand(DeletePaymentMethod);
        }

        /// <summary>
        /// Order matters: the form and lookups are reset first, then the saved-card state is
        /// fetched.
        /// </summary>
        private async Task Appearing()
        {
            await SetupCreditCardSection();
            await Refresh();
        }

        /// <summary>
        /// Asks the API for the session's payment-method state. Data is converted from a JObject
        /// and the section flags are updated only when Status is true. On failure the previous
        /// object and flags stay as they were.
        /// </summary>
        private async Task Refresh()
        {
            var response = await Services.GuillotineWebAPIService.GetPaymentMethodsVM(new PaymentMethodsInputModel() { SessionID = App.sessionID });
            if(response.Status == true)
            {
                JObject jObject = (Newtonsoft.Json.Linq.JObject)response.Data;
                PaymentMethodsVMObject = jObject.ToObject<PaymentMethodsVM>();

                ShowUserHasSavedPaymentMethodSection = PaymentMethodsVMObject.SavedCreditCard;
                ShowUserDoesNotHaveSavedPaymentMethodSection = !PaymentMethodsVMObject.SavedCreditCard;
            }
        }

        private async Task Close()
        {
            await Services.NavigationUtility.PopAsync(true);
        }

        private async Task AddPaymentMethod()
        {
            // IsValid sets ValidationMessage to the first rule that fails, so returning here
            // leaves that message on screen.
            if (!IsValid())
                return;            

            var commandModel = new PaymentMethodsInputModel();
            commandModel.SessionID = App.sessionID;
            commandModel.NewPaymentMethodFirstName = firstName;
            commandModel.NewPaymentMethodLastName = lastName;
            commandModel.NewPaymentMethodBillingAddress1 = address;
            commandModel.NewPaymentMethodBillingAddress2 = address2;
            commandModel.NewPaymentMethodBillingCity = city;
            // Picker selections are sent by their ShortName, not by their display text.
            commandModel.NewPaymentMethodBillingState = state.ShortName;
            commandModel.NewPaymentMethodBillingCountry = country.ShortName;
            commandModel.NewPaymentMethodBillingZip = zip;
            // Hyphens are stripped, so "1234-5678" is sent as "12345678"; spaces are left as
            // typed.
            commandModel.NewPaymentMethodCardNumber = cardNumber.Replace("-","");
            commandModel.NewPaymentMethodCardType = creditCard.ShortName;
            commandModel.NewPaymentMethodCardExpiryMonth = creditCardExpiryMonth.ShortName;
            commandModel.NewPaymentMethodCardExpiryYear = creditCardExpiryYear.ShortName;

            // Clears any earlier error before the call so an old message does not stay up after a
            // retry.
            ValidationMessage = string.Empty;

            var response = await Services.GuillotineWebAPIService.AddPaymentMethod(commandModel);

            // Data is read as a PaymentMethodsActionResult so that its Message can be shown when
            // Status is false.
            JObject jObject = (Newtonsoft.Json.Linq.JObject)response.Data;
            PaymentMethodsActionResult actionResult = jObject.ToObject<PaymentMethodsActionResult>();

            if (response.Status == true)
            {
                // On success the state is re-fetched, so the view switches to the saved-card
                // section when the server now reports one.
                await Refresh();
            }
            else
            {
                ValidationMessage = actionResult.Message;
            }
        }

        /// <summary>
        /// The request carries only the session ID; no card details are included.
        /// </summary>
        private async Task DeletePaymentMethod()
        {
            var commandModel = new PaymentMethodsInputModel();
            commandModel.SessionID = App.sessionID;            
            ValidationMessage = string.Empty;

            var response = await Services.GuillotineWebAPIService.DeleteSavedPaymentMethod(commandModel);
                        
            if (response.Status == true)
            {
                await Refresh();
            } else
            {
                // Unlike AddPaymentMethod, the error text here comes from the response's own
                // Message rather than from Data.
                ValidationMessage = response.Message;
            }
                        
        }



        /// <summary>
        /// Resets the form and reloads the picker options. Text fields become empty and State and
        /// Country become null. All five lists are cleared before refilling, so repeated
        /// appearances do not duplicate entries.
        /// </summary>
        private async Task SetupCreditCardSection()
        {
            FirstName = string.Empty;
            LastName = string.Empty;
            Address = string.Empty;
            Address2 = string.Empty;
            City = string.Empty;
            State = default;
            Country = default;
            Zip = string.Empty;
            CardNumber = string.Empty;
            ValidationMessage = string.Empty;

            //create a new request and set the user's session ID in it
            var request = new AddFundsInputModel();
            request.SessionID = App.sessionID;

            CreditCards.Clear();
            States.Clear();
            Countries.Clear();
            CreditCardExpiryMonths.Clear();
            CreditCardExpiryYears.Clear();

            //ask the API for the lookups needed by the credit card section
            Guillotine.Shared.Models.AddFundsViewModel addFundsViewModelResponse = await Services.GuillotineWebAPIService.GetAddFundsViewModel(request);
            // If Status is false, every list stays empty and Country stays null.
            if (addFundsViewModelResponse.Status == true)
            {
                CreditCards.AddRange(addFundsViewModelResponse.CreditCards);

                States.AddRange(addFundsViewModelResponse.States);

                Countries.AddRange(addFundsViewModelResponse.Countries);

                CreditCardExpiryMonths.AddRange(addFundsViewModelResponse.CreditCardExpiryMonths);

                // Country defaults to the first country returned by the API.
                Country = addFundsViewModelResponse.Countries[0];

                // Expiry years are built here rather than fetched. The loop runs i from 0 to 20
                // inclusive, which gives 21 years starting with the current one.
                List<Lookup> lookups = new List<Lookup>();
                int currentYear = DateTime.Now.Year;
                for (int i = 0; i <= 20; i++)
                {
                    lookups.Add(new Lookup((currentYear + i).ToString().Substring(2, 2), (currentYear + i).ToString())); //Example: 2020 becomes a lookup with a ShortName of "20" and a LongName of "2020"   
                }
                CreditCardExpiryYears.AddRange(lookups);
            }
        }

        /// <summary>
        /// Checks fields in a fixed order and stops at the first failure, so only one message is
        /// shown at a time. Text fields fail when they are null, empty or whitespace, and picker
        /// selections fail when null. Address2 is not checked.
        /// </summary>
        private bool IsValid()
        {
            var valid = true;
            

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

            //state selection
            if (state == default)
            {
                ValidationMessage = "State is required.";
                return false;
            }
            if (country == default)
            {
                ValidationMessage = "Country is required.";
                return false;
            }

            if (creditCard == default)
            {
                ValidationMessage = "Credit card type is required.";
                return false;
            }

            if (creditCardExpiryMonth == default)
            {
                ValidationMessage = "Credit card expiration month is required.";
                return false;
            }
            if (creditCardExpiryYear == default)
            {
                ValidationMessage = "Credit card expiration year is required.";
                return false;
            }

            // Reached only when every check has passed; valid is never changed from true.
            return valid;
        }
    }
}
