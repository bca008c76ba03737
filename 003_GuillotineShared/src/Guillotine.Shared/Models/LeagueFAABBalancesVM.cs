/*
 * Holds one FAAB balance entry per team, in a list that starts empty.
 */
using System.Collections.Generic;

namespace Guillotine.Shared.Models
{
    public class LeagueFAABBalancesVM
	{
		public List<TeamFAABBalanceVM> Teams { get; set; }

		public LeagueFAABBalancesVM()
        {
			Teams = new List<TeamFAABBalanceVM>();	
        }
	}
}
