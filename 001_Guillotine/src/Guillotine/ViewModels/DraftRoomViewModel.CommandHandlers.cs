/*
 * Handles the draft room screen's commands. Most handlers switch the visible panel (available
 * players, queue, draft board, rosters or busy) by setting visibility flags, row heights and
 * active or inactive tab styles taken from application resources. Others open popups and modal
 * pages, and share the modalDisplayed flag so only one popup opens at a time. The rest call
 * GuillotineWebAPIService to read or change auto-draft state, draft or queue a player, load a
 * roster or send a help request, and most of these return early when networkConnectionFound is
 * false. Position filters live in filterByPositionList, and each toggle restyles the filter
 * buttons and then re-runs getFilteredPlayerPool.
 */
#nullable enable
using Guillotine.Shared.Models;
using Guillotine.ViewModelModels;
using Guillotine.Views;
using MvvmHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Xamarin.Forms;
using Guillotine.Services;
using Rg.Plugins.Popup.Services;
using FFImageLoading.Forms;
using static Plugin.FirebasePushNotification.CrossFirebasePushNotification;
using Plugin.FirebasePushNotification;

namespace Guillotine.ViewModels
{
    public partial class DraftRoomViewModel : ViewModelBase
    {
        async Task ShowLeagueTeamsInfoModal()
        {
            // When offline, the method returns before modalDisplayed is touched, so no popup opens
            // and the guard does not change.
            if (!networkConnectionFound)
            {
                return;
            }
            // modalDisplayed is the guard shared by the popup handlers in this file. A second tap
            // while a popup is open returns here instead of stacking another popup.
            if (modalDisplayed == true)
            {
                return;
            }
            try
            {
                // The flag is set before the page is built, so the guard already holds while the
                // push is being awaited.
                modalDisplayed = true;
                LeagueTeamsInfoForDraftRoomPopup modalPage = new LeagueTeamsInfoForDraftRoomPopup();
                LeagueTeamsInfoForDraftRoomPopupViewModel modalViewModel = new LeagueTeamsInfoForDraftRoomPopupViewModel();
                modalViewModel.LeagueID = DraftRoomVM.LeagueID;
                modalPage.BindingContext = modalViewModel;
                await NavigationUtility.PushAsync(modalPage, true);
                // Awaiting PopupClosedTask keeps the guard held until that task completes. Any
                // exception from building or pushing the popup is swallowed, and the finally block
                // still releases the guard.
                await modalPage.PopupClosedTask;
            }
            catch (Exception)
            {
            }
            finally
            {
                modalDisplayed = false;
            }
        }

        async Task TurnOffAutoDraft()
        {
            // updateAutoDraftState returns early when offline, but updatePickInformationForUser
            // still runs afterwards.
            await updateAutoDraftState(0);
            updatePickInformationForUser();
        }

        async Task ChangeAutoDraftState()
        {
            // Acts as a toggle. State 0 goes to 1, and both 1 and 2 go to 0, so a user in state 2
            // who taps the switch ends at 0, not 1. Any other value matches no case, so nothing is
            // sent and the pick information is not refreshed.
            switch (UsersAutoDraftState)
            {
                case 0:
                    await updateAutoDraftState(1);
                    updatePickInformationForUser();
                    break;
                case 1:
                case 2:
                    await updateAutoDraftState(0);
                    updatePickInformationForUser();
                    break;
            }
        }

        async Task DismissDraftModeChangedMessage()
        {
            if (!networkConnectionFound)
            {
                return;
            }
            // The caller is identified by App.sessionID and App.ltuid, not by the draft room's
            // LeagueID, and the call's result is not examined.
            await GuillotineWebAPIService.DismissDraftStartModeSwitchedMessage(new CommishStartDraftNowInputModel(App.sessionID, App.ltuid));
            return;
        }

        async Task ShowPrivateLeagueSettings()
        {
            // Opened through Shell's modal navigation instead of NavigationUtility, and without
            // the network check or the modalDisplayed guard used by the other popups here.
            PrivateLeagueSettingsPage privateLeagueSettingsPage = new PrivateLeagueSettingsPage();
            PrivateLeagueSettingsViewModel privateLeagueSettingsViewModel = new PrivateLeagueSettingsViewModel();
            privateLeagueSettingsViewModel.LTUID = LTUID;
            privateLeagueSettingsPage.BindingContext = privateLeagueSettingsViewModel;
            await Shell.Current.Navigation.PushModalAsync(privateLeagueSettingsPage);
        }

        async Task CommishStartDraft()
        {
            if (!networkConnectionFound)
            {
                return;
            }
            if (modalDisplayed == true)
            {
                return;
            }
            try
            {
                modalDisplayed = true;
                CommishStartDraftConfirmationPopup modalPage = new CommishStartDraftConfirmationPopup();
                CommishStartDraftConfirmationPopupViewModel modalViewModel = new CommishStartDraftConfirmationPopupViewModel();
                modalViewModel.LTUID = LTUID;
                modalPage.BindingContext = modalViewModel;
                await NavigationUtility.PushAsync(modalPage, true);
                // ToLower makes the comparisons below case-insensitive. A null result would throw
                // here and fall into the catch block.
                string result = await modalPage.PopupClosedTask;
                result = result.ToLower();
                if (result == "draftstarted")
                {
                    draftStartedByCommish = true;
                    //if draft was started, mostly refresh everything
                    ShowPrivateLeagueSettingsSection = false;
                    PrivateLeagueSettingsRowHeight = 0;
                    
                    // UpdatingDraftBoard brackets both fetches: the header row is built from the
                    // draft order first, then the board cells are filled. The catch block clears
                    // the flag if either fetch throws.
                    UpdatingDraftBoard = true;
                    updateDraftBoardHeaderRow(await GuillotineWebAPIService.GetDraftOrder(new DraftRoomInputModel(DraftRoomVM.LeagueID, DraftRoomVM.UsersTeamID)));
                    populateDraftBoardData(await GuillotineWebAPIService.GetDraftBoard(new DraftRoomInputModel(DraftRoomVM.LeagueID, DraftRoomVM.UsersTeamID)));
                    UpdatingDraftBoard = false;

                    // The notification flag is read again after the board reload, so
                    // updatePickInformationForUser works from the fresh board and the fresh flag.
                    DraftRoomVM.DraftOrderNotificationSent = await GuillotineWebAPIService.GetLeagueDraftNotificationSentValue(new DraftRoomInputModel(DraftRoomVM.LeagueID));
                    updatePickInformationForUser();
                }
                else if (result == "showcommishtools")
                {
                    // Cleared here because the finally block runs only when the method returns,
                    // which is after ShowCommishPopup has been called. The finally block then sets
                    // the flag to false again.
                    modalDisplayed = false;
                    ShowCommishPopup();
                    //if draft was not started, exit and take commish back to Commish tools
                    return;
                }
            }
            catch (Exception)
            {
                UpdatingDraftBoard = false;
            }
            finally
            {
                modalDisplayed = false;
            }
        }

        void CollapseCard()
        {
            // Only the top margin differs between collapsed and expanded. A top of 420 pushes the
            // card far down the screen, while ExpandCard uses -15 to pull it up. The side margins
            // (-8) and bottom margin (-5) stay the same in both.
            CardMargin = new Thickness(-8, 420, -8, -5);
            ShowCollapseCardButton = false;
            ShowExpandCardButton = true;
        }

        void ExpandCard()
        {
            CardMargin = new Thickness(-8, -15, -8, -5);
            ShowCollapseCardButton = true;
            ShowExpandCardButton = false;
        }

        void ShowBusyPanel(string msg = "")
        {
            // A null or empty msg falls back to the default setup text, while ShowDraftBoard
            // passes its own text. Every tab is styled inactive below because no panel is current
            // while the busy grid shows.
            BusyMessage = string.IsNullOrEmpty(msg) ? "Setting up draft room. Please wait." : msg;
            BusyGridIsVisible = true;
            DetailsGridIsVisible = false;
            PlayersMenuStyle = Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"] as Style;
            QueueMenuStyle = Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"] as Style;
            DraftBoardMenuStyle = Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"] as Style;
            RostersMenuStyle = Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"] as Style;
            PlayersMenuButtonStyle = Application.Current.Resources["DraftRoomMenuBarButtonInactive"] as Style;
            QueueMenuButtonStyle = Application.Current.Resources["DraftRoomMenuBarButtonInactive"] as Style;
            DraftBoardMenuButtonStyle = Application.Current.Resources["DraftRoomMenuBarButtonInactive"] as Style;
            RostersMenuButtonStyle = Application.Current.Resources["DraftRoomMenuBarButtonInactive"] as Style;
            PlayerViewMode = 1; //No Move

        }

        void ShowAvailablePlayersPanel()
        {
            BusyGridIsVisible = false;
            DetailsGridIsVisible = true;
            // Each panel method sets the same group of flags, so exactly one of the four content
            // areas is visible at a time.
            ShowAvailablePlayersList = true;
            ShowQueuedPlayers = false;
            DraftBoardGridIsVisible = false;
            RostersGridIsVisible = false;
            ShowPositionAndSearchFilters = true;
            ShowTeamNameForRosterView = false;
            // The filter row is 38 high only in this panel; the other panels set it to 0.
            PositionAndSearchFiltersRowHeight = 38;
            ShowSwipeDemoRow = !swipeDemoComplete; //if swipe demo has been seen, hide, otherwise show it.
            // The swipe demo row is 57 high until swipeDemoComplete is true, and 0 after that, so
            // the row disappears instead of staying blank.
            SwipeDemoRowHeight = swipeDemoComplete == true ? 0 : 57;
            ShowColumnFilterButtons = true;
            ShowAutoDraftSwitch = true;
            PlayersMenuStyle = Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"] as Style;
            QueueMenuStyle = Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"] as Style;
            DraftBoardMenuStyle = Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"] as Style;
            RostersMenuStyle = Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"] as Style;
            PlayersMenuButtonStyle = Application.Current.Resources["DraftRoomMenuBarButtonActive"] as Style;
            QueueMenuButtonStyle = Application.Current.Resources["DraftRoomMenuBarButtonInactive"] as Style;
            DraftBoardMenuButtonStyle = Application.Current.Resources["DraftRoomMenuBarButtonInactive"] as Style;
            RostersMenuButtonStyle = Application.Current.Resources["DraftRoomMenuBarButtonInactive"] as Style;
            PlayerViewMode = 1; //No Move
            // Every panel switch except the draft board expands the card, so a newly shown list is
            // not left hidden behind a collapsed card.
            ExpandCard();
        }

        async Task ShowQueue()
        {
            // The queue refresh is awaited before the flags change, so the queue appears with
            // fresh data. If the refresh throws, the method exits and the current panel stays as
            // it was.
            await updateUIForTeamDraftQueueListRefresh();
            BusyGridIsVisible = false;
            DetailsGridIsVisible = true;
            ShowAvailablePlayersList = false;
            ShowQueuedPlayers = true;
            DraftBoardGridIsVisible = false;
            RostersGridIsVisible = false;
            ShowPositionAndSearchFilters = false;
            ShowTeamNameForRosterView = false;
            PositionAndSearchFiltersRowHeight = 0;
            ShowSwipeDemoRow = !swipeDemoComplete; //if swipe demo has been seen, hide, otherwise show it.
            SwipeDemoRowHeight = swipeDemoComplete == true ? 0 : 57;
            ShowColumnFilterButtons = false;
            ShowAutoDraftSwitch = true;
            PlayersMenuStyle = Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"] as Style;
            QueueMenuStyle = Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"] as Style;
            DraftBoardMenuStyle = Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"] as Style;
            RostersMenuStyle = Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"] as Style;
            PlayersMenuButtonStyle = Application.Current.Resources["DraftRoomMenuBarButtonInactive"] as Style;
            QueueMenuButtonStyle = Application.Current.Resources["DraftRoomMenuBarButtonActive"] as Style;
            DraftBoardMenuButtonStyle = Application.Current.Resources["DraftRoomMenuBarButtonInactive"] as Style;
            RostersMenuButtonStyle = Application.Current.Resources["DraftRoomMenuBarButtonInactive"] as Style;
            PlayerViewMode = 2; //Could Change
            ExpandCard();
        }

        void ShowDraftBoard()
        {
            // The busy panel is shown with draft-board text, and IsBusy stays true until the block
            // posted below has run.
            ShowBusyPanel("Setting up draft board. Please wait.");
            IsBusy = true;
            ShowPositionAndSearchFilters = false;
            PositionAndSearchFiltersRowHeight = 0;
            ShowAutoDraftSwitch = false;
            // The rest of the switch is posted to the main thread. The board grid and tab styles
            // are set there, and DetailsGridIsVisible is switched back on just before IsBusy
            // clears.
            Device.BeginInvokeOnMainThread(async () =>
            {
                DraftBoardGridIsVisible = true;
                ShowAvailablePlayersList = false;
                ShowQueuedPlayers = false;
                RostersGridIsVisible = false;
                // The auto-draft switch hidden above is shown again here, so it stays hidden only
                // until the posted block runs.
                ShowAutoDraftSwitch = true;
                ShowTeamNameForRosterView = false;
                ShowSwipeDemoRow = false;
                SwipeDemoRowHeight = 0;
                ShowColumnFilterButtons = false;
                PlayersMenuStyle = Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"] as Style;
                QueueMenuStyle = Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"] as Style;
                DraftBoardMenuStyle = Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"] as Style;
                RostersMenuStyle = Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"] as Style;
                PlayersMenuButtonStyle = Application.Current.Resources["DraftRoomMenuBarButtonInactive"] as Style;
                QueueMenuButtonStyle = Application.Current.Resources["DraftRoomMenuBarButtonInactive"] as Style;
                DraftBoardMenuButtonStyle = Application.Current.Resources["DraftRoomMenuBarButtonActive"] as Style;
                RostersMenuButtonStyle = Application.Current.Resources["DraftRoomMenuBarButtonInactive"] as Style;
                PlayerViewMode = 5; //No Move, Yes to Collapse Card
                DetailsGridIsVisible = true;
                IsBusy = false;
            });
        }

        async Task ShowTeamRoster(DraftRoomVMModelDraftPick draftPickCell)
        {
            // Defaults to the user's own team. A tapped draft-board cell overrides this with that
            // pick's team ID and team name, and a null cell keeps the user's team name.
            RosterTeamID = DraftRoomVM.UsersTeamID;
            if (draftPickCell == null)
            {
                TeamNameForRosterView = UsersTeamName;
            }
            else
            {
                RosterTeamID = draftPickCell.TeamID;
                TeamNameForRosterView = draftPickCell.TeamName;
            }
            
            // UpdateUIForTeamRoster is async void and is not awaited. The panel switches at once,
            // Starters and Bench are cleared immediately, and the lists fill in when the fetch
            // completes.
            UpdateUIForTeamRoster();
            BusyGridIsVisible = false;
            DetailsGridIsVisible = true;
            ShowAvailablePlayersList = false;
            ShowQueuedPlayers = false;
            DraftBoardGridIsVisible = false;
            RostersGridIsVisible = true;
            ShowPositionAndSearchFilters = false;
            ShowTeamNameForRosterView = true;
            PositionAndSearchFiltersRowHeight = 0;
            ShowSwipeDemoRow = false;
            SwipeDemoRowHeight = 0;
            ShowColumnFilterButtons = false;
            ShowAutoDraftSwitch = false;
            PlayersMenuStyle = Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"] as Style;
            QueueMenuStyle = Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"] as Style;
            DraftBoardMenuStyle = Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"] as Style;
            RostersMenuStyle = Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"] as Style;
            PlayersMenuButtonStyle = Application.Current.Resources["DraftRoomMenuBarButtonInactive"] as Style;
            QueueMenuButtonStyle = Application.Current.Resources["DraftRoomMenuBarButtonInactive"] as Style;
            DraftBoardMenuButtonStyle = Application.Current.Resources["DraftRoomMenuBarButtonInactive"] as Style;
            RostersMenuButtonStyle = Application.Current.Resources["DraftRoomMenuBarButtonActive"] as Style;
            PlayerViewMode = 5; //No Move, Yes to Collapse Card
            ExpandCard();
        }

        /// <summary>
        /// Unlike the other popup handlers, this one has no network check.
        /// </summary>
        async Task ShowMessages()
        {
            if (modalDisplayed == true)
            {
                return;
            }
            try
            {
                modalDisplayed = true;
                //open the chat modal popup
                DraftRoomChatPopup modalPage = new DraftRoomChatPopup();
                DraftRoomChatPopupViewModel modalViewModel = new DraftRoomChatPopupViewModel();
                modalPage.BindingContext = modalViewModel;
                // The scroll to the latest messages is requested on the new page before it is
                // pushed.
                modalPage.ScrollToBottomOfChatMessages(this, new EventArgs());
                // Only the push is awaited, not a close task, so the finally block releases
                // modalDisplayed as soon as the popup has been shown.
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

        async void UpdateUIForTeamRoster()
        {
            if (!networkConnectionFound)
            {
                return;
            }
            // Both lists are cleared before the fetch, so a failed fetch leaves them empty instead
            // of still showing the previous team's roster.
            Starters.Clear();
            Bench.Clear();
            try
            {
                var rosterSlots = await GuillotineWebAPIService.GetTeamRosterForFLDraftRoomVM(new TeamRosterInputModel(DraftRoomVM.LeagueID, RosterTeamID));
                // Each slot goes into exactly one of the two lists, based on StartingSlot.
                // ReplaceRange then swaps in each list's contents.
                List<TeamRosterForPopupVM_RosterSlot> starters = rosterSlots.ToList().FindAll(x => x.StartingSlot == true);
                List<TeamRosterForPopupVM_RosterSlot> bench = rosterSlots.ToList().FindAll(x => x.StartingSlot == false);
                Starters.ReplaceRange(starters);
                Bench.ReplaceRange(bench);
            }
            catch (Exception)
            {
            }
        }

        void FilterBySearch()
        {
            // Toggles the search panel. Closing it brings back the position buttons and filters
            // again using the current search text. Opening it clears the text and does not filter.
            if (ShowSearchPanel)
            {
                ShowSearchPanel = false;
                ShowPositionFilterButtonsPanel = true;
                getFilteredPlayerPool(false, false);
            }
            else
            {
                PlayerSearchText = string.Empty;
                ShowSearchPanel = true;
                ShowPositionFilterButtonsPanel = false;
            }
        }

        void FilterByQB()
        {
            // Each position handler toggles one code in filterByPositionList, then restyles the
            // buttons and filters again. For example, starting from an empty list, tapping QB
            // gives ["QB"], so only QB stays coloured; tapping QB again empties the list and
            // restores all five colours.
            if (filterByPositionList.Contains("QB"))
            {
                filterByPositionList.Remove("QB");
            }
            else
            {
                filterByPositionList.Add("QB");
            }
            SetPositionFilterClasses();
            getFilteredPlayerPool(false, false);
        }

        void FilterByRB()
        {
            if (filterByPositionList.Contains("RB"))
            {
                filterByPositionList.Remove("RB");
            }
            else
            {
                filterByPositionList.Add("RB");
            }
            SetPositionFilterClasses();
            getFilteredPlayerPool(false, false);
        }

        void FilterByWR()
        {
            if (filterByPositionList.Contains("WR"))
            {
                filterByPositionList.Remove("WR");
            }
            else
            {
                filterByPositionList.Add("WR");
            }
            SetPositionFilterClasses();
            getFilteredPlayerPool(false, false);
        }

        void FilterByTE()
        {
            if (filterByPositionList.Contains("TE"))
            {
                filterByPositionList.Remove("TE");
            }
            else
            {
                filterByPositionList.Add("TE");
            }
            SetPositionFilterClasses();
            getFilteredPlayerPool(false, false);
        }

        void FilterByFLEX()
        {
            if (filterByPositionList.Contains("FLEX"))
            {
                filterByPositionList.Remove("FLEX");
            }
            else
            {
                filterByPositionList.Add("FLEX");
            }
            SetPositionFilterClasses();
            getFilteredPlayerPool(false, false);
        }

        void SetPositionFilterClasses()
        {
            // An empty list means no position filter, so all five buttons keep their own colours.
            // Otherwise only listed positions stay coloured and the rest get the inactive styles.
            // For example, ["RB","TE"] greys out QB, WR and FLEX.
            if (filterByPositionList.Count == 0)
            {
                QBFrameStyle = Application.Current.Resources["DraftRoomPosFilterQB"] as Style;
                RBFrameStyle = Application.Current.Resources["DraftRoomPosFilterRB"] as Style;
                WRFrameStyle = Application.Current.Resources["DraftRoomPosFilterWR"] as Style;
                TEFrameStyle = Application.Current.Resources["DraftRoomPosFilterTE"] as Style;
                FLEXFrameStyle = Application.Current.Resources["DraftRoomPosFilterFlex"] as Style;
                QBLabelStyle = Application.Current.Resources["DraftRoomPosFilterPos"] as Style;
                RBLabelStyle = Application.Current.Resources["DraftRoomPosFilterPos"] as Style;
                WRLabelStyle = Application.Current.Resources["DraftRoomPosFilterPos"] as Style;
                TELabelStyle = Application.Current.Resources["DraftRoomPosFilterPos"] as Style;
                FLEXLabelStyle = Application.Current.Resources["DraftRoomPosFilterPos"] as Style;
            }
            else
            {
                if (filterByPositionList.Contains("QB"))
                {
                    QBFrameStyle = Application.Current.Resources["DraftRoomPosFilterQB"] as Style;
                    QBLabelStyle = Application.Current.Resources["DraftRoomPosFilterPos"] as Style;
                }
                else
                {
                    QBFrameStyle = Application.Current.Resources["DraftRoomPosFilterInactive"] as Style;
                    QBLabelStyle = Application.Current.Resources["DraftRoomPosFilterPosInactive"] as Style;
                }

                if (filterByPositionList.Contains("RB"))
                {
                    RBFrameStyle = Application.Current.Resources["DraftRoomPosFilterRB"] as Style;
                    RBLabelStyle = Application.Current.Resources["DraftRoomPosFilterPos"] as Style;
                }
                else
                {
                    RBFrameStyle = Application.Current.Resources["DraftRoomPosFilterInactive"] as Style;
                    RBLabelStyle = Application.Current.Resources["DraftRoomPosFilterPosInactive"] as Style;
                }

                if (filterByPositionList.Contains("WR"))
                {
                    WRFrameStyle = Application.Current.Resources["DraftRoomPosFilterWR"] as Style;
                    WRLabelStyle = Application.Current.Resources["DraftRoomPosFilterPos"] as Style;
                }
                else
                {
                    WRFrameStyle = Application.Current.Resources["DraftRoomPosFilterInactive"] as Style;
                    WRLabelStyle = Application.Current.Resources["DraftRoomPosFilterPosInactive"] as Style;
                }

                if (filterByPositionList.Contains("TE"))
                {
                    TEFrameStyle = Application.Current.Resources["DraftRoomPosFilterTE"] as Style;
                    TELabelStyle = Application.Current.Resources["DraftRoomPosFilterPos"] as Style;
                }
                else
                {
                    TEFrameStyle = Application.Current.Resources["DraftRoomPosFilterInactive"] as Style;
                    TELabelStyle = Application.Current.Resources["DraftRoomPosFilterPosInactive"] as Style;
                }

                if (filterByPositionList.Contains("FLEX"))
                {
                    FLEXFrameStyle = Application.Current.Resources["DraftRoomPosFilterFlex"] as Style;
                    FLEXLabelStyle = Application.Current.Resources["DraftRoomPosFilterPos"] as Style;
                }
                else
                {
                    FLEXFrameStyle = Application.Current.Resources["DraftRoomPosFilterInactive"] as Style;
                    FLEXLabelStyle = Application.Current.Resources["DraftRoomPosFilterPosInactive"] as Style;
                }
            }
        }


        void SearchPlayers()
        {
            getFilteredPlayerPool(false, false);
        }

        async Task SearchPlayersTextChanged(object obj)
        {
            // obj must be a string or null, or the cast throws. Clearing the text calls
            // FilterBySearch, which closes the panel and filters again if the panel was open, and
            // then the keyboard is hidden.
            if (string.IsNullOrEmpty((string)obj))
            {
                FilterBySearch();
                DependencyService.Get<IKeyboardHelper>().HideKeyboard();
            }
        }

        async Task CloseSearchPlayersPanel()
        {
            // The text is cleared in both the search bar and the bound property before the toggle.
            // FilterBySearch still toggles, so if the panel is already closed this opens it
            // instead.
            ClearSearchBarText();
            PlayerSearchText = string.Empty;
            FilterBySearch();
            DependencyService.Get<IKeyboardHelper>().HideKeyboard();
        }

        async Task updateAutoDraftState(int newState)
        {
            if(!networkConnectionFound)
            {
                return;
            }
            // After the server write, the confirmation toast is shown without checking the
            // response. The state is then read back, so UsersAutoDraftState shows what the server
            // holds rather than newState.
            await GuillotineWebAPIService.SetTeamAutoDraftState(new AutoDraftStateInputModel(DraftRoomVM.LeagueID, DraftRoomVM.UsersTeamID, newState));
            DependencyService.Get<IMessage>().ShortAlert("Your auto draft state has been updated.");
            await getAutoDraftState();
        }

        async Task getAutoDraftState()
        {
            if (!networkConnectionFound)
            {
                return;
            }
            var results = await GuillotineWebAPIService.GetTeamAutoDraftState(new AutoDraftStateInputModel(DraftRoomVM.LeagueID, DraftRoomVM.UsersTeamID));
            // Only a ResultCode of 1 updates the state. Any other code keeps the previous
            // UsersAutoDraftState. Data is converted with Convert.ToInt32.
            if (results.ResultCode == 1) 
            {
                UsersAutoDraftState = Convert.ToInt32(results.Data);
            }
        }

        async Task insertDraftRoomHelpRequest()
        {
            if (!networkConnectionFound)
            {
                return;
            }
            var results = await GuillotineWebAPIService.InsertDraftRoomHelpRequest(new DraftRoomHelpRequestInputModel(DraftRoomVM.LeagueID, DraftRoomVM.UsersTeamID, UsersTeamName));
            // The confirmation appears only on ResultCode 1; any other result shows nothing.
            if (results.ResultCode == 1)
            {
                DependencyService.Get<IMessage>().LongAlert("The Commish has been sent a help request and will be in contact.");
            }
        }


        public async Task DraftPlayer(DraftRoomMobileVM_RankedPlayer player)
        {
            if (!networkConnectionFound)
            {
                return;
            }
            if (player == null)
            {
                return;
            }
            // The player is looked up in DraftRoomVM.DraftRankedPlayers by PlayerID to get the
            // name and position for the prompt. A player not in that list is ignored without any
            // message.
            DraftRoomMobileVM_RankedPlayer rankedPlayer = DraftRoomVM.DraftRankedPlayers.Find(p => p.PlayerID == player.PlayerID);
            if (rankedPlayer == null)
            {
                return;
            }
            string alertMsg = "Are you sure you want to draft " + rankedPlayer.FullName + " (" + rankedPlayer.Position + ")?\n\nThis action cannot be undone.";
            // Nothing is sent unless the user picks Yes. This method has no try/catch, so
            // exceptions from the alert or the web call reach the caller.
            bool answer = await Application.Current.MainPage.DisplayAlert("Draft Player", alertMsg, "Yes", "Cancel");
            if (answer == true)
            {
                var response = await GuillotineWebAPIService.DraftPlayer(new DraftQueuePlayerInputModel() { LeagueID = DraftRoomVM.LeagueID, TeamID = DraftRoomVM.UsersTeamID, PlayerID = player.PlayerID });
                // The server's message is shown only when Status is false. On success, nothing
                // here updates the board.
                if (!response.Status)
                    await Application.Current.MainPage.DisplayAlert("Draft Player", response.Message, "OK");
            }
        }

        async Task QueuePlayer(DraftRoomMobileVM_RankedPlayer? player)
        {
            if (!networkConnectionFound)
            {
                return;
            }
            if (player == null)
            {
                return;
            }
            try
            {
                // The cached row, not the passed-in object, is the one whose queue state and
                // button look are changed.
                DraftRoomMobileVM_RankedPlayer rankedPlayer = DraftRoomVM.DraftRankedPlayers.Find(p => p.PlayerID == player.PlayerID);
                if (rankedPlayer == null)
                {
                    return;
                }
                DraftQueuePlayerInputModel model = new DraftQueuePlayerInputModel();
                model.LeagueID = DraftRoomVM.LeagueID;
                model.TeamID = DraftRoomVM.UsersTeamID;
                model.PlayerID = player.PlayerID;
                //Remove Player
                if (rankedPlayer.Queued == true)
                {
                    rankedPlayer.Queued = false;
                    rankedPlayer.QueueButtonLabel = "Queue";
                    rankedPlayer.QueueButtonStyle = Application.Current.Resources["BlueOutlineButton"] as Style;
                    // The dark theme uses the _Dark icon files; any other theme uses the _Light
                    // ones.
                    rankedPlayer.QueueButtonImageFile = Application.Current.RequestedTheme  == Xamarin.Forms.OSAppTheme.Dark ? "fl_icon_Queue_Dark.png" : "fl_icon_Queue_Light.png";
                    await GuillotineWebAPIService.RemovePlayerFromDraftQueue(model);
                }
                //Add Player
                else
                {
                    rankedPlayer.Queued = true;
                    rankedPlayer.QueueButtonLabel = "Queue";
                    rankedPlayer.QueueButtonStyle = Application.Current.Resources["GreenOutlineButtonThick"] as Style;
                    rankedPlayer.QueueButtonImageFile = Application.Current.RequestedTheme == Xamarin.Forms.OSAppTheme.Dark ? "fl_icon_Queue_Active_Dark.png" : "fl_icon_Queue_Active_Light.png";
                    await GuillotineWebAPIService.AddPlayerToDraftQueue(model);
                }
                // After either change, the whole queue is fetched again and passed to
                // updateUIForTeamDraftQueue. Any exception is swallowed, and the row keeps the
                // local toggle set above.
                teamDraftQueue = await GuillotineWebAPIService.GetTeamDraftQueue(new DraftRoomInputModel(DraftRoomVM.LeagueID, DraftRoomVM.UsersTeamID));
                updateUIForTeamDraftQueue();
            }
            catch (Exception)
            {
            }
        }
    }
}
