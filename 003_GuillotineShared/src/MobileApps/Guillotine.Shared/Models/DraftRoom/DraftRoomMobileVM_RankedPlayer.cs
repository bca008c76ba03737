/*
 * Represents one player in the draft room's ranked list, combining raw ranking, season and weekly
 * stat fields with getters that shape them for display. Display getters derive labels, colors,
 * image names and per-column values from Position, NFLTeam, StatsDisplayMode and NFLWeek, and
 * recompute on every read. Field-backed properties for the draft and queue buttons, queue state
 * and an attached stats view model raise PropertyChanged when their value changes, so rows already
 * on screen update without being rebuilt. Colors and the initial queue button style come from the
 * running application's resource dictionary.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Guillotine.Shared.Models
{
    public class DraftRoomMobileVM_RankedPlayer: INotifyPropertyChanged
    {
        /// <summary>
        /// Every new instance starts as a free agent until FreeAgent is set false.
        /// </summary>
        public DraftRoomMobileVM_RankedPlayer()
        {
            this.FreeAgent = true;
        }
        public bool DarkMode { get; set; }
        public int NFLWeek { get; set; }
        public int Rank { get; set; }
        public decimal ADP { get; set; }
        public string PlayerID { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string Position { get; set; }
        public string NFLTeam { get; set; }
        public RosteredPlayerViewModel Player { get; set; }
        
        /// <summary>
        /// Trims both parts, so "KC " and "QB" give "KC - QB"; NFLTeam and Position must be
        /// non-null when this is read.
        /// </summary>
        public string NFLTeamAndPositionLabel {
            get {
                return this.NFLTeam.Trim() + " - " + this.Position.Trim();
            }
        }
        public Color PositionColor {
            get {
                // Exact, case-sensitive match of Position against resource keys; any other value,
                // including null, gives black. Unlike the lineup slot color there is no flex
                // entry.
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
                        return (Color.Black);
                }
            }
        }
        public string TeamLogoSourceFilename
        {
            get
            {
                // Builds a bundled image name from the trimmed team code: "KC " becomes
                // "logo_KC.png".
                return "logo_" + this.NFLTeam.Trim() + ".png";
            }
        }
        public string PositionNumber
        {
            get
            {
                return string.Empty;
            }
        }

        public int ByeWeek { get; set; }
        public int PassingYards { get; set; }
        public int PassingTDs { get; set; }
        public int PassesIntercepted { get; set; }
        public int RushAttempts { get; set; }
        public int RushingYards { get; set; }
        public int RushingTDs { get; set; }
        public int Receptions { get; set; }
        public int ReceivingYards { get; set; }
        public int ReceivingTDs { get; set; }
        public decimal OwnedPercentage { get; set; }
        public decimal StartPercentage { get; set; }
        public decimal ProjectedFP { get; set; }
        public decimal TotalFP { get; set; }
        public decimal AvgFP { get; set; }
        public decimal TotalFPPreviousSeason { get; set; }
        public decimal AvgFPPreviousSeason { get; set; }
        public decimal LastWeekFP { get; set; }
        /// <summary>
        /// Chooses what fills grid columns 3 to 5. Mode 0 shows projected, total and average
        /// points, and any other value shifts them to start percentage, projected and total points.
        /// </summary>
        public int StatsDisplayMode { get; set; }
        /// <summary>
        /// These getters raise no change notification, so a new StatsDisplayMode or NFLWeek appears
        /// only when the binding re-reads the row.
        /// </summary>
        public string PlayersGridColumn3Value
        {
            get
            {
                if (this.StatsDisplayMode == 0)
                {
                    // F1 gives one decimal place in the current culture, so 12.34 becomes "12.3".
                    return this.ProjectedFP.ToString("F1");
                }
                else
                {
                    return this.StartPercentage.ToString("F1");
                }
            }
        }
        public string PlayersGridColumn4Value
        {
            get
            {
                if (this.StatsDisplayMode == 0)
                {
                    return this.TotalFP.ToString("F1");
                }
                else
                {
                    return this.ProjectedFP.ToString("F1");
                }
            }
        }
        public string PlayersGridColumn5Value
        {
            get
            {
                if (this.StatsDisplayMode == 0)
                {
                    return this.AvgFP.ToString("F1");
                }
                else
                {
                    return this.TotalFP.ToString("F1");
                }
            }
        }
        public string PlayersGridTotalFPValue
        {
            get
            {
                // Any NFLWeek of 1 or less, including the default 0, shows the previous season's
                // total; from week 2 the current total is used.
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
                // Same week cutoff as the total column, applied to the average.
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
        public bool Rookie { get; set; }
        public bool FreeAgent { get; set; }
        public string FullName {
            get {
                return this.FirstName + " " + this.LastName;
            }
        }
        /// <summary>
        /// Adds the team code to the full name so a search can match on either; a null part
        /// contributes an empty string.
        /// </summary>
        public string FullNameForSearch
        {
            get
            {
                return this.FirstName + " " + this.LastName + " " + this.NFLTeam;
            }
        }
        public string FirstInitialAndLastName {
            get {
                // A null or empty FirstName returns LastName alone, without a leading space;
                // otherwise the result equals FullName.
                if (string.IsNullOrEmpty(this.FirstName))
                {
                    return this.LastName;
                } else {
                    return this.FirstName + " " + this.LastName;
                }
            }
        }
        public string InjuryStatus { get; set; }
        
        public bool RecentNews { get; set; }
        public string HeadshotFileNameAndExtension { get; set; }
        public string HeadshotImageUrl {
            get {
                // Without a headshot file name a bundled placeholder image is used; otherwise the
                // trimmed file name is appended to a fixed remote image address.
                if (string.IsNullOrEmpty(this.HeadshotFileNameAndExtension)) {
                    return "anonymous3.png";
                } else {
                    return "https://players-media.example/images/Players/" + this.HeadshotFileNameAndExtension.Trim();
                }
            }
        }
        public double HeadshotImageOpacity {
            get {
                // Placeholder headshots draw at half opacity, real ones fully opaque.
                if (string.IsNullOrEmpty(this.HeadshotFileNameAndExtension)) {
                    return 0.5;
                } else {
                    return 1;
                }
            }
        }
        private bool showDraftButton;
        /// <summary>
        /// This setter and each one below store the value and raise PropertyChanged only when it
        /// differs, so reassigning the same value causes no rebind; string values compare by
        /// content.
        /// </summary>
        public bool ShowDraftButton
        {
            get
            {
                return this.showDraftButton;
            }
            set
            {
                if (value != this.showDraftButton)
                {
                    this.showDraftButton = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private bool showQueueButton;
        public bool ShowQueueButton {
            get
            {
                return this.showQueueButton;
            }
            set
            {
                if (value != this.showQueueButton)
                {
                    this.showQueueButton = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// The label and image file start as empty strings rather than null, so bindings have text
        /// from the first read.
        /// </summary>
        private string queueButtonLabel = string.Empty;
        public string QueueButtonLabel
        {
            get
            {
                return this.queueButtonLabel;
            }
            set
            {
                if (value != this.queueButtonLabel)
                {
                    this.queueButtonLabel = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// This field initializer runs on every construction, so creating an instance reads the
        /// application's resources; as yields null instead of throwing when the entry is not a
        /// Style.
        /// </summary>
        private Style queueButtonStyle = Application.Current.Resources["QueuePlayerButton"] as Style;
        public Style QueueButtonStyle
        {
            get
            {
                return this.queueButtonStyle;
            }
            set
            {
                if (value != this.queueButtonStyle)
                {
                    this.queueButtonStyle = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private string queueButtonImageFile = string.Empty;
        public string QueueButtonImageFile
        {
            get
            {
                return this.queueButtonImageFile;
            }
            set
            {
                if (value != this.queueButtonImageFile)
                {
                    this.queueButtonImageFile = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Queued is stored on its own; the queue button's label, style and image file are not
        /// computed from it, so each must be set separately to match.
        /// </summary>
        private bool queued;
        public bool Queued
        {
            get
            {
                return this.queued;
            }
            set
            {
                if (value != this.queued)
                {
                    this.queued = value;
                    NotifyPropertyChanged();
                }
            }
        }
        public string PlayerNewsImageSource
        {
            get
            {
                // The blue icon marks recent news, and the plain icon is used otherwise; both are
                // bundled image files.
                if (this.RecentNews)
                {
                    return "fl_icon_NewsBlue_Light.png";
                }
                else
                {
                    return "fl_icon_News_Light.png";
                }
            }
        }
        private bool showPlayerStatsSection;
        private FullPlayerStatsVM statsSectionVM;
        /// <summary>
        /// Only replacing the attached model raises PropertyChanged here; edits made inside the
        /// existing model do not.
        /// </summary>
        public FullPlayerStatsVM StatsSectionVM
        {
            get
            {
                return this.statsSectionVM;
            }
            set
            {
                if (value != this.statsSectionVM)
                {
                    this.statsSectionVM = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Headers lay out by Position. QB shows Passing YDS TD INT, then Rushing ATT YDS TD. RB
        /// shows Rushing ATT YDS TD, then Receiving REC YDS TD. Any other position, including null,
        /// shows Receiving REC YDS TD, then Rushing ATT YDS TD.
        /// </summary>
        public string StatsGroup1Header
        {
            get
            {
                switch (this.Position)
                {
                    case "QB":
                        return "Passing";
                    case "RB":
                        return "Rushing";
                    default:
                        return "Receiving";
                }
            }
        }
        public string StatsColumn1Header
        {
            get
            {
                switch (this.Position)
                {
                    case "QB":
                        return "YDS";
                    case "RB":
                        return "ATT";
                    default:
                        return "REC";
                }
            }
        }
        public string StatsColumn2Header
        {
            get
            {
                if (this.Position == "QB")
                {
                    return "TD";
                }
                else
                {
                    return "YDS";
                }
            }
        }
        public string StatsColumn3Header
        {
            get
            {
                if (this.Position == "QB")
                {
                    return "INT";
                }
                else
                {
                    return "TD";
                }
            }
        }
        public string StatsGroup2Header
        {
            get
            {
                if (this.Position == "RB")
                {
                    return "Receiving";
                }
                else
                {
                    return "Rushing";
                }
            }
        }
        public string StatsColumn4Header
        {
            get
            {
                if (this.Position == "RB")
                {
                    return "REC";
                }
                else
                {
                    return "ATT";
                }
            }
        }
        public string StatsColumn5Header
        {
            get
            {
                if (this.Position == "RB")
                {
                    return "YDS";
                }
                else
                {
                    return "YDS";
                }
            }
        }
        public string StatsColumn6Header
        {
            get
            {
                if (this.Position == "RB")
                {
                    return "TD";
                }
                else
                {
                    return "TD";
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName supplies the setter's property name, and the handler check makes the
        /// call do nothing when nothing has subscribed.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
