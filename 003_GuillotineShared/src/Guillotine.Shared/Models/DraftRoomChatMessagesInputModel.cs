/*
 * Carries league, user, team, team name, message text and a window size for a draft room chat
 * request.
 */
namespace Guillotine.Shared.Models
{
    public class DraftRoomChatMessagesInputModel
    {
        public int LeagueID { get; set; }

        public int SiteUserID { get; set; }

        public int TeamID { get; set; }

        public string TeamName { get; set; }

        public string Message { get; set; }

        public int WindowSize { get; set; }

        public DraftRoomChatMessagesInputModel()
        {
        }

        /// <summary>
        /// Sets only LeagueID; the other ints stay 0 and the strings null.
        /// </summary>
        public DraftRoomChatMessagesInputModel(int leagueID)
        {
            LeagueID = leagueID;
        }
    }
}
