/*
 * Lets the user rearrange the team's starters and bench through a two-tap move. The first tap on a
 * player's MOVE button shows where that player may go. Tapping one of those targets sends the move
 * to the server and reloads the lineup. MovePlayer stores the source row in
 * sourceLineupRowIdentifier for MoveHere to send, so MoveHere depends on MovePlayer running first.
 * Row flags only reach the view through ReplaceRange on StartingLineup and Bench. Each command
 * returns without acting while Connectivity reports no internet.
 */
using Guillotine.Shared.Models;
using Guillotine.Services;
using Guillotine.Views;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Guillotine.ViewModels
{
    public class EditLineupViewModel : ViewModelBase
    {
        #region variables and properties
        /// <summary>
        /// Only the first appearance loads the lineup; later appearances only update connectivity
        /// and the background.
        /// </summary>
        public bool firstLoad = true;
        /// <summary>
        /// ID of the player whose move is pending, or empty when no move is pending; tapping the
        /// same player again cancels the move.
        /// </summary>
        public string lastMovePlayerIDClicked = string.Empty;
        /// <summary>
        /// Lineup row of the player being moved, sent as the source of the move request.
        /// </summary>
        public string sourceLineupRowIdentifier = string.Empty;
        /// <summary>
        /// Starts as true so commands can run before Appearing reads the real network state.
        /// </summary>
        private bool networkConnectionFound = true;
        private string backgroundImageSourceFile = "guillotine_background_full.png";

        public string BackgroundImageSourceFile
        {
            get { return backgroundImageSourceFile; }
            set { SetProperty(ref backgroundImageSourceFile, value); }
        }

        public ObservableRangeCollection<StartingLineupSlotViewModel> StartingLineup { get; set; }

        public ObservableRangeCollection<RosteredPlayerViewModel> Bench { get; set; }

        private SetLineupVM setLineupPageVM;
        public SetLineupVM SetLineupPageVM
        {
            get { return setLineupPageVM; }
            set { SetProperty(ref setLineupPageVM, value); }
        }

        public bool NetworkConnectionFound
        {
            get
            {
                return networkConnectionFound;
            }
            set
            {
                // NetworkConnectionNotFound is computed from the same field, so its change is
                // raised here as well.
                SetProperty(ref networkConnectionFound, value);
                OnPropertyChanged(nameof(NetworkConnectionNotFound));
            }
        }
        public bool NetworkConnectionNotFound => !networkConnectionFound;

        private bool showOpenBenchRow;
        public bool ShowOpenBenchRow
        {
            get { return showOpenBenchRow; }
            set { SetProperty(ref showOpenBenchRow, value); }
        }
        #endregion

        #region commands
        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand RefreshCommand { get; }
        public AsyncCommand CloseCommand { get; }
        public AsyncCommand<RosteredPlayerViewModel> MovePlayerCommand { get; }
        public AsyncCommand<string> MoveHereCommand { get; }
        public AsyncCommand<RosteredPlayerViewModel> PlayerCardCommand { get; }

        public EditLineupViewModel()
        {
            Title = "Edit Lineup";

            StartingLineup = new ObservableRangeCollection<StartingLineupSlotViewModel>();
            Bench = new ObservableRangeCollection<RosteredPlayerViewModel>();

            PageAppearingCommand = new AsyncCommand(Appearing);
            RefreshCommand = new AsyncCommand(Refresh);
            CloseCommand = new AsyncCommand(Close);
            MovePlayerCommand = new AsyncCommand<RosteredPlayerViewModel>(MovePlayer);
            MoveHereCommand = new AsyncCommand<string>(MoveHere);
            PlayerCardCommand = new AsyncCommand<RosteredPlayerViewModel>(ShowPlayerCard);
        }

        async Task Appearing()
        {
            // Network state is read on every appearance and the handler is subscribed, paired with
            // the unsubscribe in Disappearing.
            NetworkConnectionFound = Connectivity.NetworkAccess == NetworkAccess.Internet;
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            SetBackgroundImageSource();
            
            // nothing to do here
            if (!firstLoad)
            {
                return;
            }

            firstLoad = false;            
            await Refresh();
        }

        async Task Disappearing()
        {
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        /// <summary>
        /// Any access level other than Internet counts as offline.
        /// </summary>
        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (e.NetworkAccess == NetworkAccess.Internet)
            {
                NetworkConnectionFound = true;
            }
            else
            {
                NetworkConnectionFound = false;
            }
        }

        /// <summary>
        /// Reloads the lineup when a network connection is available
        /// </summary>
        /// <returns></returns>
        async Task Refresh()
        {
            // updateUIForTeam is async void, so this method returns before the reload finishes.
            if (!networkConnectionFound)
            {
                return;
            }

            updateUIForTeam();
        }

        async Task Close()
        {
            try
            {
                await NavigationUtility.GoToAsync("..");
            }
            catch (Exception)
            {
                // nothing to see here
            }
        }

        async Task MovePlayer(RosteredPlayerViewModel playerToMove)
        {
            if (!networkConnectionFound)
            {
                return;
            }

            if (playerToMove == null)
            {
                return;
            }

            // A starter is found through its slot's player ID. A null result means the player is
            // on the bench, which decides whether the slot or the player carries the move button
            // and the source row identifier.
            var startingPlayer = SetLineupPageVM.Starters.Find(x => x.Player.PlayerID == playerToMove.PlayerID);
            var isStartingPlayer = startingPlayer != null;

            // check for user clicking the 'clear' button - rebinding/replace range does not remove highlighted state on clear
            if (playerToMove.PlayerID == lastMovePlayerIDClicked)
            {
                SetLineupPreMoveState();
                StartingLineup.ReplaceRange(SetLineupPageVM.Starters);
                Bench.ReplaceRange(SetLineupPageVM.BenchPlayers);
                lastMovePlayerIDClicked = string.Empty;
            }
            else // new one
            {                
                // LineupActions holds entries separated by '|', each a numeric code optionally
                // followed by ':' and a target. For example, "1|3:X" shows the open bench row and
                // puts a here button on the starter or bench player whose ID is X.
                var actions = playerToMove.LineupActions.Split('|');

                // All move buttons are hidden first, so only the selected player's button stays
                // visible.
                HideAllPlayerMoveButtons();

                if (isStartingPlayer)
                {                    
                    startingPlayer.ShowMoveButton = true;
                    sourceLineupRowIdentifier = startingPlayer.LineupRowIdentifier;                    
                }
                else
                {
                    playerToMove.ShowMoveButton = true;
                    sourceLineupRowIdentifier = playerToMove.LineupRowIdentifier;
                }

                // Relabelled so that a second tap on the same button matches
                // lastMovePlayerIDClicked and is handled as a cancel.
                playerToMove.MoveButtonLabel = "Cancel";
                lastMovePlayerIDClicked = playerToMove.PlayerID;


                for (int k = 0; k < actions.Length; k++)
                {
                    var tmp = actions[k].Split(':');
                    // The code must parse as an integer or int.Parse throws; codes other than 1 to
                    // 4 match no case and are ignored.
                    var action = int.Parse(tmp[0]);
                    switch (action)
                    {
                        case 1:
                            ShowOpenBenchRow = true;
                            break;

                        // Code 2 targets empty starter slots whose action label equals the target.
                        case 2:
                            var targetSlotID = tmp[1];
                            foreach (var starter in SetLineupPageVM.Starters)
                            {
                                if ( string.IsNullOrEmpty(starter.Player.PlayerID) &&
                                        starter.SlotLabelForLineupAction == targetSlotID)
                                {
                                    starter.ShowHereButton = true;
                                }
                            }
                            break;

                        // Codes 3 and 4 both target an occupied row by player ID, on either the
                        // starters or the bench.
                        case 3:
                        case 4:
                            var targetID = tmp[1];
                            foreach (var starter in SetLineupPageVM.Starters)
                            {
                                if (starter.Player.PlayerID == targetID)
                                {
                                    starter.ShowHereButton = true;
                                }
                            }
                            foreach (var benchPlayer in SetLineupPageVM.BenchPlayers)
                            {
                                if (benchPlayer.PlayerID == targetID)
                                {
                                    benchPlayer.ShowHereButton = true;
                                }
                            }
                            break;
                    }
                }
            }           
            // Rebinding both lists after either branch pushes the changed flags to the view.
            StartingLineup.ReplaceRange(SetLineupPageVM.Starters);
            Bench.ReplaceRange(SetLineupPageVM.BenchPlayers);
        }

        /// <summary>
        /// Second step of a move: sends the stored source row and the tapped destination row to the
        /// server. On success it reloads the lineup; on failure it shows the server's message as a
        /// long alert.
        /// </summary>
        async Task MoveHere(string destinationLineupRowIdentifier)
        {
            if (!networkConnectionFound)
            {
                return;
            }

            if (string.IsNullOrEmpty(destinationLineupRowIdentifier))
            {
                // nothing to see here
                return;
            }

            var responseModel = await GuillotineWebAPIService.ProcessMovePlayerRequest(new MovePlayerRequestInputModel(App.ltuid, sourceLineupRowIdentifier, destinationLineupRowIdentifier));
            if (responseModel.Status)
            {
                updateUIForTeam();
            }
            else
            {
                DependencyService.Get<IMessage>().LongAlert(responseModel.Message);
            }
        }

        #endregion

        #region view/model edits

        /// <summary>
        /// Fetches the lineup for App.leagueID and App.teamID, resets all move state and rebinds
        /// both lists. Any failure is swallowed and leaves the current lineup in place.
        /// </summary>
        private async void updateUIForTeam()
        {
            if (!networkConnectionFound)
            {
                return;
            }

            try
            {
                TeamRosterInputModel teamRosterInputModel = new TeamRosterInputModel(App.leagueID, App.teamID);
                var setLineupVM = await GuillotineWebAPIService.GetSetLineupVM(teamRosterInputModel);
                // Logo URLs are resolved against the web site root.
                setLineupVM.LogosFolderUrl = App.webSiteUrl;
                SetLineupPageVM = setLineupVM;
                // Resetting before rebinding discards any unfinished move that referred to the
                // previous data.
                SetLineupPreMoveState();
                StartingLineup.ReplaceRange(SetLineupPageVM.Starters);
                Bench.ReplaceRange(SetLineupPageVM.BenchPlayers);
            }
            catch (Exception)
            {
                // nothing to see here
            }
        }

        /// <summary>
        /// Returns every row to its idle state: no here buttons and no open bench row. Only rows
        /// that hold a player, are not locked and have lineup actions get a MOVE button.
        /// </summary>
        private void SetLineupPreMoveState()
        {
            try
            {
                // starter lineup
                foreach (var starter in SetLineupPageVM.Starters)
                {
                    starter.ShowStartingSlot = true;
                    starter.ShowHereButton = false;
                    // Empty slots have an empty PlayerID, so they never get a move button.
                    if (!string.IsNullOrEmpty(starter.Player.PlayerID) && !starter.Player.Locked
                        && starter.Player.LineupActions != string.Empty)
                    {
                        starter.ShowMoveButton = true;
                        starter.Player.MoveButtonLabel = "MOVE";
                    }
                    else
                    {
                        starter.ShowMoveButton = false;
                    }
                }

                // bench players
                foreach (var benchPlayer in SetLineupPageVM.BenchPlayers)
                {
                    benchPlayer.ShowHereButton = false;                    
                    // Bench labels are always reset to MOVE, whereas a starter's label is reset
                    // only when the starter can move.
                    benchPlayer.MoveButtonLabel = "MOVE";
                    if (benchPlayer.Locked == false && benchPlayer.LineupActions != string.Empty)
                    {
                        benchPlayer.ShowMoveButton = true;
                    }
                    else
                    {
                        benchPlayer.ShowMoveButton = false;
                    }
                }
                ShowOpenBenchRow = false;
            }
            catch (Exception)
            {
                // nothing to see here
            }
        }
        
        private void HideAllPlayerMoveButtons()
        {
            foreach (var starter in SetLineupPageVM.Starters)
            {
                starter.ShowMoveButton = false;
            }

            foreach (var benchPlayer in SetLineupPageVM.BenchPlayers)
            {
                benchPlayer.ShowMoveButton = false;
            }
        }
        #endregion

        #region vms/models to navigation

        private async Task ShowPlayerCard(RosteredPlayerViewModel playerSelected)
        {
            if (!networkConnectionFound)
            {
                return;
            }

            if (playerSelected == null)
            {
                return;
            }
            // Navigates to the player card route, passing the source page ID, the league and the
            // player as query parameters.
            await NavigationUtility.GoToAsync($"{nameof(PlayerCardPage)}?SourcePageID=1&LeagueID={App.leagueID}&PlayerID={playerSelected.PlayerID}");
        }
        #endregion

        #region util

        private void SetBackgroundImageSource()
        {
            BackgroundImageSourceFile = App.viewingTeamIsZombie ? "guillotine_background_full_zombie.png" : "guillotine_background_full.png";
        }
        #endregion
    }
}
