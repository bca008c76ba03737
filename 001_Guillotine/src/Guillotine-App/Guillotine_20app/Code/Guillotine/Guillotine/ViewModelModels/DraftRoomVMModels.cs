using System.Collections.Generic;
using Xamarin.Forms;
using Guillotine.Services;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Guillotine.Shared.Models;

namespace Guillotine.ViewModelModels
{
    public class DraftRoomVMModelDraftBoard
    {
        public List<DraftRoomVMModelDraftPosition> DraftOrder { get; set; }
    }

    /// <summary>
    /// One cell of the draft board; several display properties are computed from the stored fields
    /// instead of being set, so they stay consistent.
    /// </summary>
    public class DraftRoomVMModelDraftPosition
    {
        public bool DarkMode { get; set; } //controlled on view, just used to set the background color
        public bool RoundHeader { get; set; }
        /// <summary>
        /// Always the inverse of RoundHeader, so a cell shows exactly one of the two header
        /// templates.
        /// </summary>
        public bool TeamHeader { get { return !RoundHeader; } }
        public int PickNumber { get; set; }
        public int TeamID { get; set; }
        public string TeamName { get; set; }
        public string TeamLogoUrl { get; set; }
        public bool CustomTeamLogoSet { get; set; }
        public bool ShowLogoReplacement { get { return !CustomTeamLogoSet; } }
        /// <summary>
        /// Returns the first two characters of the team name, for example "Lions" gives "Li" and
        /// "Q" gives "Q"; a null or empty name gives "X".
        /// </summary>
        public string LogoReplacementText
        {
            get
            {
                if (string.IsNullOrEmpty(this.TeamName))
                {
                    return "X";
                }

                if (this.TeamName.Length > 1)
                {
                    return this.TeamName.Substring(0, 2);
                }

                return this.TeamName.Substring(0,1);
            }
        }
        public bool UsersTeam { get; set; }
        /// <summary>
        /// Only the user's own team gets a solid fill: white in light mode and black in dark mode.
        /// Every other team is transparent in both modes.
        /// </summary>
        public Color CellBackgroundColor
        {
            get
            {
                if(!this.DarkMode)
                {
                    //must be in light mode
                    if(this.UsersTeam)
                    {
                        return Color.White;
                    }
                    else
                    {
                        return Color.Transparent;
                    }
                }
                else
                {
                    //must be in dark mode
                    if (this.UsersTeam)
                    {
                        return Color.Black;
                    }
                    else
                    {
                        return Color.Transparent;
                    }
                }
            }
        }

        /// <summary>
        /// Sets only DarkMode, so every other property keeps its default until the caller sets it.
        /// </summary>
        public DraftRoomVMModelDraftPosition(bool darkMode)
        {
            this.DarkMode = darkMode;
        }

        public DraftRoomVMModelDraftPosition(DraftRoomMobileVM_DraftPosition dp, bool darkMode)
        {
            this.PickNumber = dp.PickNumber;
            this.TeamID = dp.TeamID;
            this.TeamName = dp.TeamName;
            // The server's logo source is appended to the app's site URL to form the full URL.
            this.TeamLogoUrl = App.webSiteUrl + dp.TeamLogoSrc;
            this.CustomTeamLogoSet = dp.CustomTeamLogoSet;
            this.UsersTeam = dp.UsersTeam;
            this.DarkMode = darkMode;
        }
    }
}
