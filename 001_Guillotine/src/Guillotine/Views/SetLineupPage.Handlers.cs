using System;
using Guillotine.Services;
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Xamarin.Forms;

namespace Guillotine.Views
{
    // The handlers of the page's "MOVE" buttons (named by the swipe templates Guillotine/Guillotine/Views/SetLineupPage.RightSwipeTemplate.xaml.cs
    // and Guillotine/Views/SetLineupPage.MoveStartingPlayerView.xaml.cs) and of its "EDIT LINEUP" button: MOVE puts the
    // row's player in action mode (his possible targets are then tapped), EDIT LINEUP opens the "EditLineupPage" route that
    // AppShell registers. The page also hands its view model the LineupChangeScrollUp action the view model calls.
    public partial class SetLineupPage : ContentPage
    {
        private void StartBenchPlayer_Tapped(object sender, EventArgs e)
        {
            // Only a sender whose BindingContext is a RosteredPlayerViewModel starts action mode.
            // Any other tap is ignored.
            if (BindingContext is SetLineupViewModel viewModel && (sender as BindableObject)?.BindingContext is RosteredPlayerViewModel player)
            {
                // The returned task is discarded, so the handler returns before action mode is set
                // up.
                _ = viewModel.SwitchToActionModeForBenchPlayerCommand.ExecuteAsync(player);
            }
        }

        private void MoveStartingPlayer_Tapped(object sender, EventArgs e)
        {
            if (BindingContext is SetLineupViewModel viewModel && (sender as BindableObject)?.BindingContext is StartingLineupSlotViewModel slot)
            {
                _ = viewModel.SwitchToActionModeForStartingSlotCommand.ExecuteAsync(slot);
            }
        }

        private async void EditLineup_Clicked(object sender, EventArgs e)
        {
            await NavigationUtility.GoToAsync(nameof(EditLineupPage));
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is SetLineupViewModel viewModel)
            {
                // This is set here, not in the constructor, because OnAppearing assigns a new view
                // model each time. Each new one needs the scroll-to-top action.
                viewModel.LineupChangeScrollUp = () => scrollview.ScrollToAsync(0, 0, true);
            }
        }
    }
}
