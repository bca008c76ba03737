/*
 * Holds an LTUID and a session ID; the constructor takes the LTUID first.
 */
namespace Guillotine.Shared.Models
{
    public class LeagueStandingsInputModel
    {
        public string LTUID { get; set; }

        public string SessionID { get; set; }

        public LeagueStandingsInputModel(string ltuid, string sessionID)
        {
            LTUID = ltuid;
            SessionID = sessionID;
        }
    }
}
