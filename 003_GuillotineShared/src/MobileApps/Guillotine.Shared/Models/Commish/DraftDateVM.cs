/*
 * Carries a league's chosen draft start date, with the time kept separately as text.
 */
using System;

namespace Guillotine.Shared.Models
{
    public class DraftDateVM
    {
        public int LeagueID { get; set; }
        public System.DateTime DraftStartDate { get; set; }
        public string DraftStartTime { get; set; }
    }
}
