/*
 * Holds one league or direct chat message with its author's team details. It also works out which
 * side of the thread the message sits on and whether a logo or a fallback is shown.
 */
using System;

namespace Guillotine.Shared.Models
{
    public class GuillotineChatMessage
    {
        public int MessageID { get; set; }
        public int MessageReplyID { get; set; }
        public int AuthorTeamID { get; set; }
        public string AuthorTeamName { get; set; }
        public string AuthorTeamLogoFile { get; set; }
        /// <summary>
        /// A null logo file becomes an empty string before trimming, so the URL is then just the
        /// folder path.
        /// </summary>
        public string AuthorTeamLogoUrl { get { return SiteSettings.TeamLogosFolder + (this.AuthorTeamLogoFile ?? String.Empty).Trim(); } }
        public int RecipientTeamID { get; set; }
        public DateTime MessageDate { get; set; }
        public string Topic { get; set; }
        public string MessageBody { get; set; }
        public int MinsSincePosted { get; set; }
        public string SincePosted { get; set; }
        public bool MessageFromUsersTeam { get; set; }
        /// <summary>
        /// A row flagged as the new-message separator counts as neither the user's message nor
        /// another team's.
        /// </summary>
        public bool MessageFromOtherTeam { get { return ((!this.MessageFromUsersTeam) && (!this.NewMessageSeparator)); } }
        public bool NewMessageSeparator { get; set; }
        public bool ShowAuthorTeamLogo { get { return (!String.IsNullOrEmpty(this.AuthorTeamLogoFile)); } }
        public bool NoAuthorTeamLogo { get { return (String.IsNullOrEmpty(this.AuthorTeamLogoFile)); } }
        public string AuthorFullName { get; set; }
        public string AuthorUserInitials { get; set; }
    }
}
