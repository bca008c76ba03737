/*
 * A popup that can't be closed by tapping the background or pressing back, and on disappearing
 * hands the text of lblBidGroupSerialized to whoever awaits PopupClosedTask.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class FAABDropPlayerPopup
    {
        private TaskCompletionSource<string> _taskCompletionSource;
        /// <summary>
        /// Read this only after OnAppearing, because the source is created there and a new one is
        /// made on each appearance.
        /// </summary>
        public Task<string> PopupClosedTask => _taskCompletionSource.Task;

        public FAABDropPlayerPopup()
        {
            try
            {
                InitializeComponent();
                this.CloseWhenBackgroundIsClicked = false;
            }
            catch (Exception)
            {
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            _taskCompletionSource = new TaskCompletionSource<string>();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            string serializedPlayer = lblBidGroupSerialized.Text;

            // Completes the awaited task, so the caller resumes with this label text.
            _taskCompletionSource.SetResult(serializedPlayer);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press.
            return true;
        }
    }
}
