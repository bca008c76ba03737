/*
 * Request object for draft room calls. Each constructor fills a different subset of session,
 * LTUID, league, team and last-event IDs, leaving the rest at null or 0. StartPick, EndPick and
 * AutoRandomizeDraftOrderBefore are set only through setters.
 */
namespace Guillotine.Shared.Models
{
    public class DraftRoomInputModel
    {
        //Used for landing, get, and submit
        public string SessionID { get; set; }

        public string LTUID { get; set; }

        public int LeagueID { get; set; }

        public int TeamID { get; set; }

        public int LastDraftRoomEventID { get; set; }

        public int StartPick { get; set; }

        public int EndPick { get; set; }

        public bool AutoRandomizeDraftOrderBefore { get; set; }

        public DraftRoomInputModel(string ltuid)
        {
            LTUID = ltuid;
        }

        public DraftRoomInputModel(string sessionID, string ltuid)
        {
            SessionID = sessionID;
            LTUID = ltuid;
        }

        public DraftRoomInputModel(int leagueID)
        {
            LeagueID = leagueID;
        }
        
        public DraftRoomInputModel(int leagueID, int teamID)
        {
            LeagueID = leagueID;
            TeamID = teamID;
        }

        /// <summary>
        /// The bool is never read. It only makes this signature differ from the (leagueID, teamID)
        /// constructor, which also takes two ints.
        /// </summary>
        public DraftRoomInputModel(int leagueID, int lastDraftRoomEventID, bool dummy)
        {
            LeagueID = leagueID;
            LastDraftRoomEventID = lastDraftRoomEventID;
        }
    }
}
