/*
 * Describes one team's FAAB balance row: identity, funds, chopped weeks and logo. Its getters give
 * the logo URL, the logo visibility and a background colour that marks the user's own team.
 */
using System;
using Xamarin.Forms;

namespace Guillotine.Shared.Models
{
    public class TeamFAABBalanceVM
	{
		public bool UsersTeam { get; set; }
		public int TeamID { get; set; }
		public string TeamName { get; set; }
		public string TeamLogoFile { get; set; }

		/// <summary>
		/// TeamLogoFile must be non-null here, because it is trimmed before being appended to the
		/// folder prefix.
		/// </summary>
		public string TeamLogoUrl
		{
			get
			{
				return SiteSettings.TeamLogosFolder + TeamLogoFile.Trim();
			}
		}

		public int FAABFundsAvailable { get; set; }

		public bool Chopped { get; set; }

		public int ChoppedLeagueWeek { get; set;  }
		public int ChoppedNFLWeek { get; set;  }

		/// <summary>
		/// Null, empty or whitespace-only logo names count as no logo, and NoTeamLogo is always the
		/// opposite of this value.
		/// </summary>
		public bool ShowTeamLogo
		{
			get
			{
				return !string.IsNullOrWhiteSpace(TeamLogoFile);
			}
		}
		public bool NoTeamLogo
		{
			get
			{
				return string.IsNullOrWhiteSpace(TeamLogoFile);
			}
		}

		public string UserInitials { get; set; }

		public Color TeamBackgroundColor
		{
			get
			{
				if (UsersTeam)
				{
					return (Color)Application.Current.Resources["BlueBackground"];
				}
				else
				{
					return (Color)Application.Current.Resources["PlainBackground"];
				}
			}
		}
	}
}
