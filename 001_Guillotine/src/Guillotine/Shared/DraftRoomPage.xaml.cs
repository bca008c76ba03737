/*
 * Builds a data template that shows one roster slot as a single grid row, with a colored position
 * box, a label, a filled check box and a player view, each bound to a property of the slot item.
 */
using Xamarin.Forms;

using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using Guillotine.ViewModels;
using Guillotine.Shared.Models;



namespace Guillotine.Views
{
    public partial class DraftRoomPage : ContentPage
    {
        private static DataTemplate CreateRosterSlotTemplate()
        {
            // The factory lambda runs for each displayed item, so every row gets its own controls,
            // and the bindings resolve against that row's slot item.
            return new DataTemplate(() =>
            {
                var positionBox = new BoxView();
                positionBox.SetBinding(BoxView.ColorProperty, nameof(TeamRosterForPopupVM_RosterSlot.SlotPositionColor));

                var slotLabel = new Label();
                slotLabel.SetBinding(Label.TextProperty, nameof(TeamRosterForPopupVM_RosterSlot.SlotLabelForApp));

                var filledCheck = new CheckBox();
                // TwoWay lets ticking the box write SlotFilled back to the slot item.
                filledCheck.SetBinding(CheckBox.IsCheckedProperty, nameof(TeamRosterForPopupVM_RosterSlot.SlotFilled), BindingMode.TwoWay);

                var playerView = new ContentView();
                // The slot's Player becomes this view's binding context, so any content placed in
                // it binds against the player rather than the slot.
                playerView.SetBinding(BindableObject.BindingContextProperty, nameof(TeamRosterForPopupVM_RosterSlot.Player), BindingMode.TwoWay);

                // The first three columns size to their content, and the star column gives the
                // remaining width to the player view.
                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star }
                    }
                };
                // Children.Add takes column then row, so all four controls sit in row 0.
                grid.Children.Add(positionBox, 0, 0);
                grid.Children.Add(slotLabel, 1, 0);
                grid.Children.Add(filledCheck, 2, 0);
                grid.Children.Add(playerView, 3, 0);
                return grid;
            });
        }
    }
}
