/*
 * Carries a league ID, a team ID and a team name for a draft room help request, all set by the
 * constructor.
 */
namespace Guillotine.Shared.Models
{
    public class DraftRoomHelpRequestInputModel
    {
        public int LeagueID { get; set; }

        public int TeamID { get; set; }

        public string TeamName { get; set; }

        public DraftRoomHelpRequestInputModel(int leagueID, int teamID, string teamName)
        {
            LeagueID = leagueID;
            TeamID = teamID;
            TeamName = teamName;
        }
    }
}
