namespace Guillotine.Shared.Models
{
    /// <summary>
    /// Same mapping from TradeOffer as CreateTradeOfferInputModel, but under different property
    /// names for the player strings; keep both in step.
    /// </summary>
    public class NewTradeInputModel
    {
        public string SessionID { get; set; }

        public string LTUID { get; set; }

        public bool CreateOnly { get; set; }

        //The following two elements are used to populate create page with the details if redirected from the cancel operation
        public int TradeOfferID { get; set; }

        public int OtherTeamID { get; set; }

        //The trade offered to the other team
        public string PlayersOfferedByInitiatingTeam { get; set; }

        //The trade requested from the other team
        public string PlayersRequestedByInitiatingTeam { get; set; }

        //Players dropped by initiating team for the trade offered or requests
        public string PlayersDroppedByInitiatingTeam { get; set; }

        public int FAABDollarsOffered { get; set; }

        public int FAABDollarsRequested { get; set; }

        /// <summary>
        /// A null tradeOffer throws; CreateOnly stays false.
        /// </summary>
        public NewTradeInputModel(string ltuid, string sessionID, TradeOffer tradeOffer)
        {
            LTUID = ltuid;
            SessionID = sessionID;
            TradeOfferID = tradeOffer.TradeOfferID;
            OtherTeamID = tradeOffer.OtherTeamID;
            FAABDollarsOffered = tradeOffer.FAABDollarsTradedAwayByOfferingTeam;
            PlayersOfferedByInitiatingTeam = tradeOffer.OfferedPlayersSerializedForSaving;
            FAABDollarsRequested = tradeOffer.FAABDollarsTradedAwayByOtherTeam;
            PlayersRequestedByInitiatingTeam = tradeOffer.RequestedPlayersSerializedForSaving;
            PlayersDroppedByInitiatingTeam = tradeOffer.DropPlayersSerializedForSaving;
        }
    }
}
