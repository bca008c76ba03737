/*
 * Shows a popup that tapping the background or pressing back can't dismiss, and gives callers a
 * task that completes with "Closed" when it disappears.
 */
using System.Threading.Tasks;

namespace Guillotine.Views {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ConfirmChangeEmailAddressPopup : global::Rg.Plugins.Popup.Pages.PopupPage {
        
        TaskCompletionSource<string> _taskCompletionSource;
        
        /// <summary>
        /// A new source is made on each appearance, so read this only after the popup appears.
        /// </summary>
        public Task<string> PopupClosedTask => _taskCompletionSource.Task;
        
        public ConfirmChangeEmailAddressPopup () {
            this.InitializeComponent ();
            CloseWhenBackgroundIsClicked = false;
        }
        
        protected override void OnAppearing() {
            base.OnAppearing();
            _taskCompletionSource = new TaskCompletionSource<string>();
        }
        
        protected override void OnDisappearing() {
            base.OnDisappearing();
            // Completing here releases callers awaiting PopupClosedTask.
            _taskCompletionSource.SetResult("Closed");
        }
        
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so the popup stays open.
            return true;
        }
    }
}
