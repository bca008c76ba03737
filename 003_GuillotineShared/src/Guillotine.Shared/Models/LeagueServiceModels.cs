/*
 * Data classes the screens bind to, mostly plain properties whose lists start empty. Team alone
 * raises PropertyChanged, so a bound row refreshes when its pick or rank colors change.
 * CalculateColors derives those colors from RoundPick and the app's resources, so RoundPick must
 * be set first. GuillotineChatStateVM finds a direct-message thread's new-message state by the
 * other team's ID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Guillotine.Shared.Models
{
    // League, team, draft-room and chat models the server returns through GuillotineWebAPIService;
    // members are the ones their users read.

    public class MyTeamsFlyoutViewModel
    {
        public string UserFullName { get; set; }
        /// <summary>
        /// Each of the four team lists starts empty, so a flyout section with no teams binds to an
        /// empty list and not to null.
        /// </summary>
        public List<MyTeamsFlyoutTeam> PublicLeagueTeams { get; set; } = new List<MyTeamsFlyoutTeam>();
        public List<MyTeamsFlyoutTeam> PrivateLeagueTeams { get; set; } = new List<MyTeamsFlyoutTeam>();
        public List<MyTeamsFlyoutTeam> DraftsNotCompleteLeagueTeams { get; set; } = new List<MyTeamsFlyoutTeam>();
        public List<MyTeamsFlyoutTeam> GraveyardTeams { get; set; } = new List<MyTeamsFlyoutTeam>();
        public bool UserHasRenewablePrivateLeagues { get; set; }
        public decimal XamarinAppVersion { get; set; }
    }

    public class GuillotinePrivateLeagueRolloverVM
    {
        public List<GuillotinePrivateLeagueForRollover> Leagues { get; set; } = new List<GuillotinePrivateLeagueForRollover>();
    }

    public class JoinGuillotinePrivateLeagueRequestVM
    {
        public int LeagueID { get; set; }
        public string LeagueName { get; set; }
        public string CommishFullName { get; set; }
        public string CommishEmailAddress { get; set; }
        /// <summary>
        /// Starts as an empty result, so reading ValidationResult.UserCanJoin on a new instance
        /// gives false instead of throwing.
        /// </summary>
        public UserCanJoinGuillotinePrivateLeagueValidationResult ValidationResult { get; set; } = new UserCanJoinGuillotinePrivateLeagueValidationResult();
    }

    public class UserCanJoinGuillotinePrivateLeagueValidationResult
    {
        public bool UserCanJoin { get; set; }
        public UserCanJoinLeagueValidationStatusCode StatusCode { get; set; }
        public string StatusMessage { get; set; }
        public string StatusMessageApp { get; set; }
    }

    public class TeamSummaryItemForMobile
    {
        public string LTUID { get; set; }
        public int LeagueID { get; set; }
        public int UsersTeamID { get; set; }
        public string LeagueName { get; set; }
    }

    public class RostersVM
    {
        public List<LeagueTeam> LeagueTeams { get; set; } = new List<LeagueTeam>();
    }

    public class Team : INotifyPropertyChanged
    {
        public int TeamID { get; set; }
        public string TeamName { get; set; }
        public string TeamLogoSrc { get; set; }

        /// <summary>
        /// Starts at 0 until the setter runs; CalculateColors treats that the same as the first
        /// pick.
        /// </summary>
        int roundPick;
        public int RoundPick
        {
            get { return roundPick; }
            set
            {
                // PropertyChanged fires only on a real change, so setting the same pick again
                // updates nothing.
                if (roundPick != value)
                {
                    roundPick = value;
                    NotifyPropertyChanged();
                }
            }
        }

        Color rankBackgroundColor;
        public Color RankBackgroundColor
        {
            get { return rankBackgroundColor; }
            set
            {
                // Unlike RoundPick, the color setters raise PropertyChanged every time, even when
                // the color is the same.
                rankBackgroundColor = value;
                NotifyPropertyChanged();
            }
        }

        Color rankTextColor;
        public Color RankTextColor
        {
            get { return rankTextColor; }
            set
            {
                rankTextColor = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Sets only the three plain properties; the pick and both colors keep their default values
        /// until set.
        /// </summary>
        public Team(int teamID, string teamName, string teamLogoSrc)
        {
            TeamID = teamID;
            TeamName = teamName;
            TeamLogoSrc = teamLogoSrc;
        }

        // Colors the pick number along the scoreboard gradient: first pick on top, last pick at the end.
        public void CalculateColors(int totalItems)
        {
            // Pick n of totalItems maps to index n - 1. With 10 teams, pick 1 gives fraction 0 and
            // the Scoreboard2 color, pick 10 gives 9/9 = 1 and ScoreboardLast, and pick 4 gives
            // 3/9, about one third of the way between them. A pick of 0 gives index -1, which is
            // clamped to the start color. A totalItems of 0 or 1 also gives the start color. Both
            // resources must exist as Colors, or the lookup or cast throws.
            RankBackgroundColor = ColorGradient.GetGradientColor(RoundPick - 1, totalItems, (Color)Application.Current.Resources["Scoreboard2"], (Color)Application.Current.Resources["ScoreboardLast"]);

            // The theme is read when this method is called, so a later theme change does not
            // recolor the text until CalculateColors runs again.
            if (Application.Current.RequestedTheme == OSAppTheme.Dark)
                RankTextColor = (Color)Application.Current.Resources["TextColorLight"];
            else
                RankTextColor = (Color)Application.Current.Resources["TextColorDark"];
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName passes the calling setter's name, so each setter raises PropertyChanged
        /// under its own property name.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            // With no subscribers the event is null and nothing is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class DraftRoomCommishToolsVM
    {
        public bool DraftAutoRandomizeOrderBefore { get; set; }
        public DateTime DraftStartDate { get; set; }
        public string DraftStartTime { get; set; }
    }

    public class TeamStatusInformationForDraftRoom
    {
        public int TeamID { get; set; }
        public int AutoDraftStatus { get; set; }
        public bool LoggedIntoDraftRoom { get; set; }
    }

    public class LeagueTeamsInfoModalVM
    {
        public List<LeagueTeamsInfoModalVMTeamDetails> Teams { get; set; } = new List<LeagueTeamsInfoModalVMTeamDetails>();
    }

    public class LeagueTeamsInfoModalVMTeamDetails
    {
        public int TeamID { get; set; }
        public string TeamName { get; set; }
    }

    public class GuillotineChatStateVM
    {
        public bool UnviewedLeagueMessage { get; set; }
        public bool UnviewedDirectMessage { get; set; }
        public int MaxDMThreadsMessageID { get; set; }
        public GuillotineMessageThreadState NewLeagueMessageThreadState { get; set; }
        public List<GuillotineMessageThreadState> NewDirectMessageThreadsState { get; set; } = new List<GuillotineMessageThreadState>();
        /// <summary>
        /// Like the thread list above, this starts empty, so a fresh state reports no threads.
        /// </summary>
        public List<GuillotineMessageThreadState> MessageThreadStates { get; set; } = new List<GuillotineMessageThreadState>();

        // The new-message state of the direct-message thread with the given team, or null when it has none.
        public GuillotineMessageThreadState NewDMThreadState(int otherTeamID)
        {
            // Find scans the list in order and returns the first match, so if two states share a
            // team ID, the earlier one wins.
            return NewDirectMessageThreadsState.Find(s => s.MessageThreadTeamID == otherTeamID);
        }
    }

    public class GuillotineMessageThreadState
    {
        public int MessageThreadTeamID { get; set; }
        public int FirstUnviewedMessageID { get; set; }
    }
}
