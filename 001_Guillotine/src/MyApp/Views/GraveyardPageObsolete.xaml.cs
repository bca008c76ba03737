/*
 * Builds one row of a player list in code. The row is a Grid: its first row holds a circular
 * badge, a cached headshot, the name, injury and team text, and a points value, and its second row
 * holds a thin separator. Each label and the image get their content from bindings to properties
 * of the row's binding context, so the same tree can render any item that exposes those property
 * names. Styles and colours come from FindStaticResource, which checks the page's resources before
 * the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;

using Guillotine.Shared.Models;
using Guillotine.ViewModels;


namespace Guillotine.Views
{
    public partial class GraveyardPage : ContentPage
    {
        /// <summary>
        /// Each call creates a new, independent view tree with nothing shared between calls, so
        /// every row gets its own controls.
        /// </summary>
        internal object LoadDataTemplate()
        {
            var positionLabel = new Label
            {
                TextColor = (Color)FindStaticResource("Silver2"),
                FontSize = 13,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center
            };
            positionLabel.SetBinding(Label.TextProperty, "StartingPositionCategoryFormatted");

            // The 32-unit inner circle sits centred inside the 34-unit border frame below, which
            // leaves a one-unit ring of the border colour on each side (34 − 32 = 2, split over
            // two sides).
            var circleFrame = new Frame
            {
                Style = (Style)FindStaticResource("PlayerImageCircleFrame"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = new Color(0.027450980618596077, 0.0941176488995552, 0.1921568661928177, 1),
                HeightRequest = 32,
                WidthRequest = 32,
                Content = positionLabel
            };
            Grid.SetRow(circleFrame, 0);
            Grid.SetColumn(circleFrame, 0);

            var borderFrame = new Frame
            {
                Style = (Style)FindStaticResource("PlayerImageBorderFrame"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = new Color(0.16078431904315948, 0.26274511218070984, 0.40392157435417175, 1),
                HeightRequest = 34,
                WidthRequest = 34,
                Content = circleFrame
            };
            // Only borderFrame is a direct child of the Grid, so its row and column settings place
            // the badge in the 34-wide first column.
            Grid.SetRow(borderFrame, 0);
            Grid.SetColumn(borderFrame, 0);

            // The negative horizontal margin lets the image reach one unit past each edge of its
            // 54-wide column. When the bound URL fails to load, the error placeholder image is
            // shown instead.
            var headshotImage = new CachedImage
            {
                Margin = new Thickness(-1, 0, -1, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFill,
                HeightRequest = 54,
                ErrorPlaceholder = "anonymous3.png"
            };
            headshotImage.SetBinding(CachedImage.SourceProperty, "HeadshotImageUrl");
            // No row is set, so the image stays in the default row 0, whose 54-unit height matches
            // the height the image requests.
            Grid.SetColumn(headshotImage, 1);

            var nameLabel = new Label
            {
                Style = (Style)FindStaticResource("PlayerCardLink")
            };
            nameLabel.SetBinding(Label.TextProperty, "FirstInitialAndLastName");

            var injuryLabel = new Label
            {
                TextColor = Color.Red,
                FontSize = 12,
                Margin = new Thickness(2, 0, 0, 4)
            };
            injuryLabel.SetBinding(Label.TextProperty, "InjuryStatus");

            // The name, the injury status and a 16-high icon button sit side by side with no
            // spacing between them.
            var nameRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Children =
                {
                    nameLabel,
                    injuryLabel,
                    new ImageButton { Source = "icon_more.png", HeightRequest = 16, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(3, 1, 0, 0) }
                }
            };

            var teamLabel = new Label
            {
                Style = (Style)FindStaticResource("PlayerTeam"),
                Margin = new Thickness(3, 1, 0, 0)
            };
            teamLabel.SetBinding(Label.TextProperty, "NFLTeamAndPositionLabel");

            // Stacks the name row above the team-and-position line, centred vertically in the star
            // column. That column takes whatever width the fixed columns (34 + 54 + 70 = 158)
            // leave.
            var playerInfo = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 1,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.Center,
                Children =
                {
                    nameRow,
                    teamLabel
                }
            };
            Grid.SetRow(playerInfo, 0);
            Grid.SetColumn(playerInfo, 2);

            var pointsLabel = new Label
            {
                Style = (Style)FindStaticResource("TableData"),
                TextColor = (Color)FindStaticResource("Silver1"),
                FontSize = 16
            };
            pointsLabel.SetBinding(Label.TextProperty, "PointsWithText");
            // No row is set, so the label stays in row 0, inside the fixed 70-unit last column.
            Grid.SetColumn(pointsLabel, 3);

            // Separator
            var separator = new BoxView
            {
                HeightRequest = 1,
                Margin = new Thickness(0, 1, 0, 1),
                BackgroundColor = (Color)FindStaticResource("SeparatorNavy")
            };
            // The separator's height of 1 plus its top and bottom margins of 1 fill exactly the
            // 3-unit second row.
            Grid.SetRow(separator, 1);
            // Spanning all 4 columns stretches the line across the full row width.
            Grid.SetColumnSpan(separator, 4);

            return new Grid
            {
                VerticalOptions = LayoutOptions.Start,
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition
                    {
                        // The 54-unit first row matches the headshot's requested height.
                        Height = new GridLength(54)
                    },
                    new RowDefinition
                    {
                        Height = new GridLength(3)
                    },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition
                    {
                        Width = new GridLength(34)
                    },
                    new ColumnDefinition
                    {
                        Width = new GridLength(54)
                    },
                    new ColumnDefinition
                    {
                        Width = GridLength.Star
                    },
                    new ColumnDefinition
                    {
                        Width = new GridLength(70)
                    }
                },

                Children =
                {
                    borderFrame,
                    headshotImage,
                    playerInfo,
                    pointsLabel,
                    separator
                }
            };
        }

        /// <summary>
        /// Looks up a resource by key in the page's own Resources first, so a page entry overrides
        /// an application entry with the same key. Callers cast the result, so the stored value
        /// must be of the cast type (Color or Style) or the cast throws InvalidCastException.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
