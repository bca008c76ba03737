/*
 * Builds the league standings page and the row layout for its chopped teams table in code instead
 * of XAML. The constructor gives the alive teams layout the template from
 * CreateStandingsItemTemplate, and gives the chopped teams layout a template built by
 * CreateChoppedTeamRow. Each chopped row is a one-row grid of bound labels with a thin separator
 * under it. Styles and colours come from FindResource, which checks page resources before
 * application resources.
 */
using Guillotine.ViewModels;
using Guillotine.Services;
using Syncfusion.SfPicker.XForms;
using Xamarin.CommunityToolkit.Extensions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Guillotine.Utilities;
using MvvmHelpers;
using Guillotine.Shared.Models;

namespace Guillotine.Views
{
    public partial class LeagueStandingsPage : ContentPage
    {
        LeagueStandingsViewModel _viewModel;

        public LeagueStandingsPage()
        {
            // This must run before the template calls, because it creates the AliveTeamsLayout and
            // ChoppedTeamsLayout elements that those calls use.
            InitializeComponent();
            BindableLayout.SetItemTemplate(AliveTeamsLayout, CreateStandingsItemTemplate());
            // The DataTemplate calls the factory once per item, so each row gets its own views.
            // The bindings resolve against the item that BindableLayout sets as the row's
            // BindingContext.
            BindableLayout.SetItemTemplate(ChoppedTeamsLayout, new DataTemplate(CreateChoppedTeamRow));
        }

        // Row of the chopped teams table: week and team, average points, near misses and wins, followed by a separator.
        View CreateChoppedTeamRow()
        {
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
            // The grid has one fixed 40-unit row. The column order is week and team, average, near
            // misses, wins, and it matches the column indexes used in Children.Add below.
            grid.RowDefinitions.Add(new RowDefinition { Height = 40 });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 80 });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 60 });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 60 });

            var weekAndTeamLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };

            var weekLabel = new Label { Style = FindResource<Style>("TableData") };
            // The binding uses only a property name, so it works only if each item has LeagueWeek
            // and the other bound properties.
            weekLabel.SetBinding(Label.TextProperty, nameof(GuillotineChoppedTeamStandingsRecord.LeagueWeek));
            weekAndTeamLayout.Children.Add(weekLabel);

            var dashLabel = new Label { Text = " - ", Style = FindResource<Style>("TableData") };
            weekAndTeamLayout.Children.Add(dashLabel);

            var teamNameLabel = new Label { Style = FindResource<Style>("TeamLink") };
            teamNameLabel.SetBinding(Label.TextProperty, nameof(GuillotineChoppedTeamStandingsRecord.TeamName));
            weekAndTeamLayout.Children.Add(teamNameLabel);

            grid.Children.Add(weekAndTeamLayout, 0, 0);

            var averagePointsLabel = new Label
            {
                Style = FindResource<Style>("TableData"),
                TextColor = FindResource<Color>("Silver4")
            };
            averagePointsLabel.SetBinding(Label.TextProperty,
                new Binding(nameof(GuillotineChoppedTeamStandingsRecord.AveragePointsPerWeek), stringFormat: "{0:F2}"));
            grid.Children.Add(averagePointsLabel, 1, 0);

            var nearMissesLabel = new Label
            {
                Style = FindResource<Style>("TableData"),
                TextColor = FindResource<Color>("Silver4")
            };
            nearMissesLabel.SetBinding(Label.TextProperty, nameof(GuillotineChoppedTeamStandingsRecord.NumberOfNearMisses));
            grid.Children.Add(nearMissesLabel, 2, 0);

            var winsLabel = new Label
            {
                Style = FindResource<Style>("TableData"),
                TextColor = FindResource<Color>("Silver4")
            };
            winsLabel.SetBinding(Label.TextProperty, nameof(GuillotineChoppedTeamStandingsRecord.Wins));
            grid.Children.Add(winsLabel, 3, 0);

            rowLayout.Children.Add(grid);

            // The separator is added after the grid, so it draws as a 1-unit line below each row.
            var separator = new BoxView
            {
                Margin = new Thickness(0, 0, 0, 0),
                BackgroundColor = FindResource<Color>("SeparatorNavy"),
                HeightRequest = 1
            };
            rowLayout.Children.Add(separator);

            return rowLayout;
        }

        /// <summary>
        /// A page-level resource overrides an application resource with the same key. A value of
        /// the wrong type makes the cast throw, and a key found in neither place throws.
        /// </summary>
        T FindResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (T)value;

            return (T)Application.Current.Resources[key];
        }
    }
}
