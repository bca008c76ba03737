/*
 * Carries user, league, message text and type for a message interaction. SiteMessageID is not set
 * by the constructor and stays 0 unless assigned.
 */
namespace Guillotine.Shared.Models
{
    public class MessageInteractInputModel
    {
        public int SiteUserID { get; set; }
        public int LeagueID { get; set; }
        public int SiteMessageID { get; set; }
        public string MessageText { get; set; }

        public int MessageType { get; set; }

        /// <summary>
        /// The parameters share the property names, so "this." is what makes each line assign a
        /// property.
        /// </summary>
        public MessageInteractInputModel(int SiteUserID, int LeagueID, string MessageText, int MessageType)
        {
            this.SiteUserID = SiteUserID;
            this.LeagueID = LeagueID;
            this.MessageText = MessageText;
            this.MessageType = MessageType;
        }
    }
}
