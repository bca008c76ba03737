/*
 * Holds the bindable state for the draft room page and drives it while the page is shown. On
 * appearing it loads the draft room model from GuillotineWebAPIService, then the auto-draft state,
 * roster positions, queue, player pool, draft board and chat state. It then runs two repeating
 * timers: a one-second poll of the draft state and a five-second status update. A few shared flags
 * coordinate the timers. keepRunningTimerFunctions is cleared on disappearing so the timers stop
 * themselves, timerFunctionsStopped keeps a second pair from starting, DraftStateUpdating and
 * modalDisplayed skip polls, and networkConnectionFound follows connectivity events. Swipe
 * drafting and the auto-draft settings sheet act through the same service.
 */
using Guillotine.Services;
using Guillotine.Shared.Models;
using Guillotine.ViewModelModels;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Newtonsoft.Json;
using Plugin.FirebasePushNotification;
using Syncfusion.ListView.XForms;
using Syncfusion.SfPicker.XForms;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Command = MvvmHelpers.Commands.Command;

namespace Guillotine.ViewModels
{
    public partial class DraftRoomViewModel : ViewModelBase
    {
		#region ui control properties
		/// <summary>
		/// The setter ignores SetProperty's result, so every assignment, even of an unchanged
		/// value, recolours the draft clock and calls updateDraftButtonState. The clock turns red
		/// when the button shows and white when it hides, and PropertyChanged is raised for
		/// DraftClockColor by hand.
		/// </summary>
		public bool ShowDraftButton
		{
			get { return showDraftButton; }
			set
			{
				SetProperty(ref showDraftButton, value);
				DraftClockColor = value ? Color.Red.ToHex() : Color.White.ToHex();
				OnPropertyChanged(nameof(DraftClockColor));
				updateDraftButtonState(value);
			}
		}
		public bool ShowTurnOffAutoDraftButton
		{
			get { return showTurnOffAutoDraftButton; }
			set { SetProperty(ref showTurnOffAutoDraftButton, value); }
		}
		/// <summary>
		/// Frame and label styles are swapped by assigning another Style instance; SetProperty
		/// compares with the default equality, so re-assigning the same instance raises no change.
		/// </summary>
		public Style SearchFrameStyle
		{
			get { return searchFrameStyle; }
			set { SetProperty(ref searchFrameStyle, value); }
		}
		public Style AllPositionsFrameStyle
		{
			get { return allPositionsFrameStyle; }
			set { SetProperty(ref allPositionsFrameStyle, value); }
		}
		public Style QBFrameStyle
		{
			get { return qbFrameStyle; }
			set { SetProperty(ref qbFrameStyle, value); }
		}
		public Style RBFrameStyle
		{
			get { return rbFrameStyle; }
			set { SetProperty(ref rbFrameStyle, value); }
		}
		public Style WRFrameStyle
		{
			get { return wrFrameStyle; }
			set { SetProperty(ref wrFrameStyle, value); }
		}
		public Style TEFrameStyle
		{
			get { return teFrameStyle; }
			set { SetProperty(ref teFrameStyle, value); }
		}
		public Style FLEXFrameStyle
		{
			get { return flexFrameStyle; }
			set { SetProperty(ref flexFrameStyle, value); }
		}
		public Style QBLabelStyle
		{
			get { return qbLabelStyle; }
			set { SetProperty(ref qbLabelStyle, value); }
		}
		public Style RBLabelStyle
		{
			get { return rbLabelStyle; }
			set { SetProperty(ref rbLabelStyle, value); }
		}
		public Style WRLabelStyle
		{
			get { return wrLabelStyle; }
			set { SetProperty(ref wrLabelStyle, value); }
		}
		public Style TELabelStyle
		{
			get { return teLabelStyle; }
			set { SetProperty(ref teLabelStyle, value); }
		}
		public Style FLEXLabelStyle
		{
			get { return flexLabelStyle; }
			set { SetProperty(ref flexLabelStyle, value); }
		}
		public bool ShowAvailablePlayersList
		{
			get { return showAvailablePlayersList; }
			set { SetProperty(ref showAvailablePlayersList, value); }
		}
		public bool ShowQueuedPlayersList
		{
			get { return showQueuedPlayersList; }
			set { SetProperty(ref showQueuedPlayersList, value); }
		}
		public bool ShowNoQueuedPlayerMessage
		{
			get { return showNoQueuedPlayerMessage; }
			set {	SetProperty(ref showNoQueuedPlayerMessage, value); }
		}
		public bool ShowQueuedPlayers
		{
			get { return showQueuedPlayers; }
			set { SetProperty(ref showQueuedPlayers, value); }
		}
		public bool ShowColumnFilterButtons
		{
			get { return showColumnFilterButtons; }
			set { SetProperty(ref showColumnFilterButtons, value); }
		}
		public bool ShowAutoDraftSwitch
		{
			get { return showAutoDraftSwitch; }
			set { SetProperty(ref showAutoDraftSwitch, value); }
		}
		public bool ShowTeamNameForRosterView
		{
			get { return showTeamNameForRosterView; }
			set { SetProperty(ref showTeamNameForRosterView, value); }
		}
		public string BusyMessage
		{
			get { return busyMessage; }
		    set { SetProperty(ref busyMessage, value); }
		}
		public string StartYourDraftMessage
		{
			get { return startYourDraftMessage; }
			set { SetProperty(ref startYourDraftMessage, value); }
		}
		public Color StartYourDraftMessageColor
		{
			get { return startYourDraftMessageColor; }
			set { SetProperty(ref startYourDraftMessageColor, value); }
		}
		/// <summary>
		/// Row heights are pixel values, and 0 collapses a row: SwipeToDraftPlayer sets
		/// SwipeDemoRowHeight to 0 once the demo swipe is done.
		/// </summary>
		public int DraftModeChangedRowHeight
		{
			get { return draftModeChangedRowHeight; }
			set { SetProperty(ref draftModeChangedRowHeight, value); }
		}
		public int PrivateLeagueSettingsRowHeight
		{
			get { return privateLeagueSettingsRowHeight; }
			set { SetProperty(ref privateLeagueSettingsRowHeight, value); }
		}
		public int SwipeDemoRowHeight
		{
			get { return swipeDemoRowHeight; }
			set { SetProperty(ref swipeDemoRowHeight, value); }
		}
		public int PositionAndSearchFiltersRowHeight
		{
			get { return positionAndSearchFiltersRowHeight; }
			set { SetProperty(ref positionAndSearchFiltersRowHeight, value); }
		}
		public bool ShowPrivateLeagueSettingsSection
		{
			get { return showPrivateLeagueSettingsSection; }
			set { SetProperty(ref showPrivateLeagueSettingsSection, value); }
		}
		public bool ShowLeagueTeamsInfoModalButton
		{
			get { return showLeagueTeamsInfoModalButton; }
			set { SetProperty(ref showLeagueTeamsInfoModalButton, value); }
		}
		public bool ShowCommishStartDraftButton
		{
			get { return showCommishStartDraftButton; }
			set { SetProperty(ref showCommishStartDraftButton, value); }
		}
		public int CurrentDraftOrderCellIndex
		{
			get { return currentDraftOrderCellIndex; }
			set { SetProperty(ref currentDraftOrderCellIndex, value); }
		}
		public GridLength PlayersGridColumn6Width
		{
			get { return playersGridColumn6Width; }
			set { SetProperty(ref playersGridColumn6Width, value); }
		}
		public GridLength PlayersGridColumn7Width
		{
			get { return playersGridColumn7Width; }
			set { SetProperty(ref playersGridColumn7Width, value); }
		}
		public bool PlayersGridColumn6Visible
		{
			get { return playersGridColumn6Visible; }
			set { SetProperty(ref playersGridColumn6Visible, value); }
		}
		public bool PlayersGridColumn7Visible
		{
			get { return playersGridColumn7Visible; }
			set { SetProperty(ref playersGridColumn7Visible, value); }
		}
		public String PlayersGridColumn3Header
		{
			get { return playersGridColumn3Header; }
			set { SetProperty(ref playersGridColumn3Header, value); }
		}
		public String PlayersGridColumn4Header
		{
			get { return playersGridColumn4Header; }
			set { SetProperty(ref playersGridColumn4Header, value); }
		}
		public String PlayersGridColumn5Header
		{
			get { return playersGridColumn5Header; }
			set { SetProperty(ref playersGridColumn5Header, value); }
		}
		public String PlayersGridColumn3SortParameter
		{
			get { return playersGridColumn3SortParameter; }
			set { SetProperty(ref playersGridColumn3SortParameter, value); }
		}
		public String PlayersGridColumn4SortParameter
		{
			get { return playersGridColumn4SortParameter; }
			set { SetProperty(ref playersGridColumn4SortParameter, value); }
		}
		public String PlayersGridColumn5SortParameter
		{
			get { return playersGridColumn5SortParameter; }
			set { SetProperty(ref playersGridColumn5SortParameter, value); }
		}
        public GuillotineChatStateVM ChatStateVM
        {
            get { return chatStateVM; }
            set { SetProperty(ref chatStateVM, value); }
        }
        /// <summary>
        /// Appearing sets this to 28 for the commissioner and 0 for everyone else, which collapses
        /// the column holding the league teams info button.
        /// </summary>
        public GridLength LeagueTeamsInfoModalButtonColWidth
        {
            get { return leagueTeamsInfoModalButtonColWidth; }
            set { SetProperty(ref leagueTeamsInfoModalButtonColWidth, value); }
        }
        public double AvailablePlayerListHeight
        {
            get { return availablePlayerListHeight; }
            set { SetProperty(ref availablePlayerListHeight, value); }
        }

        #endregion
        #region command declarations

        /// <summary>
        /// The commands are get-only, so they can only be assigned in a constructor or initializer;
        /// none can be replaced after construction.
        /// </summary>
        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public Command CollapseCardCommand { get; }
        public Command ExpandCardCommand { get; }
        public AsyncCommand CloseCommand { get; }
        public AsyncCommand ShowSettingsCommand { get; }
        public AsyncCommand ShowLeagueTeamsInfoModalCommand { get; }
        public Command ShowPlayersCommand { get; }
        public AsyncCommand ShowQueueCommand { get; }
		public Command ShowDraftBoardCommand { get; }
		public AsyncCommand<DraftRoomVMModelDraftPick> ShowTeamRosterCommand { get; }
		public AsyncCommand ShowMessagesCommand { get; }
        public Command FilterBySearchCommand { get; }
        public Command FilterByQBCommand { get; }
        public Command FilterByRBCommand { get; }
        public Command FilterByWRCommand { get; }
        public Command FilterByTECommand { get; }
        public Command FilterByFLEXCommand { get; }
        public AsyncCommand TurnOffAutoDraftCommand { get; }
        public AsyncCommand ChangeAutoDraftStateCommand { get; }
        public AsyncCommand DismissDraftModeChangedMessageCommand { get; }
        public AsyncCommand CommishStartDraftCommand { get; }
        public AsyncCommand ShowPrivateLeagueSettingsCommand { get; }
        public AsyncCommand<DraftRoomMobileVM_RankedPlayer> DraftPlayerCommand { get; }
        public AsyncCommand<DraftRoomMobileVM_RankedPlayer> QueuePlayerCommand { get; }
        public AsyncCommand<DraftRoomMobileVM_QueuedPlayer> DraftPlayerFromQueueCommand { get; }
        public AsyncCommand<DraftRoomMobileVM_QueuedPlayer> RemovePlayerFromQueueCommand { get; }
        public AsyncCommand<DraftRoomMobileVM_RankedPlayer> PlayerCardCommand { get; }
        public AsyncCommand<DraftRoomMobileVM_QueuedPlayer> PlayerCardFromQueueCommand { get; }
        public AsyncCommand<DraftRoomMobileVM_DraftedPlayer> PlayerCardFromRosterCommand { get; }
        public AsyncCommand<DraftRoomVMModelDraftPick> PlayerCardFromDraftBoardCommand { get; }
        public AsyncCommand<DraftRoomVMModelDraftPick> RosterCardCommand { get; }
        public Command SearchPlayersCommand { get; }
        public AsyncCommand<object> SearchPlayersTextChangedCommand { get; }
        public AsyncCommand<DraftRoomMobileVM_QueuedPlayer> MovePlayerUpQueueCommand { get; }
        public AsyncCommand<DraftRoomMobileVM_QueuedPlayer> MovePlayerDownQueueCommand { get; }
        public AsyncCommand<ItemDraggingEventArgs> QueueDraggingCommand { get; }
        public AsyncCommand<string> SortByColumnCommand { get; }
        public AsyncCommand<string> SwipeToDraftPlayerCommand { get; }
        public AsyncCommand ShowLeagueSettingsCommand { get; }
        public AsyncCommand ShowCommishCommand { get; }
        public AsyncCommand CloseSearchCommand { get; }
        #endregion 

        /// <summary>
        /// Loads the whole page in order, because each later call needs LeagueID and UsersTeamID
        /// from the draft room model fetched first. Any exception stops the remaining steps and is
        /// logged with its message only. The finally block then clears IsBusy and makes sure the
        /// timers run, so polling can fill in what the load missed.
        /// </summary>
        private async Task Appearing()
        {
            try
            {
                // This is set before any timer starts, so the first ticks see it as true and keep
                // running.
                keepRunningTimerFunctions = true;

                // A failure while dismissing notifications is swallowed so it cannot stop the page
                // from loading.
                try
                {
                    //clear any draft push notification 
                    App.DismissNotifications();
                }
                catch (Exception) { }

                //initialize teh draft room chat status panel
                ChatStateVM = new GuillotineChatStateVM();
                ChatStateVM.UnviewedLeagueMessage = false;

                //check for network connection
                networkConnectionFound = Connectivity.NetworkAccess == NetworkAccess.Internet;

                //wireup to the network access changed event hanlder
                Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

                // On later appearances the timers restart before the data reloads, so polling
                // resumes at once. On the first load they start only in the finally block, after
                // the load attempt.
                if (!firstLoad)
                {
                    //initialize timer and other objects
                    setupTimerFunctions();
                }
                firstLoad = false;

                //initial view parameters
                CardMargin = new Thickness(-8, -15, -8, -5);
                ShowCollapseCardButton = true;
                ShowExpandCardButton = false;
                ShowPositionFilterButtonsPanel = true;

                ShowBusyPanel("");
                IsBusy = true;

                //retrieve initial draft view model
                DraftRoomVM = await GuillotineWebAPIService.GetDraftRoomViewModel(new DraftRoomInputModel(LTUID));

                ShowLeagueTeamsInfoModalButton = DraftRoomVM.UserIsCommish;
                LeagueTeamsInfoModalButtonColWidth = DraftRoomVM.UserIsCommish ? 28 : 0;

                await getAutoDraftState();

                configureForLoadupDraftState();

                //get users roster positions drafted and update the view
                var rosterPositionsDrafted = await GuillotineWebAPIService.GetRosterPositionsDraftedByTeam(new DraftRoomInputModel(DraftRoomVM.LeagueID, DraftRoomVM.UsersTeamID));
                updateUIForRosterPositionsDraftedByUsersTeam(rosterPositionsDrafted);

                //get user's team draft queue for the league
                teamDraftQueue = await GuillotineWebAPIService.GetTeamDraftQueue(new DraftRoomInputModel(DraftRoomVM.LeagueID, DraftRoomVM.UsersTeamID));
                updateUIForTeamDraftQueue();

                getFilteredPlayerPool(false, false);

                //get users draft board and update the view
                if (!UpdatingDraftBoard)
                {
                    UpdatingDraftBoard = true;
                    try
                    {
                        var draftBoardHeaderData = await GuillotineWebAPIService.GetDraftOrder(new DraftRoomInputModel(DraftRoomVM.LeagueID, DraftRoomVM.UsersTeamID));
                        updateDraftBoardHeaderRow(draftBoardHeaderData);
                        var draftBoardData = await GuillotineWebAPIService.GetDraftBoard(new DraftRoomInputModel(DraftRoomVM.LeagueID, DraftRoomVM.UsersTeamID));
                        populateDraftBoardData(draftBoardData);
                    }
                    finally
                    {
                        UpdatingDraftBoard = false;
                    }
                }
                updatePickInformationForUser();

                //get the chat state for the draft room
                updatingMessages = true;

                ChatStateVM = await GuillotineWebAPIService.GetChatUpdateStatusVM(new ChatInputModel(App.sessionID, App.ltuid));
                // The unviewed-message flag is true only when the server returns a new league
                // message thread state.
                ChatStateVM.UnviewedLeagueMessage = ChatStateVM.NewLeagueMessageThreadState != null;

                setChatIconSource();

                updatingMessages = false;

                IsBusy = false;

                ShowAvailablePlayersPanel();
            }
            catch (Exception ex)
            {
                await GuillotineWebAPIService.WriteToAppErrorLog(new AppErrorReport("DraftRoom", "Appearing", string.Empty, string.Empty, ex.Message));
            }
            finally
            {
                // Clearing IsBusy here as well means an exception never leaves the page stuck in
                // its busy state.
                IsBusy = false;

                //initialize timer and other objects
                setupTimerFunctions();
            }
        }

        /// <summary>
        /// Device.StartTimer repeats a callback for as long as it returns true. Each timer
        /// therefore stops on the first tick after keepRunningTimerFunctions turns false, and sets
        /// timerFunctionsStopped so a later call can start a fresh pair. For example, if the page
        /// disappears and comes back before either tick runs, the old timers keep going and no new
        /// ones are added. If it comes back after they stopped, a new pair starts.
        /// </summary>
        private void setupTimerFunctions()
        {
            if (timerFunctionsStopped)
            {
                Device.StartTimer(TimeSpan.FromSeconds(1), () => {
                    if (keepRunningTimerFunctions)
                    {
                        // This runs every second. refreshDraftState is async void, so the timer
                        // does not wait for it, and overlapping runs are skipped by its own
                        // DraftStateUpdating guard.
                        refreshDraftState();
                    }

                    if (!keepRunningTimerFunctions)
                        timerFunctionsStopped = true;

                    return keepRunningTimerFunctions;
                });

                Device.StartTimer(TimeSpan.FromSeconds(5), () => {
                    if (keepRunningTimerFunctions)
                    {
                        // Every five seconds the status information is refreshed, with true as the
                        // argument.
                        UpdateStatusInformation(true);
                    }

                    if (!keepRunningTimerFunctions)
                        timerFunctionsStopped = true;

                    return keepRunningTimerFunctions;
                });

                // The flag is cleared straight after scheduling, so the second call made during
                // the same appearance starts no duplicate timers.
                timerFunctionsStopped = false;
            }
        }

        /// <summary>
        /// Contains no await and completes synchronously. The timers are not cancelled here; each
        /// stops on its next tick once it reads the cleared flag.
        /// </summary>
        private async Task Disappearing()
        {
            keepRunningTimerFunctions = false;
            //stop network connection listening
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        /// <summary>
        /// Only full Internet access counts as connected. Any other NetworkAccess value marks the
        /// device offline, which pauses draft state polling and blocks the settings sheet.
        /// </summary>
        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (e.NetworkAccess == NetworkAccess.Internet)
            {
                networkConnectionFound = true;
            }
            else
            {
                networkConnectionFound = false;
            }
        }

        /// <summary>
        /// The id "demo" belongs to the swipe demo row: swiping it marks the demo done and
        /// collapses that row. A real pick is sent only when loadup is over, the user's team is on
        /// the clock, and the draft is NORMAL or PAUSED_WITH_WAIVERS. In the NOT_STARTED, PAUSED
        /// and COMPLETED states a swipe does nothing. An id missing from DraftRankedPlayers is
        /// ignored silently. The service result is not inspected here.
        /// </summary>
        private async Task SwipeToDraftPlayer(string playerID)
        {
            if (playerID == "demo")
            {
                swipeDemoComplete = true;
                ShowSwipeDemoRow = false;
                SwipeDemoRowHeight = 0;
            }
            else
            {
                if (!InLoadupPhase && DraftRoomVM.DraftState.OnClockTeamID == DraftRoomVM.UsersTeamID)
                {
                    if (DraftRoomVM.DraftState.DraftCurrentState == (short)DraftRoomState.NORMAL || DraftRoomVM.DraftState.DraftCurrentState == (short)DraftRoomState.PAUSED_WITH_WAIVERS)
                    {
                        var player = DraftRoomVM.DraftRankedPlayers.Find(p => p.PlayerID == playerID);

                        if (player == null)
                            return;

                        await GuillotineWebAPIService.DraftPlayer(new DraftQueuePlayerInputModel()
                        {
                            LeagueID = DraftRoomVM.LeagueID,
                            TeamID = DraftRoomVM.UsersTeamID,
                            PlayerID = player.PlayerID
                        });
                    }
                }
            }
        }

        /// <summary>
        /// This is async void because it runs from a timer callback, so every failure is caught and
        /// logged inside. It returns at once when offline, while a previous poll is still awaiting,
        /// or while a modal is shown. Without the DraftStateUpdating guard, a request slower than
        /// one second would overlap the next tick.
        /// </summary>
        private async void refreshDraftState()
        {
            if (!networkConnectionFound)
                return;

            if (DraftStateUpdating || modalDisplayed)
                return;

            DraftStateUpdating = true;

            try
            {
                try
                {
                    //get draft state
                    var newDraftState = await GuillotineWebAPIService.GetDraftState(new DraftRoomInputModel(DraftRoomVM.LeagueID));

                    DraftRoomVM.DraftState = newDraftState;
                    
                    // Loadup ends after the first successful state fetch, and only then does
                    // SwipeToDraftPlayer allow real picks.
                    InLoadupPhase = false;

                    // NORMAL, PAUSED and PAUSED_WITH_WAIVERS differ only in title and share
                    // updateRunningDraft. Any state value not listed keeps the stored state but
                    // changes neither the title nor the UI.
                    switch (DraftRoomVM.DraftState.DraftCurrentState)
                    {
                        case (short)DraftRoomState.NOT_STARTED:
                            DraftRoomTitle = "AWAITING DRAFT";

                            updateDraftCountdownClock();

                            break;

                        case (short)DraftRoomState.NORMAL:
                            DraftRoomTitle = "Draft Room";

                            updateRunningDraft();

                            break;

                        case (short)DraftRoomState.PAUSED:
                            DraftRoomTitle = "DRAFT PAUSED";

                            updateRunningDraft();

                            break;

                        case (short)DraftRoomState.PAUSED_WITH_WAIVERS:
                            DraftRoomTitle = "DRAFT PAUSED O/N";
                            
                            updateRunningDraft();

                            break;

                        case (short)DraftRoomState.COMPLETED:
                            DraftRoomTitle = "DRAFT COMPLETE";

                            setupUIForCompletedDraft();

                            break;
                    }
                }
                catch (Exception ex)
                {
                    await GuillotineWebAPIService.WriteToAppErrorLog(new AppErrorReport("DraftRoom", "refreshDraftState", string.Empty, string.Empty, ex.Message));
                }
                
            }
            finally
            {
                // Reset in finally so that a failed fetch or logging call never blocks later
                // polls.
                DraftStateUpdating = false;
            }
        }

        /// <summary>
        /// Leaves the draft room for the SetLineupPage route through NavigationUtility.
        /// </summary>
        private async Task CloseDraftRoom()
		{
            await NavigationUtility.GoToAsync("//SetLineupPage");
        }

        /// <summary>
        /// Returns without showing the sheet when offline. The chosen button is matched
        /// case-insensitively against the three option labels. "Cancel", or a null result when the
        /// sheet is dismissed, matches no case, so nothing changes. After each mode change,
        /// updatePickInformationForUser runs so the pick display reflects the new auto-draft mode.
        /// </summary>
        private async Task ShowSettingsPopup()
        {
            if (!networkConnectionFound)
                return;

            string action = await Application.Current.MainPage.DisplayActionSheet("Draft Room Settings", "Cancel", null, "Autodraft Off", "Autodraft On", "One Pick");

            if (!string.IsNullOrEmpty(action))
            {
                switch (action.ToLower())
                {
                    case "autodraft off":
                        await updateAutoDraftState(DraftRoomAutoPickStatus.OFF);
                        updatePickInformationForUser();
                        break;

                    case "autodraft on":
                        await updateAutoDraftState(DraftRoomAutoPickStatus.ON);
                        updatePickInformationForUser();
                        break;

                    case "one pick":
                        await updateAutoDraftState(DraftRoomAutoPickStatus.ONE_PICK);
                        updatePickInformationForUser();
                        break;
                }
            }
        }
	}
}
