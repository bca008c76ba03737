/*
 * Builds in code the row template for a list of players: a grid with two rows and four columns
 * holding a round badge, a cached headshot, the name, injury and team text, a points figure and a
 * thin separator underneath. Text and image values are bound to HeadshotImageUrl,
 * FirstInitialAndLastName, InjuryStatus, NFLTeamAndPositionLabel and PointsWithText on each row's
 * binding context. Styles and colours are read by key from Application.Current.Resources, so those
 * keys must exist before this runs.
 */
using Xamarin.Forms;

namespace Guillotine.Views
{
    public partial class GraveyardPage : ContentPage
    {
        /// <summary>
        /// Every call creates new views, so no view is shared between rows. The root Grid is
        /// returned typed as object.
        /// </summary>
        private static object LoadDataTemplate()
        {
            // The two nested frames form the badge. The outer frame is 34 by 34 and the inner one
            // is 32 by 32, which leaves a one-unit ring of the outer colour on each side ((34 -
            // 32) / 2 = 1). The "BN" text is fixed rather than bound, so it is the same on every
            // row.
            var badgeFrame = new Frame {
                Style = (Style)Application.Current.Resources["PlayerImageBorderFrame"],
                Content = new Frame
                {
                    Style = (Style)Application.Current.Resources["PlayerImageCircleFrame"],
                    Content = new Label
                    {
                        Text = "BN",
                        TextColor = (Color)Application.Current.Resources["Silver2"],
                        FontSize = 13,
                        HorizontalOptions = LayoutOptions.Center,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalOptions = LayoutOptions.Center
                    },
                    BackgroundColor = Color.FromRgba(7, 24, 49, 255),
                    HeightRequest = 32,
                    WidthRequest = 32,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                },
                BackgroundColor = Color.FromRgba(41, 67, 103, 255),
                HeightRequest = 34,
                WidthRequest = 34,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            // This places the badge in the first row, in the 44-wide first column.
            Grid.SetRow(badgeFrame, 0);
            Grid.SetColumn(badgeFrame, 0);

            // AspectFill crops the headshot to fill its cell. The margin of -1 on the left and
            // right lets it reach one unit past its column on each side. ErrorPlaceholder shows
            // anonymous3.png when the image fails to load.
            var headshotImage = new FFImageLoading.Forms.CachedImage {
                Margin = new Thickness(-1, 0, -1, 0),
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 58,
                ErrorPlaceholder = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("anonymous3.png")
            };
            // No row is set here, so the image falls into row 0 by default.
            Grid.SetColumn(headshotImage, 1);
            headshotImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "HeadshotImageUrl");

            var nameLabel = new Label {
                Style = (Style)Application.Current.Resources["PlayerCardLink"]
            };
            nameLabel.SetBinding(Label.TextProperty, "FirstInitialAndLastName");

            // The left margin of 2 separates this text from the name. The bottom margin of 4
            // raises it within the line.
            var injuryLabel = new Label {
                TextColor = Color.Red,
                FontSize = 12,
                Margin = new Thickness(2, 0, 0, 4)
            };
            injuryLabel.SetBinding(Label.TextProperty, "InjuryStatus");

            var moreButton = new ImageButton {
                Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("icon_more.png"),
                Margin = new Thickness(3, 1, 0, 0),
                HeightRequest = 16,
                VerticalOptions = LayoutOptions.Center
            };

            var teamLabel = new Label {
                Style = (Style)Application.Current.Resources["PlayerTeam"],
                Margin = new Thickness(3, 1, 0, 0)
            };
            teamLabel.SetBinding(Label.TextProperty, "NFLTeamAndPositionLabel");

            // The first line puts the name, injury status and more icon side by side with no
            // spacing. The team and position sit on the second line, one unit below.
            var playerInfoStack = new StackLayout {
                Margin = new Thickness(0, 0, 0, 0),
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 1,
                VerticalOptions = LayoutOptions.Center,
                Children =
                {
                    new StackLayout {
                        Margin = new Thickness(0, 0, 0, 0),
                        Orientation = StackOrientation.Horizontal,
                        Padding = new Thickness(0, 0, 0, 0),
                        Spacing = 0,
                        Children =
                        {
                            nameLabel,
                            injuryLabel,
                            moreButton
                        }
                    },
                    teamLabel
                }
            };
            Grid.SetRow(playerInfoStack, 0);
            // Column 2 is the star column, so it gets whatever width remains after the fixed 44 +
            // 54 + 70 = 168 units.
            Grid.SetColumn(playerInfoStack, 2);

            var pointsLabel = new Label {
                Style = (Style)Application.Current.Resources["TableData"],
                TextColor = (Color)Application.Current.Resources["Silver1"],
                FontSize = 16
            };
            // The points label has no row set, so it stays in row 0, in the 70-wide last column.
            Grid.SetColumn(pointsLabel, 3);
            pointsLabel.SetBinding(Label.TextProperty, "PointsWithText");

            // The separator is one unit high with a one-unit margin above and below, which fills
            // the 3-unit second row exactly. It spans all four columns.
            var separator = new BoxView {
                BackgroundColor = (Color)Application.Current.Resources["SeparatorNavy"],
                HeightRequest = 1,
                Margin = new Thickness(0, 1, 0, 1)
            };
            Grid.SetRow(separator, 1);
            Grid.SetColumnSpan(separator, 4);

            // The row and column sizes are parsed from strings the way XAML would parse them: "54"
            // is an absolute size and "*" takes the remaining width. Setting RowSpacing to 0 keeps
            // the separator directly under the content, so each item is 54 + 3 = 57 units tall.
            return new Grid
            {
                VerticalOptions = LayoutOptions.Start,
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("54") },
                    new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("3") }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("44") },
                    new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("54") },
                    new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") },
                    new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("70") }
                },
                Children =
                {
                    badgeFrame,
                    headshotImage,
                    playerInfoStack,
                    pointsLabel,
                    separator
                }
            };
        }
    }
}
