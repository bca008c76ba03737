/*
 * Holds league summary figures for an overview panel: week numbers, the team's and the league's
 * FAAB dollars, projected points, rank data and the chopping block team. A few getters turn
 * numbers into labels.
 */
namespace Guillotine.Shared.Models
{
	public class GuillotineLeagueOverviewPanelViewModel
	{
		public int CurrentNFLWeek { get; set; }

		/// <summary>
		/// Puts an uppercase prefix before the number, so week 7 gives "WEEK 7".
		/// </summary>
		public string CurrentNFLWeekLabel
		{
			get
			{
				return "WEEK " + CurrentNFLWeek.ToString();
			}
		}

		public int CurrentLeagueWeek { get; set; }

		public string CurrentLeagueWeekLabel
		{
			get
			{
				return "WEEK " + CurrentLeagueWeek.ToString();
			}
		}

		public int FAABDollarsRemaining { get; set; }

		public string FAABDollarRemainingStr
		{
			get
			{
				// C0 formats the value as currency with no decimals in the current culture, so 85
				// gives "$85" under a US culture.
				return FAABDollarsRemaining.ToString("C0");
			}
		}

        public int LeagueAvgFAABDollarsRemaining { get; set; }
		public int LeagueTopFAABDollarsRemaining { get; set; }

        public decimal ProjectedFantasyPoints { get; set; }

		public decimal HistoricCutline { get; set; }

		public int ProjectedWeekRank { get; set; }

		public string ProjectedWeekRankSuffix { get; set; }

		public string ProjectedWeekRankLabel { get; set; }

		public string ChoppingBlockTeamName { get; set; }

		public decimal ChoppingBlockTeamProjectedFantasyPoints { get; set; }
	}
}
