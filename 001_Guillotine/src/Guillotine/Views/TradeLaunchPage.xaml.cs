/*
 * Builds in code the list-cell template for one available-player row on the trade launch page.
 * LoadDataTemplate assembles a ViewCell whose labels, images and colors bind to properties of the
 * row's item, using small helpers for the repeated pieces. Colors and styles are looked up by key,
 * first in the resource dictionaries of the objects in parentValues and then in the application's
 * resources. Light and dark values are attached together so they follow the app theme. The page is
 * found by its name so that taps on the add button can reach the page view model's
 * AddPlayerCommand.
 */
namespace Guillotine.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    public partial class TradeLaunchPage : ContentPage
    {
        private sealed partial class AvailablePlayerRowLoader
        {
            /// <summary>
            /// Builds a new, independent cell tree on every call; the only outside state it reads
            /// is parentValues, through FindResource and FindReference.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();

                var cellLayout = new StackLayout
                {
                    Spacing = 0d,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Vertical
                };

                // Row 0, 54 units high, holds the row's content and row 1, 3 units high, holds the
                // divider. The columns are a fixed 28 for the add button, star for the player
                // details, and auto so the points block keeps its own width.
                var rowGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Padding = new Thickness(5d, 0d, 5d, 0d),
                    RowSpacing = 0d
                };
                rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(54d) });
                rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3d) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(28d) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                // Looked up once and shared by both tap recognizers below, so each binds its
                // command against the same page.
                var page = FindReference("GuillotineTradeLaunchPage");

                // Add-player button: outer ring and inner disc, both tappable.
                var addOuterFrame = new Frame
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(2d),
                    CornerRadius = 13f,
                    Margin = new Thickness(1d, 16d, 1d, 10d)
                };
                Grid.SetRow(addOuterFrame, 0);
                Grid.SetColumn(addOuterFrame, 0);
                // The outer frame's 2-unit padding shows its blue background as a ring around the
                // inner disc. Its corner radius of 13 minus that padding of 2 gives the inner
                // frame's radius of 11, so both curves stay concentric.
                SetThemeResource(addOuterFrame, VisualElement.BackgroundColorProperty, "SystemBlueLight", "SystemBlueDark");
                // The ring and the disc each get their own recognizer from CreateAddPlayerTap, so
                // a tap on either runs the add command.
                addOuterFrame.GestureRecognizers.Add(CreateAddPlayerTap(page));

                var addInnerFrame = new Frame
                {
                    CornerRadius = 11f,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                SetThemeResource(addInnerFrame, VisualElement.BackgroundColorProperty, "BackgroundColorLight", "BackgroundColorDark");
                addInnerFrame.GestureRecognizers.Add(CreateAddPlayerTap(page));
                addOuterFrame.Content = addInnerFrame;
                rowGrid.Children.Add(addOuterFrame);

                // Player details.
                var playerGrid = new Grid
                {
                    RowSpacing = 0d,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetColumn(playerGrid, 1);
                playerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                // The name row takes whatever height the fixed 30-unit info row leaves. Inside the
                // 54-unit row that is 24 units.
                playerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30d) });

                var nameLabel = new Label { Padding = new Thickness(5d, 0d, 0d, 0d) };
                Grid.SetRow(nameLabel, 0);
                nameLabel.SetBinding(Label.TextProperty, new Binding("FullName"));
                nameLabel.Style = (Style)FindResource("PlayerCardLink");
                playerGrid.Children.Add(nameLabel);

                var infoGrid = new Grid
                {
                    Padding = new Thickness(5d, 3d, 0d, 5d),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 0d,
                    ColumnSpacing = 5d
                };
                Grid.SetRow(infoGrid, 1);
                // The info columns are 30 for the position badge, 24 for the team logo and 130 for
                // the matchup block with the news button.
                infoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30d) });
                infoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(24d) });
                infoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(130d) });
                infoGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(18d) });

                var positionFrame = new Frame
                {
                    CornerRadius = 0f,
                    Padding = new Thickness(0d)
                };
                Grid.SetColumn(positionFrame, 0);
                // The badge color comes from the item's PositionColor binding rather than a theme
                // resource, so each position can show its own color while the white text stays
                // fixed.
                positionFrame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("PositionColor"));

                var positionLabel = new Label
                {
                    TextColor = Color.White,
                    FontSize = 11d,
                    FontFamily = "SpaceGroteskBold",
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                positionLabel.SetBinding(Label.TextProperty, new Binding("Position"));
                positionFrame.Content = positionLabel;
                infoGrid.Children.Add(positionFrame);

                var teamLogo = new Image
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0d)
                };
                Grid.SetColumn(teamLogo, 1);
                teamLogo.SetBinding(Image.SourceProperty, new Binding("NFLTeamLogoSourceFilename"));
                infoGrid.Children.Add(teamLogo);

                var matchupLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 3d
                };
                Grid.SetColumn(matchupLayout, 2);

                var matchupFrame = new Frame
                {
                    Padding = new Thickness(0d, 1d, 0d, 1d),
                    Margin = new Thickness(0d),
                    CornerRadius = 5f,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.Start
                };
                // The matchup block is a rounded gray pill containing the home/away marker with
                // the opponent logo, a separator, and the health icon.
                SetThemeResource(matchupFrame, VisualElement.BackgroundColorProperty, "SystemGray5Light", "SystemGray5Dark");

                var matchupGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ColumnSpacing = 0d,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                matchupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                matchupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var opponentLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 1d,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(2d, 0d, 2d, 0d)
                };
                Grid.SetColumn(opponentLayout, 0);

                var homeAwayLabel = new Label
                {
                    Margin = new Thickness(1d, 0d, 0d, 0d),
                    FontSize = 11d,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                homeAwayLabel.SetBinding(Label.TextProperty, new Binding("HomeAwayIndicator"));
                opponentLayout.Children.Add(homeAwayLabel);

                var opponentLogo = new Image
                {
                    Margin = new Thickness(0d),
                    Aspect = Aspect.AspectFit,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                opponentLogo.SetBinding(Image.SourceProperty, new Binding("OpponentNFLTeamLogoSourceFilename"));
                opponentLayout.Children.Add(opponentLogo);
                matchupGrid.Children.Add(opponentLayout);

                // The -1 top and bottom margins make the separator 1 unit taller at each end. That
                // cancels the matchup frame's 1-unit vertical padding, so the strip, drawn in the
                // page background color, cuts fully through the pill.
                var separatorFrame = new Frame
                {
                    Margin = new Thickness(0d, -1d, 0d, -1d),
                    Padding = new Thickness(0d)
                };
                Grid.SetColumn(separatorFrame, 1);
                SetThemeResource(separatorFrame, VisualElement.BackgroundColorProperty, "BackgroundColorLight", "BackgroundColorDark");
                matchupGrid.Children.Add(separatorFrame);

                var healthLayout = new StackLayout
                {
                    Margin = new Thickness(6d, 0d, 6d, 0d),
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 4d,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(healthLayout, 2);

                var healthImage = new Image
                {
                    Aspect = Aspect.AspectFit,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 12d,
                    Margin = new Thickness(0d, 1d, 0d, 0d),
                    HorizontalOptions = LayoutOptions.Center
                };
                // The health icon is capped at 12 units high and fitted by aspect, so icons of
                // different sizes all render at the same height.
                healthImage.SetBinding(Image.SourceProperty, new Binding("HealthStatusImageSourceFilename"));
                healthLayout.Children.Add(healthImage);
                matchupGrid.Children.Add(healthLayout);

                matchupFrame.Content = matchupGrid;
                matchupLayout.Children.Add(matchupFrame);

                var newsButton = new ImageButton
                {
                    BackgroundColor = Color.Transparent,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0d)
                };
                // Only the image source is bound here, so the news button shows the item's news
                // image but no command is attached to it.
                newsButton.SetBinding(ImageButton.SourceProperty, new Binding("PlayerNewsImageSource"));
                matchupLayout.Children.Add(newsButton);

                infoGrid.Children.Add(matchupLayout);
                playerGrid.Children.Add(infoGrid);
                rowGrid.Children.Add(playerGrid);

                // Point columns.
                var pointsGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    ColumnSpacing = 0d
                };
                Grid.SetColumn(pointsGrid, 2);
                // The fixed widths 50 + 40 + 40 make the points block 130 units wide. The auto
                // column of rowGrid then sizes to exactly that.
                pointsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50d) });
                pointsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40d) });
                pointsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40d) });
                // Each call pairs a fixed caption with the item property it displays. For example,
                // column 1 shows "PPG" above the bound AvgFP value.
                pointsGrid.Children.Add(CreatePointsColumn(0, "LW PTS", "LastWeekFP"));
                pointsGrid.Children.Add(CreatePointsColumn(1, "PPG", "AvgFP"));
                pointsGrid.Children.Add(CreatePointsColumn(2, "PROJ", "ProjectedFantasyPointsLabel"));
                rowGrid.Children.Add(pointsGrid);

                var divider = new BoxView
                {
                    HeightRequest = 1d,
                    Margin = new Thickness(0d, 1d, 0d, 1d)
                };
                Grid.SetRow(divider, 1);
                // The divider spans all three columns of the 3-unit row 1, giving a full-width
                // line under every player row.
                Grid.SetColumnSpan(divider, 3);
                SetThemeResource(divider, VisualElement.BackgroundColorProperty, "SystemGray4Light", "SystemGray4Dark");
                rowGrid.Children.Add(divider);

                cellLayout.Children.Add(rowGrid);
                cell.View = cellLayout;
                return cell;
            }

            /// <summary>
            /// Returns a right-aligned caption/value stack placed in the given column of the points
            /// grid. The caption text is fixed, while the value is bound to valuePath on the row's
            /// item.
            /// </summary>
            private StackLayout CreatePointsColumn(int column, string caption, string valuePath)
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 3d,
                    Margin = new Thickness(0d, 0d, 5d, 0d),
                    Padding = new Thickness(0d),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(layout, column);

                var captionLabel = new Label
                {
                    Text = caption,
                    FontSize = 11d
                };
                // Captions use the gray theme color and values use the normal text color, so the
                // number stands out from its label.
                SetThemeResource(captionLabel, Label.TextColorProperty, "SystemGrayLight", "SystemGrayDark");
                layout.Children.Add(captionLabel);

                var valueLabel = new Label { FontSize = 13d };
                valueLabel.SetBinding(Label.TextProperty, new Binding(valuePath));
                SetThemeResource(valueLabel, Label.TextColorProperty, "TextColorLight", "TextColorDark");
                layout.Children.Add(valueLabel);

                return layout;
            }

            /// <summary>
            /// Builds a recognizer whose command comes from the page's BindingContext.
            /// </summary>
            private static TapGestureRecognizer CreateAddPlayerTap(object page)
            {
                var tap = new TapGestureRecognizer();
                // The path goes through BindingContext because the command lives on the page's
                // view model, not on the page itself or the row item.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.AddPlayerCommand", source: page));
                // The "." path binds the parameter to the row's own binding context, so the
                // command receives the player item that was tapped.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                return tap;
            }

            /// <summary>
            /// Resolves both keys immediately and hands the pair to SetOnAppTheme, which applies
            /// whichever value matches the current app theme. A key found in neither place
            /// contributes null for that theme.
            /// </summary>
            private void SetThemeResource(BindableObject target, BindableProperty property, string lightKey, string darkKey)
            {
                target.SetOnAppTheme<object>(property, FindResource(lightKey), FindResource(darkKey));
            }

            /// <summary>
            /// The first provider in parentValues, in the order they are enumerated, that holds the
            /// key wins, so a nearer dictionary can shadow the application's entry.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (var value in parentValues)
                {
                    // IsResourcesCreated is tested before Resources is read, so elements without
                    // their own dictionary are skipped instead of being asked for one.
                    if (value is IResourcesProvider provider && provider.IsResourcesCreated && provider.Resources.TryGetValue(key, out var resource))
                        return resource;
                }

                // Application.Current is checked for null before its dictionary is searched.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appResource))
                    return appResource;

                // Callers receive null on a miss and use it as is; for example, the name label's
                // Style cast yields a null style, so that label keeps its default appearance.
                return null;
            }

            /// <summary>
            /// Searches the name scope of each bindable object in parentValues for the given name
            /// and returns the first match, or null when none matches.
            /// </summary>
            private object FindReference(string name)
            {
                foreach (var value in parentValues)
                {
                    if (value is BindableObject bindable)
                    {
                        // Objects without an attached name scope give null through the conditional
                        // access and are passed over.
                        var found = NameScope.GetNameScope(bindable)?.FindByName(name);
                        if (found != null)
                            return found;
                    }
                }

                return null;
            }
        }
    }
}
