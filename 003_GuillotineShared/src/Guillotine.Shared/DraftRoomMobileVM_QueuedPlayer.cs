/*
 * Describes one player in a draft queue for binding: fixed player details, plus four
 * button-visibility flags and a frame style that raise a change event when their value changes.
 * The frame style starts from the application's resource dictionary when the object is
 * constructed, so Application.Current and its resources must already exist at that point. The
 * display strings and the position color are computed on each read from plain properties, which
 * raise no events of their own.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Guillotine.Shared.Models
{
    public class DraftRoomMobileVM_QueuedPlayer : INotifyPropertyChanged
    {
        /// <summary>
        /// The resource is read through 'as', so a resource that is not a Style leaves the field
        /// null instead of throwing; it is read once per instance, at construction.
        /// </summary>
        Style queuedPlayerFrameStyle = Application.Current.Resources["DraftRoomQueueFrame"] as Style;
        public int Rank { get; set; }
        public string PlayerID { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string Position { get; set; }
        public string NFLTeam { get; set; }
        /// <summary>
        /// Trim requires NFLTeam and Position to be set; a null value throws when the label is
        /// read.
        /// </summary>
        public string NFLTeamAndPositionLabel => $"{this.NFLTeam.Trim()} - {this.Position.Trim()}";
        public int ByeWeek { get; set; }
        /// <summary>
        /// String interpolation turns a null part into an empty string, so a missing first name
        /// gives a leading space before the last name.
        /// </summary>
        public string FullName => $"{FirstName} {LastName}";
        public string FirstInitialAndLastName
        {
            get
            {
                // A null or empty first name returns the last name alone, which keeps Substring
                // off an empty string.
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
        public decimal ADP { get; set; }
        public decimal ProjectedFP { get; set; }
        public Color PositionColor
        {
            get
            {
                // Codes outside this list, including "FLEX" and null, give black.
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
        /// <summary>
        /// HeadshotFileNameAndExtension is trimmed without a check, so it must be set before this
        /// is read; there is no fallback image here.
        /// </summary>
        public string HeadshotImageUrl => $"https://fantasy-media.example/images/Players/{this.HeadshotFileNameAndExtension.Trim()}";
        bool showDraftButton = false;
        public bool ShowDraftButton
        {
            get
            {
                return showDraftButton;
            }
            set
            {
                // Each of the four flags notifies only its own name through CallerMemberName,
                // because no other member reads them; setting the current value raises nothing.
                if (value != showDraftButton)
                {
                    this.showDraftButton = value;
                    NotifyPropertyChanged();
                }
            }
        }
        bool showRemoveButton = false;
        public bool ShowRemoveButton
        {
            get
            {
                return showRemoveButton;
            }
            set
            {
                if (value != showRemoveButton)
                {
                    this.showRemoveButton = value;
                    NotifyPropertyChanged();
                }
            }
        }
        bool showUpButton = false;
        public bool ShowUpButton
        {
            get
            {
                return showUpButton;
            }
            set
            {
                if (value != showUpButton)
                {
                    this.showUpButton = value;
                    NotifyPropertyChanged();
                }
            }
        }
        bool showDownButton = false;
        public bool ShowDownButton
        {
            get
            {
                return showDownButton;
            }
            set
            {
                if (value != showDownButton)
                {
                    this.showDownButton = value;
                    NotifyPropertyChanged();
                }
            }
        }
        public Style QueuedPlayerFrameStyle
        {
            get
            {
                return queuedPlayerFrameStyle;
            }
            set
            {
                // Only a different Style value raises the event, so the bound frame restyles only
                // on a real change.
                if (value != this.queuedPlayerFrameStyle)
                {
                    this.queuedPlayerFrameStyle = value;
                    NotifyPropertyChanged();
                }
            }
        }

        #region INPC
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            if (PropertyChanged != null)
            {
                // propertyName is filled with the caller's name when no argument is given.
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
