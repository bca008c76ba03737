/*
 * Holds the draft board's picks and pick count.
 */
using System.Collections.Generic;

namespace Guillotine.Shared.Models
{
    public class DraftRoomMobileVM_DraftBoard
    {
        public DraftRoomMobileVM_DraftBoard()
        {
            Picks = new List<DraftRoomMobileVM_DraftPick>();
            // Starts at -1, a value no real count of picks can take, so readers can tell an unset
            // count from 0.
            NumberOfPicksUntilUsersTeamOnClock = -1;
        }
        public List<DraftRoomMobileVM_DraftPick> Picks { get; set; }
        public int TotalDraftPicks { get; set; }
        public int NumberOfPicksUntilUsersTeamOnClock { get; set; }
    }
}
