/*
 * Defines the data for the My Teams screen: one container with the account balance, app versions,
 * season flags and lists of teams, rollover leagues, contest purchases and withdrawals. Each
 * MyTeamsTeam carries draft, roster, matchup and standings fields for one of the user's teams, and
 * a few computed properties derive dynasty status and the draft display mode from them.
 * JsonProperty attributes bind some fields to different JSON names, so those names must match the
 * payload. TeamStateSummaryItem holds a smaller per-team snapshot of draft state, locked starters
 * and standing.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Guillotine.Shared.Models
{
	#region models

	public class MyTeamsViewModelForMobile
    {
        public decimal UserAccountBalance { get; set; }
        public decimal AndroidAppVersion { get; set; }
        public decimal XamarinAppVersion { get; set; }
        public string SeasonMode { get; set; }
        public bool ShowScoresCellsOnMyTeams { get; set; }
        public bool SystemRolledOverForWeek { get; set; }
        public int NFLWeek { get; set; }
        public List<MyTeamsTeam> Teams { get; set; }
        public List<GuillotinePrivateLeagueForRollover> PrivateLeaguesForRollover { get; set; }
        public List<SuperChopContest> SuperChopContestPurchases { get; set; }
        public List<WithdrawalRequest> UsersWithdrawals { get; set; }

        /// <summary>
        /// The lists start empty so code that iterates them after construction does not meet null.
        /// </summary>
        public MyTeamsViewModelForMobile()
        {
            Teams = new List<MyTeamsTeam>();
            PrivateLeaguesForRollover = new List<GuillotinePrivateLeagueForRollover>();
            SuperChopContestPurchases = new List<SuperChopContest>();
            UsersWithdrawals = new List<WithdrawalRequest>();
        }
    }

    public class MyTeamsTeam
    {
        /// <summary>
        /// LTUID is a string identifier, unlike the integer league and team IDs.
        /// </summary>
        public string LTUID { get; set; }
        public int LeagueID { get; set; }
        public string LeagueName { get; set; }
        public int EntryFee { get; set; }
        public bool HeadToHeadLeague { get; set; }
        public bool UsePlayoffs { get; set; }
        public string PlayoffsConfigCode { get; set; }
        public int UpcomingLeagueWeek { get; set; }
        public bool StartingLineupHasByeWeekPlayers { get; set; }
        public string DraftStatus { get; set; }
        public DateTime DraftStartDateTime { get; set; }
        public string TeamonClock { get; set; }
        public string TeamupNext { get; set; }
        public int PicksUntilTurn { get; set; }
        public int UsersTeamID { get; set; }
        public string UsersTeamName { get; set; }
        public string UsersTeamIcon { get; set; }
        public int UsersTeamWins { get; set; }
        public int UsersTeamLosses { get; set; }
        public int UsersTeamTies { get; set; }
        public decimal UsersTeamTotalPoints { get; set; }
        public int UsersTeamStandingsPlace { get; set; }
        public string UsersTeamStandingsPlaceSuffix { get; set; }
        public int NextOpponentTeamID { get; set; }
        public string NextOpponentTeamName { get; set; }
        public string NextOpponentTeamIcon { get; set; }
        public bool LiveScoringInProgress { get; set; }
        /// <summary>
        /// The JSON name differs from the property name. Renaming the C# property is harmless, but
        /// changing the attribute string breaks the mapping.
        /// </summary>
        [JsonProperty("CurrentMatchupMyPoints")]
        public decimal CurrentWeekPoints { get; set; }
        [JsonProperty("CurrentMatchupOpponentsPoints")]
        public decimal CurrentWeekPointsOpponent { get; set; }
        public int RosterCount { get; set; }
        public int CALMEDORLeagueTypeID { get; set; }
        public int StartersOnBye { get; set; }
        public int StartingLineupSpotsNotSet { get; set; }
        public int RoomOnRoster { get; set; }
        public string DisplayName { get; set; }
        public bool RosteredPlayer { get; set; }
        public bool RosteredPlayerBench { get; set; }
        public int DraftCurrState { get; set; }
        public int DraftOverallPick { get; set; }
        public int NumberOfUnownedTeams { get; set; }
        public int LastOpponentTeamID { get; set; }
        public string LastOpponentTeamName { get; set; }
        public string LastOpponentTeamIcon { get; set; }
        public decimal ProjectedPoints { get; set; }
        /// <summary>
        /// The same mapping applies to the last-matchup points, from the JSON names
        /// LastMatchupMyPoints and LastMatchupOpponentsPoints.
        /// </summary>
        [JsonProperty("LastMatchupMyPoints")]
        public decimal LastWeekPoints { get; set; }
        [JsonProperty("LastMatchupOpponentsPoints")]
        public decimal LastWeekPointsOpponent { get; set; }
        public int SecondsUntilDraftStarts { get; set; }
        public bool SlowDraft { get; set; }
        public bool DraftOrderNotificationSent { get; set; }
        public bool FAABAllowed { get; set; }
        public bool BestBall { get; set; }
        public bool SitAndGoDraft { get; set; }
        /// <summary>
        /// Only league types 12, 28 and 29 count as dynasty; every other type ID returns false.
        /// </summary>
        public bool DynastyLeague
        {
            get
            {
                return CALMEDORLeagueTypeID == 12 || CALMEDORLeagueTypeID == 28 || CALMEDORLeagueTypeID == 29;
            }
        }

        /// <summary>
        /// True only for slow or sit-and-go drafts where the draft-order notification has not gone
        /// out and the league is not dynasty. For example, SitAndGoDraft true with notification
        /// unsent on type 5 gives true, and the same values on type 12 give false.
        /// </summary>
        public bool ShowAsStartsWhenFull
        {
            get
            {
                if (SlowDraft || SitAndGoDraft)
                {
                    if ((!DraftOrderNotificationSent) && (!this.DynastyLeague))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public string DraftCountdownLabel
        {
            get
            {
                // Returns raw seconds as text with no time formatting, so 3700 shows as "3700".
                return SecondsUntilDraftStarts.ToString();
            }
        }
        public bool Chopped { get; set; }
        public int ChoppedLeagueWeek { get; set; }
        public int ChoppedNFLWeek { get; set; }
        public bool Zombie { get; set; }
        public int LockedStarters { get; set; }

        public MyTeamsTeam()
        {
        }

        /// <summary>
        /// Fills only the league and team identity fields; everything else keeps its default value.
        /// </summary>
        public MyTeamsTeam(int leagueID, string leagueName, int teamID, string teamName)
        {
            this.LeagueID = leagueID;
            this.LeagueName = leagueName;
            this.UsersTeamID = teamID;
            this.UsersTeamName = teamName;
        }
    }

    /// <summary>
    /// Every member keeps its default until set, so the place suffix stays null.
    /// </summary>
    public class TeamStateSummaryItem
    {
        public int LeagueID { get; set; }
        public int TeamID { get; set; }
        public int CurrentDraftState { get; set; }
        public int PicksUntilTurn { get; set; }
        public int LockedStarters { get; set; }
        public int UsersTeamStandingsPlace { get; set; }
        public string UsersTeamStandingsPlaceSuffix { get; set; }

        public TeamStateSummaryItem()
        {
        }
    }

    #endregion
}
