/*
 * Shows a roster popup whose starter and bench lists share one cell template, and which ignores
 * background taps and the back button. Callers await PopupClosedTask after the page appears; it
 * completes when the page disappears.
 */
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamRosterPopup : PopupPage
    {
        TaskCompletionSource<bool> _taskCompletionSource;

        public Task<bool> PopupClosedTask => _taskCompletionSource.Task;

        public TeamRosterPopup()
        {
            InitializeComponent ();

            // The rows are the page's own roster-slot cell (TeamRosterPopup.RosterSlotCell.xaml.cs).
            StartersListView.ItemTemplate = new DataTemplate(CreateRosterSlotCell);
            BenchListView.ItemTemplate = new DataTemplate(CreateRosterSlotCell);

            CloseWhenBackgroundIsClicked = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A new source is created on each appearance, so PopupClosedTask refers to the current
            // showing.
            _taskCompletionSource = new TaskCompletionSource<bool>();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _taskCompletionSource.SetResult(true);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, keeping the popup open.
            return true;
        }

        private void TeamImageButton_Clicked(object sender, EventArgs e)
        {
            // Focusing the picker lets the team image button open the picker's selection.
            TeamPicker.Focus();
        }
    }
}
