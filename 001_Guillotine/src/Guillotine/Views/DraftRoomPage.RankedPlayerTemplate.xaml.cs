/*
 * Builds, in code rather than XAML, the list cell for one ranked player row on the draft room
 * page, along with a helper for its stat columns and a resource lookup. Each cell is a two-row
 * grid: a 54-unit content row holding a position color stripe, a queue button, the player's name,
 * injury, position, team and news details, and three stat columns, above a 1-unit separator row.
 * Display values bind to the row's own player item, while the commands bind through the page so
 * that taps reach the page's view model. Styles and colors come from FindResource, which checks
 * the page's resources before the application's.
 */
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class DraftRoomPage : ContentPage
    {
        /// <summary>
        /// Returns a DataTemplate whose lambda runs for each cell the list creates, so every row
        /// gets its own set of elements and bindings.
        /// </summary>
        private DataTemplate CreateRankedPlayerTemplate()
        {
            return new DataTemplate(() =>
            {
                // The columns are a 2-unit stripe, a 50-unit queue button, a star-sized info
                // column and three 46-unit stat columns. With a 375-unit width minus padding 5+10,
                // 360 units remain; the fixed columns take 2+50+138=190, which leaves 170 for the
                // info column because ColumnSpacing is 0.
                var rowGrid = new Grid
                {
                    ColumnSpacing = 0,
                    Padding = new Thickness(5, 0, 10, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 0,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(54) },
                        new RowDefinition { Height = new GridLength(1) }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(2) },
                        new ColumnDefinition { Width = new GridLength(50) },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = new GridLength(46) },
                        new ColumnDefinition { Width = new GridLength(46) },
                        new ColumnDefinition { Width = new GridLength(46) }
                    }
                };

                var rowTap = new TapGestureRecognizer();
                // With source: this, the path resolves on the page's BindingContext instead of the
                // row's player item. The "." parameter passes the whole row item to
                // PlayerCardCommand.
                rowTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PlayerCardCommand", source: this));
                rowTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                rowGrid.GestureRecognizers.Add(rowTap);

                // The stripe sits in the 2-unit column. Its -10 left margin lets it extend left
                // past that column into the grid's padding, and the top margin of 4 offsets its
                // top.
                var positionStripe = new Frame
                {
                    Margin = new Thickness(-10, 4, 0, 0),
                    CornerRadius = 5,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                positionStripe.SetBinding(VisualElement.BackgroundColorProperty, "PositionColor");
                rowGrid.Children.Add(positionStripe, 0, 0);

                var queueButton = new ImageButton
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(13, 13, 13, 13)
                };
                // Uses the same page-sourced binding as the row tap, so QueuePlayerCommand
                // receives this row's item. The button image comes from a property of that item.
                queueButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.QueuePlayerCommand", source: this));
                queueButton.SetBinding(ImageButton.CommandParameterProperty, ".");
                queueButton.SetBinding(ImageButton.SourceProperty, "QueueButtonImageFile");
                rowGrid.Children.Add(queueButton, 1, 0);

                var nameLabel = new Label
                {
                    Style = (Style)FindResource("PlayerCardLink")
                };
                nameLabel.SetBinding(Label.TextProperty, "FirstInitialAndLastName");

                var injuryLabel = new Label
                {
                    TextColor = Color.Red,
                    FontSize = 12,
                    Margin = new Thickness(2, 0, 0, 0)
                };
                injuryLabel.SetBinding(Label.TextProperty, "InjuryStatus");

                // Spacing is 0, so the injury label's 2-unit left margin is the only gap between
                // the name and the injury text.
                var nameLine = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    Children = { nameLabel, injuryLabel }
                };

                var positionLabel = new Label
                {
                    TextColor = Color.White,
                    FontSize = 11,
                    FontFamily = "SpaceGroteskBold",
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                positionLabel.SetBinding(Label.TextProperty, "Position");

                var positionBadge = new Frame
                {
                    CornerRadius = 0,
                    Padding = new Thickness(0),
                    Content = positionLabel
                };
                // Bound to the same PositionColor as the stripe, so the badge and the stripe
                // always show the same color.
                positionBadge.SetBinding(VisualElement.BackgroundColorProperty, "PositionColor");

                var teamLogo = new Image
                {
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 0, 0, -2)
                };
                teamLogo.SetBinding(Image.SourceProperty, "TeamLogoSourceFilename");

                var newsButton = new ImageButton
                {
                    BackgroundColor = Color.Transparent,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0)
                };
                newsButton.SetBinding(ImageButton.SourceProperty, "PlayerNewsImageSource");
                // Runs the same page command with the same parameter as the row tap.
                newsButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.PlayerCardCommand", source: this));
                newsButton.SetBinding(ImageButton.CommandParameterProperty, ".");

                // The fixed widths 38, 28 and 14 plus two 5-unit gaps make this strip 90 units
                // wide and 18 units high.
                var detailGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    ColumnSpacing = 5,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(38) },
                        new ColumnDefinition { Width = new GridLength(28) },
                        new ColumnDefinition { Width = new GridLength(14) }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(18) }
                    }
                };
                detailGrid.Children.Add(positionBadge, 0, 0);
                detailGrid.Children.Add(teamLogo, 1, 0);
                detailGrid.Children.Add(newsButton, 2, 0);

                var playerInfo = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 2,
                    Margin = new Thickness(0, -3, 0, 0),
                    Padding = new Thickness(0),
                    Children = { nameLine, detailGrid }
                };
                rowGrid.Children.Add(playerInfo, 2, 0);

                // Each stat column fills one of the three fixed columns in row 0. With "{0:F1}", a
                // value of 7 is shown as "7.0" and 12.34 as "12.3".
                rowGrid.Children.Add(CreateStatColumn("ADP", "ADP", "{0:F1}"), 3, 0);
                rowGrid.Children.Add(CreateStatColumn("PROJ", "ProjectedFP", "{0:F1}"), 4, 0);
                // A null format leaves the bye week in its default text form.
                rowGrid.Children.Add(CreateStatColumn("BYE", "ByeWeek", null), 5, 0);

                var separator = new BoxView
                {
                    Margin = new Thickness(-10, 0, -10, 0)
                };
                // SetAppThemeColor picks between the two resource colors according to the current
                // light or dark app theme.
                separator.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)FindResource("SystemGray4Light"), (Color)FindResource("SystemGray4Dark"));
                // The overload takes left, right, top and bottom as spans with exclusive ends, so
                // 0,6,1,2 covers all six columns in row 1 only. The -10 side margins stretch the
                // line past the grid's padding.
                rowGrid.Children.Add(separator, 0, 6, 1, 2);

                // The -4 top margin pulls each row up, which tightens the stacking between
                // consecutive cells.
                var rowLayout = new StackLayout
                {
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Vertical,
                    Margin = new Thickness(0, -4, 0, 0),
                    Children = { rowGrid }
                };

                return new ViewCell { View = rowLayout };
            });
        }

        /// <summary>
        /// Builds a two-line stack with a fixed caption over a value label. The value label is
        /// bound to a path on the row item, and the format is optional.
        /// </summary>
        private StackLayout CreateStatColumn(string caption, string path, string stringFormat)
        {
            var captionLabel = new Label
            {
                Text = caption,
                Style = (Style)FindResource("TableData"),
                FontSize = 10,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            captionLabel.SetAppThemeColor(Label.TextColorProperty, (Color)FindResource("SystemGrayLight"), (Color)FindResource("SystemGrayDark"));

            var valueLabel = new Label
            {
                Style = (Style)FindResource("TableData"),
                FontSize = 12,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            // The binding is set here, inside the template lambda, so it resolves against the
            // player item of each cell.
            valueLabel.SetBinding(Label.TextProperty, path, stringFormat: stringFormat);
            valueLabel.SetAppThemeColor(Label.TextColorProperty, (Color)FindResource("TextColorLight"), (Color)FindResource("TextColorDark"));

            // EndAndExpand pushes the stack to the end of its 46-unit column.
            return new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 4, 0, 0),
                Children = { captionLabel, valueLabel }
            };
        }

        /// <summary>
        /// Looks up the page's own dictionary first, so a key defined on the page overrides the
        /// application-wide value. The null check covers a page that has no Resources set.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // The application dictionary's indexer throws KeyNotFoundException when the key is in
            // neither dictionary, so every key used above must be defined in one of them.
            return Application.Current.Resources[key];
        }
    }
}
