using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmHelpers;
using MvvmHelpers.Commands;

using Xamarin.Forms;
using Xamarin.Essentials;

using Guillotine.Services;
using Guillotine.Shared.Models;

namespace Guillotine.ViewModels
{
    [QueryProperty(nameof(BidGroupSerialized), nameof(BidGroupSerialized))]
    public class FAABDropPlayerViewModelObsolete : ViewModelBase
    {
        #region Private Members

        private string backgroundImageSourceFile = "guillotine_background_full.png";
        private FreeAgentDropPlayerViewModel freeAgentDropPlayerPageVM;
        private BidGroup currentBidGroup;
        private string validationMessage;

        #endregion

        #region Public Members

        public string BidGroupSerialized { get; set; }

        public ObservableRangeCollection<RosteredPlayerViewModel> Roster { get; set; }

        public string BackgroundImageSourceFile
        {
            get => backgroundImageSourceFile;
            set => SetProperty(ref backgroundImageSourceFile, value);
        }

        public FreeAgentDropPlayerViewModel FreeAgentDropPlayerPageVM
        {
            get => freeAgentDropPlayerPageVM;
            set => SetProperty(ref freeAgentDropPlayerPageVM, value);
        }

        public BidGroup CurrentBidGroup
        {
            get => currentBidGroup;
            set {
                SetProperty(ref currentBidGroup, value);
                OnPropertyChanged(nameof(DropPlayers));
            }
        }

        public string ValidationMessage
        {
            get => validationMessage;
            set => SetProperty(ref validationMessage, value);
        }

        public List<BidGroupDropPlayer> DropPlayers
        {
            get 
            {
                if (currentBidGroup != null && currentBidGroup.BidGroupDropPlayers.Count > 0)
                    return currentBidGroup.BidGroupDropPlayers;
                else
                    return new List<BidGroupDropPlayer>(); 
            }
        }

        #endregion

        #region Commands

        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand RefreshCommand { get; }
        public AsyncCommand<RosteredPlayerViewModel> PlayerCardCommand { get; }
        public AsyncCommand<RosteredPlayerViewModel> DropPlayerCommand { get; }
        public AsyncCommand<BidGroupDropPlayer> MovePlayerDownCommand { get; }
        public AsyncCommand<BidGroupDropPlayer> MovePlayerUpCommand { get; }
        public AsyncCommand<BidGroupDropPlayer> RemovePlayerCommand { get; }
        public AsyncCommand BackCommand { get; }
        public AsyncCommand NextCommand { get; }
        public AsyncCommand SaveBidGroupCommand { get; }

        #endregion

        #region Page Initialization

        public FAABDropPlayerViewModelObsolete()
        {
            Title = "Drop Player";
            Roster = new ObservableRangeCollection<RosteredPlayerViewModel>();
            PageAppearingCommand = new AsyncCommand(() => Appearing());
            RefreshCommand = new AsyncCommand(() => Refresh());
            PlayerCardCommand = new AsyncCommand<RosteredPlayerViewModel>(playerSelected => ShowPlayerCard(playerSelected));
            DropPlayerCommand = new AsyncCommand<RosteredPlayerViewModel>(player => DropPlayer(player));
            MovePlayerUpCommand = new AsyncCommand<BidGroupDropPlayer>(player => MovePlayerUp(player));
            MovePlayerDownCommand = new AsyncCommand<BidGroupDropPlayer>(player => MovePlayerDown(player));
            RemovePlayerCommand = new AsyncCommand<BidGroupDropPlayer>(player => RemovePlayer(player));
            BackCommand = new AsyncCommand(() => Back());
            SaveBidGroupCommand = new AsyncCommand(() => SaveBidGroup());
        }

        async Task Appearing()
        {
            SetBackgroundImageSource();

            FreeAgentDropPlayerPageVM = await GuillotineWebAPIService.GetFreeAgentDropPlayerVM(
                new FreeAgentPickupInputModel(App.ltuid, string.Empty));

            await Refresh();
        }

        async Task Disappearing()
        {
        }

        async Task Refresh()
        {
            try
            {
                BidGroup temporaryBidGroup = new BidGroup(BidGroupSerialized);
                temporaryBidGroup.SortPlayersByPriority();

                foreach (var dp in temporaryBidGroup.BidGroupDropPlayers)
                {
                    // Find the player data in the league roster list...

                    var rosteredPlayer = FreeAgentDropPlayerPageVM.Roster.Find(x => x.PlayerID == dp.PlayerID);

                    if (rosteredPlayer != null)
                    {
                        // Fill out the player details for each player in the model (used to provide data for the Bid Group view)...

                        dp.FillPlayerDetails(rosteredPlayer);

                        // Update the rostered player's properties indicating that they have been added to the bid group...

                        rosteredPlayer.AddedToBidGroup = true;
                    }
                }

                // Update the current bid group...

                CurrentBidGroup = temporaryBidGroup;

                // Update the Roster to reflect rosters players not in the bid group, and ones that are currently...

                Roster.Clear();
                Roster.AddRange(FreeAgentDropPlayerPageVM.Roster, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
            }
            catch (Exception ex)
            {
#if DEBUG
                System.Diagnostics.Debug.WriteLine(ex.Message);
#endif
            }
        }

        #endregion

        #region View Player Card

        async Task ShowPlayerCard(RosteredPlayerViewModel playerSelected)
        {
            if (playerSelected == null)
                return;

            await NavigationUtility.GoToAsync($"PlayerCardPage?SourcePageID=1&LeagueID={App.leagueID}&PlayerID={playerSelected.PlayerID}");
        }

        #endregion

        #region Bid Group Functions

        async Task DropPlayer(RosteredPlayerViewModel player)
        {
            if (player == null)
                return;

            // Find the selected player.

            RosteredPlayerViewModel selectedPlayer = FreeAgentDropPlayerPageVM.Roster.Find(rp => rp.PlayerID == player.PlayerID);

            if (selectedPlayer == null)
                return;

            // Check if this player is already in the bid group requested players.  If so, return.

            if (CurrentBidGroup.BidGroupRequestedPlayers.Exists(p => p.PlayerID == player.PlayerID))
                return;

            // Create bid group drop player...

            int priority = CurrentBidGroup.BidGroupDropPlayers.Count + 1;
            BidGroupDropPlayer newBidGroupDropPlayer = new BidGroupDropPlayer(player, priority);

            // Get a deep copy of the current bid group...

            BidGroup temporaryBidGroup = CurrentBidGroup.DeepCopy();

            // Add this player to the current bid group...

            temporaryBidGroup.BidGroupDropPlayers.Add(newBidGroupDropPlayer);

            // Sort the drop players in the current bid group by priority...

            temporaryBidGroup.SortPlayersByPriority();

            // Set new current bid group object...

            CurrentBidGroup = temporaryBidGroup;

            // Update selected player flag so this player can't be re-added to the current bid group...

            selectedPlayer.AddedToBidGroup = true;
        }

        async Task MovePlayerUp(BidGroupDropPlayer player)
        {
            if (player == null)
                return;

            // Check if this player is in the bid group...

            if (!CurrentBidGroup.BidGroupDropPlayers.Exists(p => p.PlayerID == player.PlayerID))
                return;

            // Find the player with the designated ID.

            BidGroupDropPlayer targetPlayer = CurrentBidGroup.BidGroupDropPlayers.Find(p => p.PlayerID == player.PlayerID);

            // Locate the player in the current drop player list...

            int idx = CurrentBidGroup.BidGroupDropPlayers.IndexOf(targetPlayer);

            // Make sure this player was found and that he's not at the top of the list...

            if (idx <= 0)
                return;

            // Swap the priority order with the player above him...

            int priority = targetPlayer.Priority;

            // Swap priority settings...

            CurrentBidGroup.BidGroupDropPlayers[idx].Priority = priority - 1;
            CurrentBidGroup.BidGroupDropPlayers[idx - 1].Priority = priority;

            // Get a deep copy of the current bid group...

            BidGroup temporaryBidGroup = CurrentBidGroup.DeepCopy();

            // Re-sort the players by priority...

            temporaryBidGroup.SortPlayersByPriority();

            // Set new current bid group object...

            CurrentBidGroup = temporaryBidGroup;
        }

        async Task MovePlayerDown(BidGroupDropPlayer player)
        {
            if (player == null)
                return;

            // Check if this player is in the bid group...

            if (!CurrentBidGroup.BidGroupDropPlayers.Exists(p => p.PlayerID == player.PlayerID))
                return;

            // Get the last index of the drop players array...

            int lastIndex = CurrentBidGroup.BidGroupDropPlayers.Count - 1;

            // Find the player with the designated ID.

            BidGroupDropPlayer targetPlayer = CurrentBidGroup.BidGroupDropPlayers.Find(p => p.PlayerID == player.PlayerID);

            // Locate the player in the current drop player list...

            int idx = CurrentBidGroup.BidGroupDropPlayers.IndexOf(targetPlayer);

            // Make sure this player was found and that he's not at the bottom of the list...

            if (idx == -1 || idx >= lastIndex)
                return;

            // Swop the priority order with the player below him...

            int priority = targetPlayer.Priority;

            // Swap priority settings...

            CurrentBidGroup.BidGroupDropPlayers[idx].Priority = priority + 1;
            CurrentBidGroup.BidGroupDropPlayers[idx + 1].Priority = priority;

            // Get a deep copy of the current bid group...

            BidGroup temporaryBidGroup = CurrentBidGroup.DeepCopy();

            // Re-sort the players by priority...

            temporaryBidGroup.SortPlayersByPriority();

            // Set new current bid group object...

            CurrentBidGroup = temporaryBidGroup;
        }

        async Task RemovePlayer(BidGroupDropPlayer player)
        {
            if (player == null)
                return;

            // Find the selected player.

            RosteredPlayerViewModel selectedPlayer = FreeAgentDropPlayerPageVM.Roster.Find(rp => rp.PlayerID == player.PlayerID);

            if (selectedPlayer == null)
                return;

            // Check if this player is in the bid group...

            if (CurrentBidGroup.BidGroupDropPlayers.Exists(p => p.PlayerID == player.PlayerID))
            {
                // Get a deep copy of the current bid group...

                BidGroup temporaryBidGroup = CurrentBidGroup.DeepCopy();

                // Remove the player from the current bid group if he is in it...

                temporaryBidGroup.BidGroupDropPlayers.RemoveAll(p => p.PlayerID == player.PlayerID);

                // Sort the drop players in the current bid group by priority...
                temporaryBidGroup.SortPlayersByPriority();

                // Set new current bid group object...
                CurrentBidGroup = temporaryBidGroup;

                // Update selected player flag so this player can be re-added to current bid group...

                selectedPlayer.AddedToBidGroup = false;
            }
        }

        #endregion

        #region Page Navigation

        async Task Back()
        {
            await NavigationUtility.GoToAsync($"..?BidGroupSerialized={CurrentBidGroup.BidGroupSerialized}");
        }

        async Task Next()
        {
        }

        async Task SaveBidGroup()
        {
            ValidationMessage = string.Empty;

            ResponseModel response = await GuillotineWebAPIService.SaveBidGroup(
                new FAABBidGroupInputModel(App.ltuid, App.sessionID, CurrentBidGroup));

            if (response.Status)
            {
                await NavigationUtility.GoToAsync("FAABLandingPage");

                ValidationMessage = "Free agent pickup completed successfully.";
            }
            else
            {
                ValidationMessage = response.Message;
                DependencyService.Get<IMessage>().LongAlert(ValidationMessage);
            }
        }
        #endregion

        // Display background picture.

        void SetBackgroundImageSource()
        {
            BackgroundImageSourceFile = App.viewingTeamIsZombie ? "guillotine_background_full_zombie.png" : "guillotine_background_full.png";
        }
    }
}
