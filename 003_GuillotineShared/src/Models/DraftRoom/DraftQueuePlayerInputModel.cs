/*
 * League, team and a string player ID for a draft queue entry, all set through setters.
 */
namespace Guillotine.Shared.Models
{
    public class DraftQueuePlayerInputModel
    {
        public int LeagueID { get; set; }
        public int TeamID { get; set; }
        public string PlayerID { get; set; }

        public DraftQueuePlayerInputModel()
        {
        }
    }
}
