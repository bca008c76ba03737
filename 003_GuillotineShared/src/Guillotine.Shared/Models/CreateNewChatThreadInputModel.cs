/*
 * Carries everything a new thread needs in one object: session ID, LTUID, topic title, message
 * text and a parent chat message ID. The single constructor sets all five.
 */
namespace Guillotine.Shared.Models
{
    public class CreateNewChatThreadInputModel
    {
        public string SessionID { get; set; }

        public string LTUID { get; set; }

        public string TopicTitle { get; set; }

        public string Message { get; set; }

        public int ParentChatMessageID { get; set; }

        public CreateNewChatThreadInputModel(string sessionID, string ltuid, string topicTitle, string message, int parentChatMessageID)
        {
            SessionID = sessionID;
            LTUID = ltuid;
            TopicTitle = topicTitle;
            Message = message;
            ParentChatMessageID = parentChatMessageID;
        }
    }
}
