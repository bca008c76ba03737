/*
 * Returns a DataTemplate for a player row built in code: a theme-colored card frame with a
 * horizontal stack of name, red injury status, and a small grid holding a colored position badge
 * and the team logo. All text and images bind by property name to the row item. The two card
 * colors are read from application resources each time a row is created.
 */
using Guillotine.Interfaces;
using Guillotine.Models;
using Guillotine.Services;
using Syncfusion.ListView.XForms;
using Syncfusion.SfPicker.XForms;
using Guillotine.Controls;
using static Guillotine.Shared.Enums.Enums;
using Guillotine.ViewModels;
using MvvmHelpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Guillotine.Shared.Models;

namespace Guillotine.Views
{

    public partial class FAABLandingPage : ContentPage
    {
        DataTemplate LoadDataTemplate()
        {
            // The lambda runs once per realized item, so each row gets its own views.
            return new DataTemplate(() =>
            {
                var border = new Frame()
                {
                    Padding = new Thickness(5, 4, 6, 4),
                    Margin = new Thickness(0, 0, 0, 6),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetColumn(border, 0);
                // Both keys must exist in Application.Current.Resources as Color values; a missing
                // key makes the indexer throw, and a non-Color value makes the cast throw.
                // SetAppThemeColor then picks between the two values as the theme changes.
                border.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)Application.Current.Resources["SystemGray5Light"], (Color)Application.Current.Resources["SystemGray5Dark"]);
                var stackLayout = new StackLayout
                {
                    Spacing = 0,
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(0, 0, 0, 0),
                    Padding = new Thickness(5, 0, 0, 0)
                };
                // The name and injury labels sit side by side because the stack is horizontal.
                var playerLabel = new Label
                {
                    FontSize = 14,
                };
                playerLabel.SetBinding(Label.TextProperty, new Binding("FullName"));
                stackLayout.Children.Add(playerLabel);

                var fantasyTeamAbbrev = new Label()
                {
                    FontSize = 12,
                    TextColor = Color.Red,
                    Margin = new Thickness(2, 0, 0, 4)
                };
                // This label shows InjuryStatus in red next to the name.
                fantasyTeamAbbrev.SetBinding(Label.TextProperty, new Binding("InjuryStatus"));
                stackLayout.Children.Add(fantasyTeamAbbrev);
                var grid = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ColumnSpacing = 5,
                    Margin = new Thickness(5, 0, 0, 0)
                };
                // Parsing "32" with GridLengthTypeConverter gives an absolute width of 32; the
                // next lines give a 30-wide logo column and a 22-high row the same way.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("32") });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("30") });
                grid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("22") });
                var positionColor = new Frame()
                {
                    Padding = new Thickness(3, 0, 3, 0),
                    Margin = new Thickness(0, 2, 0, 2),
                };
                Grid.SetColumn(positionColor, 0);
                // BackgroundColorProperty is inherited from VisualElement, so this binds the
                // badge's fill to the item's PositionColor.
                positionColor.SetBinding(Frame.BackgroundColorProperty, new Binding("PositionColor"));
                var positionLabel = new Label
                {
                    FontSize = 12,
                    TextColor = Color.White,
                    FontFamily = "SpaceGroteskBold",
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center,
                };
                positionLabel.SetBinding(Label.TextProperty, new Binding("Position"));
                // The label is the frame's content, so it is centered inside the colored badge
                // rather than overlapping it.
                positionColor.Content = positionLabel;
                grid.Children.Add(positionColor);

                var teamImage = new Image()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 0, 0, -4)
                };
                // The logo goes in column 1; the -4 bottom margin lets it extend 4 units below its
                // row.
                Grid.SetColumn(teamImage, 1);
                teamImage.SetBinding(Image.SourceProperty, new Binding("NFLTeamLogoSourceFilename"));
                grid.Children.Add(teamImage);

                // The badge/logo grid follows the labels in the horizontal stack, so it appears to
                // the right of the name.
                stackLayout.Children.Add(grid);
                border.Content = stackLayout;
                return border;
            });
        }
    }
}
