/*
 * Snapshot of the draft's progress. It holds the current pick and round, who is on the clock and
 * who is next, and timing values. It also holds counters for the latest order update and room
 * event, details of the most recently drafted player, and the commissioner's start settings.
 */
namespace Guillotine.Shared.Models
{
    public class DraftRoomMobileVM_DraftState
    {
        public int OverallPick { get; set; }
        public int DraftRound { get; set; }
        public int DraftRoundPick { get; set; }
        public int DraftCurrentState { get; set; }
        public int PickState { get; set; }

        public int OnClockTeamID { get; set; }
        public string OnClockTeamName { get; set; }
        public int NextOnClockTeamID { get; set; }
        public string NextOnClockTeamName { get; set; }

        public long SecondsUntilDraftStarts { get; set; }
        public int LastDraftOrderUpdateCounter { get; set; }
        public int LastDraftRoomEventID { get; set; }
        public long TimeElapsed { get; set; }

        public int TimePerPick { get; set; }

        /// <summary>
        /// Name, position, team and slot of a single player, the last one drafted; earlier picks
        /// are not kept in this class.
        /// </summary>
        public int LastDraftedRoundNumber { get; set; }
        public int LastDraftedRoundPickNumber { get; set; }
        public string LastDraftedFantasyTeamName { get; set; }
        public string LastDraftedLastName { get; set; }
        public string LastDraftedFirstName { get; set; }
        public string LastDraftedPosition { get; set; }
        public string LastDraftedNFLTeam { get; set; }
        public string LastDraftedSportsDataForeignKey { get; set; }

        public int DraftStartMode { get; set; }
        public bool ShowCommishDraftModeChangedMessage { get; set; }
        public bool CommishHasManuallyStartedDraft { get; set; }
        public bool DraftAutoRandomizeOrderBefore { get; set; }
        public bool DraftOrderHasBeenManuallySet { get; set; }
    }
}
