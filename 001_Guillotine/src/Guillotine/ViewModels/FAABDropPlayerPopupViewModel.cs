/*
 * Lets the user choose which rostered players go into a bid group's drop list, reading the group
 * from the serialized string in BidGroupSerialized and writing the result back to that same
 * property. When the page appears, it subscribes to connectivity changes and, if online, rebuilds
 * a BidGroup. It then flags the matching rows in FreeAgentDropPlayerPageVM.Roster and copies those
 * rows into its own Roster. Tapping a player toggles the selection and stamps an increasing add
 * order. Saving turns the selected rows into drop players ranked by that order, then pops the
 * page. FreeAgentDropPlayerPageVM must be set before the page appears, because Refresh and the
 * button-state check both read its Roster.
 */
using Guillotine.Shared.Models;
using Guillotine.Views;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Guillotine.ViewModels
{
    public class FAABDropPlayerPopupViewModel : ViewModelBase
    {
        public FAABDropPlayerPopupViewModel()
        {
            try
            {
                Title = "FAAB Drop Player";
                Roster = new ObservableRangeCollection<RosteredPlayerViewModel>();
                PageAppearingCommand = new AsyncCommand(Appearing);
                PageDisappearingCommand = new AsyncCommand(Disappearing);
                CloseCommand = new AsyncCommand(Close);
                AddPlayerCommand = new AsyncCommand<RosteredPlayerViewModel>(AddPlayer);
                PlayerCardCommand = new AsyncCommand<RosteredPlayerViewModel>(ShowPlayerCard);
                SaveBidGroupChangesCommand = new AsyncCommand(SaveBidGroupChanges);
            }
            catch (Exception)
            {
            }
        }

        private bool networkConnectionFound = true;
        public bool NetworkConnectionFound
        {
            get { return networkConnectionFound; }
            set { SetProperty(ref networkConnectionFound, value); }
        }

        /// <summary>
        /// Parent view model whose Roster rows are the objects this popup flags and reorders;
        /// changes to BidGroupDropPlayer and AddOrder land on those shared rows.
        /// </summary>
        private FreeAgentDropPlayerViewModel freeAgentDropPlayerPageVM;
        private BidGroup currentBidGroup;

        public ObservableRangeCollection<RosteredPlayerViewModel> Roster { get; set; }


        private string bidGroupSerialized = string.Empty;
        public string BidGroupSerialized
        {
            get { return bidGroupSerialized; }
            set { SetProperty(ref bidGroupSerialized, value); }
        }

        public FreeAgentDropPlayerViewModel FreeAgentDropPlayerPageVM
        {
            get { return freeAgentDropPlayerPageVM; }
            set { SetProperty(ref freeAgentDropPlayerPageVM, value); }
        }

        public BidGroup CurrentBidGroup
        {
            get { return currentBidGroup; }
            set { SetProperty(ref currentBidGroup, value); }
        }

        /// <summary>
        /// Returns the current group's own list when it has entries, otherwise a new empty list, so
        /// a null group never yields null.
        /// </summary>
        public List<BidGroupDropPlayer> DropPlayers
        {
            get
            {
                if (currentBidGroup != null && currentBidGroup.BidGroupDropPlayers.Count > 0)
                {
                    return currentBidGroup.BidGroupDropPlayers;
                }

                return new List<BidGroupDropPlayer>();
            }
        }

        private string validationMessage;
        public string ValidationMessage
        {
            get { return validationMessage; }
            set { SetProperty(ref validationMessage, value); }
        }


        /// <summary>
        /// Starts with the enabled style; SetAddPlayersButtonState switches it to DisabledButton
        /// whenever no row is selected.
        /// </summary>
        private Style addPlayersButtonStyle = (Style)Application.Current.Resources["BlueButton"];
        public Style AddPlayersButtonStyle
        {
            get { return addPlayersButtonStyle; }
            set { SetProperty(ref addPlayersButtonStyle, value); }
        }


        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand CloseCommand { get; }
        public AsyncCommand<RosteredPlayerViewModel> PlayerCardCommand { get; }
        public AsyncCommand<RosteredPlayerViewModel> AddPlayerCommand { get; }
        public AsyncCommand SaveBidGroupChangesCommand { get; }

        async Task Appearing()
        {
            // Check network availability
            NetworkConnectionFound = Connectivity.NetworkAccess == NetworkAccess.Internet;
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            SetAddPlayersButtonState();
            await Refresh();
        }

        async Task Disappearing()
        {
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        async Task Close()
        {
            // Replaces the serialized group with the marker "ActionCancelled" before leaving, so
            // the property no longer holds a bid group after a cancel.
            BidGroupSerialized = "ActionCancelled";
            await Services.NavigationUtility.PopAsync();
        }

        #region Refresh
        async Task Refresh()
        {
            // While offline, Refresh leaves Roster and CurrentBidGroup exactly as they were.
            if (!networkConnectionFound)
            {
                return;
            }

            BidGroup bidGroup = new BidGroup(BidGroupSerialized);
            // Sorting first means the later loop hands out AddOrder in priority order; drop
            // players with priorities 2 and 1 get consecutive orders, the priority-1 player first.
            bidGroup.SortPlayersByPriority();

            foreach (BidGroupDropPlayer dp in bidGroup.BidGroupDropPlayers)
            {
                RosteredPlayerViewModel added = freeAgentDropPlayerPageVM.Roster.Find(x => x.PlayerID == dp.PlayerID);

                if (added != null)
                {
                    dp.FillPlayerDetails(added);
                    added.AddedToBidGroup = true;
                }
            }

            CurrentBidGroup = bidGroup;

            // Re-build the roster
            freeAgentDropPlayerPageVM.Roster.Select(c => { c.BidGroupDropPlayer = false; return c; }).ToList();
            freeAgentDropPlayerPageVM.Roster.Select(c => { c.AddOrder = 0; return c; }).ToList();

            foreach (BidGroupDropPlayer player in CurrentBidGroup.BidGroupDropPlayers)
            {
                RosteredPlayerViewModel p = freeAgentDropPlayerPageVM.Roster.Find(x => x.PlayerID == player.PlayerID);

                if (p != null)
                {
                    p.BidGroupDropPlayer = true;
                    // The counter is never reset, so orders keep growing across refreshes; only
                    // their relative order matters when saving. With the counter at 1 and two drop
                    // players, they get 1 and 2 and the counter ends at 3.
                    p.AddOrder = addOrderCounter;
                    addOrderCounter++;
                }
            }

            Roster.Clear();
            Roster.AddRange(freeAgentDropPlayerPageVM.Roster);
        }
        #endregion

        private int addOrderCounter = 1;
        async Task AddPlayer(RosteredPlayerViewModel player)
        {
            if (player == null)
            {
                return;
            }

            // A tap toggles the row: a selected row is cleared to order 0, an unselected one takes
            // the next counter value.
            if (player.BidGroupDropPlayer)
            {
                player.BidGroupDropPlayer = false;
                player.AddOrder = 0;
            }
            else
            {
                player.BidGroupDropPlayer = true;
                player.AddOrder = addOrderCounter;
            }
            SetAddPlayersButtonState();

            // The counter advances even on a deselect, so a re-selected player sorts after
            // everyone chosen earlier. For example, select A (1), select B (2), deselect A, then
            // reselect A (4); saving gives B priority 1 and A priority 2.
            addOrderCounter++;
        }

        async Task SaveBidGroupChanges()
        {
            // Emptying the drop list before the deep copy means the copy starts with none, and
            // only the rows selected now are added.
            CurrentBidGroup.RemoveDropPlayers();

            int priority = 1;
            BidGroup updatedBidGroup = CurrentBidGroup.DeepCopy();

            foreach (RosteredPlayerViewModel player in freeAgentDropPlayerPageVM.Roster
                .FindAll(x => x.BidGroupDropPlayer)
                .OrderBy(x => x.AddOrder))
            {
                // Priorities are numbered from 1 in ascending AddOrder.
                BidGroupDropPlayer b = new BidGroupDropPlayer(player, priority);
                updatedBidGroup.BidGroupDropPlayers.Add(b);
                priority++;
            }
            updatedBidGroup.SortPlayersByPriority();
            CurrentBidGroup = updatedBidGroup;
            // The property gets the updated group's own serialization, replacing the string the
            // popup was opened with.
            BidGroupSerialized = CurrentBidGroup.BidGroupSerialized;

            await Services.NavigationUtility.PopAsync();
        }

        async Task ShowPlayerCard(RosteredPlayerViewModel playerSelected)
        {
            if (playerSelected == null)
            {
                return;
            }

            // Navigate to the player card page
            PlayerCardPopup cardPopup = new PlayerCardPopup();
            PlayerCardPopupViewModel vm = new PlayerCardPopupViewModel();
            // The card is opened for the app-wide league ID and the tapped player's ID.
            vm.LeagueID = App.leagueID;
            vm.PlayerID = playerSelected.PlayerID;
            cardPopup.BindingContext = vm;
            await Services.NavigationUtility.PushAsync(cardPopup);
        }

        private void SetAddPlayersButtonState()
        {
            // Counts selected rows on the parent roster.
            int playerCountSelected = freeAgentDropPlayerPageVM.Roster.Count(fa => fa.BidGroupDropPlayer);
            AddPlayersButtonStyle = playerCountSelected == 0 ? Application.Current.Resources["DisabledButton"] as Style : Application.Current.Resources["BlueButton"] as Style;
        }

        #region Notify of network connectivity loss or for regained connectivity
        void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            // Any access level other than full Internet is treated as no connection; the handler
            // only fires between Appearing and Disappearing, which add and remove it.
            if (e.NetworkAccess == NetworkAccess.Internet)
            {
                NetworkConnectionFound = true;
                return;
            }

            NetworkConnectionFound = false;
        }
        #endregion
    }
}
