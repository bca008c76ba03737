/*
 * Trade offer request built one of four ways: identifiers only, with the other team, with every
 * offer detail passed separately, or copied from a TradeOffer. FAAB dollar amounts go both ways,
 * and players are carried as strings. CreateOnly is set by no constructor and stays false unless
 * assigned.
 */
namespace Guillotine.Shared.Models
{
    public class CreateTradeOfferInputModel
    {
        public string LTUID { get; set; }

        public string SessionID { get; set; }

        public bool CreateOnly { get; set; }

        //The following two elements are used to populate create page with the details if redirected from the cancel operation
        public int TradeOfferID { get; set; }

        public int OtherTeamID { get; set; }

        public int FAABDollarsOffered { get; set; }

        //The trade offered to the other team
        public string PlayersOffered { get; set; }

        public int FAABDollarsRequested { get; set; }

        //The trade requested from the other team
        public string PlayersRequested { get; set; }

        //Players dropped by initiating team for the trade offered or requests
        public string PlayersDroppedByInitiatingTeam { get; set; }

        public CreateTradeOfferInputModel(string ltuid, string sessionID)
        {
            LTUID = ltuid;
            SessionID = sessionID;
        }

        /// <summary>
        /// Only the other team is chosen; the amounts stay 0 and the player strings null.
        /// </summary>
        public CreateTradeOfferInputModel(string ltuid, string sessionID, int otherTeamID)
        {
            LTUID = ltuid;
            SessionID = sessionID;
            OtherTeamID = otherTeamID;
        }

        /// <summary>
        /// Leaves TradeOfferID at 0. The amount and player arguments alternate int and string in
        /// the order offered dollars, offered players, requested dollars, requested players. The
        /// last argument fills PlayersDroppedByInitiatingTeam.
        /// </summary>
        public CreateTradeOfferInputModel(string ltuid, string sessionID, int otherTeamID, int faabDollarsOffered, string playersOffered, int faabDollarsRequested, string playersRequested, string playersDropped)
        {
            LTUID = ltuid;
            SessionID = sessionID;
            OtherTeamID = otherTeamID;
            FAABDollarsOffered = faabDollarsOffered;
            PlayersOffered = playersOffered;
            FAABDollarsRequested = faabDollarsRequested;
            PlayersRequested = playersRequested;
            PlayersDroppedByInitiatingTeam = playersDropped;
        }

        /// <summary>
        /// Maps the offering team's traded-away FAAB to FAABDollarsOffered and the other team's to
        /// FAABDollarsRequested, and copies the serialized player strings. A null tradeOffer throws
        /// after the identifiers are set.
        /// </summary>
        public CreateTradeOfferInputModel(string ltuid, string sessionID, TradeOffer tradeOffer)
        {
            LTUID = ltuid;
            SessionID = sessionID;
            TradeOfferID = tradeOffer.TradeOfferID;
            OtherTeamID = tradeOffer.OtherTeamID;
            FAABDollarsOffered = tradeOffer.FAABDollarsTradedAwayByOfferingTeam;
            PlayersOffered = tradeOffer.OfferedPlayersSerializedForSaving;
            FAABDollarsRequested = tradeOffer.FAABDollarsTradedAwayByOtherTeam;
            PlayersRequested = tradeOffer.RequestedPlayersSerializedForSaving;
            PlayersDroppedByInitiatingTeam = tradeOffer.DropPlayersSerializedForSaving;
        }
    }
}
