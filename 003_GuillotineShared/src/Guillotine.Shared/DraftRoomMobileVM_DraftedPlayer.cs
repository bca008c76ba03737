/*
 * Holds one drafted player's data for a draft-room view and turns it into strings, colors, image
 * file names and row heights ready for binding. Most members are plain auto-properties that raise
 * no change events, so they must be filled before the object is bound. Only ShowPlayerStatsSection
 * notifies, and toggling it re-announces the summary/stats visibility pair, the arrow image and
 * both row heights. All of those read its one backing field, so the two sections never show
 * together. Position colors are read from the running application's resource dictionary each time
 * they are requested.
 */
using System;
using Xamarin.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Guillotine.Shared.Models
{
    public class DraftRoomMobileVM_DraftedPlayer : INotifyPropertyChanged
    {
        /// <summary>
        /// DarkMode raises no change event, so the arrow image chosen from it is only re-read when
        /// ShowPlayerStatsSection next flips.
        /// </summary>
        public bool DarkMode { get; set; }
        public int NFLWeek { get; set; }
        public string PlayerID { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string Position { get; set; }
        public string NFLTeam { get; set; }
        /// <summary>
        /// Both parts are trimmed, so NFLTeam and Position must be non-null before this is read;
        /// "KC " and "QB" give "KC - QB".
        /// </summary>
        public string NFLTeamAndPositionLabel => $"{this.NFLTeam.Trim()} - {this.Position.Trim()}";
        public int Rank { get; set; }
        public decimal ADP { get; set; }
        public decimal OwnedPercentage { get; set; }
        public decimal ProjectedFP { get; set; }
        public decimal TotalFP { get; set; }
        public decimal AvgFP { get; set; }
        public int ByeWeek { get; set; }
        public int DraftedRound { get; set; }
        public int DraftedRoundPick { get; set; }
        public string FirstInitialAndLastName
        {
            get
            {
                // A null or empty first name falls back to the bare last name, which also keeps
                // Substring(0, 1) from running on an empty string; otherwise "Pat" and "Lane" give
                // "P. Lane".
                if (string.IsNullOrEmpty(this.FirstName))
                {
                    return this.LastName;
                }
                else
                {
                    return $"{this.FirstName.Substring(0, 1)}. {this.LastName}";
                }
            }
        }
        public string InjuryStatus { get; set; }
        public string HeadshotFileNameAndExtension { get; set; }
        public bool RecentNews { get; set; }
        public string HeadshotImageUrl => $"https://fantasy-media.example/images/Players/{this.HeadshotFileNameAndExtension.Trim()}";
        /// <summary>
        /// Joins round and pick with a period, so round 3, pick 7 gives "3.7" and pick 10 gives
        /// "3.10"; the label is not a decimal number.
        /// </summary>
        public string PickLabel => $"{DraftedRound.ToString()}.{DraftedRoundPick.ToString()}";
        public Color PositionColor
        {
            get
            {
                // Each listed code reads a Color from the application resources at call time, so
                // those keys must exist as Color values; any other code, null included, gives
                // black.
                switch (this.Position)
                {
                    case "QB":
                        return (Color)Application.Current.Resources["PositionQB"];
                    case "RB":
                        return (Color)Application.Current.Resources["PositionRB"];
                    case "WR":
                        return (Color)Application.Current.Resources["PositionWR"];
                    case "TE":
                        return (Color)Application.Current.Resources["PositionTE"];
                    case "PK":
                        return (Color)Application.Current.Resources["PositionPK"];
                    case "DF":
                        return (Color)Application.Current.Resources["PositionDF"];
                    default:
                        return Color.Black;
                }
            }
        }

        public string TeamLogoSourceFilename => $"logo_{this.NFLTeam.Trim()}.png";

        public string PositionNumber
        {
            get 
            { 
                return string.Empty; 
            }
        }

        public decimal TotalFPPreviousSeason { get; set; }
        public decimal AvgFPPreviousSeason { get; set; }

        public string PlayersGridTotalFPValue 
        { 
            get
            {
                // Week 1 and anything below it use last season's total, later weeks use this
                // season's; NFLWeek 1 with TotalFPPreviousSeason 245.67 gives "245.7" under "F1".
                if (this.NFLWeek <= 1)
                {
                    return this.TotalFPPreviousSeason.ToString("F1");
                }
                else
                {
                    return this.TotalFP.ToString("F1");
                }
            }
        }

        public string PlayersGridAvgFPValue
        {
            get
            {
                // Same week rule as the total column, applied to the averages.
                if (this.NFLWeek <= 1)
                {
                    return this.AvgFPPreviousSeason.ToString("F1");
                }
                else
                {
                    return this.AvgFP.ToString("F1");
                }
            }
        }

        public string StatsSectionExpandCollapseImageSource
        {
            get
            {
                // Four images from two flags: the theme picks the Dark or Light file, and the
                // stats flag picks the down arrow while stats are hidden and the up arrow while
                // shown.
                if (this.DarkMode)
                {
                    if (!ShowPlayerStatsSection)
                    {
                        return "fl_icon_ArrowDown_Dark.png";
                    }
                    else
                    {
                        return "fl_icon_ArrowUp_Dark.png";
                    }
                }
                else
                {
                    if (!ShowPlayerStatsSection)
                    {
                        return "fl_icon_ArrowDown_Light.png";
                    }
                    else
                    {
                        return "fl_icon_ArrowUp_Light.png";
                    }
                }
            }
        }
        
        public bool ShowPlayerSummarySection
        {
            get
            {
                // Reads the backing field directly, so this is always the opposite of
                // ShowPlayerStatsSection.
                return this.showPlayerStatsSection == false;
            }
        }

        bool showPlayerStatsSection = false;
        public bool ShowPlayerStatsSection
        {
            get
            {
                return showPlayerStatsSection;
            }
            set
            {
                // Only a real change raises events: the setter announces its own name through
                // CallerMemberName, then every member derived from the flag, so the image, summary
                // visibility and both row heights refresh together. A new member that reads the
                // flag needs its name added here.
                if (value != showPlayerStatsSection)
                {
                    this.showPlayerStatsSection = value;
                    NotifyPropertyChanged();
                    NotifyPropertyChanged(nameof(this.StatsSectionExpandCollapseImageSource));
                    NotifyPropertyChanged(nameof(this.ShowPlayerSummarySection));
                    NotifyPropertyChanged(nameof(this.StatsSectionRowHeight));
                    NotifyPropertyChanged(nameof(this.PlayerSummarySectionRowHeight));
                }
            }
        }      

        public int PlayerSummarySectionRowHeight
        {
            get
            {
                // The two heights are exclusive: with stats hidden the summary row is 54 and the
                // stats row 0, and with stats shown they are 0 and 660.
                if (this.ShowPlayerStatsSection == true)
                {
                    return 0;
                }
                else
                {
                    return 54;
                }
            }
        }

        public int StatsSectionRowHeight
        {
            get
            {
                if (this.ShowPlayerStatsSection == false)
                {
                    return 0;
                }
                else
                {
                    return 660;
                }
            }
        }

        public string PlayerNewsImageSource
        {
            get
            {
                // RecentNews raises no event, so this icon reflects its value only when the
                // binding reads it.
                if (this.RecentNews) { return "fl_icon_NewsBlue_Light.png"; }
                else { return "fl_icon_News_Light.png"; }
            }
        }

        #region INPC
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            // The event is raised only when a handler is attached; propertyName defaults to the
            // calling member's name.
            if (PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
