/*
 * Partial draft room view model that opens player-card popups and acts on their results, edits the
 * user's draft queue through the web API, refreshes team status, sorts the player pool and sets
 * the draft room's state-based text and styles. Every queue change (queue, remove, draft, move,
 * drag) goes through GuillotineWebAPIService first and then reloads teamDraftQueue from the server
 * before calling updateUIForTeamDraftQueue, so the local queue is never reordered by hand. The
 * modalDisplayed flag is shared by the four card methods so that only one card popup is open at a
 * time. The updatingMessages, UpdatingRecentEvents and UpdatingDraftBoard flags each keep one
 * refresh path from running twice at once, and are reset in finally blocks so a failed call does
 * not leave them set.
 */
using Guillotine.Shared.Models;
using Guillotine.Services;
using Guillotine.Views;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Essentials;
using MvvmHelpers.Commands;
using Syncfusion.ListView.XForms;
using Syncfusion.ListView.XForms.Controls;

using System;
using System.Linq;
using System.Timers;
using System.Net.Http;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Syncfusion.Data.Extensions;
using Plugin.FirebasePushNotification;
using Guillotine.ViewModelModels;
namespace Guillotine.ViewModels
{
    public partial class DraftRoomViewModel : ViewModelBase
    {
        /// <summary>
        /// Opens the player card for a ranked player, waits for the popup to close, and then acts
        /// on the button the user pressed: toggles the player's queue membership or drafts them.
        /// </summary>
        private async Task ShowPlayerCard(DraftRoomMobileVM_RankedPlayer availablePlayer)
        {
            if (!networkConnectionFound)
                return;

            // Ignores the tap while another card is open, so quick repeated taps cannot stack
            // popups.
            if (modalDisplayed)
                return;

            if (availablePlayer == null)
                return;

            try
            {
                // Set inside the try so the finally block always clears it, even if building or
                // showing the popup throws.
                modalDisplayed = true;

                // Queue membership is matched by PlayerID rather than by object, because the
                // ranked list and the queue hold different types for the same player.
                DraftRoomMobileVM_QueuedPlayer queuedPlayer = DraftQueue.FirstOrDefault(p => p.PlayerID.Equals(availablePlayer.PlayerID));
                bool playerQueued = (queuedPlayer != null) ? true : false;

                var modalPage = new PlayerCardPopup();

                PlayerCardPopupViewModel pc = new PlayerCardPopupViewModel();
                pc.LeagueID = App.leagueID;
                pc.PlayerID = availablePlayer.PlayerID;
                pc.SourcePageID = 1;
                pc.OpenedFromDraftRoom = true;
                // The card only offers the user a live draft when ShowDraftButton is set for this
                // view model.
                pc.UsersTeamOnTheClock = ShowDraftButton;
                // Tells the popup which way the queue button points; the same flag picks the add
                // or remove branch after the popup closes.
                pc.PlayerQueued = playerQueued;
                pc.ShowDraftButton = true;
                pc.ShowQueueButton = true;
                modalPage.BindingContext = pc;

                // The push only shows the page; the user's choice arrives later through
                // PopupClosedTask.
                await NavigationUtility.PushAsync(modalPage, true);

                // Execution pauses here until the popup reports how it was closed, so the branches
                // below run after the card is gone.
                string modalResult = await modalPage.PopupClosedTask;

                // Results are compared in lower case, so "QueuePlayer" and "queueplayer" are
                // handled alike; any other result, such as a plain close, does nothing.
                switch (modalResult.ToLower())
                {
                    // Example: if the player was already in DraftQueue when the card opened,
                    // pressing the queue button removes them; otherwise it adds them.
                    case "queueplayer":
                        if (playerQueued)
                            this.RemovePlayerFromQueue(queuedPlayer);
                        else
                            this.QueuePlayer(availablePlayer);
                        break;

                    case "draftplayer":
                        await this.DraftPlayer(availablePlayer);
                        break;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Clearing the flag here lets the next tap open a card whether the popup
                // completed, was dismissed or threw.
                modalDisplayed = false;
            }

        }

        /// <summary>
        /// Opens the player card for a player taken from the user's queue; the queue button on this
        /// card always removes the player, and the draft button drafts the matching ranked player.
        /// </summary>
        private async Task ShowPlayerCardForQueuedPlayer(DraftRoomMobileVM_QueuedPlayer queuedPlayer)
        {
            if (!networkConnectionFound)
                return;

            if (modalDisplayed)
                return;

            try
            {
                // This return happens inside the try, so the finally block still runs and leaves
                // modalDisplayed false.
                if (queuedPlayer == null)
                    return;

                // The draft action needs the ranked-player object, so it is looked up by PlayerID
                // in DraftRankedPlayers before the popup opens; Find returns null when the player
                // is not in that list.
                DraftRoomMobileVM_RankedPlayer playerInAvailablePlayers = DraftRoomVM.DraftRankedPlayers.Find(p => p.PlayerID.Equals(queuedPlayer.PlayerID));
                modalDisplayed = true;

                var modalPage = new PlayerCardPopup();

                PlayerCardPopupViewModel pc = new PlayerCardPopupViewModel();
                pc.LeagueID = App.leagueID;
                pc.PlayerID = queuedPlayer.PlayerID;
                pc.SourcePageID = 1;
                pc.OpenedFromDraftRoom = true;
                pc.UsersTeamOnTheClock = ShowDraftButton;
                // Fixed to true because the card was opened from the queue itself.
                pc.PlayerQueued = true;
                pc.ShowDraftButton = true;
                pc.ShowQueueButton = true;
  
                modalPage.BindingContext = pc;

                await NavigationUtility.PushAsync(modalPage, true);

                string modalResult = await modalPage.PopupClosedTask;

                switch (modalResult.ToLower())
                {
                    // No membership check is needed here: the card came from the queue, so the
                    // queue button means remove.
                    case "queueplayer":
                        this.RemovePlayerFromQueue(queuedPlayer);
                        break;

                    case "draftplayer":
                        await this.DraftPlayer(playerInAvailablePlayers);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors are only written to the console; the finally block still clears
                // modalDisplayed.
                System.Console.WriteLine("ShowPlayerCardForQueuedPlayer ... " + ex.Message);
            }
            finally
            {
                modalDisplayed = false;
            }
        }
        /// <summary>
        /// Shows a read-only card for an already drafted player: the draft and queue buttons are
        /// hidden, so no result needs handling.
        /// </summary>
        private async Task ShowPlayerCardForDraftedPlayer(DraftRoomMobileVM_DraftedPlayer player)
        {
            if (!networkConnectionFound)
                return;

            if(modalDisplayed)
                return;

            if (player == null)
                return;

            try
            {
                modalDisplayed = true;

                var modalPage = new PlayerCardPopup();

                PlayerCardPopupViewModel pc = new PlayerCardPopupViewModel();
                pc.LeagueID = App.leagueID;
                pc.PlayerID = player.PlayerID;
                pc.SourcePageID = 1;
                pc.OpenedFromDraftRoom = true;
                pc.UsersTeamOnTheClock = false;
                pc.ShowDraftButton = false;
                pc.ShowQueueButton = false;

                modalPage.BindingContext = pc;
                // PopupClosedTask is not awaited here, so modalDisplayed is cleared by the finally
                // block as soon as the push completes rather than when the popup closes.
                await NavigationUtility.PushAsync(modalPage, true);
            }
            catch (Exception)
            { }
            finally
            {
                modalDisplayed = false;
            }
        }
        /// <summary>
        /// Shows a read-only card for a pick on the draft board, set up the same way as the
        /// drafted-player card, with the draft and queue buttons hidden.
        /// </summary>
        private async Task ShowPlayerCardForDraftBoardPlayer(DraftRoomVMModelDraftPick player)
        {
            if (!networkConnectionFound)
                return;

            if (modalDisplayed)
                return;

            if (player == null)
                return;

            try
            {
                modalDisplayed = true;

                var modalPage = new PlayerCardPopup();

                PlayerCardPopupViewModel pc = new PlayerCardPopupViewModel();
                pc.LeagueID = App.leagueID;
                pc.PlayerID = player.PlayerID;
                pc.SourcePageID = 1;
                pc.OpenedFromDraftRoom = true;
                pc.UsersTeamOnTheClock = false;
                pc.ShowDraftButton = false;
                pc.ShowQueueButton = false;

                modalPage.BindingContext = pc;
                await NavigationUtility.PushAsync(modalPage, true);
            }
            catch (Exception)
            {
            }
            finally
            {
                modalDisplayed = false;
            }
        }

        /// <summary>
        /// Asks the user to confirm, drafts a queued player through the web API, and then reloads
        /// the queue from the server.
        /// </summary>
        public async Task DraftPlayerFromQueue(DraftRoomMobileVM_QueuedPlayer player)
        {

            if (!networkConnectionFound)
                return;

            if (player == null)
                return;

            // The player is looked up again in DraftQueue by PlayerID to get the name and position
            // for the prompt; if they are no longer queued, the method returns without asking.
            DraftRoomMobileVM_QueuedPlayer queuedPlayer = DraftQueue.FirstOrDefault(p => p.PlayerID.Equals(player.PlayerID));

            if (queuedPlayer == null)
                return;

            string choiceString = "Are you sure you want to draft " + queuedPlayer.FullName + " (" + queuedPlayer.Position + ")?\n" + "This action cannot be undone.";

            // DisplayAlert returns true only for the "Yes" button, so Cancel or dismissing the
            // dialog skips the draft.
            var choice = await Application.Current.MainPage.DisplayAlert("Draft Player", choiceString, "Yes", "Cancel");

            if (choice == true)
            {
                DraftQueuePlayerInputModel qpim = new DraftQueuePlayerInputModel();

                qpim.LeagueID = DraftRoomVM.LeagueID;
                qpim.TeamID = DraftRoomVM.UsersTeamID;
                qpim.PlayerID = player.PlayerID;

                var response = await GuillotineWebAPIService.DraftPlayer(qpim);
                // A failed draft only shows the server's message; the queue is still reloaded
                // below either way.
                if (!response.Status)
                    await Application.Current.MainPage.DisplayAlert("Draft Player", response.Message, "OK");

                // Reloading after the draft keeps the local queue in step with the server, which
                // may have changed the queue as a result of the pick.
                this.teamDraftQueue = await GuillotineWebAPIService.GetTeamDraftQueue(new DraftRoomInputModel(DraftRoomVM.LeagueID, DraftRoomVM.UsersTeamID));

                updateUIForTeamDraftQueue();
            }
        }

        /// <summary>
        /// Removes a player from the user's queue on the server, reloads the queue, and resets that
        /// player's queue button in the ranked list to its un-queued look.
        /// </summary>
        private async Task RemovePlayerFromQueue(DraftRoomMobileVM_QueuedPlayer player)
        {
            if (!networkConnectionFound)
                return;

            if (player == null)
                return;

            try
            {
                // The passed player is matched by PlayerID in the current DraftQueue; if it is no
                // longer there, nothing is sent to the server.
                DraftRoomMobileVM_QueuedPlayer queuedPlayer = DraftQueue.FirstOrDefault(p => p.PlayerID.Equals(player.PlayerID));

                if (queuedPlayer == null)
                    return;

                DraftQueuePlayerInputModel qpim = new DraftQueuePlayerInputModel();
                qpim.LeagueID = DraftRoomVM.LeagueID;
                qpim.TeamID = DraftRoomVM.UsersTeamID;
                qpim.PlayerID = queuedPlayer.PlayerID;
                // The removal is sent and awaited before the reload, so the reloaded queue already
                // reflects it.
                await GuillotineWebAPIService.RemovePlayerFromDraftQueue(qpim);
                this.teamDraftQueue = await GuillotineWebAPIService.GetTeamDraftQueue(new DraftRoomInputModel(DraftRoomVM.LeagueID, DraftRoomVM.UsersTeamID));

                updateUIForTeamDraftQueue();

                // The ranked list keeps its own Queued flag and button appearance, so those must
                // be reset by hand; a player not found in DraftRankedPlayers is skipped.
                DraftRoomMobileVM_RankedPlayer normalQueuedPlayer = DraftRoomVM.DraftRankedPlayers.Find(p => p.PlayerID.Equals(queuedPlayer.PlayerID));
                if (normalQueuedPlayer != null)
                {
                    normalQueuedPlayer.Queued = false;

                    normalQueuedPlayer.QueueButtonLabel = "Queue";
                    normalQueuedPlayer.QueueButtonStyle = Application.Current.Resources["BlueOutlineButton"] as Style;
                    // The queue icon follows the current OS theme, choosing the dark or light
                    // image file.
                    normalQueuedPlayer.QueueButtonImageFile = Application.Current.RequestedTheme == OSAppTheme.Dark ? "fl_icon_Queue_Dark.png" : "fl_icon_Queue_Light.png";
                }
  
            }
            catch (Exception e)
            {
                System.Console.WriteLine("RemovePlayerFromQueue ... " + e.Message);
            }
        }

        /// <summary>
        /// Fetches the chat status and each team's draft-room status, merges the team status into
        /// TeamStateSettings, and pushes changes onto the matching picks in the draft order ticker.
        /// </summary>
        private async Task UpdateStatusInformation(bool showNewMessageIndicator = true)
        {
            // Re-entry guard: a call made while a previous update is still awaiting the server
            // returns at once.
            if (updatingMessages)
                return;

            updatingMessages = true;

            // The outer try/finally makes sure updatingMessages is reset even if writing to the
            // error log in the inner catch throws.
            try
            {
                try
                {
                    ChatStateVM = await GuillotineWebAPIService.GetChatUpdateStatusVM(new ChatInputModel(App.sessionID, App.ltuid));

                    // A league message counts as unviewed exactly when the server reports a new
                    // league message thread state.
                    ChatStateVM.UnviewedLeagueMessage = ChatStateVM.NewLeagueMessageThreadState != null;

                    setChatIconSource();

                    IEnumerable<TeamStatusInformationForDraftRoom> tsifdr = await GuillotineWebAPIService.GetTeamStatusInformationForDraftRoom(new DraftRoomInputModel(App.leagueID));

                    foreach (TeamStatusInformationForDraftRoom team in tsifdr)
                    {
                        bool draftPickUpdated = false;
                        // TeamStateSettings acts as a cache keyed by TeamID; a team seen for the
                        // first time is added and treated as changed.
                        TeamStatusInformationForDraftRoom clsTeam = TeamStateSettings.Find(p => p.TeamID.Equals(team.TeamID));
                        if (clsTeam == null)
                        {
                            TeamStateSettings.Add(team);
                            draftPickUpdated = true;
                        }
                        else
                        {
                            // An existing team is only marked changed when its auto-draft status
                            // or its logged-in flag differs from the server's value; the cached
                            // entry is then updated in place.
                            if (clsTeam.AutoDraftStatus != team.AutoDraftStatus || clsTeam.LoggedIntoDraftRoom != team.LoggedIntoDraftRoom)
                            {
                                draftPickUpdated = true;
                                clsTeam.AutoDraftStatus = team.AutoDraftStatus;
                                clsTeam.LoggedIntoDraftRoom = team.LoggedIntoDraftRoom;
                            }
                        }

                        // Update draft order control
                        if (draftPickUpdated)
                        {
                            // Every pick in the ticker that belongs to the changed team is
                            // updated, since a team can hold several picks; ToList takes a copy to
                            // search.
                            List<DraftRoomVMModelDraftPick> foundPicks = DraftOrderTicker.ToList().FindAll(p => p.TeamID.Equals(team.TeamID));

                            foreach (DraftRoomVMModelDraftPick pick in foundPicks)
                            {
                                pick.AutoDraftStatus = team.AutoDraftStatus;
                                pick.LoggedIntoDraftRoom = team.LoggedIntoDraftRoom;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures are reported to the server's app error log rather than shown to the
                    // user.
                    await GuillotineWebAPIService.WriteToAppErrorLog(new AppErrorReport("DraftRoom", "UpdateChatStatus", string.Empty, string.Empty, ex.Message));
                }
            }
            finally
            {
                updatingMessages = false;
            }

        }

        /// <summary>
        /// Moves a queued player one place toward the front by asking the server to swap them with
        /// the player just ahead, then reloading the queue.
        /// </summary>
        private async Task MovePlayerUpQueue(DraftRoomMobileVM_QueuedPlayer movingPlayer)
        {
            if (!networkConnectionFound)
                return;

            // Is the selected player null?  if so, abort ...
            if (movingPlayer == null)
                return;

            // Example: a player at index 3 is swapped with the player at index 2; index 0 (already
            // first) and -1 (not in DraftQueue) are skipped by the index check below.
            try
            {
                // Get player queue index
                int playerQueueIndex = DraftQueue.IndexOf(movingPlayer);

                // Are we already at top of queue?
                if (playerQueueIndex > 0)
                {
                    // Get the player in front of the player we are moving (but cannot alter the queue until we call web service)
                    DraftRoomMobileVM_QueuedPlayer replacedPlayer = DraftQueue[playerQueueIndex - 1];

                    // If replaced player is null, just exit ...
                    if (replacedPlayer == null)
                        return;


                    // Let's call the webapi service to swap the players in the draft queue
                    await GuillotineWebAPIService.SwapPlayersInDraftQueue(new SwapQueuedPlayersInputModel { LeagueID = DraftRoomVM.LeagueID, TeamID = DraftRoomVM.UsersTeamID, MovingPlayerID = movingPlayer.PlayerID, ReplacedPlayerID = replacedPlayer.PlayerID });

                    // Repopulate the queue from the server
                    this.teamDraftQueue = await GuillotineWebAPIService.GetTeamDraftQueue(new DraftRoomInputModel(DraftRoomVM.LeagueID, DraftRoomVM.UsersTeamID));

                    // The reloaded server queue replaces the local one, so the visible order
                    // changes only after the swap has been stored.
                    updateUIForTeamDraftQueue();
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Moves a queued player one place toward the back by swapping them with the player just
        /// behind on the server, then reloading the queue.
        /// </summary>
        private async Task MovePlayerDownQueue(DraftRoomMobileVM_QueuedPlayer movingPlayer)
        {
            if (!networkConnectionFound)
                return;

            // Is the selected player null?  if so, abort ...
            if (movingPlayer == null)
                return;

            try
            {
                // Get player queue index
                int playerQueueIndex = DraftQueue.IndexOf(movingPlayer);
                // Example: with 5 queued players the last index is 4, so players at 0 to 3 can
                // move down while index 4 and -1 (not found) are left as they are.
                int playerQueueMaxIndex = DraftQueue.Count - 1;

                // Are we already at the bottom of queue?
                if (playerQueueIndex >= 0 && playerQueueIndex < playerQueueMaxIndex)
                {
                    // Get the player behind the player we are moving (but cannot alter the queue until we call web service)
                    DraftRoomMobileVM_QueuedPlayer replacedPlayer = DraftQueue[playerQueueIndex + 1];

                    // If replaced player is null, just exit ...
                    if (replacedPlayer == null)
                        return;


                    // Let's call the webapi service to swap the players in the draft queue
                    await GuillotineWebAPIService.SwapPlayersInDraftQueue(new SwapQueuedPlayersInputModel { LeagueID = DraftRoomVM.LeagueID, TeamID = DraftRoomVM.UsersTeamID, MovingPlayerID = movingPlayer.PlayerID, ReplacedPlayerID = replacedPlayer.PlayerID });

                    // Repopulate the queue from the server
                    this.teamDraftQueue = await GuillotineWebAPIService.GetTeamDraftQueue(new DraftRoomInputModel(DraftRoomVM.LeagueID, DraftRoomVM.UsersTeamID));

                    updateUIForTeamDraftQueue();
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Handles drag-and-drop reordering of the queue list: marks a drag in progress, highlights
        /// the dragged frame, and on drop turns the move into a chain of server-side swaps.
        /// </summary>
        async Task QueueDragging(ItemDraggingEventArgs e)
        {
            if (!networkConnectionFound)
                return;

            // Drag events that arrive while the queue is being redrawn are ignored.
            if (queueRedrawInProgress)
                return;
            try
            {

                switch (e.Action)
                {
                    // OldIndex is used as a position in teamDraftQueue, so the list order and
                    // teamDraftQueue order must match for the right frame to be highlighted.
                    case DragAction.Start:
                        this.queueDraggingInProgress = true;
                        // Set style of dragged frame
                        teamDraftQueue.ElementAt(e.OldIndex).QueuedPlayerFrameStyle = Application.Current.Resources["DraftRoomQueueDraggedFrame"] as Style;
                        break;

                    // When an item is being dragged over another item
                    case DragAction.Dragging:
                        this.queueDraggingInProgress = true;
                        break;

                    // When an item is dropped
                    case DragAction.Drop:

                        // The in-progress flag is cleared on drop before the range checks, so it
                        // is cleared even if the drop is then ignored.
                        this.queueDraggingInProgress = false;

                        int playerQueueMaxIndex = teamDraftQueue.Count() - 1;

                        // Drops with either index outside 0 to Count-1 are ignored.
                        if (e.OldIndex < 0 || e.OldIndex > playerQueueMaxIndex || e.NewIndex < 0 || e.NewIndex > playerQueueMaxIndex)
                            return;

                        DraftRoomMobileVM_QueuedPlayer movingPlayer = teamDraftQueue.ElementAt(e.OldIndex);
                        DraftRoomMobileVM_QueuedPlayer replacedPlayer = teamDraftQueue.ElementAt(e.NewIndex);

                        // Dropping an item where it started only restores its normal frame style;
                        // nothing is sent to the server.
                        if (e.OldIndex == e.NewIndex)
                        {
                            // Reset the style of the frame
                            movingPlayer.QueuedPlayerFrameStyle = Application.Current.Resources["DraftRoomQueueFrame"] as Style;
                            return;
                        }

                        // Let's call the webapi service to swap the moving player past each player up to the drop position
                        int step = e.NewIndex > e.OldIndex ? 1 : -1;
                        // Adjacent swaps walk the player to the drop point. Example: OldIndex 1 to
                        // NewIndex 4 gives step 1 and swaps with the players at 2, 3 and 4;
                        // OldIndex 3 to NewIndex 0 gives step -1 and swaps with 2, 1 and 0. The
                        // loop reads the players from teamDraftQueue as it stood before the drop,
                        // because it is only reloaded after the loop.
                        for (int i = e.OldIndex + step; i != e.NewIndex + step; i += step)
                            await GuillotineWebAPIService.SwapPlayersInDraftQueue(new SwapQueuedPlayersInputModel { LeagueID = DraftRoomVM.LeagueID, TeamID = DraftRoomVM.UsersTeamID, MovingPlayerID = movingPlayer.PlayerID, ReplacedPlayerID = teamDraftQueue.ElementAt(i).PlayerID });

                        // Repopulate the queue from the server
                        this.teamDraftQueue = await GuillotineWebAPIService.GetTeamDraftQueue(new DraftRoomInputModel(DraftRoomVM.LeagueID, DraftRoomVM.UsersTeamID));

                        updateUIForTeamDraftQueue();

                        // Reset the style of the frame
                        movingPlayer.QueuedPlayerFrameStyle = Application.Current.Resources["DraftRoomQueueFrame"] as Style;
                        // The style is reset on the object captured before the reload, after
                        // updateUIForTeamDraftQueue has already been called.
                        break;
                }

            }
            catch (Exception ex)
            {
                System.Console.WriteLine("QueueDragging ... " + ex.Message);
            }
        }

        /// <summary>
        /// Sets the sort column and order for the player pool, highlights the sort button for ADP,
        /// projected points or bye week, and then reruns the player-pool filter.
        /// </summary>
        private async Task SortByColumn(string newSortColumn)
        {
            // All three sort buttons and labels are first reset to the theme's inactive look, so
            // only the newly chosen one ends up highlighted.
            this.SortByADPButtonImageSourceFile = Application.Current.RequestedTheme == OSAppTheme.Dark ? "fl_icon_Filter_Dark.png" : "fl_icon_Filter_Light.png";
            this.SortByProjFPButtonImageSourceFile = Application.Current.RequestedTheme == OSAppTheme.Dark ? "fl_icon_Filter_Dark.png" : "fl_icon_Filter_Light.png";
            this.SortByByeWeekButtonImageSourceFile = Application.Current.RequestedTheme == OSAppTheme.Dark ? "fl_icon_Filter_Dark.png" : "fl_icon_Filter_Light.png";

            this.SortByADPLabelTextColor = Application.Current.RequestedTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["SystemGrayDark"] : (Color)Application.Current.Resources["SystemGrayLight"];
            this.SortByProjFPLabelTextColor = Application.Current.RequestedTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["SystemGrayDark"] : (Color)Application.Current.Resources["SystemGrayLight"];
            this.SortByByeWeekLabelTextColor = Application.Current.RequestedTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["SystemGrayDark"] : (Color)Application.Current.Resources["SystemGrayLight"];

            // Columns default to ascending; the cases below switch some to descending.
            string defaultOrder = "asc";
            // The switch matches in lower case, while the comparison with sortColumn below is
            // case-sensitive.
            switch (newSortColumn.ToLower())
            {
                // these columns should sort desc by default
                case "ownperc":
                case "fp":
                case "avgfp":
                case "payds":
                case "ruyds":
                case "patds":
                case "rutds":
                case "paint":
                case "recpt":
                case "recyds":
                case "rectds":
                    defaultOrder = "desc";
                    break;

                // ADP keeps the ascending default and only highlights its button.
                case "adp":
                    this.SortByADPButtonImageSourceFile = "fl_icon_Filter_Active.png";
                    this.SortByADPLabelTextColor = Application.Current.RequestedTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["SystemBlueDark"] : (Color)Application.Current.Resources["SystemBlueLight"];
                    break;

                // Projected points is both highlighted and sorted descending by default.
                case "projfp":
                    defaultOrder = "desc";
                    this.SortByProjFPButtonImageSourceFile = "fl_icon_Filter_Active.png";
                    this.SortByProjFPLabelTextColor = Application.Current.RequestedTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["SystemBlueDark"] : (Color)Application.Current.Resources["SystemBlueLight"];
                    break;

                case "byeweek":
                    this.SortByByeWeekButtonImageSourceFile = "fl_icon_Filter_Active.png";
                    this.SortByByeWeekLabelTextColor = Application.Current.RequestedTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["SystemBlueDark"] : (Color)Application.Current.Resources["SystemBlueLight"];
                    break;
            }

            // Is the user sorting on the same column that they previously sorted?
            if (newSortColumn == sortColumn)
            {
                // If yes, toggle the existing sort ...
                if (sortOrder == "asc")
                    sortOrder = "desc";
                else
                    sortOrder = "asc";
            }
            else
                sortOrder = defaultOrder;

            // Stored after the toggle check so the next call can tell whether the same column was
            // chosen again.
            sortColumn = newSortColumn;

            // The new sort only takes effect when the player pool is rebuilt here.
            this.getFilteredPlayerPool(false, false);
        }
        /// <summary>
        /// Marks the room as loading and sends DraftCurrentState to the matching setup path: 0 to
        /// the countdown clock, 1, 2 and 4 to the running-draft update, and 3 to the
        /// completed-draft layout; any other value does nothing.
        /// </summary>
        private void configureForLoadupDraftState()
        {
            InLoadupPhase = true;

            switch (DraftRoomVM.DraftState.DraftCurrentState)
            {
                case 0:
                    this.updateDraftCountdownClock();
                    break;

                case 1:
                case 2:
                case 4:
                    this.updateRunningDraft();
                    break;

                case 3:
                    this.setupUIForCompletedDraft();
                    break;
            }
        }

        /// <summary>
        /// Sets the completed-draft text and, when the draft position differs from the last one
        /// shown, refreshes recent events and the draft board from the server.
        /// </summary>
        private async void setupUIForCompletedDraft()
        {
            if (!networkConnectionFound)
                return;

            // These fields are set before the try, so the "DRAFT COMPLETE" text appears even if
            // the server calls below fail.
            PickClock = string.Empty;
            PicksAwayMessage = "DRAFT COMPLETE";
            ShowDraftOrderPickAssignments = true;
            ShowTurnOffAutoDraftButton = false;

            try
            {
            // We need to determine if the underlying pick has changed ...
            if (UIDraftRound != DraftRoomVM.DraftState.DraftRound || UIDraftRoundPick != DraftRoomVM.DraftState.DraftRoundPick || UIDraftState != DraftRoomVM.DraftState.DraftCurrentState)
            {
                // Each refresh has its own busy flag, so a refresh still running elsewhere makes
                // this call skip that part instead of running it twice.
                if (!UpdatingRecentEvents)
                {
                    UpdatingRecentEvents = true;
                    try
                    {
                    // Only update the recent events if they have changed on the server since we last checked ....
                    IEnumerable<DraftRoomMobileVM_DraftRoomEvent> updatedDraftRoomEvents = await GuillotineWebAPIService.GetRecentDraftRoomEvents(new DraftRoomInputModel(DraftRoomVM.LeagueID, UILastDraftRoomEventID, false));
                    // Only events newer than UILastDraftRoomEventID are requested, and an empty
                    // result leaves the event list unchanged.
                    if (updatedDraftRoomEvents.Count() > 0)
                    {
                        this.applyDraftRoomEvents(updatedDraftRoomEvents);
                    }
                    }
                    finally
                    {
                        UpdatingRecentEvents = false;
                    }
                }

                // The draft order header and the board body are fetched and applied one after the
                // other inside the same busy flag.
                if (!UpdatingDraftBoard)
                {
                    UpdatingDraftBoard = true;
                    try
                    {
                    // Get some data for the draft order grid ...
                    IEnumerable<DraftRoomMobileVM_DraftPosition> draftPositions = await GuillotineWebAPIService.GetDraftOrder(new DraftRoomInputModel(DraftRoomVM.LeagueID, DraftRoomVM.UsersTeamID));

                    // Draft Order Header Row
                    this.updateDraftBoardHeaderRow(draftPositions);

                    // Get latest data for the main draft board
                    DraftRoomMobileVM_DraftBoard lastDraftComplete = await GuillotineWebAPIService.GetDraftBoard(new DraftRoomInputModel(DraftRoomVM.LeagueID, DraftRoomVM.UsersTeamID));
                    this.populateDraftBoardData(lastDraftComplete);

                    }
                    finally
                    {
                        UpdatingDraftBoard = false;
                    }
                }

                // The caches advance even when a busy flag made a refresh skip, so that refresh is
                // not tried again until round, pick or state changes.
                UIDraftRound = DraftRoomVM.DraftState.DraftRound;
                UIDraftRoundPick = DraftRoomVM.DraftState.DraftRoundPick;
                UIDraftState = DraftRoomVM.DraftState.DraftCurrentState;
            }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("setupUIForCompletedDraft ... " + ex.Message);
            }
        }

        /// <summary>
        /// Chooses the announcement styles and the "picks away" message from the draft state, the
        /// pick countdown and the user's auto-draft state, and sets the auto-draft radio buttons.
        /// </summary>
        private void updatePickInformationForUser()
        {
            // State 0 uses the not-started styles; 1, 2 and 4 use the on-the-clock, warning or
            // normal styles; other states leave the styles as they are.
            switch (DraftRoomVM.DraftState.DraftCurrentState)
            {
                case 0:
                    this.DraftAnnouncementContainerFrameStyle = (Style)Application.Current.Resources["DraftRoomAnnouncementContainerFrameNotStarted"];
                    this.DraftAnnouncementFrameStyle = (Style)Application.Current.Resources["DraftRoomAnnouncementFrameNotStarted"];
                    this.DraftAnnouncementLabelStyle = (Style)Application.Current.Resources["DraftRoomAnnouncementNotStarted"];
                    break;

                case 1:
                case 2:
                case 4:
                    if (NumberOfPicksUntilUsersTeamOnClock.Equals(0))
                    {
                        // Warning styles apply when fewer than 15 seconds are left on the user's
                        // pick. Example: TimePerPick 90 and TimeElapsed 80 leave 10, so the
                        // warning look is used; with TimeElapsed 70, 20 are left and the on-clock
                        // look is used.
                        if (DraftRoomVM.DraftState.TimePerPick - DraftRoomVM.DraftState.TimeElapsed < 15)
                        {
                            this.DraftAnnouncementContainerFrameStyle = (Style)Application.Current.Resources["DraftRoomAnnouncementContainerFrameWarning"];
                            this.DraftAnnouncementFrameStyle = (Style)Application.Current.Resources["DraftRoomAnnouncementFrameWarning"];
                            this.DraftAnnouncementLabelStyle = (Style)Application.Current.Resources["DraftRoomAnnouncementWarning"];
                        }
                        else
                        {
                            this.DraftAnnouncementContainerFrameStyle = (Style)Application.Current.Resources["DraftRoomAnnouncementContainerFrameOnClock"];
                            this.DraftAnnouncementFrameStyle = (Style)Application.Current.Resources["DraftRoomAnnouncementFrameOnClock"];
                            this.DraftAnnouncementLabelStyle = (Style)Application.Current.Resources["DraftRoomAnnouncementOnClock"];
                        }
                    }
                    else
                    {
                        this.DraftAnnouncementContainerFrameStyle = (Style)Application.Current.Resources["DraftRoomAnnouncementContainerFrame"];
                        this.DraftAnnouncementFrameStyle = (Style)Application.Current.Resources["DraftRoomAnnouncementFrame"];
                        this.DraftAnnouncementLabelStyle = (Style)Application.Current.Resources["DraftRoomAnnouncement"];
                    }
                    break;
            }

            // Picks away message ...
            if (DraftRoomVM.DraftState.DraftCurrentState != 0)
            {
                // In any state other than 0 and 3, the message depends on the auto-draft state
                // below.
                if (DraftRoomVM.DraftState.DraftCurrentState == 3)
                    PicksAwayMessage = "DRAFT COMPLETE";
                else
                {
                    string pickMessage = "";
                    pickMessage = "YOU'RE UP IN " + NumberOfPicksUntilUsersTeamOnClock.ToString() + " PICKS";
                    // The turn-off button appears for any non-zero auto-draft state.
                    ShowTurnOffAutoDraftButton = UsersAutoDraftState != 0;

                    // Auto-draft state 0 shows a message based on the pick count; 1 and 2 show
                    // fixed auto-draft messages; any other value keeps the "YOU'RE UP IN n PICKS"
                    // default set above.
                    switch (UsersAutoDraftState)
                    {
                        case 0:
                            switch (NumberOfPicksUntilUsersTeamOnClock)
                            {
                                // A count of -99 clears the message, -1 reports that the user has
                                // no more picks, 0 means the user is picking now, and any other
                                // count is shown as a number of picks away.
                                case -99:
                                    pickMessage = string.Empty;
                                    break;

                                case -1:
                                    pickMessage = "You have no more picks";
                                    break;

                                case 0:
                                    if (DraftRoomVM.DraftState.DraftCurrentState == 0)
                                        pickMessage = "You have the first pick";
                                    else
                                        pickMessage = "You are on the clock";
                                    break;

                                default:
                                    pickMessage = "You are " + NumberOfPicksUntilUsersTeamOnClock.ToString() + " picks away";
                                    break;
                            }
                            break;

                        case 1:
                            pickMessage = "You are on Auto Draft";
                            break;

                        case 2:
                            pickMessage = "You are on Auto Draft [1-PICK]";
                            break;
                    }

                    PicksAwayMessage = pickMessage;
                }
            }

            // The two radio buttons are always set as a pair, one on and one off, with the frame
            // style following the "on" button.
            if (UsersAutoDraftState == 0)
            {
                AutoDraftOnRadioButtonState = false;
                AutoDraftOffRadioButtonState = true;
                AutoDraftStatusRadioFrameStyle = (Style)Application.Current.Resources["RadioFrameInactive"];
            }
            else
            {
                AutoDraftOnRadioButtonState = true;
                AutoDraftOffRadioButtonState = false;
                AutoDraftStatusRadioFrameStyle = (Style)Application.Current.Resources["RadioFrameActive"];
            }
        }

    }
}
