/*
 * Builds, in code, the visual tree for one player row of a list: name, position badge, team logo,
 * matchup and health chip, news button and three stat columns. Each element's values come from
 * bindings to properties of the row's binding context. The exception is the name tap, whose
 * command is looked up on a named element's binding context. LoadDataTemplate assembles the tree
 * top-down, and CreateStatColumn and SetThemeColor factor out repeated pieces. Styles, theme
 * colors and the named element are resolved through FindResource and FindByName, which walk
 * parentValues before falling back to application resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Guillotine.Views
{
    public partial class TradeSubmitPage : ContentPage
    {
        private sealed partial class RosteredPlayerTemplate
        {
            /// <summary>
            /// Returns a fresh StackLayout each call, so every row gets its own element tree. All
            /// string paths are resolved against the item bound to that row.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var root = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var rowGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(5, 0, 5, 0),
                    RowSpacing = 0
                };
                // Row 0 is 54 units high and holds the player content. Row 1 is a 3-unit strip
                // that the divider is placed in further down.
                rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(54) });
                rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                // The 150-unit column exactly fits the stats grid's three 50-unit columns, so the
                // star column gets whatever width remains.
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(150) });

                var playerGrid = new Grid
                {
                    RowSpacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetColumn(playerGrid, 0);
                playerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                // The star row takes what the 30-unit details row leaves of the 54-unit outer row,
                // which is 24 units for the name.
                playerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });

                var nameLabel = new Label
                {
                    Padding = new Thickness(5, 0, 0, 0)
                };
                Grid.SetRow(nameLabel, 0);
                nameLabel.SetBinding(Label.TextProperty, new Binding("FullName"));
                // FindResource returns null for an unknown key, and casting null to Style yields
                // null rather than throwing. A missing key therefore leaves the label unstyled.
                nameLabel.Style = (Style)FindResource("PlayerCardLink");

                var playerCardTap = new TapGestureRecognizer();
                // The command comes from the binding context of the element named
                // GuillotineTradeSubmitPage, not from the row item. This lets a page-level command
                // serve every row.
                playerCardTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.PlayerCardCommand", source: FindByName("GuillotineTradeSubmitPage")));
                // The "." path passes the row's own binding context, the player item, as the
                // command parameter.
                playerCardTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                nameLabel.GestureRecognizers.Add(playerCardTap);
                playerGrid.Children.Add(nameLabel);

                var detailsGrid = new Grid
                {
                    Padding = new Thickness(5, 3, 0, 5),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 0,
                    ColumnSpacing = 5
                };
                Grid.SetRow(detailsGrid, 1);
                // Column widths are 30 units for the position badge, 24 for the team logo and Auto
                // for the matchup and news group. Their sum plus the 5-unit column spacing is the
                // details row's minimum width.
                detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
                detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(24) });
                detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                detailsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(18) });

                // Zero corner radius and zero padding make the bound background color fill the
                // whole 30×18 badge cell behind the position text.
                var positionFrame = new Frame
                {
                    CornerRadius = 0,
                    Padding = new Thickness(0, 0, 0, 0)
                };
                Grid.SetColumn(positionFrame, 0);
                positionFrame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("PositionColor"));

                var positionLabel = new Label
                {
                    TextColor = Color.White,
                    FontSize = 11,
                    FontFamily = "SpaceGroteskBold",
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                positionLabel.SetBinding(Label.TextProperty, new Binding("Position"));
                positionFrame.Content = positionLabel;
                detailsGrid.Children.Add(positionFrame);

                var teamLogo = new Image
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                Grid.SetColumn(teamLogo, 1);
                teamLogo.SetBinding(Image.SourceProperty, new Binding("NFLTeamLogoSourceFilename"));
                detailsGrid.Children.Add(teamLogo);

                var infoStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 3
                };
                Grid.SetColumn(infoStack, 2);

                var matchupFrame = new Frame
                {
                    Padding = new Thickness(0, 1, 0, 1),
                    Margin = new Thickness(0, 0, 0, 0),
                    CornerRadius = 5,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.Start
                };
                // The light or dark resource color is applied according to the current app theme
                // rather than being fixed once.
                SetThemeColor(matchupFrame, VisualElement.BackgroundColorProperty, "SystemGray5Light", "SystemGray5Dark");

                var matchupGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ColumnSpacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                matchupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                matchupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var opponentStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 1,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(2, 0, 2, 0)
                };
                Grid.SetColumn(opponentStack, 0);

                var homeAwayLabel = new Label
                {
                    Margin = new Thickness(1, 0, 0, 0),
                    FontSize = 11,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                homeAwayLabel.SetBinding(Label.TextProperty, new Binding("HomeAwayIndicator"));
                opponentStack.Children.Add(homeAwayLabel);

                var opponentLogo = new Image
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    Aspect = Aspect.AspectFit,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                opponentLogo.SetBinding(Image.SourceProperty, new Binding("OpponentNFLTeamLogoSourceFilename"));
                opponentStack.Children.Add(opponentLogo);
                matchupGrid.Children.Add(opponentStack);

                // This content-less frame in the matchup grid's second Auto column shows only its
                // themed background color. Its -1 top and bottom margins cancel the enclosing
                // frame's 1-unit vertical padding, so it spans the chip's full height.
                var separatorFrame = new Frame
                {
                    Margin = new Thickness(0, -1, 0, -1),
                    Padding = new Thickness(0, 0, 0, 0)
                };
                Grid.SetColumn(separatorFrame, 1);
                SetThemeColor(separatorFrame, VisualElement.BackgroundColorProperty, "BackgroundColorLight", "BackgroundColorDark");
                matchupGrid.Children.Add(separatorFrame);

                var healthStack = new StackLayout
                {
                    Margin = new Thickness(6, 0, 6, 0),
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 4,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(healthStack, 2);

                var healthImage = new Image
                {
                    Aspect = Aspect.AspectFit,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 12,
                    Margin = new Thickness(0, 1, 0, 0),
                    HorizontalOptions = LayoutOptions.Center
                };
                healthImage.SetBinding(Image.SourceProperty, new Binding("HealthStatusImageSourceFilename"));
                healthStack.Children.Add(healthImage);
                matchupGrid.Children.Add(healthStack);

                matchupFrame.Content = matchupGrid;
                infoStack.Children.Add(matchupFrame);

                var newsButton = new ImageButton
                {
                    BackgroundColor = Color.Transparent,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                // The image source is bound, so the button's picture comes from the row item. No
                // command or click handler is attached here.
                newsButton.SetBinding(ImageButton.SourceProperty, new Binding("PlayerNewsImageSource"));
                infoStack.Children.Add(newsButton);

                detailsGrid.Children.Add(infoStack);
                playerGrid.Children.Add(detailsGrid);
                rowGrid.Children.Add(playerGrid);

                var statsGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    ColumnSpacing = 0
                };
                Grid.SetColumn(statsGrid, 1);
                statsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                statsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                statsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });

                // Each call creates one caption-and-value stack in the given column. For example,
                // column 1 shows the fixed caption "PPG" above the item's AvgFP value.
                statsGrid.Children.Add(CreateStatColumn(0, "LW PTS", "LastWeekFP"));
                statsGrid.Children.Add(CreateStatColumn(1, "PPG", "AvgFP"));
                statsGrid.Children.Add(CreateStatColumn(2, "PROJ", "ProjectedFantasyPointsLabel"));
                rowGrid.Children.Add(statsGrid);

                var divider = new BoxView
                {
                    HeightRequest = 1,
                    Margin = new Thickness(0, 1, 0, 1)
                };
                Grid.SetRow(divider, 1);
                // The divider sits alone in row 1 under both the player and stats columns,
                // separating consecutive rows.
                Grid.SetColumnSpan(divider, 3);
                SetThemeColor(divider, VisualElement.BackgroundColorProperty, "SystemGray4Light", "SystemGray4Dark");
                rowGrid.Children.Add(divider);

                root.Children.Add(rowGrid);
                return root;
            }

            /// <summary>
            /// The caption is static text, while the value label is bound to valuePath on the row
            /// item. The returned stack has its grid column already set, so the caller only needs
            /// to add it to the stats grid.
            /// </summary>
            private StackLayout CreateStatColumn(int column, string caption, string valuePath)
            {
                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 3,
                    Margin = new Thickness(0, 0, 5, 0),
                    Padding = new Thickness(0, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(stack, column);

                var captionLabel = new Label
                {
                    Text = caption,
                    FontSize = 11
                };
                SetThemeColor(captionLabel, Label.TextColorProperty, "SystemGrayLight", "SystemGrayDark");
                stack.Children.Add(captionLabel);

                var valueLabel = new Label
                {
                    FontSize = 13
                };
                valueLabel.SetBinding(Label.TextProperty, new Binding(valuePath));
                SetThemeColor(valueLabel, Label.TextColorProperty, "TextColorLight", "TextColorDark");
                stack.Children.Add(valueLabel);

                return stack;
            }

            /// <summary>
            /// Both keys are resolved immediately through FindResource. The returned values are
            /// unboxed to Color, so a key found nowhere makes the null unbox throw a
            /// NullReferenceException instead of falling back to a default color.
            /// </summary>
            private void SetThemeColor(BindableObject target, BindableProperty property, string lightKey, string darkKey)
            {
                target.SetAppThemeColor(property, (Color)FindResource(lightKey), (Color)FindResource(darkKey));
            }

            /// <summary>
            /// Lookup order is each entry of parentValues in sequence, checking only the elements
            /// that are VisualElements, then the current application's resources. The first match
            /// wins, so a key defined closer in parentValues shadows the application-level one.
            /// Null is returned when nothing matches or when no application is running.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (object parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources.TryGetValue(key, out object value))
                        return value;
                }

                // This is consulted only after no element in parentValues held the key.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object appValue))
                    return appValue;

                return null;
            }

            /// <summary>
            /// Scans parentValues in order and asks each bindable entry's name scope for the name,
            /// returning the first non-null hit. Entries without a name scope are skipped through
            /// the null-conditional call, and null is returned when no scope knows the name.
            /// </summary>
            private object FindByName(string name)
            {
                foreach (object parent in parentValues)
                {
                    if (parent is BindableObject bindable)
                    {
                        INameScope scope = NameScope.GetNameScope(bindable);
                        object found = scope?.FindByName(name);
                        if (found != null)
                            return found;
                    }
                }

                return null;
            }
        }
    }
}
