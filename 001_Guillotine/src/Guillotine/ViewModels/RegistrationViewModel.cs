/*
 * Backs an account sign-up form. It holds the typed account and address fields and five
 * acknowledgement flags, and each flag is switched by its own command that also swaps a frame
 * style and a pair of active/inactive booleans. Each time the page appears, every entry and
 * acknowledgement is reset and the state and country pick lists are reloaded from the web API.
 * Creating an account first runs IsValid, which stops at the first failed rule and shows its
 * message. Only when all rules pass is the data posted. A successful reply updates App-level
 * session values and navigates on; a failed one shows the server's message.
 */
using Guillotine.Services;
using Guillotine.Shared;
using Guillotine.Shared.Models;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Command = MvvmHelpers.Commands.Command;

namespace Guillotine.ViewModels
{
    public class RegistrationViewModel : ViewModelBase
    {
        /// <summary>
        /// Each acknowledgement has three backing values: a frame style, an Inactive flag that
        /// starts true, and an Active flag declared further down that defaults to false. The styles
        /// are read from the application's resources when the view model is built, so
        /// Application.Current and the RadioFrameInactive resource must already exist at that
        /// point.
        /// </summary>
        Style over18OptionFrameStyle = (Style)Xamarin.Forms.Application.Current.Resources["RadioFrameInactive"];
        bool over18OptionInactive = true;
        Style notEmployeeOptionFrameStyle = (Style)Xamarin.Forms.Application.Current.Resources["RadioFrameInactive"];
        bool notEmployeeOptionInactive = true;
        Style notOperatorEmployeeOptionFrameStyle = (Style)Xamarin.Forms.Application.Current.Resources["RadioFrameInactive"];
        bool notOperatorEmployeeOptionInactive = true;
        Style notAthleteOptionFrameStyle = (Style)Xamarin.Forms.Application.Current.Resources["RadioFrameInactive"];
        bool notAthleteOptionInactive = true;
        Style allInfoCorrectOptionFrameStyle = (Style)Xamarin.Forms.Application.Current.Resources["RadioFrameInactive"];
        bool allInfoCorrectOptionInactive = true;

        /// <summary>
        /// Both collections are created once in the constructor, then cleared and refilled on every
        /// appearance. The ShortName of the chosen Lookup is what gets sent as the state or country
        /// code.
        /// </summary>
        public ObservableRangeCollection<Lookup> States { get; set; }
        public ObservableRangeCollection<Lookup> Countries { get; set; }

        string firstName;
        public string FirstName
        {
            get => firstName;
            set => SetProperty(ref firstName, value);
        }

        string lastName;
        public string LastName
        {
            get => lastName;
            set => SetProperty(ref lastName, value);
        }

        string emailAddress;
        public string EmailAddress
        {
            get => emailAddress;
            set => SetProperty(ref emailAddress, value);
        }

        string username;
        public string Username
        {
            get => username;
            set => SetProperty(ref username, value);
        }

        string password;
        public string Password
        {
            get => password;
            set => SetProperty(ref password, value);
        }

        string address;
        public string Address
        {
            get => address;
            set => SetProperty(ref address, value);
        }

        string address2;
        public string Address2
        {
            get => address2;
            set => SetProperty(ref address2, value);
        }

        string city;
        public string City
        {
            get => city;
            set => SetProperty(ref city, value);
        }

        /// <summary>
        /// This stays null until the user picks an entry. IsValid rejects null, and that guarantees
        /// CreateAccount can read state.ShortName without a null check.
        /// </summary>
        Lookup state;
        public Lookup State
        {
            get => state;
            set => SetProperty(ref state, value);
        }

        /// <summary>
        /// Same rule as State: IsValid must reject null before CreateAccount dereferences
        /// country.ShortName.
        /// </summary>
        Lookup country;
        public Lookup Country
        {
            get => country;
            set => SetProperty(ref country, value);
        }

        string zip;
        public string Zip
        {
            get => zip;
            set => SetProperty(ref zip, value);
        }

        string phone;
        public string Phone
        {
            get => phone;
            set => SetProperty(ref phone, value);
        }

        /// <summary>
        /// IsValid requires this to be true. Over18SettingChanged sets it together with the
        /// option's style and Active/Inactive flags.
        /// </summary>
        bool over18;
        public bool Over18
        {
            get => over18;
            set => SetProperty(ref over18, value);
        }

        /// <summary>
        /// The second required acknowledgement, set by NotEmployeeSettingChanged.
        /// </summary>
        bool notGuillotineEmployee;
        public bool NotGuillotineEmployee
        {
            get => notGuillotineEmployee;
            set => SetProperty(ref notGuillotineEmployee, value);
        }

        bool notOperatorEmployee;
        public bool NotOperatorEmployee
        {
            get => notOperatorEmployee;
            set => SetProperty(ref notOperatorEmployee, value);
        }

        bool notAthlete;
        public bool NotAthlete
        {
            get => notAthlete;
            set => SetProperty(ref notAthlete, value);
        }

        bool allInfoCorrect;
        public bool AllInfoCorrect
        {
            get => allInfoCorrect;
            set => SetProperty(ref allInfoCorrect, value);
        }

        /// <summary>
        /// Shows either the first failed rule from IsValid or the server's message after a rejected
        /// registration. Appearing clears it.
        /// </summary>
        string validationMessage;
        public string ValidationMessage
        {
            get => validationMessage;
            set => SetProperty(ref validationMessage, value);
        }

        /// <summary>
        /// The toggle swaps this between the RadioFrameInactive and RadioFrameActive resource
        /// styles, so the frame's look follows the Over18 state.
        /// </summary>
        public Style Over18OptionFrameStyle
        {
            get => over18OptionFrameStyle;
            set => SetProperty(ref over18OptionFrameStyle, value);
        }

        public bool Over18OptionInactive
        {
            get => over18OptionInactive;
            set => SetProperty(ref over18OptionInactive, value);
        }

        /// <summary>
        /// Over18SettingChanged branches on this flag rather than on Over18. Each toggle flips it
        /// to the opposite value, sets Over18OptionInactive to its inverse, and sets Over18 equal
        /// to it.
        /// </summary>
        bool over18OptionActive;
        public bool Over18OptionActive
        {
            get => over18OptionActive;
            set => SetProperty(ref over18OptionActive, value);
        }

        public Style NotEmployeeOptionFrameStyle
        {
            get => notEmployeeOptionFrameStyle;
            set => SetProperty(ref notEmployeeOptionFrameStyle, value);
        }

        public bool NotEmployeeOptionInactive
        {
            get => notEmployeeOptionInactive;
            set => SetProperty(ref notEmployeeOptionInactive, value);
        }

        bool notEmployeeOptionActive;
        public bool NotEmployeeOptionActive
        {
            get => notEmployeeOptionActive;
            set => SetProperty(ref notEmployeeOptionActive, value);
        }

        public Style NotOperatorEmployeeOptionFrameStyle
        {
            get => notOperatorEmployeeOptionFrameStyle;
            set => SetProperty(ref notOperatorEmployeeOptionFrameStyle, value);
        }

        public bool NotOperatorEmployeeOptionInactive
        {
            get => notOperatorEmployeeOptionInactive;
            set => SetProperty(ref notOperatorEmployeeOptionInactive, value);
        }

        bool notOperatorEmployeeOptionActive;
        public bool NotOperatorEmployeeOptionActive
        {
            get => notOperatorEmployeeOptionActive;
            set => SetProperty(ref notOperatorEmployeeOptionActive, value);
        }

        public Style NotAthleteOptionFrameStyle
        {
            get => notAthleteOptionFrameStyle;
            set => SetProperty(ref notAthleteOptionFrameStyle, value);
        }

        public bool NotAthleteOptionInactive
        {
            get => notAthleteOptionInactive;
            set => SetProperty(ref notAthleteOptionInactive, value);
        }

        bool notAthleteOptionActive;
        public bool NotAthleteOptionActive
        {
            get => notAthleteOptionActive;
            set => SetProperty(ref notAthleteOptionActive, value);
        }

        public Style AllInfoCorrectOptionFrameStyle
        {
            get => allInfoCorrectOptionFrameStyle;
            set => SetProperty(ref allInfoCorrectOptionFrameStyle, value);
        }

        public bool AllInfoCorrectOptionInactive
        {
            get => allInfoCorrectOptionInactive;
            set => SetProperty(ref allInfoCorrectOptionInactive, value);
        }

        bool allInfoCorrectOptionActive;
        public bool AllInfoCorrectOptionActive
        {
            get => allInfoCorrectOptionActive;
            set => SetProperty(ref allInfoCorrectOptionActive, value);
        }

        /// <summary>
        /// Page lifecycle and button actions are async. The five acknowledgement toggles are
        /// synchronous because they only change properties.
        /// </summary>
        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand CreateAccountCommand { get; }
        public AsyncCommand CloseCommand { get; }
        public Command Over18SettingChangedCommand { get; }
        public Command NotEmployeeSettingChangedCommand { get; }
        public Command NotOperatorEmployeeSettingChangedCommand { get; }
        public Command NotAthleteSettingChangedCommand { get; }
        public Command AllInfoCorrectSettingChangedCommand { get; }

        /// <summary>
        /// Every command is wired to its private handler here. Nothing is loaded until
        /// PageAppearingCommand runs.
        /// </summary>
        public RegistrationViewModel()
        {
            Title = "Registration";

            States = new ObservableRangeCollection<Lookup>();
            Countries = new ObservableRangeCollection<Lookup>();

            CloseCommand = new AsyncCommand(Close);
            PageAppearingCommand = new AsyncCommand(Appearing);
            CreateAccountCommand = new AsyncCommand(CreateAccount);
            Over18SettingChangedCommand = new Command(Over18SettingChanged);
            NotEmployeeSettingChangedCommand = new Command(NotEmployeeSettingChanged);
            NotOperatorEmployeeSettingChangedCommand = new Command(NotOperatorEmployeeSettingChanged);
            NotAthleteSettingChangedCommand = new Command(NotAthleteSettingChanged);
            AllInfoCorrectSettingChangedCommand = new Command(AllInfoCorrectSettingChanged);
        }

        /// <summary>
        /// Runs on every appearance, so reopening the page always starts from a blank form. It
        /// awaits the registration model from the web API and then fills the pick lists from it.
        /// </summary>
        async Task Appearing()
        {
            FirstName = string.Empty;
            LastName = string.Empty;
            EmailAddress = string.Empty;
            Username = string.Empty;
            Password = string.Empty;
            Address = string.Empty;
            Address2 = string.Empty;
            City = string.Empty;
            State = null;
            Country = null;
            Zip = string.Empty;
            Phone = string.Empty;
            Over18 = false;
            NotGuillotineEmployee = false;
            NotOperatorEmployee = false;
            NotAthlete = false;
            AllInfoCorrect = false;
            ValidationMessage = string.Empty;

            // The lists are cleared before the await. Without this, AddRange would append a second
            // copy of every state and country each time the page reappears.
            States.Clear();
            Countries.Clear();

            // The type is fully qualified because the unqualified name would resolve to this view
            // model class, which shares the name.
            Guillotine.Shared.Models.RegistrationViewModel _regVM = await GuillotineWebAPIService.GetRegistrationViewModel();

            States.AddRange(_regVM.States);
            Countries.AddRange(_regVM.Countries);
        }

        /// <summary>
        /// Nothing is sent unless IsValid passes; on failure, IsValid has already set
        /// ValidationMessage. The request is built from the backing fields, and State and Country
        /// are known to be non-null at that point.
        /// </summary>
        async Task CreateAccount()
        {
            if (IsValid())
            {
                //call api to save data
                ResponseModel _rm = await GuillotineWebAPIService.RegisterNewUser(new RegisterUserInputModel() {
                    SessionID = App.sessionID,
                    FirstName = this.firstName,
                    LastName = this.lastName,
                    Email = this.emailAddress,
                    Username = this.username,
                    Password = this.password,
                    Address1 = this.address,
                    Address2 = this.address2,
                    City = this.city,
                    StateCode = this.state.ShortName,
                    CountryCode = this.country.ShortName,
                    ZipCode = this.zip,
                    PhoneNumber = this.phone
                });

                // Only a Status of true counts as success. Any other reply shows the server's
                // message and keeps the user on the form.
                if (_rm.Status == true)
                {
                    // Before navigating, the session is refreshed from the server to get the new
                    // SiteUserID. The current league is also reset to 0 and the LTUID is blanked.
                    App.showFlyoutOnLaunch = false;

                    SessVars _sessVar = await GuillotineWebAPIService.GetSessVars(App.sessionID);
                    App.siteUserID = _sessVar.SiteUserID;
                    App.leagueID = 0;
                    App.ltuid = string.Empty;

                    // A pending app-link request takes priority: the user goes to the join page
                    // with the stored RefID appended as a query value. Otherwise the user is sent
                    // to the contest lobby route.
                    if (App.appLinkRequestReceived)
                    {
                        await NavigationUtility.GoToAsync("JoinPrivateLeaguePage?RefID=" + App.appLinkRequestRefID);
                    }
                    else
                    {
                        await NavigationUtility.GoToAsync("//ContestLobbyPage");
                    }
                }
                else
                {
                    // The server's own text replaces any earlier validation message.
                    this.ValidationMessage = _rm.Message;
                }
            }
        }

        /// <summary>
        /// Leaves the form without saving by going back one navigation level.
        /// </summary>
        async Task Close()
        {
            await NavigationUtility.GoToAsync("..");
        }

        /// <summary>
        /// Checks run in a fixed order and return at the first failure, so only one message shows
        /// at a time. Null, empty and whitespace-only text all count as missing. Example: FirstName
        /// is "  " and LastName is empty; the message is "First Name is required." and LastName is
        /// not looked at. It returns true only after every check has passed.
        /// </summary>
        bool IsValid()
        {
            bool isValid = true;

            if (string.IsNullOrWhiteSpace(FirstName))
            {
                ValidationMessage = "First Name is required.";
                return false;
            }

            if (string.IsNullOrWhiteSpace(LastName))
            {
                ValidationMessage = "Last Name is required.";
                return false;
            }

            if (string.IsNullOrWhiteSpace(EmailAddress))
            {
                ValidationMessage = "Email is required.";
                return false;
            }

            if (string.IsNullOrWhiteSpace(Username))
            {
                ValidationMessage = "User Name is required.";
                return false;
            }

            if (string.IsNullOrWhiteSpace(Address))
            {
                ValidationMessage = "Address is required.";
                return false;
            }

            if (string.IsNullOrWhiteSpace(City))
            {
                ValidationMessage = "City is required.";
                return false;
            }

            // State and Country are objects picked from lists, so they are tested for null instead
            // of blank text.
            if (State == null)
            {
                ValidationMessage = "State is required.";
                return false;
            }

            if (Country == null)
            {
                ValidationMessage = "Country is required.";
                return false;
            }

            // Phone is checked before Zip. When both are blank, the phone message is the one
            // shown.
            if (string.IsNullOrWhiteSpace(Phone))
            {
                ValidationMessage = "Phone Number is required.";
                return false;
            }

            if (string.IsNullOrWhiteSpace(Zip))
            {
                ValidationMessage = "Zip is required.";
                return false;
            }

            // The acknowledgements are checked only after all the text and pick fields pass, in
            // the order they appear below.
            if (this.Over18 == false)
            {
                this.ValidationMessage = "You must acknowledge that you are over 18 and accept the terms and conditions.";
                return false;
            }

            if (this.NotGuillotineEmployee == false)
            {
                this.ValidationMessage = "You must acknowledge that you are not an employee.";
                return false;
            }

            if (this.NotOperatorEmployee == false)
            {
                this.ValidationMessage = "You must acknowledge that you are not an operator of a fantasy sports website offering paid contests.";
                return false;
            }

            if (this.NotAthlete == false)
            {
                this.ValidationMessage = "You must acknowledge and accept that you are not an athlete or associated with the NFL.";
                return false;
            }

            if (this.AllInfoCorrect == false)
            {
                this.ValidationMessage = "You must acknowledge and accept that all of your information is correct and accurate.";
                return false;
            }

            return isValid;
        }

        /// <summary>
        /// Works like a checkbox. Example: the first tap finds Active false, so it sets Active
        /// true, Inactive false, the RadioFrameActive style and Over18 true; a second tap reverses
        /// all four. Because the branch reads the Active flag, setting Over18 directly does not
        /// change which way the next tap goes.
        /// </summary>
        void Over18SettingChanged()
        {
            if (this.Over18OptionActive == true)
            {
                this.Over18OptionActive = false;
                this.Over18OptionInactive = true;
                this.Over18OptionFrameStyle = (Style)Xamarin.Forms.Application.Current.Resources["RadioFrameInactive"];
                this.Over18 = false;
            }
            else
            {
                this.Over18OptionActive = true;
                this.Over18OptionInactive = false;
                this.Over18OptionFrameStyle = (Style)Xamarin.Forms.Application.Current.Resources["RadioFrameActive"];
                this.Over18 = true;
            }
        }

        /// <summary>
        /// Same toggle pattern, driving NotGuillotineEmployee and its frame style.
        /// </summary>
        void NotEmployeeSettingChanged()
        {
            if (this.NotEmployeeOptionActive == true)
            {
                this.NotEmployeeOptionActive = false;
                this.NotEmployeeOptionInactive = true;
                this.NotEmployeeOptionFrameStyle = (Style)Xamarin.Forms.Application.Current.Resources["RadioFrameInactive"];
                this.NotGuillotineEmployee = false;
            }
            else
            {
                this.NotEmployeeOptionActive = true;
                this.NotEmployeeOptionInactive = false;
                this.NotEmployeeOptionFrameStyle = (Style)Xamarin.Forms.Application.Current.Resources["RadioFrameActive"];
                this.NotGuillotineEmployee = true;
            }
        }

        /// <summary>
        /// Same toggle pattern, driving NotOperatorEmployee and its frame style.
        /// </summary>
        void NotOperatorEmployeeSettingChanged()
        {
            if (this.NotOperatorEmployeeOptionActive == true)
            {
                this.NotOperatorEmployeeOptionActive = false;
                this.NotOperatorEmployeeOptionInactive = true;
                this.NotOperatorEmployeeOptionFrameStyle = (Style)Xamarin.Forms.Application.Current.Resources["RadioFrameInactive"];
                this.NotOperatorEmployee = false;
            }
            else
            {
                this.NotOperatorEmployeeOptionActive = true;
                this.NotOperatorEmployeeOptionInactive = false;
                this.NotOperatorEmployeeOptionFrameStyle = (Style)Xamarin.Forms.Application.Current.Resources["RadioFrameActive"];
                this.NotOperatorEmployee = true;
            }
        }

        /// <summary>
        /// Same toggle pattern, driving NotAthlete and its frame style.
        /// </summary>
        void NotAthleteSettingChanged()
        {
            if (this.NotAthleteOptionActive == true)
            {
                this.NotAthleteOptionActive = false;
                this.NotAthleteOptionInactive = true;
                this.NotAthleteOptionFrameStyle = (Style)Xamarin.Forms.Application.Current.Resources["RadioFrameInactive"];
                this.NotAthlete = false;
            }
            else
            {
                this.NotAthleteOptionActive = true;
                this.NotAthleteOptionInactive = false;
                this.NotAthleteOptionFrameStyle = (Style)Xamarin.Forms.Application.Current.Resources["RadioFrameActive"];
                this.NotAthlete = true;
            }
        }

        /// <summary>
        /// Same toggle pattern, driving AllInfoCorrect, the last acknowledgement IsValid checks.
        /// </summary>
        void AllInfoCorrectSettingChanged()
        {
            if (this.AllInfoCorrectOptionActive == true)
            {
                this.AllInfoCorrectOptionActive = false;
                this.AllInfoCorrectOptionInactive = true;
                this.AllInfoCorrectOptionFrameStyle = (Style)Xamarin.Forms.Application.Current.Resources["RadioFrameInactive"];
                this.AllInfoCorrect = false;
            }
            else
            {
                this.AllInfoCorrectOptionActive = true;
                this.AllInfoCorrectOptionInactive = false;
                this.AllInfoCorrectOptionFrameStyle = (Style)Xamarin.Forms.Application.Current.Resources["RadioFrameActive"];
                this.AllInfoCorrect = true;
            }
        }
    }
}
