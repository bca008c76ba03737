/*
 * Runs a league's free-agent landing screen, which has three tabs: waiver bid groups,
 * first-come-first-serve player pickup and trades. On appearing it samples connectivity, shows
 * league or no-league content, selects the waivers tab and calls Refresh. Refresh loads the
 * landing model from the web API and, when trading is allowed, also loads the trade offers and
 * splits them into received and sent. The free-agents tab fetches its own player pool, and every
 * search, position filter, sort or show-all change rebuilds AvailablePlayersForFCFS from that pool
 * through getFilteredFCFSPlayerPool. Bid-group and trade commands confirm with the user, call the
 * service and then refresh, and two public flags carry state across a trip to the drop-player
 * page.
 */
using Guillotine.Models;
using Guillotine.Services;
using Guillotine.Shared.Models;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Guillotine.Views;
using Command = MvvmHelpers.Commands.Command;

namespace Guillotine.ViewModels
{
    /// <summary>
    /// Most properties are backing fields exposed through SetProperty setters so bound views
    /// update. Several computed properties have no setter and are refreshed only by the
    /// OnPropertyChanged calls raised from other setters, so a new computed property must be
    /// notified the same way.
    /// </summary>
    public class FAABLandingViewModel : ViewModelBase
    {
        /// <summary>
        /// Public, and set to false once Appearing gets past the no-league check. EditBidGroup and
        /// CopyBidGroup set it back to true just before navigating to the bid-group editor.
        /// </summary>
        public bool firstLoad = true;
        /// <summary>
        /// Starts true so commands run before Appearing has checked connectivity. Refresh and most
        /// commands return early while it is false. Write it through NetworkConnectionFound so the
        /// inverse property also notifies.
        /// </summary>
        private bool networkConnectionFound = true;

        /// <summary>
        /// Initial background image file for the page, exposed through BackgroundImageSourceFile.
        /// </summary>
        private string backgroundImageSourceFile = "guillotine_background_full.png";
        /// <summary>
        /// Appearing sets these two as opposites: active-league content when App.ltuid is set, the
        /// other panel when it is null or empty.
        /// </summary>
        public bool showActiveLeagueContent;
        public bool showNoActiveLeagueContent;

        public bool ShowActiveLeagueContent
        {
            get { return showActiveLeagueContent; }
            set { SetProperty(ref showActiveLeagueContent, value); }
        }

        public bool ShowNoActiveLeagueContent
        {
            get { return showNoActiveLeagueContent; }
            set { SetProperty(ref showNoActiveLeagueContent, value); }
        }

        public string BackgroundImageSourceFile
        {
            get { return backgroundImageSourceFile; }
            set { SetProperty(ref backgroundImageSourceFile, value); }
        }

        /// <summary>
        /// Refresh clears and refills this from the landing model's BidGroups on every call, so
        /// items added here directly do not survive the next refresh.
        /// </summary>
        public MvvmHelpers.ObservableRangeCollection<BidGroupLanding> LandingBidGroups { get; set; }

        private bool showViewAllChopDataLink;
        public bool ShowViewAllChopDataLink
        {
            get { return showViewAllChopDataLink; }
            set { SetProperty(ref showViewAllChopDataLink, value); }
        }

        private string activeBidGroupsMessage = "No waiver bid groups created";
        public string ActiveBidGroupsMessage
        {
            get { return activeBidGroupsMessage; }
            set { SetProperty(ref activeBidGroupsMessage, value); }
        }

        /// <summary>
        /// TopChopsSectionIsVisble and TopChopsSectionIsHidden are set as a pair. The show and hide
        /// commands keep them opposite, while Appearing sets both false before week 2 so neither
        /// the section nor its collapsed form is shown.
        /// </summary>
        private bool topChopsSectionIsVisble;
        public bool TopChopsSectionIsVisble
        {
            get { return topChopsSectionIsVisble; }
            set { SetProperty(ref topChopsSectionIsVisble, value); }
        }

        private bool topChopsSectionIsHidden;
        public bool TopChopsSectionIsHidden
        {
            get { return topChopsSectionIsHidden; }
            set { SetProperty(ref topChopsSectionIsHidden, value); }
        }

        /// <summary>
        /// Refresh sets ShowAddPlayerStatusLabel and ShowAddPlayerButton as opposites: the button
        /// when bidding or FCFS is open, otherwise the label carrying the server's status message.
        /// </summary>
        private bool showAddPlayerStatusLabel = false;
        public bool ShowAddPlayerStatusLabel
        {
            get { return showAddPlayerStatusLabel; }
            set { SetProperty(ref showAddPlayerStatusLabel, value); }
        }

        private bool showAddPlayerButton = false;
        public bool ShowAddPlayerButton
        {
            get { return showAddPlayerButton; }
            set { SetProperty(ref showAddPlayerButton, value); }
        }

        /// <summary>
        /// Refresh sets this as the inverse of the landing model's DropPlayerRequired.
        /// </summary>
        private bool openRosterSpots;
        public bool OpenRosterSpots
        {
            get { return openRosterSpots; }
            set { SetProperty(ref openRosterSpots, value); }
        }

        /// <summary>
        /// Starts expanded. The label and arrow defaults below match that state, and
        /// ShowHideFAABOverviewSection flips all three together.
        /// </summary>
        private bool showFAABOverviewSection = true;
        public bool ShowFAABOverviewSection
        {
            get { return showFAABOverviewSection; }
            set { SetProperty(ref showFAABOverviewSection, value); }
        }

        private string showFAABOverviewSectionNavigationIconSource = "fl_icon_ArrowUp_Gray.png";
        public string ShowFAABOverviewSectionNavigationIconSource
        {
            get { return showFAABOverviewSectionNavigationIconSource; }
            set { SetProperty(ref showFAABOverviewSectionNavigationIconSource, value); }
        }

        private string showFAABOverviewSectionNavigationLabel = "COLLAPSE";
        public string ShowFAABOverviewSectionNavigationLabel
        {
            get { return showFAABOverviewSectionNavigationLabel; }
            set { SetProperty(ref showFAABOverviewSectionNavigationLabel, value); }
        }

        /// <summary>
        /// Shown only while the user has not opted in. Refresh derives it from
        /// NotifyUpcomingFAABRuns, and NotifyFAABRuns hides it after a successful opt-in call.
        /// </summary>
        private bool showNotifyFAABRunsOption;
        public bool ShowNotifyFAABRunsOption
        {
            get { return showNotifyFAABRunsOption; }
            set { SetProperty(ref showNotifyFAABRunsOption, value); }
        }

        /// <summary>
        /// Icon and label color for the four sortable column headers. SetFCFSSortButtonStyles
        /// resets all four and highlights only the header that matches the current sort column.
        /// </summary>
        private string sortByLWPtsButtonImageSourceFile = "fl_icon_Filter_Light.png";
        private string sortByProjFPButtonImageSourceFile = "fl_icon_Filter_Light.png";
        private string sortByOwnPercButtonImageSourceFile = "fl_icon_Filter_Light.png";
        private string sortByAvgFPButtonImageSourceFile = "fl_icon_Filter_Light.png";

        private Color sortByLWPtsLabelTextColor;
        private Color sortByProjFPLabelTextColor;
        private Color sortByOwnPercLabelTextColor;
        private Color sortByAvgFPLabelTextColor;

        /// <summary>
        /// Status text shown in place of the add button when neither bidding nor FCFS is open;
        /// Refresh copies it from the model's FAStatusMessage.
        /// </summary>
        private string addPlayerStatusLabel = string.Empty;
        public string AddPlayerStatusLabel
        {
            get { return addPlayerStatusLabel; }
            set { SetProperty(ref addPlayerStatusLabel, value); }
        }
        private string addPlayerButtonLabel = string.Empty;
        public string AddPlayerButtonLabel
        {
            get { return addPlayerButtonLabel; }
            set { SetProperty(ref addPlayerButtonLabel, value); }
        }

        /// <summary>
        /// The waivers tab is visible at construction. Each of the three section actions sets one
        /// section flag true and the other two false.
        /// </summary>
        private bool showWaiversSection = true;

        /// <summary>
        /// Button and underline styles for the three tab headers. The section actions swap each one
        /// between the active and inactive resource styles.
        /// </summary>
        private Style waiversMenuButtonStyle;
        public Style WaiversMenuButtonStyle
        {
            get { return waiversMenuButtonStyle; }
            set { SetProperty(ref waiversMenuButtonStyle, value); }
        }
        private Style waiversMenuFrameStyle;
        public Style WaiversMenuFrameStyle
        {
            get { return waiversMenuFrameStyle; }
            set { SetProperty(ref waiversMenuFrameStyle, value); }
        }
        private Style freeAgentsMenuButtonStyle;
        public Style FreeAgentsMenuButtonStyle
        {
            get { return freeAgentsMenuButtonStyle; }
            set { SetProperty(ref freeAgentsMenuButtonStyle, value); }
        }
        private Style freeAgentsMenuFrameStyle;
        public Style FreeAgentsMenuFrameStyle
        {
            get { return freeAgentsMenuFrameStyle; }
            set { SetProperty(ref freeAgentsMenuFrameStyle, value); }
        }
        private Style tradesMenuButtonStyle;
        public Style TradesMenuButtonStyle
        {
            get { return tradesMenuButtonStyle; }
            set { SetProperty(ref tradesMenuButtonStyle, value); }
        }
        private Style tradesMenuFrameStyle;
        public Style TradesMenuFrameStyle
        {
            get { return tradesMenuFrameStyle; }
            set { SetProperty(ref tradesMenuFrameStyle, value); }
        }

        /// <summary>
        /// Both start hidden, which matches the waivers-first start state.
        /// </summary>
        private bool showFreeAgentsSection = false;
        private bool showTradesSection = false;

        public bool ShowWaiversSection
        {
            get { return showWaiversSection; }
            set { SetProperty(ref showWaiversSection, value); }
        }

        public bool ShowFreeAgentsSection
        {
            get { return showFreeAgentsSection; }
            set { SetProperty(ref showFreeAgentsSection, value); }
        }

        public bool ShowTradesSection
        {
            get { return showTradesSection; }
            set { SetProperty(ref showTradesSection, value); }
        }

        public string SortByLWPtsButtonImageSourceFile
        {
            get { return sortByLWPtsButtonImageSourceFile; }
            set { SetProperty(ref sortByLWPtsButtonImageSourceFile, value); }
        }

        public string SortByProjFPButtonImageSourceFile
        {
            get { return sortByProjFPButtonImageSourceFile; }
            set { SetProperty(ref sortByProjFPButtonImageSourceFile, value); }
        }

        public string SortByOwnPercButtonImageSourceFile
        {
            get { return sortByOwnPercButtonImageSourceFile; }
            set { SetProperty(ref sortByOwnPercButtonImageSourceFile, value); }
        }

        public string SortByAvgFPButtonImageSourceFile
        {
            get { return sortByAvgFPButtonImageSourceFile; }
            set { SetProperty(ref sortByAvgFPButtonImageSourceFile, value); }
        }

        public Color SortByLWPtsLabelTextColor
        {
            get { return sortByLWPtsLabelTextColor; }
            set { SetProperty(ref sortByLWPtsLabelTextColor, value); }
        }

        public Color SortByProjFPLabelTextColor
        {
            get { return sortByProjFPLabelTextColor; }
            set { SetProperty(ref sortByProjFPLabelTextColor, value); }
        }

        public Color SortByOwnPercLabelTextColor
        {
            get { return sortByOwnPercLabelTextColor; }
            set { SetProperty(ref sortByOwnPercLabelTextColor, value); }
        }
        public Color SortByAvgFPLabelTextColor
        {
            get { return sortByAvgFPLabelTextColor; }
            set { SetProperty(ref sortByAvgFPLabelTextColor, value); }
        }

        /// <summary>
        /// The landing model most of the page binds to. Refresh replaces it, and it is null until
        /// the first successful Refresh.
        /// </summary>
        FAABLandingVM faabLandingPageVM;
        public FAABLandingVM FAABLandingPageVM
        {
            get
            {
                return faabLandingPageVM;
            }
            set
            {
                // The computed properties below have no setters and read this model directly, so
                // these notifications are their only way to update. Any new property derived from
                // the model must be added to this list.
                SetProperty(ref faabLandingPageVM, value);
                OnPropertyChanged("BidGroupsCreated");
                OnPropertyChanged("NoBidGroupsCreated");
                OnPropertyChanged("ActiveBidsCount");
                OnPropertyChanged("ActiveBidsCountLabel");
                OnPropertyChanged("FreeAgentStatusLabel");
            }
        }

        /// <summary>
        /// Bidding takes priority over FCFS, so if both flags are true the bidding message is
        /// returned. Assumes Refresh has already assigned a model.
        /// </summary>
        public string FreeAgentStatusLabel
        {
            get
            {
                string theStatus = string.Empty;
                if (FAABLandingPageVM.FAABPeriodIsOpen)
                {
                    theStatus = "Free Agent Auction Bidding is currently open";
                }
                else if (FAABLandingPageVM.FCFSIsOpen)
                {
                    theStatus = "First Come First Serve player acquisition is open";
                }
                else
                {
                    theStatus = "Free Agent acquisition is currently unavailable";
                }
                return theStatus;
            }
        }

        /// <summary>
        /// Counts the model's BidGroups rather than LandingBidGroups. Both hold the same items
        /// right after Refresh.
        /// </summary>
        public bool BidGroupsCreated
        {
            get
            {
                return (faabLandingPageVM.BidGroups.Count > 0);
            }
        }

        public bool NoBidGroupsCreated
        {
            get
            {
                // Uses <= 0 so that an empty list reports no bid groups, exactly the opposite of
                // BidGroupsCreated.
                return (faabLandingPageVM.BidGroups.Count <= 0);
            }
        }

        public int ActiveBidsCount
        {
            get
            {
                return faabLandingPageVM.BidGroups.Count;
            }
        }

        /// <summary>
        /// Uses the singular wording only for exactly one group. For example, 0 gives 'active bid
        /// groups.', 1 gives 'active bid group.' and 3 gives 'active bid groups.'.
        /// </summary>
        public string ActiveBidsCountLabel
        {
            get
            {
                if (faabLandingPageVM.BidGroups.Count == 1)
                {
                    return "active bid group.";
                }
                else
                {
                    return "active bid groups.";
                }
            }
        }

        /// <summary>
        /// Set by Appearing and by the connectivity handler.
        /// </summary>
        public bool NetworkConnectionFound
        {
            get
            {
                return networkConnectionFound;
            }
            set
            {
                SetProperty(ref networkConnectionFound, value);
                // NetworkConnectionNotFound has no backing field, so it is notified here every
                // time the flag is written.
                OnPropertyChanged("NetworkConnectionNotFound");
            }
        }
        public bool NetworkConnectionNotFound
        {
            get
            {
                return !networkConnectionFound;
            }
        }

        /// <summary>
        /// Loaded only when the free-agents tab is opened. getFilteredFCFSPlayerPool reads its
        /// FreeAgents, so filter, sort and search commands expect this tab to have loaded first.
        /// </summary>
        FreeAgentPickupViewModel freeAgentPickupPageVM;
        public FreeAgentPickupViewModel FreeAgentPickupPageVM
        {
            get
            {
                return freeAgentPickupPageVM;
            }
            set
            {
                SetProperty(ref freeAgentPickupPageVM, value);
            }
        }

        /// <summary>
        /// Starts at zero height and becomes Auto once the free-agent pool has loaded.
        /// </summary>
        private GridLength faPickupValidationMessageRowHeight = 0;
        public GridLength FAPickupValidationMessageRowHeight
        {
            get { return faPickupValidationMessageRowHeight; }
            set { SetProperty(ref faPickupValidationMessageRowHeight, value); }
        }

        /// <summary>
        /// Set before navigating to the drop-player page, by EditDropList or, for the evaluating
        /// side, by AcceptTrade. On return, Appearing sees a flag set, refreshes, alerts the
        /// evaluating team, clears both flags and skips the normal setup.
        /// </summary>
        public bool returningFromDropListAsOfferingTeam = false;
        public bool returningFromDropListAsEvaluatingTeam = false;

        private bool freeAgentsOnlyMode;
        public bool FreeAgentsOnlyMode
        {
            get { return freeAgentsOnlyMode; }
            set
            {
                SetProperty(ref freeAgentsOnlyMode, value);
            }
        }

        /// <summary>
        /// The filtered, sorted list bound to the free-agents grid. getFilteredFCFSPlayerPool
        /// replaces its whole contents on each pass.
        /// </summary>
        public MvvmHelpers.ObservableRangeCollection<FreeAgentForPickup> AvailablePlayersForFCFS { get; set; }

        /// <summary>
        /// Current sort key and direction for the FCFS list, starting as avgfp descending;
        /// Appearing switches to adp ascending before week 2. Keys match the switch cases in
        /// getFilteredFCFSPlayerPool, and an unknown key leaves the list in filtered pool order.
        /// </summary>
        private string sortColumnForFCFS = "avgfp";
        private string sortOrderForFCFS = "desc";

        /// <summary>
        /// Matched as a case-insensitive substring of FullName. It is cleared when the search panel
        /// opens and by CloseSearchPlayersPanel.
        /// </summary>
        private string playerSearchTextForFCFS;
        public string PlayerSearchTextForFCFS
        {
            get { return playerSearchTextForFCFS; }
            set { SetProperty(ref playerSearchTextForFCFS, value); }
        }
        /// <summary>
        /// FilterBySearch always sets the search panel and the position-filter buttons to opposite
        /// values, so one replaces the other.
        /// </summary>
        private bool showSearchPanel = false;
        private bool showPositionFilterButtonsPanel = true;
        public bool ShowPositionFilterButtonsPanel
        {
            get { return showPositionFilterButtonsPanel; }
            set { SetProperty(ref showPositionFilterButtonsPanel, value); }
        }
        public bool ShowSearchPanel
        {
            get { return showSearchPanel; }
            set { SetProperty(ref showSearchPanel, value); }
        }

        private int searchPanelHeight = 0;
        public int SearchPanelHeight
        {
            get { return searchPanelHeight; }
            set { SetProperty(ref searchPanelHeight, value); }
        }

        /// <summary>
        /// Working list rebuilt on each filter pass and then copied into AvailablePlayersForFCFS.
        /// </summary>
        private List<FreeAgentForPickup> filteredFCFSPlayerPool;

        /// <summary>
        /// Active position filters, held as the codes QB, RB, WR, TE and FLEX. Each filter command
        /// removes its code if present and adds it if missing, so a code appears at most once. An
        /// empty list means no position filtering.
        /// </summary>
        List<string> filterByPositionListForFCFS = new List<string>();

        /// <summary>
        /// These initial styles are read from application resources when the view model is
        /// constructed, so the resource dictionary must already hold these keys. They match the
        /// no-filter look that SetPositionFilterClasses restores when the filter list empties.
        /// </summary>
        private Style searchFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilter"];
        public Style SearchFrameStyle
        {
            get { return searchFrameStyle; }
            set { SetProperty(ref searchFrameStyle, value); }
        }

        private Style qbFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterQB"];
        public Style QBFrameStyle
        {
            get { return qbFrameStyle; }
            set { SetProperty(ref qbFrameStyle, value); }
        }

        private Style rbFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterRB"];
        public Style RBFrameStyle
        {
            get { return rbFrameStyle; }
            set { SetProperty(ref rbFrameStyle, value); }
        }

        private Style wrFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterWR"];
        public Style WRFrameStyle
        {
            get { return wrFrameStyle; }
            set { SetProperty(ref wrFrameStyle, value); }
        }

        private Style teFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterTE"];
        public Style TEFrameStyle
        {
            get { return teFrameStyle; }
            set { SetProperty(ref teFrameStyle, value); }
        }

        private Style flexFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterFlex"];
        public Style FLEXFrameStyle
        {
            get { return flexFrameStyle; }
            set { SetProperty(ref flexFrameStyle, value); }
        }

        /// <summary>
        /// All five labels start with the same active label style. SetPositionFilterClasses
        /// switches individual labels to the inactive style.
        /// </summary>
        private Style qbLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];
        public Style QBLabelStyle
        {
            get { return qbLabelStyle; }
            set { SetProperty(ref qbLabelStyle, value); }
        }

        private Style rbLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];
        public Style RBLabelStyle
        {
            get { return rbLabelStyle; }
            set { SetProperty(ref rbLabelStyle, value); }
        }

        private Style wrLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];
        public Style WRLabelStyle
        {
            get { return wrLabelStyle; }
            set { SetProperty(ref wrLabelStyle, value); }
        }

        private Style teLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];
        public Style TELabelStyle
        {
            get { return teLabelStyle; }
            set { SetProperty(ref teLabelStyle, value); }
        }

        private Style flexLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];
        public Style FLEXLabelStyle
        {
            get { return flexLabelStyle; }
            set { SetProperty(ref flexLabelStyle, value); }
        }

        /// <summary>
        /// Star width when trading is allowed and zero otherwise; the zero width collapses the
        /// trades tab and its spacer.
        /// </summary>
        private GridLength tradesMenuColumnWidth;
        public GridLength TradesMenuColumnWidth
        {
            get { return tradesMenuColumnWidth; }
            set { SetProperty(ref tradesMenuColumnWidth, value); }
        }

        private GridLength tradesMenuSpacerColumnWidth;
        public GridLength TradesMenuSpacerColumnWidth
        {
            get { return tradesMenuSpacerColumnWidth; }
            set { SetProperty(ref tradesMenuSpacerColumnWidth, value); }
        }

        /// <summary>
        /// The last trade landing model loaded by Refresh. The two offer collections below are
        /// filled from its TradeOffers.
        /// </summary>
        TradeLandingVM tradeLandingPageVM;
        public TradeLandingVM TradeLandingPageVM
        {
            get
            {
                return tradeLandingPageVM;
            }
            set
            {
                SetProperty(ref tradeLandingPageVM, value);
            }
        }

        public MvvmHelpers.ObservableRangeCollection<TradeOffer> TradesOffersReceivedByMyTeam { get; set; }

        public MvvmHelpers.ObservableRangeCollection<TradeOffer> TradesOfferedByMyTeam { get; set; }

        /// <summary>
        /// Holds the latest accept-trade response. AcceptTrade reads its Data, ResultCode and
        /// Message after the call.
        /// </summary>
        TradeResponseModel response;

        /// <summary>
        /// Refresh sets these counts. Each setter also notifies its 'No...' property, which
        /// compares the count to zero.
        /// </summary>
        private int numberOfTradesOffersReceivedByMyTeam = 0;
        public int NumberOfTradesOffersReceivedByMyTeam
        {
            get { return numberOfTradesOffersReceivedByMyTeam; }
            set
            {
                SetProperty(ref numberOfTradesOffersReceivedByMyTeam, value);
                OnPropertyChanged("NoTradesOffersReceivedByMyTeam");
            }
        }

        private int numberOfTradesOfferedByMyTeam = 0;
        public int NumberOfTradesOfferedByMyTeam
        {
            get { return numberOfTradesOfferedByMyTeam; }
            set
            {
                SetProperty(ref numberOfTradesOfferedByMyTeam, value);
                OnPropertyChanged("NoTradesOfferedByMyTeam");
            }
        }

        public bool NoTradesOffersReceivedByMyTeam
        {
            get
            {
                return (NumberOfTradesOffersReceivedByMyTeam == 0);
            }
        }

        public bool NoTradesOfferedByMyTeam
        {
            get
            {
                return (NumberOfTradesOfferedByMyTeam == 0);
            }
        }

        private bool showCreateTradeOfferButton = false;
        public bool ShowCreateTradeOfferButton
        {
            get { return showCreateTradeOfferButton; }
            set { SetProperty(ref showCreateTradeOfferButton, value); }
        }

        /// <summary>
        /// FCFSShowFreeAgentsOnly and FCFSShowAllPlayers start opposite, and
        /// FCFSShowAllPlayersAction flips both, so they stay opposite. The filter reads only the
        /// free-agents-only flag.
        /// </summary>
        private bool fcfsShowFreeAgentsOnly = true;
        public bool FCFSShowFreeAgentsOnly
        {
            get { return fcfsShowFreeAgentsOnly; }
            set { SetProperty(ref fcfsShowFreeAgentsOnly, value); }
        }

        private bool fcfsShowAllPlayers;
        public bool FCFSShowAllPlayers
        {
            get { return fcfsShowAllPlayers; }
            set { SetProperty(ref fcfsShowAllPlayers, value); }
        }
        /// <summary>
        /// Optional callback set by the view so CloseSearchPlayersPanel can clear the on-screen
        /// search bar. It is skipped when null.
        /// </summary>
        public Action ClearSearchBarText;

        /// <summary>
        /// Most commands wrap async methods. The position-filter and search-panel toggles use the
        /// synchronous Command type and run their methods directly.
        /// </summary>
        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand RefreshCommand { get; }
        public AsyncCommand BackCommand { get; }
        public AsyncCommand NotifyFAABRunsCommand { get; }
        public AsyncCommand RosterCommand { get; }
        public AsyncCommand AddPlayerCommand { get; }
        public AsyncCommand<BidGroupLanding> EditBidGroupCommand { get; }
        public AsyncCommand<BidGroupLanding> CopyBidGroupCommand { get; }
        public AsyncCommand<BidGroupLanding> DeleteBidGroupCommand { get; }
        public AsyncCommand ShowTeamBalancesCommand { get; }
        public AsyncCommand ShowFAABResultsCommand { get; }
        public AsyncCommand ShowTransactionHistoryCommand { get; }
        public AsyncCommand ShowChopDataCommand { get; }
        public AsyncCommand ShowLeagueMenuCommand { get; }
        public AsyncCommand ShowBiddingDataCommand { get; }
        public AsyncCommand HideTopChopsSectionCommand { get; }
        public AsyncCommand ShowTopChopsSectionCommand { get; }
        public AsyncCommand CreateTradeOfferCommand { get; }
        public AsyncCommand ShowHideFAABOverviewSectionCommand { get; }
        public AsyncCommand ShowWaiversSectionCommand { get; }
        public AsyncCommand ShowFreeAgentsSectionCommand { get; }
        public AsyncCommand ShowTradesSectionCommand { get; }
        public AsyncCommand<string> SortByColumnForFCFSCommand { get; }
        public AsyncCommand FCFSShowAllPlayersCommand { get; }
        public Command FilterBySearchCommand { get; }
        public Command FilterByQBCommand { get; }
        public Command FilterByRBCommand { get; }
        public Command FilterByWRCommand { get; }
        public Command FilterByTECommand { get; }
        public Command FilterByFLEXCommand { get; }
        public AsyncCommand SearchPlayersCommand { get; }
        public AsyncCommand SearchTextChangedCommand { get; }
        public AsyncCommand CloseSearchCommand { get; }
        public AsyncCommand<FreeAgentForPickup> ShowPlayerCardCommand { get; }
        public AsyncCommand OpenTortaFenCommand { get; }
        public AsyncCommand<TradeOffer> AcceptTradeCommand { get; }
        public AsyncCommand<TradeOffer> RejectTradeCommand { get; }
        public AsyncCommand<TradeOffer> WithdrawTradeCommand { get; }
        public AsyncCommand<TradeOffer> EditDropListCommand { get; }

        /// <summary>
        /// Creates the four bound collections before any command can run, so later Clear, AddRange
        /// and ReplaceRange calls always have a target. It also wires each command to its method.
        /// No data is loaded here; loading starts from PageAppearingCommand.
        /// </summary>
        public FAABLandingViewModel()
        {
            Title = "Bid Groups";
            LandingBidGroups = new MvvmHelpers.ObservableRangeCollection<BidGroupLanding>();
            TradesOffersReceivedByMyTeam = new MvvmHelpers.ObservableRangeCollection<TradeOffer>();
            TradesOfferedByMyTeam = new MvvmHelpers.ObservableRangeCollection<TradeOffer>();
            AvailablePlayersForFCFS = new MvvmHelpers.ObservableRangeCollection<FreeAgentForPickup>();
            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Disappearing);
            RefreshCommand = new AsyncCommand(Refresh);
            BackCommand = new AsyncCommand(Back);
            NotifyFAABRunsCommand = new AsyncCommand(NotifyFAABRuns);
            RosterCommand = new AsyncCommand(ShowLeagueRosters);
            AddPlayerCommand = new AsyncCommand(AddPlayer);
            EditBidGroupCommand = new AsyncCommand<BidGroupLanding>(EditBidGroup);
            CopyBidGroupCommand = new AsyncCommand<BidGroupLanding>(CopyBidGroup);
            DeleteBidGroupCommand = new AsyncCommand<BidGroupLanding>(DeleteBidGroup);
            ShowTeamBalancesCommand = new AsyncCommand(ShowTeamBalances);
            ShowFAABResultsCommand = new AsyncCommand(ShowFAABResults);
            ShowTransactionHistoryCommand = new AsyncCommand(ShowTransactionHistory);
            ShowChopDataCommand = new AsyncCommand(ShowChopData);
            ShowLeagueMenuCommand = new AsyncCommand(ShowLeagueMenu);
            HideTopChopsSectionCommand = new AsyncCommand(HideTopChopsSection);
            ShowTopChopsSectionCommand = new AsyncCommand(ShowTopChopsSection);
            CreateTradeOfferCommand = new AsyncCommand(CreateTradeOffer);
            ShowHideFAABOverviewSectionCommand = new AsyncCommand(ShowHideFAABOverviewSection);
            ShowWaiversSectionCommand = new AsyncCommand(ShowWaiversSectionAction);
            ShowFreeAgentsSectionCommand = new AsyncCommand(ShowFreeAgentsSectionAction);
            ShowTradesSectionCommand = new AsyncCommand(ShowTradesSectionAction);
            SortByColumnForFCFSCommand = new AsyncCommand<string>(SortByColumnForFCFS);
            FCFSShowAllPlayersCommand = new AsyncCommand(FCFSShowAllPlayersAction);
            FilterBySearchCommand = new Command(FilterBySearch);
            FilterByQBCommand = new Command(FilterByQB);
            FilterByRBCommand = new Command(FilterByRB);
            FilterByWRCommand = new Command(FilterByWR);
            FilterByTECommand = new Command(FilterByTE);
            FilterByFLEXCommand = new Command(FilterByFLEX);
            SearchPlayersCommand = new AsyncCommand(SearchPlayers);
            SearchTextChangedCommand = new AsyncCommand(SearchTextChanged);
            CloseSearchCommand = new AsyncCommand(CloseSearchPlayersPanel);
            ShowPlayerCardCommand = new AsyncCommand<FreeAgentForPickup>(ShowPlayerCard);
            OpenTortaFenCommand = new AsyncCommand(OpenTortaFen);
            AcceptTradeCommand = new AsyncCommand<TradeOffer>(AcceptTrade);
            RejectTradeCommand = new AsyncCommand<TradeOffer>(RejectTrade);
            WithdrawTradeCommand = new AsyncCommand<TradeOffer>(WithdrawTrade);
            EditDropListCommand = new AsyncCommand<TradeOffer>(EditDropList);
        }

        /// <summary>
        /// Runs on every appearance. It attaches the connectivity handler, and Disappearing
        /// detaches it; the two must stay paired, because each unpaired appearance would add one
        /// more subscription.
        /// </summary>
        async Task Appearing()
        {
            // Only full internet access counts as connected; any other NetworkAccess value is
            // treated as offline.
            NetworkConnectionFound = Connectivity.NetworkAccess == NetworkAccess.Internet ? true : false;
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            // Returning from the drop-player page takes a shorter path: refresh, alert the
            // evaluating team, clear both flags and stop. Tab selection and sort state are left as
            // they were.
            if (returningFromDropListAsOfferingTeam || returningFromDropListAsEvaluatingTeam)
            {
                await Refresh();
                if (returningFromDropListAsEvaluatingTeam)
                {
                    string alertMessage = "Your player(s) to drop have been set." +
                        "In order to finalize the trade please click the 'Accept' button.";
                    await Application.Current.MainPage.DisplayAlert("Drop List Set", alertMessage, "OK");
                }
                returningFromDropListAsOfferingTeam = false;
                returningFromDropListAsEvaluatingTeam = false;
                return;
            }

            if (string.IsNullOrEmpty(App.ltuid))
            {
                ShowActiveLeagueContent = false;
                ShowNoActiveLeagueContent = true;
                return;
            }

            ShowActiveLeagueContent = true;
            ShowNoActiveLeagueContent = false;

            // Reached only with an active league and when not returning from the drop-player page.
            firstLoad = false;

            // Before week 2, the FCFS list switches to adp ascending, and the chop link and both
            // top-chops states are hidden. From week 2 the section is shown and the sort is left
            // unchanged, so App.nflWeek 1 sorts by adp while week 2 keeps avgfp descending or the
            // user's last choice.
            if (App.nflWeek < 2)
            {
                sortColumnForFCFS = "adp";
                sortOrderForFCFS = "asc";
                ShowViewAllChopDataLink = false;
                TopChopsSectionIsVisble = false;
                TopChopsSectionIsHidden = false;
            }
            else
            {
                ShowViewAllChopDataLink = true;
                TopChopsSectionIsVisble = true;
                TopChopsSectionIsHidden = false;
            }

            // Every normal appearance resets the page to the waivers tab before loading data.
            await ShowWaiversSectionAction();

            await Refresh();
        }

        /// <summary>
        /// Detaches the handler that Appearing attached.
        /// </summary>
        async Task Disappearing()
        {
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        /// <summary>
        /// Regaining internet sets the flag and starts Refresh without awaiting it, so the handler
        /// returns before the reload finishes. Losing internet only clears the flag, after which
        /// commands return early.
        /// </summary>
        void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (e.NetworkAccess == NetworkAccess.Internet)
            {
                NetworkConnectionFound = true;
                Refresh();
            }
            else
            {
                NetworkConnectionFound = false;
            }
        }

        /// <summary>
        /// Reloads the landing model and, when trading is allowed, the trade offers. The model is
        /// assigned before the branches below read FAABLandingPageVM, and the sort header styles
        /// are applied last.
        /// </summary>
        async Task Refresh()
        {
            // Returns without changing anything while offline or when no league is selected.
            if (networkConnectionFound == false) return;
            if (string.IsNullOrEmpty(App.ltuid)) return;
            FAABLandingVM pageVM = await GuillotineWebAPIService.GetFAABLandingVM(new FreeAgentPickupInputModel(0, App.sessionID, App.ltuid));
            // LogosFolderUrl is overwritten with the app's website URL before the model is
            // published, so bound logo paths use that base.
            pageVM.LogosFolderUrl = App.webSiteUrl;
            FAABLandingPageVM = pageVM;

            // Bidding state decides the add control: bidding open shows 'CREATE WAIVER BID', FCFS
            // open shows 'ADD PLAYER', and otherwise the button is hidden and the server's status
            // message is shown.
            if (FAABLandingPageVM.FAABPeriodIsOpen)
            {
                ShowAddPlayerStatusLabel = false;
                ShowAddPlayerButton = true;
                AddPlayerButtonLabel = "CREATE WAIVER BID";
            }
            else if (FAABLandingPageVM.FCFSIsOpen)
            {
                ShowAddPlayerStatusLabel = false;
                ShowAddPlayerButton = true;
                AddPlayerButtonLabel = "ADD PLAYER";
            }
            else
            {
                ShowAddPlayerStatusLabel = true;
                ShowAddPlayerButton = false;
                AddPlayerStatusLabel = FAABLandingPageVM.FAStatusMessage;
            }

            // Both are inverted from the model. For example, DropPlayerRequired true gives
            // OpenRosterSpots false.
            OpenRosterSpots = !pageVM.DropPlayerRequired;
            ShowNotifyFAABRunsOption = !pageVM.NotifyUpcomingFAABRuns;

            // Clear followed by AddRange replaces the bound list, and AddRange raises an Add
            // notification for the new items.
            LandingBidGroups.Clear();
            LandingBidGroups.AddRange(pageVM.BidGroups, System.Collections.Specialized.NotifyCollectionChangedAction.Add);

            // When trading is allowed, a second request loads the trade landing model. Otherwise
            // the trades tab column is collapsed.
            if (FAABLandingPageVM.TradingAllowed)
            {
                TradesMenuColumnWidth = GridLength.Star;
                TradesMenuSpacerColumnWidth = new GridLength(10);
                TradeLandingVM _pageVM;
                string sessionOverride = App.sessionID;
                _pageVM = await GuillotineWebAPIService.GetTradeLandingVM(new CreateTradeOfferInputModel(App.ltuid, sessionOverride));
                ShowCreateTradeOfferButton = true;
                _pageVM.LogosFolderUrl = App.webSiteUrl;
                // Each offer is stamped with the signed-in team's ID before the offers are split
                // by ViewingTeamOfferedTrade.
                foreach (TradeOffer offer in _pageVM.TradeOffers)
                {
                    offer.ViewingTeamID = App.teamID;
                }
                TradeLandingPageVM = _pageVM;
                TradesOffersReceivedByMyTeam.Clear();
                TradesOfferedByMyTeam.Clear();
                // Offers with ViewingTeamOfferedTrade false go to the received list and offers
                // with it true go to the sent list. For example, three offers flagged true, false,
                // false give 1 sent and 2 received.
                TradesOffersReceivedByMyTeam.AddRange(TradeLandingPageVM.TradeOffers.FindAll(
                    delegate (TradeOffer off)
                    { return (off.ViewingTeamOfferedTrade == false); }
                    ), System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                TradesOfferedByMyTeam.AddRange(TradeLandingPageVM.TradeOffers.FindAll(
                    delegate (TradeOffer off)
                    { return (off.ViewingTeamOfferedTrade == true); }
                    ), System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                // The counts use the same two predicates as the lists above, so each count equals
                // its list's size.
                NumberOfTradesOfferedByMyTeam = TradeLandingPageVM.TradeOffers.FindAll(
                    delegate (TradeOffer off)
                    { return (off.ViewingTeamOfferedTrade == true); }
                    ).Count;
                NumberOfTradesOffersReceivedByMyTeam = TradeLandingPageVM.TradeOffers.FindAll(
                    delegate (TradeOffer off)
                    { return (off.ViewingTeamOfferedTrade == false); }
                    ).Count;
            }
            else
            {
                // Zero widths hide the trades tab and its spacer, and the create-offer button is
                // turned off with them.
                TradesMenuColumnWidth = 0;
                TradesMenuSpacerColumnWidth = 0;
                ShowCreateTradeOfferButton = false;
            }

            // Runs on every refresh so the headers match sortColumnForFCFS, including the adp sort
            // set before week 2, which highlights none of the four headers.
            SetFCFSSortButtonStyles();
        }

        async Task ShowLeagueRosters()
        {
            await NavigationUtility.GoToAsync("SetLineupPage");
        }

        async Task Back()
        {
            await NavigationUtility.GoToAsync("..");
        }

        /// <summary>
        /// Chooses the route from the model's flags: bid-group creation while bidding is open, and
        /// the FCFS add page in both other cases. Expects Refresh to have assigned
        /// FAABLandingPageVM.
        /// </summary>
        async Task AddPlayer()
        {
            if (networkConnectionFound == false) return;
            ShellNavigationState navPage = null;
            if (FAABLandingPageVM.FAABPeriodIsOpen)
            {
                navPage = "FAABCreateBidGroupLandingPage";
            }
            else if (FAABLandingPageVM.FCFSIsOpen)
            {
                navPage = "FCFSAddPlayerPage";
            }
            else
            {
                navPage = "FCFSAddPlayerPage";
            }
            await NavigationUtility.GoToAsync(navPage);
        }

        /// <summary>
        /// These popup commands return early while offline, build the popup, bind a fresh view
        /// model where one is used and push it modally. They finish once the push completes, not
        /// when the popup closes.
        /// </summary>
        async Task ShowTeamBalances()
        {
            if (networkConnectionFound == false) return;
            LeagueFAABBalancesPopup modalPage = new LeagueFAABBalancesPopup();
            LeagueFAABBalancesPopupViewModel popupVM = new LeagueFAABBalancesPopupViewModel();
            modalPage.BindingContext = popupVM;
            await NavigationUtility.PushAsync(modalPage, true);
        }

        async Task ShowFAABResults()
        {
            if (networkConnectionFound == false) return;
            FAABResultsPopup modalPage = new FAABResultsPopup();
            FAABResultsPopupViewModel popupVM = new FAABResultsPopupViewModel();
            modalPage.BindingContext = popupVM;
            await NavigationUtility.PushAsync(modalPage, true);
        }

        async Task ShowTransactionHistory()
        {
            if (networkConnectionFound == false) return;
            LeagueTransactionsPopup modalPage = new LeagueTransactionsPopup();
            LeagueTransactionsPopupViewModel popupVM = new LeagueTransactionsPopupViewModel();
            modalPage.BindingContext = popupVM;
            await NavigationUtility.PushAsync(modalPage, true);
        }

        /// <summary>
        /// The chop-data popup is pushed without setting a binding context here.
        /// </summary>
        async Task ShowChopData()
        {
            if (networkConnectionFound == false) return;
            BiddingDataPopup modalPage = new BiddingDataPopup();
            await NavigationUtility.PushAsync(modalPage, true);
        }

        /// <summary>
        /// Awaits PopupClosedTask, so this command keeps running until the league menu closes.
        /// </summary>
        async Task ShowLeagueMenu()
        {
            if (networkConnectionFound == false) return;
            LeagueMenuPopup modalPage = new LeagueMenuPopup();
            await NavigationUtility.PushAsync(modalPage, true);
            await modalPage.PopupClosedTask;
        }

        /// <summary>
        /// Hide and show set the two top-chops flags to opposite values.
        /// </summary>
        async Task HideTopChopsSection()
        {
            TopChopsSectionIsVisble = false;
            TopChopsSectionIsHidden = true;
        }

        async Task ShowTopChopsSection()
        {
            TopChopsSectionIsVisble = true;
            TopChopsSectionIsHidden = false;
        }

        /// <summary>
        /// Sends the opt-in flag with the session ID, then hides the option and shows a long toast.
        /// The returned result is not read, so both follow any call that completes without
        /// throwing.
        /// </summary>
        async Task NotifyFAABRuns()
        {
            await GuillotineWebAPIService.SetUserNotifyUpcomingFAABRuns(
                new FreeAgentPickupInputModel()
                {
                    SessionID = App.sessionID,
                    NotifyUpcomingFAABRuns = true
                }
            );

            ShowNotifyFAABRunsOption = false;

            DependencyService.Get<IMessage>().LongAlert("Congratulations, you will now receive notifications of upcoming FAAB runs.");
        }

        async Task CreateTradeOffer()
        {
            await NavigationUtility.GoToAsync("TradeLaunchPage");
        }

        /// <summary>
        /// Flips the section and keeps the label and icon in step: expanded shows COLLAPSE with the
        /// up arrow, collapsed shows EXPAND with the down arrow.
        /// </summary>
        async Task ShowHideFAABOverviewSection()
        {
            ShowFAABOverviewSection = !ShowFAABOverviewSection;
            if (ShowFAABOverviewSection)
            {
                ShowFAABOverviewSectionNavigationLabel = "COLLAPSE";
                ShowFAABOverviewSectionNavigationIconSource = "fl_icon_ArrowUp_Gray.png";
            }
            else
            {
                ShowFAABOverviewSectionNavigationLabel = "EXPAND";
                ShowFAABOverviewSectionNavigationIconSource = "fl_icon_ArrowDown_Gray.png";
            }
        }

        /// <summary>
        /// Marks the waivers tab active in both its button and underline styles, marks the other
        /// two tabs inactive and shows only the waivers section. It loads no data.
        /// </summary>
        async Task ShowWaiversSectionAction()
        {
            WaiversMenuButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonActive"];
            WaiversMenuFrameStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"];

            FreeAgentsMenuButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonInactive"];
            FreeAgentsMenuFrameStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];

            TradesMenuButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonInactive"];
            TradesMenuFrameStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];

            ShowWaiversSection = true;
            ShowFreeAgentsSection = false;
            ShowTradesSection = false;
        }

        /// <summary>
        /// Offline use or a null bid group does nothing. Editing goes ahead only while the model's
        /// FreeAgentBiddingState reports bidding open; otherwise that state's status message is
        /// shown as a long toast.
        /// </summary>
        async Task EditBidGroup(BidGroupLanding bidGroup)
        {
            if (networkConnectionFound == false) return;
            if (bidGroup == null) return;
            if (FAABLandingPageVM.FreeAgentBiddingState.BiddingOpen)
            {
                firstLoad = true;
                // The editor receives the group through the BidGroupSerialized query parameter.
                await NavigationUtility.GoToAsync("FAABCreateBidGroupLandingPage?BidGroupSerialized=" + bidGroup.BidGroupSerialized);
            }
            else
            {
                DependencyService.Get<IMessage>().LongAlert(FAABLandingPageVM.FreeAgentBiddingState.BiddingStatusMessage);
            }
        }

        /// <summary>
        /// Has the same offline, null and bidding-open checks as EditBidGroup, plus a Yes/Cancel
        /// confirmation before the server copies the group.
        /// </summary>
        async Task CopyBidGroup(BidGroupLanding bidGroup)
        {
            if (networkConnectionFound == false) return;
            if (bidGroup == null) return;
            if (FAABLandingPageVM.FreeAgentBiddingState.BiddingOpen)
            {
                string ingameNotificationMessage = "Please confirm that you wish to copy the bid group. A new bid group will be created with the identical requested players and drop players including bid amount and priorities.";
                bool answer = await Application.Current.MainPage.DisplayAlert("Copy Bid Group", ingameNotificationMessage, "Yes", "Cancel");
                if (answer)
                {
                    ResponseModel responseModel = await GuillotineWebAPIService.CopyBidGroup(
                new FreeAgentPickupInputModel(
                    0,
                    App.sessionID,
                    App.ltuid,
                    bidGroup.BidGroupID)
                );
                    try
                    {
                        // The copied group comes back in Data as a JSON object and is converted to
                        // BidGroup, then its serialized form opens the editor. If Data cannot be
                        // cast or converted, the exception is caught and the method returns
                        // without navigating.
                        var bidGroupResponse = ((JObject)responseModel.Data).ToObject<BidGroup>();
                        firstLoad = true;
                        await NavigationUtility.GoToAsync("FAABCreateBidGroupLandingPage?BidGroupSerialized=" + bidGroupResponse.BidGroupSerialized);
                    }
                    catch (Exception ex)
                    {
                        return;
                    }
                }
            }
            else
            {
                DependencyService.Get<IMessage>().LongAlert(FAABLandingPageVM.FreeAgentBiddingState.BiddingStatusMessage);
            }
        }

        /// <summary>
        /// Deletes only after confirmation while bidding is open, using the same guard as edit and
        /// copy.
        /// </summary>
        async Task DeleteBidGroup(BidGroupLanding bidGroup)
        {
            if (networkConnectionFound == false) return;
            if (bidGroup == null) return;
            if (FAABLandingPageVM.FreeAgentBiddingState.BiddingOpen)
            {
                string ingameNotificationMessage = "Are you sure you want to delete this bid group?\nThis action cannot be undone.";
                bool answer = await Application.Current.MainPage.DisplayAlert("Delete Bid Group", ingameNotificationMessage, "Yes", "Cancel");
                if (answer)
                {
                    await GuillotineWebAPIService.DeleteBidGroup(
                    new FreeAgentPickupInputModel(0, App.sessionID, App.ltuid, bidGroup.BidGroupID));

                    DependencyService.Get<IMessage>().ShortAlert("Bid group deleted.");

                    // The refresh rebuilds LandingBidGroups and the bid counts, so the deleted
                    // group disappears from the list.
                    await Refresh();
                }
            }
            else
            {
                DependencyService.Get<IMessage>().LongAlert(FAABLandingPageVM.FreeAgentBiddingState.BiddingStatusMessage);
            }
        }

        /// <summary>
        /// Switches to the free-agents tab, then fetches the player pool from the web API on every
        /// visit. The pool is filtered right away, so existing search text, position filters and
        /// sort carry over to the new data.
        /// </summary>
        async Task ShowFreeAgentsSectionAction()
        {
            WaiversMenuButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonInactive"];
            WaiversMenuFrameStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];

            FreeAgentsMenuButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonActive"];
            FreeAgentsMenuFrameStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"];

            TradesMenuButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonInactive"];
            TradesMenuFrameStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];

            ShowWaiversSection = false;
            ShowFreeAgentsSection = true;
            ShowTradesSection = false;

            FreeAgentPickupViewModel _pageVM;

            // Only the league ID varies between calls; RequestMode and the other constructor
            // arguments are fixed. Rostered players are included, and the filter skips players
            // whose IsFreeAgent is false unless show-all is on.
            _pageVM = await GuillotineWebAPIService.GetFreeAgentAddPlayerVM(
                new FreeAgentPickupInputModel(App.ltuid, string.Empty, -1, string.Empty)
                {
                    RequestMode = 2,
                    IncludeRosteredPlayers = true,
                }
            );

            // Assigned before the lines below, which read its FreeAgents and flags.
            FreeAgentPickupPageVM = _pageVM;
            FAPickupValidationMessageRowHeight = GridLength.Auto;
            // Select followed by ToList is used only to run the lambda on every player, copying
            // the pool's FAABOpen and FCFSOpen flags onto each one. The lists it builds are
            // discarded.
            FreeAgentPickupPageVM.FreeAgents.Select(fa => { fa.FAABOpen = FreeAgentPickupPageVM.FAABOpen; return fa; }).ToList();
            FreeAgentPickupPageVM.FreeAgents.Select(fa => { fa.FCFSOpen = FreeAgentPickupPageVM.FCFSOpen; return fa; }).ToList();
            // Builds the displayed list from the fresh pool.
            getFilteredFCFSPlayerPool();
        }

        /// <summary>
        /// Rebuilds the displayed list in three steps: filter by free-agent status, name text and
        /// position; sort by the current column and direction; then ReplaceRange into the bound
        /// collection. Requires FreeAgentPickupPageVM to be loaded. List.Sort is not stable, so
        /// players with equal values can appear in any order relative to each other.
        /// </summary>
        void getFilteredFCFSPlayerPool()
        {
            AvailablePlayersForFCFS.Clear();
            filteredFCFSPlayerPool = new List<FreeAgentForPickup>();
            foreach (FreeAgentForPickup player in FreeAgentPickupPageVM.FreeAgents)
            {
                // With free-agents-only on, players whose IsFreeAgent is false are skipped before
                // the other tests run.
                if (FCFSShowFreeAgentsOnly && !player.IsFreeAgent)
                {
                    continue;
                }
                // Empty or null search text admits every player. Otherwise both strings are
                // lower-cased and the text must appear anywhere in FullName, so 'AN' matches a
                // name containing 'an', 'An' or 'AN'.
                if (string.IsNullOrEmpty(PlayerSearchTextForFCFS) || (player.FullName.ToLower().IndexOf(PlayerSearchTextForFCFS.ToLower()) != -1))
                {
                    // A player passes if no position filter is set, if its position is listed, or
                    // if FLEX is listed and it plays RB, WR or TE. For example, filters {QB, FLEX}
                    // admit QB, RB, WR and TE players, while filters {QB} admit only QB players.
                    // Position is compared exactly as stored.
                    if ((filterByPositionListForFCFS.Contains("FLEX") && (player.Position == "RB" || player.Position == "WR" || player.Position == "TE")) || filterByPositionListForFCFS.Count <= 0 || filterByPositionListForFCFS.Contains(player.Position))
                    {
                        filteredFCFSPlayerPool.Add(player);
                    }
                }
            }
            // Only the exact string 'asc' sorts ascending. Any other value, including 'desc',
            // takes the branch below, which swaps x and y in each comparison.
            if (sortOrderForFCFS == "asc")
            {
                // The sort key is lower-cased before matching. An unmatched key hits the default
                // case and leaves the list in filtered pool order.
                switch (sortColumnForFCFS.ToLower())
                {
                    case "adp":
                        filteredFCFSPlayerPool.Sort((x, y) => x.ADP.CompareTo(y.ADP));
                        break;
                    case "playername":
                        filteredFCFSPlayerPool.Sort((x, y) => x.FirstInitialAndLastName.CompareTo(y.FirstInitialAndLastName));
                        break;
                    case "opp":
                        filteredFCFSPlayerPool.Sort((x, y) => x.NextGameOpponent.CompareTo(y.NextGameOpponent));
                        break;
                    case "byeweek":
                        filteredFCFSPlayerPool.Sort((x, y) => x.ByeWeek.CompareTo(y.ByeWeek));
                        break;
                    case "projfp":
                        filteredFCFSPlayerPool.Sort((x, y) => x.ProjectedFantasyPoints.CompareTo(y.ProjectedFantasyPoints));
                        break;
                    case "prnk":
                        filteredFCFSPlayerPool.Sort((x, y) => x.PositionRank.CompareTo(y.PositionRank));
                        break;
                    case "oppprnk":
                        filteredFCFSPlayerPool.Sort((x, y) => x.OpponentPositionRank.CompareTo(y.OpponentPositionRank));
                        break;
                    case "startperc":
                        filteredFCFSPlayerPool.Sort((x, y) => x.StartingPercentage.CompareTo(y.StartingPercentage));
                        break;
                    case "ownperc":
                        filteredFCFSPlayerPool.Sort((x, y) => x.OwnedPercentage.CompareTo(y.OwnedPercentage));
                        break;
                    case "avgfp":
                        filteredFCFSPlayerPool.Sort((x, y) => x.AvgFP.CompareTo(y.AvgFP));
                        break;
                    case "lastfp":
                        filteredFCFSPlayerPool.Sort((x, y) => x.LastWeekFP.CompareTo(y.LastWeekFP));
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Same keys as the ascending branch, each comparing y to x so larger values come
                // first.
                switch (sortColumnForFCFS.ToLower())
                {
                    case "adp":
                        filteredFCFSPlayerPool.Sort((x, y) => y.ADP.CompareTo(x.ADP));
                        break;
                    case "playername":
                        filteredFCFSPlayerPool.Sort((x, y) => y.FirstInitialAndLastName.CompareTo(x.FirstInitialAndLastName));
                        break;
                    case "opp":
                        filteredFCFSPlayerPool.Sort((x, y) => y.NextGameOpponent.CompareTo(x.NextGameOpponent));
                        break;
                    case "byeweek":
                        filteredFCFSPlayerPool.Sort((x, y) => y.ByeWeek.CompareTo(x.ByeWeek));
                        break;
                    case "projfp":
                        filteredFCFSPlayerPool.Sort((x, y) => y.ProjectedFantasyPoints.CompareTo(x.ProjectedFantasyPoints));
                        break;
                    case "prnk":
                        filteredFCFSPlayerPool.Sort((x, y) => y.PositionRank.CompareTo(x.PositionRank));
                        break;
                    case "oppprnk":
                        filteredFCFSPlayerPool.Sort((x, y) => y.OpponentPositionRank.CompareTo(x.OpponentPositionRank));
                        break;
                    case "startperc":
                        filteredFCFSPlayerPool.Sort((x, y) => y.StartingPercentage.CompareTo(x.StartingPercentage));
                        break;
                    case "ownperc":
                        filteredFCFSPlayerPool.Sort((x, y) => y.OwnedPercentage.CompareTo(x.OwnedPercentage));
                        break;
                    case "avgfp":
                        filteredFCFSPlayerPool.Sort((x, y) => y.AvgFP.CompareTo(x.AvgFP));
                        break;
                    case "lastfp":
                        filteredFCFSPlayerPool.Sort((x, y) => y.LastWeekFP.CompareTo(x.LastWeekFP));
                        break;
                    default:
                        break;
                }
            }
            // ReplaceRange swaps in the whole filtered list at once.
            AvailablePlayersForFCFS.ReplaceRange(filteredFCFSPlayerPool);
        }

        /// <summary>
        /// Flips both display flags together, then re-filters. From the starting state of free
        /// agents only, one tap also shows rostered players.
        /// </summary>
        async Task FCFSShowAllPlayersAction()
        {
            FCFSShowAllPlayers = !FCFSShowAllPlayers;
            FCFSShowFreeAgentsOnly = !FCFSShowFreeAgentsOnly;
            getFilteredFCFSPlayerPool();
        }

        /// <summary>
        /// Toggles between the search panel and the position buttons. Opening clears the search
        /// text; the list is rebuilt only when the panel closes or a search runs.
        /// </summary>
        void FilterBySearch()
        {
            if (ShowSearchPanel)
            {
                ShowSearchPanel = false;
                ShowPositionFilterButtonsPanel = true;
                getFilteredFCFSPlayerPool();
            }
            else
            {
                // Cleared on open, so each new search starts from empty text.
                PlayerSearchTextForFCFS = string.Empty;
                ShowSearchPanel = true;
                ShowPositionFilterButtonsPanel = false;
            }
        }

        /// <summary>
        /// Each position command toggles its code in the filter list, then updates every button's
        /// style, then rebuilds the list. The RB, WR, TE and FLEX commands follow the same pattern.
        /// </summary>
        void FilterByQB()
        {
            if (filterByPositionListForFCFS.Contains("QB"))
            {
                filterByPositionListForFCFS.Remove("QB");
            }
            else
            {
                filterByPositionListForFCFS.Add("QB");
            }
            SetPositionFilterClasses();
            getFilteredFCFSPlayerPool();
        }

        void FilterByRB()
        {
            if (filterByPositionListForFCFS.Contains("RB"))
            {
                filterByPositionListForFCFS.Remove("RB");
            }
            else
            {
                filterByPositionListForFCFS.Add("RB");
            }
            SetPositionFilterClasses();
            getFilteredFCFSPlayerPool();
        }

        void FilterByWR()
        {
            if (filterByPositionListForFCFS.Contains("WR"))
            {
                filterByPositionListForFCFS.Remove("WR");
            }
            else
            {
                filterByPositionListForFCFS.Add("WR");
            }
            SetPositionFilterClasses();
            getFilteredFCFSPlayerPool();
        }

        void FilterByTE()
        {
            if (filterByPositionListForFCFS.Contains("TE"))
            {
                filterByPositionListForFCFS.Remove("TE");
            }
            else
            {
                filterByPositionListForFCFS.Add("TE");
            }
            SetPositionFilterClasses();
            getFilteredFCFSPlayerPool();
        }

        void FilterByFLEX()
        {
            if (filterByPositionListForFCFS.Contains("FLEX"))
            {
                filterByPositionListForFCFS.Remove("FLEX");
            }
            else
            {
                filterByPositionListForFCFS.Add("FLEX");
            }
            SetPositionFilterClasses();
            getFilteredFCFSPlayerPool();
        }

        /// <summary>
        /// Sets each position button's frame and label style from the current filter list.
        /// </summary>
        void SetPositionFilterClasses()
        {
            // With no filters, every button gets its colored style, since nothing is excluded.
            if (filterByPositionListForFCFS.Count == 0)
            {
                QBFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterQB"];
                RBFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterRB"];
                WRFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterWR"];
                TEFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterTE"];
                FLEXFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterFlex"];

                QBLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];
                RBLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];
                WRLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];
                TELabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];
                FLEXLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];

                return;
            }
            // Once any filter is set, listed positions keep their colored frame and normal label,
            // and every other position switches to the inactive styles. For example, filters {RB}
            // leave RB colored and switch QB, WR, TE and FLEX to inactive.
            if (filterByPositionListForFCFS.Contains("QB"))
            {
                QBFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterQB"];
                QBLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];
            }
            else
            {
                QBFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterInactive"];
                QBLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPosInactive"];
            }
            if (filterByPositionListForFCFS.Contains("RB"))
            {
                RBFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterRB"];
                RBLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];
            }
            else
            {
                RBFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterInactive"];
                RBLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPosInactive"];
            }
            if (filterByPositionListForFCFS.Contains("WR"))
            {
                WRFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterWR"];
                WRLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];
            }
            else
            {
                WRFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterInactive"];
                WRLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPosInactive"];
            }
            if (filterByPositionListForFCFS.Contains("TE"))
            {
                TEFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterTE"];
                TELabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];
            }
            else
            {
                TEFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterInactive"];
                TELabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPosInactive"];
            }
            if (filterByPositionListForFCFS.Contains("FLEX"))
            {
                FLEXFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterFlex"];
                FLEXLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPos"];
            }
            else
            {
                FLEXFrameStyle = (Style)Application.Current.Resources["DraftRoomPosFilterInactive"];
                FLEXLabelStyle = (Style)Application.Current.Resources["DraftRoomPosFilterPosInactive"];
            }
        }

        /// <summary>
        /// Clears the view's search bar through the callback and empties the search text, then
        /// calls FilterBySearch. With the panel open, that closes it and rebuilds the list with no
        /// text; with the panel already closed, the call would open it instead.
        /// </summary>
        async Task CloseSearchPlayersPanel()
        {
            if (ClearSearchBarText != null)
            {
                ClearSearchBarText();
            }
            PlayerSearchTextForFCFS = string.Empty;
            // Runs after the text is cleared, so the close branch filters with empty text.
            FilterBySearch();
            DependencyService.Get<IKeyboardHelper>().HideKeyboard();
        }

        /// <summary>
        /// Tapping the current column reverses its direction. Tapping a new column starts it in its
        /// default direction.
        /// </summary>
        async Task SortByColumnForFCFS(string newSortColumn)
        {
            // projfp, startperc, ownperc, avgfp and lastfp default to descending, and every other
            // key to ascending. For example, from avgfp descending, tapping avgfp gives ascending,
            // then tapping adp gives adp ascending, then tapping lastfp gives lastfp descending.
            string theSortOrder = "asc";
            switch (newSortColumn.ToLower())
            {
                case "projfp":
                case "startperc":
                case "ownperc":
                case "avgfp":
                case "lastfp":
                    theSortOrder = "desc";
                    break;
                default:
                    break;
            }
            if (newSortColumn == sortColumnForFCFS)
            {
                if (sortOrderForFCFS == "asc")
                {
                    sortOrderForFCFS = "desc";
                }
                else
                {
                    sortOrderForFCFS = "asc";
                }
            }
            else
            {
                sortOrderForFCFS = theSortOrder;
            }
            // The header styles and the rebuilt list both read the new column.
            sortColumnForFCFS = newSortColumn;
            SetFCFSSortButtonStyles();
            getFilteredFCFSPlayerPool();
        }

        async Task SearchPlayers()
        {
            getFilteredFCFSPlayerPool();
            DependencyService.Get<IKeyboardHelper>().HideKeyboard();
        }

        /// <summary>
        /// Acts only when the text becomes empty: it reloads the landing data through Refresh and
        /// hides the keyboard. Non-empty changes do nothing here; text filtering happens in
        /// SearchPlayers or when the panel closes.
        /// </summary>
        async Task SearchTextChanged()
        {
            if (string.IsNullOrEmpty(this.PlayerSearchTextForFCFS))
            {
                await this.Refresh();
                DependencyService.Get<IKeyboardHelper>().HideKeyboard();
            }
        }

        /// <summary>
        /// Resets the four sortable headers to the plain icon and gray theme color, then highlights
        /// the header matching sortColumnForFCFS with the active icon and blue theme color. Dark
        /// and light themes read different resource keys.
        /// </summary>
        private void SetFCFSSortButtonStyles()
        {
            SortByLWPtsButtonImageSourceFile = "fl_icon_Filter_Light.png";
            SortByProjFPButtonImageSourceFile = "fl_icon_Filter_Light.png";
            SortByOwnPercButtonImageSourceFile = "fl_icon_Filter_Light.png";
            SortByAvgFPButtonImageSourceFile = "fl_icon_Filter_Light.png";
            SortByLWPtsLabelTextColor = (Application.Current.RequestedTheme == OSAppTheme.Dark) ? (Color)App.Current.Resources["SystemGrayDark"] : (Color)App.Current.Resources["SystemGrayLight"];
            SortByProjFPLabelTextColor = (Application.Current.RequestedTheme == OSAppTheme.Dark) ? (Color)App.Current.Resources["SystemGrayDark"] : (Color)App.Current.Resources["SystemGrayLight"];
            SortByOwnPercLabelTextColor = (Application.Current.RequestedTheme == OSAppTheme.Dark) ? (Color)App.Current.Resources["SystemGrayDark"] : (Color)App.Current.Resources["SystemGrayLight"];
            SortByAvgFPLabelTextColor = (Application.Current.RequestedTheme == OSAppTheme.Dark) ? (Color)App.Current.Resources["SystemGrayDark"] : (Color)App.Current.Resources["SystemGrayLight"];
            // Only projfp, ownperc, avgfp and lastfp have headers here, so sorting by adp or any
            // other key leaves all four headers plain.
            switch (sortColumnForFCFS.ToLower())
            {
                case "projfp":
                    SortByProjFPButtonImageSourceFile = "fl_icon_Filter_Active.png";
                    SortByProjFPLabelTextColor = (Application.Current.RequestedTheme == OSAppTheme.Dark) ? (Color)App.Current.Resources["SystemBlueDark"] : (Color)App.Current.Resources["SystemBlueLight"];
                    break;
                case "ownperc":
                    SortByOwnPercButtonImageSourceFile = "fl_icon_Filter_Active.png";
                    SortByOwnPercLabelTextColor = (Application.Current.RequestedTheme == OSAppTheme.Dark) ? (Color)App.Current.Resources["SystemBlueDark"] : (Color)App.Current.Resources["SystemBlueLight"];
                    break;
                case "avgfp":
                    SortByAvgFPButtonImageSourceFile = "fl_icon_Filter_Active.png";
                    SortByAvgFPLabelTextColor = (Application.Current.RequestedTheme == OSAppTheme.Dark) ? (Color)App.Current.Resources["SystemBlueDark"] : (Color)App.Current.Resources["SystemBlueLight"];
                    break;
                case "lastfp":
                    // The lastfp sort key drives the LWPts header.
                    SortByLWPtsButtonImageSourceFile = "fl_icon_Filter_Active.png";
                    SortByLWPtsLabelTextColor = (Application.Current.RequestedTheme == OSAppTheme.Dark) ? (Color)App.Current.Resources["SystemBlueDark"] : (Color)App.Current.Resources["SystemBlueLight"];
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Opens the player card for the tapped player with draft and queue actions turned off, and
        /// does nothing for a null player or while offline. Any exception raised while opening or
        /// waiting for the close is caught, and the method ends.
        /// </summary>
        async Task ShowPlayerCard(FreeAgentForPickup player)
        {
            if (player == null)
                return;

            try
            {
                if (networkConnectionFound == false) return;
                PlayerCardPopup modalPage = new PlayerCardPopup();
                PlayerCardPopupViewModel popupVM = new PlayerCardPopupViewModel();
                popupVM.LeagueID = App.leagueID;
                popupVM.PlayerID = player.PlayerID;
                popupVM.SourcePageID = 2;
                popupVM.OpenedFromDraftRoom = false;
                popupVM.UsersTeamOnTheClock = false;
                popupVM.PlayerQueued = false;
                popupVM.ShowDraftButton = false;
                popupVM.ShowQueueButton = false;
                modalPage.BindingContext = popupVM;
                await NavigationUtility.PushAsync(modalPage, true);
                // Waits until the popup closes before the method finishes.
                string result = await modalPage.PopupClosedTask;
                result = result.ToLower();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Shows only the trades section. Refresh has already loaded the offers, so switching tabs
        /// makes no request.
        /// </summary>
        async Task ShowTradesSectionAction()
        {
            WaiversMenuButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonInactive"];
            WaiversMenuFrameStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];

            FreeAgentsMenuButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonInactive"];
            FreeAgentsMenuFrameStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];

            TradesMenuButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonActive"];
            TradesMenuFrameStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"];

            ShowWaiversSection = false;
            ShowFreeAgentsSection = false;
            ShowTradesSection = true;
        }

        /// <summary>
        /// Does nothing for a null offer. The trade is sent only after the user confirms with Yes.
        /// </summary>
        async Task AcceptTrade(TradeOffer offer)
        {
            if (offer == null) return;
            string ingameNotificationMessage = "Are you sure you want to accept this trade?\nThis action cannot be undone.\r\n \r\nNOTE: if this trade includes any players who are already locked then the trade won't be processed until Tuesday morning. Otherwise trades should process within 2 minutes.";
            bool answer = await Application.Current.MainPage.DisplayAlert("Accept Trade", ingameNotificationMessage, "Yes", "Cancel");
            if (answer)
            {
                response = await GuillotineWebAPIService.AcceptTradeOffer2021(new CreateTradeOfferInputModel(App.ltuid, App.sessionID, offer));
                bool tradeAccepted = false;
                // Data is read as a boolean. Any value that cannot be converted counts as not
                // accepted.
                try
                {
                    tradeAccepted = Convert.ToBoolean(response.Data);
                }
                catch (Exception ex)
                {

                }

                if (tradeAccepted == true)
                {
                    DependencyService.Get<IMessage>().ShortAlert("The trade offer has been accepted.");

                    await Refresh();
                }
                else
                {
                    // Result codes 4, 5 and 6 go to the drop-player page for this offer. Every
                    // other code shows the server's message in an alert.
                    switch (response.ResultCode)
                    {
                        case 4:
                        case 5:
                        case 6:
                            // Set before navigating, so that on return Appearing refreshes and
                            // shows the drop-list alert.
                            this.returningFromDropListAsEvaluatingTeam = true;
                            await NavigationUtility.GoToAsync("TradeDropPlayerPage?TradeOfferSerialized=" + offer.TradeOfferSerialized);
                            break;
                        default:
                            await Application.Current.MainPage.DisplayAlert("Action Failed", response.Message, "OK");
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same confirm, call and boolean-check steps as AcceptTrade, but without a
        /// drop-list path: a true Data gives a toast and Refresh, and anything else shows the
        /// server's message.
        /// </summary>
        async Task RejectTrade(TradeOffer offer)
        {
            if (offer == null) return;
            string ingameNotificationMessage = "Are you sure you want to reject this trade?\nThis action cannot be undone.";
            bool answer = await Application.Current.MainPage.DisplayAlert("Reject Trade", ingameNotificationMessage, "Yes", "Cancel");
            if (answer)
            {
                ResponseModel responseModel = await GuillotineWebAPIService.RejectTradeOffer(new CreateTradeOfferInputModel(App.ltuid, App.sessionID, offer));
                bool tradeRejected = false;
                try
                {
                    tradeRejected = Convert.ToBoolean(responseModel.Data);
                }
                catch (Exception ex)
                {

                }

                if (tradeRejected == true)
                {
                    DependencyService.Get<IMessage>().ShortAlert("The trade offer has been rejected.");

                    await Refresh();
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Action Failed", responseModel.Message, "OK");
                }
            }
        }

        /// <summary>
        /// Mirrors RejectTrade but calls the withdraw service.
        /// </summary>
        async Task WithdrawTrade(TradeOffer offer)
        {
            if (offer == null) return;
            string ingameNotificationMessage = "Are you sure you want to withdraw this trade?\nThis action cannot be undone.";
            bool answer = await Application.Current.MainPage.DisplayAlert("Withdraw Trade", ingameNotificationMessage, "Yes", "Cancel");
            if (answer)
            {
                ResponseModel responseModel = await GuillotineWebAPIService.WithdrawTradeOffer(new CreateTradeOfferInputModel(App.ltuid, App.sessionID, offer));
                bool tradeWithdrawn = false;
                try
                {
                    tradeWithdrawn = Convert.ToBoolean(responseModel.Data);
                }
                catch (Exception ex)
                {

                }

                if (tradeWithdrawn == true)
                {
                    DependencyService.Get<IMessage>().ShortAlert("The trade offer has been withdrawn.");

                    await Refresh();
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Action Failed", responseModel.Message, "OK");
                }
            }
        }

        /// <summary>
        /// Has no null check, unlike the accept, reject and withdraw commands, so the offer must be
        /// non-null.
        /// </summary>
        async Task EditDropList(TradeOffer offer)
        {
            // Sets exactly one return flag: the offering flag when the offer's OfferingTeamID
            // equals App.teamID, the evaluating flag otherwise. Appearing reads it when the page
            // reappears.
            this.returningFromDropListAsOfferingTeam = (offer.OfferingTeamID == App.teamID);
            this.returningFromDropListAsEvaluatingTeam = (offer.OfferingTeamID != App.teamID);
            // Passes the offer's serialized form without drops as the TradeOfferSerialized
            // parameter.
            await NavigationUtility.GoToAsync("TradeDropPlayerPage?TradeOfferSerialized=" + offer.TradeOfferSerializedWithoutDrops);
        }

        /// <summary>
        /// Public entry for an FCFS add. It goes straight to the drop-player page with the player's
        /// ID as RequestedPlayerID, with no network or bidding-state checks.
        /// </summary>
        public async Task AddAvailableFCFSPlayer(FreeAgentForPickup player)
        {
            if (player == null) return;
            await NavigationUtility.GoToAsync("FCFSDropPlayerPage?RequestedPlayerID=" + player.PlayerID);
        }

        /// <summary>
        /// Starts a new bid group for this player by building a BidGroupSerialized value from two
        /// fixed fragments around the trimmed player ID.
        /// </summary>
        public async Task CreateFAABBidWithPlayer(FreeAgentForPickup player)
        {
            if (player == null) return;
            ShellNavigationState navPage = null;
            string teamSerializedFragment = "0:";
            // For example, a PlayerID of ' 123 ' is trimmed to '123', giving this fragment
            // '1_1_123_1:' and the full value '0:1_1_123_1:'.
            string dropPlayersSerializedFragment = "1_1_" + player.PlayerID.Trim() + "_1:";
            navPage = "FAABCreateBidGroupLandingPage?BidGroupSerialized=" + teamSerializedFragment + dropPlayersSerializedFragment;
            await NavigationUtility.GoToAsync(navPage);
        }

        /// <summary>
        /// Opens a fixed external address in the in-app browser popup.
        /// </summary>
        async Task OpenTortaFen()
        {
            string faURL = "https://www.tortafen.com?affiliate=guillotine";
            BrowserWrapperPopup modalPage = new BrowserWrapperPopup("TortaFen", faURL);
            await NavigationUtility.PushAsync(modalPage, true);
            // Waits for the popup to close; the returned value is not used afterwards.
            var result = await modalPage.PopupClosedTask;
        }
    }
}
