/*
 * Holds the team's FAAB balance, both pickup window flags, a validation message and the free agent
 * list, which the constructor starts empty.
 */
using System.Collections.Generic;

namespace Guillotine.Shared.Models
{
    public class FreeAgentPickupViewModel
	{
		public int FAABBalance { get; set; }
		public bool FAABOpen { get; set; }
		public bool FCFSOpen { get; set; }
		public string FAPickupValidationMessage { get; set; }
		public List<FreeAgentForPickup> FreeAgents { get; set; }

		public FreeAgentPickupViewModel()
		{
			FreeAgents = new List<FreeAgentForPickup>();
		}
    }
}
