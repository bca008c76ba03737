/*
 * Builds the list cell for a bench roster slot in the draft room. A grid holds a colored position
 * badge with a fixed "BN" label, a player row and a one-unit divider that follows the light or
 * dark theme. The bindings use property names of TeamRosterForPopupVM_RosterSlot, so each cell's
 * binding context should be such a slot. FindResource supplies the divider colors from the
 * application resources.
 */
using Guillotine.Controls;
using Guillotine.Shared.Models;
using Xamarin.Forms;

namespace Guillotine.Views {

    public partial class DraftRoomPage : ContentPage {

        private sealed partial class BenchSlotTemplate {

            /// <summary>
            /// Returns a fresh ViewCell on each call, and its bindings resolve against whatever
            /// BindingContext the list gives that cell.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var grid = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 0,
                    Padding = new Thickness(0, 0, 0, 0),
                };
                // Row 0 (88 units) holds the badge, label and player row, and row 1 (1 unit) holds
                // the divider.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(88) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The columns are 35 units for the badge, the remaining width for the player row,
                // and 34 units on the right.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(34) });

                // The negative left margin pushes the badge 10 units past the left edge of its
                // column.
                var positionBadge = new Frame
                {
                    Margin = new Thickness(-10, 0, 0, 0),
                    CornerRadius = 5f,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                Grid.SetRow(positionBadge, 0);
                Grid.SetColumn(positionBadge, 0);
                positionBadge.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding(nameof(TeamRosterForPopupVM_RosterSlot.SlotPositionColor), BindingMode.OneWay));
                grid.Children.Add(positionBadge);

                // Added after the badge in the same cell, so it draws on top of it; the text is
                // fixed rather than bound.
                var positionLabel = new Label
                {
                    Text = "BN",
                    FontFamily = "SpaceGroteskBold",
                    FontAttributes = FontAttributes.Bold,
                    Margin = new Thickness(1, 0, 0, 0),
                    TextColor = Color.White,
                    FontSize = 15d,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center,
                };
                Grid.SetRow(positionLabel, 0);
                Grid.SetColumn(positionLabel, 0);
                grid.Children.Add(positionLabel);

                var playerRow = new RosteredPlayerRow();
                Grid.SetRow(playerRow, 0);
                Grid.SetColumn(playerRow, 1);
                playerRow.SetBinding(RosteredPlayerRow.FilledProperty,
                    new Binding(nameof(TeamRosterForPopupVM_RosterSlot.SlotFilled)));
                // Set as a constant, unlike the two bound properties around it.
                playerRow.SetValue(RosteredPlayerRow.DraftRoomViewProperty, true);
                playerRow.SetBinding(RosteredPlayerRow.PlayerProperty,
                    new Binding(nameof(TeamRosterForPopupVM_RosterSlot.Player)));
                grid.Children.Add(playerRow);

                var divider = new BoxView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                Grid.SetRow(divider, 1);
                // Spans all three columns so the line runs the full cell width.
                Grid.SetColumnSpan(divider, 3);
                divider.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty,
                    FindResource("SystemGray4Light"),
                    FindResource("SystemGray4Dark"));
                grid.Children.Add(divider);

                return new ViewCell { View = grid };
            }

            private static object FindResource(string key)
            {
                // Starts as null, so the method returns null when there is no current Application,
                // because the lookup is then skipped, or when the key is absent.
                object value = null;
                Application.Current?.Resources.TryGetValue(key, out value);
                return value;
            }
        }
    }
}
