/*
 * Pairs a requested free agent with an optional roster player to drop. ShowDropPlayer and
 * ShowNoDropPlayer are exact opposites, driven by whether DropPlayer is null.
 */
namespace Guillotine.Shared.Models
{
    public class FCFSPickupConfirmViewModel
	{
		public FreeAgentForPickup RequestedPlayer { get; set; }
		public RosteredPlayerViewModel DropPlayer { get; set; }
		public bool ShowDropPlayer
		{
			get
			{
				return DropPlayer != null;
			}
		}
		public bool ShowNoDropPlayer
		{
			get
			{
				return DropPlayer == null;
			}
		}
    }
}
