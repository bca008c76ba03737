/*
 * Request object for chat calls: a session ID plus whichever message, team and last-viewed IDs a
 * given call needs. Each constructor fills one subset and leaves the rest at their defaults, so
 * unset ints are 0 and unset strings are null. A nested class carries a session, league and team
 * with a favourite flag. It is built from a league ID alone or copied from a MyTeamsFlyoutTeam.
 */
namespace Guillotine.Shared.Models
{
    public class ChatInputModel
    {
        public string SessionID { get; set; }

        public string LTUID { get; set; }

        public int ChatMessageID { get; set; }

        public int LastViewedLeagueMessageID { get; set; }

        public int LastViewedLeagueMessageReplyID { get; set; }

        public int LastViewedLeagueDirectMessageID { get; set; }

        public int LastViewedLeagueDirectMessageReplyID { get; set; }

        public int RecipientTeamID { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// OtherTeamID, Team1ID, Team2ID, FirstUnviewedMessageID and LastMessageIDViewed are set by
        /// no constructor, so callers assign them through the setters.
        /// </summary>
        public int OtherTeamID { get; set; }

        public int Team1ID { get; set; }

        public int Team2ID { get; set; }

        public int FirstUnviewedMessageID { get; set; }

        public int LastMessageIDViewed { get; set; }

        /// <summary>
        /// Only SessionID is set; LTUID and Message stay null and every ID stays 0.
        /// </summary>
        public ChatInputModel(string sessionID)
        {
            SessionID = sessionID;
        }
        
        public ChatInputModel(string sessionID, string ltuid)
        {
            SessionID = sessionID;
            LTUID = ltuid;
        }

        /// <summary>
        /// Fills the recipient and text of an outgoing message; the last-viewed and team fields
        /// stay 0.
        /// </summary>
        public ChatInputModel(string sessionID, string ltuid, int recipientTeamID, string message)
        {
            SessionID = sessionID;
            LTUID = ltuid;
            RecipientTeamID = recipientTeamID;
            Message = message;
        }

        public ChatInputModel(string sessionID, string ltuid, int chatMessageID)
        {
            SessionID = sessionID;
            LTUID = ltuid;
            ChatMessageID = chatMessageID;
        }

        /// <summary>
        /// The four last-viewed IDs come in the order message, message reply, direct message,
        /// direct message reply. All four are ints, so a swapped argument still compiles.
        /// </summary>
        public ChatInputModel(string sessionID, string ltuid, int lastViewedLeagueMessageID, int lastViewedLeagueMessageReplyID, int lastViewedLeagueDirectMessageID, int lastViewedLeagueDirectMessageReplyID)
        {
            SessionID = sessionID;
            LTUID = ltuid;
            LastViewedLeagueMessageID = lastViewedLeagueMessageID;
            LastViewedLeagueMessageReplyID = lastViewedLeagueMessageReplyID;
            LastViewedLeagueDirectMessageID = lastViewedLeagueDirectMessageID;
            LastViewedLeagueDirectMessageReplyID = lastViewedLeagueDirectMessageReplyID;
        }

        public class MyTeamsFlyoutInputModel
        {
            public string SessionID { get; set; }

            public int LeagueID { get; set; }

            public int TeamID { get; set; }

            public bool Favorite { get; set; }

            public MyTeamsFlyoutInputModel(string sessionID, int leagueID)
            {
                SessionID = sessionID;
                LeagueID = leagueID;
            }

            /// <summary>
            /// Copies LeagueID, TeamID and Favorite from the team. A null team throws after
            /// SessionID is already set.
            /// </summary>
            public MyTeamsFlyoutInputModel(string sessionID, MyTeamsFlyoutTeam team)
            {
                SessionID = sessionID;
                LeagueID = team.LeagueID;
                TeamID = team.TeamID;
                Favorite = team.Favorite;
            }
        }
    }
}
