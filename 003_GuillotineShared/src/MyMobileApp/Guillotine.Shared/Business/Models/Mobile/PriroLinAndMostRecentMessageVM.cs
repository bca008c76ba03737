/*
 * Wraps the most recent message per league in a list that starts empty, so callers can add without
 * a null check.
 */
using System.Collections.Generic;

namespace Guillotine.Shared.Models
{
    public class PriroLinAndMostRecentMessageVM
    {
        public List<GuillotineMostRecentMessage> RecentMessages { get; set; }

        public PriroLinAndMostRecentMessageVM()
        {
            this.RecentMessages = new List<GuillotineMostRecentMessage>();
        }
    }
}
