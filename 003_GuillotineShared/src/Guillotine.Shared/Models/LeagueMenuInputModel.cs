/*
 * Holds a session ID and an LTUID; the constructor takes the session ID first.
 */
namespace Guillotine.Shared.Models
{
    public class LeagueMenuInputModel
    {
        public string SessionID { get; set; }
        public string LTUID { get; set; }

        public LeagueMenuInputModel(string sessionID, string ltuid)
        {
            SessionID = sessionID;
            LTUID = ltuid;
        }
    }
}
