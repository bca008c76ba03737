/*
 * Ties a drop player list, given as one string, to an existing trade offer ID, along with an LTUID
 * and a session ID. The constructor sets all four.
 */
namespace Guillotine.Shared.Models
{
    public class SetTradeDropPlayersInputModel
    {        
        public string SessionID { get; set; }
        public string LTUID { get; set; }
        public int TradeOfferID { get; set; }
        public string PlayersDropped { get; set; }

        public SetTradeDropPlayersInputModel(string ltuid, string sessionID, int tradeOfferID, string playersDropped)
        {
            LTUID = ltuid;
            SessionID = sessionID;
            TradeOfferID = tradeOfferID;
            PlayersDropped = playersDropped;
        }
    }
}
