/*
 * Edits a starting lineup of slot view models held in Model.SlottedLineup, using Syncfusion
 * pickers, a round slider and an unlocked switch. The open handlers record the tapped slot in
 * slotToAdjust. They then bind the picker either to the live lineup or to other_lineup, a cloned
 * copy whose chosen slot gets a fresh clone with its best FP recomputed. Closing a picker parses
 * its BindingContext as a slot index. Tapping a cell toggles player selection and the delete
 * button, and the image buttons start FP work on background tasks.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using Guillotine.ViewModels;

using Guillotine.Shared.Models;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditLineupPage : ContentPage
    {
        public EditLineupPage()
        {
            InitializeComponent();
        }

        #region reweighting
        /// <summary>
        /// Returns early if the picker already shows other_lineup, so the clone is not rebuilt.
        /// Otherwise it clones every slot and replaces the slot at the parsed index with another
        /// clone whose FP is recomputed, leaving the bound collection untouched.
        /// </summary>
        private void PlayerSeed_PickerClosed(object sender, EventArgs e)
        {
            // swap out your VM initially (cheap, no objects up for reweighting placement)
            if (!(sender is Syncfusion.SfPicker.XForms.PickerBase picker)
                || !(picker.ItemsSource is ObservableCollection<StartingLineupSlotViewModel>  allSlots)
                || picker.ItemsSource == other_lineup) 
                return; 

            // BindingContext must be a string with an in-range index: "2" picks the third slot.
            // Any other type throws InvalidCastException, and an index past the end throws
            // ArgumentOutOfRangeException.
            var slotIndex = int.Parse((string)picker.BindingContext, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.CurrentCulture);
            var vm_current =  allSlots[slotIndex]; 
            // get a new VM to place out in the child lineup picker list for that slot, so it can be reweighted
            var vm_new = vm_current.Clone();
            other_lineup = new ObservableCollection<StartingLineupSlotViewModel>(allSlots.Select(n=>n.Clone()).ToArray());
            other_lineup[slotIndex] = vm_new;
            // The returned task is discarded, so the recompute is not awaited. The slider value is
            // truncated by the cast: 3.7 becomes round 3.
            _ =  vm_new.SetBestFP_logic(round: (int)sldrRndWeight.Value, onlyLockedRound: swUnlocked.IsToggled);
            base.OnAppearing();

        }

        /// <summary>
        /// Shared between handlers; it stays null until a picker builds it.
        /// </summary>
        ObservableCollection<StartingLineupSlotViewModel> other_lineup = null;

        /// <summary>
        /// Builds the clone from Model.SlottedLineup and indexes it by PositionSlot, so
        /// PositionSlot must equal the slot's position in that list. The picker is then rebound to
        /// the clone.
        /// </summary>
        private void PlayerSeeds_OpenPickerBtnClicked(object sender, EventArgs e)
        {
            if (!(sender is Syncfusion.SfPicker.XForms.SfPicker picker)) return;

            slotToAdjust = (picker.BindingContext as StartingLineupSlotViewModel);

            var new_vm = slotToAdjust.Clone(); // set the new VM object into the list at its matching slot index
            other_lineup = new ObservableCollection<StartingLineupSlotViewModel>(Model.SlottedLineup.Select(n => n.Clone()).ToArray());

            other_lineup[(int)slotToAdjust.PositionSlot] = new_vm;
            _ = new_vm.SetBestFP_logic(round: (int)sldrRndWeight.Value, onlyLockedRound: swUnlocked.IsToggled);

            ((Syncfusion.SfPicker.XForms.PickerBase)sender).ItemsSource = other_lineup;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await Task.Yield();
        }
        /// <summary>
        /// Binds the picker to the live lineup, so picks change Model.SlottedLineup directly.
        /// </summary>
        private void PlayerSeedPickerOpen_Clicked(object sender, EventArgs e)
        {
            if (!(sender is Syncfusion.SfPicker.XForms.SfPicker picker)) return;
            slotToAdjust = (picker.BindingContext as StartingLineupSlotViewModel);

            ((Syncfusion.SfPicker.XForms.PickerBase)sender).ItemsSource = Model.SlottedLineup;
        }

        /// <summary>
        /// Set by both open handlers to the slot whose picker was opened last.
        /// </summary>
        StartingLineupSlotViewModel slotToAdjust = null;
        private void PlayerSeedPicker_Closed(object sender, EventArgs e)
        { // if your picker changes any player, update the FP slider for that players position slot row
            if (!(sender is Syncfusion.SfPicker.XForms.PickerBase picker)) return;

            var currentSlotIndex = int .Parse((string)picker.BindingContext, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.CurrentCulture);

            _ = Model.SlottedLineup[currentSlotIndex];
        }
        #endregion reweighting
        

        private void PlayerCell_Selected(object sender, SelectionChangedEventArgs e)
        {
            if (!(sender is StackLayout layout) || !(layout.BindingContext is StartingLineupSlotViewModel slot)) return;

            if (btnDelPlayer.Source is FontImageSource img)
            {
                // The trash icon in red appears only for an occupied slot; an empty slot shows a
                // black checkbox.
                img.Glyph = slot.Slot.Player != null ? Icons.TrashCanOutline : Icons.Checkbox;
                img.Color = slot.Slot.Player != null ? Color.Red : Color.Black;
            }

            btnDelPlayer.IsVisible = slot.Slot.Player != null;
            if (slot.Slot.Player != null)
                slot.Slot.Player.IsSelected = !slot.Slot.Player.IsSelected && !slot.SlotFilled;

            // Counts selected players across the whole lineup. Exactly one shows the delete button
            // even for an empty tapped slot; any other count keeps the visibility set above.
            switch (Model.SlottedLineup.Count(p => p.Slot.Player?.IsSelected == true))
            {
                case (1):
                    btnDelPlayer.IsVisible = true;
                    break;
            }
        }

        private void adjFPforSlot_SetBestFPClicked(object sender, EventArgs e)
        {
            if (!(sender is ImageButton adj) || Model.SlottedLineup == null) return;
            // Runs on a thread-pool task and returns at once, calling SetBestFP_logic with no
            // arguments, unlike the picker handlers.
            Task.Run(async () => await (adj.BindingContext as StartingLineupSlotViewModel).SetBestFP_logic());
        }
        // Function: Lookup/Calculate weighted FP projection for a matching player, and round, and set the sliders for it
        private void adjFPforSlot_ApplyWeightingClicked(object sender, EventArgs e)
        {
            if (!(sender is ImageButton adj))
                return;
            // The slider is read inside the task lambda, its fraction dropped by the int cast, and
            // the handler returns before weighting completes.
            Task.Run(async () => await(adj.BindingContext as StartingLineupSlotViewModel).ApplyWeightedFP(round: (int)sldrRndWeight.Value));
        }
    }
}
