/*
 * Holds a roster list for a drop-player view; the constructor starts the list empty rather than
 * null.
 */
using System.Collections.Generic;

namespace Guillotine.Shared.Models
{
	public class DropPlayerVM
	{
		public List<RosteredPlayerViewModel> Roster { get; set; }

		public DropPlayerVM()
		{
			Roster = new List<RosteredPlayerViewModel>();
		}
	}
}
