/*
 * Holds the display state of one draft board cell, filled from a DraftRoomMobileVM_DraftPick
 * supplied by the webservice, and derives the labels, frame and fill styles, colours, visibility
 * flags and bar-chart column widths that the board binds to. Only OnTheClock, LoggedIntoDraftRoom
 * and AutoDraftStatus raise change events from their own setters, each also naming its dependent
 * read-only property. The rest are plain auto-properties, so UpdatePickDetails and
 * UpdatePickPositionCounters assign new values and then raise events by name for every derived
 * property the view must re-read. Styles and colours are fetched from
 * Application.Current.Resources by key each time a getter runs.
 */
using Guillotine.Shared.Models;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Guillotine.ViewModelModels
{
    /// <summary>
    /// Draft Room View Model Class - Draft board cell, represent a single draft pick
    /// </summary>
    public class DraftRoomVMModelDraftPick : INotifyPropertyChanged
    {
        //--data for single draft pick CELL on draft board
        //member vars used here, because of INotifyNotification in virutal backing fields
        bool onTheClock;
        /// <summary>
        /// Backing field for LoggedIntoDraftRoom, so its setter can compare the old value and
        /// notify only on a real change.
        /// </summary>
        bool loggedIntoDraftRoom;
        /// <summary>
        /// Backing field for AutoDraftStatus; any nonzero value counts as auto-draft through
        /// TeamOnAutoDraft.
        /// </summary>
        int autoDraftStatus;
        /// <summary>
        /// Overall, round and in-round numbers are copied from the webservice pick and are not
        /// recalculated here.
        /// </summary>
        public int OverallPick { get; set; } = 0;
        public int DraftRound { get; set; } = 0;
        public int RoundPick { get; set; } = 0;
        public int CellIndex { get; set; } = 0;
        public bool PickMade { get; set; } = false;
        /// <summary>
        /// Set only by the darkMode constructor; the other two constructors leave it false, which
        /// selects the light colour in CellBackgroundColor.
        /// </summary>
        public bool DarkMode { get; set; }
        public bool OnTheClock
        {
            get { return onTheClock; }
            set
            {
                // Skipping equal values keeps repeated assignments from re-raising events for
                // OnTheClock and NotOnTheClock.
                if (value != onTheClock)
                {
                    onTheClock = value;
                    NotifyPropertyChanged();
                    // NotOnTheClock has no setter, so its binding refreshes only through this
                    // explicit notification.
                    NotifyPropertyChanged("NotOnTheClock");
                }
            }
        }
        public bool NotOnTheClock
        {
            get { return !OnTheClock; }
        }
        /// <summary>
        /// Field for displaying loggon status on Draft screen - Draft Order cells 
        /// </summary>
        public bool LoggedIntoDraftRoom
        {
            get { return loggedIntoDraftRoom; }
            set
            {
                // Raises an event only when the value actually changes.
                if (value != loggedIntoDraftRoom)
                {
                    loggedIntoDraftRoom = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Field for displaying AUto Draft status on Draft screen - Draft Order cells 
        /// </summary>
        public int AutoDraftStatus
        {
            get { return autoDraftStatus; }
            set
            {
                if (value != autoDraftStatus)
                {
                    autoDraftStatus = value;
                    NotifyPropertyChanged();
                    // TeamOnAutoDraft is derived from this value, so it is refreshed here as well.
                    NotifyPropertyChanged("TeamOnAutoDraft");
                }
            }
        }
        public bool TeamOnAutoDraft
        {
            // Any nonzero status, positive or negative, reads as on auto-draft.
            get { return AutoDraftStatus != 0; }
        }
        public bool UsersTeamPick { get; set; } = false;

        /// <summary>
        /// Draft board cell are organized in a vertical list with Pick Preview in the header and rows of cells that are
        /// specific to each team (whos turn is on the the clock)
        /// 
        /// There are labels separating each round in this list
        ///     I.e. Round 1,Round 2 ....
        ///     
        /// This property identifies the marker cell      
        /// </summary>
        public bool RoundMarkerCell { get; set; } = false;
        /// <summary>
        /// Always the inverse of RoundMarkerCell, so every cell is either a round marker or a pick
        /// cell.
        /// </summary>
        public bool PickCell { get { return !RoundMarkerCell; } }
        public int TeamID { get; set; } = 0;
        public string TeamName { get; set; }
        public string FantasyTeamLogoUrl { get; set; }
        public string PlayerID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PositionCode { get; set; }
        public string NFLTeamCode { get; set; }
        /// <summary>
        /// Trims the team code and builds a bundled image name, e.g. " ABC" gives "logo_ABC.png"; a
        /// null code is treated as empty rather than throwing.
        /// </summary>
        public string TeamLogoSourceFilename { get { return "logo_" + (NFLTeamCode ?? string.Empty).Trim() + ".png"; } }
        public string PositionTeamLabel
        {
            get
            {
                // Before a pick is made there is no player, so the label stays blank instead of
                // showing a bare dash.
                if (PickMade == false)
                    return string.Empty;

                return PositionCode + "-" + NFLTeamCode;
            }
        }
        /// <summary>
        /// Round 3, pick 7 produces "3.7".
        /// </summary>
        public string RoundPickLabel { get { return DraftRound.ToString() + "." + RoundPick.ToString(); } }
        public bool AutoDraft { get; set; } = false;
        public int AtPositionCounter { get; set; } = 0;
        public string PostionCounterLabel
        {
            get
            {
                // A zero counter means no ordinal is shown; otherwise RB with counter 2 reads
                // "RB2".
                if (AtPositionCounter == 0)
                    return string.Empty;

                return PositionCode + AtPositionCounter.ToString();
            }
        }
        public Style PositionStyle
        {
            get
            {
                // Unpicked cells are styled by clock state; only picked cells are styled by
                // position.
                if (PickMade == false)
                {
                    if (OnTheClock)
                        return Application.Current.Resources["DraftBoardOnClockFrame"] as Style;

                    return Application.Current.Resources["DraftBoardPendingFrame"] as Style;
                }

                switch (PositionCode)
                {
                    case "QB":
                        return Application.Current.Resources["DraftBoardQBFrame"] as Style;

                    case "RB":
                        return Application.Current.Resources["DraftBoardRBFrame"] as Style;

                    case "WR":
                        return Application.Current.Resources["DraftBoardWRFrame"] as Style;

                    case "TE":
                        return Application.Current.Resources["DraftBoardTEFrame"] as Style;

                    // Codes without their own frame, such as PK and DF, fall back to the pending
                    // frame.
                    default:
                        return Application.Current.Resources["DraftBoardPendingFrame"] as Style;
                }
            }
        }
        public Style PositionFillStyle
        {
            get
            {
                if (PickMade == false)
                {
                    if (OnTheClock)
                        return Application.Current.Resources["DraftBoardOnClockFill"] as Style;

                    return Application.Current.Resources["DraftBoardPendingFill"] as Style;
                }

                // Mirrors PositionStyle's choice of keys but selects the fill resources instead of
                // the frame resources.
                switch (PositionCode)
                {
                    case "QB":
                        return Application.Current.Resources["DraftBoardQBFill"] as Style;

                    case "RB":
                        return Application.Current.Resources["DraftBoardRBFill"] as Style;

                    case "WR":
                        return Application.Current.Resources["DraftBoardWRFill"] as Style;

                    case "TE":
                        return Application.Current.Resources["DraftBoardTEFill"] as Style;

                    default:
                        return Application.Current.Resources["DraftBoardPendingFill"] as Style;
                }
            }
        }
        // Bar Chart colors - use data and label grid colums with gridlength per position count
        public int QBRosterCount { get; set; } = 0;
        public int RBRosterCount { get; set; } = 0;
        public int WRRosterCount { get; set; } = 0;
        public int TERosterCount { get; set; } = 0;
        /// <summary>
        /// Denominator shared by all four width getters; kickers and defences are not part of it.
        /// </summary>
        public int PlayersRostered { get { return QBRosterCount + RBRosterCount + WRRosterCount + TERosterCount; } }
        public GridLength QBRosterPercWidth
        {
            get
            {
                // A zero count returns an absolute width of 0, which also keeps an all-zero roster
                // from dividing zero by zero.
                if (QBRosterCount == 0)
                    return 0;
                // Star widths are relative shares, e.g. 2 QB, 3 RB, 4 WR and 1 TE give QB 0.2*, RB
                // 0.3*, WR 0.4*, TE 0.1*.
                return new GridLength((double)QBRosterCount / (double)PlayersRostered, GridUnitType.Star);
            }
        }
        public GridLength RBRosterPercWidth
        {
            get
            {
                if (RBRosterCount == 0)
                    return 0;
                return new GridLength((double)RBRosterCount / (double)PlayersRostered, GridUnitType.Star);
            }
        }
        public GridLength WRRosterPercWidth
        {
            get
            {
                if (WRRosterCount == 0)
                    return 0;
                return new GridLength((double)WRRosterCount / (double)PlayersRostered, GridUnitType.Star);
            }
        }
        public GridLength TERosterPercWidth
        {
            get
            {
                if (TERosterCount == 0)
                    return 0;
                return new GridLength((double)TERosterCount / (double)PlayersRostered, GridUnitType.Star);
            }
        }

        public Color CellBackgroundColor
        {
            get
            {
                // Only the user's own picks get a solid background; every other cell stays
                // transparent in both modes.
                if (DarkMode)
                    return UsersTeamPick ? Color.Black : Color.Transparent;

                return UsersTeamPick ? Color.White : Color.Transparent;
            }
        }
        /// <summary>
        /// Used where only the theme matters; all pick data keeps its defaults until assigned.
        /// </summary>
        public DraftRoomVMModelDraftPick(bool darkMode)
        {
            DarkMode = darkMode;
        }
        /// <summary>
        /// Player position color
        /// </summary>
        public Color PositionColor
        {
            get
            {
                // Unlike the frame styles, this covers PK and DF too; unknown codes render black.
                switch (PositionCode)
                {
                    case "QB":
                        return (Color)Application.Current.Resources["PositionQB"];
                    case "RB":
                        return (Color)Application.Current.Resources["PositionRB"];
                    case "WR":
                        return (Color)Application.Current.Resources["PositionWR"];
                    case "TE":
                        return (Color)Application.Current.Resources["PositionTE"];
                    case "PK":
                        return (Color)Application.Current.Resources["PositionPK"];
                    case "DF":
                        return (Color)Application.Current.Resources["PositionDF"];
                    default:
                        return Color.Black;
                }
            }
        }
        public string FirstInitialAndLastName
        {
            get
            {
                // Defences have no person's name, so the team code plus " DST" is shown instead.
                if (PositionCode == "DF")
                    return NFLTeamCode + " DST";

                // An empty or null first name yields just the last name, which also keeps
                // Substring from failing.
                if (string.IsNullOrEmpty(FirstName))
                    return LastName;

                // Takes only the first character, e.g. "Sam" and "Lee" become "S. Lee".
                return FirstName.Substring(0, 1) + ". " + LastName;
            }
        }
        public bool ShowTeamAlreadyPickedCell
        {
            get { return PickMade; }
        }
        public bool ShowTeamOnTheClockCell
        {
            get { return OnTheClock; }
        }
        public bool ShowTeamNotOnTheClockCell
        {
            // Pending cells of other teams: not picked, not on the clock, and not a round marker.
            get { return PickMade == false && OnTheClock == false && RoundMarkerCell == false; }
        }
        public bool ShowUsersTeamCell
        {
            // A narrower form of ShowTeamNotOnTheClockCell, limited to cells that belong to the
            // user's team.
            get { return PickMade == false && OnTheClock == false && UsersTeamPick && RoundMarkerCell == false; }
        }
        public bool ShowNextRoundLabel { get { return RoundMarkerCell; } }

        public Style PickSectionFrameStyle
        {
            get
            {
                if (UsersTeamPick)
                    return Application.Current.Resources["DraftRoomPickInfoYourTeam"] as Style;

                return Application.Current.Resources["DraftRoomPickInfo"] as Style;
            }
        }
        /// <summary>
        /// Default constructor for cells not built from webservice data; names start empty so
        /// FirstInitialAndLastName has strings to work with.
        /// </summary>
        public DraftRoomVMModelDraftPick()
        {
            PickMade = false;
            RoundMarkerCell = false;
            FirstName = string.Empty;
            LastName = string.Empty;
            AutoDraft = false;
        }
        /// <summary>
        /// Copies one webservice pick into a new cell; DarkMode is left false and no listeners are
        /// attached yet, so the OnTheClock setter's events reach no one.
        /// </summary>
        public DraftRoomVMModelDraftPick(DraftRoomMobileVM_DraftPick dp)
        {
            OverallPick = dp.OverallPick;
            DraftRound = dp.DraftRound;
            RoundPick = dp.RoundPick;
            PickMade = dp.PickMade;
            OnTheClock = dp.OnTheClock;
            UsersTeamPick = dp.UsersTeam;
            RoundMarkerCell = false;    // the round marker row is not supplied by webservice, so build this value
            TeamID = dp.TeamID;
            TeamName = dp.TeamName;
            // Relative logo paths get the site prefix; without a logo the URL stays null.
            if(!string.IsNullOrEmpty(dp.TeamLogo))
                FantasyTeamLogoUrl =  App.webSiteUrl + dp.TeamLogo;
            PlayerID = dp.PlayerID;
            FirstName = dp.FirstName;
            LastName = dp.LastName;
            PositionCode = dp.PositionCode;
            NFLTeamCode = dp.NFLTeamCode;
            AutoDraft = dp.AutoDraft;
            AtPositionCounter = dp.AtPositionCounter;
            QBRosterCount = dp.QBRosterCount;
            RBRosterCount = dp.RBRosterCount;
            WRRosterCount = dp.WRRosterCount;
            TERosterCount = dp.TERosterCount;
        }
        /// <summary>
        /// Refreshes the player and clock fields of an existing cell; team identity, pick numbers
        /// and roster counts stay as they were.
        /// </summary>
        public void UpdatePickDetails(DraftRoomMobileVM_DraftPick dp)
        {
            PickMade = dp.PickMade;
            // This setter raises OnTheClock and NotOnTheClock itself when the value changes, so
            // neither name appears in the list below.
            OnTheClock = dp.OnTheClock;
            PlayerID = dp.PlayerID;
            FirstName = dp.FirstName;
            LastName = dp.LastName;
            PositionCode = dp.PositionCode;
            NFLTeamCode = dp.NFLTeamCode;
            AutoDraft = dp.AutoDraft;
            AtPositionCounter = dp.AtPositionCounter;
            PickMade = dp.PickMade;
            // Every derived property the board reads must be named here exactly, since assigning
            // the auto-properties above raises nothing by itself.
            NotifyPropertyChanged("FirstInitialAndLastName");
            NotifyPropertyChanged("PositionColor");
            NotifyPropertyChanged("PostionCounterLabel");
            NotifyPropertyChanged("PositionCode");
            NotifyPropertyChanged("NFLTeamCode");
            NotifyPropertyChanged("TeamLogoSourceFilename");
            NotifyPropertyChanged("PositionTeamLabel");
            NotifyPropertyChanged("ShowTeamAlreadyPickedCell");
            NotifyPropertyChanged("ShowTeamOnTheClockCell");
            NotifyPropertyChanged("ShowTeamNotOnTheClockCell");
            NotifyPropertyChanged("ShowUsersTeamCell");
            NotifyPropertyChanged("PositionStyle");
            NotifyPropertyChanged("PositionFillStyle");
            NotifyPropertyChanged("FirstName");
            NotifyPropertyChanged("LastName");
            NotifyPropertyChanged("PickMade");
        }
        /// <summary>
        /// Updates only the bar-chart counts, then notifies the counts and the four widths computed
        /// from them.
        /// </summary>
        public void UpdatePickPositionCounters(DraftRoomMobileVM_DraftPick dp)
        {
            QBRosterCount = dp.QBRosterCount;
            RBRosterCount = dp.RBRosterCount;
            WRRosterCount = dp.WRRosterCount;
            TERosterCount = dp.TERosterCount;
            NotifyPropertyChanged("QBRosterCount");
            NotifyPropertyChanged("RBRosterCount");
            NotifyPropertyChanged("WRRosterCount");
            NotifyPropertyChanged("TERosterCount");
            NotifyPropertyChanged("QBRosterPercWidth");
            NotifyPropertyChanged("RBRosterPercWidth");
            NotifyPropertyChanged("WRRosterPercWidth");
            NotifyPropertyChanged("TERosterPercWidth");
        }
        // Create the OnPropertyChanged method to raise the event
        //  listeners to this class determine action when property change
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name when no argument is passed;
        /// explicit strings must match property names exactly or bindings will not refresh.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
