/*
 * Aggregates what the draft room screen loads for one league and user: league flags, the current
 * draft state, and lists of ranked, rostered and queued players.
 */
using System.Collections.Generic;

namespace Guillotine.Shared.Models
{
    public class DraftRoomMobileVM
    {
        /// <summary>
        /// The three lists start empty rather than null, so code can enumerate or add to them
        /// before any data arrives.
        /// </summary>
        public DraftRoomMobileVM()
        {
            DraftRankedPlayers = new List<DraftRoomMobileVM_RankedPlayer>();
            RosteredPlayers = new List<RosteredPlayerViewModel>();
            QueuedPlayers = new List<DraftRoomMobileVM_QueuedPlayer>();
        }
        public bool PrivateLeague { get; set; }
        public bool UserIsCommish { get; set; }
        public int LeagueID { get; set; }
        public int UsersTeamID { get; set; }
        public int CALMEDORLeagueTypeID { get; set; }
        public bool SlowDraft { get; set; }
        public bool DraftOrderNotificationSent { get; set; }
        public string LeagueName { get; set; }
        public int TeamAutoDraftStatus { get; set; }
        public DraftRoomMobileVM_DraftState DraftState { get; set; }
        public List<DraftRoomMobileVM_RankedPlayer> DraftRankedPlayers { get; set; }
        public List<RosteredPlayerViewModel> RosteredPlayers { get; set; }
        public List<DraftRoomMobileVM_QueuedPlayer> QueuedPlayers { get; set; }
        public string DraftCountdownLabel { get; set; }
    }
}
