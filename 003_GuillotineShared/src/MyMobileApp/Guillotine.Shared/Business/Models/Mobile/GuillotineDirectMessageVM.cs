/*
 * Holds the messages of one direct message thread and its highest and last-viewed message IDs; the
 * list starts empty.
 */
using System.Collections.Generic;

namespace Guillotine.Shared.Models
{
    public class GuillotineDirectMessageVM
    {
        public int LastDMThreadMessageIDViewed { get; set; }
        public int MaxDMThreadMessageID { get; set; }
        public List<GuillotineChatMessage> ChatMessages { get; set; }

        public GuillotineDirectMessageVM()
        {
            this.ChatMessages = new List<GuillotineChatMessage>();
        }
    }
}
