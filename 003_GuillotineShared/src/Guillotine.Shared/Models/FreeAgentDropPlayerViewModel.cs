/*
 * Holds a requested free agent, the team roster and both roster sizes, and works out from the
 * sizes whether a drop is needed.
 */
using System.Collections.Generic;

namespace Guillotine.Shared.Models
{
	public class FreeAgentDropPlayerViewModel
	{
		public int LeagueRosterSize { get; set; }
		public int TeamRosterSize { get; set; }
		/// <summary>
		/// True while the team is below the league size: 14 of 15 gives true, while 15 of 15 gives
		/// false.
		/// </summary>
		public bool DropPlayerNotRequired
		{
			get
			{
				return TeamRosterSize < LeagueRosterSize;
			}
		}
		public FreeAgentForPickup RequestedPlayer { get; set; }
		public List<RosteredPlayerViewModel> Roster { get; set; }

		public FreeAgentDropPlayerViewModel()
		{
			Roster = new List<RosteredPlayerViewModel>();
		}
	}
}
