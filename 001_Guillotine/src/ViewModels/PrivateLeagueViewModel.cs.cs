/*
 * Drives a screen where a user sets up a private league, checks the inputs and sends a creation
 * request before moving on to payment. When the page appears, Appearing fills the draft start
 * times and sets a default date and time. It then calls Refresh, which loads the fee and start
 * weeks from GuillotineWebAPIService and selects the first start week. Setting StartWeek rebuilds
 * the team-count, expected-team and pick-timer lists. Toggle commands keep each option's flags,
 * frame style and value in step. ProceedToPayment checks the inputs, posts the request and opens
 * the payment popup on success, showing a busy panel while it waits.
 */
using Guillotine.Services;
using Guillotine.Shared.Models;
using Guillotine.Views;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Command = MvvmHelpers.Commands.Command;

namespace Guillotine.ViewModels
{
    /// <summary>
    /// The field initializers read Application.Current.Resources, so the application and its
    /// resource dictionary must already exist when an instance is constructed.
    /// </summary>
    public class PrivateLeagueViewModel : ViewModelBase
    {
        /// <summary>
        /// Server data from the last Refresh, replaced on each call; only its formatted fee and
        /// start week list are read here.
        /// </summary>
        GuillotineMobile_CreatePrivateLeagueVM vm;

        /// <summary>
        /// Defaults match the initial look of the options: trading, same-week pickups and random
        /// draft order start on, with their frames styled RadioFrameActive below.
        /// </summary>
        private bool allowTrades = true;
        private bool allowSameWeekFAPickups = true;
        private bool autoRandomizeDraftOrder = true;
        /// <summary>
        /// 201 is the value SetupForLastManStandingLeagueFormat assigns, matching the Last Man
        /// Standing frame that starts selected.
        /// </summary>
        private int leagueTypeID = 201;
        /// <summary>
        /// 2 is the value SingleWeeklyWaiverRunSettingChanged assigns when that option is active,
        /// which it is at start.
        /// </summary>
        private int faabProcessingScheduleID = 2;
        /// <summary>
        /// Stays empty until a creation request succeeds, then holds the returned league ID and is
        /// sent with every later request.
        /// </summary>
        private string privateLeagueRecordID = String.Empty;
        private string privateLeagueFee;
        private string leagueName;
        private string commishTeamName;
        private string validationMessage;

        /// <summary>
        /// Current selections, each taken from one of the bound collections declared below.
        /// </summary>
        private StartWeekDetails startWeek;
        private NumTeamsDetails numberOfTeams;
        private ExpectedNumberOfTeamsOption expectedNumberOfTeamsValue;
        private Lookup draftPickTimer;
        private Lookup draftStartTime;
        private bool showDraftStartTime;
        private bool showStartsWhenFullMessage;
        /// <summary>
        /// Starts false, consistent with the expand rosters option starting inactive at the fields
        /// further down.
        /// </summary>
        private bool expandRosters;
        private DateTime draftStartDate;

        /// <summary>
        /// The Show*Settings methods keep at most one of these four section flags true.
        /// </summary>
        private bool showStartWeekSection;
        private bool showDraftSpeedSection;
        private bool showDraftStartDateSection;
        private bool showExpectedNumberOfTeamsSection;

        /// <summary>
        /// Starting styles mark Last Man Standing as selected; the three Setup methods always
        /// rewrite all five format styles together, so only one format looks selected.
        /// </summary>
        private Style lastManStandingLeagueFormatFrameStyle = (Style)Application.Current.Resources["ButtonFrameSelected"];
        private Style finalFourLeagueFormatFrameStyle = (Style)Application.Current.Resources["ButtonFrameUnselected"];
        private Style zombieFormatFrameStyle = (Style)Application.Current.Resources["ButtonFrameUnselected"];

        private Style _lastManStandingLabelStyle = (Style)Application.Current.Resources["ButtonFrameLabelSelected"];
        private Style _finalFourLabelStyle = (Style)Application.Current.Resources["ButtonFrameLabelUnselected"];

        /// <summary>
        /// Each radio option is held as a frame style, an inactive flag, an active flag and the
        /// setting value it controls; its handler flips all four together so active and inactive
        /// stay opposite. Expand rosters is the only one that starts off.
        /// </summary>
        private Style expandRostersOptionFrameStyle = (Style)Application.Current.Resources["RadioFrameInactive"];
        private bool expandRostersOptionInactive = true;
        private bool expandRostersOptionActive;
        private Style autoRandomizeDraftOrderOptionFrameStyle = (Style)Application.Current.Resources["RadioFrameActive"];
        private bool autoRandomizeDraftOrderOptionInactive;
        private bool autoRandomizeDraftOrderOptionActive = true;

        /// <summary>
        /// Toggled only by OptimalLineUpSettingChanged and sent to the server as 3 when true and 1
        /// when false.
        /// </summary>
        private bool _optimalLineUp;
        private bool _secondChance;
        private Style allowTradingOptionFrameStyle = (Style)Application.Current.Resources["RadioFrameActive"];
        private bool allowTradingOptionInactive;
        private bool allowTradingOptionActive = true;
        private Style allowSameWeekFAPickupsOptionFrameStyle = (Style)Application.Current.Resources["RadioFrameActive"];
        private bool allowSameWeekFAPickupsOptionInactive;
        private bool allowSameWeekFAPickupsOptionActive = true;
        /// <summary>
        /// Active means FAABProcessingScheduleID 2, inactive means 1.
        /// </summary>
        private Style singleWeeklyWaiverRunFrameStyle = (Style)Application.Current.Resources["RadioFrameActive"];
        private bool singleWeeklyWaiverRunOptionInactive;
        private bool singleWeeklyWaiverRunOptionActive = true;

        /// <summary>
        /// Set once a creation request succeeds, so later submissions carry privateLeagueRecordID
        /// rather than sending an empty one.
        /// </summary>
        private bool privateLeagueRecordInserted;
        /// <summary>
        /// ShowBusyPanel and ShowLeagueCreationPanel set these as a pair, so exactly one of the two
        /// grids is visible after either runs.
        /// </summary>
        private bool busyGridIsVisible;
        private bool leagueCreationGridIsVisible;

        /// <summary>
        /// StartWeeks and DraftStartTimes are appended to by Refresh and Appearing; NumTeams,
        /// ExpectedNumberOfTeamsOptions and DraftPickTimers are cleared and refilled each time
        /// StartWeek is set.
        /// </summary>
        public MvvmHelpers.ObservableRangeCollection<StartWeekDetails> StartWeeks { get; set; }
        public MvvmHelpers.ObservableRangeCollection<ExpectedNumberOfTeamsOption> ExpectedNumberOfTeamsOptions { get; set; }
        public MvvmHelpers.ObservableRangeCollection<NumTeamsDetails> NumTeams { get; set; }
        public MvvmHelpers.ObservableRangeCollection<Lookup> DraftPickTimers { get; set; }
        public MvvmHelpers.ObservableRangeCollection<Lookup> DraftStartTimes { get; set; }

        public bool OptimalLineUp
        {
            get { return _optimalLineUp; }
            set { SetProperty(ref _optimalLineUp, value); }
        }

        public bool SecondChance
        {
            get { return _secondChance; }
            set { SetProperty(ref _secondChance, value); }
        }
        /// <summary>
        /// Holds 201, 200 or 204 depending on which format setup method ran last, and is sent
        /// unchanged in the creation request.
        /// </summary>
        public int LeagueTypeID
        {
            get { return leagueTypeID; }
            set { SetProperty(ref leagueTypeID, value); }
        }
        /// <summary>
        /// Already formatted by the server, taken from vm.PrivateLeagueFeeFormatted and shown as
        /// is.
        /// </summary>
        public string PrivateLeagueFee
        {
            get { return privateLeagueFee; }
            set { SetProperty(ref privateLeagueFee, value); }
        }
        public string LeagueName
        {
            get { return leagueName; }
            set { SetProperty(ref leagueName, value); }
        }
        public string CommishTeamName
        {
            get { return commishTeamName; }
            set { SetProperty(ref commishTeamName, value); }
        }
        /// <summary>
        /// Setting a start week cascades: it rebuilds the team-count, expected-team and pick-timer
        /// lists and picks a selection in each.
        /// </summary>
        public StartWeekDetails StartWeek
        {
            get { return startWeek; }
            set
            {
                // Must run first, because GetNumberOfTeams, GetExpectedNumberOfTeamsOptions and
                // GetDraftPickTimers all read StartWeek.StartWeek and would otherwise see the
                // previous week.
                SetProperty(ref startWeek, value);

                // For start week 3 this yields teams 8 to 16, which is nine entries.
                var newNumberOfTeams = GetNumberOfTeams();
                NumTeams.Clear();
                NumTeams.AddRange(newNumberOfTeams);
                // The last entry always finishes after week 17, since startWeek + (19 - startWeek)
                // - 2 = 17. The list has entries only for start weeks up to 11, and this indexing
                // needs at least one.
                NumberOfTeams = newNumberOfTeams[(newNumberOfTeams.Count - 1)];

                // Keeps the previous expected-team count so a week change preserves it when it is
                // still offered; 0 on the first call matches no option.
                var expectedNumberOfTeamsDefault = 0;
                if (ExpectedNumberOfTeamsValue != null)
                {
                    expectedNumberOfTeamsDefault = ExpectedNumberOfTeamsValue.ExpectedNumberOfTeams;
                }

                var newExpectedNumberOfTeams = GetExpectedNumberOfTeamsOptions();

                // Falls back to the last option when nothing matches. Example: a previous 12 with
                // new options 8 to 16 selects index 4, while a previous 18 selects the last entry,
                // 16.
                var selectedExpectedNumberOfTeamsIndex = (newExpectedNumberOfTeams.Count - 1);
                var expectedNumberOfTeamsCount = 0;
                foreach (ExpectedNumberOfTeamsOption option in newExpectedNumberOfTeams)
                {
                    if (option.ExpectedNumberOfTeams == (expectedNumberOfTeamsDefault))
                    {
                        selectedExpectedNumberOfTeamsIndex = expectedNumberOfTeamsCount;
                    }
                    expectedNumberOfTeamsCount++;
                }

                ExpectedNumberOfTeamsOptions.Clear();
                ExpectedNumberOfTeamsOptions.AddRange(newExpectedNumberOfTeams);
                ExpectedNumberOfTeamsValue = newExpectedNumberOfTeams[(selectedExpectedNumberOfTeamsIndex)];

                var newDraftPickTimers = GetDraftPickTimers();
                DraftPickTimers.Clear();
                DraftPickTimers.AddRange(newDraftPickTimers);
                // Resets to the first timer, the 60 option, because the slow 7200 option exists
                // only for start week 1 and a previous selection may have disappeared.
                DraftPickTimer = newDraftPickTimers[0];
                
            }
        }
        public NumTeamsDetails NumberOfTeams
        {
            get { return numberOfTeams; }
            set { SetProperty(ref numberOfTeams, value); }
        }
        /// <summary>
        /// Its ExpectedNumberOfTeams value is sent in the creation request, and the StartWeek
        /// setter reads it to keep the choice across week changes.
        /// </summary>
        public ExpectedNumberOfTeamsOption ExpectedNumberOfTeamsValue
        {
            get { return expectedNumberOfTeamsValue; }
            set { SetProperty(ref expectedNumberOfTeamsValue, value); }
        }
        /// <summary>
        /// Its LookupID is converted to an int for the request.
        /// </summary>
        public Lookup DraftPickTimer
        {
            get { return draftPickTimer; }
            set { SetProperty(ref draftPickTimer, value); }
        }
        /// <summary>
        /// Only the year, month and day are used; the time of day comes from DraftStartTime.
        /// </summary>
        public DateTime DraftStartDate
        {
            get { return draftStartDate; }
            set { SetProperty(ref draftStartDate, value); }
        }
        /// <summary>
        /// ShortName is read as a 24-hour "HH:mm" string by Appearing, IsValid and
        /// ProceedToPayment.
        /// </summary>
        public Lookup DraftStartTime
        {
            get { return draftStartTime; }
            set { SetProperty(ref draftStartTime, value); }
        }
        public bool ShowDraftStartTime
        {
            get { return showDraftStartTime; }
            set { SetProperty(ref showDraftStartTime, value); }
        }
        public bool ShowStartsWhenFullMessage
        {
            get { return showStartsWhenFullMessage; }
            set { SetProperty(ref showStartsWhenFullMessage, value); }
        }
        public bool AutoRandomizeDraftOrder
        {
            get { return autoRandomizeDraftOrder; }
            set { SetProperty(ref autoRandomizeDraftOrder, value); }
        }
        public bool ExpandRosters
        {
            get { return expandRosters; }
            set { SetProperty(ref expandRosters, value); }
        }
        public bool AllowTrades
        {
            get { return allowTrades; }
            set { SetProperty(ref allowTrades, value); }
        }
        public bool AllowSameWeekFAPickups
        {
            get { return allowSameWeekFAPickups; }
            set { SetProperty(ref allowSameWeekFAPickups, value); }
        }
        /// <summary>
        /// Changed only by SingleWeeklyWaiverRunSettingChanged, between 2 and 1.
        /// </summary>
        public int FAABProcessingScheduleID
        {
            get { return faabProcessingScheduleID; }
            set { SetProperty(ref faabProcessingScheduleID, value); }
        }
        /// <summary>
        /// Set by IsValid for a failed check and by ProceedToPayment when the server rejects a
        /// request.
        /// </summary>
        public string ValidationMessage
        {
            get { return validationMessage; }
            set { SetProperty(ref validationMessage, value); }
        }

        /// <summary>
        /// Bound by the view to show which league format is chosen; the Setup methods swap these
        /// between the ButtonFrame resources.
        /// </summary>
        public Style LastManStandingLeagueFormatFrameStyle
        {
            get { return lastManStandingLeagueFormatFrameStyle; }
            set { SetProperty(ref lastManStandingLeagueFormatFrameStyle, value); }
        }

        public Style LastManStandingLabelStyle
        {
            get { return _lastManStandingLabelStyle; }
            set { SetProperty(ref _lastManStandingLabelStyle, value); }
        }

        public Style FinalFourLabelStyle
        {
            get { return _finalFourLabelStyle; }
            set { SetProperty(ref _finalFourLabelStyle, value); }
        }

        public Style FinalFourLeagueFormatFrameStyle
        {
            get { return finalFourLeagueFormatFrameStyle; }
            set { SetProperty(ref finalFourLeagueFormatFrameStyle, value); }
        }
        public Style ZombieFormatFrameStyle
        {
            get { return zombieFormatFrameStyle; }
            set { SetProperty(ref zombieFormatFrameStyle, value); }
        }

        /// <summary>
        /// Section visibility flags that the four Show*Settings methods toggle like an accordion.
        /// </summary>
        public bool ShowStartWeekSection
        {
            get { return showStartWeekSection; }
            set { SetProperty(ref showStartWeekSection, value); }
        }
        public bool ShowDraftSpeedSection
        {
            get { return showDraftSpeedSection; }
            set { SetProperty(ref showDraftSpeedSection, value); }
        }
        public bool ShowDraftStartDateSection
        {
            get { return showDraftStartDateSection; }
            set { SetProperty(ref showDraftStartDateSection, value); }
        }
        public bool ShowExpectedNumberOfTeamsSection
        {
            get { return showExpectedNumberOfTeamsSection; }
            set { SetProperty(ref showExpectedNumberOfTeamsSection, value); }
        }

        /// <summary>
        /// The active and inactive flags let the view show one of two states for the same option;
        /// they only stay opposite if they are changed through the matching handler.
        /// </summary>
        public Style AutoRandomizeDraftOrderOptionFrameStyle
        {
            get { return autoRandomizeDraftOrderOptionFrameStyle; }
            set { SetProperty(ref autoRandomizeDraftOrderOptionFrameStyle, value); }
        }
        public bool AutoRandomizeDraftOrderOptionInactive
        {
            get { return autoRandomizeDraftOrderOptionInactive; }
            set { SetProperty(ref autoRandomizeDraftOrderOptionInactive, value); }
        }
        public bool AutoRandomizeDraftOrderOptionActive
        {
            get { return autoRandomizeDraftOrderOptionActive; }
            set { SetProperty(ref autoRandomizeDraftOrderOptionActive, value); }
        }

        public Style ExpandRostersOptionFrameStyle
        {
            get { return expandRostersOptionFrameStyle; }
            set { SetProperty(ref expandRostersOptionFrameStyle, value); }
        }
        public bool ExpandRostersOptionInactive
        {
            get { return expandRostersOptionInactive; }
            set { SetProperty(ref expandRostersOptionInactive, value); }
        }
        public bool ExpandRostersOptionActive
        {
            get { return expandRostersOptionActive; }
            set { SetProperty(ref expandRostersOptionActive, value); }
        }

        public Style AllowTradingOptionFrameStyle
        {
            get { return allowTradingOptionFrameStyle; }
            set { SetProperty(ref allowTradingOptionFrameStyle, value); }
        }
        public bool AllowTradingOptionInactive
        {
            get { return allowTradingOptionInactive; }
            set { SetProperty(ref allowTradingOptionInactive, value); }
        }
        public bool AllowTradingOptionActive
        {
            get { return allowTradingOptionActive; }
            set { SetProperty(ref allowTradingOptionActive, value); }
        }


        public Style AllowSameWeekFAPickupsOptionFrameStyle
        {
            get { return allowSameWeekFAPickupsOptionFrameStyle; }
            set { SetProperty(ref allowSameWeekFAPickupsOptionFrameStyle, value); }
        }
        public bool AllowSameWeekFAPickupsOptionInactive
        {
            get { return allowSameWeekFAPickupsOptionInactive; }
            set { SetProperty(ref allowSameWeekFAPickupsOptionInactive, value); }
        }
        public bool AllowSameWeekFAPickupsOptionActive
        {
            get { return allowSameWeekFAPickupsOptionActive; }
            set { SetProperty(ref allowSameWeekFAPickupsOptionActive, value); }
        }

        public Style SingleWeeklyWaiverRunFrameStyle
        {
            get { return singleWeeklyWaiverRunFrameStyle; }
            set { SetProperty(ref singleWeeklyWaiverRunFrameStyle, value); }
        }
        public bool SingleWeeklyWaiverRunOptionInactive
        {
            get { return singleWeeklyWaiverRunOptionInactive; }
            set { SetProperty(ref singleWeeklyWaiverRunOptionInactive, value); }
        }
        public bool SingleWeeklyWaiverRunOptionActive
        {
            get { return singleWeeklyWaiverRunOptionActive; }
            set { SetProperty(ref singleWeeklyWaiverRunOptionActive, value); }
        }

        /// <summary>
        /// Always set together with IsBusy and LeagueCreationGridIsVisible by the two panel
        /// methods.
        /// </summary>
        public bool BusyGridIsVisible
        {
            get
            {
                return busyGridIsVisible;
            }
            set
            {
                SetProperty(ref busyGridIsVisible, value);
            }
        }
        public bool LeagueCreationGridIsVisible
        {
            get
            {
                return leagueCreationGridIsVisible;
            }
            set
            {
                SetProperty(ref leagueCreationGridIsVisible, value);
            }
        }


        /// <summary>
        /// Async commands wrap work that awaits the web service or navigation; plain commands wrap
        /// synchronous toggles. The Command alias points to MvvmHelpers rather than Xamarin.Forms.
        /// </summary>
        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand StartWeekChangedCommand { get; }
        public AsyncCommand ProceedToPaymentCommand { get; }
        public Command LastManStandingCommand { get; }
        public Command FinalFourCommand { get; }

        public Command ZombieCommand { get; }

        public Command ShowStartWeekSettingsCommand { get; }
        public Command ShowExpectedNumberOfTeamsSettingsCommand { get; }
        public Command ShowDraftSpeedSettingsCommand { get; }
        public Command ShowDraftStartDateSettingsCommand { get; }

        public Command ExpandRostersSettingChangedCommand { get; }
        public Command AutoRandomizeDraftOrderSettingChangedCommand { get; }
        public Command OptimalLineUpSettingChangedCommand { get; }
        public Command SecondChanceSettingChangedCommand { get; }
        public Command AllowTradingSettingChangedCommand { get; }
        public Command AllowSameWeekFAPickupsSettingChangedCommand { get; }
        public Command SingleWeeklyWaiverRunSettingChangedCommand { get; }

        public AsyncCommand AboutLeagueFormatCommand { get; }
        public AsyncCommand AboutNumberTeamsCommand { get; }
        public AsyncCommand CloseCommand { get; }

        /// <summary>
        /// The collections are created here, before any command can run, because the StartWeek
        /// setter calls Clear and AddRange on them.
        /// </summary>
        public PrivateLeagueViewModel()
        {
            Title = "Private League Setup";

            StartWeeks = new MvvmHelpers.ObservableRangeCollection<StartWeekDetails>();
            NumTeams = new MvvmHelpers.ObservableRangeCollection<NumTeamsDetails>();
            ExpectedNumberOfTeamsOptions = new MvvmHelpers.ObservableRangeCollection<ExpectedNumberOfTeamsOption>();
            DraftPickTimers = new MvvmHelpers.ObservableRangeCollection<Lookup>();
            DraftStartTimes = new MvvmHelpers.ObservableRangeCollection<Lookup>();

            PageAppearingCommand = new AsyncCommand(Appearing);
            StartWeekChangedCommand = new AsyncCommand(StartWeekChanged);
            ProceedToPaymentCommand = new AsyncCommand(ProceedToPayment);
            LastManStandingCommand = new Command(SetupForLastManStandingLeagueFormat);
            FinalFourCommand = new Command(SetupForFinalFourLeagueFormat);
            ZombieCommand = new Command(SetupForZombieLeagueFormat);
            ShowStartWeekSettingsCommand = new Command(ShowStartWeekSettings);
            ShowExpectedNumberOfTeamsSettingsCommand = new Command(ShowExpectedNumberOfTeamsSettings);
            ShowDraftSpeedSettingsCommand = new Command(ShowDraftSpeedSettings);
            ShowDraftStartDateSettingsCommand = new Command(ShowDraftStartDateSettings);
            AutoRandomizeDraftOrderSettingChangedCommand = new Command(AutoRandomizeDraftOrderSettingChanged);
            OptimalLineUpSettingChangedCommand = new Command(OptimalLineUpSettingChanged);
            SecondChanceSettingChangedCommand = new Command(SecondChanceSettingChanged);
            ExpandRostersSettingChangedCommand = new Command(ExpandRostersSettingChanged);
            AllowTradingSettingChangedCommand = new Command(AllowTradingSettingChanged);
            AllowSameWeekFAPickupsSettingChangedCommand = new Command(AllowSameWeekFAPickupsSettingChanged);
            SingleWeeklyWaiverRunSettingChangedCommand = new Command(SingleWeeklyWaiverRunSettingChanged);
            AboutLeagueFormatCommand = new AsyncCommand(AboutLeagueFormat);
            AboutNumberTeamsCommand = new AsyncCommand(AboutNumberTeams);
            CloseCommand = new AsyncCommand(Close);
        }

        /// <summary>
        /// Runs through PageAppearingCommand; it sets the draft defaults first, then loads server
        /// data.
        /// </summary>
        private async Task Appearing()
        {
            // Adds 96 entries, one for every quarter hour of the day.
            DraftStartTimes.AddRange(GetDraftStartTimes());

            // The default draft date is two days ahead, so with the 20:00 default it passes
            // IsValid's 15-minute rule.
            DraftStartDate = DateTime.Now.AddDays(2.0);
            // First throws if no entry matches; "20:00" is always present because
            // GetDraftStartTimes generates every quarter hour.
            Lookup setting = DraftStartTimes.First(x => x.ShortName == "20:00");
            if (setting != null)
            {
                DraftStartTime = setting;
            }

            await Refresh();
        }

        /// <summary>
        /// Shows the busy panel while the web service call runs, then returns to the form.
        /// </summary>
        private async Task Refresh()
        {
            ShowBusyPanel();

            // The session comes from App.sessionID; the rest of the form depends on this response.
            vm = await GuillotineWebAPIService.GetCreatePrivateLeagueVM(new CreatePrivateLeagueInputModel(App.sessionID));

            PrivateLeagueFee = vm.PrivateLeagueFeeFormatted;

            StartWeeks.AddRange(vm.StartWeeks);
            // Selecting the first start week triggers the StartWeek setter cascade, so the server
            // must return at least one start week.
            StartWeek = vm.StartWeeks[0];

            ShowLeagueCreationPanel();
        }


        private async Task StartWeekChanged()
        {
        }

        /// <summary>
        /// Each call builds a new popup and view model; the body text contains HTML tags for bold,
        /// italic, underline and line breaks.
        /// </summary>
        private async Task AboutLeagueFormat()
        {
            InfoPopup informationPage = new InfoPopup();
            InfoPopupViewModel ivm = new InfoPopupViewModel();
            ivm.TitleText = "League Format";
            ivm.Label1 = "<strong>Final Four Format: </strong>" +
                         "After the conclusion of Week 14, the final four remaining teams enter a playoff in Weeks 15-17. There is no elimination during this period. The cumulative highest scoring team from Weeks 15-17 is the winner." +
                         "<br/><br/><br/><strong><i><u>Last Man Standing Format: </u></i></strong>Unlike the Final Four format, there is no playoff period. We continue chopping one team per week through Week 17." +
                         "The last team remaining after Week 17 is the winner.";
            informationPage.BindingContext = ivm;

            await NavigationUtility.PushAsync(informationPage);
        }
        /// <summary>
        /// Same pattern as AboutLeagueFormat, with a single explanatory paragraph.
        /// </summary>
        private async Task AboutNumberTeams()
        {
            InfoPopup informationPage = new InfoPopup();
            InfoPopupViewModel ivm = new InfoPopupViewModel();
            ivm.TitleText = "Number of Teams";
            ivm.Label1 = "Enter your best guess for the number of teams expected in your league. You can always add or remove teams later. " +
                "Ultimately, if the number of teams varies, you’ll be credited or debited for the difference after your draft concludes.";
            informationPage.BindingContext = ivm;

            await NavigationUtility.PushAsync(informationPage);
        }

        /// <summary>
        /// Passes the relative route "..", which asks the navigation layer to go back one level.
        /// </summary>
        private async Task Close()
        {
            await NavigationUtility.GoToAsync("..");
        }

        /// <summary>
        /// Stops before any server call if IsValid fails, leaving its message in ValidationMessage.
        /// </summary>
        private async Task ProceedToPayment()
        {
            if (!IsValid())
                return;

            ShowBusyPanel();

            // The time of day is dropped here because the chosen time travels separately as the
            // "HH:mm" ShortName.
            DateTime selectedDraftStartDate = new DateTime(this.DraftStartDate.Year, this.DraftStartDate.Month, this.DraftStartDate.Day);
            string selectedDraftStartTime = this.DraftStartTime.ShortName;
            // Sends the numeric ID of the chosen timer option.
            int selectedDraftPickTimer = Convert.ToInt32(this.DraftPickTimer.LookupID);

            // Example: with OptimalLineUp on, the request carries 3; with it off, 1.
            var optimalLineUpValue = OptimalLineUp ? 3 : 1;

            // The inserted flag and the record ID go with every request, so a second press after a
            // success carries the ID returned by the first.
            ResponseModel response = await GuillotineWebAPIService.CreateNewPrivateLeagueRequest(new CreatePrivateLeagueInputModel(App.sessionID, this.LeagueTypeID, this.StartWeek.StartWeek,
                                                                                        1, expectedNumberOfTeamsValue.ExpectedNumberOfTeams,
                                                                                        selectedDraftPickTimer, selectedDraftStartDate, selectedDraftStartTime,
                                                                                        this.AutoRandomizeDraftOrder, this.ExpandRosters,
                                                                                        this.AllowTrades, this.AllowSameWeekFAPickups,
                                                                                        this.FAABProcessingScheduleID, this.LeagueName,
                                                                                        this.CommishTeamName, this.privateLeagueRecordInserted, this.privateLeagueRecordID, optimalLineUpValue));

            if (response.Status)
            {
                // On success the string form of response.Data is taken as the new league's ID and
                // handed to the payment popup.
                string guillotinePrivateLeagueID = response.Data.ToString();

                //Record was inserted and Request successfully completed, Mark so we don't insert on retry
                privateLeagueRecordInserted = true;
                privateLeagueRecordID = guillotinePrivateLeagueID;

                // The payment step: the popup checks the balance against the fee, then creates (pays for) the league.
                var paymentPopup = new PrivateLeaguePaymentPopup();
                ((PrivateLeaguePaymentPopupViewModel)paymentPopup.BindingContext).PrivateLeagueID = guillotinePrivateLeagueID;
                // The popup's binding context is cast to PrivateLeaguePaymentPopupViewModel, so
                // the popup must come with that view model already set.
                await NavigationUtility.PushAsync(paymentPopup, true);
            }
            else
            {
                // On failure the server's message is shown and both record fields stay as they
                // were.
                ValidationMessage = response.Message;
            }

            // Runs after both outcomes, so the form is visible again once the push returns or the
            // error is shown.
            ShowLeagueCreationPanel();
        }

        /// <summary>
        /// IsBusy and the two grid flags always change together here and in
        /// ShowLeagueCreationPanel.
        /// </summary>
        private void ShowBusyPanel()
        {
            IsBusy = true;
            BusyGridIsVisible = true;
            LeagueCreationGridIsVisible = false;
        }

        private void ShowLeagueCreationPanel()
        {
            IsBusy = false;
            BusyGridIsVisible = false;
            LeagueCreationGridIsVisible = true;
        }

        /// <summary>
        /// Each Setup method writes all three frame styles and both label styles, so exactly one
        /// format looks selected, then sets the matching LeagueTypeID.
        /// </summary>
        private void SetupForLastManStandingLeagueFormat()
        {
            LastManStandingLeagueFormatFrameStyle = (Style)Application.Current.Resources["ButtonFrameSelected"];
            FinalFourLeagueFormatFrameStyle = (Style)Application.Current.Resources["ButtonFrameUnselected"];
            ZombieFormatFrameStyle = (Style)Application.Current.Resources["ButtonFrameUnselected"];
            LastManStandingLabelStyle = (Style)Application.Current.Resources["ButtonFrameLabelSelected"];
            FinalFourLabelStyle = (Style)Application.Current.Resources["ButtonFrameLabelUnselected"];
            LeagueTypeID = 201;
        }

        private void SetupForFinalFourLeagueFormat()
        {
            LastManStandingLeagueFormatFrameStyle = (Style)Application.Current.Resources["ButtonFrameUnselected"];
            FinalFourLeagueFormatFrameStyle = (Style)Application.Current.Resources["ButtonFrameSelected"];
            ZombieFormatFrameStyle = (Style)Application.Current.Resources["ButtonFrameUnselected"];
            FinalFourLabelStyle = (Style)Application.Current.Resources["ButtonFrameLabelSelected"];
            LastManStandingLabelStyle = (Style)Application.Current.Resources["ButtonFrameLabelUnselected"];
            LeagueTypeID = 200;
        }

        /// <summary>
        /// There is no Zombie label style, so both existing labels are set to unselected.
        /// </summary>
        private void SetupForZombieLeagueFormat()
        {
            LastManStandingLeagueFormatFrameStyle = (Style)Application.Current.Resources["ButtonFrameUnselected"];
            FinalFourLeagueFormatFrameStyle = (Style)Application.Current.Resources["ButtonFrameUnselected"];
            ZombieFormatFrameStyle = (Style)Application.Current.Resources["ButtonFrameSelected"];
            LastManStandingLabelStyle = (Style)Application.Current.Resources["ButtonFrameLabelUnselected"];
            FinalFourLabelStyle = (Style)Application.Current.Resources["ButtonFrameLabelUnselected"];
            LeagueTypeID = 204;
        }

        /// <summary>
        /// Accordion behavior: pressing a section's header toggles that section and closes the
        /// other three, so a second press on the same header closes it.
        /// </summary>
        private void ShowStartWeekSettings()
        {
            ShowStartWeekSection = !ShowStartWeekSection;
            ShowExpectedNumberOfTeamsSection = false;
            ShowDraftSpeedSection = false;
            ShowDraftStartDateSection = false;
        }

        private void ShowExpectedNumberOfTeamsSettings()
        {
            ShowStartWeekSection = false;
            ShowExpectedNumberOfTeamsSection = !ShowExpectedNumberOfTeamsSection;
            ShowDraftSpeedSection = false;
            ShowDraftStartDateSection = false;
        }

        private void ShowDraftSpeedSettings()
        {
            ShowStartWeekSection = false;
            ShowExpectedNumberOfTeamsSection = false;
            ShowDraftSpeedSection = !ShowDraftSpeedSection;
            ShowDraftStartDateSection = false;
        }

        private void ShowDraftStartDateSettings()
        {
            ShowStartWeekSection = false;
            ShowExpectedNumberOfTeamsSection = false;
            ShowDraftSpeedSection = false;
            ShowDraftStartDateSection = !ShowDraftStartDateSection;
        }

        /// <summary>
        /// Flips all four parts of the option together, based on the active flag rather than the
        /// stored setting value.
        /// </summary>
        private void AutoRandomizeDraftOrderSettingChanged()
        {
            if (AutoRandomizeDraftOrderOptionActive)
            {
                AutoRandomizeDraftOrderOptionActive = false;
                AutoRandomizeDraftOrderOptionInactive = true;
                AutoRandomizeDraftOrderOptionFrameStyle = (Style)Application.Current.Resources["RadioFrameInactive"];
                AutoRandomizeDraftOrder = false;
            }
            else
            {
                AutoRandomizeDraftOrderOptionActive = true;
                AutoRandomizeDraftOrderOptionInactive = false;
                AutoRandomizeDraftOrderOptionFrameStyle = (Style)Application.Current.Resources["RadioFrameActive"];
                AutoRandomizeDraftOrder = true;
            }
        }

        /// <summary>
        /// A plain flip with no frame style of its own.
        /// </summary>
        private void OptimalLineUpSettingChanged()
        {
            OptimalLineUp = !OptimalLineUp;
        }

        private void SecondChanceSettingChanged()
        {
            SecondChance = !SecondChance;
        }

        /// <summary>
        /// Same four-part flip as AutoRandomizeDraftOrderSettingChanged, applied to the expand
        /// rosters option.
        /// </summary>
        private void ExpandRostersSettingChanged()
        {
            if (ExpandRostersOptionActive)
            {
                ExpandRostersOptionActive = false;
                ExpandRostersOptionInactive = true;
                ExpandRostersOptionFrameStyle = (Style)Application.Current.Resources["RadioFrameInactive"];
                ExpandRosters = false;
            }
            else
            {
                ExpandRostersOptionActive = true;
                ExpandRostersOptionInactive = false;
                ExpandRostersOptionFrameStyle = (Style)Application.Current.Resources["RadioFrameActive"];
                ExpandRosters = true;
            }
        }

        /// <summary>
        /// Same four-part flip, applied to trading.
        /// </summary>
        private void AllowTradingSettingChanged()
        {
            if (AllowTradingOptionActive)
            {
                AllowTradingOptionActive = false;
                AllowTradingOptionInactive = true;
                AllowTradingOptionFrameStyle = (Style)Application.Current.Resources["RadioFrameInactive"];
                AllowTrades = false;
            }
            else
            {
                AllowTradingOptionActive = true;
                AllowTradingOptionInactive = false;
                AllowTradingOptionFrameStyle = (Style)Application.Current.Resources["RadioFrameActive"];
                AllowTrades = true;
            }
        }

        /// <summary>
        /// Same four-part flip, applied to same-week free-agent pickups.
        /// </summary>
        private void AllowSameWeekFAPickupsSettingChanged()
        {
            if (AllowSameWeekFAPickupsOptionActive)
            {
                AllowSameWeekFAPickupsOptionActive = false;
                AllowSameWeekFAPickupsOptionInactive = true;
                AllowSameWeekFAPickupsOptionFrameStyle = (Style)Application.Current.Resources["RadioFrameInactive"];
                AllowSameWeekFAPickups = false;
            }
            else
            {
                AllowSameWeekFAPickupsOptionActive = true;
                AllowSameWeekFAPickupsOptionInactive = false;
                AllowSameWeekFAPickupsOptionFrameStyle = (Style)Application.Current.Resources["RadioFrameActive"];
                AllowSameWeekFAPickups = true;
            }
        }

        /// <summary>
        /// Rather than a boolean, this option switches FAABProcessingScheduleID between 2 (active)
        /// and 1 (inactive).
        /// </summary>
        private void SingleWeeklyWaiverRunSettingChanged()
        {

            if (SingleWeeklyWaiverRunOptionActive)
            {
                SingleWeeklyWaiverRunOptionActive = false;
                SingleWeeklyWaiverRunOptionInactive = true;
                SingleWeeklyWaiverRunFrameStyle = (Style)Application.Current.Resources["RadioFrameInactive"];
                FAABProcessingScheduleID = 1;
            }
            else
            {
                SingleWeeklyWaiverRunOptionActive = true;
                SingleWeeklyWaiverRunOptionInactive = false;
                SingleWeeklyWaiverRunFrameStyle = (Style)Application.Current.Resources["RadioFrameActive"];
                FAABProcessingScheduleID = 2;
            }
        }

        /// <summary>
        /// Builds the team-count choices for the current start week. Example: start week 1 gives
        /// teams 8 to 18, with 8 labelled "8 (Finishes After Week 7)".
        /// </summary>
        private List<NumTeamsDetails> GetNumberOfTeams()
        {
            List<NumTeamsDetails> options = new List<NumTeamsDetails>();
            int startWeekVal = StartWeek.StartWeek;
            int minNumOfTeams = 8;
            int maxNumberTeamsForPrivateLeague = 19;

            // Despite its name, this is the largest team count offered: 19 minus the start week.
            int maxWeeks = maxNumberTeamsForPrivateLeague - startWeekVal;
            for (int i = minNumOfTeams; i <= maxWeeks; i++)
            {
                // Finish week = start week + teams - 2; for start week 3 with 10 teams that is 11.
                int finishedAfterValue = (startWeekVal + i) - 2;
                string numOfTeamsValue = i.ToString() + " ";
                string finishedAfterText = "(Finishes After Week " + finishedAfterValue.ToString() + ")";
                string text = numOfTeamsValue + finishedAfterText;
                options.Add(new NumTeamsDetails(i, text));
            }

            return options;
        }

        /// <summary>
        /// Uses the same bounds and labels as GetNumberOfTeams but a different item type, so the
        /// two lists must change together to stay aligned.
        /// </summary>
        private List<ExpectedNumberOfTeamsOption> GetExpectedNumberOfTeamsOptions()
        {
            List<ExpectedNumberOfTeamsOption> options = new List<ExpectedNumberOfTeamsOption>();
            int startWeekVal = StartWeek.StartWeek;
            int minNumOfTeams = 8;
            int maxNumberTeamsForPrivateLeague = 19;

            int maxWeeks = maxNumberTeamsForPrivateLeague - startWeekVal;
            for (int i = minNumOfTeams; i <= maxWeeks; i++)
            {
                int finishedAfterValue = (startWeekVal + i) - 2;
                string numOfTeamsValue = i.ToString() + " ";
                string finishedAfterText = "(Finishes After Week " + finishedAfterValue.ToString() + ")";
                string text = numOfTeamsValue + finishedAfterText;
                options.Add(new ExpectedNumberOfTeamsOption(i, text));
            }

            return options;
        }

        /// <summary>
        /// The 60 and 120 options are always offered; 7200 is added only when the league starts in
        /// week 1.
        /// </summary>
        private List<Lookup> GetDraftPickTimers()
        {
            List<Lookup> options = new List<Lookup>();
            options.Add(new Lookup(60, "1 min (live)"));
            options.Add(new Lookup(120, "2 min (live)"));

            if (StartWeek.StartWeek == 1)
            {
                options.Add(new Lookup(7200, "2 hr (slow)"));
            }

            return options;
        }

        /// <summary>
        /// Builds 96 options of four quarter hours for each of 24 hours. The label is in 12-hour
        /// form and the value in 24-hour form.
        /// </summary>
        private List<Lookup> GetDraftStartTimes()
        {
            List<Lookup> options = new List<Lookup>();
            for (int H = 0; H < 24; H++)
            {
                // "d2" pads to two digits, so morning hours 1 to 9 keep a leading zero, such as
                // "09:15am ET"; hour 12 stays "12" and becomes "12:00pm ET".
                string twelveHourValue = H.ToString("d2");
                for (int M = 0; M < 4; M++)
                {
                    int m = M * 15;
                    string mm = m.ToString("d2");
                    string twentyFourHourValue = H.ToString("00") + ":" + m.ToString("00");
                    string amPm = "am";

                    // Midnight becomes 12 and hours 13 to 23 drop by 12. Example: H 13 with M 2
                    // gives "1:30pm ET" with the value "13:30".
                    if (H == 0)
                        twelveHourValue = "12";
                    else if (H >= 13)
                        twelveHourValue = ((H - 12).ToString());

                    if (H >= 12)
                        amPm = "pm";

                    string textValue = twelveHourValue + ":" + mm + amPm + " ET";

                    options.Add(new Lookup(textValue, twentyFourHourValue));
                }
            }

            return options;
        }

        /// <summary>
        /// Checks run in order and the first failure sets ValidationMessage and returns false:
        /// league name, then team name, then draft time.
        /// </summary>
        private bool IsValid()
        {
            var valid = true;

            if (string.IsNullOrWhiteSpace(LeagueName))
            {
                this.ValidationMessage = "League Name is required.";
                return false;
            }

            if (string.IsNullOrWhiteSpace(CommishTeamName))
            {
                this.ValidationMessage = "Team Name is required.";
                return false;
            }

            CultureInfo ci = new CultureInfo("en-US");
            // Reads the hour and minute from the "HH:mm" ShortName, such as 20 and 0 from "20:00";
            // DraftStartTime must already be set, as Appearing does.
            int time1Hr = Convert.ToInt32(draftStartTime.ShortName.Substring(0, 2));
            int time1Min = Convert.ToInt32(draftStartTime.ShortName.Substring(3, 2));
            var draftStartDateWithTime = new DateTime(draftStartDate.Year, draftStartDate.Month, draftStartDate.Day, time1Hr, time1Min, 0);

            // Compared against DateTime.Now on the device. Example: at 19:50 on the draft date,
            // the limit is 20:05, so a 20:00 draft is rejected.
            DateTime serverExpectedTime = DateTime.Now.AddMinutes(15);
            if (draftStartDateWithTime < serverExpectedTime)
            {
                this.ValidationMessage = "You must set a draft start time more than 15 minutes in the future.";
                return false;
            }

            return valid;
        }
    }
    }
