/*
 * Gives the registration form focus highlighting. When an entry or picker gains focus, its handler
 * first sets all twelve field frames back to the shared "LoginFrame" style from the application
 * resources, then gives the frame matching the focused control's StyleId the "LoginFrameActive"
 * style. The two handlers share that reset, so whichever control gained focus last is the only
 * highlighted frame, whether it is an entry or a picker.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationPage : ContentPage
    {
        /// <summary>
        /// InitializeComponent creates the named frames that both focus handlers restyle, so it has
        /// to run before either handler can touch them.
        /// </summary>
        public RegistrationPage()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Resetting every frame before activating one clears the previous highlight without
        /// tracking which control had focus. For example, moving focus from CityEntry to ZipEntry
        /// sets CityFrame back to LoginFrame and then sets ZipFrame to LoginFrameActive.
        /// </summary>
        void Entry_Focused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            FirstNameFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            LastNameFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            EmailAddressFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            UsernameFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            PasswordFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            AddressFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            Address2Frame.Style = (Style)Application.Current.Resources["LoginFrame"];
            CityFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            StateFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            CountryFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            ZipFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            PhoneFrame.Style = (Style)Application.Current.Resources["LoginFrame"];

            // The sender is cast straight to Entry, and its StyleId is compared by exact,
            // case-sensitive string equality. An unmatched StyleId leaves all frames in the
            // inactive style. Ten entries are matched here; StateFrame and CountryFrame are reset
            // but never activated, because the pickers handle those two.
            if (((Xamarin.Forms.Entry)sender).StyleId == "FirstNameEntry") { FirstNameFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"]; }
            if (((Xamarin.Forms.Entry)sender).StyleId == "LastNameEntry") { LastNameFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"]; }
            if (((Xamarin.Forms.Entry)sender).StyleId == "EmailAddressEntry") { EmailAddressFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"]; }
            if (((Xamarin.Forms.Entry)sender).StyleId == "UsernameEntry") { UsernameFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"]; }
            if (((Xamarin.Forms.Entry)sender).StyleId == "PasswordEntry") { PasswordFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"]; }
            if (((Xamarin.Forms.Entry)sender).StyleId == "AddressEntry") { AddressFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"]; }
            if (((Xamarin.Forms.Entry)sender).StyleId == "Address2Entry") { Address2Frame.Style = (Style)Application.Current.Resources["LoginFrameActive"]; }
            if (((Xamarin.Forms.Entry)sender).StyleId == "CityEntry") { CityFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"]; }
            if (((Xamarin.Forms.Entry)sender).StyleId == "ZipEntry") { ZipFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"]; }
            if (((Xamarin.Forms.Entry)sender).StyleId == "PhoneEntry") { PhoneFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"]; }
        }
        /// <summary>
        /// Resets the same twelve frames as Entry_Focused, so a highlight left on an entry's frame
        /// is cleared when a picker takes focus.
        /// </summary>
        void Picker_Focused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            FirstNameFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            LastNameFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            EmailAddressFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            UsernameFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            PasswordFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            AddressFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            Address2Frame.Style = (Style)Application.Current.Resources["LoginFrame"];
            CityFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            StateFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            CountryFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            ZipFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            PhoneFrame.Style = (Style)Application.Current.Resources["LoginFrame"];


            // The sender is cast to Picker, and only the StateFrame and CountryFrame are
            // activated, by exact StyleId match. Any other picker leaves every frame inactive.
            if (((Xamarin.Forms.Picker)sender).StyleId == "StatePicker") { StateFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"]; }
            if (((Xamarin.Forms.Picker)sender).StyleId == "CountryPicker") { CountryFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"]; }
        }
    }
}
