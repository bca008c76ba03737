/*
 * Holds a league's weekly status for a popup menu, and derives trade and chat counts and
 * indicators from it.
 */
namespace Guillotine.Shared.Models
{
    public class PopupLeagueMenuViewModel
    {
        public int LeagueID { get; set; }
        public string LeagueName { get; set; }
        public int NFLWeek { get; set; }
        public bool FirstFAABPeriodOfWeek { get; set; }
        public bool FAABPeriodIsOpen { get; set; }
        public bool FCFSIsOpen { get; set; }
        public int FAABDollarsRemaining { get; set; }
        public decimal CurrentWeekPoints { get; set; }
        public bool TradingAllowed { get; set; }
        public int ActiveTradesOffersSent { get; set; }
        public int ActiveTradesOffersReceived { get; set; }
        /// <summary>
        /// The total counts sent and received offers, but the waiting flag looks only at received
        /// ones. 2 sent and 0 received give a total of 2 and no waiting flag.
        /// </summary>
        public int TotalActiveTrades { get { return this.ActiveTradesOffersSent + this.ActiveTradesOffersReceived; } }
        public bool TradesOffersWaitingToBeActioned { get { return this.ActiveTradesOffersReceived > 0; } }
        public int UnreadChatMessages { get; set; }
        public bool ShowUnreadChatMessagesIndicator { get { return this.UnreadChatMessages > 0; } }
    }
}
