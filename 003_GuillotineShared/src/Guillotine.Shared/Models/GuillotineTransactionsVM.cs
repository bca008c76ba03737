/*
 * Transaction-list view models flatten trades, free-agent pickups, chops and drops into one row
 * type. Its TransactionReportEntryType picks which group of fields is meaningful. Derived
 * properties turn that code and PickupMode into a label and into Show* flags, so a template shows
 * only the matching section. The file also carries the inputs for building a trade offer and for
 * choosing players to drop after a trade, and both start with empty lists.
 */
using System;
using System.Collections.Generic;

namespace Guillotine.Shared.Models
{
	/// <summary>
	/// There is no constructor, so Transactions is null until a caller assigns it.
	/// </summary>
	public class LeagueTransactionsVM
	{
		public List<TransactionsReportItemForMobile> Transactions { get; set; }
	}

	public class TransactionsReportItemForMobile
	{
		public int TransactionReportEntryType { get; set; }
		public int TransactionTypeID { get; set; }
		public DateTime TransactionDate { get; set; }
		public int InitiatorTeamID { get; set; }
		public string InitiatorTeamName { get; set; }

		// Free agent pickup properties.
		public int PickupMode { get; set; }
		public bool DropPlayerInTransaction { get; set; }	// If true, we drop the player associated with the FAABPlayer or FCFSPlayerProperties below.

        // FAAB pickup properties (the player on our team).
		public string FAABPlayerWonPlayerID { get; set; }
        public string FAABPlayerWonFirstName { get; set; }
        public int WinningBidAmount { get; set; }
		/// <summary>
		/// Null name parts become empty strings, so a missing first name leaves a leading space;
		/// the other full-name properties below join their parts the same way.
		/// </summary>
		public string FAABPlayerWonFullName
		{
			get { return this.FAABPlayerWonFirstName + " " + this.FAABPlayerWonLastName; }
		}
		public string FAABPlayerWonLastName { get; set; }
		public string FAABPlayerWonPosition { get; set; }
		public string FAABPlayerWonNFLTeam { get; set; }
		public string FAABPlayerWonSportsDataForeignKey { get; set; }

        // FAAB pickup properties (the player our team was dropped for).
        public string FAABPlayerDroppedPlayerID { get; set; }
		public string FAABPlayerDroppedFirstName { get; set; }
		public string FAABPlayerDroppedFullName
        {
            get { return this.FAABPlayerDroppedFirstName + " " + this.FAABPlayerDroppedLastName; }
        }
		public string FAABPlayerDroppedLastName { get; set; }
		public string FAABPlayerDroppedPosition { get; set; }
		public string FAABPlayerDroppedNFLTeam { get; set; }
		public string FAABPlayerDroppedSportsDataForeignKey { get; set; }

		// Trade properties.
		public int OtherTeamID { get; set; }
        public string OtherTeamName { get; set; }
        public string TradeDescription { get; set; }
        public List<TransactionTradedPlayer> TradePlayersInitiatingTeamReceives { get; set; }
        public List<TransactionTradedPlayer> TradePlayersOtherTeamReceives { get; set; }
		public int TradeFAABMoneyInitiatingTeamReceives { get; set; }
		public int TradeFAABMoneyOtherTeamReceives { get; set; }
		/// <summary>
		/// "C0" formats the amount as whole currency in the current culture, so 25 reads as "$25
		/// FAAB" under US English.
		/// </summary>
		public string TradeFAABMoneyInitiatingTeamReceivesLabel
		{
			get { return this.TradeFAABMoneyInitiatingTeamReceives.ToString( "C0" ) + " FAAB"; }
		}
		public string TradeFAABMoneyOtherTeamReceivesLabel
		{
			get { return this.TradeFAABMoneyOtherTeamReceives.ToString( "C0" ) + " FAAB"; }
		}
		/// <summary>
		/// True only for a positive amount, so zero hides the money part of the trade; the flag for
		/// the other team works the same way.
		/// </summary>
		public bool TradeInitiatingTeamReceivesFAAB
		{
			get { return this.TradeFAABMoneyInitiatingTeamReceives > 0; }
		}
		public bool TradeOtherTeamReceivesFAAB
		{
			get { return this.TradeFAABMoneyOtherTeamReceives > 0; }
		}

		// Chop properties.
		public string ChoppedPlayerID { get; set; }
        public string ChoppedPlayerFirstName { get; set; }
		public string ChoppedPlayerFullName
		{
			get { return this.ChoppedPlayerFirstName + " " + this.ChoppedPlayerLastName; }
		}
		public string ChoppedPlayerLastName { get; set; }
		public string ChoppedPlayerPosition { get; set; }
		public string ChoppedPlayerNFLTeam { get; set; }
		public string ChoppedPlayerSportsDataForeignKey { get; set; }

        // Drop properties.
        public string DroppedPlayerID { get; set; }
        public string DroppedPlayerFirstName { get; set; }
		public string DroppedPlayerLastName { get; set; }
		public string DroppedPlayerFullName
		{
			get { return this.DroppedPlayerFirstName + " " + this.DroppedPlayerLastName; }
		}
		public string DroppedPlayerPosition { get; set; }
		public string DroppedPlayerNFLTeam { get; set; }
		public string DroppedPlayerSportsDataForeignKey { get; set; }

		// Computed/derived properties.
		public string TransactionTypeLabel
		{
            // Maps the entry type to a label. Type 1 gives "Trade"; type 2 checks PickupMode,
            // where 1 gives "FAAB $" plus the bid (a bid of 12 reads "FAAB $12") and 2 gives "Via
            // FCFS"; type 4 gives "Chopped". Any other pickup mode falls out of the inner switch,
            // and type 3 or any unlisted type also ends at the empty string.
            get
            {
                switch (this.TransactionReportEntryType)
                {
                    case 1:
                        return "Trade";
                    case 2:
                        switch (this.PickupMode)
                        {
	                        case 1:
								return "FAAB $" + this.WinningBidAmount.ToString();
	                        case 2:
		                        return "Via FCFS";
                        }
                        break;
                    case 4:
                        return "Chopped";
                }
                return string.Empty;
            }
		}
        /// <summary>
        /// Each Show* flag tests the entry type against a different value, so at most one of the
        /// trade, pickup, chop and drop sections shows for a row.
        /// </summary>
        public bool ShowTradeInfo
        {
            get { return this.TransactionReportEntryType == 1; }
        }
        public bool ShowFreeAgentPickupInfo
        {
            get { return this.TransactionReportEntryType == 2; }
        }
        public bool ShowChopInfo
        {
            get { return this.TransactionReportEntryType == 4; }
        }
		/// <summary>
		/// Needs both entry type 3 and TransactionTypeID 9. A type-3 entry with any other type ID
		/// shows no section and also gets an empty label.
		/// </summary>
		public bool ShowDropInfo
		{
			get { return ( this.TransactionReportEntryType == 3 && this.TransactionTypeID == 9 ); }	// Drop-only transaction.
		}
	}

	public class TransactionTradedPlayer
	{
		public string PlayerID { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		/// <summary>
		/// Joins first and last name with a space; null parts become empty strings.
		/// </summary>
		public string TradedPlayerFullName
		{
			get { return this.FirstName + " " + this.LastName; }
		}
		public string PositionCode { get; set; }
		public string NFLTeamCode { get; set; }
		public string SportsDataForeignKey { get; set; }
	}

	public class CreateTradeOfferViewModel
	{
		public int OfferingTeamID { get; set; }
		public string OfferingTeamName { get; set; }
		public int OfferingTeamFAABBalance { get; set; }
		public int OtherTeamID { get; set; }
		public string OtherTeamName { get; set; }
		public int OtherTeamFAABBalance { get; set; }
		/// <summary>
		/// Starts empty, so the trade screen can add players at once.
		/// </summary>
		public List<RosteredPlayerViewModel> TeamsRosters { get; set; }

		public CreateTradeOfferViewModel()
		{
			TeamsRosters = new List<RosteredPlayerViewModel>();
		}
	}

	public class DropPlayersForTradeViewModel
	{
		public int ResultCode { get; set; }
		public string InvalidRosterMessage { get; set; }

		public int NumPlayersToDrop { get; set; }

		public List<RosteredPlayerViewModel> Roster { get; set; }

		public List<RosteredPlayerViewModel> DropList { get; set; }

		/// <summary>
		/// Every field gets a non-null starting value, so a view can bind to an untouched instance
		/// without null checks on the message or the lists.
		/// </summary>
		public DropPlayersForTradeViewModel()
		{
			ResultCode = 0;
			InvalidRosterMessage = string.Empty;
			NumPlayersToDrop = 0;

			Roster = new List<RosteredPlayerViewModel>();

			DropList = new List<RosteredPlayerViewModel>();
		}
	}
}
