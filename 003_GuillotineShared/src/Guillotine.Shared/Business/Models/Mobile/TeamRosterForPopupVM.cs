/*
 * Describes one slot of a team roster as shown in a popup: whether it is a starting slot, whether
 * a player fills it, and that player's display data. Several properties are computed for the view.
 * These are a short slot label, a name with the first initial, a headshot URL, a team-and-position
 * line and a colour looked up from the app's resources by slot label.
 */
using System;

using Xamarin.Forms;

namespace Guillotine.Shared.Models
{
    public class TeamRosterForPopupVM_RosterSlot
    {
        public bool StartingSlot { get; set; }
        public bool SlotFilled { get; set; }
        public bool SlotEmpty { get { return !this.SlotFilled; } }
        public string SlotLabel { get; set; }
        public string SlotLabelForApp 
        { 
            get 
            { 
                // Matches "flex" in any letter case and shortens it to "FLX"; every other label is
                // returned exactly as stored.
                if (this.SlotLabel.ToLower() == "flex")
                    return "FLX"; 

                return this.SlotLabel; 
            } 
        }
        public string PlayerID { get; set; }
        public string HeadshotFileNameAndExtension { get; set; }
        public string HeadshotImageUrl { get { return SiteSettings.PlayerHeadshotsFolder + this.HeadshotFileNameAndExtension.Trim(); } }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string FirstInitialAndLastName 
        {
            get
            {
                // Empty slots show no name. With no first name, the last name shows alone;
                // otherwise the first letter, a period and a space go before it, so first name
                // "Jo" and last name "X" give "J. X".
                if (this.SlotFilled)
                {
                    if (String.IsNullOrEmpty(this.FirstName))
                        return this.LastName;
                    else
                        return this.FirstName.Substring(0, 1) + ". " + this.LastName;
                }
                else
                    return String.Empty;
            }
        }
        public string PositionCode { get; set; }
        public Color SlotPositionColor 
        {
            get
            {
                // The match is case-sensitive and uses SlotLabel, not PositionCode, so a flex slot
                // gets its colour only when stored as "FLEX". Unmatched labels get black. Each
                // case casts an application resource, so each named key must exist in
                // Application.Current.Resources and hold a Color.
                switch (this.SlotLabel)
                {
                    case "QB":
                        return (Color)Xamarin.Forms.Application.Current.Resources["PositionQB"];
                    case "RB":
                        return (Color)Xamarin.Forms.Application.Current.Resources["PositionRB"];
                    case "WR":
                        return (Color)Xamarin.Forms.Application.Current.Resources["PositionWR"];
                    case "TE":
                        return (Color)Xamarin.Forms.Application.Current.Resources["PositionTE"];
                    case "PK":
                        return (Color)Xamarin.Forms.Application.Current.Resources["PositionPK"];
                    case "DF":
                        return (Color)Xamarin.Forms.Application.Current.Resources["PositionDF"];
                    case "FLEX":
                        return (Color)Xamarin.Forms.Application.Current.Resources["PositionFLEX"];
                    default:
                        return Color.Black;
                }
            }
        }
        public string NFLTeamCode { get; set; }
        /// <summary>
        /// Both parts are trimmed, so team code "ABC " and position "RB" give "ABC - RB".
        /// </summary>
        public string NFLTeamAndPositionLabel { get { return this.NFLTeamCode.Trim() + " - " + this.PositionCode.Trim(); } }
        public int ByeWeek { get; set; }
        public decimal ADP { get; set; }
        public string DraftedAtPick { get; set; }
        public decimal ProjectedFantasyPoints { get; set; }
        public string ProjectedFantasyPointsLabel { get; set; }
        public string ProjHeading { get; set; }
        public bool PlayerNews { get; set; }
        public string InjuryStatus { get; set; }
        public decimal AvgFP { get; set; }
        public RosteredPlayerViewModel Player { get; set; }
        public bool ShowProjectionsInfo { get; set; }
        /// <summary>
        /// Draft pick info is on unless a caller turns it off, while projections info starts off.
        /// </summary>
        public bool ShowDraftPickInfo { get; set; } = true;
    }
}
