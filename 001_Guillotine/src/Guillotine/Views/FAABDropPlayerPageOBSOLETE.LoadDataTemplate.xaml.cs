/*
 * Builds, entirely in code, the ViewCell used as one row of the roster list on the FAAB
 * drop-player page. Each row stacks two navy grids: a header with a drop button, a hidden
 * checkmark, a headshot, name, injury, team, game and bye-week text and a projection, then a
 * six-column stats strip. Text bindings are relative to the row item, while the two commands are
 * bound through the page's BindingContext, reached via FindByName. Styles and colors come from
 * GetResource, which checks parentValues before the application's resources.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Guillotine.Views
{
    public partial class FAABDropPlayerPage : ContentPage
    {
        private sealed partial class RosterPlayerRowLoader
        {
            internal object LoadDataTemplate()
            {
                // Every command binding below uses this object as its source, so if no scope in
                // parentValues knows this name, the drop and player-card commands are not reached
                // through the page.
                var page = FindByName("GuillotineFAABDropPlayerPage");

                var cell = new ViewCell();
                // Each cell gets a fresh, empty name scope of its own rather than sharing one with
                // other cells.
                NameScope.SetNameScope(cell, new NameScope());

                // Row 0 (54) holds the content and row 1 (3) the separator; columns are 44 for the
                // drop or checkmark button, 54 for the headshot, the star remainder for player
                // text and 80 for the projection.
                var headerGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.FromRgb(24, 41, 70),
                    Padding = new Thickness(5, 5, 5, 0),
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(54, GridUnitType.Absolute) },
                        new RowDefinition { Height = new GridLength(3, GridUnitType.Absolute) },
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(44, GridUnitType.Absolute) },
                        new ColumnDefinition { Width = new GridLength(54, GridUnitType.Absolute) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(80, GridUnitType.Absolute) },
                    },
                };

                //MINUS BUTTON
                var dropButton = new ImageButton
                {
                    Source = "icon_minus.png",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                };
                // The cell's BindingContext is the row item, so the command path goes through the
                // page's BindingContext to reach the command.
                dropButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.DropPlayerCommand", source: page));
                // The path "." passes the whole row item as the parameter, so the command knows
                // which player to drop.
                dropButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
                // The 44-wide frame has padding 2 per side, leaving 40, and a margin of 9 per side
                // leaves 22 for the icon.
                dropButton.Margin = new Thickness(9, 9, 9, 9);
                var dropFrame = new Frame
                {
                    Style = (Style)GetResource("PlayerImageBorderFrame"),
                    BackgroundColor = Color.FromRgb(196, 49, 62),
                    Padding = new Thickness(2, 2, 2, 2),
                    HeightRequest = 44,
                    WidthRequest = 44,
                    Margin = new Thickness(4, 9, 4, 9),
                    Content = new Frame
                    {
                        Style = (Style)GetResource("PlayerImageCircleFrame"),
                        BackgroundColor = Color.FromRgb(10, 24, 47),
                        Content = dropButton,
                    },
                };
                // The drop frame and the checkmark frame share row 0, column 0; only one is meant
                // to be seen at a time.
                Grid.SetRow(dropFrame, 0);
                Grid.SetColumn(dropFrame, 0);
                headerGrid.Children.Add(dropFrame);

                //CHECKMARK BUTTON
                var checkmarkFrame = new Frame
                {
                    IsVisible = false,
                    Style = (Style)GetResource("PlayerImageBorderFrame"),
                    BackgroundColor = (Color)GetResource("Green1"),
                    Padding = new Thickness(2, 2, 2, 2),
                    HeightRequest = 44,
                    WidthRequest = 44,
                    Margin = new Thickness(4, 9, 4, 9),
                    Content = new Frame
                    {
                        Style = (Style)GetResource("PlayerImageCircleFrame"),
                        BackgroundColor = Color.FromRgb(10, 24, 47),
                        Content = new ImageButton
                        {
                            Source = "icon_checkmark.png",
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.Center,
                            Margin = new Thickness(9, 9, 9, 9),
                        },
                    },
                };
                // Added after the drop frame, so it sits above it in the same cell; it starts
                // hidden and nothing in this method shows it.
                Grid.SetRow(checkmarkFrame, 0);
                Grid.SetColumn(checkmarkFrame, 0);
                headerGrid.Children.Add(checkmarkFrame);

                //Player image
                var headshot = new CachedImage
                {
                    Margin = new Thickness(-1, -1, -1, -1),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 58,
                };
                // Only the column is set; the row defaults to 0. The 58 height request is larger
                // than the 54-high row.
                Grid.SetColumn(headshot, 1);
                // Each row's headshot comes from the item's HeadshotImageUrl and is loaded through
                // FFImageLoading's CachedImage.
                headshot.SetBinding(CachedImage.SourceProperty, new Binding("HeadshotImageUrl"));
                // Shown by CachedImage when the bound URL fails to load.
                headshot.ErrorPlaceholder = "anonymous3.png";
                headerGrid.Children.Add(headshot);

                //Player Data
                var playerData = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 1,
                    Margin = new Thickness(0, 0, 0, 0),
                    Padding = new Thickness(0, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.Start,
                };
                // This is the star column: at a cell width of 375, minus 10 of padding, 178 of
                // fixed columns and three 6-unit default column gaps, it gets 169.
                Grid.SetRow(playerData, 0);
                Grid.SetColumn(playerData, 2);

                // First of the three rows stacked in playerData: name, injury, team and a news
                // icon.
                var nameRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    Margin = new Thickness(0, 0, 0, 0),
                    Padding = new Thickness(0, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };

                //Player first init + last name
                var nameLabel = new Label();
                // The label is styled as a link because tapping it opens the player card.
                nameLabel.SetBinding(Label.TextProperty, new Binding("FirstInitialAndLastName"));
                nameLabel.Style = (Style)GetResource("PlayerCardLink");
                // Same pattern as the drop button: the command comes from the page's
                // BindingContext and the row item is the parameter.
                var playerCardTap = new TapGestureRecognizer();
                playerCardTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PlayerCardCommand", source: page));
                playerCardTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                nameLabel.GestureRecognizers.Add(playerCardTap);
                nameRow.Children.Add(nameLabel);

                //Player injury status
                var injuryLabel = new Label();
                injuryLabel.SetBinding(Label.TextProperty, new Binding("InjuryStatus"));
                injuryLabel.TextColor = Color.Red;
                injuryLabel.FontSize = 12;
                // The 4 bottom margin sets the injury text apart from the name baseline in the
                // same horizontal row.
                injuryLabel.Margin = new Thickness(2, 0, 0, 4);
                nameRow.Children.Add(injuryLabel);

                //Player NFL Team and positionS
                var teamLabel = new Label();
                // The team label follows the injury label, so it moves right whenever InjuryStatus
                // has text.
                teamLabel.SetBinding(Label.TextProperty, new Binding("NFLTeamAndPositionLabel"));
                teamLabel.Style = (Style)GetResource("PlayerTeam");
                teamLabel.Margin = new Thickness(3, 1, 0, 0);
                nameRow.Children.Add(teamLabel);

                nameRow.Children.Add(new ImageButton
                {
                    Source = "icon_news.png",
                    BackgroundColor = Color.Transparent,
                    HeightRequest = 16,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(3, 1, 0, 0),
                });
                // nameRow is added to playerData only after all four of its children are built.
                playerData.Children.Add(nameRow);

                // Second row: the next opponent and kickoff time, placed side by side with no
                // spacing.
                var gameRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    Margin = new Thickness(0, 0, 0, 0),
                    Padding = new Thickness(0, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };

                //Player opp
                var opponentLabel = new Label();
                opponentLabel.SetBinding(Label.TextProperty, new Binding("NextGameOpponent"));
                opponentLabel.Style = (Style)GetResource("PlayerOpp");
                gameRow.Children.Add(opponentLabel);

                //Player game time
                var kickoffLabel = new Label();
                kickoffLabel.SetBinding(Label.TextProperty, new Binding("NextGameKickoff"));
                kickoffLabel.Style = (Style)GetResource("PlayerGameTime");
                gameRow.Children.Add(kickoffLabel);
                // gameRow goes under nameRow because children of a vertical StackLayout stack in
                // the order they are added.
                playerData.Children.Add(gameRow);

                //Player Bye Week
                var byeWeekRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    Margin = new Thickness(0, 0, 0, 0),
                    Padding = new Thickness(0, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };
                // The fixed caption comes first; the bound week number follows with a 3-unit gap.
                byeWeekRow.Children.Add(new Label
                {
                    Text = "Bye Week",
                    FontSize = 10,
                    TextColor = (Color)GetResource("Silver1"),
                });
                var byeWeekLabel = new Label();
                byeWeekLabel.SetBinding(Label.TextProperty, new Binding("ByeWeek"));
                byeWeekLabel.FontSize = 10;
                byeWeekLabel.TextColor = (Color)GetResource("Silver1");
                byeWeekLabel.Margin = new Thickness(3, 0, 0, 0);
                byeWeekRow.Children.Add(byeWeekLabel);
                playerData.Children.Add(byeWeekRow);
                // playerData, already placed in row 0, column 2, joins the header grid here with
                // all three rows filled.
                headerGrid.Children.Add(playerData);

                // Placed right and centered vertically inside the 80-wide column, with 5 units
                // kept clear on the right.
                var projection = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 3,
                    Margin = new Thickness(0, 0, 5, 0),
                    Padding = new Thickness(0, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                };
                Grid.SetRow(projection, 0);
                Grid.SetColumn(projection, 3);
                var projectionLabel = new Label();
                // The same ProjectedFantasyPointsLabel path is also bound in column 2 of the stats
                // grid, so the value appears twice per row.
                projectionLabel.SetBinding(Label.TextProperty, new Binding("ProjectedFantasyPointsLabel"));
                projectionLabel.FontSize = 16;
                projectionLabel.FontFamily = "InterSemiBold";
                projectionLabel.HorizontalOptions = LayoutOptions.Center;
                projectionLabel.HorizontalTextAlignment = TextAlignment.Center;
                projection.Children.Add(projectionLabel);
                projection.Children.Add(new Label
                {
                    Text = "PROJ",
                    FontSize = 13,
                    TextColor = (Color)GetResource("Silver2"),
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                });
                headerGrid.Children.Add(projection);

                var headerSeparator = new BoxView
                {
                    HeightRequest = 1,
                    Margin = new Thickness(0, 1, 0, 1),
                    BackgroundColor = (Color)GetResource("SeparatorNavy"),
                };
                // Row 1 is 3 high; the 1-high BoxView plus margins of 1 above and below fills it
                // exactly.
                Grid.SetRow(headerSeparator, 1);
                // Spanning all 4 columns draws the line across the full header width.
                Grid.SetColumnSpan(headerSeparator, 4);
                headerGrid.Children.Add(headerSeparator);

                // Six equal star columns share the width evenly; row 0 (16) holds values and row 1
                // (3) the separator, as in the header.
                var statsGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.Start,
                    Padding = new Thickness(5, 3, 5, 0),
                    BackgroundColor = Color.FromRgb(24, 41, 70),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(16, GridUnitType.Absolute) },
                        new RowDefinition { Height = new GridLength(3, GridUnitType.Absolute) },
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    },
                };
                // The column index passed here fixes each statistic's position, so reordering
                // these calls reorders the columns.
                AddTableData(statsGrid, 0, "OwnedPercentage");
                AddTableData(statsGrid, 1, "StartingPercentage");
                AddTableData(statsGrid, 2, "ProjectedFantasyPointsLabel");
                AddTableData(statsGrid, 3, "AvgFP");
                AddTableData(statsGrid, 4, "LastWeekFP");
                AddTableData(statsGrid, 5, "OpponentPositionRank");

                var statsSeparator = new BoxView
                {
                    HeightRequest = 1,
                    Margin = new Thickness(0, 1, 0, 1),
                    BackgroundColor = (Color)GetResource("SeparatorNavy"),
                };
                // Same 3-high separator as the header, spanning all 6 columns.
                Grid.SetRow(statsSeparator, 1);
                Grid.SetColumnSpan(statsSeparator, 6);
                statsGrid.Children.Add(statsSeparator);

                // Spacing 0 lets the header and stats grids, which share a background color, meet
                // with no gap.
                var content = new StackLayout
                {
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Vertical,
                };
                content.Children.Add(headerGrid);
                content.Children.Add(statsGrid);

                // The cell is returned as object, but what it holds is this ViewCell with the full
                // row layout.
                cell.View = content;
                return cell;
            }

            /// <summary>
            /// Adds one TableData-styled label to row 0 (the default) of the given column, bound to
            /// a path on the row item.
            /// </summary>
            private void AddTableData(Grid grid, int column, string path)
            {
                var label = new Label();
                Grid.SetColumn(label, column);
                label.SetBinding(Label.TextProperty, new Binding(path));
                label.Style = (Style)GetResource("TableData");
                grid.Children.Add(label);
            }

            /// <summary>
            /// Walks parentValues in order and asks every BindableObject that has a name scope for
            /// the name; the first non-null hit wins.
            /// </summary>
            private object FindByName(string name)
            {
                foreach (var value in parentValues)
                {
                    if (value is BindableObject bindable && NameScope.GetNameScope(bindable) is INameScope scope)
                    {
                        var found = scope.FindByName(name);
                        if (found != null)
                            return found;
                    }
                }
                // Reached when no scope matches, which leaves the page reference null.
                return null;
            }

            /// <summary>
            /// Looks the key up in parentValues first, then falls back to the application
            /// dictionary; every style and color in this row depends on it.
            /// </summary>
            private object GetResource(string key)
            {
                foreach (var value in parentValues)
                {
                    // Values that are not VisualElements, or whose Resources is null, are skipped;
                    // the first dictionary with the key wins, so nearer entries override later
                    // ones.
                    if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var resource))
                        return resource;
                }
                // The ResourceDictionary indexer throws KeyNotFoundException for a missing key,
                // and the casts at the call sites fail if the value has another type.
                return Application.Current.Resources[key];
            }
        }
    }
}
