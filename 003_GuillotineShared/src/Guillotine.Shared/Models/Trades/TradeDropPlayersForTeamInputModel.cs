/*
 * Carries the other team's ID and three player strings (offered, requested and to drop) along with
 * a session ID and an LTUID. The constructor takes the session ID first and the strings in that
 * order. All are strings, so a misordered call compiles.
 */
namespace Guillotine.Shared.Models
{
    public class TradeDropPlayersForTeamInputModel
    {
        public string SessionID { get; set; }
        public string LTUID { get; set; }

        public int OtherTeamID { get; set; }

        public string PlayersOffered { get; set; }

        public string PlayersRequested { get; set; }

        public string PlayersToDrop { get; set; }

        public TradeDropPlayersForTeamInputModel(string sessionID, string ltuid, int otherTeamID, string playersOffered, string playersRequested, string playersToDrop)
        {
            SessionID = sessionID;
            LTUID = ltuid;
            OtherTeamID = otherTeamID;
            PlayersOffered = playersOffered;
            PlayersRequested = playersRequested;
            PlayersToDrop = playersToDrop;
        }
    }
}
