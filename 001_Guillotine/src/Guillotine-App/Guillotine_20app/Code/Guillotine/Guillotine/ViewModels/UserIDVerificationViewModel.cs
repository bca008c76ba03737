/*
 * Checks the user's identity and location before paid actions. On appearance it gets a device
 * location, sends it to the web API, and fills a details form and the state and country lists from
 * the reply. On submit it validates the form and posts the details. It then runs verification
 * again with the same stored location and shows the result. The location and UserInfo set during
 * appearance are reused by the submit path, so submitting depends on a completed appearance. The
 * visibility flags switch between Submit and Close as the flow moves on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Guillotine.Services;
using Guillotine.Shared.Models;
using Guillotine.ViewModelModels;
using Guillotine.ViewModels;
using Xamarin.Essentials;

namespace Guillotine.ViewModels
{
    public class UserIDVerificationViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds one message at a time; IsValid clears it and then sets the text of the first rule
        /// that fails.
        /// </summary>
        private string validationMessage;
        /// <summary>
        /// Set by GetGeolocationInfo and read by both verification requests, including the one made
        /// after submitting.
        /// </summary>
        private Location geoLocationInfo;
        private TSEVOUserDetails userInfo;

        private DateTime dateOfBirth;

        /// <summary>
        /// Stays null until a lookup matches the server's code or the user picks one; IsValid
        /// rejects null because the submit reads ShortName.
        /// </summary>
        private Lookup state;
        private Lookup country;

        private bool showUserDetailsForm;
        private bool showCloseButton;
        private bool showSubmitButton;

        /// <summary>
        /// Refilled on every appearance from the verification reply.
        /// </summary>
        public ObservableRangeCollection<Lookup> States { get; set; }
        public ObservableRangeCollection<Lookup> Countries { get; set; }

        public string ValidationMessage
        {
            get { return validationMessage; }
            set { SetProperty(ref validationMessage, value); }
        }

        public TSEVOUserDetails UserInfo
        {
            get { return userInfo; }
            set { SetProperty(ref userInfo, value); }
        }

        public DateTime DateOfBirth
        {
            get { return dateOfBirth; }
            set { SetProperty(ref dateOfBirth, value); }
        }

        public Lookup State {
            get { return state; }
            set { SetProperty(ref state, value); }
        }

        public Lookup Country {
            get { return country; }
            set { SetProperty(ref country, value); }
        }

        public bool ShowUserDetailsForm
        {
            get { return showUserDetailsForm; }
            set { SetProperty(ref showUserDetailsForm, value); }
        }

        public bool ShowCloseButton
        {
            get { return showCloseButton; }
            set { SetProperty(ref showCloseButton, value); }
        }

        public bool ShowSubmitButton
        {
            get { return showSubmitButton; }
            set { SetProperty(ref showSubmitButton, value); }
        }

        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand CloseCommand { get; }
        public AsyncCommand UpdateUserDetailsCommand { get; }

        public UserIDVerificationViewModel()
        {
            Title = "User Verification";

            States = new ObservableRangeCollection<Lookup>();
            Countries = new ObservableRangeCollection<Lookup>();

            PageAppearingCommand = new AsyncCommand(Appearing);
            CloseCommand = new AsyncCommand(Close);
            UpdateUserDetailsCommand = new AsyncCommand(UpdateUserDetails);
        }

        private async Task Appearing()
        {
            // The form is hidden at the start of every appearance and only revealed once the
            // server data has loaded.
            ShowUserDetailsForm = false;
            ShowCloseButton = false;
            ShowSubmitButton = true;

            IsBusy = true;

            //Get Geolocation of user
            bool geoLocationFound = await GetGeolocationInfo();
            //If we had an exception trying to get the users location
            //they have already been informed that we need it to verify their age
            if (!geoLocationFound)
            {
                IsBusy = false;
                return;
            }

            // GetGeolocationInfo returns true even when both the cached and the fresh lookup give
            // no location, so null is checked here separately.
            if (geoLocationInfo == null)
            {
                string errorMessage = "We are unable to detect your location. You will be unable to make a deposit or register for a league until we are able to detect that you are not currently in a restricted jurisdiction according to ContestSite.example’s Terms & Conditions.";

                await Application.Current.MainPage.DisplayAlert("Location not detected", errorMessage, "OK");
                IsBusy = false;
                return;
            }

            // Cleared before AddRange so that repeated appearances do not duplicate entries.
            States.Clear();
            Countries.Clear();

            // The reply carries the stored user details together with the state and country lookup
            // lists.
            TSEVOUserVerification verification = await GuillotineWebAPIService.UserVerification(
                                                                                new UserVerificationInputModel
                                                                                {
                                                                                    SessionID = App.sessionID,
                                                                                    SiteUserID = App.siteUserID,
                                                                                    LocationLatitude = this.geoLocationInfo.Latitude,
                                                                                    LocationLongitude = this.geoLocationInfo.Longitude
                                                                                });
            this.UserInfo = verification.UserInfo;

            // Acts as the date shown when the server has no date of birth. A non-empty value is
            // replaced with whatever TryParse produces.
            this.DateOfBirth = new DateTime(1995, 01, 01);
            if(!string.IsNullOrEmpty(this.UserInfo.DateOfBirth))
            {
                DateTime.TryParse(this.UserInfo.DateOfBirth, out DateTime temp);
                this.DateOfBirth = temp;
            }

            States.AddRange(verification.States);
            Countries.AddRange(verification.Countries);

            // Matches on ShortName against the stored codes. FirstOrDefault gives null when
            // nothing matches, such as an empty code.
            var selectedState = this.States.Where(l => l.ShortName == this.UserInfo.StateCode).FirstOrDefault();
            var selectedCountry = this.Countries.Where(l => l.ShortName == this.UserInfo.CountryCode).FirstOrDefault();

            // Only a found match overwrites the selection, so a previous choice survives a failed
            // match.
            if(selectedState != null)
            {
                this.State = selectedState;
            }

            if (selectedCountry != null)
            {
                this.Country = selectedCountry;
            }

            ShowUserDetailsForm = true;
            IsBusy = false;
        }

        /// <summary>
        /// Runs validation first and stops without any server call if it fails. Otherwise it copies
        /// the form into the update model, posts it, and on success asks the server to verify
        /// again.
        /// </summary>
        private async Task UpdateUserDetails()
        {
            if (!IsValid())
            {
                return;
            }

            ResponseModel response;
            UpdateSiteUserDetailsInputModel input = new UpdateSiteUserDetailsInputModel();
            input.SessionID = App.sessionID;
            input.SiteUserID = App.siteUserID;

            input.FirstName = this.UserInfo.FirstName;
            input.LastName = this.UserInfo.LastName;
            input.AddressLine1 = this.UserInfo.AddressLine1;
            input.AddressLine2 = this.UserInfo.AddressLine2;
            input.City = this.UserInfo.City;
            // IsValid has already ensured that State and Country are not null.
            input.State = this.state.ShortName;
            input.Country = this.country.ShortName;
            input.Zip = this.UserInfo.PostalCode;
            input.PhoneNumber = this.UserInfo.PhoneNumber;
            // Sent as month/day/year, for example 1 January 1995 becomes "01/01/1995".
            input.Dob = this.dateOfBirth.ToString("MM/dd/yyyy");

            IsBusy = true;
            response = await GuillotineWebAPIService.UpdateUserDetails(input);
            // A ResultCode of 1 counts as success; any other code shows the server's message in
            // brackets.
            if(response.ResultCode == 1)
            {
                // Uses the same coordinates captured on appearance; the Verified flag of this
                // second reply decides the outcome.
                var verificationCheck = await GuillotineWebAPIService.UserVerification(
                                                                                new UserVerificationInputModel
                                                                                {
                                                                                    SessionID = App.sessionID,
                                                                                    SiteUserID = App.siteUserID,
                                                                                    LocationLatitude = this.geoLocationInfo.Latitude,
                                                                                    LocationLongitude = this.geoLocationInfo.Longitude
                                                                                });

                // After success, Submit is hidden and Close is shown so the details cannot be sent
                // again. A failure keeps Submit available for corrections.
                if(verificationCheck.Verified)
                {
                    this.ValidationMessage = "Congratulations. You have been verified. After closing this window you can now deposit funds or join a paid contest.";
                    this.ShowCloseButton = true;
                    this.ShowSubmitButton = false;
                }
                else
                {
                    this.ValidationMessage = "We're sorry, we were unable to verify your identity with the information provided above.";
                    this.ShowCloseButton = false;
                    this.ShowSubmitButton = true;
                }

                IsBusy = false;
            }
            else
            {
                this.ValidationMessage = "Error updating users details [" + response.Message + "]";
                IsBusy = false;
            }
        }

        /// <summary>
        /// Checks the fields in a fixed order and returns at the first failure, so only one message
        /// shows. For example, blank first and last names give only "First Name is required."
        /// Whitespace-only values count as missing. AddressLine2 is not checked.
        /// </summary>
        private bool IsValid()
        {
            bool valid = true;
            this.ValidationMessage = string.Empty;

            if (string.IsNullOrWhiteSpace(this.UserInfo.FirstName))
            {
                this.ValidationMessage = "First Name is required.";
                return false;
            }

            if (string.IsNullOrWhiteSpace(this.UserInfo.LastName))
            {
                this.ValidationMessage = "Last Name is required.";
                return false;
            }

            if (string.IsNullOrWhiteSpace(this.UserInfo.AddressLine1))
            {
                this.ValidationMessage = "Address is required.";
                return false;
            }

            if (string.IsNullOrWhiteSpace(this.UserInfo.City))
            {
                this.ValidationMessage = "City is required.";
                return false;
            }

            if(this.State == null)
            {
                this.ValidationMessage = "State is required.";
                return false;
            }

            if (this.Country == null)
            {
                this.ValidationMessage = "Country is required.";
                return false;
            }

            if (string.IsNullOrWhiteSpace(this.UserInfo.PhoneNumber))
            {
                this.ValidationMessage = "Phone Number is required.";
                return false;
            }

            if (string.IsNullOrWhiteSpace(this.UserInfo.PostalCode))
            {
                this.ValidationMessage = "Zip is required.";
                return false;
            }

            return valid;
        }

        /// <summary>
        /// ".." navigates back one level.
        /// </summary>
        private async Task Close()
        {
            await NavigationUtility.GoToAsync("..");
        }

        /// <summary>
        /// Tries the cached last-known location first and only requests a new fix at medium
        /// accuracy with a 30-second timeout when none is cached. It returns true whenever no
        /// exception occurs, even if the location is still null. On an exception it alerts the user
        /// and returns false, so Appearing stops without a second alert.
        /// </summary>
        private async Task<bool> GetGeolocationInfo()
        {
            try
            {
                //Check to see if there is a last known location
                geoLocationInfo = await Geolocation.GetLastKnownLocationAsync();

                if (geoLocationInfo == null)
                {
                    GeolocationRequest request = new GeolocationRequest
                                                        (
                                                           GeolocationAccuracy.Medium,
                                                            new TimeSpan(0, 0, 30)
                                                        );
                    //get a new geolocation
                    this.geoLocationInfo = await Geolocation.GetLocationAsync(request);
                }

                return true;
            }
            catch (Exception ex)
            {
                string errorMessage = "We are unable to detect your location. Please email support@contestsite.example with the following error: " + ex.Message;

                // Exception text containing "Denied" swaps in the restricted-jurisdiction wording.
                // Any other error keeps the generic text with the exception message appended.
                if (ex.Message.IndexOf("Denied") > -1)
                {
                    errorMessage = "We are unable to detect your location. You will be unable to make a deposit or register for a league until we are able to detect that you are not currently in a restricted jurisdiction according to ContestSite.example’s Terms & Conditions.";
                }

                await Application.Current.MainPage.DisplayAlert("Location not detected", errorMessage, "OK");

                return false;
            }
        }
    }
}
