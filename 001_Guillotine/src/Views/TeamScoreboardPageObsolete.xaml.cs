/*
 * Builds, in code, the view for one scoreboard row. It is a four-column grid showing position,
 * headshot, a name/stat/game-status stack and points. Every value comes from bindings by property
 * name, so the grid shows whatever object is set as its binding context. Left and right swipes on
 * the row, and separately on the name, invoke a bound SwipeCommand with the direction as a string.
 */
using Xamarin.Forms;

namespace Guillotine.Views
{
    public partial class TeamScoreboardPage : ContentPage
    {
        /// <summary>
        /// Each call creates a new, independent view tree and sets no data itself. Relative binding
        /// paths resolve against the BindingContext that the caller's host gives the returned
        /// layout.
        /// </summary>
        internal object LoadDataTemplate()
        {
            var layout = new StackLayout();

            // The columns are fixed 30 for position, fixed 44 for headshot, star width for the
            // name, and fixed 50 for points. The single Auto row takes the height of its tallest
            // child.
            var inputView = new Grid
            {
                BackgroundColor = Color.FromHex("#182946"),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                Padding = new Thickness(0, 2, 0, 2),
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(30) },
                    new ColumnDefinition { Width = new GridLength(44) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }, // Name (fills remaining space)
                    new ColumnDefinition { Width = new GridLength(50) } // Points
                }
            };

            // Both recognizers bind the same SwipeCommand path relative to the row's context. The
            // "Right" or "Left" parameter lets one command tell the directions apart.
            var swipeRight = new SwipeGestureRecognizer { Direction = SwipeDirection.Right, CommandParameter = "Right" };
            swipeRight.SetBinding(SwipeGestureRecognizer.CommandProperty, "SwipeCommand");
            inputView.GestureRecognizers.Add(swipeRight);
            var swipeLeft = new SwipeGestureRecognizer { Direction = SwipeDirection.Left, CommandParameter = "Left" };
            swipeLeft.SetBinding(SwipeGestureRecognizer.CommandProperty, "SwipeCommand");
            inputView.GestureRecognizers.Add(swipeLeft);

            // Styles are looked up by key in the application resources. A missing key throws from
            // the dictionary indexer, and a non-Style entry fails the cast.
            var labelOrder = new Label { Style = (Style)Application.Current.Resources["TableData"], FontAttributes = FontAttributes.Bold };
            labelOrder.SetBinding(Label.TextProperty, "Position");

            // FFImageLoading shows the ErrorPlaceholder image when the URL bound below cannot be
            // loaded.
            var imageHeadshot = new FFImageLoading.Forms.CachedImage { ErrorPlaceholder = "anonymous3.png" };
            imageHeadshot.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "HeadshotImageUrl");

            var stackNameAndGamesStarted = new StackLayout { Orientation = StackOrientation.Vertical, VerticalOptions = LayoutOptions.Center, Spacing = 0, Padding = new Thickness(0, 0, 0, 6) };

            var labelName = new Label { Style = (Style)Application.Current.Resources["PlayerCardLink"], Margin = new Thickness(0, 0, 0, 0) };
            labelName.SetBinding(Label.TextProperty, "FirstInitialAndLastNameAndNFLTeam");
            // Unlike the grid's recognizers, these bind with source set to this object.
            // BindingContext.SwipeCommand therefore resolves against this object's own context,
            // not the row item's.
            var nameSwipeRight = new SwipeGestureRecognizer { Direction = SwipeDirection.Right, CommandParameter = "Right" };
            nameSwipeRight.SetBinding(SwipeGestureRecognizer.CommandProperty, new Binding("BindingContext.SwipeCommand", source: this));
            labelName.GestureRecognizers.Add(nameSwipeRight);
            var nameSwipeLeft = new SwipeGestureRecognizer { Direction = SwipeDirection.Left, CommandParameter = "Left" };
            nameSwipeLeft.SetBinding(SwipeGestureRecognizer.CommandProperty, new Binding("BindingContext.SwipeCommand", source: this));
            labelName.GestureRecognizers.Add(nameSwipeLeft);
            stackNameAndGamesStarted.Children.Add(labelName);

            var labelStatSummary = new Label { Style = (Style)Application.Current.Resources["ScoreboardPlayerStats"], Margin = new Thickness(0, 0, 0, 0) };
            labelStatSummary.SetBinding(Label.TextProperty, "StatSummaryText");
            stackNameAndGamesStarted.Children.Add(labelStatSummary);

            // This row shows the game score, a literal "|" with 2 units of space on each side,
            // then the game status.
            var statusGrid = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0, Margin = new Thickness(0, 0, 0, 0), Padding = new Thickness(0, 0, 0, 0) };
            var lblGameScore = new Label { Style = (Style)Application.Current.Resources["ScoreboardGameStatus"] };
            lblGameScore.SetBinding(Label.TextProperty, "GameScore");
            statusGrid.Children.Add(lblGameScore);
            var lblSeparator = new Label { Style = (Style)Application.Current.Resources["ScoreboardGameStatus"], Text = "|", Margin = new Thickness(2, 0, 2, 0) };
            statusGrid.Children.Add(lblSeparator);
            var lblDayOfWeek = new Label { Style = (Style)Application.Current.Resources["ScoreboardGameStatus"] };
            lblDayOfWeek.SetBinding(Label.TextProperty, "GameStatus");
            statusGrid.Children.Add(lblDayOfWeek);
            stackNameAndGamesStarted.Children.Add(statusGrid);

            var labelPoints = new Label { Style = (Style)Application.Current.Resources["ScoreboardPlayerScore"] };
            // The F2 format always shows two decimals, so 12.5 displays as "12.50" and 7 as
            // "7.00".
            labelPoints.SetBinding(Label.TextProperty, new Binding("Points", stringFormat: "{0:F2}"));

            labelOrder.SetValue(Grid.ColumnProperty, 0);
            labelOrder.SetValue(Grid.RowProperty, 0);
            imageHeadshot.SetValue(Grid.ColumnProperty, 1);
            imageHeadshot.SetValue(Grid.RowProperty, 0);
            // Negative margins of 6 on top and bottom shrink the space the image claims in the
            // Auto row. The 58-high image can then spill past the grid's 2-unit padding.
            // AspectFill crops the picture rather than letting it distort.
            imageHeadshot.Margin = new Thickness(-1, -6, -1, -6);
            imageHeadshot.SetValue(BackgroundColorProperty, Color.Transparent);
            imageHeadshot.SetValue(View.HorizontalOptionsProperty, LayoutOptions.CenterAndExpand);
            imageHeadshot.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
            imageHeadshot.SetValue(FFImageLoading.Forms.CachedImage.AspectProperty, Aspect.AspectFill);
            imageHeadshot.SetValue(HeightRequestProperty, 58.0);
            stackNameAndGamesStarted.SetValue(Grid.ColumnProperty, 2);
            stackNameAndGamesStarted.SetValue(Grid.RowProperty, 0);
            // No row is set here, so the points label uses the default row 0, the grid's only row.
            labelPoints.SetValue(Grid.ColumnProperty, 3);

            // Children added later are drawn over earlier ones, which matters where the headshot's
            // negative margins make it overlap its neighbors.
            inputView.Children.Add(labelOrder);
            inputView.Children.Add(imageHeadshot);
            inputView.Children.Add(stackNameAndGamesStarted);
            inputView.Children.Add(labelPoints);

            layout.Children.Add(inputView);

            return layout;
        }
    }
}
