/*
 * Carries the settings and status of a private league as one flat set of properties with no logic
 * of its own. The first group holds creation choices such as team count, start week, draft clock
 * in seconds, draft start and roster and trading options. The group after DbID holds the identity
 * and draft-readiness flags of a league that already exists.
 */
using System;

namespace Guillotine.Shared.Models
{
    public class GuillotinePrivateLeague
    {
        public string GuillotinePrivateLeagueID { get; set; }
        public string JoinLeagueRef { get; set; }
        public int SiteUserID { get; set; }
        public string CreatorDisplayName { get; set; }
        public string CreatorEmailAddress { get; set; }
        public int CALMEDORLeagueTypeID { get; set; }
        public string CALMEDORLeagueType { get; set; }
        public int Status { get; set; }
        public int StartWeek { get; set; }
        public int NumTeams { get; set; }
        public int DraftClockInSeconds { get; set; }
        /// <summary>
        /// The date is a DateTime, but the time of day is held separately as a string in
        /// DraftStartTime. A further string form is held in DraftStartDateTime_CALMEDOR.
        /// </summary>
        public DateTime DraftStartDate { get; set; }
        public string DraftStartTime { get; set; }
        public string DraftStartDateTime_CALMEDOR { get; set; }
        public bool DraftStartsWhenFull { get; set; }
        public bool AutoRandomizeDraftOrderPreDraft { get; set; }
        public bool ExpandRosters { get; set; }
        public bool AllowTrading { get; set; }
        public bool UnlockFreeAgents { get; set; }
        public string CreatorTeamName { get; set; }
        public string PromoCode { get; set; }
        public int PromoPrice { get; set; }

        public string DbID { get; set; }
        public int LeagueID { get; set; }
        public string LeagueName { get; set; }
        public bool Active { get; set; }
        public bool DraftAlreadyStarted { get; set; }
        public int NumberOfUnownedTeams { get; set; }
        public bool ManuallyStartDraft { get; set; }
        public bool LeagueFullAndReadyToDraft { get; set; }
        public bool DraftOrderHasBeenManuallySet { get; set; }
    }
}
