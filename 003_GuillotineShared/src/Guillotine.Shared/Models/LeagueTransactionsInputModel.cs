/*
 * Holds an LTUID and a session ID. The constructor also sets TeamID and LeagueWeek to 0, the same
 * value ints default to.
 */
namespace Guillotine.Shared.Models
{
    public class LeagueTransactionsInputModel
    {
        public string LTUID { get; set; }

        public string SessionID { get; set; }

        public int TeamID { get; set; }

        public int LeagueWeek { get; set; }

        public LeagueTransactionsInputModel(string ltuid, string sessionID)
        {
            LTUID = ltuid;
            SessionID = sessionID;
            TeamID = 0;
            LeagueWeek = 0;
        }
    }
}
