/*
 * Shows a popup whose result, the text of a hidden bid label, completes an awaitable task when the
 * page disappears; it also hands the view model a callback to empty the search bar and keeps
 * background taps and the back button from closing it.
 */
using System;
using System.Threading.Tasks;
using Guillotine.ViewModels;
using Rg.Plugins.Popup.Interfaces;
using Rg.Plugins.Popup.Pages;
using Syncfusion.SfListView.XForms;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FAABAddPlayerPopup : PopupPage
    {
        TaskCompletionSource<string> _taskCompletionSource;
        FAABAddPlayerPopupViewModel viewModel;

        public Task<string> PopupClosedTask => _taskCompletionSource.Task;

        FAABAddPlayerPopupViewModel ViewModel =>
            BindingContext as FAABAddPlayerPopupViewModel;


        public FAABAddPlayerPopup()
        {
            InitializeComponent();
            ClearSearchBarText(this, new EventArgs());
            CloseWhenBackgroundIsClicked = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Each appearance replaces the completion source, so callers should read
            // PopupClosedTask after the page appears.
            _taskCompletionSource = new TaskCompletionSource<string>();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            var serializedBidId = lblBidGroupSerialized.Text;
            // SetResult throws if this source has already completed.
            _taskCompletionSource.SetResult(serializedBidId);
        }
        public void ClearSearchBarText(object sender, EventArgs e)
        {
            // The view model keeps this closure to clear the search bar later.
            ViewModel.ClearSearchBarText = () => {
                if (srcBar != null)
                    srcBar.Text = "";
            };
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press handled, so back does not close the popup.
            return true;
        }
    }
}
