/*
 * Gathers the values for a FAAB landing view: open or closed flags for FAAB,
 * first-come-first-serve and trading, the next processing date as text, bid groups, top pickups,
 * the overview panel and the bidding state. It has no constructor, so both lists and both nested
 * models start null until a caller assigns them.
 */
using System.Collections.Generic;

namespace Guillotine.Shared.Models
{
    public class FAABLandingVM
	{
		public string LogosFolderUrl { get; set; }
		public bool NotifyUpcomingFAABRuns { get; set; }
		public bool FAABPeriodIsOpen { get; set; }
		public bool FCFSIsOpen { get; set; }
		public bool TradingAllowed { get; set; }
		public string NextBidGroupProcessingDate { get; set; }

		public List<BidGroupLanding> BidGroups { get; set; }
		public List<FreeAgentForPickup> TopFreeAgentPickups { get; set; }

		public bool DropPlayerRequired { get; set; }

		public GuillotineLeagueOverviewPanelViewModel OverallPanelVM { get; set; }

		public SystemBiddingState FreeAgentBiddingState { get; set; }

		public bool ShowFCFSOpeningSoonMessage { get; set; }

		public bool EnableFARequests { get; set; }

		public string FAStatusMessage { get; set; }

		public bool FirstFAABPeriodOfWeek { get; set; }
	}
}
