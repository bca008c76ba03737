/*
 * Collects what a lineup screen shows for one team: league and team identity, trade and bid group
 * counts, bidding state, draft and invite settings, the last chopped team, and the starter, bench
 * and reserve lists. Its getters derive URLs, labels and visibility flags. They also turn
 * per-position roster counts into proportional star widths for a grid. Several getters read
 * OverallPanelVM, so it must be assigned before they are used.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Guillotine.Shared.Models
{
	public class SetLineupVM
	{
		public bool UserIsPrivateLeagueCommish { get; set; }
		public string LogosFolderUrl { get; set; }

		/// <summary>
		/// Joins folder and file with no separator added, so LogosFolderUrl needs its own trailing
		/// separator.
		/// </summary>
		public string TeamLogoUrl
		{
			get
			{
				return LogosFolderUrl + TeamLogoFile;
			}
		}

		public int TotalTradeOffers
		{
			get
			{
				return TradesOffersCreated + TradesOffersReceived;
			}
		}

		public int LeagueID { get; set; }
		public string LeagueName { get; set; }
		public string LeagueFormat { get; set; }
		public int TeamID { get; set; }
		public string TeamName { get; set; }
		public string TeamLogoFile { get; set; }
		public int BidGroupsCreated { get; set; }
		public int TradesOffersCreated { get; set; }
		public int TradesOffersReceived { get; set; }
		public bool TradingAllowed { get; set; }
		public SystemBiddingState FreeAgentBiddingState { get; set; }
		public bool ShowFCFSOpeningSoonMessage { get; set; }
		public bool EnableFARequests { get; set; }
		public string FAStatusMessage { get; set; }

		public bool PublicLeague { get; set; }
		public int TeamManagementMode { get; set; }
		public int NumTeamsInLeague { get; set; }
		public int NumOwnedTeamsInLeague { get; set; }
		public int NumUnownedTeamsInLeague { get; set; }
		public int DraftStartMode { get; set; }
		public bool CommishHasManuallyStartedDraft { get; set; }
		public int DraftCurrentState { get; set; }
		public bool ShowLeagueInviteLink { get; set; }
		public string LeagueInviteLink { get; set; }

		public GuillotineLeagueOverviewPanelViewModel OverallPanelVM { get; set; }
		public bool ShowFAABBanner { get; set; }

		public string LastChoppedTeamName { get; set; }
		public string LastChoppedTeamLogoFile { get; set; }

		public string LastChoppedTeamLogoUrl
		{
			get
			{
				return LogosFolderUrl + LastChoppedTeamLogoFile;
			}
		}

		/// <summary>
		/// Uses the first two characters of the last chopped team's name, or one if the name has a
		/// single character, and "X" when the name is null or empty; "Axemen" gives "Ax".
		/// </summary>
		public string LogoReplacementText
		{
			get
			{
				if (string.IsNullOrEmpty(LastChoppedTeamName))
					return "X";

				if (LastChoppedTeamName.Length > 1)
					return LastChoppedTeamName.Substring(0, 2);
				else
					return LastChoppedTeamName.Substring(0, 1);
			}
		}
		public bool LastChoppedTeamCustomTeamLogoSet { get; set; }

		public bool ShowLastChoppedTeamLogoReplacement
		{
			get
			{
				return !LastChoppedTeamCustomTeamLogoSet;
			}
		}

		public bool ShowProjectedPoints
		{
			get
			{
				return !ShowLeagueInviteLink;
			}
		}

		/// <summary>
		/// Shown only when the invite link is hidden and the rank is positive. A zero rank hides
		/// it, while ShowLeagueRankOrInviteIcon stays true whenever the invite link is shown.
		/// </summary>
		public bool ShowLeagueRank
		{
			get
			{
				return (!ShowLeagueInviteLink && OverallPanelVM.ProjectedWeekRank > 0);
			}
		}

		public bool ShowLeagueRankOrInviteIcon
		{
			get
			{
				return (ShowLeagueInviteLink || OverallPanelVM.ProjectedWeekRank > 0);
			}
		}

		/// <summary>
		/// Zero yields an empty string rather than "0".
		/// </summary>
		public string BidGroupsCreatedLabel
		{
			get
			{
				if (BidGroupsCreated != 0)
				{
					return BidGroupsCreated.ToString();
				}
				else
				{
					return string.Empty;
				}
			}
		}

		public List<StartingLineupSlotViewModel> Starters { get; set; }
		public List<RosteredPlayerViewModel> BenchPlayers { get; set; }
		public List<RosteredPlayerViewModel> InjuredReserves { get; set; }
		/// <summary>
		/// Counts only the QB, RB, WR and TE totals; other positions do not enter this sum, which
		/// the width getters use as their denominator.
		/// </summary>
		public int PlayersRostered
		{
			get
			{
				return RosteredQBsCount + RosteredRBsCount + RosteredWRsCount + RosteredTEsCount;
			}
		}
		public int RosteredQBsCount { get; set; }
		public int RosteredRBsCount { get; set; }
		public int RosteredWRsCount { get; set; }
		public int RosteredTEsCount { get; set; }

		/// <summary>
		/// A zero count returns 0, which converts to an absolute zero width; otherwise this
		/// position's share of the four-position total becomes a star width. With 2 QBs, 5 RBs, 6
		/// WRs and 3 TEs the total is 16, so QBs get 0.125*.
		/// </summary>
		public GridLength QBRosterPercWidth
		{
			get
			{
				if (RosteredQBsCount == 0)
					return 0;
				else
				{
					double perc = (double)RosteredQBsCount / (double)PlayersRostered;
					return new GridLength(perc, GridUnitType.Star);
				}

			}
		}

		/// <summary>
		/// Follows the same pattern as the QB width, so 5 RBs out of 16 give 0.3125*.
		/// </summary>
		public GridLength RBRosterPercWidth
		{
			get
			{
				if (RosteredRBsCount == 0)
					return 0;
				else
				{
					double perc = (double)RosteredRBsCount / (double)PlayersRostered;
					return new GridLength(perc, GridUnitType.Star);
				}
			}
		}

		public GridLength WRRosterPercWidth
		{
			get
			{
				if (RosteredWRsCount == 0)
					return 0;
				else
				{
					double perc = (double)RosteredWRsCount / (double)PlayersRostered;
					return new GridLength(perc, GridUnitType.Star);
				}
			}
		}

		public GridLength TERosterPercWidth
		{
			get
			{
				if (RosteredTEsCount == 0)
					return 0;
				else
				{
					double perc = (double)RosteredTEsCount / (double)PlayersRostered;
					return new GridLength(perc, GridUnitType.Star);
				}
			}
		}

	}
}
