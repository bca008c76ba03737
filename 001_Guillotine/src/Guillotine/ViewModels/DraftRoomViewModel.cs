/*
 * Holds the state of DraftRoomViewModel: private backing fields, private auto-properties for draft
 * progress and team settings, observable collections for lists, and public wrapper properties.
 * Most public properties pair a getter on a field with a setter that stores through SetProperty. A
 * few add rules: NetworkConnectionFound also announces its inverse, DraftBoardColumns is clamped
 * to at least 1, and PlayerSearchText calls getFilteredPlayerPool when cleared. The queue count
 * properties are worked out from DraftQueue on each read instead of being stored. LTUID is filled
 * from a Shell navigation query parameter through the QueryProperty attribute.
 */
using Guillotine.Shared.Models;
using Guillotine.ViewModelModels;
using MvvmHelpers;
using Newtonsoft.Json;
using Plugin.FirebasePushNotification;
using Syncfusion.SfListView.XForms;
using Syncfusion.SfPicker.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Collections;

namespace Guillotine.ViewModels
{
    [QueryProperty("LTUID", "LTUID")]
    public partial class DraftRoomViewModel : ViewModelBase
    {
        #region Properties

        public bool firstLoad = false;
        public bool updatingMessages;              // Use this to avoid double-refreshes of Chat History at Exit, and Temporary Leaving.
        public bool modalDisplayed = false;        // Use this to check whether Add New Chat modal window is displayed.
        private bool networkConnectionFound;
        private bool queueRedrawInProgress = false;        // use flag to avoid double-refreshes of Drafting Queue. 
        private bool queueDraggingInProgress = false;      // To avoid double-refreshes of Filtered Player Pool
        /// <summary>
        /// A public field that also backs the ShowDraftOrderPickAssignments property. Writing this
        /// field directly skips SetProperty, so a view bound to the property is not told of the
        /// change.
        /// </summary>
        public bool showDraftOrderPickAssignments = false;
        private bool showCommishStartDraftButton = false;         // To make the Commish "Start Draft" message visible to the Commish.
        private bool draftStartedByCommish = false;               // If Draft is started by a Commish, this will be set - so later, when the pause occurs, it is treated differently
        /// <summary>
        /// A public field with no wrapping property, so changing it is never announced to bindings.
        /// </summary>
        public bool DraftStateUpdating = false;
        /// <summary>
        /// This List is a separate store from the FilteredPlayerPool collection below. Filling one
        /// leaves the other unchanged.
        /// </summary>
        private List<DraftRoomMobileVM_RankedPlayer> filteredPlayerPool;
        /// <summary>
        /// This sequence is likewise separate from the DraftQueue collection, and the queue count
        /// properties read only DraftQueue.
        /// </summary>
        private IEnumerable<DraftRoomMobileVM_QueuedPlayer> teamDraftQueue;
        /// <summary>
        /// The starting sort is ascending by "ADP", which matches the default sort parameter of
        /// players grid column 3.
        /// </summary>
        private string sortColumn = "ADP";
        private string sortOrder = "asc";
        /// <summary>
        /// Default row heights for the optional top sections. These are plain fields with no public
        /// property in this class.
        /// </summary>
        private int draftModeChangedRowHeight = 60;
        private int privateLeagueSettingsRowHeight = 60;
        private int swipeDemoRowHeight = 120;
        private int positionAndSearchFiltersRowHeight = 170;
        private int draftBoardHeight;

        /// <summary>
        /// Both cell indexes start at 0, the first cell, until they are set.
        /// </summary>
        private int currentDraftOrderCellIndex = 0;
        private int onTheClockPickCellIndex = 0;

        private List<string> filterByPositionList;

        private GridLength playersGridColumn6Width;
        private GridLength playersGridColumn7Width;
        private bool playersGridColumn6Visible;
        private bool playersGridColumn7Visible;
        /// <summary>
        /// Each column's header text and its sort parameter are kept as separate strings. Column 3
        /// shows "ADP" and sorts by "ADP", column 4 shows "FPts" but sorts by "Fpts", and column 5
        /// shows "BY" but sorts by "ByeWeek". The sort key therefore cannot be taken from the
        /// header text.
        /// </summary>
        private string playersGridColumn3Header = "ADP";
        private string playersGridColumn4Header = "FPts";
        private string playersGridColumn5Header = "BY";
        private string playersGridColumn3SortParameter = "ADP";
        private string playersGridColumn4SortParameter = "Fpts";
        private string playersGridColumn5SortParameter = "ByeWeek";

        // 08-16-2021
        private bool showPrivateLeagueSettingsSection;
        private bool showLeagueTeamsInfoModalButton;
        private GridLength leagueTeamsInfoModalButtonColWidth;

        private string chatIconSource;
        private string teamNameForRosterView;
        private int numberOfQueuedPlayers;
        private bool showAvailablePlayersList;
        private bool showQueuedPlayers;
        private bool showQueuedPlayersList;
        private bool showNoQueuedPlayerMessage;
        private bool showColumnFilterButtons;
        private bool showAutoDraftSwitch;
        private bool showTeamNameForRosterView;
        private double availablePlayerListHeight;
        private DraftRoomMobileVM draftRoomVM;

        #region Public Properties

        //08-04-2021
        // This will be passed from the Dashboard page...
        public string LTUID { get; set; }


        // All these properties will be determined in the beginning of the pick when we identify what position the user is in...
        private int LeagueID { get; set; }
        private bool InLoadupPhase { get; set; }
        private int PlayerViewMode { get; set; }
        
        private int PreviousTeamOnClock { get; set; }

        /// <summary>
        /// Draft position and event counters for what the UI has shown. All start at 0 when the
        /// view model is created.
        /// </summary>
        private int UIDraftState { get; set; }
        private int UIDraftRound { get; set; }
        private int UIDraftRoundPick { get; set; }
        private int UILastDraftOrderUpdateCounter { get; set; }
        private int UILastDraftRoomEventID { get; set; }
        private int UIDraftBoardAndTickerLastOverallPick { get; set; }

        /// <summary>
        /// Plain private flags with no built-in locking. Anything that uses them as guards only
        /// checks and sets them.
        /// </summary>
        private bool UpdatingDraftBoard { get; set; }
        private bool UpdatingRecentEvents { get; set; }

        private int NumberOfPicksUntilUsersTeamOnClock { get; set; }
        /// <summary>
        /// TeamRosterSettings and TeamStateSettings start as null, so code reading them must allow
        /// for that before they are assigned.
        /// </summary>
        private List<TeamRosterComposition> TeamRosterSettings { get; set; }
        private List<TeamStatusInformationForDraftRoom> TeamStateSettings { get; set; }

        private bool PositionsRequireImmediateFillingToMeetMinimumRequirements { get; set; }
        private bool FifteenSecondWarningPlayed { get; set; }
        private int NumberOfTeams { get; set; }
        private string UsersTeamName { get; set; }
        /// <summary>
        /// Distinct from the public LeagueTeams collection, since C# names are case-sensitive.
        /// Assigning one does not fill the other.
        /// </summary>
        private List<Team> leagueTeams { get; set; }

        #endregion Private Properties

        #region Observable Properties

        /// <summary>
        /// These collections are auto-properties with public setters and no SetProperty. Assigning
        /// a new instance is not announced, so a view keeps showing the old instance. Changes made
        /// in place reach the view through the collection's own notifications, and ReplaceRange or
        /// AddRange raise one reset or add for a whole batch.
        /// </summary>
        public ObservableRangeCollection<Team> LeagueTeams { get; set; }

        public ObservableRangeCollection<DraftRoomVMModelDraftPosition> DraftOrder { get; set; }
        public ObservableRangeCollection<DraftRoomVMModelDraftPick> DraftOrderTicker { get; set; }
        public ObservableRangeCollection<DraftRoomVMModelDraftPick> DraftBoard { get; set; }
        public ObservableRangeCollection<DraftRoomMobileVM_RankedPlayer> FilteredPlayerPool { get; set; }
        public ObservableRangeCollection<DraftRoomMobileVM_QueuedPlayer> DraftQueue { get; set; }
        public ObservableRangeCollection<DraftRoomMobileVM_DraftRoomEvent> RecentDraftRoomEvents { get; set; }

        // To load Starters and Bench team roster for viewing
        public ObservableRangeCollection<TeamRosterForPopupVM_RosterSlot> Starters { get; set; }
        public ObservableRangeCollection<TeamRosterForPopupVM_RosterSlot> Bench { get; set; }
        
        public bool NetworkConnectionFound
        {
            get { return networkConnectionFound; }
            // After storing the value, the setter raises a change for NetworkConnectionNotFound
            // too, because that property has no field of its own. Without this, a view bound to
            // the inverse would keep showing a stale value. The extra notification is raised even
            // when the value did not change.
            set { SetProperty(ref networkConnectionFound, value); OnPropertyChanged(nameof(NetworkConnectionNotFound)); }
        }

        /// <summary>
        /// A read-only property derived from networkConnectionFound. For example, when the
        /// connection flag is false this returns true.
        /// </summary>
        public bool NetworkConnectionNotFound
        {
            get { return !networkConnectionFound; }
        }


        #endregion

        #region More Properties

        /// <summary>
        /// DraftClockColor is a string, whereas PickClockColor below is a Xamarin.Forms Color. The
        /// two are separate values.
        /// </summary>
        public string DraftClockColor
        {
            get { return draftClockColor; }

            set { SetProperty(ref draftClockColor, value); }
        }

        public Thickness CardMargin
        {
            get { return cardMargin; }

            set { SetProperty(ref cardMargin, value); }
        }

        /// 08-09-2021  Used this work for styles on frame
        public Style PlayersMenuStyle
        {
            get { return playersMenuStyle; }

            set { SetProperty(ref playersMenuStyle, value); }
        }
        public Style QueueMenuStyle
        {
            get { return queueMenuStyle; }

            set { SetProperty(ref queueMenuStyle, value); }
        }
        public Style DraftBoardMenuStyle
        {
            get { return draftBoardMenuStyle; }

            set { SetProperty(ref draftBoardMenuStyle, value); }
        }
        public Style RostersMenuStyle
        {
            get { return rostersMenuStyle; }

            set { SetProperty(ref rostersMenuStyle, value); }
        }

        /// 08-09-2021  Used this work for styles on button
        public Style PlayersMenuButtonStyle
        {
            get { return playersMenuButtonStyle; }

            set { SetProperty(ref playersMenuButtonStyle, value); }
        }
        public Style QueueMenuButtonStyle
        {
            get { return queueMenuButtonStyle; }

            set { SetProperty(ref queueMenuButtonStyle, value); }
        }
        public Style DraftBoardMenuButtonStyle
        {
            get { return draftBoardMenuButtonStyle; }

            set { SetProperty(ref draftBoardMenuButtonStyle, value); }
        }
        public Style RostersMenuButtonStyle
        {
            get { return rostersMenuButtonStyle; }

            set { SetProperty(ref rostersMenuButtonStyle, value); }
        }

        /// <summary>
        /// The container frame, inner frame and label styles of the announcement area are
        /// independent, so each must be assigned on its own.
        /// </summary>
        public Style DraftAnnouncementContainerFrameStyle
        {
            get { return draftAnnouncementContainerFrameStyle; }

            set { SetProperty(ref draftAnnouncementContainerFrameStyle, value); }
        }

        public Style DraftAnnouncementFrameStyle
        {
            get { return draftAnnouncementFrameStyle; }

            set { SetProperty(ref draftAnnouncementFrameStyle, value); }
        }

        public Style DraftAnnouncementLabelStyle
        {
            get { return draftAnnouncementLabelStyle; }

            set { SetProperty(ref draftAnnouncementLabelStyle, value); }
        }

        public int DraftBoardHeight
        {
            get { return draftBoardHeight; }
            set { SetProperty(ref draftBoardHeight, value); }
        }

        /// <summary>
        /// The stored value is never below 1. Setting 0 or -3 stores 1, while setting 8 stores 8.
        /// The clamped value, not the raw one, is what SetProperty compares and announces.
        /// </summary>
        public int DraftBoardColumns
        {
            get { return draftBoardColumns; }
            set { SetProperty(ref draftBoardColumns, value > 0 ? value : 1); }
        }

        public int DraftBoardWidth
        {
            get { return draftBoardWidth; }
            set { SetProperty(ref draftBoardWidth, value); }
        }

        /// <summary>
        /// An int is held here rather than a bool. The AutoDraftOn and AutoDraftOff radio states
        /// further down are separate fields that this property does not update.
        /// </summary>
        public int UsersAutoDraftState
        {
            get { return usersAutoDraftState; }
            set { SetProperty(ref usersAutoDraftState, value); }
        }

        /// <summary>
        /// Holds the whole mobile draft room model object. Replacing it is announced, but changes
        /// inside the object are not announced through this property.
        /// </summary>
        public DraftRoomMobileVM DraftRoomVM
        {
            get { return draftRoomVM; }
            set { SetProperty(ref draftRoomVM, value); }
        }

        /// <summary>
        /// The collapse and expand button flags are independent. Nothing here keeps exactly one of
        /// them true.
        /// </summary>
        public bool ShowCollapseCardButton
        {
            get { return showCollapseCardButton; }
            set { SetProperty(ref showCollapseCardButton, value); }
        }
        public bool ShowExpandCardButton
        {
            get { return showExpandCardButton; }
            set { SetProperty(ref showExpandCardButton, value); }
        }
        /// <summary>
        /// Each grid visibility flag is stored on its own. Showing one grid does not hide the
        /// others, so switching views means setting each flag.
        /// </summary>
        public bool BusyGridIsVisible
        {
            get { return busyGridIsVisible; }
            set { SetProperty(ref busyGridIsVisible, value); }
        }
        public bool DetailsGridIsVisible
        {
            get { return detailsGridIsVisible; }
            set { SetProperty(ref detailsGridIsVisible, value); }
        }

        public bool DraftBoardGridIsVisible
        {
            get { return draftBoardGridIsVisible; }
            set { SetProperty(ref draftBoardGridIsVisible, value); }
        }

        public bool RostersGridIsVisible
        {
            get { return rostersGridIsVisible; }
            set { SetProperty(ref rostersGridIsVisible, value); }
        }

        public bool MessagesGridIsVisible
        {
            get { return messagesGridIsVisible; }
            set { SetProperty(ref messagesGridIsVisible, value); }
        }

        public bool ShowEnterExitMessages
        {
            get { return showEnterExitMessages; }
            set { SetProperty(ref showEnterExitMessages, value); }
        }

        public string DraftRoomTitle
        {
            get { return draftRoomTitle; }
            set { SetProperty(ref draftRoomTitle, value); }
        }

        /// <summary>
        /// The pick clock is kept as display text, not as a number of seconds.
        /// </summary>
        public string PickClock
        {
            get { return pickClock; }
            set { SetProperty(ref pickClock, value); }
        }

        public string PicksAwayMessage
        {
            get { return picksAwayMessage; }
            set { SetProperty(ref picksAwayMessage, value); }
        }

        /// <summary>
        /// The per-position drafted counts and starting slot counts are kept as display strings,
        /// not numbers.
        /// </summary>
        public string DraftedQB
        {
            get { return draftedQB; }
            set { SetProperty(ref draftedQB, value); }
        }

        public string DraftedRB
        {
            get { return draftedRB; }
            set { SetProperty(ref draftedRB, value); }
        }

        public string DraftedWR
        {
            get { return draftedWR; }
            set { SetProperty(ref draftedWR, value); }
        }

        public string DraftedTE
        {
            get { return draftedTE; }
            set { SetProperty(ref draftedTE, value); }
        }

        public string StartingSlotsQB
        {
            get { return startingSlotsQB; }
            set { SetProperty(ref startingSlotsQB, value); }
        }

        public string StartingSlotsRB
        {
            get { return startingSlotsRB; }
            set { SetProperty(ref startingSlotsRB, value); }
        }

        public string StartingSlotsWR
        {
            get { return startingSlotsWR; }
            set { SetProperty(ref startingSlotsWR, value); }
        }

        public string StartingSlotsTE
        {
            get { return startingSlotsTE; }
            set { SetProperty(ref startingSlotsTE, value); }
        }

        /// <summary>
        /// Unlike most properties here, the setter writes the field directly and raises no change
        /// notification.
        /// </summary>
        public string PlayerSearchText
        {
            get { return playerSearchText; }
            set
            {
                playerSearchText = value;

                // Only a null or empty value triggers getFilteredPlayerPool. Typing non-empty text
                // just stores it. The field is written first, so anything that reads
                // PlayerSearchText during the call sees the cleared value.
                if (String.IsNullOrEmpty(value))
                {
                    getFilteredPlayerPool(false, false);
                }
            }
        }

        public string ChatIconSource
        {
            get { return chatIconSource; }
            set
            {
                SetProperty(ref chatIconSource, value);
            }
        }

        public string TeamNameForRosterView
        {
            get { return teamNameForRosterView; }
            set
            {
                SetProperty(ref teamNameForRosterView, value);
            }
        }

        /// <summary>
        /// These hold image source file names as strings for the views to resolve. They are not
        /// loaded images.
        /// </summary>
        public string TeamOnClockIndicatorImageSourceFile
        {
            get { return teamOnClockIndicatorImageSourceFile; }
            set { SetProperty(ref teamOnClockIndicatorImageSourceFile, value); }
        }

        public string SortByADPButtonImageSourceFile
        {
            get { return sortByADPButtonImageSourceFile; }
            set { SetProperty(ref sortByADPButtonImageSourceFile, value); }
        }

        public string SortByProjFPButtonImageSourceFile
        {
            get { return sortByProjFPButtonImageSourceFile; }
            set { SetProperty(ref sortByProjFPButtonImageSourceFile, value); }
        }

        public string SortByByeWeekButtonImageSourceFile
        {
            get { return sortByByeWeekButtonImageSourceFile; }
            set { SetProperty(ref sortByByeWeekButtonImageSourceFile, value); }
        }

        public Color PickClockColor
        {
            get
            {
                return pickClockColor;
            }

            set { SetProperty(ref pickClockColor, value); }
        }

        /// <summary>
        /// One text color per sort button, set separately. Nothing here keeps only the active sort
        /// highlighted.
        /// </summary>
        public Color SortByADPLabelTextColor
        {
            get
            {
                return sortByADPLabelTextColor;
            }

            set { SetProperty(ref sortByADPLabelTextColor, value); }
        }

        public Color SortByProjFPLabelTextColor
        {
            get
            {
                return sortByProjFPLabelTextColor;
            }

            set { SetProperty(ref sortByProjFPLabelTextColor, value); }
        }

        public Color SortByByeWeekLabelTextColor
        {
            get
            {
                return sortByByeWeekLabelTextColor;
            }

            set { SetProperty(ref sortByByeWeekLabelTextColor, value); }
        }

        public Style DraftRoomPickInfoOnClockFrameStyle
        {
            get { return draftRoomPickInfoOnClockFrameStyle; }
            set { SetProperty(ref draftRoomPickInfoOnClockFrameStyle, value); }
        }



        // Bubble Visibility
        public bool ShowNumberOfQueuedPlayersBubble
        {
            // Worked out on each read: null DraftQueue gives false, and a queue of 3 gives true.
            // There is no setter, so a bound view refreshes only when a change for this name is
            // raised.
            get
            {
                if (DraftQueue == null)
                {
                    return false;
                }
                else
                {
                    return DraftQueue.Count() > 0;
                }
            }
        }

        /// <summary>
        /// Also worked out on each read, with null DraftQueue giving 0. It reads the collection,
        /// not the numberOfQueuedPlayers field.
        /// </summary>
        public int NumberOfQueuedPlayers
        {
            get
            {
                if (DraftQueue == null)
                {
                    return 0;
                }
                else
                {
                    return DraftQueue.Count();
                }
            }
        }

        /// <summary>
        /// The Off and On radio states are independent fields. Setting one leaves the other as it
        /// was.
        /// </summary>
        public bool AutoDraftOffRadioButtonState
        {
            get { return autoDraftOffRadioButtonState; }
            set
            {
                SetProperty(ref autoDraftOffRadioButtonState, value);
            }
        }

        public bool AutoDraftOnRadioButtonState
        {
            get { return autoDraftOnRadioButtonState; }
            set
            {
                SetProperty(ref autoDraftOnRadioButtonState, value);
            }
        }

        public Style AutoDraftStatusRadioFrameStyle
        {
            get { return autoDraftStatusRadioFrameStyle; }
            set { SetProperty(ref autoDraftStatusRadioFrameStyle, value); }
        }



        // 08-04-2021  New Logic for showing some topbar stuff...
        public bool ShowSwipeDemoRow
        {
            get { return showSwipeDemoRow; }
            set { SetProperty(ref showSwipeDemoRow, value); }
        }

        public bool ShowPositionAndSearchFilters
        {
            get { return showPositionAndSearchFilters; }
            set { SetProperty(ref showPositionAndSearchFilters, value); }
        }

        public bool ShowDraftOrderPickAssignments
        {
            get { return showDraftOrderPickAssignments; }
            set { SetProperty(ref showDraftOrderPickAssignments, value); }
        }

        /// <summary>
        /// Changing this flag only stores and announces it. Unlike clearing PlayerSearchText, it
        /// does not call getFilteredPlayerPool.
        /// </summary>
        public bool RookiesOnly
        {
            get { return rookiesOnly; }
            set { SetProperty(ref rookiesOnly, value); }
        }

        public bool ShowSearchPanel
        {
            get { return showSearchPanel; }
            set { SetProperty(ref showSearchPanel, value); }
        }

        public bool ShowPositionFilterButtonsPanel
        {
            get { return showPositionFilterButtonsPanel; }
            set { SetProperty(ref showPositionFilterButtonsPanel, value); }
        }

        /// <summary>
        /// The search panel height is a bindable int. It is separate from
        /// positionAndSearchFiltersRowHeight, which has the default 170.
        /// </summary>
        public int SearchPanelHeight
        {
            get { return searchPanelHeight; }
            set { SetProperty(ref searchPanelHeight, value); }
        }


        //08-04-2021
        private int cellIndexOfCurrentOverallPickWhenDraftOrderTickerLastUpdated;

        /// <summary>
        /// A private field named in the style of a property. It starts at 0 until a roster team is
        /// chosen.
        /// </summary>
        private int RosterTeamID;
        private bool rostersGridIsVisible;

        /// <summary>
        /// Backing fields for the public wrapper properties above. Reference-type fields start as
        /// null, so bound styles, strings and thickness stay at the view's defaults until assigned.
        /// </summary>
        private Thickness cardMargin;
        private Style playersMenuStyle;     // 08-09-2021 - Styles for Color of Frames at Top of Page
        private Style queueMenuStyle;       //   "
        private Style draftBoardMenuStyle;  //   "
        private Style rostersMenuStyle;     //   "

        private Style playersMenuButtonStyle;     // 08-09-2021 - Styles for Color of Buttons At Top Of Page
        private Style queueMenuButtonStyle;       //  "
        private Style draftBoardMenuButtonStyle;  // "
        private Style rostersMenuButtonStyle;     // "


        private Style draftAnnouncementContainerFrameStyle;
        private Style draftAnnouncementFrameStyle;
        private Style draftAnnouncementLabelStyle;

        private Style searchFrameStyle;
        private Style allPositionsFrameStyle;

        private Style qbFrameStyle;
        private Style rbFrameStyle;
        private Style wrFrameStyle;
        private Style teFrameStyle;
        private Style flexFrameStyle;

        private Style qbLabelStyle;
        private Style rbLabelStyle;
        private Style wrLabelStyle;
        private Style teLabelStyle;
        private Style flexLabelStyle;

        private string pickClock;
        private string draftClockColor;
        private string draftRoomTitle;
        private string picksAwayMessage;
        private string playerSearchText;
        private string playerPositionFilter;

        private bool showCollapseCardButton;
        private bool showExpandCardButton;

        private bool rookiesOnly = false;
        private bool busyGridIsVisible;
        private bool detailsGridIsVisible;
        private bool draftBoardGridIsVisible;
        private bool showEnterExitMessages;
        private bool messagesGridIsVisible;

        private bool showDraftButton;
        private bool showSearchPanel;
        private bool showPositionFilterButtonsPanel;
        private bool showTurnOffAutoDraftButton;

        /// <summary>
        /// The draft board row definitions are kept as a Xamarin.Forms RowDefinitionCollection. The
        /// field starts as null.
        /// </summary>
        private RowDefinitionCollection draftBoardRows;
        private int draftBoardColumns;
        private int draftBoardWidth;
        private int searchPanelHeight;

        /// <summary>
        /// The int behind UsersAutoDraftState. It starts at 0.
        /// </summary>
        private int usersAutoDraftState;

        private string draftedQB;
        private string draftedRB;
        private string draftedWR;
        private string draftedTE;

        private string startingSlotsQB;
        private string startingSlotsRB;
        private string startingSlotsWR;
        private string startingSlotsTE;

        private Team rosterViewteam;
        private GuillotineChatStateVM chatStateVM;

        /// <summary>
        /// Public delegate fields that let a view plug in UI work. They are null until something
        /// assigns them, so a caller must use ?.Invoke or check for null first.
        /// </summary>
        public Action ClearSearchBarText;
        public Action DisplayCurrentPickOnTeamTicker;

        private string teamOnClockIndicatorImageSourceFile;
        private string sortByADPButtonImageSourceFile;
        private string sortByProjFPButtonImageSourceFile;
        private string sortByByeWeekButtonImageSourceFile;

        /// <summary>
        /// Color is a struct, so these fields start as default(Color) rather than null until they
        /// are set.
        /// </summary>
        private Color pickClockColor;
        private Color sortByADPLabelTextColor;
        private Color sortByProjFPLabelTextColor;
        private Color sortByByeWeekLabelTextColor;
        private Color startYourDraftMessageColor;

        #endregion


        private Style draftRoomPickInfoOnClockFrameStyle;
        #region New Features

        // Implement Auto-Draft Features:
        private Style autoDraftStatusRadioFrameStyle;
        /// <summary>
        /// Both radio state fields start as false, so at first neither auto-draft option reads as
        /// selected.
        /// </summary>
        private bool autoDraftOnRadioButtonState;
        private bool autoDraftOffRadioButtonState;

        #endregion

        private bool showSwipeDemoRow;
        private bool swipeDemoComplete;
        private bool showPositionAndSearchFilters;
        private string busyMessage;

        private string startYourDraftMessage;

        /// <summary>
        /// Both timer flags start as false.
        /// </summary>
        private bool keepRunningTimerFunctions = false;
        private bool timerFunctionsStopped = false;

        #endregion
    }
}
