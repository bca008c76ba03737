/*
 * Popup page that lets callers await its closing: each appearance creates a fresh completion
 * source, disappearance completes it with true, and the back button cannot dismiss it.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class MyTeamsFlyoutPopup : PopupPage
    {
        private System.Threading.Tasks.TaskCompletionSource<bool> _taskCompletionSource;

        public System.Threading.Tasks.Task<bool> PopupClosedTask { get { return _taskCompletionSource.Task; } }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Replaced on every appearance, so read PopupClosedTask after the popup has appeared.
            _taskCompletionSource = new System.Threading.Tasks.TaskCompletionSource<bool>();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            bool isClosed = true;
            _taskCompletionSource.SetResult(isClosed);
        }

        protected override bool OnBackButtonPressed()
        {
            // True marks the back press as handled, so it does not close the popup.
            return true;
        }
    }
}
