/*
 * Session, league and draft order text, all filled through property setters.
 */
namespace Guillotine.Shared.Models
{
    public class DraftOrderInputModel
    {
        public string SessionID { get; set; }

        public int LeagueID { get; set; }

        public string DraftOrderInfo { get; set; }
    }
}
