/*
 * Holds one team's summary for a popup: identity, logo file, FAAB dollars, projected points and
 * rank parts, weekly average, chopped state, and the starter and bench lists. It has no
 * constructor, so both lists stay null until they are assigned.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Guillotine.Shared.Models
{
	public class TeamRosterForFLPopupVM
	{
		public int TeamID { get; set; }
		public string TeamName { get; set; }
		public string TeamLogoFile { get; set; }
		public int FAABDollarsRemaining { get; set; }
		public decimal ProjectedFantasyPoints { get; set; }
		public int ProjectedWeekRank { get; set; }
		public string ProjectedWeekRankSuffix { get; set; }
		public string ProjectedWeekRankLabel { get; set; }
		public decimal AverageFantasyPointsPerWeek { get; set; }
		public bool Chopped { get; set; }
		public int ChoppedWeek { get; set; }

		public List<StartingLineupSlotViewModel> Starters { get; set; }
		public List<RosteredPlayerViewModel> BenchPlayers { get; set; }
	}
}
