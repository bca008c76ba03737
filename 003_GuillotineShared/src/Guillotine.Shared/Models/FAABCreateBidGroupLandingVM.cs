/*
 * Carries a team's FAAB balance, whether a drop is needed, a tutorial-visibility flag, and the
 * free agent and roster lists; the constructor starts both lists empty rather than null.
 */
using System.Collections.Generic;

namespace Guillotine.Shared.Models
{
	public class FAABCreateBidGroupLandingVM
	{
		public int TeamFAABBalance { get; set; }
		public bool DropPlayerRequired { get; set; }
		public bool HideFAABTutorialVideo { get; set; }
		public List<FreeAgentForPickup> FreeAgents { get; set; }
		public List<RosteredPlayerViewModel> Roster { get; set; }

		public FAABCreateBidGroupLandingVM()
		{
			FreeAgents = new List<FreeAgentForPickup>();
			Roster = new List<RosteredPlayerViewModel>();
		}
    }
}
