/*
 * Builds in code the visual cell for one pick on the draft board. It is a fixed-width frame around
 * a two-column, three-row grid whose parts bind to properties of the pick's binding context. Row 0
 * spans both columns with a position-colored fill under the round/pick label. Rows 1 and 2 show
 * first and last name on the left, and the team logo and a position counter badge on the right.
 * Name taps go through CreatePlayerCardTap, and named styles are resolved by FindStyle.
 */
using Xamarin.Forms;

namespace Guillotine.Views {
    public partial class DraftRoomPage : ContentPage {
        /// <summary>
        /// Each call builds a fresh element tree that holds no data itself; every binding resolves
        /// against whatever BindingContext the returned frame is given.
        /// </summary>
        private object LoadDraftBoardPickTemplate() {
            var pickFrame = new Frame {
                Padding = new Thickness(5),
                Margin = new Thickness(0),
                IsClippedToBounds = true,
                HasShadow = false,
                WidthRequest = 116
            };
            // Frame and grid bind the same color, so the frame's padding ring and the grid's own
            // padding area match the cell.
            pickFrame.SetBinding(VisualElement.BackgroundColorProperty, "CellBackgroundColor");

            var pickGrid = new Grid {
                Padding = new Thickness(5, 5, 0, 0),
                RowSpacing = 0,
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            pickGrid.SetBinding(VisualElement.BackgroundColorProperty, "CellBackgroundColor");
            pickGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // The star column takes what the 28-unit logo column leaves. If the 116 width request
            // is honored, that is 116 minus 10 frame padding minus 5 grid left padding minus 28,
            // which gives 73 units for names.
            pickGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(28) });
            // Fixed rows of 18, 20 and 20 give a 58-unit body below the grid's 5-unit top padding.
            pickGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(18) });
            pickGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            pickGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });

            // Negative margins pull the fill band outward past the grid's top and left padding and
            // beyond its right edge, so the color reaches nearer the cell border.
            var positionFillFrame = new Frame {
                CornerRadius = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(-3, -3, -8, 0),
                IsClippedToBounds = true,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(positionFillFrame, 0);
            Grid.SetColumnSpan(positionFillFrame, 2);
            positionFillFrame.SetBinding(VisualElement.StyleProperty, "PositionFillStyle");
            // Added before the round/pick label in the same cell, so the label draws on top of the
            // fill.
            pickGrid.Children.Add(positionFillFrame);

            var roundPickLabel = new Label {
                Style = FindStyle("DraftBoardRdPk")
            };
            Grid.SetRow(roundPickLabel, 0);
            Grid.SetColumnSpan(roundPickLabel, 2);
            roundPickLabel.SetBinding(Label.TextProperty, "RoundPickLabel");
            pickGrid.Children.Add(roundPickLabel);

            var firstNameLabel = new Label {
                Style = FindStyle("DraftBoardPlayerFirst")
            };
            Grid.SetRow(firstNameLabel, 1);
            Grid.SetColumn(firstNameLabel, 0);
            firstNameLabel.SetBinding(Label.TextProperty, "FirstName");
            // Each name label gets its own recognizer from a separate call rather than sharing one
            // instance.
            firstNameLabel.GestureRecognizers.Add(CreatePlayerCardTap());
            pickGrid.Children.Add(firstNameLabel);

            var lastNameLabel = new Label {
                Style = FindStyle("DraftBoardPlayerLast")
            };
            Grid.SetRow(lastNameLabel, 2);
            Grid.SetColumn(lastNameLabel, 0);
            lastNameLabel.SetBinding(Label.TextProperty, "LastName");
            lastNameLabel.GestureRecognizers.Add(CreatePlayerCardTap());
            pickGrid.Children.Add(lastNameLabel);

            var teamLogoImage = new Image {
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(teamLogoImage, 1);
            Grid.SetColumn(teamLogoImage, 1);
            teamLogoImage.SetBinding(Image.SourceProperty, "TeamLogoSourceFilename");
            pickGrid.Children.Add(teamLogoImage);

            var positionCounterLabel = new Label {
                Margin = new Thickness(0),
                TextColor = Color.White,
                FontSize = 9,
                FontFamily = "SpaceGroteskBold",
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center
            };
            positionCounterLabel.SetBinding(Label.TextProperty, "PostionCounterLabel");

            var positionCounterFrame = new Frame {
                Margin = new Thickness(2, 3, 1, 3),
                Padding = new Thickness(3, 0, 3, 0),
                CornerRadius = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = positionCounterLabel
            };
            Grid.SetRow(positionCounterFrame, 2);
            Grid.SetColumn(positionCounterFrame, 1);
            // The badge stays hidden until PickMade is true. It shares PositionFillStyle so its
            // color matches the row-0 fill band.
            positionCounterFrame.SetBinding(VisualElement.IsVisibleProperty, "PickMade");
            positionCounterFrame.SetBinding(VisualElement.StyleProperty, "PositionFillStyle");
            pickGrid.Children.Add(positionCounterFrame);

            pickFrame.Content = pickGrid;
            return pickFrame;
        }

        private TapGestureRecognizer CreatePlayerCardTap() {
            var tap = new TapGestureRecognizer();
            // The command lives on GuillotineDraftPage's binding context, not on the cell's,
            // because the cell's context is the pick.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PlayerCardFromDraftBoardCommand", source: GuillotineDraftPage));
            // The "." path passes the pick object itself as the command parameter.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            return tap;
        }

        /// <summary>
        /// Looks up page resources first, then application resources. It returns null when the key
        /// is in neither or the value found is not a Style, and the label then keeps its default
        /// look.
        /// </summary>
        private Style FindStyle(string key) {
            if (Resources != null && Resources.TryGetValue(key, out var value)) {
                return value as Style;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue)) {
                return appValue as Style;
            }
            return null;
        }
    }
}
