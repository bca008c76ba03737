/*
 * Loads the signed-in user's account details from the web API when the page appears, fills the
 * state and country pick lists, and preselects the entries whose short names match the stored
 * codes. The page edits the fields of MyAccountVM in place, while State, Country and Password are
 * held separately. UpdateAccount first runs IsValid, which stops at the first missing field and
 * reports it through ValidationMessage, then sends every field to the server and shows the reply.
 * Appearing must have run before an update or the email popup, because both read MyAccountVM.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Guillotine.Services;
using Guillotine.Shared.Models;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Xamarin.Forms;
using System.Collections.Specialized;

namespace Guillotine.ViewModels
{
    public class MyAccountViewModel : ViewModelBase
    {
        #region "variables"
        /// <summary>
        /// Account record returned by the server; bound controls change its fields directly, and
        /// IsValid and UpdateAccount read them back from here.
        /// </summary>
        private MyAccountVM myAccountVM;
        private string password;
        private string validationMessage;
        /// <summary>
        /// Selected state lookup; IsValid checks this backing field for null and UpdateAccount
        /// sends its ShortName, so no selection blocks the update.
        /// </summary>
        private Lookup state;
        private Lookup country;
        #endregion

        #region "Properties"
        /// <summary>
        /// Bound pick lists, created once in the constructor and refilled on every Appearing.
        /// </summary>
        public ObservableRangeCollection<Lookup> States { get; set; }
        public ObservableRangeCollection<Lookup> Countries { get; set; }
        public MyAccountVM MyAccountVM { get { return myAccountVM; } set { SetProperty(ref myAccountVM, value); } }
        public Lookup State { get { return state; } set { SetProperty(ref state, value); } }
        public Lookup Country { get { return country; } set { SetProperty(ref country, value); } }
        /// <summary>
        /// Password is kept outside MyAccountVM and sent as typed; IsValid does not check it, so an
        /// empty value is still submitted.
        /// </summary>
        public string Password { get { return password; } set { SetProperty(ref password, value); } }
        public string ValidationMessage { get { return validationMessage; } set { SetProperty(ref validationMessage, value); } }
        #endregion

        #region "commands"
        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand UpdateAccountCommand { get; }
        public AsyncCommand ShowConfirmChangeEmailAddressPopupCommand { get; }
        public AsyncCommand BackCommand { get; }
        #endregion

        #region "Methods"
        public MyAccountViewModel()
        {
            Title = "My Account";

            States = new ObservableRangeCollection<Lookup>();
            Countries = new ObservableRangeCollection<Lookup>();

            PageAppearingCommand = new AsyncCommand(Appearing);
            UpdateAccountCommand = new AsyncCommand(UpdateAccount);
            BackCommand = new AsyncCommand(Back);

            ShowConfirmChangeEmailAddressPopupCommand = new AsyncCommand(ShowConfirmChangeEmailAddressPopup);
        }

        /// <summary>
        /// Clears the message and both lists first so that each appearance starts from the server's
        /// current data instead of appending to the previous lists.
        /// </summary>
        async Task Appearing()
        {
            ValidationMessage = string.Empty;
            States.Clear();
            Countries.Clear();

            // The session id is wrapped in a LogoutInputModel as the request body for the account
            // lookup.
            MyAccountVM = await GuillotineWebAPIService.GetMyAccountVM(new LogoutInputModel(App.sessionID));

            // Each server list is added to the bound collection in a single AddRange call.
            States.AddRange(MyAccountVM.States, NotifyCollectionChangedAction.Add);
            Countries.AddRange(MyAccountVM.Countries, NotifyCollectionChangedAction.Add);

            // Matches on ShortName, for example a stored State of "TX" selects the lookup whose
            // ShortName is "TX"; with no match the current selection is left unchanged rather than
            // cleared.
            Lookup s = States.Where(l => l.ShortName == MyAccountVM.State).FirstOrDefault();
            Lookup c = Countries.Where(l => l.ShortName == MyAccountVM.Country).FirstOrDefault();
            if (s != null)
            {
                State = s;
            }
            if (c != null)
            {
                Country = c;
            }
        }

        async Task UpdateAccount()
        {
            if (!IsValid())
            {
                return;
            }

            // Maps DisplayName to Username and ZIP to ZipCode, and takes the state and country
            // codes from the selected lookups rather than from MyAccountVM.
            ResponseModel rm = await GuillotineWebAPIService.UpdateMyAccount(new RegisterUserInputModel
            {
                SessionID = App.sessionID,
                FirstName = MyAccountVM.FirstName,
                LastName = MyAccountVM.LastName,
                Email = MyAccountVM.EmailAddress,
                Username = MyAccountVM.DisplayName,
                Password = Password,
                Address1 = MyAccountVM.Address1,
                Address2 = MyAccountVM.Address2,
                City = MyAccountVM.City,
                StateCode = state.ShortName,
                CountryCode = country.ShortName,
                ZipCode = MyAccountVM.ZIP,
                PhoneNumber = MyAccountVM.PhoneNumber
            });

            // On success the server message appears in an alert; on failure it goes into
            // ValidationMessage, where validation errors are also shown.
            if (rm.Status)
            {
                await Application.Current.MainPage.DisplayAlert("Account updated", rm.Message, "OK");
            }
            else
            {
                ValidationMessage = rm.Message;
            }
        }

        async Task Back()
        {
            await NavigationUtility.GoToAsync("..");
        }

        /// <summary>
        /// Checks run in a fixed order and return at the first failure, so if both FirstName and
        /// City are blank only "First Name is required." is shown; whitespace-only text counts as
        /// missing, and Address2 and Password are not checked.
        /// </summary>
        bool IsValid()
        {
            bool isValid = true;
            if (string.IsNullOrWhiteSpace(MyAccountVM.FirstName))
            {
                ValidationMessage = "First Name is required.";
                return false;
            }
            if (string.IsNullOrWhiteSpace(MyAccountVM.LastName))
            {
                ValidationMessage = "Last Name is required.";
                return false;
            }
            if (string.IsNullOrWhiteSpace(MyAccountVM.EmailAddress))
            {
                ValidationMessage = "Email is required.";
                return false;
            }
            if (string.IsNullOrWhiteSpace(MyAccountVM.DisplayName))
            {
                ValidationMessage = "User Name is required.";
                return false;
            }
            if (string.IsNullOrWhiteSpace(MyAccountVM.Address1))
            {
                ValidationMessage = "Address is required.";
                return false;
            }
            if (string.IsNullOrWhiteSpace(MyAccountVM.City))
            {
                ValidationMessage = "City is required.";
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
            if (string.IsNullOrWhiteSpace(MyAccountVM.PhoneNumber))
            {
                ValidationMessage = "Phone Number is required.";
                return false;
            }
            if (string.IsNullOrWhiteSpace(MyAccountVM.ZIP))
            {
                ValidationMessage = "Zip is required.";
                return false;
            }
            return isValid;
        }

        async Task ShowConfirmChangeEmailAddressPopup()
        {
            // The popup gets its own view model seeded with the current email; since strings are
            // immutable, edits in the popup do not change MyAccountVM.EmailAddress.
            var modalPage = new Guillotine.Views.ConfirmChangeEmailAddressPopup();
            var viewModel = new ConfirmChangeEmailAddressPopupViewModel();
            viewModel.EmailAddress = MyAccountVM.EmailAddress;
            modalPage.BindingContext = viewModel;
            await NavigationUtility.PushAsync(modalPage,true);
        }

        #endregion
    }
}
