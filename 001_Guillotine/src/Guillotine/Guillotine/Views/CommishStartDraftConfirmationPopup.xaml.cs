using Guillotine.ViewModels;
using Rg.Plugins.Popup.Pages;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Guillotine.Views
{
    public partial class CommishStartDraftConfirmationPopup : PopupPage
    {
        TaskCompletionSource<string> _taskCompletionSource;
        /// <summary>
        /// Valid only after OnAppearing has created the source.
        /// </summary>
        public Task<string> PopupClosedTask { get { return _taskCompletionSource.Task; } }

        public CommishStartDraftConfirmationPopup()
        {
            InitializeComponent();
            // Together with the back-button override, background taps and the back button cannot
            // close this popup.
            this.CloseWhenBackgroundIsClicked = false;
        }

        protected override void OnAppearing()
        {
            // A new source each showing, so a task taken earlier is not completed by later closes.
            _taskCompletionSource = new TaskCompletionSource<string>();

            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // set popup action results
            var result = lblPopupCloseAction.Text;
            // The close-action label text becomes the result.
            _taskCompletionSource.SetResult(result);
        }

        protected override bool OnBackButtonPressed()
        {
            // Return true if you don't want to close this popup page when a back button is pressed
            return true;
        }
    }
}
