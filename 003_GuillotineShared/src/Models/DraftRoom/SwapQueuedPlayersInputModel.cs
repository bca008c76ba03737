/*
 * Names, by string ID, the queued player that moves and the one it replaces, within a league and
 * team.
 */
namespace Guillotine.Shared.Models
{
    public class SwapQueuedPlayersInputModel
    {
        public int LeagueID { get; set; }

        public int TeamID { get; set; }

        public string MovingPlayerID { get; set; }

        public string ReplacedPlayerID { get; set; }

        public SwapQueuedPlayersInputModel()
        {
        }
    }
}
