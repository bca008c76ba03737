/*
 * Describes one slot on the draft board. It records where the slot falls in the draft, which team
 * owns it and whether the pick has been made. It also carries the chosen player and per-position
 * roster counts.
 */
using System;

namespace Guillotine.Shared.Models
{
    public class DraftRoomMobileVM_DraftPick
    {
        public int OverallPick { get; set; }
        public int DraftRound { get; set; }
        public int RoundPick { get; set; }
        public int TeamID { get; set; }
        public string TeamName { get; set; }
        public bool UsersTeam { get; set; }
        public string TeamLogo { get; set; }
        public bool PickMade { get; set; }
        public bool OnTheClock { get; set; }
        
        public string PlayerID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PositionCode { get; set; }
        public string NFLTeamCode { get; set; }
        /// <summary>
        /// Both codes are trimmed before joining, so "KC " and "QB " give "KC - QB"; NFLTeamCode
        /// and PositionCode must be non-null when this is read.
        /// </summary>
        public string NFLTeamAndPositionLabel {
            get {
                return this.NFLTeamCode.Trim() + " - " + this.PositionCode.Trim();
            }
        }
        public bool AutoDraft { get; set; }

        public int AtPositionCounter { get; set; }
        public int QBRosterCount { get; set; }
        public int RBRosterCount { get; set; }
        public int WRRosterCount { get; set; }
        public int TERosterCount { get; set; }
        public int PickDisplayPosition { get; set; }
    }
}
