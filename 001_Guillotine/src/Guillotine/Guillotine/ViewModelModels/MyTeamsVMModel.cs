/*
 * Turns the mobile My Teams payload into bindable display models: the summary class copies account
 * and season fields and wraps each team, handing every team the rolled-over and show-scores flags.
 * The team class derives draft-status text, score text and label layout mainly from three
 * notifying values: DraftCurrState, PicksUntilTurn and LockedStarters. These start at -1, and each
 * setter raises events for the dependent display properties, since those have no setters of their
 * own. Colours, styles and fonts come from Application.Current.Resources or fixed values, and
 * TeamScore depends on the device's local day of the week.
 */
using Guillotine.Shared.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Guillotine.ViewModelModels
{
    /// <summary>
    /// Summary information about all memberships (teams) for this user for the  website "My Teams" page view
    /// </summary>
    public class MyTeamsVMModel
    {
        /// <summary>
        /// Account and season values are copied once from the payload; nothing here raises change
        /// events for them.
        /// </summary>
        public decimal AccountBalance { get; set; }
        public decimal AndroidAppVersion { get; set; }
        public string SeasonMode { get; set; }
        public bool SystemRolledOverForWeek { get; set; } = false;
        public bool ShowScoresCellsOnMyTeams { get; set; } = false;
        public int NFLWeek { get; set; } = 0;
        /// <summary>
        /// Rebuilt from vm.Teams in the constructor, in the same order.
        /// </summary>
        public List<MyTeamsVMModelTeam> Teams { get; set; }
        /// <summary>
        /// Holds the same list instance as the payload rather than a copy.
        /// </summary>
        public List<Guillotine.Shared.Models.WithdrawalRequest> UsersWithdrawals { get; set; }
        /// <summary>
        /// vm.Teams must not be null, since the loop enumerates it directly.
        /// </summary>
        public MyTeamsVMModel(MyTeamsViewModelForMobile vm)
        {
            AccountBalance = vm.UserAccountBalance;
            AndroidAppVersion = vm.AndroidAppVersion;
            SeasonMode = vm.SeasonMode;
            ShowScoresCellsOnMyTeams = vm.ShowScoresCellsOnMyTeams;
            SystemRolledOverForWeek = vm.SystemRolledOverForWeek;
            NFLWeek = vm.NFLWeek;
            Teams = new List<MyTeamsVMModelTeam>();
            UsersWithdrawals = vm.UsersWithdrawals;
            // Each team is given the rollover and score-cell flags as well, so its own getters can
            // read them without going back to this object.
            foreach (MyTeamsTeam team in vm.Teams)
            {
                // parm 2 - is the system in early roll over
                MyTeamsVMModelTeam mtvm = new MyTeamsVMModelTeam(team, SystemRolledOverForWeek,ShowScoresCellsOnMyTeams);
                Teams.Add(mtvm);
            }
        }
    }
    /// <summary>
    /// Represents membershilp in a team for the "Teams" page view
    /// </summary>
    public class MyTeamsVMModelTeam : INotifyPropertyChanged
    {
        /// <summary>
        /// Identifiers and display values copied unchanged from MyTeamsTeam by the constructor.
        /// </summary>
        public string LTUID { get; set; }
        public int CALMEDORLeagueTypeID { get; set; }
        public int LeagueID { get; set; }
        public int UsersTeamID { get; set; }
        public string TeamLogoUrl { get; set; }
        public string TeamName { get; set; }
        public string LeagueName { get; set; }
        public bool ShowAsStartsWhenFull { get; set; }
        /// <summary>
        /// Copied from the parent summary; decides whether TeamScore may switch to last week's
        /// points.
        /// </summary>
        public bool SystemRolledOverForWeek { get; set; }
        public decimal ProjectedPoints { get; set; }
        public decimal LastWeekPoints { get; set; }
        public decimal CurrentWeekPoints { get; set; }
        /// <summary>
        /// Show TEAM score as current week score or last week score during roll over window
        /// </summary>
        public decimal TeamScore
        {
            get
            {
                // Uses the device's local clock, so the window follows the phone's time zone and
                // this value can change between reads.
                DayOfWeek now = DateTime.Now.DayOfWeek;
                // The roll over window starts Wednesday and ends THursday
                if(SystemRolledOverForWeek == true)
                {
                    // Last week's points appear only when both the rollover flag is set and the
                    // local day is Wednesday or Thursday; otherwise the current week's points are
                    // used.
                    if(now == DayOfWeek.Wednesday || now == DayOfWeek.Thursday )
                    {
                        return LastWeekPoints;
                    }
                }
                return CurrentWeekPoints;           
            }
        }
        /// <summary>
        /// Recomputed on every read; DraftCurrState's setter does not name it, so a binding to it
        /// is not refreshed when the state changes.
        /// </summary>
        public bool DraftComplete { get { return DraftCurrState == Shared.Models.Constant.DRAFT_COMPLETE; } }
        public string DraftStatus
        {
            get
            {
                string retVal = string.Empty;
                // An unrecognised state, including the initial -1, yields an empty string.
                switch(DraftCurrState)
                {
                    case Shared.Models.Constant.DRAFT_READY:
                        if (ShowAsStartsWhenFull)
                        {
                            // The embedded newline splits this text over two lines in the label.
                            retVal = ("Draft Starts\n When Full");
                        }
                        else
                        {
                            retVal = ("Draft Starts");
                        }
                        break;
                    case Shared.Models.Constant.DRAFT_ACTIVE:
                        retVal = ("Draft In Progress");
                        break;
                    // Stalled and off-season states show the same text.
                    case Shared.Models.Constant.DRAFT_STALLED:
                        retVal = ("Draft Paused");
                        break;
                    case Shared.Models.Constant.DRAFT_COMPLETE:
                        retVal = ("Draft Complete");
                        break;
                    case Shared.Models.Constant.DRAFT_OFFSEASON:
                        retVal = ("Draft Paused");
                        break;
                }
                return retVal;
            }    
        }
        public string DraftStartDate { get; set; }
        public string NumberOfPicksAwayMessage
        {
            get
            {
                string retVal = string.Empty;
                  // A draft that has not started shows no pick count, whatever PicksUntilTurn
                  // holds.
                  if (DraftCurrState == Shared.Models.Constant.DRAFT_READY)
                {
                     retVal = string.Empty;
                }
                else if(PicksUntilTurn == -1)
                {
                    // -1 is the marker for no remaining picks; any other value is printed with the
                    // suffix, e.g. 3 gives "3 picks away".
                    retVal = "No more picks";
                }
                else if (PicksUntilTurn == 0)
                {
                     retVal = "You are on the clock";
                }
                else
                {
                     retVal = (PicksUntilTurn.ToString() + " picks away");
                }
                return retVal;
            }
        }
        public bool Chopped { get; set; }
        public bool Zombie { get; set; }
        public int ChoppedLeagueWeek { get; set; }
        public int ChoppedNFLWeek { get; set; }
        public bool LiveScoringInProgress { get; set; } = false;
           
        /// <summary>
        /// After the draft, shows LIVE or PROJ to tag the number beside it; before that, shows the
        /// DraftStatus text.
        /// </summary>
        public string TeamStateDraftStatusLabel
        {
            get
            {
                if(DraftCurrState == Guillotine.Shared.Models.Constant.DRAFT_COMPLETE)
                {
                    // Any nonzero count picks LIVE, including the -1 default.
                    if(LockedStarters != 0)
                    {
                        return "LIVE";
                    }
                    else
                    {
                        return "PROJ";                    
                    }
              }
                return DraftStatus;
            }
        }
        /// <summary>
        /// Fills the value beside TeamStateDraftStatusLabel: start date before the draft, pick
        /// distance during it, one-decimal score after it, empty for unknown states.
        /// </summary>
        public string TeamStateDraftStatusOrScore
        {
            get
            {
               if(DraftCurrState ==Guillotine.Shared.Models.Constant.DRAFT_READY)
               {
                    // the user could have requested to start draft when full
                    if(ShowAsStartsWhenFull)
                    {
                        // Drafts that start when full have no date to show.
                        return string.Empty;
                    }
                    else
                    {
                        return DraftStartDate;
                    }
               }
               else if((DraftCurrState == Guillotine.Shared.Models.Constant.DRAFT_ACTIVE)||
                        (DraftCurrState == Guillotine.Shared.Models.Constant.DRAFT_STALLED)||
                        (DraftCurrState == Guillotine.Shared.Models.Constant.DRAFT_OFFSEASON))
                {
                  return NumberOfPicksAwayMessage;
                }
                // determine teamScore vs. projectedScore
                else if(DraftCurrState == Guillotine.Shared.Models.Constant.DRAFT_COMPLETE)
                {
                    // return Projected Score for Label "PROJ" and score if draft complete starters
                    if((LockedStarters != 0 ))
                    {
                        // LIVE pairs with the actual score, which TeamScore can swap for last
                        // week's during rollover; F1 uses the current culture, e.g. 87.24 shows as
                        // 87.2 with a period separator.
                        return TeamScore.ToString("F1");
                    }
                    else
                    {
                        return ProjectedPoints.ToString("F1");
                    }                   
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// Converts the shared colour resource to a hex string for bindings that expect text.
        /// </summary>
        public string TeamStateColor { get { return ((Color)Application.Current.Resources["Silver1"]).ToHex(); } }
        /// <summary>
        /// The following layout getters switch between a centred, bold, 14-point score look for
        /// completed drafts and a left-aligned 12-point status look otherwise.
        /// </summary>
        public LayoutOptions TeamHorizontal
        {
            get
            {
                if(DraftCurrState == Guillotine.Shared.Models.Constant.DRAFT_COMPLETE)
                    { return LayoutOptions.Center; }
                else
                    { return LayoutOptions.Start; }
            }
        }
        public double TeamStateFontSize
        {
            get
            {
                if(DraftCurrState == Guillotine.Shared.Models.Constant.DRAFT_COMPLETE)
                { return 14; }
                else
                { return 12; }
            }
        }
        public string TeamStateFontFamily
        {
            get
            {
                if(DraftCurrState == Guillotine.Shared.Models.Constant.DRAFT_COMPLETE)
                { return "InterRegular"; }
                else
                { return string.Empty; }
            }
        }
        public GridLength TeamStateColWidth
        {
            // Converts implicitly to an absolute width of 110.
            get { return 110; }            
        }
        public bool TeamStateDraftStatusLabelVisible
        {
            get { return true; }
        }
        public FontAttributes TeamStateFontAttributes
        {
            get
            {
                if(DraftCurrState == Guillotine.Shared.Models.Constant.DRAFT_COMPLETE)
                { return FontAttributes.Bold; }
                else
                { return FontAttributes.None; }
            }
        }
        public Thickness TeamStateMargin
        {
            get
            {
                if(DraftCurrState == Guillotine.Shared.Models.Constant.DRAFT_COMPLETE)
                { return new Thickness(0, 0, 0, 0); }
                else
                { return new Thickness(20, 0, 0, 0); }
            }
        }

        public Style ChoppedStyle
        {
            get
            {
                // Chopped teams use the chopped style; every other team, zombies included, uses
                // the unchopped one.
                if (Chopped)
                    return Application.Current.Resources["ChoppedTeam"] as Style;

                return Application.Current.Resources["UnchoppedTeam"] as Style;
            }
        }
        /// <summary>
        /// True only for the four pre-completion states; completed and unknown states hide the
        /// frame.
        /// </summary>
        public bool ShowTeamDraftScoreCellFrame
        {
            get
            {
                bool retVal = false;
                switch(DraftCurrState)
                {
                    case Guillotine.Shared.Models.Constant.DRAFT_READY:
                    case Guillotine.Shared.Models.Constant.DRAFT_ACTIVE:
                    case Guillotine.Shared.Models.Constant.DRAFT_STALLED:
                    case Guillotine.Shared.Models.Constant.DRAFT_OFFSEASON:
                        retVal = true;
                        break;
                }
                return retVal;
            }
        }
        public Style TeamDraftScoreCellStyle
        {
            get
            {
                switch(DraftCurrState)
                {
                    case Guillotine.Shared.Models.Constant.DRAFT_ACTIVE:
                    case Guillotine.Shared.Models.Constant.DRAFT_STALLED:
                    case Guillotine.Shared.Models.Constant.DRAFT_OFFSEASON:
                        if (PicksUntilTurn == 0)
                            return Application.Current.Resources["TeamRedFrame"] as Style;
                        else
                            return Application.Current.Resources["TeamRedFrame"] as Style;
                }
                return Application.Current.Resources["TeamRedFrame"] as Style;
            }
        }
        /// <summary>
        /// Chopped teams are struck through, matching ChoppedStyle and the hidden ranking.
        /// </summary>
        public TextDecorations ChoppedTeamTextDecorations
        {
            get
            {
                if (Chopped)
                    return TextDecorations.Strikethrough;

                return TextDecorations.None;
            }
       }
        public bool ShowTeamRanking
        {
            get { return !Chopped; }
        }
        /// <summary>
        /// Copied from the parent summary by the constructor.
        /// </summary>
        public bool ShowScoresCellsOnMyTeams { get; set; } = false;
        // Create the OnPropertyChanged method to raise the event
        //  listeners to this class determine action when property change
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Explicit names passed here must match property names exactly for bindings to refresh.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        // member variables have pub get and set
        private int draftCurrState = -1;
        public int DraftCurrState
        {
            get { return draftCurrState; }
            set
            {
                // Equal values are ignored, so reassigning the same state raises nothing.
                if (value != draftCurrState)
                {
                    draftCurrState = value;
                    // Names the display properties that read DraftCurrState;
                    // TeamStateFontAttributes is raised twice, once from each group.
                    NotifyPropertyChanged("DraftStatus");
                    NotifyPropertyChanged("ShowTeamDraftScoreCellFrame");
                    NotifyPropertyChanged("TeamDraftScoreCellStyle");
                    NotifyPropertyChanged("TeamStateFontSize");
                    NotifyPropertyChanged("TeamStateFontAttributes");
                    NotifyPropertyChanged("TeamStateMargin");
                    NotifyPropertyChanged("TeamHorizontal");

                    NotifyPropertyChanged("TeamStateFontAttributes");
                    NotifyPropertyChanged("TeamStateFontFamily");
                    NotifyPropertyChanged("TeamStateDraftStatusLabelVisible");
                    NotifyPropertyChanged("TeamStateDraftStatusLabel");
                    NotifyPropertyChanged("TeamStateDraftStatusOrScore");
                }
            }
        }
        private int picksUntilTurn = -1;
        /// <summary>
        /// -1 doubles as the no-more-picks value read by NumberOfPicksAwayMessage.
        /// </summary>
        public int PicksUntilTurn
        {
            get { return picksUntilTurn; }
            set
            {
                if (value != picksUntilTurn)
                {
                    picksUntilTurn = value;
                    // Raises the same layout set as DraftCurrState; the one reading PicksUntilTurn
                    // here is TeamStateDraftStatusOrScore, through NumberOfPicksAwayMessage.
                    NotifyPropertyChanged("ShowTeamDraftScoreCellFrame");
                    NotifyPropertyChanged("TeamDraftScoreCellStyle");
                    NotifyPropertyChanged("TeamStateFontSize");
                    NotifyPropertyChanged("TeamStateFontAttributes");
                    NotifyPropertyChanged("TeamStateMargin");
                    NotifyPropertyChanged("TeamHorizontal");
                    NotifyPropertyChanged("TeamStateFontAttributes");
                    NotifyPropertyChanged("TeamStateFontFamily");
                    NotifyPropertyChanged("TeamStateDraftStatusLabelVisible");
                    NotifyPropertyChanged("TeamStateDraftStatusLabel");
                    NotifyPropertyChanged("TeamStateDraftStatusOrScore");
                }
            }
        }
        private int lockedStarters = -1;
        /// <summary>
        /// Starts at -1, which is nonzero, so an unset value reads as LIVE for completed drafts.
        /// </summary>
        public int LockedStarters
        {
            get { return lockedStarters; }
            set
            {
                if (value != lockedStarters)
                {
                    lockedStarters = value;
                    // TeamStateDraftStatusLabel and TeamStateDraftStatusOrScore are the names here
                    // whose results depend on this count.
                    NotifyPropertyChanged("ShowTeamDraftScoreCellFrame");
                    NotifyPropertyChanged("TeamDraftScoreCellStyle");
                    NotifyPropertyChanged("TeamStateFontSize");
                    NotifyPropertyChanged("TeamStateFontAttributes");
                    NotifyPropertyChanged("TeamStateMargin");
                    NotifyPropertyChanged("TeamHorizontal");
                    NotifyPropertyChanged("TeamStateFontAttributes");
                    NotifyPropertyChanged("TeamStateFontFamily");
                    NotifyPropertyChanged("TeamStateDraftStatusLabelVisible");
                    NotifyPropertyChanged("TeamStateDraftStatusLabel");
                    NotifyPropertyChanged("TeamStateDraftStatusOrScore");
                }
            }
        }
        private int usersTeamStandingsPlace = -1;
        /// <summary>
        /// Standing place and suffix notify only under their own names; nothing else in this class
        /// is derived from them.
        /// </summary>
        public int UsersTeamStandingsPlace
        {
            get { return usersTeamStandingsPlace; }
            set
            {
                if (value != usersTeamStandingsPlace)
                {
                    usersTeamStandingsPlace = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private string usersTeamStandingsPlaceSuffix = string.Empty;
        public string UsersTeamStandingsPlaceSuffix
        {
            get { return usersTeamStandingsPlaceSuffix; }
            set
            {
                if (value != usersTeamStandingsPlaceSuffix)
                {
                    usersTeamStandingsPlaceSuffix = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Copies one team and its parent flags; the notifying setters run here too, but no
        /// listener can be attached yet, so they raise nothing.
        /// </summary>
        public MyTeamsVMModelTeam(MyTeamsTeam team, bool systemRolledOverForWeek,bool showScoresCellsOnMyTeams)
        {
            SystemRolledOverForWeek = systemRolledOverForWeek;
            ShowScoresCellsOnMyTeams = showScoresCellsOnMyTeams;
            LTUID = team.LTUID;
            LeagueID = team.LeagueID;
            CALMEDORLeagueTypeID = team.CALMEDORLeagueTypeID;
            UsersTeamID = team.UsersTeamID;
            // The site prefix is added even when the icon path is empty.
            TeamLogoUrl = App.webSiteUrl + team.UsersTeamIcon;
            TeamName = team.UsersTeamName;
            LeagueName = team.LeagueName;
            Chopped = team.Chopped;
            ChoppedLeagueWeek = team.ChoppedLeagueWeek;
            ChoppedNFLWeek = team.ChoppedNFLWeek;
            Zombie = team.Zombie;
            // Formats day abbreviation, month/day and 12-hour time with only the first letter of
            // the AM/PM designator, then appends "ET"; no time-zone conversion happens here.
            DraftStartDate = team.DraftStartDateTime.ToString("ddd M/d, h:mmt") + "ET";
            ShowAsStartsWhenFull = team.ShowAsStartsWhenFull;
            // PicksUntilTurn and DraftCurrState are set before LockedStarters; all three getters
            // read only their backing fields, so the order does not change the results.
            PicksUntilTurn = team.PicksUntilTurn;
            DraftCurrState = team.DraftCurrState;
            LiveScoringInProgress = team.LiveScoringInProgress;
            LockedStarters = team.LockedStarters;
            ProjectedPoints = team.ProjectedPoints;
            CurrentWeekPoints = team.CurrentWeekPoints;
            LastWeekPoints = team.LastWeekPoints;
            UsersTeamStandingsPlace = team.UsersTeamStandingsPlace;
            UsersTeamStandingsPlaceSuffix = team.UsersTeamStandingsPlaceSuffix;
        }
    }
}
