// Stand-in for Syncfusion.SfPopupLayout (not served here): the popup layout, which the phone asks as an alert.
using Xamarin.Forms;

namespace Syncfusion.XForms.PopupLayout
{
    public enum AppearanceMode
    {
        OneButton,
        TwoButton
    }

    public class PopupView
    {
        public AppearanceMode AppearanceMode { get; set; }

        public string HeaderTitle { get; set; }

        public string AcceptButtonText { get; set; } = "ACCEPT";

        public string DeclineButtonText { get; set; } = "DECLINE";

        public System.Windows.Input.ICommand AcceptCommand { get; set; }

        public System.Windows.Input.ICommand DeclineCommand { get; set; }
    }

    // Opening the popup asks the phone's alert: Caption as its title, the header as its message, and the popup's buttons.
    public class SfPopupLayout : ContentView
    {
        public SfPopupLayout()
        {
            Licensing.SyncfusionLicenseProvider.ValidateLicense();
        }

        public static readonly BindableProperty IsOpenProperty =
            BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SfPopupLayout), false,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    // Only opening acts here: setting IsOpen to false leaves an alert already on
                    // screen until it is answered, whereas the library closes its popup.
                    if ((bool)newValue)
                    {
                        ((SfPopupLayout)bindable).Ask();
                    }
                });

        public string Caption { get; set; }

        public PopupView PopupView { get; } = new PopupView();

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        async void Ask()
        {
            // The library draws the popup in its own layout, but the stub needs a main page;
            // without one, IsOpen stays true, so setting it to true again shows nothing.
            var page = Application.Current?.MainPage;
            if (page == null)
            {
                return;
            }
            var view = PopupView;
            bool accepted;
            if (view.AppearanceMode == AppearanceMode.TwoButton)
            {
                accepted = await page.DisplayAlert(Caption, view.HeaderTitle, view.AcceptButtonText, view.DeclineButtonText);
            }
            else
            {
                await page.DisplayAlert(Caption, view.HeaderTitle, view.AcceptButtonText);
                accepted = true;
            }
            if (!IsOpen)
            {
                return;
            }
            IsOpen = false;
            var command = accepted ? view.AcceptCommand : view.DeclineCommand;
            if (command != null && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }
    }
}
