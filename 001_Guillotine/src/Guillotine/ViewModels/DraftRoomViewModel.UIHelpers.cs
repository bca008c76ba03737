/*
 * Partial view-model helpers for the draft room. They apply server draft events to the player pool
 * and queue, redraw the team draft queue, pick theme-aware chat icons and open the commissioner
 * and league-settings popups. Both queue redraws share the queueDraggingInProgress and
 * queueRedrawInProgress flags, so a redraw never overlaps a drag or another redraw. Both popups
 * share modalDisplayed, so only one opens at a time. Draft-board reloads from the commissioner
 * popup are guarded by UpdatingDraftBoard.
 */
using Guillotine.Shared.Models;
using Guillotine.Services;
using Guillotine.Views;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Plugin.FirebasePushNotification;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfPicker.XForms;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Timer = System.Timers.Timer;

namespace Guillotine.ViewModels
{
    public partial class DraftRoomViewModel : ViewModelBase
    {
        #region commands

        /// <summary>
        /// Applies a batch of server events to the matching ranked players. An already-drafted
        /// event marks the player taken and removes them from the filtered pool and the queue,
        /// while a commissioner reset returns them to free agency. The batch needs at least one
        /// event, because the ID of its last element is stored as the newest one handled.
        /// </summary>
        private void applyDraftRoomEvents(IEnumerable<DraftRoomMobileVM_DraftRoomEvent> draftRoomEvents)
        {
            // Set by any reset event so the filtered pool is rebuilt once, after the whole batch,
            // instead of once per event.
            var refreshFilteredPlayerPool = false;
            foreach (var draftRoomEvent in draftRoomEvents)
            {
                // Every event is checked against every ranked player, and only the player whose ID
                // equals PlayerID1 changes.
                foreach (var drp in DraftRoomVM.DraftRankedPlayers)
                {
                    if (drp.PlayerID.Equals(draftRoomEvent.PlayerID1))
                    {
                        switch (draftRoomEvent.EventTypeID)
                        {
                            case Constants.DraftRoomEvent.CannotDraftPlayerAlreadyDrafted:
                                drp.FreeAgent = false;
                                FilteredPlayerPool.Remove(drp);
                                // if this player was in the queue, remove them
                                var queuedPlayer = DraftQueue.ToList().Find(p => p.PlayerID == drp.PlayerID);
                                if (queuedPlayer != null)
                                {
                                    DraftQueue.Remove(queuedPlayer); // update the queue
                                    // Both values are derived from DraftQueue, so they are raised
                                    // after the removal to update the queue badge.
                                    OnPropertyChanged(nameof(NumberOfQueuedPlayers));
                                    OnPropertyChanged(nameof(ShowNumberOfQueuedPlayersBubble));
                                }
                                break;
                            case Constants.DraftRoomEvent.CommishResetPlayerToFreeAgent:
                                drp.FreeAgent = true;
                                FilteredPlayerPool.Add(drp);
                                refreshFilteredPlayerPool = true;
                                break;
                        }
                    }
                }                
            }

            // Index of the last event: for three events this is 2, so ElementAt returns the third
            // event, which is treated as the most recent.
            var draftRoomEventsCount = draftRoomEvents.Count() - 1;
            DraftRoomMobileVM_DraftRoomEvent mostRecentEvent = draftRoomEvents.ElementAt(draftRoomEventsCount);
            UILastDraftRoomEventID = mostRecentEvent.DraftRoomEventID;
            UpdatingRecentEvents = false;
            if (refreshFilteredPlayerPool)
            {
                getFilteredPlayerPool(false, false);
            }
        }

        /// <summary>
        /// Redraws the queue from the cached teamDraftQueue without fetching it. It is skipped
        /// during a drag or another redraw, and the flag is reset in finally so a failure cannot
        /// block later redraws.
        /// </summary>
        private void updateUIForTeamDraftQueue()
        {
            if (queueDraggingInProgress || queueRedrawInProgress)
            {
                return;
            }

            try
            {
                queueRedrawInProgress = true;
                int ctr = 0;
                int count = teamDraftQueue.Count() - 1;
                foreach (var player in teamDraftQueue)
                {
                    // Each row shows either a draft button or a remove button, following
                    // ShowDraftButton.
                    player.ShowDraftButton = ShowDraftButton;
                    player.ShowRemoveButton = !ShowDraftButton;
                    // The first row hides its up arrow and the last row hides its down arrow. With
                    // three players count is 2, so row 0 shows only down, row 1 shows both and row
                    // 2 shows only up. A single player shows neither, and an empty queue skips the
                    // loop.
                    player.ShowUpButton = ctr == 0 ? false : true;
                    player.ShowDownButton = ctr == count ? false : true;
                    ctr++;
                }

                DraftQueue.ReplaceRange(teamDraftQueue);
                OnPropertyChanged(nameof(NumberOfQueuedPlayers));
                OnPropertyChanged(nameof(ShowNumberOfQueuedPlayersBubble));
                ShowQueuedPlayersList = DraftQueue.Count > 0;
                ShowNoQueuedPlayerMessage = DraftQueue.Count == 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine("updateUIForTeamDraftQueue ... " + ex.Message);
            }
            finally
            {
                queueRedrawInProgress = false;
            }
        }

        /// <summary>
        /// Same redraw as updateUIForTeamDraftQueue, but it first reloads teamDraftQueue from the
        /// web API for the user's team in this league.
        /// </summary>
        private async Task updateUIForTeamDraftQueueListRefresh()
        {
            if (queueDraggingInProgress || queueRedrawInProgress)
            {
                return;
            }

            try
            {
                queueRedrawInProgress = true;
                // Cleared before the await, so the list is empty while the request runs and stays
                // empty if the request throws.
                DraftQueue.Clear(); // reset the list
                teamDraftQueue = await GuillotineWebAPIService.GetTeamDraftQueue(new DraftRoomInputModel(DraftRoomVM.LeagueID, DraftRoomVM.UsersTeamID));

                int ctr = 0;
                int count = teamDraftQueue.Count() - 1;
                foreach (var player in teamDraftQueue)
                {
                    player.ShowDraftButton = ShowDraftButton;
                    player.ShowRemoveButton = !ShowDraftButton;
                    player.ShowUpButton = ctr == 0 ? false : true;
                    player.ShowDownButton = ctr == count ? false : true;
                    ctr++;
                }

                DraftQueue.AddRange(teamDraftQueue, NotifyCollectionChangedAction.Add);
                ShowQueuedPlayersList = DraftQueue.Count > 0;
                ShowNoQueuedPlayerMessage = DraftQueue.Count == 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine("updateUIForTeamDraftQueueListRefresh ... " + ex.Message);
            }
            finally
            {
                queueRedrawInProgress = false;
            }
        }

        private void setChatIconSource()
        {
            if (ChatStateVM.UnviewedLeagueMessage)
            {
                // Four icons are chosen by two flags: an unviewed league message picks the New
                // variant, and the dark theme picks the dark image.
                ChatIconSource = Application.Current.RequestedTheme == OSAppTheme.Dark ? "fl_icon_Messages_New_Dark.png" : "fl_icon_Messages_New_Light.png";
            }
            else
            {
                ChatIconSource = Application.Current.RequestedTheme == OSAppTheme.Dark ? "fl_icon_Messages_Dark.png" : "fl_icon_Messages_Light.png";
            }
        }

        /// <summary>
        /// Vibration is best-effort; Xamarin.Essentials throws on devices without support, and any
        /// exception here is ignored.
        /// </summary>
        private void vibrateDevice(double duration)
        {
            try
            {
                Vibration.Vibrate(duration);
            }
            catch (Exception)
            {
                // nothing really needs to happen here
            }
        }

        /// <summary>
        /// Opens the commissioner tools popup and waits for it to close. Both the lineup and the
        /// league-settings results fetch the draft board again and recompute pick information,
        /// unless a board update is already running.
        /// </summary>
        private async Task ShowCommishPopup()
        {
            if (modalDisplayed)
            {
                return;
            }

            // Records whether this call set UpdatingDraftBoard, so the catch clears the flag only
            // when this call owns it and never releases another caller's update.
            var draftBoardUpdateStarted = false;
            try
            {
                modalDisplayed = true;
                var modalPage = new CommishToolsPopup();
                await NavigationUtility.PushAsync(modalPage);
                var taskResult = await modalPage.PopupClosedTask;
                switch (taskResult)
                {
                    case CommishToolsPopupActions.SetMyLineup:
                        if (!UpdatingDraftBoard)
                        {
                            UpdatingDraftBoard = true;
                            draftBoardUpdateStarted = true;
                            var updatedDraftBoardData = await GuillotineWebAPIService.GetDraftBoard(new DraftRoomInputModel(DraftRoomVM.LeagueID, DraftRoomVM.UsersTeamID));
                            populateDraftBoardData(updatedDraftBoardData);
                            UpdatingDraftBoard = false;
                            updatePickInformationForUser();
                        }
                        break;
                    case CommishToolsPopupActions.LeagueSettings:
                        if (!UpdatingDraftBoard)
                        {
                            UpdatingDraftBoard = true;
                            draftBoardUpdateStarted = true;
                            var refreshedDraftBoardData = await GuillotineWebAPIService.GetDraftBoard(new DraftRoomInputModel(DraftRoomVM.LeagueID, DraftRoomVM.UsersTeamID));
                            populateDraftBoardData(refreshedDraftBoardData);
                            UpdatingDraftBoard = false;
                            updatePickInformationForUser();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("ShowCommishPopup ... " + ex.Message);
                if (draftBoardUpdateStarted)
                {
                    UpdatingDraftBoard = false;
                }
            }
            finally
            {
                // Reset on every path, including failures, so the next popup can open.
                modalDisplayed = false;
            }
        }

        /// <summary>
        /// Shows the league summary web page in a popup, using the same modalDisplayed guard as the
        /// commissioner popup; errors are ignored.
        /// </summary>
        private async Task ShowLeagueSettingsWebPage()
        {
            if (modalDisplayed)
            {
                return;
            }
            try
            {
                modalDisplayed = true;
                // The page name is appended directly to the site URL, and App.ltuid is passed as
                // the ltuid query value.
                var linkUrl = $"{App.webSiteUrl}LeagueSummaryMobile.aspx?ltuid={App.ltuid}";
                var modalPage = new BrowserWrapperPopup("League Settings",linkUrl);
                await NavigationUtility.PushAsync(modalPage);
                var popupResult = await modalPage.PopupClosedTask;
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
        /// Sizes the available-player list at 55 units per row with a minimum of 100: zero or one
        /// player gives 100, and four players give 220.
        /// </summary>
        private void AdjustListViewHeight()
        {
            var desiredPlayerListHeight = 55 * FilteredPlayerPool.Count;
            var mainPageHeight = Application.Current.MainPage.Height;
            AvailablePlayerListHeight = Math.Max(100, desiredPlayerListHeight);
        }

        #endregion
    }
}
