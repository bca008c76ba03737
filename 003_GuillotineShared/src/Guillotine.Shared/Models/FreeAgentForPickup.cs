/*
 * Describes one free agent for pickup views: stored player data, plus read-only properties that
 * derive colours, logo and icon file names, labels and display flags. Colours and the default
 * button style come from the running application's resource dictionary, so an instance must be
 * created after that dictionary is loaded. Three properties with backing fields raise
 * PropertyChanged only when their value changes, and two of them also signal a dependent computed
 * flag. The other properties raise nothing, so bindings are not told when they change.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Guillotine.Shared.Models
{
	public class FreeAgentForPickup : INotifyPropertyChanged
    {
		public string PlayerID { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string Position { get; set; }

		/// <summary>
		/// Maps the six listed position codes to colour resources by exact, case-sensitive match;
		/// null or any other position gives black. Each matched resource must be a Color for the
		/// cast to succeed.
		/// </summary>
		public Color PositionColor
		{
			get
			{
				switch (Position)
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

		public string NFLTeam { get; set; }
		/// <summary>
		/// Falls back to a generic image name when NFLTeam is null or empty; otherwise the trimmed
		/// team code is wrapped as logo_&lt;code&gt;.png.
		/// </summary>
		public string NFLTeamLogoSourceFilename
		{
			get
			{
				string sourceFile = "anonymous3.png";
				if (!string.IsNullOrEmpty(NFLTeam))
				{
					sourceFile = "logo_" + NFLTeam.Trim() + ".png";
				}

				return sourceFile;
			}
		}

		public string NextGameOpponent { get; set; }

		public string NextGameKickoff { get; set; }

		public bool HomeGame
		{
			get
			{
				if (string.IsNullOrEmpty(NextGameOpponent))
					return false;

				return NextGameOpponent.Substring(0, 1) != "@";
			}
		}

		public string HomeAwayIndicator
		{
			get
			{
				if (!HomeGame)
					return "@";
				else
					return "vs";
			}
		}

		public string OpponentNFLTeamLogoSourceFilename
		{
			get
			{
				if (string.IsNullOrEmpty(NextGameOpponent))
					return "anonymous3.png";

				if (HomeGame)
				{
					return "logo_" + NextGameOpponent.Trim() + ".png";
				}
				else
				{
					return "logo_" + NextGameOpponent.Substring(1).Trim() + ".png";
				}
			}
		}
		public int ByeWeek { get; set; }
		public decimal ADP { get; set; }
		public decimal ProjectedFantasyPoints { get; set; }

		/// <summary>
		/// Exactly zero shows a dash; any other value gets two decimals, so 12.5 shows "12.50".
		/// </summary>
		public string ProjectedFantasyPointsLabel
		{
			get
			{
				if (ProjectedFantasyPoints == 0.00M)
					return "-";
				else
					return ProjectedFantasyPoints.ToString("F2");
			}
		}

		public int PositionRank { get; set; }
		public int OpponentPositionRank { get; set; }
		public decimal StartingPercentage { get; set; }
		/// <summary>
		/// Treats OwnedPercentage as a whole-number percent: 37.5 is divided down to 0.375, and the
		/// P1 format multiplies it back by 100 with one decimal, showing 37.5 with the culture's
		/// percent sign.
		/// </summary>
		public string OwnedPercentageFormatted
		{
			get
			{
				return(OwnedPercentage / 100M).ToString("P1");
			}
		}
		public decimal OwnedPercentage { get; set; }
		public decimal AvgFP { get; set; }
		public decimal LastWeekFP { get; set; }

		string addButtonLabel = string.Empty;
		public string AddButtonLabel
		{
			get
			{
				return addButtonLabel;
			}
			set
			{
				if (value != addButtonLabel)
				{
					addButtonLabel = value;
					NotifyPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Read once per instance from the application resources at construction; the as cast
		/// leaves it null if that resource is not a Style.
		/// </summary>
		Style addButtonStyle = Application.Current.Resources["SetLineupMoveButton"] as Style;
		public Style AddButtonStyle
		{
			get
			{
				return addButtonStyle;
			}
			set
			{
				if (value != addButtonStyle)
				{
					addButtonStyle = value;
					NotifyPropertyChanged();
				}
			}
		}


		bool addedToBidGroup;
		public bool AddedToBidGroup
		{
			get
			{
				return addedToBidGroup;
			}
			set
			{
				if (value != addedToBidGroup)
				{
					addedToBidGroup = value;
					NotifyPropertyChanged();
					// need to RSVP with the UI any time we change this or the ShowAddButton property
					NotifyPropertyChanged("ShowAddButton");
				}
			}
		}

		public bool ShowAddButton
		{
			get
			{
				return !AddedToBidGroup;
			}
		}

		bool bidGroupAddPlayer;
		public bool BidGroupAddPlayer
		{
			get
			{
				return bidGroupAddPlayer;
			}
			set
			{
				if (value != bidGroupAddPlayer)
				{
					bidGroupAddPlayer = value;
					NotifyPropertyChanged();
					// need to RSVP with the UI any time we change this or the NotBidGroupAddPlayer property
					NotifyPropertyChanged("NotBidGroupAddPlayer");
				}
			}
		}
		public bool NotBidGroupAddPlayer
		{
			get
			{
				return !BidGroupAddPlayer;
			}
		}
		public int AddOrder { get; set; }


		public string InjuryStatus { get; set; }
		/// <summary>
		/// Matches injury codes case-insensitively through ToUpper. O or IR pick the red icon, Q or
		/// D pick the purple one, and null, empty or any other code picks the gray one.
		/// </summary>
		public string HealthStatusImageSourceFilename
		{
			get
			{
				if (string.IsNullOrEmpty(InjuryStatus))
					return "fl_icon_HealthGray_Light.png";

				switch (InjuryStatus.ToUpper())
				{
					case "O":
					case "IR":
						return "fl_icon_HealthRed_Light.png";
					case "Q":
					case "D":
						return "fl_icon_HealthPurple_Light";
					default:
						return "fl_icon_HealthGray_Light.png";
				}
			}
		}

		public bool RecentNews { get; set; }

		public bool IsFreeAgent { get; set; }

		public string PlayerNewsImageSource
		{
			get
			{
				if (RecentNews)
				{
					return "fl_icon_NewsBlue_Light.png";
				}
				else
				{
					return "fl_icon_News_Light.png";
				}
			}
		}

		public bool HidePlayer { get; set; }

		public bool ShowPlayer
		{
			get
			{				
				return !HidePlayer;
			}
		}

		public bool FAABOpen { get; set; }

		public bool FCFSOpen { get; set; }
		/// <summary>
		/// Both pickup paths require IsFreeAgent, and each also needs its own window flag to be
		/// open.
		/// </summary>
		public bool AllowFAABPickup
		{
			get
			{
				return IsFreeAgent && FAABOpen;
			}
		}

		public bool AllowFCFSPickup
		{
			get
			{
				return IsFreeAgent && FCFSOpen;
			}
		}

        public string HeadshotFileNameAndExtension { get; set; }

		public string FullName
		{
			get
			{
				return FirstName + " " + LastName;
			}
		}

		public string FirstInitialAndLastName
		{
			get
			{
				if (string.IsNullOrEmpty(FirstName))
					return LastName;
				else
					return FirstName.Substring(0, 1) + ". " + LastName;
			}
		}

        /// <summary>
        /// NFLTeam and Position must both be non-null, as each is trimmed before they are joined
        /// with " - ".
        /// </summary>
        public string NFLTeamAndPositionLabel
        {
            get
            {
                return NFLTeam.Trim() + " - " + Position.Trim();
            }
        }

		public string HeadshotImageUrl
		{
			get
			{
                return "https://headshots.example/images/Players/" + HeadshotFileNameAndExtension.Trim();
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// CallerMemberName fills in the calling property's name, so setters call this with no
		/// argument. The null check skips raising the event when no handler is attached.
		/// </summary>
		void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

    }
}
