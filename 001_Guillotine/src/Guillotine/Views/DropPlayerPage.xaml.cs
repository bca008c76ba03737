/*
 * Builds in code the row layout for each rostered player on the drop-player page, as a dark header
 * grid stacked above a stats grid. Text, image and visibility-free fields bind to properties of
 * the row's own BindingContext, which is the player item. Commands bind to properties of the
 * page's BindingContext by using the page itself as the binding source. The row item is passed
 * through as the command parameter. Styles and colours come from FindResource, which checks the
 * page's resources before the application's.
 */
using FFImageLoading.Forms;
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class DropPlayerPage : ContentPage
    {
        // Row shown for each rostered player in the drop list.
        private View CreateRosteredPlayerView()
        {
            // Spacing 0 makes the header and stats grids touch, since both share the same navy
            // background and each draws its own separator row.
            var root = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };

            // Header is added before the stats, so it sits above them in the vertical stack.
            root.Children.Add(CreatePlayerHeaderGrid());
            root.Children.Add(CreatePlayerStatsGrid());

            return root;
        }

        private Grid CreatePlayerHeaderGrid()
        {
            var grid = new Grid
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#182946"),
                Padding = new Thickness(5, 5, 5, 0)
            };
            // Row 0 holds the player content at 54 units, matching the headshot column width; row
            // 1 is a 3-unit strip for the separator line.
            grid.RowDefinitions.Add(new RowDefinition { Height = 54 });
            grid.RowDefinitions.Add(new RowDefinition { Height = 3 });
            // Columns are 44 for the drop button, 54 for the headshot, the remaining width for the
            // name and details, and 80 for the projection.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 44 });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 54 });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 80 });

            // Drop button
            var borderFrame = new Frame
            {
                Style = FindResource<Style>("PlayerImageBorderFrame"),
                BackgroundColor = Color.FromHex("#C4313E"),
                Padding = new Thickness(2),
                HeightRequest = 44,
                WidthRequest = 44,
                Margin = new Thickness(0, 5, 0, 5)
            };
            // The 44 by 44 frame fills the 44-wide first column exactly, and its vertical margins
            // of 5 centre it in the 54-high row (5 + 44 + 5 = 54).
            Grid.SetRow(borderFrame, 0);
            Grid.SetColumn(borderFrame, 0);
            // The outer frame, the inner circle frame and the button all raise DropPlayerCommand
            // with the same parameter, so a tap anywhere on the round control reaches the command.
            borderFrame.GestureRecognizers.Add(CreateDropPlayerTap());

            var circleFrame = new Frame
            {
                Style = FindResource<Style>("PlayerImageCircleFrame"),
                BackgroundColor = Color.FromHex("#0A182F")
            };
            circleFrame.GestureRecognizers.Add(CreateDropPlayerTap());

            var dropButton = new ImageButton
            {
                Source = "icon_minus.png",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(13)
            };
            // The command path is resolved against this page rather than the row, because the
            // row's BindingContext is the player item, which does not carry the command; the
            // page's BindingContext is the view model.
            dropButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.DropPlayerCommand", source: this));
            // Path "." passes the row's BindingContext, the player item, so the command knows
            // which player to drop.
            dropButton.SetBinding(ImageButton.CommandParameterProperty, ".");

            circleFrame.Content = dropButton;
            borderFrame.Content = circleFrame;
            grid.Children.Add(borderFrame);

            // Headshot
            var headshot = new CachedImage
            {
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(-1, -7, -1, -7),
                ErrorPlaceholder = "anonymous3.png"
            };
            // If the bound URL fails to load, the ErrorPlaceholder image is shown instead.
            headshot.SetBinding(CachedImage.SourceProperty, "HeadshotImageUrl");
            Grid.SetRow(headshot, 0);
            Grid.SetColumn(headshot, 1);
            grid.Children.Add(headshot);

            // Player details
            var details = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 1,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(details, 0);
            Grid.SetColumn(details, 2);

            var nameGrid = new Grid
            {
                ColumnSpacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            nameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            nameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            nameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // The fixed 16-unit column fits the 12-unit news icon plus its 4-unit left margin (4 +
            // 12 = 16); the first three columns size to their text.
            nameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 16 });

            var nameLabel = new Label
            {
                Style = FindResource<Style>("PlayerCardLink")
            };
            Grid.SetColumn(nameLabel, 0);
            nameLabel.SetBinding(Label.TextProperty, "FirstInitialAndLastName");
            var playerCardTap = new TapGestureRecognizer();
            // Tapping the name raises the page view model's PlayerCardCommand with the player
            // item, the same source-and-parameter pattern as the drop command.
            playerCardTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PlayerCardCommand", source: this));
            playerCardTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            nameLabel.GestureRecognizers.Add(playerCardTap);
            nameGrid.Children.Add(nameLabel);

            var injuryLabel = new Label
            {
                TextColor = Color.Red,
                FontSize = 12,
                Margin = new Thickness(2, 0, 0, 4)
            };
            Grid.SetColumn(injuryLabel, 1);
            injuryLabel.SetBinding(Label.TextProperty, "InjuryStatus");
            nameGrid.Children.Add(injuryLabel);

            var teamLabel = new Label
            {
                Style = FindResource<Style>("PlayerTeam"),
                Margin = new Thickness(3, 1, 0, 0)
            };
            Grid.SetColumn(teamLabel, 2);
            teamLabel.SetBinding(Label.TextProperty, "NFLTeamAndPositionLabel");
            nameGrid.Children.Add(teamLabel);

            var newsButton = new ImageButton
            {
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 12,
                WidthRequest = 12,
                Aspect = Aspect.Fill,
                Margin = new Thickness(4, 1, 0, 0)
            };
            Grid.SetColumn(newsButton, 3);
            // The news icon's image comes straight from the item's RecentNews value, and no
            // command is bound to this button.
            newsButton.SetBinding(ImageButton.SourceProperty, "RecentNews");
            nameGrid.Children.Add(newsButton);

            details.Children.Add(nameGrid);

            var nextGame = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };

            var opponentLabel = new Label
            {
                Style = FindResource<Style>("PlayerOpp")
            };
            opponentLabel.SetBinding(Label.TextProperty, "NextGameOpponent");
            nextGame.Children.Add(opponentLabel);

            var kickoffLabel = new Label
            {
                Style = FindResource<Style>("PlayerGameTime")
            };
            kickoffLabel.SetBinding(Label.TextProperty, "NextGameKickoff");
            nextGame.Children.Add(kickoffLabel);

            details.Children.Add(nextGame);

            var byeWeek = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };

            // A fixed caption followed by the bound value, spaced by the value label's 3-unit left
            // margin.
            var byeWeekCaption = new Label
            {
                Text = "Bye Week",
                FontSize = 10,
                TextColor = FindResource<Color>("Silver1")
            };
            byeWeek.Children.Add(byeWeekCaption);

            var byeWeekLabel = new Label
            {
                FontSize = 10,
                TextColor = FindResource<Color>("Silver1"),
                Margin = new Thickness(3, 0, 0, 0)
            };
            byeWeekLabel.SetBinding(Label.TextProperty, "ByeWeek");
            byeWeek.Children.Add(byeWeekLabel);

            details.Children.Add(byeWeek);
            grid.Children.Add(details);

            // Projection
            var projection = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 3,
                Margin = new Thickness(0, 0, 5, 0),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            // The projection stack sits in the 80-wide last column, aligned to its end with a
            // 5-unit right margin.
            Grid.SetRow(projection, 0);
            Grid.SetColumn(projection, 3);

            var projectedLabel = new Label
            {
                FontSize = 16,
                FontFamily = "InterSemiBold",
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            projectedLabel.SetBinding(Label.TextProperty, "ProjectedFantasyPointsLabel");
            projection.Children.Add(projectedLabel);

            var projCaption = new Label
            {
                Text = "PROJ",
                FontSize = 13,
                TextColor = FindResource<Color>("Silver2"),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            projection.Children.Add(projCaption);

            grid.Children.Add(projection);

            var separator = new BoxView
            {
                HeightRequest = 1,
                Margin = new Thickness(0, 1, 0, 1),
                BackgroundColor = FindResource<Color>("SeparatorNavy")
            };
            // Row 1 with a span of 4 draws the line under all four header columns; the span must
            // follow the column count set above.
            Grid.SetRow(separator, 1);
            Grid.SetColumnSpan(separator, 4);
            grid.Children.Add(separator);

            return grid;
        }

        /// <summary>
        /// Builds a single line of seven equally wide stat cells with its own separator row below.
        /// </summary>
        private Grid CreatePlayerStatsGrid()
        {
            var grid = new Grid
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(5, 3, 5, 0),
                BackgroundColor = Color.FromHex("#182946")
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = 20 });
            grid.RowDefinitions.Add(new RowDefinition { Height = 3 });

            // Each entry is a binding path on the player item, and its index in this array is also
            // its column index.
            var statPaths = new[]
            {
                "ByeWeek",
                "PositionRank",
                "OpponentPositionRank",
                "StartingPercentage",
                "OwnedPercentage",
                "AvgFP",
                "LastWeekFP"
            };

            // One star column per path, so all cells share the row width equally, for example one
            // seventh each with seven paths.
            for (int i = 0; i < statPaths.Length; i++)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            for (int i = 0; i < statPaths.Length; i++)
            {
                var statLabel = new Label
                {
                    Style = FindResource<Style>("TableData")
                };
                Grid.SetColumn(statLabel, i);
                // Cell i shows the value at statPaths[i], so reordering the array reorders the
                // columns.
                statLabel.SetBinding(Label.TextProperty, statPaths[i]);
                grid.Children.Add(statLabel);
            }

            var separator = new BoxView
            {
                HeightRequest = 1,
                Margin = new Thickness(0, 1, 0, 1),
                BackgroundColor = FindResource<Color>("SeparatorNavy")
            };
            Grid.SetRow(separator, 1);
            // The span of 7 equals statPaths.Length; if paths are added or removed, this span must
            // change with them or the line will not cover every column.
            Grid.SetColumnSpan(separator, 7);
            grid.Children.Add(separator);

            return grid;
        }

        /// <summary>
        /// Creates a new recognizer for each frame it is attached to, each bound to the page view
        /// model's DropPlayerCommand with the row item as its parameter.
        /// </summary>
        private TapGestureRecognizer CreateDropPlayerTap()
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DropPlayerCommand", source: this));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            return tap;
        }

        private T FindResource<T>(string key)
        {
            // Page-level resources win when present; Resources can be null on a page that defines
            // none, hence the check.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (T)value;
            // Keys not found on the page are read from the application-wide dictionary by indexer,
            // so the key must exist in one of the two dictionaries.
            return (T)Application.Current.Resources[key];
        }
    }
}
