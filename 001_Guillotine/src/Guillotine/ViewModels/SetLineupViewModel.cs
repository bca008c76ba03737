/*
 * Drives the lineup screen for the current league team. Appearing checks connectivity, then loads
 * the lineup model, banner ads, league teams and, depending on draft state, action notifications
 * through GuillotineWebAPIService. The results go into bound collections and a large set of layout
 * properties such as row heights, styles and visibility flags. A lineup move takes two steps: a
 * SwitchToActionMode method parses the tapped player's encoded lineup actions, flags the eligible
 * target rows and stores the source row in sourceLineupRowIdentifier. A later CompleteAction or
 * MoveActionPlayerToBench call posts the move and reloads everything through UpdateUIForTeam.
 * Shared state includes networkConnectionFound, which gates most commands, returningFromEdit,
 * which suppresses one reload, and static App fields holding league, team and session identifiers.
 */
namespace Guillotine.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Guillotine.Services;
    using Guillotine.Views;
    using Guillotine.Shared.Models;
    using static Guillotine.Shared.Models.ChatInputModel;
    using MvvmHelpers;
    using MvvmHelpers.Commands;
    using Xamarin.Forms;
    using Guillotine.Controls.Notifications;
    using Xamarin.Essentials;

    /// <summary>
    /// Holds both the data the page binds to and the view-only layout state. Every command wraps a
    /// Task-returning handler, and most handlers return at once while networkConnectionFound is
    /// false. Handlers read and write the same SetLineupPageVM lists that back StartingLineup and
    /// Bench, so flag changes made on one side show up on the other.
    /// </summary>
    public class SetLineupViewModel : ViewModelBase
    {
        /// <summary>
        /// Creates every collection before any command can run, since the handlers call Clear,
        /// AddRange and ReplaceRange on them without null checks. Some commands share a handler:
        /// LeagueCommand and ShowLeagueMenuCommand both open the league menu, and
        /// ViewBidGroupsCommand and FAABPickupCommand both go to the FAAB landing page.
        /// </summary>
        public SetLineupViewModel()
        {
            Title = "Set Lineup";

            ActiveLeagueTeams = new ObservableRangeCollection<LeagueTeam>();
            Graveyard = new ObservableRangeCollection<LeagueTeam>();
            StartingLineup = new ObservableRangeCollection<StartingLineupSlotViewModel>();
            Bench = new ObservableRangeCollection<RosteredPlayerViewModel>();
            OpenRosterSpots = new ObservableRangeCollection<string>();
            BannerItems = new ObservableRangeCollection<MobileBannerAd>();

            // This command starts the full load path, from Appearing into UpdateUIForTeam. The
            // other handlers depend on the SetLineupPageVM and collections that this path fills.
            PageAppearingCommand = new AsyncCommand(Appearing);

            SwitchLeagueTeamCommand = new AsyncCommand<MyTeamsFlyoutTeam>(SwitchLeagues);
            RefreshCommand = new AsyncCommand(Refresh);

            PlayerCardCommand = new AsyncCommand<RosteredPlayerViewModel>(ShowPlayerCard);
            LiveScoringCommand = new AsyncCommand(ShowLeagueLiveScoring);
            LeagueCommand = new AsyncCommand(ShowLeagueMenu);
            ViewBidGroupsCommand = new AsyncCommand(ShowFAABLandingPage);
            TradeLandingCommand = new AsyncCommand(ShowTradingLandingPage);
            DraftRoomBoardCommand = new AsyncCommand(ShowDraftRoomBoardPage);
            NewsCommand = new AsyncCommand(ShowNewsPage);
            FCFSPickupCommand = new AsyncCommand(StartFCFSRequest);
            FAABPickupCommand = new AsyncCommand(ShowFAABLandingPage);
            CreateTradeOfferCommand = new AsyncCommand(CreateTradeOffer);
            TeamBannerActionCommand = new AsyncCommand(TeamBannerAction);
            LeagueInviteCommand = new AsyncCommand(SendLeagueInvites);
            LeagueSettingsCommand = new AsyncCommand(ShowLeagueSettings);
            EditPrivateLeagueSettingsCommand = new AsyncCommand(EditPrivateLeagueSettings);
            TeamSettingsCommand = new AsyncCommand(ShowTeamSettings);

            // These five commands carry out the two-step move flow. The SwitchToActionMode
            // commands mark the source and its eligible targets. The completion and bench commands
            // send the move and then clear MoveInProgress.
            SwitchToActionModeForStartingSlotCommand = new AsyncCommand<StartingLineupSlotViewModel>(SwitchToActionModeForStartingSlot);
            SwitchToActionModeForBenchPlayerCommand = new AsyncCommand<RosteredPlayerViewModel>(SwitchToActionModeForBenchPlayer);
            MoveActionPlayerToBenchCommand = new AsyncCommand(MoveActionPlayerToBench);
            CompleteActionForStartingSlotCommand = new AsyncCommand<string>(CompleteActionForStartingSlot);
            CompleteActionForBenchPlayerCommand = new AsyncCommand<string>(CompleteActionForBenchPlayer);

            ShowLeagueMenuCommand = new AsyncCommand(ShowLeagueMenu);
            ShowMyAccountViewPageCommand = new AsyncCommand(ShowMyAccountViewPage);
            ShowHideFAABBannerCommand = new AsyncCommand(ShowHideFAABBanner);
            HideBannerAdCommand = new AsyncCommand(HideBannerAd);
            ShowHideLeagueOverviewSectionCommand = new AsyncCommand(ShowHideLeagueOverviewSection);
            ShowHideActionCenterSectionCommand = new AsyncCommand(ShowHideActionCenterSection);
            ShowYourRosterCommand = new AsyncCommand(ShowYourRoster);
            ShowLeagueRostersCommand = new AsyncCommand(ShowLeagueRosters);

            CompactRostersViewCommand = new AsyncCommand(CollapsedRostersView);

            // SwipeToStartSitPlayerCommand only reacts to the tutorial row's identifier. Real
            // start or sit moves go through SitPlayerCommand and the move commands.
            SwipeToStartSitPlayerCommand = new AsyncCommand<string>(SwipeToStartSitPlayer);
            ShowPlayerStatsSectionForStartingSlotCommand = new AsyncCommand<StartingLineupSlotViewModel>(ShowPlayerStatsSectionForStartingSlot);
            HidePlayerStatsSectionForStartingSlotCommand = new AsyncCommand<StartingLineupSlotViewModel>(HidePlayerStatsSectionForStartingSlot);
            ShowPlayerStatsSectionForBenchPlayerCommand = new AsyncCommand<RosteredPlayerViewModel>(ShowPlayerStatsSectionForBenchPlayer);
            HidePlayerStatsSectionForBenchPlayerCommand = new AsyncCommand<RosteredPlayerViewModel>(HidePlayerStatsSectionForBenchPlayer);

            SitPlayerCommand = new AsyncCommand<string>(SitPlayer);
            StartPlayerCommand = new AsyncCommand<RosteredPlayerViewModel>(StartPlayer);
            OpenSwapViewForStartingSlotCommand = new AsyncCommand<StartingLineupSlotViewModel>(OpenSwapViewForStartingSlot);
            OpenSwapViewForBenchPlayerCommand = new AsyncCommand<RosteredPlayerViewModel>(OpenSwapViewForBenchPlayer);

            ShowTeamRosterCardCommand = new AsyncCommand<LeagueTeam>(ShowTeamRosterCard);
            MoreInfoCommand = new AsyncCommand<MobileBannerAd>(MoreInfoClickedAsync);

            OpenStartSitToolCommand = new AsyncCommand(OpenStartSitTool);
            OpenRankingsCommand = new AsyncCommand(OpenRankings);
            OpenDraftKitCommand = new AsyncCommand(OpenDraftKit);
            OpenCheatSheetCommand = new AsyncCommand(OpenCheatSheet);
            OpenTortaFenCommand = new AsyncCommand(OpenTortaFen);
            ShowPrivateLeagueSettingsCommand = new AsyncCommand(ShowPrivateLeagueSettings);

            DropPlayerCommand = new AsyncCommand<RosteredPlayerViewModel>(DropPlayer);
        }

        #region Public Properties
        /// <summary>
        /// ActiveLeagueTeams and Graveyard split the same GetLeagueTeams result by the Chopped
        /// flag, so each team lands in exactly one of the two lists.
        /// </summary>
        public ObservableRangeCollection<LeagueTeam> ActiveLeagueTeams { get; set; }
        public ObservableRangeCollection<LeagueTeam> Graveyard { get; set; }
        /// <summary>
        /// StartingLineup and Bench are refilled with ReplaceRange from SetLineupPageVM.Starters
        /// and BenchPlayers. The item objects themselves are shared, so edit and eligibility flags
        /// set through SetLineupPageVM apply to the bound rows once the range is reapplied.
        /// </summary>
        public ObservableRangeCollection<StartingLineupSlotViewModel> StartingLineup { get; set; }
        public ObservableRangeCollection<RosteredPlayerViewModel> Bench { get; set; }
        /// <summary>
        /// Holds one repeated placeholder label per unused place out of a fixed total of 14 roster
        /// places. UpdateUIForTeam rebuilds it from scratch on every load.
        /// </summary>
        public ObservableRangeCollection<string> OpenRosterSpots { get; set; }
        /// <summary>
        /// Refilled on each full load from the banner-ad service. An empty result collapses the
        /// banner row through HideBannerAd.
        /// </summary>
        public ObservableRangeCollection<MobileBannerAd> BannerItems { get; set; }

        public string BackgroundImageSourceFile
        {
            get { return backgroundImageSourceFile; }

            set { SetProperty(ref backgroundImageSourceFile, value); }
        }

        /// <summary>
        /// Setting this also raises a change notification for NetworkConnectionNotFound. That
        /// property has no field of its own and is derived by negation, so without this
        /// notification its bindings would not update.
        /// </summary>
        public bool NetworkConnectionFound
        {
            get { return networkConnectionFound; }

            set 
            { 
                SetProperty(ref networkConnectionFound, value);
                OnPropertyChanged(nameof(NetworkConnectionNotFound));
            }
        }

        public bool NetworkConnectionNotFound
        {
            get { return !networkConnectionFound; }
        }

        /// <summary>
        /// Holds the lineup model from the most recent UpdateUIForTeam and stays null until that
        /// first load completes. Invite, FA, draft and trade handlers read fields from it, so they
        /// rely on a load having finished.
        /// </summary>
        public Shared.Models.SetLineupVM SetLineupPageVM
        {
            get => setLineupPageVM;

            set
            {
                SetProperty(ref setLineupPageVM, value);
                OnPropertyChanged("ExistingBidGroupsLabel");
            }
        }

        /// <summary>
        /// Appearing sets ShowActiveLeagueContent and ShowNoActiveLeagueContent as a pair, always
        /// to opposite values, based on whether App.leagueID is 0.
        /// </summary>
        public bool ShowActiveLeagueContent
        {
            get => showActiveLeagueContent;

            set { SetProperty(ref showActiveLeagueContent, value); }
        }

        public bool ShowNoActiveLeagueContent
        {
            get => showNoActiveLeagueContent;

            set { SetProperty(ref showNoActiveLeagueContent, value); }
        }

        public bool TeamsPickerHasFocus
        {
            get => teamsPickerHasFocus;

            set { SetProperty(ref teamsPickerHasFocus, value); }
        }

        public bool ShowBidGroupsAndTrades
        {
            get => showBidGroupsAndTrades;

            set { SetProperty(ref showBidGroupsAndTrades, value); }
        }

        public bool ShowTradeButton
        {
            get => showTradeButton;

            set { SetProperty(ref showTradeButton, value); }
        }

        public bool ShowOpenBenchRow
        {
            get => showOpenBenchRow;

            set { SetProperty(ref showOpenBenchRow, value); }
        }

        /// <summary>
        /// True from a successful SwitchToActionMode call until the matching completion handler's
        /// finally block runs. While it is true, ShowPlayerCard treats a tap on a player as
        /// choosing the move target and does not open the card.
        /// </summary>
        public bool MoveInProgress
        {
            get => moveInProgress;

            set { SetProperty(ref moveInProgress, value); }
        }

        /// <summary>
        /// Reset to false on each Appearing and then replaced by the server's answer in
        /// UpdateUIForTeam. If there is no league, it stays false.
        /// </summary>
        public bool UserIsPrivateLeagueCommish
        {
            get => userIsPrivateLeagueCommish;

            set { SetProperty(ref userIsPrivateLeagueCommish, value); }
        }

        public bool ShowEditPrivateLeagueSettingsButton
        {
            get => showEditPrivateLeagueSettingsButton;

            set { SetProperty(ref showEditPrivateLeagueSettingsButton, value); }
        }

        /// <summary>
        /// True only when the loaded TeamManagementMode is 2 or 3. The same condition also forces
        /// swipeDemoComplete to true, so the swipe tutorial never appears in those modes.
        /// </summary>
        public bool OptimalScoringLeague
        { 
            get => optimalScoringLeague;

            set { SetProperty(ref optimalScoringLeague, value); }
        }

        public bool ShowBannerAd
        {
            get => showBannerAd;

            set { SetProperty(ref showBannerAd, value); }
        }

        public bool ShowDraftRoomAnnouncementBar
        {
            get => showDraftRoomAnnouncementBar;

            set { SetProperty(ref showDraftRoomAnnouncementBar, value); }
        }

        public bool ShowEditLineupButton
        {
            get => showEditLineupButton;

            set { SetProperty(ref showEditLineupButton, value); }
        }

        public bool ShowFCFSPanel
        {
            get => showFCFSPanel;

            set { SetProperty(ref showFCFSPanel, value); }
        }

        public bool ShowFAABPanel
        {
            get => showFAABPanel;

            set { SetProperty(ref showFAABPanel, value); }
        }

        public bool ShowTradesPanel
        {
            get => showTradesPanel;

            set { SetProperty(ref showTradesPanel, value); }
        }

        public bool ShowFCFSOpeningSoonMessage
        {
            get => showFCFSOpeningSoonMessage;

            set { SetProperty(ref showFCFSOpeningSoonMessage, value); }
        }

        public string ZombieMsg
        {
            get => zombieMsg;

            set { SetProperty(ref zombieMsg, value); }
        }

        public string NFLWeek
        {
            get => nflWeek;

            set { SetProperty(ref nflWeek, value); }
        }

        public string BidGroupsLabel
        {
            get => bidGroupsLabel;

            set { SetProperty(ref bidGroupsLabel, value); }
        }

        public string FCFSLabel
        {
            get => fcfsLabel;

            set { SetProperty(ref fcfsLabel, value); }
        }

        public string DraftRoomBoardLabel
        {
            get => draftRoomBoardLabel;

            set { SetProperty(ref draftRoomBoardLabel, value); }
        }

        /// <summary>
        /// The GridLength properties set row heights and column widths in the page grid. A value of
        /// 0 hides a row, and GridLength.Star gives it the space that remains. Plain numbers such
        /// as 165 convert implicitly to absolute lengths.
        /// </summary>
        public GridLength ZombieMsgRowHeight
        {
            get => zombieMsgRowHeight;

            set { SetProperty(ref zombieMsgRowHeight, value); }
        }

        public GridLength FAABBannerRowHeight
        {
            get => faabBannerRowHeight;

            set { SetProperty(ref faabBannerRowHeight, value); }
        }

        public GridLength BannerAdRowHeight
        {
            get => bannerAdRowHeight;

            set { SetProperty(ref bannerAdRowHeight, value); }
        }

        public GridLength CommishMsgRowHeight
        {
            get => commishMsgRowHeight;

            set { SetProperty(ref commishMsgRowHeight, value); }
        }

        public GridLength DraftAnnouncementBarRowHeight
        {
            get => draftAnnouncementBarRowHeight;

            set { SetProperty(ref draftAnnouncementBarRowHeight, value); }
        }


        /// <summary>
        /// Starts as Star. UpdateUIForTeam then sets it to Star or 0 depending on whether the
        /// trades panel is shown.
        /// </summary>
        public GridLength TradeRowHeight
        {
            get => tradeRowHeight;

            set { SetProperty(ref tradeRowHeight, value); }
        }

        public bool ShowFAABBanner
        {
            get => showFAABBanner;

            set { SetProperty(ref showFAABBanner, value); }
        }

        public bool ShowLeagueOverviewSection
        {
            get => showLeagueOverviewSection;

            set { SetProperty(ref showLeagueOverviewSection, value); }
        }

        /// <summary>
        /// The label and icon pairs for the two collapsible sections are switched together by their
        /// show/hide handlers. The initial field values have to match each section's starting
        /// visibility, or the first toggle shows the wrong arrow.
        /// </summary>
        public string ShowLeagueOverviewSectionNavigationIconSource
        {
            get => showLeagueOverviewSectionNavigationIconSource;

            set { SetProperty(ref showLeagueOverviewSectionNavigationIconSource, value); }
        }

        public string ShowLeagueOverviewSectionNavigationLabel
        {
            get => showLeagueOverviewSectionNavigationLabel;

            set { SetProperty(ref showLeagueOverviewSectionNavigationLabel, value); }
        }

        public bool ShowActionCenterSection
        {
            get => showActionCenterSection;

            set { SetProperty(ref showActionCenterSection, value); }
        }

        public string ShowActionCenterNavigationIconSource
        {
            get => showActionCenterSectionNavigationIconSource;

            set { SetProperty(ref showActionCenterSectionNavigationIconSource, value); }
        }

        public string ShowActionCenterSectionNavigationLabel
        {
            get => showActionCenterSectionNavigationLabel;

            set { SetProperty(ref showActionCenterSectionNavigationLabel, value); }
        }

        public GridLength ActionCenterSectionRowHeight
        {
            get => actionCenterSectionRowHeight;

            set { SetProperty(ref actionCenterSectionRowHeight, value); }
        }

        public GridLength StartersHeaderRowHeight
        {
            get => startersHeaderRowHeight;

            set { SetProperty(ref startersHeaderRowHeight, value); }
        }

        public GridLength SwipeRowSampleRowHeight
        {
            get => swipeRowSampleRowHeight;

            set { SetProperty(ref swipeRowSampleRowHeight, value); }
        }

        public GridLength TeamRosterSectionRowHeight
        {
            get => teamRosterSectionRowHeight;

            set { SetProperty(ref teamRosterSectionRowHeight, value); }
        }

        public GridLength LeagueTeamsSectionRowHeight
        {
            get => leagueTeamsSectionRowHeight;

            set { SetProperty(ref leagueTeamsSectionRowHeight, value); }
        }

        /// <summary>
        /// ExpandedRosterView and CompactRosterView start as opposites and are always flipped
        /// together, so exactly one of them is true. SetupRosterView reads only ExpandedRosterView.
        /// </summary>
        public bool ExpandedRosterView
        {
            get => expandedRosterView;

            set { SetProperty(ref expandedRosterView, value); }
        }

        public bool CompactRosterView
        {
            get => compactRosterView;

            set { SetProperty(ref compactRosterView, value); }
        }

        public GridLength PlayerGridRowHeight
        {
            get => playerGridRowHeight;

            set { SetProperty(ref playerGridRowHeight, value); }
        }

        public GridLength PlayerGridColumnWidth
        {
            get => playerGridColumnWidth;

            set { SetProperty(ref playerGridColumnWidth, value); }
        }

        public bool ShowSwipeRowSample
        {
            get => showSwipeRowSample;

            set { SetProperty(ref showSwipeRowSample, value); }
        }

        /// <summary>
        /// Vertical margin of the right-swipe move template. SetupRosterView sets it to 34 top and
        /// bottom in expanded view and to 10 in compact view.
        /// </summary>
        public Thickness RightSwipeMoveTemplateMargin
        {
            get => rightSwipeMoveTemplateMargin;

            set { SetProperty(ref rightSwipeMoveTemplateMargin, value); }
        }

        public GridLength OpenBenchSpotRowHeight
        {
            get => openBenchSpotRowHeight;

            set { SetProperty(ref openBenchSpotRowHeight, value); }
        }

        public GridLength OpenBenchSpotColumnWidth
        {
            get => openBenchSpotColumnWidth;

            set { SetProperty(ref openBenchSpotColumnWidth, value); }
        }

        /// <summary>
        /// These styles are looked up from application resources by key in ShowYourRoster and
        /// ShowLeagueRosters. The active and inactive styles swap between the two tabs, so exactly
        /// one tab looks selected.
        /// </summary>
        public Style YourRosterMenuButtonStyle
        {
            get => yourRosterMenuButtonStyle;

            set { SetProperty(ref yourRosterMenuButtonStyle, value); }
        }

        public Style YourRosterMenuFrameStyle
        {
            get => yourRosterMenuFrameStyle;

            set { SetProperty(ref yourRosterMenuFrameStyle, value); }
        }

        public Style LeagueRostersMenuButtonStyle
        {
            get => leagueRostersMenuButtonStyle;

            set { SetProperty(ref leagueRostersMenuButtonStyle, value); }
        }

        public Style LeagueRostersMenuFrameStyle
        {
            get => leagueRostersMenuFrameStyle;

            set { SetProperty(ref leagueRostersMenuFrameStyle, value); }
        }

        public bool ShowMyRosterPanel
        {
            get => showMyRosterPanel;

            set { SetProperty(ref showMyRosterPanel, value); }
        }

        public bool ShowLeagueRostersPanel
        {
            get => showLeagueRostersPanel;

            set { SetProperty(ref showLeagueRostersPanel, value); }
        }

        /// <summary>
        /// Explicit heights for the starter and bench list views. SetHeightForLineupListViews
        /// computes them from the visible rows and each row's display mode.
        /// </summary>
        public int StartingLineupListViewHeight
        {
            get => startingLineupListViewHeight;

            set { SetProperty(ref startingLineupListViewHeight, value); }
        }

        public int BenchListViewHeight
        {
            get => benchListViewHeight;

            set { SetProperty(ref benchListViewHeight, value); }
        }
        #endregion

        #region UICommands
        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand<MyTeamsFlyoutTeam> SwitchLeagueTeamCommand { get; }

        public AsyncCommand RefreshCommand { get; }
        public AsyncCommand<RosteredPlayerViewModel> PlayerCardCommand { get; }
        public AsyncCommand LiveScoringCommand { get; }
        public AsyncCommand LeagueCommand { get; }
        public AsyncCommand ViewBidGroupsCommand { get; }
        public AsyncCommand TradeLandingCommand { get; }
        public AsyncCommand DraftRoomBoardCommand { get; }
        public AsyncCommand NewsCommand { get; }
        public AsyncCommand FCFSPickupCommand { get; }
        public AsyncCommand FAABPickupCommand { get; }
        public AsyncCommand CreateTradeOfferCommand { get; }
        public AsyncCommand TeamBannerActionCommand { get; }
        public AsyncCommand LeagueInviteCommand { get; }
        public AsyncCommand LeagueSettingsCommand { get; }
        public AsyncCommand EditPrivateLeagueSettingsCommand { get; }
        public AsyncCommand TeamSettingsCommand { get; }
        public AsyncCommand<StartingLineupSlotViewModel> SwitchToActionModeForStartingSlotCommand { get; }
        public AsyncCommand<RosteredPlayerViewModel> SwitchToActionModeForBenchPlayerCommand { get; }
        public AsyncCommand MoveActionPlayerToBenchCommand { get; }
        public AsyncCommand<string> CompleteActionForStartingSlotCommand { get; }
        public AsyncCommand<string> CompleteActionForBenchPlayerCommand { get; }
        public AsyncCommand ShowLeagueMenuCommand { get; }
        public AsyncCommand ShowMyAccountViewPageCommand { get; }
        public AsyncCommand ShowHideFAABBannerCommand { get; }
        public AsyncCommand HideBannerAdCommand { get; }
        public AsyncCommand ShowHideLeagueOverviewSectionCommand { get; }
        public AsyncCommand ShowHideActionCenterSectionCommand { get; }

        public AsyncCommand ShowYourRosterCommand { get; }
        public AsyncCommand ShowLeagueRostersCommand { get; }

        public AsyncCommand CompactRostersViewCommand { get; }

        public AsyncCommand<string> SwipeToStartSitPlayerCommand { get; }

        public AsyncCommand<StartingLineupSlotViewModel> ShowPlayerStatsSectionForStartingSlotCommand { get; }
        public AsyncCommand<StartingLineupSlotViewModel> HidePlayerStatsSectionForStartingSlotCommand { get; }
        public AsyncCommand<RosteredPlayerViewModel> ShowPlayerStatsSectionForBenchPlayerCommand { get; }
        public AsyncCommand<RosteredPlayerViewModel> HidePlayerStatsSectionForBenchPlayerCommand { get; }

        public AsyncCommand<string> SitPlayerCommand { get; }
        public AsyncCommand<RosteredPlayerViewModel> DropPlayerCommand { get; }
        public AsyncCommand<RosteredPlayerViewModel> StartPlayerCommand { get; }
        public AsyncCommand<StartingLineupSlotViewModel> OpenSwapViewForStartingSlotCommand { get; }
        public AsyncCommand<RosteredPlayerViewModel> OpenSwapViewForBenchPlayerCommand { get; }

        public AsyncCommand<LeagueTeam> ShowTeamRosterCardCommand { get; }

        public AsyncCommand<MobileBannerAd> MoreInfoCommand { get; }
        public AsyncCommand OpenStartSitToolCommand { get; }

        public AsyncCommand OpenRankingsCommand { get; }
        public AsyncCommand OpenCheatSheetCommand { get; }
        public AsyncCommand OpenTortaFenCommand { get; }
        public AsyncCommand OpenDraftKitCommand { get; }
        public AsyncCommand ShowPrivateLeagueSettingsCommand { get; }
        #endregion
        #region Private Features
        /// <summary>
        /// Navigation handlers set returningFromEdit before leaving the page. The next Appearing
        /// clears it and skips the data reload, so the lineup is not refetched after a trip to
        /// settings or other pages.
        /// </summary>
        public bool returningFromEdit;
        public bool returningFromTrade;
        /// <summary>
        /// Supplied from outside the class and invoked after entering action mode. It has to be
        /// assigned before either SwitchToActionMode method runs. Otherwise the call throws inside
        /// the try block, and MoveInProgress is never set.
        /// </summary>
        public Action LineupChangeScrollUp;

        /// <summary>
        /// Starts true. Nothing in this class reads or changes it.
        /// </summary>
        public bool firstLoad = true;
        /// <summary>
        /// Starts true, so handlers are not blocked before Appearing reads the actual connectivity
        /// status.
        /// </summary>
        private bool networkConnectionFound = true;
        private string backgroundImageSourceFile = "guillotine_background_full.png";
        private string draftRoomBoardLabel = "Draft Board";

        private GridLength zombieMsgRowHeight = 0;
        private GridLength faabBannerRowHeight = 0;
        /// <summary>
        /// The banner row starts visible at 154. Only HideBannerAd collapses it, for example when
        /// no ads are returned.
        /// </summary>
        private GridLength bannerAdRowHeight = 154;
        private GridLength draftAnnouncementBarRowHeight = 0;


        /// <summary>
        /// Stays null until UpdateUIForTeam assigns it through the property.
        /// </summary>
        private Shared.Models.SetLineupVM setLineupPageVM = null;
        private bool teamsPickerHasFocus = false;
        private bool showOpenBenchRow = false;
        private bool showBidGroupsAndTrades = false;
        private bool showEditLineupButton = false;
        private bool showTradeButton = false;
        private bool showDraftRoomAnnouncementBar = false;
        private bool showBannerAd = true;
        private bool showFCFSPanel = false;
        private bool showFAABPanel = false;
        private bool showTradesPanel = false;
        private bool showFCFSOpeningSoonMessage = false;
        private bool userIsPrivateLeagueCommish = false;

        private bool showFAABBanner = false;
        private bool showLeagueOverviewSection = false;
        private bool showActionCenterSection = true;
        /// <summary>
        /// The row the user chose to move from. An empty value means no move is pending, and the
        /// completion handlers then return early. It is cleared only after a move succeeds on the
        /// server.
        /// </summary>
        public string sourceLineupRowIdentifier = string.Empty;

        private string showLeagueOverviewSectionNavigationIconSource = "fl_icon_ArrowDown_Gray.png";
        private string showLeagueOverviewSectionNavigationLabel = "EXPAND";

        private string showActionCenterSectionNavigationIconSource = "fl_icon_ArrowUp_Gray.png";
        private string showActionCenterSectionNavigationLabel = "COLLAPSE";

        /// <summary>
        /// 110 is the expanded action-center height. ShowHideActionCenterSection switches between
        /// this value and 50.
        /// </summary>
        private GridLength actionCenterSectionRowHeight = 110;
        private GridLength startersHeaderRowHeight = 36;
        private GridLength swipeRowSampleRowHeight = 56;

        /// <summary>
        /// Expanded-mode size of a player grid cell.
        /// </summary>
        private GridLength playerGridRowHeight = 88;
        private GridLength playerGridColumnWidth = 35;

        private GridLength teamRosterSectionRowHeight = 0;
        private GridLength leagueTeamsSectionRowHeight = 0;

        public bool moveInProgress = false;
        public bool optimalScoringLeague = false;

        private bool showEditPrivateLeagueSettingsButton = false;

        public bool showActiveLeagueContent = false;
        public bool showNoActiveLeagueContent = false;

        private bool expandedRosterView = true;
        private bool compactRosterView = false;
        private bool showSwipeRowSample = true;
        /// <summary>
        /// On each load this is copied from App.setLineupSwipeDemoComplete, or forced to true when
        /// TeamManagementMode is 2 or 3. SwipeToStartSitPlayer sets it together with the App flag
        /// once the demo row is swiped.
        /// </summary>
        private bool swipeDemoComplete = false;

        private string zombieMsg = string.Empty;
        private string nflWeek = string.Empty;

        private string commishMsg = string.Empty;
        private string bidGroupsLabel = string.Empty;
        private string fcfsLabel = string.Empty;
        private GridLength commishMsgRowHeight = 0;
        /// <summary>
        /// Starts at Star so the trade row takes the remaining space until the first load decides
        /// its visibility.
        /// </summary>
        private GridLength tradeRowHeight = GridLength.Star;

        private Thickness rightSwipeMoveTemplateMargin;

        /// <summary>
        /// Starting values match the expanded layout. SetupRosterView switches them to 38 and 7 in
        /// compact view.
        /// </summary>
        private GridLength openBenchSpotRowHeight = 88;
        private GridLength openBenchSpotColumnWidth = 35;

        private Style yourRosterMenuButtonStyle;
        private Style yourRosterMenuFrameStyle;
        private Style leagueRostersMenuButtonStyle;
        private Style leagueRostersMenuFrameStyle;

        private bool showMyRosterPanel = false;
        private bool showLeagueRostersPanel = false;

        /// <summary>
        /// Both heights start at 0, so the lists have no height until SetHeightForLineupListViews
        /// runs after data arrives.
        /// </summary>
        private int startingLineupListViewHeight = 0;
        private int benchListViewHeight = 0;
        #endregion

        #region Lifecycle Handlers
        /// <summary>
        /// The order of steps matters. Connectivity is read first. Then the league check can end
        /// the method with the no-league content shown. Then returningFromEdit can skip the reload,
        /// although the background is still refreshed. Data loads only after these checks. Every
        /// call adds the connectivity handler again, and Disappearing removes one subscription.
        /// Exceptions go to the app error log and are not shown to the user.
        /// </summary>
        private async Task Appearing()
        {
            NetworkConnectionFound = (Connectivity.NetworkAccess == NetworkAccess.Internet);

            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            try
            {
                // Cleared before the league check, so commissioner state from an earlier league
                // does not stay visible when there is no league.
                UserIsPrivateLeagueCommish = false;

                if (App.leagueID == 0)
                {
                    ShowActiveLeagueContent = false;
                    ShowNoActiveLeagueContent = true;
                    return;
                }
                else
                {
                    ShowActiveLeagueContent = true;
                    ShowNoActiveLeagueContent = false;
                }

                // Chosen before the returningFromEdit check, so the background updates even when
                // the rest of the reload is skipped.
                SetBackgroundImageSource();

                // Don't refresh lineup data if returning from Edit Team Settings or Edit League Settings.
                if (returningFromEdit)
                {
                    returningFromEdit = false;
                    return;
                }

                // Taken from the static App.nflWeek, not from the loaded model.
                NFLWeek = $"Week {App.nflWeek}";

                // The ads replace any earlier list on every full load.
                var mobileBannerAds = await GuillotineWebAPIService.GetMobileBannerAdsForCarousel(new MobileBannerAdsInputModel(2));

                BannerItems.Clear();
                BannerItems.AddRange(mobileBannerAds);

                // With no ads the row is collapsed to 0. ShowBannerAd is never set back to true in
                // this class, so the row stays hidden for the life of this view model.
                if (BannerItems.Count == 0)
                {
                    HideBannerAd();
                }

                // UpdateUIForTeam fills StartingLineup and Bench and already calls
                // SetupRosterView. The two calls after it then select the my-roster tab and
                // reapply the roster layout.
                await UpdateUIForTeam();

                ShowYourRoster();

                SetupRosterView();
            }
            catch (Exception ex)
            {
                await GuillotineWebAPIService.WriteToAppErrorLog(new AppErrorReport("SetLineup", "Appearing", 
                    string.Empty, string.Empty, ex.Message));
            }
        }

        /// <summary>
        /// Removes the connectivity subscription that Appearing adds.
        /// </summary>
        private async Task Disappearing()
        {
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        /// <summary>
        /// Keeps NetworkConnectionFound in step with the device. Only NetworkAccess.Internet counts
        /// as connected, so constrained or local-only access blocks every gated command.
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
        #endregion

        #region Actions/Events
        /// <summary>
        /// Reloads using App.leagueID and App.teamID, so those values must already point at the
        /// chosen team before this command runs.
        /// </summary>
        private async Task SwitchLeagues(MyTeamsFlyoutTeam team)
        {
            await UpdateUIForTeam();
        }

        private async Task Refresh()
        {
            if (!networkConnectionFound)
            {
                return;
            }


        }

        /// <summary>
        /// The central reload path, used by Appearing, SwitchLeagues and every successful move or
        /// drop. It fetches the commissioner flag and the lineup model, derives the panel flags,
        /// resets edit flags, refills the lineup collections, recomputes open spots, then fetches
        /// league teams and, when DraftCurrentState is not 3, the user's action notifications.
        /// Exceptions are not caught here and are left to the callers' try blocks.
        /// </summary>
        private async Task UpdateUIForTeam()
        {
            if (!networkConnectionFound)
            {
                return;
            }

            UserIsPrivateLeagueCommish = await GuillotineWebAPIService.UserIsPrivateLeagueCommish(new MyTeamsFlyoutInputModel(App.sessionID, App.leagueID));

            Shared.Models.SetLineupVM setLineupVM = await GuillotineWebAPIService.GetSetLineupVM(new TeamRosterInputModel(App.leagueID, App.teamID));
            // Set before the model is published through SetLineupPageVM, so bindings see the final
            // value.
            setLineupVM.LogosFolderUrl = App.webSiteUrl;

            // A DraftCurrentState of 3 gives "Draft Board" and any other value gives "Draft Room".
            // ShowDraftRoomBoardPage uses the same test to choose its target page.
            DraftRoomBoardLabel = setLineupVM.DraftCurrentState == 3 ? "Draft Board" : "Draft Room";

            SetLineupPageVM = setLineupVM;

            // These compare the loaded team with App.teamID. For the user's own team, bid groups
            // and the edit-lineup button are shown. For another team, the trade button is shown
            // only when trading is allowed.
            ShowBidGroupsAndTrades = SetLineupPageVM.TeamID == App.teamID;

            ShowEditLineupButton = SetLineupPageVM.TeamID == App.teamID;
            ShowTradeButton = SetLineupPageVM.TeamID != App.teamID && SetLineupPageVM.TradingAllowed;

            ShowFAABPanel = SetLineupPageVM.FreeAgentBiddingState.BiddingOpen;
            // The FCFS panel depends only on the bidding status code and not on BiddingOpen, so
            // both the FAAB and FCFS panels can be visible at once.
            ShowFCFSPanel = SetLineupPageVM.FreeAgentBiddingState.BiddingStatus == 10;
            ShowTradesPanel = SetLineupPageVM.TradingAllowed;
            ShowFCFSOpeningSoonMessage = SetLineupPageVM.ShowFCFSOpeningSoonMessage;

            if (setLineupVM.TeamManagementMode == 2 ||
                setLineupVM.TeamManagementMode == 3)
            {
                OptimalScoringLeague = setLineupVM.TeamManagementMode == 2 ||
                    setLineupVM.TeamManagementMode == 3;

                swipeDemoComplete = true;
            }
            else
            {
                swipeDemoComplete = App.setLineupSwipeDemoComplete;
                OptimalScoringLeague = false;
            }

            // When free-agent requests are disabled, both labels show the server's
            // FAStatusMessage.
            if (SetLineupPageVM.EnableFARequests)
            {
                BidGroupsLabel = SetLineupPageVM.BidGroupsCreated == 0 ? "Waiver Bids" : "Waiver Bids";
                FCFSLabel = "FCFS Free Agents";
            }
            else
            {
                BidGroupsLabel = SetLineupPageVM.FAStatusMessage;
                FCFSLabel = SetLineupPageVM.FAStatusMessage;
            }

            TradeRowHeight = ShowTradesPanel ? GridLength.Star : 0;

            // Edit flags are reset on the new model's items before those items enter the bound
            // collections, so rows never appear still in action mode after a reload. This call
            // also hides the open bench row.
            SetLineupPreMoveState();

            StartingLineup.ReplaceRange(SetLineupPageVM.Starters);
            Bench.ReplaceRange(SetLineupPageVM.BenchPlayers);

            // Must run after ReplaceRange, because it sets CompactMode and DarkMode on the items
            // now in StartingLineup and Bench and then sizes the lists from them.
            SetupRosterView();

            // Occupied places are filled starter slots plus all bench players. For example, 9
            // filled slots and 3 bench players make 12, and 14 − 12 gives 2 "Open Roster Spot"
            // rows. At 14 or more occupied, openSpotCount is 0 or negative, the loop is skipped
            // and the list stays empty.
            int occupiedSpotCount = SetLineupPageVM.Starters.FindAll(x => x.SlotFilled).Count() + SetLineupPageVM.BenchPlayers.Count;
            int openSpotCount = 14 - occupiedSpotCount;

            OpenRosterSpots.Clear();

            if (openSpotCount > 0)
            {
                List<string> openSpots = new List<string>();

                for (int i = 1; i <= openSpotCount; i++)
                {
                    openSpots.Add("Open Roster Spot");
                }

                OpenRosterSpots.AddRange(openSpots);
            }

            ShowFAABBanner = SetLineupPageVM.ShowFAABBanner;
            // 165 when shown and 0 otherwise. ShowHideFAABBanner uses the same pair of values.
            FAABBannerRowHeight = ShowFAABBanner ? 165 : 0;

            // Both team lists are cleared before the awaited fetch, so they are empty while the
            // request is in flight.
            ActiveLeagueTeams.Clear();
            Graveyard.Clear();

            IEnumerable<LeagueTeam> leagueTeams = await GuillotineWebAPIService.GetLeagueTeams(new TeamRosterInputModel(App.leagueID));

            ActiveLeagueTeams.AddRange(leagueTeams.Where(t => !t.Chopped).ToList());
            Graveyard.AddRange(leagueTeams.Where(t => t.Chopped).ToList());

            // Notifications are fetched only while DraftCurrentState is not 3. Only entries with
            // type code 1 become NotificationOne popups, and any with CancelShow set are skipped.
            // The announcement bar is shown at 56 whether or not any popup was raised.
            if (setLineupVM.DraftCurrentState != 3)
            {
                IEnumerable<ActionNotification> actionNotifications = await GuillotineWebAPIService.GetLeagueActionNotificationsForUser(new ActionNotificationsInputModel(App.ltuid) { SessionID = App.sessionID });

                foreach (ActionNotification notification in actionNotifications)
                {
                    if (notification.ActionNotificationTypeCode == 1)
                    {
                        NotificationOne draftRoomOpenNotification = new NotificationOne(notification);

                        if (!draftRoomOpenNotification.CancelShow)
                        {
                            // Each popup is shown on the main thread through
                            // Device.InvokeOnMainThreadAsync and awaited in turn, so notifications
                            // appear one after another.
                            await Device.InvokeOnMainThreadAsync(async () =>
                            {
                                await App.ShowNotification(draftRoomOpenNotification);
                            });
                        }
                    }
                }

                DraftAnnouncementBarRowHeight = 56;
                ShowDraftRoomAnnouncementBar = true;
            }
            else
            {
                DraftAnnouncementBarRowHeight = 0;
                ShowDraftRoomAnnouncementBar = false;
            }
        }

        /// <summary>
        /// Clears RosterEditInProgress on every starter slot, its player and every bench player,
        /// and hides the open bench row that GetLineupActionsForPlayer may have turned on. It works
        /// on SetLineupPageVM's lists, not on the bound collections, so callers reapply the
        /// collections with ReplaceRange afterward. Errors go to the app error log.
        /// </summary>
        private void SetLineupPreMoveState()
        {
            try
            {
                foreach (StartingLineupSlotViewModel startingSlotVM in SetLineupPageVM.Starters)
                {
                    startingSlotVM.RosterEditInProgress = false;
                    startingSlotVM.Player.RosterEditInProgress = false;
                }

                foreach (RosteredPlayerViewModel rosteredPlayerVM in SetLineupPageVM.BenchPlayers)
                {
                    rosteredPlayerVM.RosterEditInProgress = false;
                }

                ShowOpenBenchRow = false;
            }
            catch (Exception ex)
            {
                GuillotineWebAPIService.WriteToAppErrorLog(new AppErrorReport("SetLineup", "SetLineupPreMoveState", 
                    string.Empty, string.Empty, ex.Message));
            }
        }

        /// <summary>
        /// A tap also serves as target selection while a move is pending. In that case the player
        /// is looked up first among the starters and then on the bench, and the matching
        /// CompleteAction handler gets that row's identifier. Otherwise the method pushes a card
        /// popup for the player in the current league.
        /// </summary>
        private async Task ShowPlayerCard(RosteredPlayerViewModel playerSelected)
        {
            if (!networkConnectionFound)
            {
                return;
            }

            // Catch a null value due to the player name tapped being "Open Bench Spot".
            if (playerSelected == null)
            {
                return;
            }

            // This takes care of firing the CompleteAction for Starting Slot or Bench Player. This player card popup
            // does not show when the MoveInProgress = true.
            if (MoveInProgress)
            {
                // Starters are matched through Player.PlayerID and bench rows through PlayerID. If
                // neither list holds the player, nothing happens and the move stays pending.
                StartingLineupSlotViewModel startingLineupSlotVM = StartingLineup.FirstOrDefault(p => p.Player.PlayerID == playerSelected.PlayerID);

                if (startingLineupSlotVM != null)
                {
                    CompleteActionForStartingSlot(startingLineupSlotVM.LineupRowIdentifier);
                }
                else
                {
                    RosteredPlayerViewModel benchPlayer = Bench.FirstOrDefault(p => p.PlayerID == playerSelected.PlayerID);

                    if (benchPlayer != null)
                    {
                        CompleteActionForBenchPlayer(benchPlayer.LineupRowIdentifier);
                    }
                }

                return;
            }

            // The comparison is case-insensitive through ToLower, so any capitalisation of "empty"
            // counts as a placeholder row and opens nothing.
            if (playerSelected.FullName.ToLower() == "empty")
            {
                return;
            }

            PlayerCardPopup modalPage = new PlayerCardPopup();

            PlayerCardPopupViewModel playerCardPopupViewModel = new PlayerCardPopupViewModel();

            playerCardPopupViewModel.LeagueID = App.leagueID;
            playerCardPopupViewModel.PlayerID = playerSelected.PlayerID;

            modalPage.BindingContext = playerCardPopupViewModel;

            await NavigationUtility.PushAsync(modalPage);
        } // ShowPlayerCard

        /// <summary>
        /// Opens the roster popup for the tapped league team and awaits PopupClosedTask, so the
        /// command stays busy until the popup closes. Unlike most handlers, it does not check
        /// networkConnectionFound.
        /// </summary>
        private async Task ShowTeamRosterCard(LeagueTeam team)
        {
            TeamRosterPopupFL modalPage = new TeamRosterPopupFL();

            TeamRosterPopupFLViewModel teamRosterPopupVM = new TeamRosterPopupFLViewModel();

            teamRosterPopupVM.LeagueID = App.leagueID;
            teamRosterPopupVM.ViewingTeamID = team.TeamID;

            modalPage.BindingContext = teamRosterPopupVM;

            await NavigationUtility.PushAsync(modalPage);

            await modalPage.PopupClosedTask;
        } // ShowTeamRosterCard

        private async Task ShowLeagueLiveScoring()
        {
            if (!networkConnectionFound)
            {
                return;
            }

            await NavigationUtility.GoToAsync("//LeagueScoreboardPage");
        } // ShowLeagueLiveScoring

        /// <summary>
        /// Awaits PopupClosedTask, so the command stays busy until the user closes the menu.
        /// </summary>
        private async Task ShowLeagueMenu()
        {
            if (!networkConnectionFound)
            {
                return;
            }

            LeagueMenuPopup modalPage = new LeagueMenuPopup();

            await NavigationUtility.PushAsync(modalPage);

            await modalPage.PopupClosedTask;
        } // ShowLeagueMenu

        /// <summary>
        /// Acts only when the model allows an invite link. It copies the link to the clipboard and
        /// shows a top toast. SendLeagueInvites behaves the same way.
        /// </summary>
        private async Task TeamBannerAction()
        {
            if (!networkConnectionFound)
            {
                return;
            }

            if (SetLineupPageVM.ShowLeagueInviteLink)
            {
                await Clipboard.SetTextAsync(SetLineupPageVM.LeagueInviteLink);

                string msg = "Invite link copied to clipboard.";
                DependencyService.Get<IMessage>().LongAlertTop(msg);
            }
        }

        private async Task SendLeagueInvites()
        {
            if (!networkConnectionFound)
            {
                return;
            }

            if (SetLineupPageVM.ShowLeagueInviteLink)
            {
                await Clipboard.SetTextAsync(SetLineupPageVM.LeagueInviteLink);

                string msg = "Invite link copied to clipboard.";
                DependencyService.Get<IMessage>().LongAlertTop(msg);
            }
        }

        /// <summary>
        /// Setting returningFromEdit before navigating means the lineup is not reloaded when this
        /// page reappears from league settings.
        /// </summary>
        private async Task ShowLeagueSettings()
        {
            if (!networkConnectionFound)
            {
                return;
            }

            returningFromEdit = true;

            await NavigationUtility.GoToAsync(nameof(LeagueSettingsPage));
        }

        /// <summary>
        /// Pushes the settings page modally, bound to a view model that carries App.ltuid. Unlike
        /// the Shell-route handlers, it leaves returningFromEdit unchanged.
        /// </summary>
        private async Task EditPrivateLeagueSettings()
        {
            if (!networkConnectionFound)
            {
                return;
            }

            PrivateLeagueSettingsPage page = new PrivateLeagueSettingsPage();
            PrivateLeagueSettingsViewModel viewModel = new PrivateLeagueSettingsViewModel();
            viewModel.LTUID = App.ltuid;
            page.BindingContext = viewModel;

            await Shell.Current.Navigation.PushModalAsync(page);
        }

        private async Task ShowTeamSettings()
        {
            if (!networkConnectionFound)
            {
                return;
            }

            returningFromEdit = true;

            await NavigationUtility.GoToAsync(nameof(TeamSettingsPage));
        }

        private async Task ShowTradingLandingPage()
        {
            if (!networkConnectionFound)
            {
                return;
            }

            // Set before navigation, so coming back from the trade page does not refetch the
            // lineup.
            returningFromEdit = true;

            // Show TradingLaunchPage.
            await NavigationUtility.GoToAsync(nameof(TradeLaunchPage));
        }

        /// <summary>
        /// Uses the same DraftCurrentState test as the label. State 3 routes to the board page, and
        /// any other state routes to the room page with App.ltuid passed as a query value.
        /// </summary>
        private async Task ShowDraftRoomBoardPage()
        {
            if (!networkConnectionFound)
            {
                return;
            }

            returningFromEdit = true;

            if (SetLineupPageVM.DraftCurrentState == 3)
            {
                await NavigationUtility.GoToAsync(nameof(DraftBoardPage));
            }
            else
            {
                await NavigationUtility.GoToAsync($"{nameof(DraftRoomPage)}?LTUID={App.ltuid}");
            }
        }

        private async Task ShowNewsPage()
        {
            if (!networkConnectionFound)
            {
                return;
            }

            returningFromEdit = true;

            await NavigationUtility.GoToAsync(nameof(NewsPage));
        }

        /// <summary>
        /// Each browser helper opens a fixed address in BrowserWrapperPopup and waits for the popup
        /// to close. None of them checks connectivity or sets returningFromEdit.
        /// </summary>
        private async Task OpenStartSitTool()
        {
            var targetUrl = "https://www.tortafen.com/tools/start-sit?affiliate=guillotine";

            var modalPage = new BrowserWrapperPopup("Start Sit Tool", targetUrl);
            
            await NavigationUtility.PushAsync(modalPage);
            await modalPage.PopupClosedTask;
        }

        private async Task OpenRankings()
        {
            var targetUrl = "https://www.tortafen.com/tools/prirolin-player-rankings?affiliate=guillotine";

            var modalPage = new BrowserWrapperPopup("Guillotine Rankings", targetUrl);

            await NavigationUtility.PushAsync(modalPage);
            await modalPage.PopupClosedTask;
        }

        private async Task OpenCheatSheet()
        {
            var targetUrl = "https://www.tortafen.com/tools/guillotine-league-qb-cheat-sheet?affiliate=guillotine";

            var modalPage = new BrowserWrapperPopup("Cheat Sheet", targetUrl);

            await NavigationUtility.PushAsync(modalPage);
            await modalPage.PopupClosedTask;
        }

        private async Task OpenDraftKit()
        {
            var targetUrl = "https://www.tortafen.com/prirolin-draft-kit?affiliate=guillotine";

            var modalPage = new BrowserWrapperPopup("Draft kit", targetUrl);

            await NavigationUtility.PushAsync(modalPage);
            await modalPage.PopupClosedTask;
        }

        private async Task OpenTortaFen()
        {
            var targetUrl = "https://www.tortafen.com?affiliate=guillotine";

            var modalPage = new BrowserWrapperPopup("TortaFen", targetUrl);
            
            await NavigationUtility.PushAsync(modalPage);
            await modalPage.PopupClosedTask;
        }

        /// <summary>
        /// The page name and App.ltuid query are appended directly to App.webSiteUrl, with no
        /// separator added between them.
        /// </summary>
        private async Task ShowPrivateLeagueSettings()
        {
            var targetUrl = App.webSiteUrl + $"EditSettings.aspx?ltuid={App.ltuid}";

            var modalPage = new BrowserWrapperPopup("Edit League Settings", targetUrl);

            await NavigationUtility.PushAsync(modalPage);
            await modalPage.PopupClosedTask;
        }

        /// <summary>
        /// Allowed only when the model's EnableFARequests is true. It sets returningFromEdit, so
        /// coming back from the add-player page does not reload the lineup.
        /// </summary>
        private async Task StartFCFSRequest()
        {
            if (!networkConnectionFound)
            {
                return;
            }

            // If waivers open then don't allow this.
            if (!SetLineupPageVM.EnableFARequests)
            {
                return;
            }

            returningFromEdit = true;

            // Take the user to the FCFS ADD FREE AGENT screen
            await NavigationUtility.GoToAsync(nameof(FCFSAddPlayerTopThreePage));
        }

        /// <summary>
        /// Allowed only when EnableFARequests is true. It does not set returningFromEdit, so the
        /// next Appearing reloads the lineup data.
        /// </summary>
        private async Task ShowFAABLandingPage()
        {
            if (!networkConnectionFound)
            {
                return;
            }

            // If waivers open then don't allow this.
            if (!SetLineupPageVM.EnableFARequests)
            {
                return;
            }

            if (SetLineupPageVM.BidGroupsCreated == 0)
            {
                await NavigationUtility.GoToAsync(nameof(FAABLandingPage));
            }
            else
            {
                await NavigationUtility.GoToAsync(nameof(FAABLandingPage));
            }

        } // ShowFAABLandingPage

        /// <summary>
        /// Passes the ad's ActionParameter1 and TargetIsSuperChopContest as query values. Any
        /// navigation error is caught and dropped.
        /// </summary>
        private async Task MoreInfoClickedAsync(MobileBannerAd model)
        {
            try
            {
                await NavigationUtility.GoToAsync($"{nameof(PublicLeagueLandingPage)}?LeagueID={model.ActionParameter1}&SuperChopContestLeague={model.TargetIsSuperChopContest}");
            }
            catch (Exception)
            {
            }
        } // MoreInfoClickedAsync

        private async Task CreateTradeOffer()
        {
            if (!networkConnectionFound)
            {
                return;
            }
        }

        /// <summary>
        /// Zombie status comes from App.viewingTeamIsZombie, not from the loaded lineup model.
        /// </summary>
        private void SetBackgroundImageSource()
        {
            BackgroundImageSourceFile = App.viewingTeamIsZombie ? "guillotine_background_full_zombie.png" : "guillotine_background_full.png";
        }



        /// <summary>
        /// Enters action mode for a starter. A source slot without a player is refused with an
        /// alert, and so is a player whose parsed action list is empty. Otherwise every starter and
        /// bench row is marked in edit mode and flagged eligible if it is the source or a valid
        /// destination. The method then stores the source, reapplies the collections so bindings
        /// pick up the flags, recomputes heights so ineligible rows drop out, and sets
        /// MoveInProgress last.
        /// </summary>
        public async Task SwitchToActionModeForStartingSlot(StartingLineupSlotViewModel slotVM)
        {
            if (!networkConnectionFound)
            {
                return;
            }

            if (slotVM == null)
            {
                return;
            }

            try
            {
                if (slotVM.Player == null || string.IsNullOrEmpty(slotVM.Player.PlayerID))
                {
                    string message = "Invalid action. Click on the player you would like to move into this starting slot.";
                    await Application.Current.MainPage.DisplayAlert("Alert", message, "OK");
                    return;
                }

                string playerID = slotVM.Player.PlayerID;
                // Parsing also turns on ShowOpenBenchRow when an action with code 1 is present.
                List<LineupAction> lineupActions = GetLineupActionsForPlayer(slotVM.Player.LineupActions);

                if (lineupActions.Count == 0)
                {
                    string message = "This player is locked and cannot be moved. Usually this means he's already played his game this week or there is no other spot he can be placed on the lineup.";
                    await Application.Current.MainPage.DisplayAlert("Alert", message, "OK");
                    return;
                }

                foreach (StartingLineupSlotViewModel targetSlotVM in SetLineupPageVM.Starters)
                {
                    if (targetSlotVM.Player == null || string.IsNullOrEmpty(targetSlotVM.Player.PlayerID))
                    {
                        // An empty slot is a target when any parsed action's SlotLabel equals its
                        // SlotLabelForLineupAction.
                        if (lineupActions.Exists(la => la.SlotLabel == targetSlotVM.SlotLabelForLineupAction))
                        {
                            targetSlotVM.EligleTargetForCurrentRosterMove = true;
                            targetSlotVM.Player.EligleTargetForCurrentRosterMove = true;
                        }
                        else
                        {
                            targetSlotVM.EligleTargetForCurrentRosterMove = false;
                            targetSlotVM.Player.EligleTargetForCurrentRosterMove = false;
                        }
                    }
                    else
                    {
                        string targetPlayerID = targetSlotVM.Player.PlayerID;

                        // The source row stays eligible, so it remains visible and can be tapped
                        // again. The completion handlers treat source equal to target as a cancel.
                        if (targetPlayerID == playerID)
                        {
                            targetSlotVM.EligleTargetForCurrentRosterMove = true;
                            targetSlotVM.Player.EligleTargetForCurrentRosterMove = true;
                        }
                        else if (lineupActions.Exists(la => la.PlayerID == targetPlayerID))
                        {
                            targetSlotVM.EligleTargetForCurrentRosterMove = true;
                            targetSlotVM.Player.EligleTargetForCurrentRosterMove = true;
                        }
                        else
                        {
                            targetSlotVM.EligleTargetForCurrentRosterMove = false;
                            targetSlotVM.Player.EligleTargetForCurrentRosterMove = false;
                        }
                    }

                    // Every row enters edit mode, eligible or not. SetHeightForLineupListViews
                    // then counts only the eligible rows, which shrinks the lists to the valid
                    // targets.
                    targetSlotVM.RosterEditInProgress = true;
                    targetSlotVM.Player.RosterEditInProgress = true;
                }

                foreach (RosteredPlayerViewModel rosteredPlayerVM in SetLineupPageVM.BenchPlayers)
                {
                    string targetPlayerID = rosteredPlayerVM.PlayerID;

                    if (targetPlayerID == playerID)
                    {
                        rosteredPlayerVM.EligleTargetForCurrentRosterMove = true;
                    }
                    else if (lineupActions.Exists(la => la.PlayerID == targetPlayerID))
                    {
                        rosteredPlayerVM.EligleTargetForCurrentRosterMove = true;
                    }
                    else
                    {
                        rosteredPlayerVM.EligleTargetForCurrentRosterMove = false;
                    }

                    rosteredPlayerVM.RosterEditInProgress = true;
                }

                // The completion handlers send this identifier as the move's source.
                sourceLineupRowIdentifier = slotVM.LineupRowIdentifier;

                // Reapplying the same item lists makes the bound lists redraw with the new
                // eligibility and edit flags.
                StartingLineup.ReplaceRange(SetLineupPageVM.Starters);
                Bench.ReplaceRange(SetLineupPageVM.BenchPlayers);

                SetHeightForLineupListViews();

                LineupChangeScrollUp();

                // Set last, so an exception in any earlier step leaves the page out of move mode.
                MoveInProgress = true;
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Follows the same flow as the starting-slot version, with two differences: an empty
        /// starting slot counts as a target only for actions with LineupActionCode 2, and the bench
        /// source has no empty-player check.
        /// </summary>
        public async Task SwitchToActionModeForBenchPlayer(RosteredPlayerViewModel rosteredPlayerVM)
        {
            if (!networkConnectionFound)
            {
                return;
            }

            if (rosteredPlayerVM == null)
            {
                return;
            }

            try
            {
                string playerID = rosteredPlayerVM.PlayerID;
                List<LineupAction> lineupActions = GetLineupActionsForPlayer(rosteredPlayerVM.LineupActions);

                if (lineupActions.Count == 0)
                {
                    string message = "This player is locked and cannot be moved. Usually this means he's already played his game this week or there is no other spot he can be placed on the lineup.";
                    await Application.Current.MainPage.DisplayAlert("Alert", message, "OK");
                    return;
                }

                foreach (StartingLineupSlotViewModel targetSlotVM in SetLineupPageVM.Starters)
                {
                    if (targetSlotVM.Player == null || string.IsNullOrEmpty(targetSlotVM.Player.PlayerID))
                    {
                        // Code 2 is the only action that GetLineupActionsForPlayer builds with a
                        // slot label, and this version also requires that code explicitly.
                        if (lineupActions.Exists(la => la.LineupActionCode == 2 && la.SlotLabel == targetSlotVM.SlotLabelForLineupAction))
                        {
                            targetSlotVM.EligleTargetForCurrentRosterMove = true;
                            targetSlotVM.Player.EligleTargetForCurrentRosterMove = true;
                        }
                        else
                        {
                            targetSlotVM.EligleTargetForCurrentRosterMove = false;
                            targetSlotVM.Player.EligleTargetForCurrentRosterMove = false;
                        }
                    }
                    else
                    {
                        string targetPlayerID = targetSlotVM.Player.PlayerID;

                        if (targetPlayerID == playerID)
                        {
                            targetSlotVM.EligleTargetForCurrentRosterMove = true;
                            targetSlotVM.Player.EligleTargetForCurrentRosterMove = true;
                        }
                        else if (lineupActions.Exists(la => la.PlayerID == targetPlayerID))
                        {
                            targetSlotVM.EligleTargetForCurrentRosterMove = true;
                            targetSlotVM.Player.EligleTargetForCurrentRosterMove = true;
                        }
                        else
                        {
                            targetSlotVM.EligleTargetForCurrentRosterMove = false;
                            targetSlotVM.Player.EligleTargetForCurrentRosterMove = false;
                        }
                    }

                    targetSlotVM.RosterEditInProgress = true;
                    targetSlotVM.Player.RosterEditInProgress = true;
                }

                foreach (RosteredPlayerViewModel rp in SetLineupPageVM.BenchPlayers)
                {
                    string targetPlayerID = rp.PlayerID;

                    if (targetPlayerID == playerID)
                    {
                        rp.EligleTargetForCurrentRosterMove = true;
                    }                   
                    else if (lineupActions.Exists(la => la.PlayerID == targetPlayerID))
                    {
                        rp.EligleTargetForCurrentRosterMove = true;
                    }
                    else
                    {
                        rp.EligleTargetForCurrentRosterMove = false;
                    }

                    rp.RosterEditInProgress = true;
                }

                sourceLineupRowIdentifier = rosteredPlayerVM.LineupRowIdentifier;

                StartingLineup.ReplaceRange(SetLineupPageVM.Starters);
                Bench.ReplaceRange(SetLineupPageVM.BenchPlayers);

                SetHeightForLineupListViews();

                LineupChangeScrollUp();

                MoveInProgress = true;
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Restores the pre-move display locally: it clears edit flags, reapplies the collections
        /// and recomputes heights without contacting the server. The calling handler's finally
        /// block clears MoveInProgress.
        /// </summary>
        private async Task CancelActionMode()
        {
            try
            {
                SetLineupPreMoveState();

                StartingLineup.ReplaceRange(SetLineupPageVM.Starters);
                Bench.ReplaceRange(SetLineupPageVM.BenchPlayers);
                SetHeightForLineupListViews();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Sends the pending source with the fixed "BENCH:Open" target. On success the whole view
        /// reloads and the source is cleared. On failure the server message is shown and the source
        /// is kept. The finally block clears MoveInProgress whenever the try is entered, including
        /// the early return when no move is pending.
        /// </summary>
        private async Task MoveActionPlayerToBench()
        {
            if (!networkConnectionFound)
            {
                return;
            }

            try
            {
                if (string.IsNullOrEmpty(sourceLineupRowIdentifier))
                {
                    return;
                }

                string benchRowIdentifier = "BENCH:Open";

                ResponseModel response = await GuillotineWebAPIService.ProcessMovePlayerRequest(new MovePlayerRequestInputModel(App.ltuid, sourceLineupRowIdentifier, benchRowIdentifier));

                if (response.Status)
                {
                    await UpdateUIForTeam();
                    sourceLineupRowIdentifier = string.Empty;
                }
                else
                {
                    DependencyService.Get<IMessage>().LongAlert(response.Message);
                }
            }
            catch (Exception ex)
            {

            }
            finally
            {
                MoveInProgress = false;
            }
        }

        /// <summary>
        /// The target is the tapped starter's row identifier. Tapping the source row again cancels
        /// locally. Any other row sends a move and, on success, reloads the view and shows "Lineups
        /// updated". If the connectivity check returns before the try, MoveInProgress stays as it
        /// was.
        /// </summary>
        private async Task CompleteActionForStartingSlot(string lineupRowIdentifier)
        {
            if (!networkConnectionFound)
            {
                return;
            }

            try
            {
                if (string.IsNullOrEmpty(sourceLineupRowIdentifier))
                {
                    return;
                }

                string targetLineupRowIdentifier = lineupRowIdentifier;

                // For example, source "A" with tapped "A" cancels without a request, and tapped
                // "B" sends a move from A to B.
                if (targetLineupRowIdentifier == sourceLineupRowIdentifier)
                {
                    await CancelActionMode();
                    return;
                }

                ResponseModel response = await GuillotineWebAPIService.ProcessMovePlayerRequest(new MovePlayerRequestInputModel(App.ltuid, sourceLineupRowIdentifier, targetLineupRowIdentifier));

                if (response.Status)
                {
                    await UpdateUIForTeam();
                    DependencyService.Get<IMessage>().ShortAlert("Lineups updated");
                    sourceLineupRowIdentifier = string.Empty;
                }
                else
                {
                    DependencyService.Get<IMessage>().LongAlert(response.Message);
                }
            }
            catch (Exception ex)
            {

            }
            finally
            {
                MoveInProgress = false;
            }
        }

        /// <summary>
        /// Same flow as CompleteActionForStartingSlot, with the target taken from a tapped bench
        /// row.
        /// </summary>
        private async Task CompleteActionForBenchPlayer(string lineupRowIdentifier)
        {
            if (!networkConnectionFound)
            {
                return;
            }

            try
            {
                if (string.IsNullOrEmpty(sourceLineupRowIdentifier))
                {
                    return;
                }

                string targetLineupRowIdentifier = lineupRowIdentifier;

                // Tapping the bench source itself again ends action mode with no request.
                if (targetLineupRowIdentifier == sourceLineupRowIdentifier)
                {
                    await CancelActionMode();
                    return;
                }

                ResponseModel response = await GuillotineWebAPIService.ProcessMovePlayerRequest(new MovePlayerRequestInputModel(App.ltuid, sourceLineupRowIdentifier, targetLineupRowIdentifier));

                if (response.Status)
                {
                    await UpdateUIForTeam();
                    DependencyService.Get<IMessage>().ShortAlert("Lineups updated");
                    sourceLineupRowIdentifier = string.Empty;
                }
                else
                {
                    DependencyService.Get<IMessage>().LongAlert(response.Message);
                }
            }
            catch (Exception ex)
            {

            }
            finally
            {
                MoveInProgress = false;
            }
        }
        
        private async Task ShowMyAccountViewPage()
        {
            if (!networkConnectionFound)
            {
                return;
            }

            await NavigationUtility.GoToAsync("MyAccountViewPage");
        }

        /// <summary>
        /// Flips visibility and keeps the row height in step: 165 when shown, 0 when hidden.
        /// </summary>
        private async Task ShowHideFAABBanner()
        {
            ShowFAABBanner = !ShowFAABBanner;
            FAABBannerRowHeight = ShowFAABBanner ? 165 : 0;
        }

        /// <summary>
        /// Collapses the banner row to 0. Nothing in this class shows it again.
        /// </summary>
        private async Task HideBannerAd()
        {
            ShowBannerAd = false;
            BannerAdRowHeight = 0;
        }

        /// <summary>
        /// Only flips visibility, label and icon. No row height is set here, unlike the
        /// action-center toggle.
        /// </summary>
        private async Task ShowHideLeagueOverviewSection()
        {
            ShowLeagueOverviewSection = !ShowLeagueOverviewSection;
            if (ShowLeagueOverviewSection)
            {
                ShowLeagueOverviewSectionNavigationLabel = "COLLAPSE";
                ShowLeagueOverviewSectionNavigationIconSource = "fl_icon_ArrowUp_Gray.png";
            }
            else
            {
                ShowLeagueOverviewSectionNavigationLabel = "EXPAND";
                ShowLeagueOverviewSectionNavigationIconSource = "fl_icon_ArrowDown_Gray.png";
            }
        }

        /// <summary>
        /// When collapsed, the action center keeps a 50-unit row instead of 0, and it returns to
        /// 110 when expanded.
        /// </summary>
        private async Task ShowHideActionCenterSection()
        {
            ShowActionCenterSection = !ShowActionCenterSection;
            if (ShowActionCenterSection)
            {
                ShowActionCenterSectionNavigationLabel = "COLLAPSE";
                ShowActionCenterNavigationIconSource = "fl_icon_ArrowUp_Gray.png";
                ActionCenterSectionRowHeight = 110;
            }
            else
            {
                ShowActionCenterSectionNavigationLabel = "EXPAND";
                ShowActionCenterNavigationIconSource = "fl_icon_ArrowDown_Gray.png";
                ActionCenterSectionRowHeight = 50;
            }
        }

        /// <summary>
        /// Activates the my-roster tab: it swaps the tab styles, shows the roster panel and the
        /// starters header, and gives the team roster section all remaining height. The swipe
        /// sample row is shown only when both swipeDemoComplete and App.setLineupSwipeDemoComplete
        /// are false, while its height depends only on swipeDemoComplete.
        /// </summary>
        private async Task ShowYourRoster()
        {
            YourRosterMenuButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonActive"];
            YourRosterMenuFrameStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"];

            LeagueRostersMenuButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonInactive"];
            LeagueRostersMenuFrameStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];

            ShowMyRosterPanel = true;
            ShowLeagueRostersPanel = false;

            StartersHeaderRowHeight = 36;

            ShowSwipeRowSample = (swipeDemoComplete == false && App.setLineupSwipeDemoComplete == false);
            SwipeRowSampleRowHeight = swipeDemoComplete ? 0 : 56;

            TeamRosterSectionRowHeight = GridLength.Star;
            LeagueTeamsSectionRowHeight = 0;
        }

        /// <summary>
        /// The mirror image of ShowYourRoster. It activates the league-rosters tab, hides the
        /// starters header and the swipe sample, and gives the league teams section all remaining
        /// height.
        /// </summary>
        private async Task ShowLeagueRosters()
        {
            YourRosterMenuButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonInactive"];
            YourRosterMenuFrameStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];

            LeagueRostersMenuButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonActive"];
            LeagueRostersMenuFrameStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"];

            ShowMyRosterPanel = false;
            ShowLeagueRostersPanel = true;

            StartersHeaderRowHeight = 0;

            ShowSwipeRowSample = false;
            SwipeRowSampleRowHeight = 0;

            TeamRosterSectionRowHeight = 0;
            LeagueTeamsSectionRowHeight = GridLength.Star;
        }

        /// <summary>
        /// Toggles between the expanded and compact row layouts and reapplies the metrics and list
        /// heights.
        /// </summary>
        private async Task CollapsedRostersView()
        {
            ExpandedRosterView = !ExpandedRosterView;
            CompactRosterView = !CompactRosterView;

            SetupRosterView();
        }

        /// <summary>
        /// Applies either expanded or compact metrics. Expanded gives margin 34, open bench row
        /// height 88 and width 35. Compact gives 10, 38 and 7. DarkMode is read from the current
        /// app theme on every call. For starters it is set on the slot's Player, while CompactMode
        /// is set on the slot itself. Heights are recomputed at the end, since row sizes depend on
        /// CompactMode.
        /// </summary>
        private void SetupRosterView()
        {
            if (ExpandedRosterView)
            {
                RightSwipeMoveTemplateMargin = new Thickness { Left = 0, Top = 34, Right = 0, Bottom = 34 };
            }
            else
            {
                RightSwipeMoveTemplateMargin = new Thickness { Left = 0, Top = 10, Right = 0, Bottom = 10 };
            }

            OpenBenchSpotRowHeight = ExpandedRosterView ? 88 : 38;
            OpenBenchSpotColumnWidth = ExpandedRosterView ? 35 : 7;

            foreach (StartingLineupSlotViewModel vm in StartingLineup)
            {
                vm.Player.DarkMode = (Application.Current.RequestedTheme == OSAppTheme.Dark);
                vm.CompactMode = !ExpandedRosterView;
            }

            foreach (RosteredPlayerViewModel vm in Bench)
            {
                vm.DarkMode = (Application.Current.RequestedTheme == OSAppTheme.Dark);
                vm.CompactMode = !ExpandedRosterView;
            }

            SetHeightForLineupListViews();
        }

        /// <summary>
        /// Rows hidden by action mode, meaning in edit but not eligible, add nothing. A row with
        /// its stats section open adds 420. Otherwise a row adds 39 in compact mode or 89 in
        /// expanded mode. For example, 9 expanded starters with one stats section open give 8 × 89
        /// + 420 = 1132. In compact view with none open they give 9 × 39 = 351.
        /// </summary>
        public void SetHeightForLineupListViews()
        {
            int startersHeight = 0;
            int benchHeight = 0;

            foreach (StartingLineupSlotViewModel sp in StartingLineup)
            {
                if (sp.RosterEditInProgress == false || sp.EligleTargetForCurrentRosterMove == true)
                {
                    if (sp.ShowDetailedStatsSection)
                    {
                        startersHeight = startersHeight + 420;
                    }
                    else
                    {
                        startersHeight = startersHeight + (sp.CompactMode ? 39 : 89);
                    }
                }
            }

            foreach (RosteredPlayerViewModel bp in Bench)
            {
                if (bp.RosterEditInProgress == false || bp.EligleTargetForCurrentRosterMove == true)
                {
                    if (bp.ShowDetailedStatsSection)
                    {
                        benchHeight = benchHeight + 420;
                    }
                    else
                    {
                        benchHeight = benchHeight + (bp.CompactMode ? 39 : 89);
                    }
                }
            }

            StartingLineupListViewHeight = startersHeight;
            BenchListViewHeight = benchHeight;
        }

        /// <summary>
        /// Only the "demo" identifier does anything. It marks the swipe tutorial done in this view
        /// model and in App, which also hides it on later loads, and collapses the sample row.
        /// Other identifiers are ignored.
        /// </summary>
        private async Task SwipeToStartSitPlayer(string playerID)
        {
            if (playerID == "demo")
            {
                swipeDemoComplete = true;
                App.setLineupSwipeDemoComplete = true;

                ShowSwipeRowSample = false;
                SwipeRowSampleRowHeight = 0;
            }
        }

        /// <summary>
        /// Stats are fetched once per player and cached on Player.StatsSectionVM, so later openings
        /// reuse them without a request. Heights are then recomputed, because an open stats section
        /// counts as 420.
        /// </summary>
        private async Task ShowPlayerStatsSectionForStartingSlot(StartingLineupSlotViewModel slot)
        {
            if (!networkConnectionFound)
            {
                return;
            }

            if (slot == null)
            {
                return;
            }

            if (slot.Player.StatsSectionVM == null)
            {
                DraftQueuePlayerInputModel pm = new DraftQueuePlayerInputModel();

                pm.LeagueID = App.leagueID;
                pm.TeamID = App.teamID;
                pm.PlayerID = slot.Player.PlayerID;

                slot.Player.StatsSectionVM = await GuillotineWebAPIService.GetDraftRoomPlayerStatsVM(pm);
            }

            slot.ShowDetailedStatsSection = true;
            SetHeightForLineupListViews();
        }

        /// <summary>
        /// Only clears the flag and recomputes heights. The cached stats stay on the player for the
        /// next opening.
        /// </summary>
        private async Task HidePlayerStatsSectionForStartingSlot(StartingLineupSlotViewModel slot)
        {
            if (!networkConnectionFound)
            {
                return;
            }

            if (slot == null)
            {
                return;
            }

            slot.ShowDetailedStatsSection = false;
            SetHeightForLineupListViews();
        }

        /// <summary>
        /// Same lazy fetch as the starting-slot version, cached on the bench player's own
        /// StatsSectionVM.
        /// </summary>
        private async Task ShowPlayerStatsSectionForBenchPlayer(RosteredPlayerViewModel benchPlayer)
        {
            if (!networkConnectionFound)
            {
                return;
            }

            if (benchPlayer == null)
            {
                return;
            }

            if (benchPlayer.StatsSectionVM == null)
            {
                DraftQueuePlayerInputModel pm = new DraftQueuePlayerInputModel();

                pm.LeagueID = App.leagueID;
                pm.TeamID = App.teamID;
                pm.PlayerID = benchPlayer.PlayerID;

                benchPlayer.StatsSectionVM = await GuillotineWebAPIService.GetDraftRoomPlayerStatsVM(pm);
            }

            benchPlayer.ShowDetailedStatsSection = true;
            SetHeightForLineupListViews();
        }

        /// <summary>
        /// Clears the stats flag, which brings this bench row back to 39 or 89 in the height total.
        /// </summary>
        private async Task HidePlayerStatsSectionForBenchPlayer(RosteredPlayerViewModel benchPlayer)
        {
            if (!networkConnectionFound)
            {
                return;
            }

            if (benchPlayer == null)
            {
                return;
            }

            benchPlayer.ShowDetailedStatsSection = false;
            SetHeightForLineupListViews();
        }

        /// <summary>
        /// Moves the given row straight to "BENCH:Open" without going through action mode, so it
        /// neither reads nor changes sourceLineupRowIdentifier or MoveInProgress. A successful move
        /// reloads the view.
        /// </summary>
        public async Task SitPlayer(string lineupRowIdentifier)
        {
            if (!networkConnectionFound)
            {
                return;
            }

            if (string.IsNullOrEmpty(lineupRowIdentifier))
            {
                return;
            }

            string sourceRowIdentifier = lineupRowIdentifier;
            string benchRowIdentifier = "BENCH:Open";

            ResponseModel response = await GuillotineWebAPIService.ProcessMovePlayerRequest(new MovePlayerRequestInputModel(App.ltuid, sourceRowIdentifier, benchRowIdentifier));

            if (response.Status)
            {
                await UpdateUIForTeam();
            }
            else
            {
                DependencyService.Get<IMessage>().LongAlert(response.Message);
            }
        }

        /// <summary>
        /// Asks for confirmation first. Cancel ends the method with no request. On success the view
        /// reloads and a toast names the dropped player. On failure the server message is shown in
        /// an alert.
        /// </summary>
        public async Task DropPlayer(RosteredPlayerViewModel player)
        {
            if (!networkConnectionFound)
            {
                return;
            }

            if (player == null)
            {
                return;
            }

            string message = $"Are you sure you want to drop {player.FullName} ({player.Position})?\nThis action cannot be undone.";

            if (await Application.Current.MainPage.DisplayAlert("Drop Player", message, "Yes", "Cancel"))
            {
                ResponseModel response = await GuillotineWebAPIService.DropPlayer(new FreeAgentPickupInputModel(App.ltuid, string.Empty, player.PlayerID));

                if (response.Status)
                {
                    await UpdateUIForTeam();
                    string alertMessage = $"{player.FullName} has been dropped.";
                    DependencyService.Get<IMessage>().ShortAlert(alertMessage);
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Action Failed", response.Message, "OK");
                }
            }
        }

        /// <summary>
        /// Only shows a toast naming the player. No lineup request is sent.
        /// </summary>
        public async Task StartPlayer(RosteredPlayerViewModel benchPlayer)
        {
            if (!networkConnectionFound)
            {
                return;
            }

            if (benchPlayer == null)
            {
                return;
            }

            string alertMessage = $"Start {benchPlayer.FullName}";

            DependencyService.Get<IMessage>().ShortAlertTop(alertMessage);
        }

        /// <summary>
        /// Only shows a toast naming the slot, plus the player's name when the slot has a player
        /// ID. No view is opened.
        /// </summary>
        public async Task OpenSwapViewForStartingSlot(StartingLineupSlotViewModel startingSlot)
        {
            if (!networkConnectionFound)
            {
                return;
            }

            if (startingSlot == null)
            {
                return;
            }

            string alertMessage = $"Open swap view for {startingSlot.SlotLabel}";

            if (!string.IsNullOrEmpty(startingSlot.Player.PlayerID))
            {
                alertMessage = $"{alertMessage} ({startingSlot.Player.FullName})";
            }


            DependencyService.Get<IMessage>().ShortAlertTop(alertMessage);
        }

        /// <summary>
        /// Only shows a toast with the bench player's name.
        /// </summary>
        public async Task OpenSwapViewForBenchPlayer(RosteredPlayerViewModel benchPlayer)
        {
            if (!networkConnectionFound)
            {
                return;
            }

            if (benchPlayer == null)
            {
                return;
            }

            string alertMessage = $"Open swap view for {benchPlayer.FullName}";

            DependencyService.Get<IMessage>().ShortAlertTop(alertMessage);
        }

        /// <summary>
        /// Parses a list of "code:value" entries separated by '|'. Code 1 has no value and turns on
        /// ShowOpenBenchRow as a side effect, which stays on until SetLineupPreMoveState resets it.
        /// Code 2's value is a slot label flagged as an empty-slot action, and codes 3 and 4 carry
        /// a target player ID. Other codes are skipped. For example, "1|2:S|3:P7" yields three
        /// actions and shows the open bench row.
        /// </summary>
        public List<LineupAction> GetLineupActionsForPlayer(string lineupActions)
        {
            List<LineupAction> newLineupActions = new List<LineupAction>();

            // No move possible if there are no lineup actions.
            if (string.IsNullOrEmpty(lineupActions))
            {
                return newLineupActions;
            }

            string[] actions = lineupActions.Split('|');

            if (actions.Length == 0)
            {
                return newLineupActions;
            }

            for (int i = 0; i < actions.Length; i++)
            {
                string[] action = actions[i].Split(':');
                // A non-numeric code makes int.Parse throw. The callers' try blocks catch it, and
                // action mode is not entered.
                int actionToPerform = int.Parse(action[0]);

                switch (actionToPerform)
                {
                    case 1:
                        ShowOpenBenchRow = true;
                        newLineupActions.Add(new LineupAction(actionToPerform));
                        break;
                    case 2:
                        string emptySlotLabel = action[1];
                        newLineupActions.Add(new LineupAction(actionToPerform, emptySlotLabel, true));
                        break;
                    case 3:
                    case 4:
                        string targetPlayerID = action[1];
                        newLineupActions.Add(new LineupAction(actionToPerform, targetPlayerID));
                        break;
                }
            }

            return newLineupActions;
        }
        #endregion
    }
}
