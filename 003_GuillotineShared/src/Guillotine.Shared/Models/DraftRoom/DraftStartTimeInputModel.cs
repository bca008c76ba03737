/*
 * Holds a session, a league, a start date as DateTime and a start time as separate text, all
 * filled through setters.
 */
using System;

namespace Guillotine.Shared.Models
{
    public class DraftStartTimeInputModel
    {
        public string SessionID { get; set; }

        public int LeagueID { get; set; }

        public DateTime DraftStartDate { get; set; }

        public string DraftStartTime { get; set; }
    }
}
