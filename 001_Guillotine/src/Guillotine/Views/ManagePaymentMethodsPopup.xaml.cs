/*
 * A payment-method popup that stays open until code closes it: tapping the background and pressing
 * the hardware back button are both ignored. Each time the popup appears it gets a fresh
 * completion source, and that source is completed when the popup disappears, so a caller can await
 * one showing at a time. Read PopupClosedTask only after the popup has appeared, because the field
 * is null until the first OnAppearing. The focus handlers reset every frame to the plain style and
 * then highlight the frame of the control that gained focus.
 */
using System.Threading.Tasks;

using Rg.Plugins.Popup.Pages;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManagePaymentMethodsPopup : PopupPage
    {
        /// <summary>
        /// This is replaced on every appearing, so a task read earlier belongs to an earlier
        /// showing.
        /// </summary>
        private TaskCompletionSource<bool> _taskCompletionSource;

        // Public task that will be awaited
        public Task<bool> PopupClosedTask => _taskCompletionSource.Task;

        public ManagePaymentMethodsPopup()
        {
            InitializeComponent();

            // Together with OnBackButtonPressed returning true, this means the popup can only be
            // closed from code.
            CloseWhenBackgroundIsClicked = false;
        }

        // Refresh the popup when it launches again
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Each showing needs a fresh source because SetResult throws on a source that is
            // already completed. Without this, a second disappearing would throw
            // InvalidOperationException.
            _taskCompletionSource = new TaskCompletionSource<bool>();
        }

        // Signal that the popup has closed
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The result is always true, whatever closed the popup, so awaiting the task only
            // tells the caller that it closed.
            _taskCompletionSource.SetResult(true);
        }

        // Hardware back button is ignored
        protected override bool OnBackButtonPressed()
        {
            // Return true so that the popup stays open
            return true;
        }

        #region -- Entry Functions --
        void Entry_Focused(object sender, FocusEventArgs e)
        {
            // Removing all border highlights
            CardNumberFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            // All twelve frames are reset, including those around pickers. This clears a picker's
            // highlight when focus moves from it to an entry.
            FirstNameFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            LastNameFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            AddressFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            Address2Frame.Style = (Style)Application.Current.Resources["LoginFrame"];
            CityFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            ZipFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            CreditCardFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            ExpiryMonthFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            ExpiryYearFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            StateFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            CountryFrame.Style = (Style)Application.Current.Resources["LoginFrame"];

            // Highlighting border to signify primary focus of input
            switch (((Entry)sender).StyleId)
            {
                // Cases are matched against the StyleId set on each entry. For example, focusing
                // CityEntry resets every frame and then makes only CityFrame active. An entry
                // whose StyleId matches no case leaves every frame plain.
                case "CardNumberEntry": CardNumberFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"]; break;
                case "FirstNameEntry": FirstNameFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"]; break;
                case "LastNameEntry": LastNameFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"]; break;
                case "AddressEntry": AddressFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"]; break;
                case "Address2Entry": Address2Frame.Style = (Style)Application.Current.Resources["LoginFrameActive"]; break;
                case "CityEntry": CityFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"]; break;
                case "ZipEntry": ZipFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"]; break;
            }
        }

        // Picker logic for focus
        void Picker_Focused(object sender, FocusEventArgs e)
        {
            // Removing all border highlights
            CardNumberFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            // The same full reset as in Entry_Focused, so moving between an entry and a picker
            // leaves only one frame highlighted.
            FirstNameFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            LastNameFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            AddressFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            Address2Frame.Style = (Style)Application.Current.Resources["LoginFrame"];
            CityFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            ZipFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            CreditCardFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            ExpiryMonthFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            ExpiryYearFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            StateFrame.Style = (Style)Application.Current.Resources["LoginFrame"];
            CountryFrame.Style = (Style)Application.Current.Resources["LoginFrame"];

            // Highlighting border to signify primary focus of input
            switch (((Picker)sender).StyleId)
            {
                // Picker StyleIds map to their frames in the same way. An unmatched picker leaves
                // no highlight at all.
                case "CreditCardPicker": CreditCardFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"]; break;
                case "ExpiryMonthPicker": ExpiryMonthFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"]; break;
                case "ExpiryYearPicker": ExpiryYearFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"]; break;
                case "StatePicker": StateFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"]; break;
                case "CountryPicker": CountryFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"]; break;
            }
        }
        #endregion
    }
}
