/*
 * Shows a popup page that collects a deposit amount and card and billing details. It gives callers
 * a task that completes when the popup goes away. OnAppearing creates that completion source and
 * OnDisappearing completes it with true, so awaiting code resumes once the page is removed.
 * Neither a background tap nor the hardware back button dismisses it. The two focus handlers share
 * one styling scheme: every field frame is reset to the plain style, then the focused control's
 * frame gets the active style.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddFundsPopup : PopupPage
    {
        /// <summary>
        /// Null until OnAppearing first runs, and replaced on every later appearance.
        /// </summary>
        private TaskCompletionSource<bool> _taskCompletionSource;
        /// <summary>
        /// Reading this before the popup has appeared dereferences a null source, so callers should
        /// take the task after pushing the page. Each appearance yields a fresh task.
        /// </summary>
        public Task<bool> PopupClosedTask => _taskCompletionSource.Task;
        public AddFundsPopup()
        {
            try
            {
                InitializeComponent();
                // Inserting at index 0 puts the generated layout ahead of any children already
                // declared in the XAML container.
                AddFundsContent.Children.Insert(0, CreateAddFundsLayout());
                // Together with OnBackButtonPressed, this keeps the popup open until code removes
                // it.
                this.CloseWhenBackgroundIsClicked = false;
            }
            catch(Exception ex)
            {

            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A new source per appearance means a reused popup instance hands out a new,
            // uncompleted task each time it is shown.
            _taskCompletionSource = new TaskCompletionSource<bool>();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The result is always true, so awaiting code learns only that the popup closed, not
            // how.
            _taskCompletionSource.SetResult(true);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the popup stays open.
            return true;
        }

        /// <summary>
        /// The sender must be an Entry, or the cast below throws. All thirteen frames are reset
        /// first, so the previously highlighted frame, including a picker's, loses its active
        /// style.
        /// </summary>
        private void Entry_Focused(object sender, FocusEventArgs e)
        {
            DepositAmountFrame.Style= (Style)Application.Current.Resources["LoginFrame"];

            CardNumberFrame.Style = (Style)Application.Current.Resources["LoginFrame"];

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

            // StyleId picks which frame to highlight: focusing "ZipEntry" restyles ZipFrame only.
            // An unmatched StyleId leaves every frame plain.
            switch (((Entry)sender).StyleId)
            {
                case "DepositAmountEntry":
                    DepositAmountFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"];
                    break;
                case "CardNumberEntry":
                    CardNumberFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"];
                    break;
                case "FirstNameEntry":
                    FirstNameFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"];
                    break;
                case "LastNameEntry":
                    LastNameFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"];
                    break;
                case "AddressEntry":
                    AddressFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"];
                    break;
                case "Address2Entry":
                    Address2Frame.Style = (Style)Application.Current.Resources["LoginFrameActive"];
                    break;
                case "CityEntry":
                    CityFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"];
                    break;
                case "ZipEntry":
                    ZipFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"];
                    break;
            }
        }

        /// <summary>
        /// Same scheme as Entry_Focused but for Picker senders. Resetting all frames clears a
        /// highlight left by an entry.
        /// </summary>
        private void Picker_Focused(object sender, FocusEventArgs e)
        {
            DepositAmountFrame.Style = (Style)Application.Current.Resources["LoginFrame"];

            CardNumberFrame.Style = (Style)Application.Current.Resources["LoginFrame"];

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

            // Only the five picker frames can be activated here. Any other StyleId leaves every
            // frame in the plain style.
            switch (((Picker)sender).StyleId)
            {
                case "CreditCardPicker":
                    CreditCardFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"];
                    break;
                case "ExpiryMonthPicker":
                    ExpiryMonthFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"];
                    break;
                case "ExpiryYearPicker":
                    ExpiryYearFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"];
                    break;
                case "StatePicker":
                    StateFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"];
                    break;
                case "CountryPicker":
                    CountryFrame.Style = (Style)Application.Current.Resources["LoginFrameActive"];
                    break;
            }
        }
    }
}
