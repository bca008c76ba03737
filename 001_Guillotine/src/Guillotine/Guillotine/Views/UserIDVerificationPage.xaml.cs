/*
 * Builds, in code, a form page where a user enters their name, date of birth, address and phone
 * number. Each input is bound by property path to a UserIDVerificationViewModel that becomes the
 * page's binding context. View-model flags decide whether the form, the submit button, the lower
 * close button and the busy indicator are shown. The page's Appearing event is routed to a
 * view-model command, and both close buttons share one command.
 */
using Guillotine.ViewModels;

using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Guillotine.Views
{
    public partial class UserIDVerificationPage : global::Xamarin.Forms.ContentPage
    {
        /// <summary>
        /// BuildLayout runs before BindingContext is assigned. The bindings it creates are resolved
        /// against whatever context the page gets later, so the view model's values reach the
        /// controls once the assignment below runs.
        /// </summary>
        public UserIDVerificationPage()
        {
            BuildLayout();
            BindingContext = new UserIDVerificationViewModel();
        }

        /// <summary>
        /// Fills the page's element fields by loading the page's XAML and looking up each element
        /// by its x:Name. A name not present in the loaded markup leaves its field null.
        /// </summary>
        private void __InitComponentRuntime()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::Guillotine.Views.UserIDVerificationPage));
            // This name refers to the page itself, typed as a ContentPage.
            GuillotineUserIDVerificationPage =
                this.FindByName<global::Xamarin.Forms.ContentPage>("GuillotineUserIDVerificationPage");
            FirstNameFrame = this.FindByName<global::Xamarin.Forms.Frame>("FirstNameFrame");
            FirstNameEntry = this.FindByName<global::Xamarin.Forms.Entry>("FirstNameEntry");
            LastNameFrame = this.FindByName<global::Xamarin.Forms.Frame>("LastNameFrame");
            LastNameEntry = this.FindByName<global::Xamarin.Forms.Entry>("LastNameEntry");
            DOBFrame = this.FindByName<global::Xamarin.Forms.Frame>("DOBFrame");
            DOB = this.FindByName<global::Xamarin.Forms.DatePicker>("DOB");
            AddressFrame = this.FindByName<global::Xamarin.Forms.Frame>("AddressFrame");
            AddressEntry = this.FindByName<global::Xamarin.Forms.Entry>("AddressEntry");
            Address2Frame = this.FindByName<global::Xamarin.Forms.Frame>("Address2Frame");
            Address2Entry = this.FindByName<global::Xamarin.Forms.Entry>("Address2Entry");
            CityFrame = this.FindByName<global::Xamarin.Forms.Frame>("CityFrame");
            CityEntry = this.FindByName<global::Xamarin.Forms.Entry>("CityEntry");
            StateFrame = this.FindByName<global::Xamarin.Forms.Frame>("StateFrame");
            CountryFrame = this.FindByName<global::Xamarin.Forms.Frame>("CountryFrame");
            ZipFrame = this.FindByName<global::Xamarin.Forms.Frame>("ZipFrame");
            ZipEntry = this.FindByName<global::Xamarin.Forms.Entry>("ZipEntry");
            PhoneFrame = this.FindByName<global::Xamarin.Forms.Frame>("PhoneFrame");
            PhoneEntry = this.FindByName<global::Xamarin.Forms.Entry>("PhoneEntry");
            ActivityIndicator = this.FindByName<global::Xamarin.Forms.ActivityIndicator>("ActivityIndicator");
        }

        /// <summary>
        /// Creates every control in code, stores the named ones in the page's element fields, wires
        /// their bindings and sets the page content.
        /// </summary>
        private void BuildLayout()
        {
            // Points the field at the page itself, matching what the name lookup would return.
            GuillotineUserIDVerificationPage = this;

            // Executes the view model's PageAppearingCommand each time the page raises Appearing.
            var appearingBehavior = new EventToCommandBehavior { EventName = "Appearing" };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(UserIDVerificationViewModel.PageAppearingCommand));
            Behaviors.Add(appearingBehavior);

            // The top close button has no visibility binding, so it stays shown even while the
            // form is hidden. The lower close button shares its command but is shown only when
            // ShowCloseButton is true.
            var headerCloseButton = new Button { Text = "Close" };
            headerCloseButton.SetBinding(Button.CommandProperty, nameof(UserIDVerificationViewModel.CloseCommand));

            // Paths such as "UserInfo.FirstName" are dotted. The binding reads the view model's
            // UserInfo property and then that object's FirstName, and Entry.Text binds two-way by
            // default.
            FirstNameEntry = CreateEntry("First Name", "UserInfo.FirstName");
            FirstNameFrame = new Frame { Content = FirstNameEntry };

            LastNameEntry = CreateEntry("Last Name", "UserInfo.LastName");
            LastNameFrame = new Frame { Content = LastNameEntry };

            // Unlike the text fields, the date binds to DateOfBirth directly on the view model
            // rather than under UserInfo.
            DOB = new DatePicker();
            DOB.SetBinding(DatePicker.DateProperty, nameof(UserIDVerificationViewModel.DateOfBirth));
            DOBFrame = new Frame { Content = DOB };

            AddressEntry = CreateEntry("Address", "UserInfo.AddressLine1");
            AddressFrame = new Frame { Content = AddressEntry };

            Address2Entry = CreateEntry("Address 2", "UserInfo.AddressLine2");
            Address2Frame = new Frame { Content = Address2Entry };

            CityEntry = CreateEntry("City", "UserInfo.City");
            CityFrame = new Frame { Content = CityEntry };

            // The picker lists the items from States and binds two-way to State through
            // SelectedItem. A State value that is not one of the listed items shows no selection.
            var statePicker = new Picker { Title = "State" };
            statePicker.SetBinding(Picker.ItemsSourceProperty, nameof(UserIDVerificationViewModel.States));
            statePicker.SetBinding(Picker.SelectedItemProperty, nameof(UserIDVerificationViewModel.State));
            StateFrame = new Frame { Content = statePicker };

            var countryPicker = new Picker { Title = "Country" };
            countryPicker.SetBinding(Picker.ItemsSourceProperty, nameof(UserIDVerificationViewModel.Countries));
            countryPicker.SetBinding(Picker.SelectedItemProperty, nameof(UserIDVerificationViewModel.Country));
            CountryFrame = new Frame { Content = countryPicker };

            ZipEntry = CreateEntry("Postal Code", "UserInfo.PostalCode");
            ZipFrame = new Frame { Content = ZipEntry };

            PhoneEntry = CreateEntry("Phone Number", "UserInfo.PhoneNumber");
            // The telephone keyboard only changes the on-screen keyboard. It does not restrict or
            // format what is typed.
            PhoneEntry.Keyboard = Keyboard.Telephone;
            PhoneFrame = new Frame { Content = PhoneEntry };

            // Shows ValidationMessage in red, and an empty or null message leaves the label blank.
            var validationLabel = new Label { TextColor = Color.Red };
            validationLabel.SetBinding(Label.TextProperty, nameof(UserIDVerificationViewModel.ValidationMessage));

            var submitButton = new Button { Text = "Submit" };
            submitButton.SetBinding(IsVisibleProperty, nameof(UserIDVerificationViewModel.ShowSubmitButton));
            submitButton.SetBinding(Button.CommandProperty, nameof(UserIDVerificationViewModel.UpdateUserDetailsCommand));

            // The order of the children fixes the on-screen order. The whole form, including the
            // validation label and submit button, hides together when ShowUserDetailsForm is
            // false.
            var form = new StackLayout
            {
                Children =
                {
                    FirstNameFrame,
                    LastNameFrame,
                    DOBFrame,
                    AddressFrame,
                    Address2Frame,
                    CityFrame,
                    StateFrame,
                    CountryFrame,
                    ZipFrame,
                    PhoneFrame,
                    validationLabel,
                    submitButton
                }
            };
            form.SetBinding(IsVisibleProperty, nameof(UserIDVerificationViewModel.ShowUserDetailsForm));

            var closeButton = new Button { Text = "Close" };
            closeButton.SetBinding(IsVisibleProperty, nameof(UserIDVerificationViewModel.ShowCloseButton));
            closeButton.SetBinding(Button.CommandProperty, nameof(UserIDVerificationViewModel.CloseCommand));

            // Because both IsRunning and IsVisible bind to IsBusy, the indicator spins and appears
            // only while the view model reports busy.
            ActivityIndicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            ActivityIndicator.SetBinding(global::Xamarin.Forms.ActivityIndicator.IsRunningProperty, nameof(UserIDVerificationViewModel.IsBusy));
            ActivityIndicator.SetBinding(IsVisibleProperty, nameof(UserIDVerificationViewModel.IsBusy));

            // Both children sit in the grid's single default cell, and the later child draws on
            // top. This places the centred indicator over the scrolling content rather than below
            // it.
            Content = new Grid
            {
                Children =
                {
                    new ScrollView
                    {
                        Content = new StackLayout
                        {
                            Children = { headerCloseButton, form, closeButton }
                        }
                    },
                    ActivityIndicator
                }
            };
        }

        /// <summary>
        /// Returns an Entry showing the given placeholder, with its Text bound to the given path on
        /// the page's binding context.
        /// </summary>
        private static Entry CreateEntry(string placeholder, string path)
        {
            var entry = new Entry { Placeholder = placeholder };
            entry.SetBinding(Entry.TextProperty, path);
            return entry;
        }
    }
}
