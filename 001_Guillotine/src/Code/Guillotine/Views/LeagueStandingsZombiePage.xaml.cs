/*
 * Xamarin.Forms page that shows league standings through a LeagueStandingsViewModel it creates and
 * sets as its binding context. Tapping a team row clears the list selection and passes that row's
 * standings item to the view model's team details command, and the refresh button runs its force
 * refresh command. Both handlers cast BindingContext back to LeagueStandingsViewModel, so a
 * binding context of another type makes them throw.
 */
using Guillotine.Models;
using Guillotine.Popups;
using Guillotine.Renderers;
using Guillotine.Shared.Models;
using Guillotine.Shared.ViewModels;
using Guillotine.ViewModels;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeagueStandingsZombiePage : ContentPage
    {
        public LeagueStandingsZombiePage()
        {
            InitializeComponent();
            BindingContext = new LeagueStandingsViewModel();
        }

        /// <summary>
        /// Builds a list row in code: five labels stacked vertically, each bound by property name
        /// to a GuillotineHumanTeamStandings item, wrapped in a ViewCell so a ListView can use it.
        /// </summary>
        private static DataTemplate CreateTeamStandingsTemplate()
        {
            return new DataTemplate(() =>
            {
                var teamNameLabel = new Label();
                // nameof keeps each binding path matched to the property name if the property is
                // renamed.
                teamNameLabel.SetBinding(Label.TextProperty, nameof(GuillotineHumanTeamStandings.TeamName));

                var averagePointsLabel = new Label();
                averagePointsLabel.SetBinding(Label.TextProperty, nameof(GuillotineHumanTeamStandings.AveragePointsPerWeek));

                var faabFundsLabel = new Label();
                faabFundsLabel.SetBinding(Label.TextProperty, nameof(GuillotineHumanTeamStandings.FAABFundsAvailable));

                var humansInfectedLabel = new Label();
                humansInfectedLabel.SetBinding(Label.TextProperty, nameof(GuillotineHumanTeamStandings.HumansInfected));

                var winsLabel = new Label();
                winsLabel.SetBinding(Label.TextProperty, nameof(GuillotineHumanTeamStandings.Wins));

                var layout = new StackLayout
                {
                    Children =
                    {
                        teamNameLabel,
                        averagePointsLabel,
                        faabFundsLabel,
                        humansInfectedLabel,
                        winsLabel
                    }
                };

                return new ViewCell { View = layout };
            });
        }

        private void TeamsListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // A tapped item of any other type becomes null here and is then ignored.
            var item = e.Item as GuillotineHumanTeamStandings;
            ((ListView)sender).SelectedItem = null;
            if (item != null)
            {
                LeagueStandingsViewModel vm = (LeagueStandingsViewModel)BindingContext;
                vm.TeamDetailsCommand.Execute(item);
            }
        }

        private void Refresh_Clicked(object sender, EventArgs e)
        {
            LeagueStandingsViewModel vm = (LeagueStandingsViewModel)BindingContext;
            vm.ForceRefreshCommand.Execute(null);
        }
    }
}
