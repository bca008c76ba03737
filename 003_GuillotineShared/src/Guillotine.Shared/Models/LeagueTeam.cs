/*
 * Describes one league team with its remaining FAAB, projected points, chopped status and roster.
 * Both constructors create an empty roster, and the second one also sets the ID and name.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Guillotine.Shared.Models
{
    public class LeagueTeam
	{
        public int TeamID { get; set; }
        public string TeamName { get; set; }
		public string TeamLogo { get; set; }
		public int RemainingFAAB { get; set; }
		public decimal ProjectedFantasyPoints { get; set; }
		public bool Chopped { get; set; }
		public int ChoppedWeek { get; set; }
		public List<RosteredPlayerViewModel> Roster { get; set; }


		public LeagueTeam()
		{
			Roster = new List <RosteredPlayerViewModel>();
		}

		public LeagueTeam(int teamID, string teamName)
		{
			TeamID = teamID;
			TeamName = teamName;
			Roster = new List<RosteredPlayerViewModel>();
		}
    }
}
