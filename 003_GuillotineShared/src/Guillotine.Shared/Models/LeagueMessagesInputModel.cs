/*
 * Request object for league messages: an LTUID and session plus, depending on the constructor, a
 * message ID, a recipient with subject and body, or a message ID with a body only. Unset ints stay
 * 0 and unset strings stay null.
 */
namespace Guillotine.Shared.Models
{
    public class LeagueMessagesInputModel
    {
        public string LTUID { get; set; }

        public string SessionID { get; set; }

        public int MessageID { get; set; }

        public int RecipientTeamID { get; set; }

        public string MessageSubject { get; set; }

        public string MessageBody { get; set; }

        public LeagueMessagesInputModel(string ltuid, string sessionID)
        {
            LTUID = ltuid;
            SessionID = sessionID;
        }

        public LeagueMessagesInputModel(string ltuid, string sessionID, int messageID)
        {
            LTUID = ltuid;
            SessionID = sessionID;
            MessageID = messageID;
        }

        /// <summary>
        /// Sends a new message to one team; MessageID stays 0.
        /// </summary>
        public LeagueMessagesInputModel(string ltuid, string sessionID, int recipientTeamID, string messageSubject, string messageBody)
        {
            LTUID = ltuid;
            SessionID = sessionID;
            RecipientTeamID = recipientTeamID;
            MessageSubject = messageSubject;
            MessageBody = messageBody;
        }

        /// <summary>
        /// Sets a body against an existing MessageID with no subject or recipient. Its (string,
        /// string, int, string) shape keeps it apart from the five-argument constructor.
        /// </summary>
        public LeagueMessagesInputModel(string ltuid, string sessionID, int messageID, string messageBody)
        {
            LTUID = ltuid;
            SessionID = sessionID;
            MessageID = messageID;
            MessageBody = messageBody;
        }
    }
}
