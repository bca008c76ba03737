/*
 * Each constructor sets the session ID plus one other field: the previous season's LTUID or a new
 * league ID. Whichever is not given stays null or 0.
 */
namespace Guillotine.Shared.Models
{
    public class RenewPrivateLeagueInputModel
    {
        public string SessionID { get; set; }

        public string PreviousSeasonLTUID { get; set; }

        public int NewLeagueID { get; set; }

        public RenewPrivateLeagueInputModel(string sessionID, string previousSeasonLTUID)
        {
            SessionID = sessionID;
            PreviousSeasonLTUID = previousSeasonLTUID;
        }

        public RenewPrivateLeagueInputModel(string sessionID, int newLeagueID)
        {
            SessionID = sessionID;
            NewLeagueID = newLeagueID;
        }
    }
}
