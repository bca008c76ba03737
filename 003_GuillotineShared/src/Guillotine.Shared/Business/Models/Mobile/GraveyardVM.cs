/*
 * Wraps a list of GraveyardWeeklyChop entries that starts empty rather than null, so callers can
 * add to it without a null check.
 */
using System.Collections.Generic;

namespace Guillotine.Shared.Models
{
    public class GraveyardVM
    {
        public List<GraveyardWeeklyChop> WeeklyChops { get; set; }
        public GraveyardVM()
        {
            this.WeeklyChops = new List<GraveyardWeeklyChop>();
        }
    }
}
