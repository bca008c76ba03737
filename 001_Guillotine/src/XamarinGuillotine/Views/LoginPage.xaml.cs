/*
 * Highlights whichever login field has focus by giving its frame the active style from application
 * resources and resetting the other frame to the plain style, so only one frame looks active at a
 * time.
 */
using Guillotine.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The cast assumes the sender is an Entry; any other StyleId leaves both frames as they
        /// are.
        /// </summary>
        void Entry_Focused(object sender, FocusEventArgs e)
        {
            switch (((Entry)sender).StyleId)
            {
                // Both frames are set in each case, so moving focus between fields clears the
                // earlier highlight.
                case "EmailAddressEntry":
                    EmailAddressFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"];
                    PasswordFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
                    break;
                case "PasswordEntry":
                    EmailAddressFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
                    PasswordFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"];
                    break;
            }
        }
    }
}
