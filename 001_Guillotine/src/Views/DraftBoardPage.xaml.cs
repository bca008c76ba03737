/*
 * Builds in code the cell template for the draft board grid. Each cell is a grid that holds a
 * framed pick card, with thin dividers to its right and below it. Every shown value is bound by
 * property name to the item the list supplies for that cell. The first and last name labels get
 * tap recognizers whose command comes from the page's binding context and whose parameter is the
 * cell's item. Styles and colors come from a lookup that checks the page's resources before the
 * application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Xamarin.CommunityToolkit.Extensions;
using Guillotine.Shared.Models;
using Guillotine.Services;
using Rg.Plugins.Popup.Services;
using Guillotine.Controls;
using Syncfusion.SfPicker.XForms;
using Syncfusion.ListView.XForms;

namespace Guillotine.Views
{
    public partial class DraftBoardPage : ContentPage
    {
        /// <summary>
        /// The factory passed to DataTemplate runs once for every cell the list creates. Each cell
        /// therefore gets its own view tree, and the resource lookups and recognizer creation are
        /// repeated for each one.
        /// </summary>
        private DataTemplate CreateDraftPickCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var cellGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(5, 5, 0, 0),
                    RowSpacing = 0,
                    ColumnSpacing = 0
                };
                // The star column and star row hold the pick card. The fixed 6-unit column and row
                // beside and below them hold the dividers.
                cellGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                cellGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6) });
                cellGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                cellGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6) });

                var pickFrame = new Frame
                {
                    Padding = new Thickness(0),
                    Margin = new Thickness(0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    IsClippedToBounds = true
                };
                Grid.SetColumn(pickFrame, 0);
                Grid.SetRow(pickFrame, 0);
                // When the item's PickCell is false, only the card is hidden. The dividers are
                // still drawn, so the board keeps its grid lines.
                pickFrame.SetBinding(VisualElement.IsVisibleProperty, "PickCell");
                pickFrame.SetBinding(VisualElement.StyleProperty, "PositionStyle");

                var pickGrid = new Grid
                {
                    Margin = new Thickness(4),
                    Padding = new Thickness(0, 0, 0, 2),
                    RowSpacing = 0,
                    ColumnSpacing = 0
                };
                pickGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                pickGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(28) });
                // The three rows hold the round/pick caption (18), the first name (20) and the
                // last name (20). The right column is 28 units wide and holds the logo and the
                // position badge.
                pickGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(18) });
                pickGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
                pickGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });

                // The negative left, right and top margins of 3 push this strip past the 4-unit
                // margin of pickGrid, so its color reaches almost to the card's edges. It has no
                // bottom offset.
                var positionFillFrame = new Frame
                {
                    CornerRadius = 0,
                    Padding = new Thickness(0),
                    Margin = new Thickness(-3, -3, -3, 0),
                    IsClippedToBounds = true,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(positionFillFrame, 0);
                Grid.SetColumnSpan(positionFillFrame, 2);
                positionFillFrame.SetBinding(VisualElement.StyleProperty, "PositionFillStyle");
                pickGrid.Children.Add(positionFillFrame);

                // This label is added after the fill frame in the same row. Grid draws later
                // children above earlier ones, so the caption shows on top of the colored strip.
                var roundPickLabel = new Label
                {
                    Style = (Style)FindStaticResource("DraftBoardRdPk"),
                    Margin = new Thickness(0)
                };
                Grid.SetRow(roundPickLabel, 0);
                Grid.SetColumnSpan(roundPickLabel, 2);
                roundPickLabel.SetBinding(Label.TextProperty, "RoundPickLabel");
                pickGrid.Children.Add(roundPickLabel);

                var firstNameLabel = new Label
                {
                    Style = (Style)FindStaticResource("DraftBoardPlayerFirst")
                };
                Grid.SetRow(firstNameLabel, 1);
                Grid.SetColumn(firstNameLabel, 0);
                firstNameLabel.SetBinding(Label.TextProperty, "FirstName");
                // A view needs its own recognizer instance, so each name label calls
                // CreatePlayerCardTap and gets a new one. Tapping either name opens the same card.
                firstNameLabel.GestureRecognizers.Add(CreatePlayerCardTap());
                pickGrid.Children.Add(firstNameLabel);

                var lastNameLabel = new Label
                {
                    Style = (Style)FindStaticResource("DraftBoardPlayerLast")
                };
                Grid.SetRow(lastNameLabel, 2);
                Grid.SetColumn(lastNameLabel, 0);
                lastNameLabel.SetBinding(Label.TextProperty, "LastName");
                lastNameLabel.GestureRecognizers.Add(CreatePlayerCardTap());
                pickGrid.Children.Add(lastNameLabel);

                var teamLogo = new Image
                {
                    Margin = new Thickness(0, 3, -6, -2),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Aspect = Aspect.AspectFit
                };
                Grid.SetRow(teamLogo, 1);
                Grid.SetColumn(teamLogo, 1);
                teamLogo.SetBinding(Image.SourceProperty, "TeamLogoSourceFilename");
                pickGrid.Children.Add(teamLogo);

                var positionCounterFrame = new Frame
                {
                    Margin = new Thickness(2, 3, 1, 3),
                    Padding = new Thickness(3, 0, 3, 0),
                    CornerRadius = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(positionCounterFrame, 2);
                Grid.SetColumn(positionCounterFrame, 1);
                // The badge uses the same PositionFillStyle binding as the top strip, so its
                // background matches the strip's color.
                positionCounterFrame.SetBinding(VisualElement.StyleProperty, "PositionFillStyle");

                var positionCounterLabel = new Label
                {
                    TextColor = Color.White,
                    Margin = new Thickness(0),
                    FontSize = 9,
                    HorizontalOptions = LayoutOptions.Center,
                    FontFamily = "SpaceGroteskBold",
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(positionCounterLabel, 2);
                Grid.SetColumn(positionCounterLabel, 1);
                // The binding path must match the item's property name exactly as spelled, or the
                // label stays empty.
                positionCounterLabel.SetBinding(Label.TextProperty, "PostionCounterLabel");
                positionCounterFrame.Content = positionCounterLabel;
                pickGrid.Children.Add(positionCounterFrame);

                // This label shares row 1, column 1 with the team logo. It starts hidden and has
                // no binding for IsVisible here.
                var positionTeamLabel = new Label
                {
                    IsVisible = false,
                    Style = (Style)FindStaticResource("DraftBoardPos")
                };
                Grid.SetRow(positionTeamLabel, 1);
                Grid.SetColumn(positionTeamLabel, 1);
                positionTeamLabel.SetBinding(Label.TextProperty, "PositionTeamLabel");
                pickGrid.Children.Add(positionTeamLabel);

                pickFrame.Content = pickGrid;
                cellGrid.Children.Add(pickFrame);

                // The top and bottom margins of -5 let this divider extend beyond its row span.
                // The top one reaches into the cell grid's 5-unit top padding.
                var verticalDivider = new BoxView
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(5, -5, 0, -5)
                };
                Grid.SetColumn(verticalDivider, 1);
                Grid.SetRowSpan(verticalDivider, 2);
                // SetAppThemeColor swaps between the light and dark gray when the system theme
                // changes.
                verticalDivider.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                    (Color)FindStaticResource("SystemGray5Light"),
                    (Color)FindStaticResource("SystemGray5Dark"));
                cellGrid.Children.Add(verticalDivider);

                var horizontalDivider = new BoxView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 5, 0, 0)
                };
                // This divider spans both columns, so it also runs under the vertical divider's
                // column. Together they form a continuous corner.
                Grid.SetColumn(horizontalDivider, 0);
                Grid.SetRow(horizontalDivider, 1);
                Grid.SetColumnSpan(horizontalDivider, 2);
                horizontalDivider.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                    (Color)FindStaticResource("SystemGray5Light"),
                    (Color)FindStaticResource("SystemGray5Dark"));
                cellGrid.Children.Add(horizontalDivider);

                return cellGrid;
            });
        }

        private TapGestureRecognizer CreatePlayerCardTap()
        {
            var tap = new TapGestureRecognizer();
            // The source is the page, not the cell. So the command resolves from the page's
            // BindingContext, even though the cell's own context is the pick item.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PlayerCardFromDraftBoardCommand", source: this));
            // "." passes the cell's whole binding context, the pick item, as the command
            // parameter.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            return tap;
        }

        /// <summary>
        /// Page-level resources take precedence over application resources with the same key. When
        /// the page has no match, the application dictionary's indexer is used directly and nothing
        /// here catches a missing key. Callers cast the result to Style or Color, so a value of
        /// another type fails at that cast.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
