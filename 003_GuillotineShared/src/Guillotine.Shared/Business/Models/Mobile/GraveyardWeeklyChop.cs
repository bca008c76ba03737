/*
 * Describes one eliminated team for one league week and drives an expandable card bound through
 * INotifyPropertyChanged. Roster data sits in ChopTeamRosterForMobile, and the starter and bench
 * lists filter it by RosterStatus on every read. Toggling Expanded, directly or through
 * ExpandCollapseCommand, raises change notices for Expanded itself and for the arrow image and the
 * four height properties. A bound view then re-reads them and shows or collapses both lists. Label
 * properties format the week, points and a one-line summary from the plain data fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Xamarin.Forms;

namespace Guillotine.Shared.Models
{
    public class GraveyardWeeklyChop : INotifyPropertyChanged
    {
        public Command ExpandCollapseCommand { get; }

        public int LeagueID { get; set; }
        public string LeagueName { get; set; }
        public int NFLWeek { get; set; }
        public int LeagueWeek { get; set; }
        public decimal LowestPointsScoreForWeek { get; set; }
        public int TieBreakerModeRequired { get; set; }
        public int TieBreakerPlayerCounter { get; set; }
        public int ChopTeamID { get; set; }
        public string ChopTeamName { get; set; }
        public string ChopTeamOwner { get; set; }
        public string ChopTeamEmailAddress { get; set; }
        public int ChopTeamSiteUserID { get; set; }
        public string ChopTeamOwnerFirstName { get; set; }
        public string ChopTeamOwnerLastName { get; set; }
        public decimal ChopTeamTotalPointsForSeason { get; set; }
        public bool Eliminated { get; set; }
        public List<string> OwnerEmailAddressList { get; set; }
        /// <summary>
        /// WeekLabel uses LeagueWeek, not NFLWeek, so LeagueWeek 3 gives "Week 3".
        /// </summary>
        public string WeekLabel { get { return "Week " + this.LeagueWeek.ToString(); } }
        /// <summary>
        /// "F2" always gives two decimals, so 87.5 becomes "87.50 points".
        /// </summary>
        public string ChopTeamPointsLabel { get { return this.LowestPointsScoreForWeek.ToString("F2") + " points"; } }
        public List<RosteredPlayerViewModel> ChopTeamRosterForMobile { get; set; }
        /// <summary>
        /// Each read builds a new list of players whose RosterStatus is 1. The bench uses 2, so
        /// players with any other status appear in neither list.
        /// </summary>
        public List<RosteredPlayerViewModel> ChopTeamRosterStarters
        {
            get
            {
                return this.ChopTeamRosterForMobile.FindAll(x => x.RosterStatus == 1);
            }
        }
        public List<RosteredPlayerViewModel> ChopTeamRosterBench
        {
            get
            {
                return this.ChopTeamRosterForMobile.FindAll(x => x.RosterStatus == 2);
            }
        }

        /// <summary>
        /// Starts false, so every card starts collapsed.
        /// </summary>
        private bool expanded;
        public bool Expanded
        {
            get
            {
                return this.expanded;
            }
            set
            {
                // Setting the same value raises no notice, so the view is not re-measured for
                // nothing.
                if(value != this.expanded)
                {
                    this.expanded = value;
                    this.NotifyPropertyChanged("Expanded");

                    // These derived properties have no setters, so this is the only place their
                    // change is announced. Any new property that depends on Expanded must be added
                    // here, or the view keeps its old value.
                    this.NotifyPropertyChanged("ExpandCollapseButtonImageSource");
                    this.NotifyPropertyChanged("StartersLabelHeight");
                    this.NotifyPropertyChanged("BenchLabelHeight");
                    this.NotifyPropertyChanged("StartersListViewHeight");
                    this.NotifyPropertyChanged("BenchListViewHeight");
                }
            }
        }
        private string expandCollapseButtonImageSource = "arrow_down_green.png";
        public string ExpandCollapseButtonImageSource 
        { 
            get 
            {
                if (this.Expanded)
                    return "arrow_up_green.png";
                else
                    return "arrow_down_green.png";
            } 
        }
        /// <summary>
        /// Label heights are a fixed 30 when expanded and 0 when collapsed, so the headings are
        /// hidden by having no height.
        /// </summary>
        public int StartersLabelHeight
        {
            get
            {
                if (this.Expanded)
                    return 30;
                else
                    return 0;
            }
        }
        public int BenchLabelHeight
        {
            get
            {
                if (this.Expanded)
                    return 30;
                else
                    return 0;
            }
        }
        /// <summary>
        /// The height is row count times a fixed row height: 4 starters give 4 × 59 = 236, and
        /// bench rows use 63, so 3 bench players give 189. A roster change while expanded raises no
        /// notice, so the height updates only on the next toggle.
        /// </summary>
        public int StartersListViewHeight
        {
            get
            {
                if (this.Expanded)
                    return this.ChopTeamRosterStarters.Count * 59;
                else
                    return 0;
            }
        }
        public int BenchListViewHeight
        {
            get
            {
                if (this.Expanded)
                    return this.ChopTeamRosterBench.Count * 63;
                else
                    return 0;
            }
        }
        public string ChoppedTeamSummary
        {
            get
            {
                // The initial is added only when the last name is non-empty, and it keeps a
                // leading space; a last name starting with K gives " K".
                string lastNameInitial = String.Empty;
                if (this.ChopTeamOwnerLastName.Length > 0)
                    lastNameInitial = " " + this.ChopTeamOwnerLastName.Substring(0, 1);

                // Week 5, team "Ax", first name "Ann", last initial "K" and 72.4 points give "Week
                // 5 - Ax, Ann K, 72.4 points.". The points use default formatting here, not F2.
                return "Week " + this.LeagueWeek.ToString() + " - " +
                       this.ChopTeamName + ", " +
                       this.ChopTeamOwnerFirstName + lastNameInitial + ", " +
                       this.LowestPointsScoreForWeek.ToString() + " points.";
            }
        }
        /// <summary>
        /// Flips Expanded through its setter so the notices fire; ExpandCollapseCommand invokes
        /// this.
        /// </summary>
        public void ExpandCollapse()
        {
            this.Expanded = !this.Expanded;
        }

        public GraveyardWeeklyChop()
        {
            // The roster starts empty so the starter and bench filters and the height properties
            // work before any data arrives.
            this.ChopTeamRosterForMobile = new List<RosteredPlayerViewModel>();

            this.ExpandCollapseCommand = new Command(ExpandCollapse);
        }

        public event PropertyChangedEventHandler PropertyChanged;            // event

        /// <summary>
        /// Every call in this class passes the property name explicitly, because the Expanded
        /// setter raises notices for other properties, not for the caller.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
