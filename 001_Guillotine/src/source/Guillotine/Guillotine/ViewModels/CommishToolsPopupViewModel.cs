/*
 * Backs the commissioner tools popup for a draft. When the page appears it loads the commissioner
 * settings, the draft state and the first-round order from GuillotineWebAPIService. The
 * commissioner can then reorder teams, save the order or the start time, toggle automatic order
 * randomization, pause or resume, and rewind a pick. Most actions are gated by DraftCurrentState;
 * the code's own messages show that 0 is before the draft starts, 1 is running and 2 is paused.
 * SetUIButtons maps that state onto the bound flags, and Appearing must finish first because the
 * other handlers read DraftState, CommishToolsVM and Teams.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Guillotine.Shared.Models;
using Guillotine.Services;
using FFImageLoading.Forms;
using System.Windows.Input;
using MvvmHelpers.Commands;
using System.Windows;
using FFImageLoading;
using Syncfusion.ListView.XForms;

namespace Guillotine.ViewModels
{
    public class CommishToolsPopupViewModel : ViewModelBase
    {
        /// <summary>
        /// Last draft state fetched from the server. It is null until Appearing loads it, and each
        /// action that re-fetches it replaces the whole object rather than updating it.
        /// </summary>
        public DraftRoomMobileVM_DraftState DraftState;
        /// <summary>
        /// Backing value for DraftDate; it stays at DateTime.MinValue until Appearing copies the
        /// stored start date in.
        /// </summary>
        private DateTime _dateFrom = DateTime.MinValue;
        public DateTime DraftDate
        {
            get => _dateFrom;
            set
            {
                SetProperty(ref _dateFrom, value);
            }
        }

        /// <summary>
        /// Time of day for the draft start. Appearing parses it from the server string, and
        /// SaveTime turns it back into an HH:mm string.
        /// </summary>
        private TimeSpan _draftHour = TimeSpan.MinValue;
        public TimeSpan DraftHour
        {
            get => _draftHour;
            set
            {
                SetProperty(ref _draftHour, value);
            }
        }
        /// <summary>
        /// The list position is what counts: RoundPick is rewritten from the index after each load
        /// or drop, and SaveOrder sends team IDs in this order.
        /// </summary>
        private ObservableCollection<Team> _teams;
        public ObservableCollection<Team> Teams
        {
            get { return _teams; }
            set
            {
                _teams = value;
                OnPropertyChanged("Teams");
            }
        }

        private bool randomizeDraftOrder = false;
        public bool RandomizeDraftOrder
        {
            get => randomizeDraftOrder;
            set
            {
                SetProperty(ref randomizeDraftOrder, value);
            }
        }

        /// <summary>
        /// The initial style is read from the application resources when the view model is
        /// constructed, so the RadioFrameInactive key must exist by then; UpdateDraftOrderSettingUI
        /// replaces it later.
        /// </summary>
        private Style randomizeDraftOrderOptionFrameStyle = (Style)Xamarin.Forms.Application.Current.Resources["RadioFrameInactive"];
        public Style RandomizeDraftOrderOptionFrameStyle
        {
            get => randomizeDraftOrderOptionFrameStyle;
            set
            {
                SetProperty(ref randomizeDraftOrderOptionFrameStyle, value);
            }
        }

        /// <summary>
        /// UpdateDraftOrderSettingUI always sets this and RandomizeDraftOrderOptionActive to
        /// opposite values, so the view can bind each state separately.
        /// </summary>
        private bool randomizeDraftOrderOptionInactive = true;
        public bool RandomizeDraftOrderOptionInactive
        {
            get => randomizeDraftOrderOptionInactive;
            set
            {
                SetProperty(ref randomizeDraftOrderOptionInactive, value);
            }
        }

        private bool randomizeDraftOrderOptionActive = false;
        public bool RandomizeDraftOrderOptionActive
        {
            get => randomizeDraftOrderOptionActive;
            set
            {
                SetProperty(ref randomizeDraftOrderOptionActive, value);
            }
        }

        /// <summary>
        /// SetUIButtons sets this to true only while DraftCurrentState is 0; SaveTime and SaveOrder
        /// also use it as their entry guard.
        /// </summary>
        private bool _rowsDraggable = true;
        public bool RowsDraggable
        {
            get => _rowsDraggable;
            set
            {
                SetProperty(ref _rowsDraggable, value);
            }
        }

        private bool _pauseDraftButtonEnabled = true;
        public bool PauseDraftButtonEnabled
        {
            get => _pauseDraftButtonEnabled;
            set
            {
                SetProperty(ref _pauseDraftButtonEnabled, value);
            }
        }

        private string _pauseDraftButtonText = "PAUSE DRAFT";
        public string PauseDraftButtonText
        {
            get => _pauseDraftButtonText;
            set
            {
                SetProperty(ref _pauseDraftButtonText, value);
            }
        }

        private bool _rewindButtonEnabled = true;
        public bool RewindButtonEnabled
        {
            get => _rewindButtonEnabled;
            set
            {
                SetProperty(ref _rewindButtonEnabled, value);
            }
        }

        /// <summary>
        /// Set by UpdateDraftOrderSettingUI: false while automatic randomization is on, true
        /// otherwise.
        /// </summary>
        private bool _allowSaveDraftOrder = false;
        public bool AllowSaveDraftOrder
        {
            get => _allowSaveDraftOrder;
            set
            {
                SetProperty(ref _allowSaveDraftOrder, value);
            }
        }

        public AsyncCommand PauseDraftCommand { get; }
        public AsyncCommand RewindCommand { get; }
        public AsyncCommand SaveOrderCommand { get; }
        public AsyncCommand SaveTimeCommand { get; }
        public AsyncCommand RandomizeDraftOrderSettingChangedCommand { get; }

        private DraftRoomCommishToolsVM commishToolsVM;
        public DraftRoomCommishToolsVM CommishToolsVM
        {
            get => commishToolsVM;
            set
            {
                SetProperty(ref commishToolsVM, value);
            }
        }

        private CommishStartDraftNowVM commishStartDraftNowVMInstance;
        public CommishStartDraftNowVM CommishStartDraftNowVMInstance
        {
            get => commishStartDraftNowVMInstance;
            set
            {
                SetProperty(ref commishStartDraftNowVMInstance, value);
            }
        }

        private bool showAllowStartContent = false;
        public bool ShowAllowStartContent
        {
            get => showAllowStartContent;
            set
            {
                SetProperty(ref showAllowStartContent, value);
            }
        }

        private bool showDoNotAllowStartContent = false;
        public bool ShowDoNotAllowStartContent
        {
            get => showDoNotAllowStartContent;
            set
            {
                SetProperty(ref showDoNotAllowStartContent, value);
            }
        }
        private string draftStartedSuccessfully = "false";
        public string DraftStartedSuccessfully
        {
            get => draftStartedSuccessfully;
            set
            {
                SetProperty(ref draftStartedSuccessfully, value);
            }
        }

        /// <summary>
        /// Records the last successful server action in this popup: 1 after a rewind, 2 after a
        /// saved draft order, and 0 if neither has succeeded.
        /// </summary>
        private int resultCode = 0;
        public int ResultCode
        {
            get => resultCode;
            set
            {
                SetProperty(ref resultCode, value);
            }
        }

        /// <summary>
        /// Busy flag shared by PauseDraft, Rewind, SaveOrder and SaveTime. Each returns at once if
        /// it is set and clears it on every exit path, so a second tap during a request is ignored.
        /// </summary>
        bool processing = false;
        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand CloseCommand { get; }

        /// <summary>
        /// Each read of this property builds a new command that wraps OnItemReordered.
        /// </summary>
        public ICommand ItemReorderedCommand { get { return new MvvmHelpers.Commands.Command<ItemDraggingEventArgs>(OnItemReordered); } }

        /// <summary>
        /// Runs for each drag event from the list view. Dragging is cancelled unless the draft is
        /// in state 0 and automatic randomization is off.
        /// </summary>
        void OnItemReordered(ItemDraggingEventArgs e)
        {
            if (DraftState.DraftCurrentState != 0)
            {
                e.Cancel = true;
                return;
            }
            if (CommishToolsVM.DraftAutoRandomizeOrderBefore == true)
            {
                e.Cancel = true;
                return;
            }
            // Only a completed drop that moved a row renumbers the picks. For example, dropping
            // the team at index 4 onto index 1 shifts the teams in between down one place, and
            // they all get new RoundPick values.
            if (e.Action == DragAction.Drop)
            {
                int oldIndex = e.OldIndex;
                int newIndex = e.NewIndex;
                if (oldIndex != newIndex)
                {
                    // The renumbering is queued on the main thread instead of running inline. It
                    // therefore runs after this handler returns and reads Teams in the order the
                    // list has at that point.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        UpdateRoundPickValues();
                    });
                }
            }
        }

        /// <summary>
        /// Numbers picks from the list position, starting at 1. With 10 teams, index 0 gets pick 1
        /// and index 9 gets pick 10, and each team recalculates its colors from the total count.
        /// </summary>
        void UpdateRoundPickValues()
        {
            for (int i = 0; i < Teams.Count; i++)
            {
                Teams[i].RoundPick = i + 1;
                Teams[i].CalculateColors(Teams.Count);
            }
        }

        public CommishToolsPopupViewModel()
        {
            Title = "Commish Start Draft Confirmation";

            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Disappearing);
            PauseDraftCommand = new AsyncCommand(PauseDraft);
            RewindCommand = new AsyncCommand(Rewind);
            CloseCommand = new AsyncCommand(Close);
            SaveOrderCommand = new AsyncCommand(SaveOrder);
            SaveTimeCommand = new AsyncCommand(SaveTime);
            RandomizeDraftOrderSettingChangedCommand = new AsyncCommand(RandomizeDraftOrderSettingChanged);
        }

        /// <summary>
        /// Maps DraftCurrentState onto the button flags. States 1 and 2 enable pause, with the text
        /// RESUME DRAFT for state 2; rewind is enabled only in state 2 and dragging only in state
        /// 0. In any other state the pause text is left unchanged.
        /// </summary>
        void SetUIButtons()
        {
            if (DraftState.DraftCurrentState == 1 || DraftState.DraftCurrentState == 2)
            {
                PauseDraftButtonEnabled = true;
                if (DraftState.DraftCurrentState == 2)
                {
                    PauseDraftButtonText = "RESUME DRAFT";
                }
                else
                {
                    PauseDraftButtonText = "PAUSE DRAFT";
                }
            }
            else
            {
                PauseDraftButtonEnabled = false;
            }
            if (DraftState.DraftCurrentState == 2)
            {
                RewindButtonEnabled = true;
            }
            else
            {
                RewindButtonEnabled = false;
            }
            if (DraftState.DraftCurrentState == 0)
            {
                RowsDraggable = true;
            }
            else
            {
                RowsDraggable = false;
            }
        }

        /// <summary>
        /// The load order matters. CommishToolsVM is fetched first because
        /// UpdateDraftOrderSettingUI and the date and time fields read it, and SetUIButtons runs
        /// last because it needs DraftState. Any failure jumps to the alert and skips the remaining
        /// steps.
        /// </summary>
        async Task Appearing()
        {
            try
            {
            CommishToolsVM = await GuillotineWebAPIService.GetDraftRoomCommishToolsVM(new DraftRoomInputModel(App.sessionID, App.ltuid));

            UpdateDraftOrderSettingUI();

            DraftState = await GuillotineWebAPIService.GetDraftState(new DraftRoomInputModel(App.leagueID));

            DraftDate = CommishToolsVM.DraftStartDate;
            // TimeSpan.Parse turns a stored string such as 19:30 into 19 hours 30 minutes; a
            // string it cannot parse throws, and the catch below reports it.
            DraftHour = TimeSpan.Parse(CommishToolsVM.DraftStartTime);

            IEnumerable<Team> retdata = await GuillotineWebAPIService.GetFirstRoundDraftOrder(new DraftOrderInputModel()
            {
                SessionID = App.sessionID,
                LeagueID = App.leagueID
            });
            Teams = new ObservableCollection<Team>(retdata);

            // Renumbering right after the load makes RoundPick match the order the server
            // returned.
            UpdateRoundPickValues();

            SetUIButtons();
            }
            catch (Exception ex)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Operation failed", ex.Message, "OK");
            }
        }

        async Task Disappearing()
        {
        }

        async Task Close()
        {
            await NavigationUtility.PopAsync();
        }

        /// <summary>
        /// Saves the start date and time only before the draft starts. The RowsDraggable check uses
        /// the state from the last SetUIButtons call, and the state is then re-fetched, so a draft
        /// that has started since the popup opened is still refused.
        /// </summary>
        async Task SaveTime()
        {
            if (RowsDraggable == false || processing == true)
            {
                return;
            }
            processing = true;
            try
            {
                DraftState = await GuillotineWebAPIService.GetDraftState(new DraftRoomInputModel(App.leagueID));
                var currentState = DraftState.DraftCurrentState;
                if (currentState != 0)
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Draft in progress", "You cannot change the draft start time after that draft has started.", "OK");
                    // Cleared here as well, because this early return skips the reset at the end
                    // of the method.
                    processing = false;
                    return;
                }
                // Adding the picker's TimeSpan to today's midnight and formatting with HH:mm gives
                // a 24-hour string; for example, 7:05 PM becomes 19:05.
                DateTime date = DateTime.Today.Add(DraftHour);
                string hour = date.ToString("HH:mm");
                ResponseModel ret = await GuillotineWebAPIService.SetDraftTime(new DraftStartTimeInputModel()
                {
                    SessionID = App.sessionID,
                    LeagueID = App.leagueID,
                    DraftStartDate = DraftDate,
                    DraftStartTime = hour
                });
                if (ret.Status == true)
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Updated", "Draft Time Updated", "OK");
                }
                else
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Operation failed", ret.Message, "OK");
                }
            }
            catch (Exception ex)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Operation failed", ex.Message, "OK");
            }
            processing = false;
        }

        /// <summary>
        /// Sends the current list order as pipe-separated team IDs, so teams with IDs 12, 7 and 30
        /// in that order become 12|7|30. Nothing is sent when dragging is off or the list is empty.
        /// </summary>
        async Task SaveOrder()
        {
            if (RowsDraggable == false || Teams.Count == 0 || processing == true)
            {
                return;
            }
            processing = true;
            try
            {
                var teamsInOrderstring = String.Join("|", Teams.Select(team => team.TeamID.ToString()));
                ResponseModel ret = await GuillotineWebAPIService.SetFirstRoundDraftOrder(new DraftOrderInputModel()
                {
                    SessionID = App.sessionID,
                    LeagueID = App.leagueID,
                    DraftOrderInfo = teamsInOrderstring
                });
                if (ret.Status == true)
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Updated", "Draft Order Updated", "OK");
                    ResultCode = 2;
                }
                else
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Operation failed", ret.Message, "OK");
                }
            }
            catch (Exception ex)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Operation failed", ex.Message, "OK");
            }
            processing = false;
        }

        /// <summary>
        /// Asks the server to undo the last pick, then re-fetches the draft state to report which
        /// pick was rewound and which team is now on the clock. For example, round 3, pick 4 is
        /// shown as Pick 3.4. If the server succeeds but the state is not 2, a failure alert is
        /// shown, although ResultCode has already been set to 1.
        /// </summary>
        async Task Rewind()
        {
            if (RewindButtonEnabled == false || processing == true)
            {
                return;
            }
            processing = true;
            try
            {
                ResponseModel ret = await GuillotineWebAPIService.RewindDraftPick(new CommishDraftInputModel(App.sessionID, App.ltuid));
                if (ret.Status)
                {
                    ResultCode = 1;
                    DraftState = await GuillotineWebAPIService.GetDraftState(new DraftRoomInputModel(App.leagueID));
                    if (DraftState.DraftCurrentState == 2)
                    {
                        string message = "Pick " + DraftState.DraftRound.ToString() + "." + DraftState.DraftRoundPick.ToString() + " has been rewound. " + DraftState.OnClockTeamName + " is now on the clock. Click the ‘Unpause Draft’ button to continue the draft.";
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Pick Rewound", message, "OK");
                    }
                    else
                    {
                        string message = "The state is not paused";
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Operation failed", message, "OK");
                    }
                }
                else
                {
                    var message = ret.Message;
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Operation failed", message, "OK");
                }
            }
            catch (Exception ex)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Operation failed", ex.Message, "OK");
            }
            processing = false;
        }

        /// <summary>
        /// Chooses between pausing and resuming from the cached DraftState: state 1 pauses and any
        /// other state resumes. The entry guard limits the call to states 1 and 2 as of the last
        /// SetUIButtons call.
        /// </summary>
        async Task PauseDraft()
        {
            if (PauseDraftButtonEnabled == false || processing == true)
            {
                return;
            }
            processing = true;
            try
            {
                
                if (DraftState.DraftCurrentState == 1)
                {
                    // Each branch catches its own errors, so SetUIButtons below still runs and the
                    // buttons reflect the last fetched state. The outer catch only sees failures
                    // outside these branches.
                    try
                    {
                        ResponseModel ret = await GuillotineWebAPIService.PauseDraft(new CommishDraftInputModel(App.sessionID, App.ltuid));
                        if (ret.Status)
                        {
                            DraftState = await GuillotineWebAPIService.GetDraftState(new DraftRoomInputModel(App.leagueID));
                        }
                        else
                        {
                            var message = ret.Message;
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Operation failed", message, "OK");
                        }
                    }
                    catch (Exception ex)
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Operation failed", ex.Message, "OK");
                    }
                }
                else
                {
                    try
                    {
                        ResponseModel ret = await GuillotineWebAPIService.ResumeDraft(new CommishDraftInputModel(App.sessionID, App.ltuid));
                        if (ret.Status)
                        {
                            DraftState = await GuillotineWebAPIService.GetDraftState(new DraftRoomInputModel(App.leagueID));
                        }
                        else
                        {
                            var message = ret.Message;
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Operation failed", message, "OK");
                        }
                    }
                    catch (Exception ex)
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Operation failed", ex.Message, "OK");
                    }
                }

                SetUIButtons();
            }
            catch (Exception ex)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Operation failed", ex.Message, "OK");
            }

            processing = false;
        }

        /// <summary>
        /// Toggles automatic randomization only while the draft is in state 0, and re-fetches the
        /// state before checking. The local flag is flipped before the update call, and the UI is
        /// refreshed from that local value without reading the server's response.
        /// </summary>
        async Task RandomizeDraftOrderSettingChanged()
        {
            DraftState = await GuillotineWebAPIService.GetDraftState(new DraftRoomInputModel(App.leagueID));
            if (DraftState.DraftCurrentState != 0)
            {
                return;
            }
            CommishToolsVM.DraftAutoRandomizeOrderBefore = !CommishToolsVM.DraftAutoRandomizeOrderBefore;
            await GuillotineWebAPIService.UpdateDraftOrderSettingsForGuillotinePrivateLeague(new DraftRoomInputModel(App.sessionID, App.ltuid)
            {
                AutoRandomizeDraftOrderBefore = CommishToolsVM.DraftAutoRandomizeOrderBefore
            });
            UpdateDraftOrderSettingUI();
        }

        /// <summary>
        /// Keeps the radio frame style, the active and inactive flags and AllowSaveDraftOrder in
        /// line with CommishToolsVM.DraftAutoRandomizeOrderBefore. Because it reads CommishToolsVM,
        /// the first fetch in Appearing must have completed.
        /// </summary>
        void UpdateDraftOrderSettingUI()
        {
            if (CommishToolsVM.DraftAutoRandomizeOrderBefore == true)
            {
                RandomizeDraftOrderOptionActive = true;
                RandomizeDraftOrderOptionInactive = false;
                RandomizeDraftOrderOptionFrameStyle = (Style)Application.Current.Resources["RadioFrameActive"];
                AllowSaveDraftOrder = false;
            }
            else
            {
                RandomizeDraftOrderOptionActive = false;
                RandomizeDraftOrderOptionInactive = true;
                RandomizeDraftOrderOptionFrameStyle = (Style)Application.Current.Resources["RadioFrameInactive"];
                AllowSaveDraftOrder = true;
            }
        }
    }
}
