/*
 * Describes the latest message in a league for one team, with its author's details and the last
 * league message ID that team has viewed.
 */
using System;

namespace Guillotine.Shared.Models
{
    public class GuillotineMostRecentMessage
    {
        public int LeagueID { get; set; }
        public int TeamID { get; set; }
        public string LTUID { get; set; }
        public string LeagueName { get; set; }
        public int MostRecentMessageID { get; set; }
        public int AuthorTeamID { get; set; }
        public int RecipientTeamID { get; set; }
        public DateTime MessageDate { get; set; }
        public string Topic { get; set; }
        public string MessageBody { get; set; }
        public int MinsSincePosted { get; set; }
        public string SincePosted { get; set; }
        public string AuthorTeamName { get; set; }
        public string AuthorFirstName { get; set; }
        public string AuthorLastName { get; set; }
        public string AuthorEmailAddress { get; set; }
        public string AuthorTeamLogoFile { get; set; }
        public int LastLeagueMessageIDViewed { get; set; }

        /// <summary>
        /// Any difference counts as new, not only a higher ID: a most recent ID of 40 against a
        /// last-viewed 38 gives true, and equal IDs give false.
        /// </summary>
        public bool NewMessage { get { return (this.LastLeagueMessageIDViewed != this.MostRecentMessageID); } }
    }
}
