/*
 * Holds league and team IDs with an auto-draft state number. The two-argument constructor leaves
 * AutoDraftState at 0, and the three-argument one sets it.
 */
namespace Guillotine.Shared.Models
{
    public class AutoDraftStateInputModel
    {
        public int LeagueID { get; set; }
        public int TeamID { get; set; }
        public int AutoDraftState { get; set; }
        
        public AutoDraftStateInputModel(int leagueID, int teamID)
        {
            LeagueID = leagueID;
            TeamID = teamID;
        }

        public AutoDraftStateInputModel(int leagueID, int teamID, int autoDraftState)
        {
            LeagueID = leagueID;
            TeamID = teamID;
            AutoDraftState = autoDraftState;
        }
    }
}
