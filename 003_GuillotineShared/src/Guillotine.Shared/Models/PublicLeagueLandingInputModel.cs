/*
 * Holds a session ID, a league ID and the SuperChopContestLeague flag, all three set by the
 * constructor.
 */
namespace Guillotine.Shared.Models
{
    public class PublicLeagueLandingInputModel
    {
        public string SessionID { get; set; }

        public int LeagueID { get; set; }

        public bool SuperChopContestLeague { get; set; }

        public PublicLeagueLandingInputModel(string sessionID, int leagueID, bool superChopContestLeague)
        {
            SessionID = sessionID;
            LeagueID = leagueID;
            SuperChopContestLeague = superChopContestLeague;
        }
    }
}
