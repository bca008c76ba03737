/*
 * Builds, in code, the list cell for one entry of the player pool: a vertical stack holding a
 * player grid over a six-column stats grid. The player grid has an add or selected button, a
 * headshot, a name block and a projection. Each displayed value is bound by path to the cell's own
 * BindingContext. The add, selected and player-card commands are bound through the owning page
 * found in parentValues, so each tap reaches that page's context with the row item as parameter.
 * Styles and colours come from FindResource, which searches parentValues before the application
 * resources.
 */
using System.Linq;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace Guillotine.Views
{
    public partial class FAABAddPlayerPage : ContentPage
    {
        private sealed partial class PlayerPoolRowLoader
        {
            /// <summary>
            /// Creates a new cell tree on every call and returns it typed as object; nothing is
            /// cached or shared between cells.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Takes the first FAABAddPlayerPage in parentValues, or null when there is none.
                // It is used only as the Source of the command bindings below, so their
                // "BindingContext." paths read the page's context instead of the row item.
                var page = parentValues.OfType<FAABAddPlayerPage>().FirstOrDefault();

                var viewCell = new ViewCell();

                // Spacing 0 keeps the player grid and the stats grid flush, so the separators
                // inside each grid are the only visual break between them.
                var rowLayout = new StackLayout
                {
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Vertical
                };

                // Player row
                var playerGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start
                };
                // Row 0, at 54, holds the player content; row 1, at 3, holds only the separator
                // added near the end.
                playerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(54) });
                playerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3) });
                // Three columns have fixed widths: 44 for the add or selected button, 54 for the
                // headshot and 80 for the projection, 178 in all. The star column takes whatever
                // width is left for the name block, after any column spacing.
                playerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(44) });
                playerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(54) });
                playerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                playerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80) });

                // Add Button
                var addButtonFrame = new Frame
                {
                    Style = (Style)FindResource("PlayerImageBorderFrame"),
                    BackgroundColor = (Color)FindResource("SeparatorNavy"),
                    Padding = new Thickness(2, 2, 2, 2),
                    HeightRequest = 44,
                    WidthRequest = 44,
                    Margin = new Thickness(4, 9)
                };
                Grid.SetRow(addButtonFrame, 0);
                Grid.SetColumn(addButtonFrame, 0);
                // The add frame and the selected frame share row 0, column 0 and overlap.
                // ShowAddButton and AddedToBidGroup alone decide which shows: if both are true
                // both render, the later-added checkmark on top, and if both are false the cell is
                // empty.
                addButtonFrame.SetBinding(VisualElement.IsVisibleProperty, "ShowAddButton");
                var addButtonCircle = new Frame
                {
                    Style = (Style)FindResource("PlayerImageCircleFrame"),
                    BackgroundColor = Color.FromHex("#0a182f")
                };
                var addButton = new ImageButton
                {
                    Source = "icon_plus.png",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(9, 9, 9, 9)
                };
                // The command resolves against the page's BindingContext through the page source.
                // The "." parameter binding passes the row's own BindingContext, so the command
                // receives the item that was tapped.
                addButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.AddPlayerCommand", source: page));
                addButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
                addButtonCircle.Content = addButton;
                addButtonFrame.Content = addButtonCircle;
                playerGrid.Children.Add(addButtonFrame);

                // Selected Button
                var selectedButtonFrame = new Frame
                {
                    IsVisible = false,
                    Style = (Style)FindResource("PlayerImageBorderFrame"),
                    BackgroundColor = (Color)FindResource("Green1"),
                    Padding = new Thickness(2, 2, 2, 2),
                    HeightRequest = 44,
                    WidthRequest = 44,
                    Margin = new Thickness(4, 9)
                };
                // IsVisible = false above is only the starting value; the AddedToBidGroup binding
                // replaces it once the cell has a context.
                Grid.SetRow(selectedButtonFrame, 0);
                Grid.SetColumn(selectedButtonFrame, 0);
                selectedButtonFrame.SetBinding(VisualElement.IsVisibleProperty, "AddedToBidGroup");
                var selectedButtonCircle = new Frame
                {
                    Style = (Style)FindResource("PlayerImageCircleFrame"),
                    BackgroundColor = Color.FromHex("#0a182f")
                };
                var selectedButton = new ImageButton
                {
                    Source = "icon_checkmark.png",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(9, 9, 9, 9)
                };
                // Same command and parameter as the add button, so tapping the checkmark also runs
                // AddPlayerCommand with the same item. What a second call does is decided by the
                // command, not here.
                selectedButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.AddPlayerCommand", source: page));
                selectedButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
                selectedButtonCircle.Content = selectedButton;
                selectedButtonFrame.Content = selectedButtonCircle;
                playerGrid.Children.Add(selectedButtonFrame);

                // Headshot Image
                var headshotImage = new CachedImage
                {
                    Margin = new Thickness(-1, -6, -1, -6),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 62,
                    ErrorPlaceholder = ImageSource.FromFile("anonymous3.png")
                };
                // Column 1, next to the button column. The negative top and bottom margins of 6
                // give the 62-high image extra room around the 54-high row.
                Grid.SetRow(headshotImage, 0);
                Grid.SetColumn(headshotImage, 1);
                // Source is bound to the item's HeadshotImageUrl. When that image cannot be
                // loaded, CachedImage shows the anonymous3.png ErrorPlaceholder set above.
                headshotImage.SetBinding(CachedImage.SourceProperty, "HeadshotImageUrl");
                playerGrid.Children.Add(headshotImage);

                // Player Name, Team and Next Game
                var playerInfoLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 1,
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.Start
                };
                // Column 2 is the star column, so this block gets the leftover width;
                // HorizontalOptions Start keeps it left-aligned rather than stretched.
                Grid.SetRow(playerInfoLayout, 0);
                Grid.SetColumn(playerInfoLayout, 2);

                var nameLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                var nameLabel = new Label
                {
                    Style = (Style)FindResource("PlayerCardLink")
                };
                nameLabel.SetBinding(Label.TextProperty, "FirstInitialAndLastName");
                // Only the name label is tappable. A tap runs PlayerCardCommand with the row item,
                // using the same page-source pattern as the buttons.
                var playerCardTap = new TapGestureRecognizer();
                playerCardTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PlayerCardCommand", source: page));
                playerCardTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                nameLabel.GestureRecognizers.Add(playerCardTap);
                nameLayout.Children.Add(nameLabel);

                var injuryLabel = new Label
                {
                    TextColor = Color.Red,
                    FontSize = 12,
                    Margin = new Thickness(2, 0, 0, 4)
                };
                // Sits directly after the name in red; an empty or null InjuryStatus just leaves
                // the label blank.
                injuryLabel.SetBinding(Label.TextProperty, "InjuryStatus");
                nameLayout.Children.Add(injuryLabel);

                var teamLabel = new Label
                {
                    Style = (Style)FindResource("PlayerTeam"),
                    Margin = new Thickness(3, 1, 0, 0)
                };
                teamLabel.SetBinding(Label.TextProperty, "NFLTeamAndPositionLabel");
                nameLayout.Children.Add(teamLabel);

                var newsButton = new ImageButton
                {
                    Source = "icon_news.png",
                    HeightRequest = 16,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(3, 1, 0, 0),
                    BackgroundColor = Color.Transparent
                };
                nameLayout.Children.Add(newsButton);
                playerInfoLayout.Children.Add(nameLayout);

                // Second line of the block: opponent, then kickoff, side by side with no spacing,
                // so any gap between them comes from the two styles.
                var nextGameLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                var opponentLabel = new Label
                {
                    Style = (Style)FindResource("PlayerOpp")
                };
                opponentLabel.SetBinding(Label.TextProperty, "NextGameOpponent");
                nextGameLayout.Children.Add(opponentLabel);

                var kickoffLabel = new Label
                {
                    Style = (Style)FindResource("PlayerGameTime")
                };
                kickoffLabel.SetBinding(Label.TextProperty, "NextGameKickoff");
                nextGameLayout.Children.Add(kickoffLabel);
                playerInfoLayout.Children.Add(nextGameLayout);

                var byeWeekLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // The static "Bye Week" caption is followed by the bound ByeWeek value, which is
                // set 3 to the right of it.
                var byeWeekTitleLabel = new Label
                {
                    Text = "Bye Week",
                    FontSize = 10,
                    TextColor = (Color)FindResource("Silver1")
                };
                byeWeekLayout.Children.Add(byeWeekTitleLabel);

                var byeWeekLabel = new Label
                {
                    FontSize = 10,
                    TextColor = (Color)FindResource("Silver1"),
                    Margin = new Thickness(3, 0, 0, 0)
                };
                byeWeekLabel.SetBinding(Label.TextProperty, "ByeWeek");
                byeWeekLayout.Children.Add(byeWeekLabel);
                playerInfoLayout.Children.Add(byeWeekLayout);
                playerGrid.Children.Add(playerInfoLayout);

                // Fantasy Points Section
                var projectionLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 3,
                    Margin = new Thickness(0, 0, 5, 0),
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center
                };
                // Column 3 is the fixed 80-wide column. End and Center place the number and its
                // caption at the right and vertical middle, with a right margin of 5.
                Grid.SetRow(projectionLayout, 0);
                Grid.SetColumn(projectionLayout, 3);

                var projectedPointsLabel = new Label
                {
                    FontSize = 16,
                    FontFamily = "InterSemiBold",
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                // Uses the same ProjectedFantasyPointsLabel path as stats column 2 below, so this
                // value appears twice in each cell.
                projectedPointsLabel.SetBinding(Label.TextProperty, "ProjectedFantasyPointsLabel");
                projectionLayout.Children.Add(projectedPointsLabel);

                var projectedTitleLabel = new Label
                {
                    Text = "PROJ",
                    FontSize = 13,
                    TextColor = (Color)FindResource("Silver2"),
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                projectionLayout.Children.Add(projectedTitleLabel);
                playerGrid.Children.Add(projectionLayout);

                // Separator
                var playerSeparator = new BoxView
                {
                    HeightRequest = 1,
                    Margin = new Thickness(0, 1),
                    BackgroundColor = (Color)FindResource("SeparatorNavy")
                };
                // Row 1 spanning all four columns draws a full-width rule under the player
                // content.
                Grid.SetRow(playerSeparator, 1);
                Grid.SetColumnSpan(playerSeparator, 4);
                playerGrid.Children.Add(playerSeparator);

                // The player grid is added first, so it sits above the stats grid in the vertical
                // stack.
                rowLayout.Children.Add(playerGrid);

                // Stats row
                var statsGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.Start,
                    Padding = new Thickness(5, 3, 5, 0),
                    BackgroundColor = Color.FromHex("#182946"),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Row 0, at 16, holds the stat values and row 1, at 3, the separator, the same
                // pattern as the player grid.
                statsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(16) });
                statsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3) });
                // Six equal star columns, one for each AddStatLabel call below; each gets a sixth
                // of the width left after padding.
                for (var column = 0; column < 6; column++)
                    statsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                // The column index passed in each call sets the left-to-right order of the six
                // bound paths; the code adds no header labels for them.
                AddStatLabel(statsGrid, "OwnedPercentage", 0);
                AddStatLabel(statsGrid, "StartingPercentage", 1);
                AddStatLabel(statsGrid, "ProjectedFantasyPointsLabel", 2);
                AddStatLabel(statsGrid, "AvgFP", 3);
                AddStatLabel(statsGrid, "LastWeekFP", 4);
                AddStatLabel(statsGrid, "OpponentPositionRank", 5);

                // Separator
                var statsSeparator = new BoxView
                {
                    HeightRequest = 1,
                    Margin = new Thickness(0, 1),
                    BackgroundColor = (Color)FindResource("SeparatorNavy")
                };
                Grid.SetRow(statsSeparator, 1);
                // Spans all 6 columns, matching the count created in the loop above.
                Grid.SetColumnSpan(statsSeparator, 6);
                statsGrid.Children.Add(statsSeparator);

                rowLayout.Children.Add(statsGrid);

                // The cell's View is the whole two-grid stack; the page's command bindings were
                // already set while it was built.
                viewCell.View = rowLayout;
                return viewCell;
            }

            /// <summary>
            /// Adds one label with the "TableData" style, bound to path. No row is set, so it lands
            /// in row 0 by default. The caller chooses the column, and two calls with the same
            /// column would overlap.
            /// </summary>
            private void AddStatLabel(Grid grid, string path, int column)
            {
                var label = new Label
                {
                    Style = (Style)FindResource("TableData")
                };
                Grid.SetColumn(label, column);
                label.SetBinding(Label.TextProperty, path);
                grid.Children.Add(label);
            }

            /// <summary>
            /// Resolves a resource key by checking each VisualElement in parentValues in
            /// enumeration order and returning the first match. Non-visual entries are skipped, and
            /// an element whose Resources is null is passed over.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (var parent in parentValues.OfType<VisualElement>())
                {
                    if (parent.Resources != null && parent.Resources.TryGetValue(key, out var value))
                        return value;
                }
                // Falls back to the application-level dictionary. Its indexer throws when the key
                // is absent, and the callers' casts to Style or Color throw if the value has a
                // different type.
                return Application.Current.Resources[key];
            }
        }
    }
}
