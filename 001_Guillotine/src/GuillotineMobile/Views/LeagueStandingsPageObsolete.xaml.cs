/*
 * Builds, in code, the row template for a standings list: each item is a vertical stack holding a
 * one-row, four-column grid of bound labels, followed by a separator line one unit high. Every
 * style and color is looked up by key through FindResource, which checks the page's own resources
 * before the application's.
 */
using FFImageLoading.Forms;
using Guillotine.Shared.Models;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.Licensing;
using Syncfusion.SfListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class LeagueStandingsPage : ContentPage
    {
        private DataTemplate CreateStandingsItemTemplate()
        {
            // The factory lambda runs once for each row that gets created, so each row gets its
            // own set of controls, bound to that item's data.
            return new DataTemplate(() =>
            {
                var itemLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var rowGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Padding = new Thickness(10, 0, 10, 0)
                };
                rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
                // Only this first column stretches, and the other three are fixed at 60, 80 and 60
                // units.
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });

                var teamNameLabel = new Label
                {
                    Style = (Style)FindResource("TeamLink")
                };
                teamNameLabel.SetBinding(Label.TextProperty, "TeamName");
                // The overload's arguments are column then row, so this places the label in column
                // 0 of the only row.
                rowGrid.Children.Add(teamNameLabel, 0, 0);

                var averagePointsLabel = new Label
                {
                    Style = (Style)FindResource("TableData"),
                    TextColor = (Color)FindResource("Silver4")
                };
                // F2 always shows two decimals, so 97.456 shows as 97.46 and 12 as 12.00.
                averagePointsLabel.SetBinding(Label.TextProperty, "AveragePointsPerWeek", stringFormat: "{0:F2}");
                rowGrid.Children.Add(averagePointsLabel, 1, 0);

                var faabFundsLabel = new Label
                {
                    Style = (Style)FindResource("TableData"),
                    TextColor = (Color)FindResource("Silver4")
                };
                // C0 formats as currency with no decimals in the current culture, so 45.6 shows as
                // $46 under en-US.
                faabFundsLabel.SetBinding(Label.TextProperty, "FAABFundsAvailable", stringFormat: "{0:C0}");
                rowGrid.Children.Add(faabFundsLabel, 2, 0);

                var nearMissesLabel = new Label
                {
                    Style = (Style)FindResource("TableData"),
                    TextColor = (Color)FindResource("Silver4")
                };
                nearMissesLabel.SetBinding(Label.TextProperty, "NumberOfNearMisses");
                rowGrid.Children.Add(nearMissesLabel, 3, 0);

                itemLayout.Children.Add(rowGrid);

                var separator = new BoxView
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    BackgroundColor = (Color)FindResource("SeparatorNavy"),
                    HeightRequest = 1
                };
                itemLayout.Children.Add(separator);

                return itemLayout;
            });
        }

        /// <summary>
        /// A key found in the page's resources wins over the same key in the application's. If
        /// neither holds it, the application dictionary's indexer throws, and a value of the wrong
        /// type fails the caller's cast.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
