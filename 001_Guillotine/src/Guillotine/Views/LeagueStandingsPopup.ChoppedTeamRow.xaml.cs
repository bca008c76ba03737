/*
 * Builds the view for one row of the chopped-team standings: a four-column grid showing week and
 * team name, average points, near misses and wins, followed by a thin separator line. Every label
 * binds by property name to a GuillotineChoppedTeamStandingsRecord, so the row shows whatever
 * record becomes its binding context. Styles and colours come from FindResource, which looks in
 * the page's own resources before the application's.
 */
using Guillotine.Shared.Models;

using Xamarin.Forms;

namespace Guillotine.Views
{
    public partial class LeagueStandingsPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Builds one row of the chopped team standings list.
        /// </summary>
        private View LoadDataTemplate()
        {
            // The outer vertical stack puts the grid above the separator, so every row ends with a
            // dividing line.
            var rowLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var grid = new Grid
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Padding = new Thickness(10, 0, 10, 0)
            };
            // There is one fixed 40-unit row, and the star column takes whatever width is left
            // after the three fixed columns use 80 + 60 + 60 = 200 units.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });

            var teamLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };
            // Row and column are attached properties, so setting them before the view is added
            // still places it in the first cell.
            Grid.SetRow(teamLayout, 0);
            Grid.SetColumn(teamLayout, 0);

            var weekLabel = new Label
            {
                Style = (Style)FindResource("TableData")
            };
            // None of these bindings sets a Source, so they resolve against the view's inherited
            // BindingContext.
            weekLabel.SetBinding(Label.TextProperty, new Binding(nameof(GuillotineChoppedTeamStandingsRecord.LeagueWeek)));
            teamLayout.Children.Add(weekLabel);

            var dashLabel = new Label
            {
                Text = " - ",
                Style = (Style)FindResource("TableData")
            };
            teamLayout.Children.Add(dashLabel);

            var teamNameLabel = new Label
            {
                Style = (Style)FindResource("TeamLink")
            };
            teamNameLabel.SetBinding(Label.TextProperty, new Binding(nameof(GuillotineChoppedTeamStandingsRecord.TeamName)));
            teamLayout.Children.Add(teamNameLabel);

            grid.Children.Add(teamLayout);

            var averageLabel = new Label
            {
                Style = (Style)FindResource("TableData"),
                TextColor = (Color)FindResource("Silver4")
            };
            Grid.SetRow(averageLabel, 0);
            Grid.SetColumn(averageLabel, 1);
            // The F2 format shows two decimals, so an average of 93.456 displays as "93.46".
            averageLabel.SetBinding(Label.TextProperty, new Binding(nameof(GuillotineChoppedTeamStandingsRecord.AveragePointsPerWeek), stringFormat: "{0:F2}"));
            grid.Children.Add(averageLabel);

            var nearMissesLabel = new Label
            {
                Style = (Style)FindResource("TableData"),
                TextColor = (Color)FindResource("Silver4")
            };
            Grid.SetRow(nearMissesLabel, 0);
            Grid.SetColumn(nearMissesLabel, 2);
            nearMissesLabel.SetBinding(Label.TextProperty, new Binding(nameof(GuillotineChoppedTeamStandingsRecord.NumberOfNearMisses)));
            grid.Children.Add(nearMissesLabel);

            var winsLabel = new Label
            {
                Style = (Style)FindResource("TableData"),
                TextColor = (Color)FindResource("Silver4")
            };
            Grid.SetRow(winsLabel, 0);
            Grid.SetColumn(winsLabel, 3);
            winsLabel.SetBinding(Label.TextProperty, new Binding(nameof(GuillotineChoppedTeamStandingsRecord.Wins)));
            grid.Children.Add(winsLabel);

            rowLayout.Children.Add(grid);

            // The separator is a one-unit-high BoxView spanning the row's width.
            rowLayout.Children.Add(new BoxView
            {
                Margin = new Thickness(0, 0, 0, 0),
                BackgroundColor = (Color)FindResource("SeparatorNavy"),
                HeightRequest = 1
            });

            return rowLayout;
        }

        /// <summary>
        /// Page-level resources win over application-level ones that share a key.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // If the key is in neither dictionary, the application indexer throws instead of
            // returning null, and the caller's cast would also fail on a value of the wrong type.
            return Application.Current.Resources[key];
        }
    }
}
