/*
 * Scoreboard request with session ID, LTUID and week number. The second constructor also sets a
 * roster team ID, which otherwise stays 0.
 */
namespace Guillotine.Shared.Models
{
    public class ScoreboardInputModel
    {                
        public string SessionID { get; set; }

        public string LTUID { get; set; }

        /// <summary>
        /// WeekNum is passed through as given; no range is checked here.
        /// </summary>
        public int WeekNum { get; set; }

        public int RosterTeamID { get; set; }

        public ScoreboardInputModel(string sessionID, string ltuid, int weekNum)
        {
            SessionID = sessionID;
            LTUID = ltuid;
            WeekNum = weekNum;
        }

        public ScoreboardInputModel(string sessionID, string ltuid, int weekNum, int rosterTeamID)
        {
            SessionID = sessionID;
            LTUID = ltuid;
            WeekNum = weekNum;
            RosterTeamID = rosterTeamID;
        }
    }
}
