/*
 * Describes one team's place in the draft order: its pick number, team identity, logo source and
 * whether it belongs to the user.
 */
namespace Guillotine.Shared.Models
{
    public class DraftRoomMobileVM_DraftPosition
    {
        public int PickNumber { get; set; }
        public int TeamID { get; set; }
        public string TeamName { get; set; }
        public string TeamLogoSrc { get; set; }
        public bool CustomTeamLogoSet { get; set; }
        public bool UsersTeam { get; set; }
    }
}
