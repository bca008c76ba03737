/*
 * Builds, in code, the cell template for the page's starting-lineup list. Each cell is a grid
 * holding two stacked variants, standard and compact, of a position badge, a player row and a
 * padlock, and each variant's visibility is bound to its own flag on the row item. Taps and
 * player-card requests are bound through the page itself to commands on the page's view model, and
 * they carry the row's LineupRowIdentifier. The divider takes its light and dark colours from
 * FindResourceValue, which searches page resources before application resources.
 */
using Guillotine.Shared.Models;
using Guillotine.Shared.Controls;
using Guillotine.Controls;
using Guillotine.ViewModels;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class SetLineupPage : ContentPage
    {
        /// <summary>
        /// The returned template runs its factory once for every cell it realises, so each cell
        /// gets its own controls and bindings rather than sharing instances.
        /// </summary>
        private DataTemplate CreateStartingLineupSlotTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 0,
                    Padding = new Thickness(0, 0, 0, 0)
                };

                // Row 0 gets its height from the item's SlotSummaryViewRowHeight, so each item
                // sets its own summary height. Row 1 is fixed at one unit to hold the divider.
                var summaryRow = new RowDefinition();
                summaryRow.SetBinding(RowDefinition.HeightProperty, "SlotSummaryViewRowHeight");
                grid.RowDefinitions.Add(summaryRow);
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // Column 0, the position badge, gets its width from the item. Column 1 takes all
                // the remaining width for the player row.
                var slotColumn = new ColumnDefinition();
                slotColumn.SetBinding(ColumnDefinition.WidthProperty, "SlotSummaryViewColumnWidth");
                grid.ColumnDefinitions.Add(slotColumn);
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                // Standard layout
                var standardSlotFrame = new Frame
                {
                    Margin = new Thickness(-10, 0, 0, 0),
                    CornerRadius = 5,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // The frame, slot label and padlock stack all sit in cell (0,0). Children added
                // later draw on top, so the label and padlock overlay the coloured frame.
                Grid.SetRow(standardSlotFrame, 0);
                Grid.SetColumn(standardSlotFrame, 0);
                standardSlotFrame.SetBinding(IsVisibleProperty, "ShowStandardSummaryStatsSection");
                standardSlotFrame.SetBinding(BackgroundColorProperty, "SlotPositionColor");
                var slotTap = new TapGestureRecognizer();
                // The binding source is the page, not the cell, so the path "BindingContext."
                // reaches the page's view model. The cell's own BindingContext is the row item,
                // which has no such command. The command parameter, bound on the next line, comes
                // from the row item.
                slotTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.CompleteActionForStartingSlotCommand", source: this));
                slotTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "LineupRowIdentifier");
                standardSlotFrame.GestureRecognizers.Add(slotTap);
                grid.Children.Add(standardSlotFrame);

                var slotLabel = new Label
                {
                    FontFamily = "SpaceGroteskBold",
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.White,
                    FontSize = 15,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(1, 0, 0, 0)
                };
                Grid.SetRow(slotLabel, 0);
                Grid.SetColumn(slotLabel, 0);
                slotLabel.SetBinding(IsVisibleProperty, "ShowStandardSummaryStatsSection");
                slotLabel.SetBinding(Label.TextProperty, "SlotLabelForApp");
                grid.Children.Add(slotLabel);

                // The player row fills column 1 beside the badge. Its background follows
                // Player.MoveTargetColor, and its tap and player-card commands reach the page's
                // view model in the same way as the badge's tap.
                var playerRow = new RosteredPlayerRow();
                Grid.SetRow(playerRow, 0);
                Grid.SetColumn(playerRow, 1);
                playerRow.SetBinding(IsVisibleProperty, "ShowStandardSummaryStatsSection");
                playerRow.SetBinding(BackgroundColorProperty, "Player.MoveTargetColor");
                playerRow.SetBinding(RosteredPlayerRow.LineupRowIdentifierProperty, "LineupRowIdentifier");
                playerRow.SetBinding(RosteredPlayerRow.FilledProperty, "SlotFilled");
                playerRow.SetBinding(RosteredPlayerRow.PlayerProperty, "Player");
                playerRow.SetBinding(RosteredPlayerRow.TapRowCommandProperty, new Binding("BindingContext.CompleteActionForStartingSlotCommand", source: this));
                playerRow.SetBinding(RosteredPlayerRow.ShowPlayerCardCommandProperty, new Binding("BindingContext.PlayerCardCommand", source: this));
                grid.Children.Add(playerRow);

                // The stack covers the whole badge so the padlock can be pinned to the badge's
                // top-right corner. Because the stack is hidden whenever
                // ShowStandardSummaryStatsSection is false, the padlock shows only when that flag
                // and Player.Locked are both true.
                var standardLockStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Transparent,
                    Padding = new Thickness(0, 0, 0, 0),
                    Margin = new Thickness(0, 0, 0, 0)
                };
                Grid.SetRow(standardLockStack, 0);
                Grid.SetColumn(standardLockStack, 0);
                standardLockStack.SetBinding(IsVisibleProperty, "ShowStandardSummaryStatsSection");
                var standardLockImage = new Image
                {
                    Source = "padlock_white.png",
                    BackgroundColor = Color.Transparent,
                    HeightRequest = 13,
                    WidthRequest = 13,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 4, 2, 0)
                };
                standardLockImage.SetBinding(IsVisibleProperty, "Player.Locked");
                standardLockStack.Children.Add(standardLockImage);
                grid.Children.Add(standardLockStack);

                // Compact layout
                var compactSlotFrame = new Frame
                {
                    Margin = new Thickness(-10, 0, 0, 0),
                    CornerRadius = 5,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // The compact badge shares cell (0,0) with the standard one and gets no tap
                // recognizer. In compact mode, taps are wired only through the compact player
                // row's TapRowCommand.
                Grid.SetRow(compactSlotFrame, 0);
                Grid.SetColumn(compactSlotFrame, 0);
                compactSlotFrame.SetBinding(IsVisibleProperty, "ShowCompactSummaryStatsSection");
                compactSlotFrame.SetBinding(BackgroundColorProperty, "SlotPositionColor");
                grid.Children.Add(compactSlotFrame);

                // The compact row is given the same Filled, Player, identifier and command
                // bindings as the standard row, but its background is not bound to
                // Player.MoveTargetColor.
                var compactPlayerRow = new RosteredPlayerRowCompact();
                Grid.SetRow(compactPlayerRow, 0);
                Grid.SetColumn(compactPlayerRow, 1);
                compactPlayerRow.SetBinding(IsVisibleProperty, "ShowCompactSummaryStatsSection");
                compactPlayerRow.SetBinding(RosteredPlayerRowCompact.FilledProperty, "SlotFilled");
                compactPlayerRow.SetBinding(RosteredPlayerRowCompact.PlayerProperty, "Player");
                compactPlayerRow.SetBinding(RosteredPlayerRowCompact.LineupRowIdentifierProperty, "LineupRowIdentifier");
                compactPlayerRow.SetBinding(RosteredPlayerRowCompact.TapRowCommandProperty, new Binding("BindingContext.CompleteActionForStartingSlotCommand", source: this));
                compactPlayerRow.SetBinding(RosteredPlayerRowCompact.ShowPlayerCardCommandProperty, new Binding("BindingContext.PlayerCardCommand", source: this));
                grid.Children.Add(compactPlayerRow);

                var compactLockStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Transparent,
                    Padding = new Thickness(0, 0, 0, 0),
                    Margin = new Thickness(0, 0, 0, 0)
                };
                Grid.SetRow(compactLockStack, 0);
                Grid.SetColumn(compactLockStack, 0);
                compactLockStack.SetBinding(IsVisibleProperty, "ShowCompactSummaryStatsSection");
                // In the compact variant the padlock is centred in the badge with no margin,
                // instead of being pinned to a corner.
                var compactLockImage = new Image
                {
                    Source = "padlock_white.png",
                    BackgroundColor = Color.Transparent,
                    HeightRequest = 13,
                    WidthRequest = 13,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                compactLockImage.SetBinding(IsVisibleProperty, "Player.Locked");
                compactLockStack.Children.Add(compactLockImage);
                grid.Children.Add(compactLockStack);

                // Divider
                var divider = new BoxView
                {
                    HeightRequest = 1
                };
                // The divider sits in the fixed one-unit row and spans both columns, so it runs
                // under both the badge and the player row.
                Grid.SetRow(divider, 1);
                Grid.SetColumnSpan(divider, 2);
                // Both theme colours are looked up while each cell is built. If a key is found in
                // neither dictionary, that theme gets null.
                divider.SetOnAppTheme<object>(BackgroundColorProperty, FindResourceValue("SystemGray4Light"), FindResourceValue("SystemGray4Dark"));
                grid.Children.Add(divider);

                // Wrapping the grid in a ViewCell lets the template act as a list cell.
                return new ViewCell { View = grid };
            });
        }

        /// <summary>
        /// Returns the resource stored under the given key, or null. Page resources are checked
        /// first, so a page entry overrides an application entry with the same key. For example, if
        /// "SystemGray4Dark" exists only in App resources, the second lookup returns it.
        /// </summary>
        private object FindResourceValue(string key)
        {
            // Resources can be null when the page defines none, so it is checked before
            // TryGetValue is called.
            if (Resources != null && Resources.TryGetValue(key, out var pageValue))
                return pageValue;
            // Application.Current is null-propagated so the lookup falls through to null when
            // there is no current application instead of throwing.
            if (Xamarin.Forms.Application.Current?.Resources != null && Xamarin.Forms.Application.Current.Resources.TryGetValue(key, out var appValue))
                return appValue;
            return null;
        }
    }
}
