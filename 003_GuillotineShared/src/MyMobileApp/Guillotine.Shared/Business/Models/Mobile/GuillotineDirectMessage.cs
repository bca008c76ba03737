/*
 * Summarises one direct message thread with another team for a list row. It provides logo
 * fallbacks and a new-message indicator that notifies bound views when it changes.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Guillotine.Shared.Models
{
    public class GuillotineDirectMessage : INotifyPropertyChanged
    {
        private bool showNewMessageIndicator;

        public int MessageID { get; set; }
        public int OtherTeamID { get; set; }
        public string OtherTeamName { get; set; }
        public string MostRecentMessageBody { get; set; }
        public string OtherTeamOwnerFirstName { get; set; }
        public string OtherTeamOwnerLastName { get; set; }
        public string OtherTeamOwnerEmailAddress { get; set; }
        public string OtherTeamLogoFile { get; set; }
        /// <summary>
        /// A null logo file is treated as empty. ShowOtherTeamLogo and NoOtherTeamLogo are always
        /// opposites, so exactly one logo element shows.
        /// </summary>
        public string OtherTeamLogoUrl { get { return SiteSettings.TeamLogosFolder + (this.OtherTeamLogoFile ?? String.Empty).Trim(); } }
        public bool ShowOtherTeamLogo { get { return (!String.IsNullOrEmpty(this.OtherTeamLogoFile)); } }
        public bool NoOtherTeamLogo { get { return (String.IsNullOrEmpty(this.OtherTeamLogoFile)); } }
        public string OtherTeamOwnerFullName { get; set; }
        public string OtherTeamOwnerUserInitials { get; set; }
        public bool ShowNewMessageIndicator 
        {
            get { return this.showNewMessageIndicator; }
            set
            {
                // Only a real change raises PropertyChanged, so setting the same value again
                // leaves the view alone. No other property in this class raises a notice.
                if (value != this.showNewMessageIndicator)
                {
                    this.showNewMessageIndicator = value;
                    this.NotifyPropertyChanged("ShowNewMessageIndicator");
                }
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;            // event

        /// <summary>
        /// Raises the event only when a listener is attached; the single caller passes the property
        /// name explicitly.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
