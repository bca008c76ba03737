/*
 * Keeps a draft-room screen in step with the server by comparing the shared draft state in
 * DraftRoomVM.DraftState against UI-side snapshot properties (UIDraftState,
 * UILastDraftOrderUpdateCounter, UILastDraftRoomEventID, UIDraftRound/UIDraftRoundPick,
 * UIDraftBoardAndTickerLastOverallPick). Only when a value differs does it call
 * GuillotineWebAPIService and rebuild or patch the bound collections. updateRunningDraft is the
 * main refresh pass. It leans on populateDraftBoardData for full rebuilds, updateDraftBoardData
 * for in-place pick patches and updateDraftBoardHeaderRow for the team columns. The
 * UpdatingDraftBoard and UpdatingRecentEvents flags keep overlapping async passes from fetching
 * the same data twice. The two clock methods format remaining seconds as "d h m s" text and pick
 * colours and styles from the app's theme resources.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;
using MvvmHelpers;
using Guillotine.Shared.Models;
using Guillotine.ViewModelModels;
using Guillotine.Services;
using Syncfusion.DataSource.Extensions;

namespace Guillotine.ViewModels
{
    public partial class DraftRoomViewModel : ViewModelBase
    {
        #region METHODS

        /// <summary>
        /// Being async void, callers cannot await this, so a new pass can start while an earlier
        /// one is still awaiting. Each section compares one snapshot with the server state and acts
        /// only on a difference. The snapshots for state and round/pick are written at the end, so
        /// a pass that fails or skips work is retried on the next call.
        /// </summary>
        private async void updateRunningDraft()
        {
            //If there's no network connection we don't want to throw an exception 
            //for each failed service call.
            if (!networkConnectionFound)
            {
                // Returning before any snapshot is written leaves every pending difference in
                // place, so all of them are picked up once the network is back.
                return;
            }

            try
            {
                // The clock text is refreshed before any await, so it keeps ticking even if a
                // later service call throws.
                ShowDraftOrderPickAssignments = true;
                updatePickClock();

                //When Draft state changes we update the UI as necessary.
                if (UIDraftState != DraftRoomVM.DraftState.DraftCurrentState)
                {
                    // The settings row is opened (height 132) only for the commissioner of a
                    // private league, in state 0, before the commissioner has started the draft.
                    // In every other case it collapses to height 0.
                    if (!draftStartedByCommish && DraftRoomVM.UserIsCommish && DraftRoomVM.PrivateLeague && DraftRoomVM.DraftState.DraftCurrentState == 0)
                    {
                        PrivateLeagueSettingsRowHeight = 132;
                        ShowPrivateLeagueSettingsSection = true;
                    }
                    else
                    {
                        PrivateLeagueSettingsRowHeight = 0;
                        ShowPrivateLeagueSettingsSection = false;
                    }

                    // This vibrates only on a live change from state 0 to state 1, and not while
                    // the screen is still loading up.
                    if (!InLoadupPhase && UIDraftState == 0 && DraftRoomVM.DraftState.DraftCurrentState == 1)
                    {
                        vibrateDevice(4d);
                    }
                }

                //When ever the league draft order updates we need to refresh the draft order data and update the UI.
                if (UILastDraftOrderUpdateCounter != DraftRoomVM.DraftState.LastDraftOrderUpdateCounter)
                {
                    //Skip the update while a previous draft board update is still in progress.
                    if (!UpdatingDraftBoard)
                    {
                        // The flag is set before the first await so that an overlapping pass skips
                        // this block. updateDraftBoardHeaderRow writes
                        // UILastDraftOrderUpdateCounter, so when the block is skipped the counter
                        // stays stale and the refresh is retried later.
                        UpdatingDraftBoard = true;
                        var draftOrder = await GuillotineWebAPIService.GetDraftOrder(new DraftRoomInputModel(DraftRoomVM.LeagueID, DraftRoomVM.UsersTeamID));
                        updateDraftBoardHeaderRow(draftOrder);
                        var draftBoard = await GuillotineWebAPIService.GetDraftBoard(new DraftRoomInputModel(DraftRoomVM.LeagueID, DraftRoomVM.UsersTeamID));
                        populateDraftBoardData(draftBoard);
                        // If either call throws, the flag is cleared in the catch block rather
                        // than here.
                        UpdatingDraftBoard = false;
                    }
                }

                //When ever the last draft room event id has changed we need to grab any events not acted on and update the UI as necessary.
                if (UILastDraftRoomEventID != DraftRoomVM.DraftState.LastDraftRoomEventID)
                {
                    //Skip the update while a previous recent events update is still in progress.
                    if (!UpdatingRecentEvents)
                    {
                        UpdatingRecentEvents = true;
                        // Events are requested starting from the last event ID the UI has
                        // recorded.
                        var recentEvents = await GuillotineWebAPIService.GetRecentDraftRoomEvents(new DraftRoomInputModel(DraftRoomVM.LeagueID, UILastDraftRoomEventID, false));
                        // An empty result leaves the UI as it is.
                        if (recentEvents.Count() > 0)
                        {
                            applyDraftRoomEvents(recentEvents);
                        }
                        UpdatingRecentEvents = false;
                    }
                }

                // This is worked out once, before the pick block awaits. It is forced false during
                // loadup, which suppresses both the draft button and the on-clock vibration.
                var userOnClock = !InLoadupPhase && DraftRoomVM.DraftState.OnClockTeamID == DraftRoomVM.UsersTeamID;
                var pickUpdateSkipped = false;
                
                //When ever a new pick is made, or when the draft round/pick status has changed, we need to update the UI for the last pick/status as well as the current pick/status.
                if (UIDraftRound != DraftRoomVM.DraftState.DraftRound || UIDraftRoundPick != DraftRoomVM.DraftState.DraftRoundPick)
                {
                    //Skip the draft board update while a previous draft board update is still in progress.
                    if (!UpdatingDraftBoard)
                    {
                        UpdatingDraftBoard = true;
                        // Only the range of picks since the ticker was last built is requested.
                        // For example, a ticker last built at overall pick 12 with the draft now
                        // at 15 asks for StartPick 12 to EndPick 15.
                        var updatedPicks = await GuillotineWebAPIService.GetUpdatedPickInfoForDraftBoard(new DraftRoomInputModel(DraftRoomVM.LeagueID, DraftRoomVM.UsersTeamID) { StartPick = UIDraftBoardAndTickerLastOverallPick, EndPick = DraftRoomVM.DraftState.OverallPick });
                        // A matching total means the ticker has the same shape, so its entries can
                        // be patched in place. Any mismatch, such as a changed number of picks,
                        // forces a full fetch and rebuild.
                        if (updatedPicks.TotalDraftPicks == DraftOrderTicker.Count)
                        {
                            updateDraftBoardData(updatedPicks);
                        }
                        else
                        {
                            var draftBoard = await GuillotineWebAPIService.GetDraftBoard(new DraftRoomInputModel(DraftRoomVM.LeagueID, DraftRoomVM.UsersTeamID));
                            populateDraftBoardData(draftBoard);
                        }

                        UpdatingDraftBoard = false;
                        // Refreshes the user's pick information once the board reflects the new
                        // picks.
                        updatePickInformationForUser();
                    }
                    else
                    {
                        // Marking the update as skipped keeps UIDraftRound/UIDraftRoundPick
                        // unchanged at the end, so the next pass sees the difference and fetches
                        // the picks again. The view-mode refresh and PreviousTeamOnClock below
                        // still run.
                        pickUpdateSkipped = true;
                    }

                    //Update the user viewed list(s) as necessary for the current view mode.
                    switch (PlayerViewMode)
                    {
                        // In view mode 2 the team's draft queue is refetched and redrawn. In mode
                        // 5 the roster is redrawn only when the team that just picked is the one
                        // being shown.
                        case 2:

                            teamDraftQueue = await GuillotineWebAPIService.GetTeamDraftQueue(new DraftRoomInputModel(DraftRoomVM.LeagueID, DraftRoomVM.UsersTeamID));
                            updateUIForTeamDraftQueue();

                            break;
                        case 5:

                            if (PreviousTeamOnClock == RosterTeamID)
                            {
                                UpdateUIForTeamRoster();
                            }

                            break;
                    }

                    // PreviousTeamOnClock holds the team that was on the clock at the last pick
                    // change, so a match here means the user's own team has just picked.
                    if (PreviousTeamOnClock == DraftRoomVM.UsersTeamID)
                    {
                        //Update Autodraft status if the user was on the clock and picked.
                        await getAutoDraftState();
                        updatePickInformationForUser();

                        //We need to update the players drafted by draftable position here as well.
                        var draftedPositions = await GuillotineWebAPIService.GetRosterPositionsDraftedByTeam(new DraftRoomInputModel(DraftRoomVM.LeagueID, DraftRoomVM.UsersTeamID));
                        updateUIForRosterPositionsDraftedByUsersTeam(draftedPositions);

                        teamDraftQueue = await GuillotineWebAPIService.GetTeamDraftQueue(new DraftRoomInputModel(DraftRoomVM.LeagueID, DraftRoomVM.UsersTeamID));
                        updateUIForTeamDraftQueue();
                    }

                    // Recorded for the next pick change. The comparisons above must run before
                    // this overwrites it.
                    PreviousTeamOnClock = DraftRoomVM.DraftState.OnClockTeamID;

                    // The device vibrates when a new pick puts the user on the clock while the
                    // draft is in state 1.
                    if (DraftRoomVM.DraftState.DraftCurrentState == 1)
                    {
                        if (userOnClock)
                        {
                            vibrateDevice(4d);
                        }
                    }
                }

                //Show the draft button if the user is on the clock.
                if (DraftRoomVM.DraftState.DraftCurrentState == 1 && userOnClock)
                {
                    // The draft button is shown in state 1 or state 4 when the user is on the
                    // clock. Each branch assigns only when the value actually changes, avoiding
                    // redundant property writes.
                    if (!ShowDraftButton)
                    {
                        ShowDraftButton = true;
                    }
                }
                else if (DraftRoomVM.DraftState.DraftCurrentState == 4 && userOnClock)
                {
                    if (!ShowDraftButton)
                    {
                        ShowDraftButton = true;
                    }
                }
                else
                {
                    if (ShowDraftButton)
                    {
                        ShowDraftButton = false;
                    }
                }

                //Update UI Status properties.
                UIDraftState = DraftRoomVM.DraftState.DraftCurrentState;
                // An exception above skips these writes, so the same changes are detected again on
                // the next call.
                if (!pickUpdateSkipped)
                {
                    UIDraftRound = DraftRoomVM.DraftState.DraftRound;
                    UIDraftRoundPick = DraftRoomVM.DraftState.DraftRoundPick;
                }
            }
            catch (Exception ex)
            {
                // Clearing both flags here stops a failed service call from blocking every later
                // board or event refresh.
                Console.WriteLine("updateRunningDraft failed: " + ex);
                UpdatingDraftBoard = false;
                UpdatingRecentEvents = false;
            }
        }

        /// <summary>
        /// Refreshes the filtered player pool and redraws the team draft queue.
        /// </summary>
        private void updateDraftButtonState(bool show)
        {
            getFilteredPlayerPool(false, false);
            updateUIForTeamDraftQueue();
        }

        /// <summary>
        /// Sets up the screen before the draft starts: the commissioner rows, the start message and
        /// what the pick clock shows for each draft start mode.
        /// </summary>
        private async void updateDraftCountdownClock()
        {
            if (DraftRoomVM.UserIsCommish && DraftRoomVM.DraftState.ShowCommishDraftModeChangedMessage)
            {
                // A height of 0 collapses the row, so the commissioner's notice takes space only
                // while the server flags it.
                DraftModeChangedRowHeight = 120;   
            }
            else
            {
                DraftModeChangedRowHeight = 0;
            }

            if (!draftStartedByCommish && DraftRoomVM.UserIsCommish && DraftRoomVM.PrivateLeague && DraftRoomVM.DraftState.DraftCurrentState == 0)
            {
                ShowPrivateLeagueSettingsSection = true;

                // While start time is still counting down, a blue prompt is shown. Otherwise a
                // longer red message is shown, and the row grows from 132 to 152 to fit it.
                if (DraftRoomVM.DraftState.SecondsUntilDraftStarts > 0)
                {
                    PrivateLeagueSettingsRowHeight = 132;
                    StartYourDraftMessage = "Ready to start your draft now? Click the button below to set your league as full and start your draft.";
                    StartYourDraftMessageColor = Color.Blue;
                }
                else
                {
                    PrivateLeagueSettingsRowHeight = 152;
                    ShowPrivateLeagueSettingsSection = true;
                    StartYourDraftMessage = "You still have capacity for more teams in your league! If you're ready to go now click the button below to set your league as full and start drafting.";
                    StartYourDraftMessageColor = Color.Red;
                }
            }
            else
            {
                PrivateLeagueSettingsRowHeight = 0;
                ShowPrivateLeagueSettingsSection = false;
            }

            if (!DraftRoomVM.DraftOrderNotificationSent)
            {
                // The server is asked only until it reports true. After that the cached value is
                // reused and no further call is made.
                DraftRoomVM.DraftOrderNotificationSent = await GuillotineWebAPIService.GetLeagueDraftNotificationSentValue(new DraftRoomInputModel(DraftRoomVM.LeagueID));
            }

            //If the draft start mode is instantly or when full a clock displays once the draft order notification has been sent.
            //Private slow drafts always display the clock.
            if (DraftRoomVM.DraftState.DraftStartMode == 0 || DraftRoomVM.DraftState.DraftStartMode == 1)
            {
                // Start modes 0 and 1 show the commissioner start button. Private slow drafts
                // always show the countdown. Other slow drafts show "Starts When Full" until the
                // draft order notification is sent.
                ShowCommishStartDraftButton = true;

                if (DraftRoomVM.PrivateLeague && DraftRoomVM.SlowDraft)
                {
                    displayDraftCountdownClock();
                }
                else
                {
                    if (DraftRoomVM.SlowDraft && !DraftRoomVM.DraftOrderNotificationSent)
                    {
                        PickClock = "Starts When Full";
                    }
                    else
                    {
                        displayDraftCountdownClock();
                    }
                }
            }
            else if (DraftRoomVM.DraftState.DraftStartMode == 2)
            {
                // In start mode 2, the countdown appears only after the commissioner starts the
                // draft manually. Before that, only the commissioner sees the start button.
                if (DraftRoomVM.DraftState.CommishHasManuallyStartedDraft)
                {
                    displayDraftCountdownClock();
                    ShowCommishStartDraftButton = false;
                }
                else
                {
                    PickClock = "Commish will start manually.";
                    ShowCommishStartDraftButton = DraftRoomVM.UserIsCommish;
                }
            }
            else
            {
                // Any other start mode hides the start button and shows the countdown.
                ShowCommishStartDraftButton = false;
                displayDraftCountdownClock();
            }

            // Pick assignments stay hidden until the notification has gone out, although
            // updateRunningDraft forces them visible once the draft is running.
            ShowDraftOrderPickAssignments = DraftRoomVM.DraftOrderNotificationSent;
        }

        /// <summary>
        /// Breaks SecondsUntilDraftStarts into days, hours, minutes and seconds, largest unit
        /// first, and writes the same text to PickClock and PicksAwayMessage. With whole-number
        /// seconds, 90061 gives "Draft Starts: 1d 1h 1m 1s".
        /// </summary>
        private void displayDraftCountdownClock()
        {
            var displayString = "Draft Starts: ";
            var seconds = DraftRoomVM.DraftState.SecondsUntilDraftStarts;

            // A negative count, meaning the start time has passed, is shown as zero instead of as
            // negative parts.
            if (seconds < 0)
            {
                seconds = 0;
            }

            if (seconds >= 86400)
            {
                var days = seconds / 86400;
                displayString += days.ToString() + "d ";
                seconds = seconds - (days * 86400);
            }

            if (seconds >= 3600)
            {
                var hours = seconds / 3600;
                displayString += hours.ToString() + "h ";
                seconds = seconds - (hours * 3600);
            }

            if (seconds >= 60)
            {
                var minutes = seconds / 60;
                displayString += minutes.ToString() + "m ";
                seconds = seconds - (minutes * 60);
            }
            else
            {
                // Days and hours are left out when they are zero, but minutes always appear. For
                // example, 45 seconds shows as "Draft Starts: 0m 45s".
                displayString += "0m ";
            }

            displayString += seconds.ToString() + "s";
            PickClock = displayString;
            PicksAwayMessage = displayString;
        }

        private void updatePickClock()
        {
            // The remaining time is the per-pick limit minus the time used, clamped at zero. For
            // example, 90 - 20 = 70 formats as "1m 10s".
            var seconds = DraftRoomVM.DraftState.TimePerPick - DraftRoomVM.DraftState.TimeElapsed;
            if (seconds < 0)
            {
                seconds = 0;
            }

            string secstr = "";
            var remainder = seconds;

            if (remainder >= 86400)
            {
                var days = seconds / 86400;
                secstr = days.ToString() + "d ";
                remainder = remainder - days * 86400;
            }

            if (remainder >= 3600)
            {
                var hours = remainder / 3600;
                secstr += hours.ToString() + "h ";
                remainder = remainder - hours * 3600;
            }

            if (remainder >= 60) {
                var minutes = remainder / 60;
                secstr += minutes.ToString() + "m ";
                remainder = remainder - minutes * 60;
            }
            else
            {
                secstr += "0m ";
             
            }

            secstr += remainder.ToString() + "s";

            var displayString = secstr;
            var isUsersTeam = DraftRoomVM.DraftState.OnClockTeamID == DraftRoomVM.UsersTeamID;

            // The warning frame and label styles are applied only when the user's own team has 15
            // seconds or less in state 1.
            if (DraftRoomVM.DraftState.DraftCurrentState == 1 && isUsersTeam && seconds <= 15)
            {
                DraftAnnouncementContainerFrameStyle = (Style)Xamarin.Forms.Application.Current.Resources["DraftRoomAnnouncementContainerFrameWarning"];
                DraftAnnouncementFrameStyle = (Style)Xamarin.Forms.Application.Current.Resources["DraftRoomAnnouncementFrameWarning"];
                DraftAnnouncementLabelStyle = (Style)Xamarin.Forms.Application.Current.Resources["DraftRoomAnnouncementWarning"];
            }

            // States 2 and 4 add a paused suffix to the clock text. Other states show the bare
            // time.
            switch (DraftRoomVM.DraftState.DraftCurrentState)
            {
                case 2:
                    displayString = displayString + " [PAUSED]";
                    break;
                case 4:
                    displayString = displayString + " [PAUSED O/N]";
                    break;
            }

            PickClock = displayString;

            // The indicator icon and clock colour follow the same 15-second rule as above. When
            // another team is on the clock, or the draft is not in state 1, theme-based defaults
            // are used instead.
            if (DraftRoomVM.DraftState.DraftCurrentState == 1 && isUsersTeam)
            {
                if (seconds <= 15)
                {
                    TeamOnClockIndicatorImageSourceFile = "fl_icon_OnClock_Warning.png";
                    PickClockColor = Xamarin.Forms.Application.Current.RequestedTheme == OSAppTheme.Dark ? (Color)Xamarin.Forms.Application.Current.Resources["SystemRedDark"] : (Color)Xamarin.Forms.Application.Current.Resources["SystemRedDark"];
                }
                else
                {
                    TeamOnClockIndicatorImageSourceFile = "fl_icon_OnClock_Active.png";
                    PickClockColor = Xamarin.Forms.Application.Current.RequestedTheme == OSAppTheme.Dark ? (Color)Xamarin.Forms.Application.Current.Resources["SystemBlueDark"] : (Color)Xamarin.Forms.Application.Current.Resources["SystemBlueLight"];
                }

            }
            else
            {
                TeamOnClockIndicatorImageSourceFile = Xamarin.Forms.Application.Current.RequestedTheme == OSAppTheme.Dark ? "fl_icon_OnClock_Dark.png" : "fl_icon_OnClock_Light.png";
                PickClockColor = Xamarin.Forms.Application.Current.RequestedTheme == OSAppTheme.Dark ? (Color)Xamarin.Forms.Application.Current.Resources["TextColorDark"] : (Color)Xamarin.Forms.Application.Current.Resources["TextColorLight"];
            }

            // This frame style depends only on whose team is on the clock, whatever the draft
            // state.
            if (isUsersTeam)
            {
                DraftRoomPickInfoOnClockFrameStyle = (Style)Xamarin.Forms.Application.Current.Resources["DraftRoomPickInfoYourTeamOnClock"];
            }
            else
            {
                DraftRoomPickInfoOnClockFrameStyle = (Style)Xamarin.Forms.Application.Current.Resources["DraftRoomPickInfoOnClock"];
            }
        }

        /// <summary>
        /// Rebuilds both bound collections from a full board response. The ticker keeps the
        /// server's order, and each entry's CellIndex is its position. The board is a separate set
        /// of objects sorted for display, so updateDraftBoardData has to patch both.
        /// </summary>
        private void populateDraftBoardData(DraftRoomMobileVM_DraftBoard draftBoard)
        {
            var darkMode = Xamarin.Forms.Application.Current.RequestedTheme == OSAppTheme.Dark;
            this.NumberOfPicksUntilUsersTeamOnClock = draftBoard.NumberOfPicksUntilUsersTeamOnClock;

            var cellIndex = 0;
            var draftBoardPicks = draftBoard.Picks.ToList();
            var draftOrderTicker = new List<DraftRoomVMModelDraftPick>();
            foreach (var pick in draftBoardPicks)
            {
                // The cell whose overall pick matches the current pick becomes the on-clock cell.
                // If no pick matches, the index from an earlier build is kept.
                if (pick.OverallPick == DraftRoomVM.DraftState.OverallPick)
                {
                    onTheClockPickCellIndex = cellIndex;
                    cellIndexOfCurrentOverallPickWhenDraftOrderTickerLastUpdated = cellIndex;
                }

                var dbVM = new DraftRoomVMModelDraftPick(pick);
                dbVM.CellIndex = cellIndex;
                dbVM.DarkMode = darkMode;

                draftOrderTicker.Add(dbVM);
                cellIndex++;
            }

            this.DraftOrderTicker.ReplaceRange(draftOrderTicker);

            //Create the draft board.

            //Sort by round, then by pick display position.
            var draftBoardPicksData = draftBoardPicks.OrderBy(x => x.DraftRound).ThenBy(x => x.PickDisplayPosition).ToList();

            var draftBoardDisplay = new List<DraftRoomVMModelDraftPick>();

            foreach (var item in draftBoardPicksData)
            {
                var dbVM = new DraftRoomVMModelDraftPick(item);
                dbVM.DarkMode = darkMode;
                draftBoardDisplay.Add(dbVM);
            }

            this.DraftBoard.ReplaceRange(draftBoardDisplay);
            CurrentDraftOrderCellIndex = onTheClockPickCellIndex;
            DisplayCurrentPickOnTeamTicker();
            // Recording the current overall pick here sets StartPick for the next incremental
            // fetch in updateRunningDraft.
            UIDraftBoardAndTickerLastOverallPick = DraftRoomVM.DraftState.OverallPick;
            TeamStateSettings = new List<TeamStatusInformationForDraftRoom>();
        }

        /// <summary>
        /// Rebuilds the team list and the draft-order header from the server's draft order, and
        /// sizes the board to one column per team.
        /// </summary>
        private void updateDraftBoardHeaderRow(IEnumerable<DraftRoomMobileVM_DraftPosition> draftOrder)
        {
            this.leagueTeams = new List<Team>();

            var adjustedDraftOrder = new List<DraftRoomVMModelDraftPosition>();
            var darkMode = Xamarin.Forms.Application.Current.RequestedTheme == OSAppTheme.Dark;

            var draftOrderTeams = draftOrder.ToList();

            foreach (var ditem in draftOrderTeams)
            {
                this.leagueTeams.Add(new Team(ditem.TeamID, ditem.TeamName, ditem.TeamLogoSrc));
      
                if (ditem.TeamID == DraftRoomVM.UsersTeamID)
                {
                    this.UsersTeamName = ditem.TeamName;
                    // The user's team is flagged on the incoming item before it is wrapped, so the
                    // wrapper can pick up that flag.
                    ditem.UsersTeam = true;
                }

                adjustedDraftOrder.Add(new DraftRoomVMModelDraftPosition(ditem, darkMode));
            };

            this.NumberOfTeams = adjustedDraftOrder.Count();
            this.DraftBoardColumns = this.NumberOfTeams;
            // Each column is 126 units wide, so 12 teams give a board 1512 wide.
            this.DraftBoardWidth = this.NumberOfTeams * 126;

            // Both collections are cleared before refilling, so repeated calls never accumulate
            // duplicate teams.
            LeagueTeams.Clear();
            DraftOrder.Clear();

            LeagueTeams.AddRange(this.leagueTeams, NotifyCollectionChangedAction.Add);
            DraftOrder.AddRange(adjustedDraftOrder, NotifyCollectionChangedAction.Add);

            // Storing the counter marks this draft-order version as handled, which stops
            // updateRunningDraft from refetching it.
            UILastDraftOrderUpdateCounter = DraftRoomVM.DraftState.LastDraftOrderUpdateCounter;
        }

        /// <summary>
        /// Patches existing ticker and board entries from a partial response, matching them by
        /// OverallPick. Picks that have no matching entry are ignored. Each updated pick scans the
        /// ticker twice and the board once.
        /// </summary>
        private void updateDraftBoardData(DraftRoomMobileVM_DraftBoard draftBoard)
        {
            Console.WriteLine("UpdateDraftBoardData ... UI: " + UIDraftBoardAndTickerLastOverallPick + " Current Pick: " +
                DraftRoomVM.DraftState.OverallPick);

            this.NumberOfPicksUntilUsersTeamOnClock = draftBoard.NumberOfPicksUntilUsersTeamOnClock;

            //Populate the ticker and actual snapshot of the draft board with new/updated picks.
            var updatedPicks = draftBoard.Picks.ToList();
            foreach (var updatedPick in updatedPicks)
            {
                var existingTickerPick = DraftOrderTicker.FirstOrDefault(x => x.OverallPick == updatedPick.OverallPick);
                if (existingTickerPick != null)
                {
                    // The on-clock index moves only if the current overall pick appears among the
                    // updated picks. Otherwise the previous index is kept.
                    if (existingTickerPick.OverallPick == DraftRoomVM.DraftState.OverallPick)
                    {
                        onTheClockPickCellIndex = existingTickerPick.CellIndex;
                    }

                    existingTickerPick.UpdatePickDetails(updatedPick);
                }

                // Every later ticker entry receives the updated pick so it can adjust its own
                // position counters. ToList copies the ticker before FindAll searches it.
                var allExistingTickerPicks = DraftOrderTicker.ToList().FindAll(x => x.OverallPick > updatedPick.OverallPick);
                foreach (var etItem in allExistingTickerPicks)
                {
                    etItem.UpdatePickPositionCounters(updatedPick);
                }

                var existingDraftBoardPick = DraftBoard.FirstOrDefault(x => x.OverallPick == updatedPick.OverallPick);
                if (existingDraftBoardPick != null)
                {
                    existingDraftBoardPick.UpdatePickDetails(updatedPick);
                }
            }

            CurrentDraftOrderCellIndex = onTheClockPickCellIndex;
            DisplayCurrentPickOnTeamTicker();
            // Moves the incremental fetch window forward to the current pick.
            UIDraftBoardAndTickerLastOverallPick = DraftRoomVM.DraftState.OverallPick;
        }

        #endregion

        #region HELPERS

        /// <summary>
        /// Copies the drafted counts and starting slots for QB, RB, WR and TE into string
        /// properties. The position match ignores case and surrounding spaces. Other positions are
        /// ignored, and a position missing from the input keeps its previous values.
        /// </summary>
        private void updateUIForRosterPositionsDraftedByUsersTeam(IEnumerable<RosterPositionDrafted> draftedPositions)
        {
            foreach (var rpItem in draftedPositions)
            {
                switch (rpItem.Position.ToUpper().Trim())
                {
                    case "QB":
                        DraftedQB = rpItem.PlayersDrafted.ToString();
                        StartingSlotsQB = rpItem.StartingSlots.ToString();
                        break;
                    case "RB":
                        DraftedRB = rpItem.PlayersDrafted.ToString();
                        StartingSlotsRB = rpItem.StartingSlots.ToString();
                        break;
                    case "WR":
                        DraftedWR = rpItem.PlayersDrafted.ToString();
                        StartingSlotsWR = rpItem.StartingSlots.ToString();
                        break;
                    case "TE":
                        DraftedTE = rpItem.PlayersDrafted.ToString();
                        StartingSlotsTE = rpItem.StartingSlots.ToString();
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion
    }
}
