/*
 * Groups a league's chat messages, its direct message threads, and the highest and last-viewed
 * league message IDs. Both lists start empty rather than null.
 */
using System.Collections.Generic;

namespace Guillotine.Shared.Models
{
    public class GuillotineChatVM
    {
        public int LastLeagueMessageIDViewed { get; set; }
        public int MaxLeagueMessageID { get; set; }
        public List<GuillotineChatMessage> LeagueChatMessages { get; set; }
        public List<GuillotineDirectMessage> DirectMessages { get; set; }

        public GuillotineChatVM()
        {
            this.LeagueChatMessages = new List<GuillotineChatMessage>();
            this.DirectMessages = new List<GuillotineDirectMessage>();
        }
    }
}
