/*
 * Holds the logos folder URL and the trade offers for a landing screen, and the constructor starts
 * the offer list empty rather than null.
 */
using Guillotine.Shared.Models;
using System.Collections.Generic;

namespace Guillotine.Shared.Models
{
    public class TradeLandingVM
    {
        public string LogosFolderUrl { get; set; }
        public List<TradeOffer> TradeOffers { get; set; }

        public TradeLandingVM()
        {
            TradeOffers = new List<TradeOffer>();
        }
    }
}
