/*
 * Holds one row of a free-agent bid group report. Each row carries the league, week and bid group,
 * the team that bid, and the requested player. For that player it stores the bid amount, priority,
 * outcome and any cancellation or validation details, plus an optional player to drop. Read-only
 * properties turn these stored values into display text: dollar strings, team-and-position labels,
 * abbreviated names and headshot addresses. Nothing is validated, so the source strings must be
 * set before the getters that build text from them are read.
 */
using System;

namespace Guillotine.Shared.Models
{
    public class BidGroupReportItem
    {
        public int LeagueID { get; set; }

        public string LeagueName { get; set; }

        public int CALMEDORLeagueTypeID { get; set; }

        public string CALMEDORLeagueType { get; set; }

        public int NFLWeek { get; set; }

        public int BidGroupID { get; set; }

        public DateTime BidGroupCreationDate { get; set; }

		public DateTime ArchiveDateTime { get; set; }

        public string ProcessingDay { get; set; }

        public bool BidGroupProcessed { get; set; }

        public int FantasyTeamID { get; set; }

        public string FantasyTeamName { get; set; }

        public string RequestedPlayerID { get; set; }

        public string RequestedPlayerFirstName { get; set; }

        public string RequestedPlayerLastName { get; set; }

        public string RequestedPlayerPositionLabel { get; set; }

        public string RequestedPlayerNFLTeamLabel { get; set; }

        public int BidAmount { get; set; }

        public bool PrimaryPlayer { get; set; }

        public int RequestedPlayerPriority { get; set; }

        public bool Won { get; set; }

        public bool RequestedPlayerCancelled { get; set; }

        public int RequestedPlayerCancelledReasonCode { get; set; }

        public int RequestedPlayerCancelledBidGroupID { get; set; }

        public int RequestedPlayerValidationFailureCode { get; set; }

        public string RequestedPlayerValidationFailureReason { get; set; }

        public string DropPlayerID { get; set; }

        public string DropPlayer { get; set; }

        public string DroppedPlayerFirstName { get; set; }

        public string DroppedPlayerLastName { get; set; }

        public string DroppedPlayerPositionLabel { get; set; }

        public string DroppedPlayerNFLTeamLabel { get; set; }

        public int NextHighestBid { get; set; }

        public int UsersTeamHighestBid { get; set; }

		/// <summary>
		/// True only for a positive NextHighestBid, so a zero or negative value lets a view hide
		/// the NextHighestBidInfo text.
		/// </summary>
		public bool ShowNextHighestBid
		{
			get
			{
				return NextHighestBid > 0;
			}
		}

		public bool ShowUsersTeamHighestBid
		{
			get
			{
				return UsersTeamHighestBid > 0;
			}
		}

        /// <summary>
        /// Puts a dollar sign before the bid formatted with no decimals, so 12 becomes "$12"; zero
        /// still yields "$0".
        /// </summary>
        public string NextHighestBidInfo
        {
            get
            {
                return "$" + NextHighestBid.ToString("F0");
            }
        }

        public string UsersTeamHighestBidInfo
        {
            get
            {
                return "$" + UsersTeamHighestBid.ToString("F0");
            }
        }

		/// <summary>
		/// Trims both labels and joins them with a spaced dash, so " ABC " and "WR" give "ABC -
		/// WR"; both labels must be non-null because each is trimmed.
		/// </summary>
		public string RequestedPlayerNFLTeamAndPositionLabel
		{
			get
			{
				return RequestedPlayerNFLTeamLabel.Trim() + " - " + RequestedPlayerPositionLabel.Trim();
			}
		}

		/// <summary>
		/// A null or empty first name falls back to the last name alone; otherwise the first
		/// letter, a period and a space come before the last name, so Alex and Smith give "A.
		/// Smith".
		/// </summary>
		public string RequestedFirstInitialAndLastName
		{
			get
			{
				if (string.IsNullOrEmpty(RequestedPlayerFirstName))
					return RequestedPlayerLastName;
				else
					return RequestedPlayerFirstName.Substring(0, 1) + ". " + RequestedPlayerLastName;
			}
		}
		
		public string DroppedPlayerNFLTeamAndPositionLabel
		{
			get
			{
				return DroppedPlayerNFLTeamLabel.Trim() + " - " + DroppedPlayerPositionLabel.Trim();
			}
		}

		public string DroppedFirstInitialAndLastName
		{
			get
			{
				if (string.IsNullOrEmpty(DroppedPlayerFirstName))
					return DroppedPlayerLastName;
				else
					return DroppedPlayerFirstName.Substring(0, 1) + ". " + DroppedPlayerLastName;
			}
		}

        public int RequestedPlayerByeWeek { get; set; }

        public string RequestedPlayerNextGameOpponent { get; set; }

        public string RequestedPlayerNextGameKickoff { get; set; }

        public string RequestedPlayerInjuryStatus { get; set; }

        public bool RequestedPlayerRecentNews { get; set; }

		public string RequestedPlayerHeadshotFileNameAndExtension { get; set; }

		/// <summary>
		/// Appends the trimmed stored file name, extension included, to the fixed headshot folder
		/// address; the file name must be non-null.
		/// </summary>
		public string RequestedPlayerHeadshotImageUrl
		{
			get
			{
				return "https://headshots.example/images/Players/" + RequestedPlayerHeadshotFileNameAndExtension.Trim();
			}
		}

		/// <summary>
		/// Builds the dropped player's image name from the trimmed DropPlayerID plus ".png" rather
		/// than from a stored file name, so ID 123 gives 123.png.
		/// </summary>
		public string DroppedPlayerHeadshotImageUrl
		{
			get
			{
				return "https://headshots.example/images/Players/" + DropPlayerID.Trim() + ".png";	
			}
		}
	}


}
