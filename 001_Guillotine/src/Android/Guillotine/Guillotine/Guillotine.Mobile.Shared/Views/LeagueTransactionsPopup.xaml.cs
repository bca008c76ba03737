/*
 * Popup page that binds its view model's commands and team list to the XAML elements in code, so
 * that appearing, tapping the background and picking a team all reach the view model.
 */
using MvvmHelpers.Commands;

using Guillotine.Shared.Models;
using Guillotine.ViewModels;


using FFImageLoading.Forms;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class LeagueTransactionsPopup : PopupPage
    {
        public LeagueTransactionsPopup(LeagueTransactionsPopupViewModel viewModel)
        {
            // Must run first, since it creates the named elements that ApplyBindings uses.
            InitializeComponent();

            BindingContext = viewModel;

            ApplyBindings();
        }

        void ApplyBindings()
        {
            // Turns the Appearing event into a call of PageAppearingCommand.
            var appearingBehavior = new EventToCommandBehavior { EventName = nameof(Appearing) };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(LeagueTransactionsPopupViewModel.PageAppearingCommand));
            GuillotineLeagueTransactionsPopup.Behaviors.Add(appearingBehavior);

            // A tap outside the popup content runs CloseCommand.
            GuillotineLeagueTransactionsPopup.SetBinding(BackgroundClickedCommandProperty, nameof(LeagueTransactionsPopupViewModel.CloseCommand));

            TeamsPicker.SetBinding(Picker.ItemsSourceProperty, nameof(LeagueTransactionsPopupViewModel.LeagueTeams));
            // Two-way, so choosing a team in the picker writes it back to ViewingTeam.
            TeamsPicker.SetBinding(Picker.SelectedItemProperty, nameof(LeagueTransactionsPopupViewModel.ViewingTeam), BindingMode.TwoWay);
        }
    }
}
