/*
 * Builds the league scoreboard page, sets a new LeagueScoreboardViewModel as its binding context
 * and gives its two lists their row templates. Rows in StandingsList are built in code by
 * CreateAliveTeamStandingsTemplate. Rows in ChoppedTeamsList come from a ChoppedTeamRowLoader,
 * which is handed the template, the list and this page.
 */
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeagueScoreboardPage : ContentPage
    {
        public LeagueScoreboardPage()
        {
            InitializeComponent();
            BindingContext = new LeagueScoreboardViewModel();

            // Alive-team rows are built in code, so any column change is made in
            // CreateAliveTeamStandingsTemplate.
            StandingsList.ItemTemplate = CreateAliveTeamStandingsTemplate();
            var choppedTeamTemplateLoader = new ChoppedTeamRowLoader();
            // The template is created before parentValues is filled because the array holds this
            // same template.
            var choppedTeamTemplate = new DataTemplate(choppedTeamTemplateLoader.LoadDataTemplate);
            choppedTeamTemplateLoader.parentValues = new object[] { choppedTeamTemplate, ChoppedTeamsList, this };
            choppedTeamTemplateLoader.root = this;
            ChoppedTeamsList.ItemTemplate = choppedTeamTemplate;
        }

        private static DataTemplate CreateAliveTeamStandingsTemplate()
        {
            // The lambda runs once per rendered row, so each row gets its own controls. Each
            // binding path resolves against that row's GuillotineAliveTeamStandingsRecord.
            return new DataTemplate(() =>
            {
                // The team name sits in the single Star column and takes the leftover width. Rank
                // and the three stat columns are Auto and size to their content.
                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };

                var rankFrame = new Frame { Padding = 0, HasShadow = false };
                // Binding by nameof makes a renamed record property fail at compile time instead
                // of leaving a blank binding.
                rankFrame.SetBinding(VisualElement.BackgroundColorProperty, nameof(GuillotineAliveTeamStandingsRecord.RankBackgroundColor));

                var rankLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                rankLabel.SetBinding(Label.TextProperty, nameof(GuillotineAliveTeamStandingsRecord.Rank));
                rankLabel.SetBinding(Label.TextColorProperty, nameof(GuillotineAliveTeamStandingsRecord.RankTextColor));
                rankFrame.Content = rankLabel;

                var teamNameLabel = new Label { VerticalTextAlignment = TextAlignment.Center };
                teamNameLabel.SetBinding(Label.TextProperty, nameof(GuillotineAliveTeamStandingsRecord.TeamName));

                var averagePointsLabel = new Label { VerticalTextAlignment = TextAlignment.Center };
                averagePointsLabel.SetBinding(Label.TextProperty, nameof(GuillotineAliveTeamStandingsRecord.AveragePointsPerWeek));

                var faabLabel = new Label { VerticalTextAlignment = TextAlignment.Center };
                faabLabel.SetBinding(Label.TextProperty, nameof(GuillotineAliveTeamStandingsRecord.FAABFundsAvailable));

                var nearMissesLabel = new Label { VerticalTextAlignment = TextAlignment.Center };
                nearMissesLabel.SetBinding(Label.TextProperty, nameof(GuillotineAliveTeamStandingsRecord.NumberOfNearMisses));

                // Each Add puts one control in a column of row 0, in order from column 0 to column
                // 4.
                grid.Children.Add(rankFrame, 0, 0);
                grid.Children.Add(teamNameLabel, 1, 0);
                grid.Children.Add(averagePointsLabel, 2, 0);
                grid.Children.Add(faabLabel, 3, 0);
                grid.Children.Add(nearMissesLabel, 4, 0);

                return grid;
            });
        }
    }
}
