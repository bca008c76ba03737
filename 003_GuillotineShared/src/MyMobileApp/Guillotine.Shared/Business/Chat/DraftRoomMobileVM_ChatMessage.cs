/*
 * Holds one draft room chat message and formats its sender label and time for display.
 */
using System;

namespace Guillotine.Shared.Models
{
    public class DraftRoomMobileVM_ChatMessage
    {
        public DateTime DateSubmitted { get; set; }
        public string TeamName { get; set; }
        public string MessageText { get; set; }
        public int MessageTypeID { get; set; }
        public string TeamNameLabel { get
            {
                // Message types 1 and 2 show "Admin: " in place of a team name; any other type is
                // prefixed with the team name.
                switch (this.MessageTypeID)
                {
                    case 1: 
                    case 2:
                        return "Admin: ";
                    default:
                        return this.TeamName + ": ";
                }
            } }
        /// <summary>
        /// Uses a 12-hour clock with an AM/PM marker, so 14:05 gives "02:05 PM".
        /// </summary>
        public string MessageTime { get { return this.DateSubmitted.ToString("hh:mm tt"); } }
    }
}
