/*
 * Holds a team's name, logo and notification switches for a settings screen. The logo URL joins
 * the SiteSettings folder with the trimmed file name.
 */
using System;

namespace Guillotine.Shared.Models
{
    public class TeamSettingsVM
    {
        public string TeamName { get; set; }
        public string TeamLogo { get; set; }
        public bool EnableTradeNotifications { get; set; }
        public bool EnableMessageBoardPostsNotifications { get; set; }
        public bool EnableSlowDraftPickNotifications { get; set; }
        public string TeamLogoImageUrl { get { return SiteSettings.TeamLogosFolder + this.TeamLogo.Trim(); } }
    }
}
