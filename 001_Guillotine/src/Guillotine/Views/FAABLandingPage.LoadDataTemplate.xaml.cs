/*
 * Builds in code the view tree for one row of a bid list: a two-column grid with a player card on
 * the left and the bid amount on the right. Each label, frame and image binds to a property of the
 * row's binding context (FullName, InjuryStatus, PositionCode, PositionColor,
 * NFLTeamLogoSourceFilename, BidAmount), so one tree shape serves any item. Colors and the bid
 * label's style come from FindResource, and the casts assume each key resolves to a value of that
 * type.
 */
using Guillotine.Shared.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class FAABLandingPage : ContentPage
    {
        /// <summary>
        /// Each call creates a fresh set of views that shares nothing with earlier rows, and it
        /// shows no data until a binding context is set on the returned grid.
        /// </summary>
        object LoadDataTemplate()
        {
            // Column 0 takes whatever width remains after the fixed 80-unit bid column and the
            // 6-unit spacing; for example, a 360-wide row gives the player card 274 units.
            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(80) }
                },
                ColumnSpacing = 6,
                Margin = new Thickness(0, 0, 0, 6),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };                

            var playerContainer = new Frame
            {
                Padding = new Thickness(5, 4, 6, 4),
                Margin = new Thickness(0, 0, 10, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            Grid.SetColumn(playerContainer, 0);
            // SetAppThemeColor picks the light or dark resource according to the current app
            // theme, so the card follows the system theme instead of using one fixed color.
            playerContainer.SetAppThemeColor(BackgroundColorProperty, (Color)FindResource("SystemGray5Light"), (Color)FindResource("SystemGray5Dark"));

            // Stacks the name, the injury status and the badge row top to bottom, in the order
            // they are added below.
            var innerGrid = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(5, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center
            };

            var playerName = new Label
            {
                FontSize = 13,
                VerticalOptions = LayoutOptions.Center
            };
                
            playerName.SetBinding(Label.TextProperty, new Binding("FullName"));
            innerGrid.Children.Add(playerName);

            var playerInjuryStatus = new Label
            {
                FontSize = 12,
                TextColor = Color.Red,
                Margin = new Thickness(2, 0, 0, 4),
                VerticalOptions = LayoutOptions.Center
            };

            // The injury label sits between the name and the badge row, and its 4-unit bottom
            // margin keeps space there even when the status text is empty.
            playerInjuryStatus.SetBinding(Label.TextProperty, new Binding("InjuryStatus"));
            innerGrid.Children.Add(playerInjuryStatus);

            // Small grid for position and team
            var playerGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 5,
                Margin = new Thickness(5, 0, 0, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 38 },
                    new ColumnDefinition { Width = 24 }
                },
                RowDefinitions = { new RowDefinition { Height = 22 } }
            };

            var playerPosition = new Frame
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 0, 0, 0),
                Margin = new Thickness(0, 2, 0, 2),
                CornerRadius = 0
            };

            Grid.SetColumn(playerPosition, 0);
            // The badge background comes from the item's PositionColor, so the color varies per
            // item while the white label text stays fixed.
            playerPosition.SetBinding(BackgroundColorProperty, new Binding("PositionColor"));

            var playerPositionLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 11,
                TextColor = Color.White,
                FontFamily = "SpaceGroteskBold",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            playerPositionLabel.SetBinding(Label.TextProperty, new Binding("PositionCode"));
            playerPosition.Content = playerPositionLabel;

            playerGrid.Children.Add(playerPosition);

            // The -2 bottom margin lets the logo extend 2 units below its 22-unit cell.
            var playerTeamLogo = new Image
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, -2),
            };

            Grid.SetColumn(playerTeamLogo, 1);
            playerTeamLogo.SetBinding(Image.SourceProperty, new Binding("NFLTeamLogoSourceFilename"));
            playerGrid.Children.Add(playerTeamLogo);
            // The badge row becomes the last child of the stack, which then fills the card before
            // the card goes into column 0.
            innerGrid.Children.Add(playerGrid);
            playerContainer.Content = innerGrid;
            grid.Children.Add(playerContainer);

            // Bid area
            var bidContainer = new Frame
            {
                Padding = new Thickness(10, 2, 0, 2),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            Grid.SetColumn(bidContainer, 1);
            bidContainer.SetAppThemeColor(BackgroundColorProperty, (Color)FindResource("SystemGray5Light"), (Color)FindResource("SystemGray5Dark"));

            var bidLabel = new Label
            {
                FontSize = 12,
                Style = (Style)FindResource("TableData"),
                TextColor = (Color)FindResource("Silver1"),
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start
            };

            // "{0:C0}" formats BidAmount as currency with no decimals in the current culture; for
            // example, 12 shows as "$12" under en-US.
            bidLabel.SetBinding(Label.TextProperty, new Binding("BidAmount", stringFormat: "{0:C0}"));
            bidContainer.Content = bidLabel;
            grid.Children.Add(bidContainer);

            // The return type is object, but the value is always this Grid.
            return grid;
        }
    }
}
