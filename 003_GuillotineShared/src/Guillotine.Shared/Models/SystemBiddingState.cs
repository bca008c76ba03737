/*
 * Holds free-agent bidding status as an integer code, together with a separate open flag, a day
 * number and a free-form message, and maps the code to a fixed user message. BiddingStatusCode
 * supplies the integer constants the switch matches.
 */
using System;

namespace Guillotine.Shared.Models
{
    public class SystemBiddingState
	{
		public int BiddingStatus { get; set; }

		public bool BiddingOpen { get; set; }

		public int DayOfWeek { get; set; }

		public string StatusMessage { get; set; }

		/// <summary>
		/// Both open codes share one message. Any unmatched code, including the default 0, falls to
		/// the generic closed text, and BiddingOpen plays no part in the result.
		/// </summary>
		public string BiddingStatusMessage
		{
			get
			{
				switch (BiddingStatus)
				{
					case BiddingStatusCode.BiddingClosedFCFSMode:
						return "Bidding is currently closed. Free agents are available First Come First Serve from the Roster screen.";
					case BiddingStatusCode.BiddingClosedForSiteMaintenance:
						return "Bidding is currently closed for site maintenance.";
					case BiddingStatusCode.BiddingClosedWhileProcessingThursAfternoon:
						return "Bidding is currently closed while processing Thursday afternoon waivers.";
					case BiddingStatusCode.BiddingClosedWhileProcessingWedAfternoon:
						return "Bidding is currently closed while processing Wednesday afternoon waivers.";
					case BiddingStatusCode.BiddingNotAvailableWhenInReadOnlyMode:
						return "Bidding not available. League is in read only mode.";
					case BiddingStatusCode.BiddingOpenForThursAfternoonProcessing:
					case BiddingStatusCode.BiddingOpenForWedAfternoonProcessing:
						return "Bidding is open.";
					default:
						return "Bidding is currently closed";

				}
			}
		}
    }

	/// <summary>
	/// These are plain int constants rather than an enum, so BiddingStatus accepts any integer and
	/// unlisted values reach the switch's default branch.
	/// </summary>
	public class BiddingStatusCode
	{
		public const int BiddingClosedFCFSMode = 10;
		public const int BiddingOpenForWedAfternoonProcessing = 11;
		public const int BiddingClosedWhileProcessingWedAfternoon = 12;
		public const int BiddingOpenForThursAfternoonProcessing = 13;
		public const int BiddingClosedWhileProcessingThursAfternoon = 14;
		public const int BiddingClosedForSiteMaintenance = 99;
		public const int BiddingNotAvailableWhenInReadOnlyMode = 100;
	}
}
