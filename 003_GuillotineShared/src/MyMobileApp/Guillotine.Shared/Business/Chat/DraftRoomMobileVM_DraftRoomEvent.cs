/*
 * Holds one draft room event record: its ID, time, numeric type, league and one player ID.
 */
using System;

namespace Guillotine.Shared.Models
{
    public class DraftRoomMobileVM_DraftRoomEvent
    {
        public int DraftRoomEventID { get; set; }
        public DateTime EventTimestamp { get; set; }
        public int EventTypeID { get; set; }
        public int LeagueID { get; set; }
        public string PlayerID1 { get; set; }
    }
}
