/*
 * Builds, in code, the list cell shown for each roster slot in a popup page. Each cell is a
 * two-column grid. Its first row holds a colored slot badge beside a player row, in a standard or
 * compact form picked by bound flags, and a thin themed divider sits below. LoadDataTemplate finds
 * the page through the name scopes in parentValues so that the player rows can reach the page's
 * command. FindResource looks up theme colors in those same parent elements first and then in the
 * application's resources.
 */
using Guillotine.Controls;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Guillotine.Views
{
    public partial class TeamRosterPopupFL : PopupPage
    {
        private sealed partial class SlotTemplate
        {
            /// <summary>
            /// Key that FindByName searches for in each parent name scope.
            /// </summary>
            private const string PageName = "GuillotineTeamRosterPopupFLPage";

            internal object LoadDataTemplate()
            {
                // Null when no parent scope registers this name.
                var page = FindByName(PageName);

                var grid = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 0.0,
                    Padding = new Thickness(0.0, 0.0, 0.0, 0.0),
                };

                var slotRow = new RowDefinition();
                // Row 0 takes its height from each slot item, so different slots can have
                // different heights.
                slotRow.SetBinding(RowDefinition.HeightProperty, "SlotSummaryViewRowHeight");
                grid.RowDefinitions.Add(slotRow);
                // Row 1 is one unit high and holds only the divider. Row 2 sizes to content and
                // gets no children here.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var slotColumn = new ColumnDefinition();
                // Column 0, holding the badge, takes its width from the slot item. Column 1 takes
                // the remaining space.
                slotColumn.SetBinding(ColumnDefinition.WidthProperty, "SlotSummaryViewColumnWidth");
                grid.ColumnDefinitions.Add(slotColumn);
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                // The negative left margin pushes the badge 10 units beyond the left edge of
                // column 0.
                var standardBadge = new Frame
                {
                    Margin = new Thickness(-10.0, 0.0, 0.0, 0.0),
                    CornerRadius = 5f,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                Grid.SetRow(standardBadge, 0);
                Grid.SetColumn(standardBadge, 0);
                // The badge, label and player row of the standard layout share this flag. The
                // compact elements use ShowCompactSummaryStatsSection. Both layouts sit in the
                // same cells, so the two flags decide which one appears, and both draw on top of
                // each other if both are true.
                standardBadge.SetBinding(VisualElement.IsVisibleProperty, "ShowStandardSummaryStatsSection");
                standardBadge.SetBinding(VisualElement.BackgroundColorProperty, "SlotPositionColor");
                grid.Children.Add(standardBadge);

                var slotLabel = new Label
                {
                    FontFamily = "SpaceGroteskBold",
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.White,
                    FontSize = 15,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(1.0, 0.0, 0.0, 0.0),
                };
                Grid.SetRow(slotLabel, 0);
                Grid.SetColumn(slotLabel, 0);
                // The label shares the badge's cell and is added after it, so it is drawn over the
                // badge.
                slotLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowStandardSummaryStatsSection");
                slotLabel.SetBinding(Label.TextProperty, "SlotLabelForApp");
                grid.Children.Add(slotLabel);

                var playerRow = new RosteredPlayerRow();
                Grid.SetRow(playerRow, 0);
                Grid.SetColumn(playerRow, 1);
                playerRow.SetBinding(VisualElement.IsVisibleProperty, "ShowStandardSummaryStatsSection");
                playerRow.SetBinding(RosteredPlayerRow.FilledProperty, "SlotFilled");
                playerRow.SetBinding(RosteredPlayerRow.PlayerProperty, "Player");
                // The cell's binding context is the slot item, so the command is read from the
                // page's BindingContext instead.
                playerRow.SetBinding(RosteredPlayerRow.ShowPlayerCardCommandProperty, new Binding("BindingContext.PlayerCardCommand", source: page));
                grid.Children.Add(playerRow);

                var compactBadge = new Frame
                {
                    Margin = new Thickness(-10.0, 0.0, 0.0, 0.0),
                    CornerRadius = 5f,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                Grid.SetRow(compactBadge, 0);
                Grid.SetColumn(compactBadge, 0);
                compactBadge.SetBinding(VisualElement.IsVisibleProperty, "ShowCompactSummaryStatsSection");
                compactBadge.SetBinding(VisualElement.BackgroundColorProperty, "SlotPositionColor");
                grid.Children.Add(compactBadge);

                // The compact layout has no slot label over its badge.
                var compactPlayerRow = new RosteredPlayerRowCompact();
                Grid.SetRow(compactPlayerRow, 0);
                Grid.SetColumn(compactPlayerRow, 1);
                compactPlayerRow.SetBinding(VisualElement.IsVisibleProperty, "ShowCompactSummaryStatsSection");
                compactPlayerRow.SetBinding(RosteredPlayerRowCompact.FilledProperty, "SlotFilled");
                compactPlayerRow.SetBinding(RosteredPlayerRowCompact.PlayerProperty, "Player");
                compactPlayerRow.SetBinding(RosteredPlayerRowCompact.ShowPlayerCardCommandProperty, new Binding("BindingContext.PlayerCardCommand", source: page));
                grid.Children.Add(compactPlayerRow);

                var divider = new BoxView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                Grid.SetRow(divider, 1);
                // The divider spans both columns of row 1.
                Grid.SetColumnSpan(divider, 2);
                // Switches between the light and dark resource as the app theme changes. Casting a
                // null lookup result to Color throws.
                divider.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                    (Color)FindResource("SystemGray4Light"),
                    (Color)FindResource("SystemGray4Dark"));
                grid.Children.Add(divider);

                // The grid is wrapped in a ViewCell and returned as object.
                var cell = new ViewCell();
                cell.View = grid;
                return cell;
            }

            private object FindByName(string name)
            {
                // Scopes are checked in the order of parentValues, and the first match is
                // returned.
                foreach (var value in parentValues)
                {
                    // Values that are not bindable are skipped. GetNameScope may return null,
                    // which is why the conditional access is used.
                    if (value is BindableObject bindable)
                    {
                        var scope = NameScope.GetNameScope(bindable);
                        var found = scope?.FindByName(name);
                        if (found != null)
                            return found;
                    }
                }
                return null;
            }

            private object FindResource(string key)
            {
                foreach (var value in parentValues)
                {
                    // The first parent element that has the key wins. Parents without a resource
                    // dictionary are skipped.
                    if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var resource))
                        return resource;
                }
                // Application-level resources are checked only after every parent element misses.
                var application = Application.Current;
                if (application != null && application.Resources != null && application.Resources.TryGetValue(key, out var appResource))
                    return appResource;
                // The key was found nowhere.
                return null;
            }
        }
    }
}
