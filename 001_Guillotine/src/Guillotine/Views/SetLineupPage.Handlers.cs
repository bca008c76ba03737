using System;
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Xamarin.Forms;

namespace Guillotine.Views
{
    // The "MOVE" handlers of the swipe templates (Guillotine/Guillotine/Views/SetLineupPage.3.xaml.cs,
    // Guillotine/Views/SetLineupPage.2.xaml.cs) that no fragment declares: moving a bench player starts him,
    // moving a starting slot's player sits him, through the page's SetLineupViewModel.
    public partial class SetLineupPage : ContentPage
    {
        private void StartBenchPlayer_Tapped(object sender, EventArgs e)
        {
            if (BindingContext is SetLineupViewModel viewModel && (sender as BindableObject)?.BindingContext is RosteredPlayerViewModel player)
            {
                _ = viewModel.StartPlayerCommand.ExecuteAsync(player);
            }
        }

        private void MoveStartingPlayer_Tapped(object sender, EventArgs e)
        {
            if (BindingContext is SetLineupViewModel viewModel && (sender as BindableObject)?.BindingContext is StartingLineupSlotViewModel slot)
            {
                _ = viewModel.SitPlayerCommand.ExecuteAsync(slot.LineupRowIdentifier);
            }
        }
    }
}
