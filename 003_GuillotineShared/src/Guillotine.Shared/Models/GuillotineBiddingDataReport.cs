/*
 * Report rows describe free-agent bidding for each player: identity, roster share and winning-bid
 * figures over several time spans, with two list wrappers holding the rows. Each row type builds
 * formatted text from its raw fields. Each also has four Report* properties that raise
 * PropertyChanged when set to a different value, so a bound view refreshes when those four are
 * reassigned. The per-span fields are plain properties that raise no notification. The expanded
 * row adds three-week and six-week spans, a combined team-position label, and injury and news
 * fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;
using SQLite;

namespace Guillotine.Shared.Models
{
	public class BiddingDataReportVM
	{
		public List<GuillotineBiddingDataReportItem> ReportItems { get; set; }

		/// <summary>
		/// Starts with an empty list, so a new report can be filled or bound at once.
		/// </summary>
		public BiddingDataReportVM()
		{
			ReportItems = new List<GuillotineBiddingDataReportItem>();
		}
	}

	public partial class BiddingDataReportVMExpanded
	{
		public List<GuillotineBiddingDataReportItemExpanded> ReportItems { get; set; }

		/// <summary>
		/// As in the basic report, the list starts empty and never null.
		/// </summary>
		public BiddingDataReportVMExpanded()
		{
			ReportItems = new List<GuillotineBiddingDataReportItemExpanded>();
		}
	}

	/// <summary>
	/// One player's bidding row. A bound view is told when any of the four Report* values changes,
	/// but not when other fields change.
	/// </summary>
	public class GuillotineBiddingDataReportItem : INotifyPropertyChanged
	{
		public string PlayerID { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string PositionCode { get; set; }
		public string NFLTeamCode { get; set; }
		public decimal PercentageOwned { get; set; }

		public string HeadshotFileNameAndExtension { get; set; }

        /// <summary>
        /// Null name parts concatenate as empty strings, so a missing first name gives a leading
        /// space, e.g. " Bell".
        /// </summary>
        public string FullName 
        {
            get { return FirstName + " " + LastName; }
        }

        /// <summary>
        /// First name "Ann" and last name "Bell" give "A. Bell". A null or empty first name returns
        /// LastName alone, which may itself be null.
        /// </summary>
        public string FirstInitialAndLastName
        {
            get
            {
                if (string.IsNullOrEmpty(FirstName) ) 
                    return LastName;

                return FirstName.Substring(0, 1) + ". " + LastName;
            }
        }


        /// <summary>
        /// PercentageOwned holds a 0–100 value, while the "P1" format multiplies by 100, hence the
        /// division. For example, 37.5 becomes 0.375 and prints as 37.5 percent with one decimal,
        /// with the sign placed by the current culture.
        /// </summary>
        public string OwnedPercentageFormatted 
        {
            get { return ( PercentageOwned / 100 ).ToString( "P1" ); }
        }

        /// <summary>
        /// Last-week winning-bid statistics. These and the season set below are plain properties
        /// with no change notification.
        /// </summary>
        public int AverageWinBidLastWeek { get; set; }
        public int MinWinBidLastWeek { get; set; }
        public int MaxWinBidLastWeek { get; set; }
        public int TotalFAABSpentLastWeek { get; set; }
        
        public int AverageWinBidSeason { get; set; }
        public int MinWinBidSeason { get; set; }
        public int MaxWinBidSeason { get; set; }
        public int TotalFAABSpentSeason { get; set; }

        int reportAverageWinBid;
        public int ReportAverageWinBid
        {
            get
            {
                return reportAverageWinBid;
            }
            // Raises PropertyChanged only when the value actually differs, so reassigning the same
            // number does not refresh the view. The other three Report* setters follow the same
            // rule.
            set
            {
                if (value != this.reportAverageWinBid)
                {
                    this.reportAverageWinBid = value;
                    NotifyPropertyChanged("ReportAverageWinBid");
                }
            }
        }

        int reportMinWinBid;
        public int ReportMinWinBid
        {
            get
            {
                return reportMinWinBid;
            }
            set
            {
                if (value != this.reportMinWinBid)
                {
                    this.reportMinWinBid = value;
                    NotifyPropertyChanged("ReportMinWinBid");
                }
            }
        }

        int reportMaxWinBid;
        public int ReportMaxWinBid
        {
            get
            {
                return reportMaxWinBid;
            }
            set
            {
                if (value != this.reportMaxWinBid)
                {
                    this.reportMaxWinBid = value;
                    NotifyPropertyChanged("ReportMaxWinBid");
                }
            }
        }

        int reportTotalFAABSpent;
        public int ReportTotalFAABSpent
        {
            get
            {
                return reportTotalFAABSpent;
            }
            set
            {
                if (value != this.reportTotalFAABSpent)
                {
                    this.reportTotalFAABSpent = value;
                    NotifyPropertyChanged("ReportTotalFAABSpent");
                }
            }
        }


        /// <summary>
        /// Appends the stored file name to a fixed image folder; a null file name yields just the
        /// folder path.
        /// </summary>
        public string HeadshotImageUrl
        {
            get { return "https://playerphotos.example/images/Players/" + this.HeadshotFileNameAndExtension; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        // NOTIFY PROPERTY CHANGED
        //
        void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            // Raises the event only when a handler is attached; with no subscribers nothing
            // happens. Callers pass the property name explicitly, so the CallerMemberName default
            // is not relied on.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

	/// <summary>
	/// Wider form of the bidding row with extra time spans, a team-position label, and injury and
	/// news fields, using the same change-notifying Report* pattern.
	/// </summary>
	public class GuillotineBiddingDataReportItemExpanded : INotifyPropertyChanged
	{
		public string PlayerID { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string PositionCode { get; set; }
		public string NFLTeamCode { get; set; }
        /// <summary>
        /// Both codes are trimmed before joining, so "AB " and "CD" give "AB - CD". Both must be
        /// non-null because Trim is called on them.
        /// </summary>
        public string NFLTeamAndPositionLabel
        {
            get { return NFLTeamCode.Trim() + " - " + PositionCode.Trim(); }
        }
        public decimal PercentageOwned { get; set; }

        public string HeadshotFileNameAndExtension { get; set; }

        public string FullName
        {
            get { return FirstName + " " + LastName; }
        }

        public string FirstInitialAndLastName
        {
            get
            {
                if (string.IsNullOrEmpty(FirstName))
                    return LastName;

                return FirstName.Substring(0, 1) + ". " + LastName;
            }
        }


        /// <summary>
        /// Same conversion as the basic row: a 0–100 share is divided by 100 before the percent
        /// format multiplies it back.
        /// </summary>
        public string OwnedPercentageFormatted
        {
            get { return (PercentageOwned / 100).ToString("P1"); }
        }

        public int AverageWinBidLastWeek { get; set; }
        public int MinWinBidLastWeek { get; set; }
        public int MaxWinBidLastWeek { get; set; }
        public int TotalFAABSpentLastWeek { get; set; }

        /// <summary>
        /// The three-week and six-week spans sit between the last-week and season figures; like
        /// those, they are plain properties.
        /// </summary>
        public int AverageWinBidLast3Week { get; set; }
        public int MinWinBidLast3Week { get; set; }
        public int MaxWinBidLast3Week { get; set; }
        public int TotalFAABSpentLast3Week { get; set; }

        public int AverageWinBidLast6Week { get; set; }
        public int MinWinBidLast6Week { get; set; }
        public int MaxWinBidLast6Week { get; set; }
        public int TotalFAABSpentLast6Week { get; set; }

        public int AverageWinBidSeason { get; set; }
        public int MinWinBidSeason { get; set; }
        public int MaxWinBidSeason { get; set; }
        public int TotalFAABSpentSeason { get; set; }

        public string InjuryStatus { get; set; }
        public bool RecentNews { get; set; }

        int reportAverageWinBid;
        public int ReportAverageWinBid
        {
            get
            {
                return reportAverageWinBid;
            }
            // Notifies only on a real change, as in the basic row; the other three Report* setters
            // below behave the same way.
            set
            {
                if (value != this.reportAverageWinBid)
                {
                    this.reportAverageWinBid = value;
                    NotifyPropertyChanged("ReportAverageWinBid");
                }
            }
        }

        int reportMinWinBid;
        public int ReportMinWinBid
        {
            get
            {
                return reportMinWinBid;
            }
            set
            {
                if (value != this.reportMinWinBid)
                {
                    this.reportMinWinBid = value;
                    NotifyPropertyChanged("ReportMinWinBid");
                }
            }
        }

        int reportMaxWinBid;
        public int ReportMaxWinBid
        {
            get
            {
                return reportMaxWinBid;
            }
            set
            {
                if (value != this.reportMaxWinBid)
                {
                    this.reportMaxWinBid = value;
                    NotifyPropertyChanged("ReportMaxWinBid");
                }
            }
        }

        int reportTotalFAABSpent;
        public int ReportTotalFAABSpent
        {
            get
            {
                return reportTotalFAABSpent;
            }
            set
            {
                if (value != this.reportTotalFAABSpent)
                {
                    this.reportTotalFAABSpent = value;
                    NotifyPropertyChanged("ReportTotalFAABSpent");
                }
            }
        }


        /// <summary>
        /// Same fixed folder plus stored file name as the basic row.
        /// </summary>
        public string HeadshotImageUrl
        {
            get { return "https://playerphotos.example/images/Players/" + this.HeadshotFileNameAndExtension; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        // NOTIFY PROPERTY CHANGED
        //
        void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            // Fires PropertyChanged for the passed name only when a handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
