/*
 * Plain data records hold per-team standings rows for surviving teams, for chopped teams, and for
 * the human and zombie sides, and only the alive record computes anything.
 * GuillotineAliveTeamStandingsRecord.CalculateColors reads its own Rank and TeamID and fills
 * RankBackgroundColor and RankTextColor from resources in Application.Current. It must therefore
 * run after Rank and TeamID are set, and again if either of them or the app theme changes.
 * GuillotineZombieStandings groups the two per-side lists, and both side records build a short
 * owner label from the owner's names.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Guillotine.Shared.Models
{
	public class GuillotineAliveTeamStandingsRecord
    {
        public bool ShowChopLineAboveTeam { get; set; }
		public bool ShowLifeLineAboveTeam { get; set; }
		public int Rank { get; set; }

		/// <summary>
		/// Background is chosen in priority order. Rank 1 always gets the yellow resource, even
		/// when it is the caller's own team; otherwise the caller's team (TeamID equal to myTeamId)
		/// gets a theme-contrasting color; every other team gets a color from
		/// ColorGradient.GetGradientColor with a zero-based index, so rank 4 of 12 passes 3 and 12.
		/// Application.Current must be non-null when this runs.
		/// </summary>
		public void CalculateColors( int myTeamId, int totalItems )
        {
			// Give the leader a yellow background color.
			if( Rank == 1 )
				this.RankBackgroundColor = (Color)Application.Current.Resources[ "SystemYellowLight" ];
            else
            {
				// If this team is the user's team, give it a distinguishing background color.
				if( this.TeamID == myTeamId )
                {
					// The light resource is used under the dark theme and the dark one under any
					// other theme, so the caller's row contrasts with the page.
					if( Application.Current.RequestedTheme == OSAppTheme.Dark )
						RankBackgroundColor = (Color)Application.Current.Resources[ "BackgroundColorLight" ];
                    else
						RankBackgroundColor = (Color)Application.Current.Resources[ "BackgroundColorDark" ];
                }
                else // Give this team a background color that falls within our scoreboard gradient.
					RankBackgroundColor = ColorGradient.GetGradientColor( Rank - 1, totalItems, ( Color )Application.Current.Resources[ "Scoreboard2" ], ( Color )Application.Current.Resources[ "ScoreboardLast" ] );
            }

			// If the team has a yellow rank background, make the text color white.
			if( Rank == 1 )
				RankTextColor = Color.White;
            else
            {
                // Non-leaders follow the same theme inversion for text: the dark theme reads
                // TextColorLight, and any other theme reads TextColorDark.
                if( Application.Current.RequestedTheme == OSAppTheme.Dark )
					RankTextColor = ( Color )Application.Current.Resources[ "TextColorLight" ];
                else
					RankTextColor = ( Color )Application.Current.Resources[ "TextColorDark" ];
            }
        }

		/// <summary>
		/// Set only by CalculateColors, as plain auto-properties with no change notification, so a
		/// bound view picks up new values only when it rebinds.
		/// </summary>
		public Color RankBackgroundColor { get; set; }
		public Color RankTextColor { get; set; }
		public int LeagueID { get; set; }
		public int TeamID { get; set; }
		public string TeamName { get; set; }
		public decimal TotalPoints { get; set; }
		public decimal AveragePointsPerWeek { get; set; }
        public int FAABFundsAvailable { get; set; }
		public int NumberOfNearMisses { get; set; }
		public int Wins { get; set; }
	}

	public class GuillotineChoppedTeamStandingsRecord
	{
		public int LeagueID { get; set; }
		public int TeamID { get; set; }
		public string TeamName { get; set; }
		public int LeagueWeek { get; set; }
		public int NFLWeek { get; set; }
		public decimal PointsScoreForWeek { get; set; }
		public decimal PointsScoreForSeason { get; set; }
		public decimal AveragePointsPerWeek { get; set; }
		public int FAABFundsAvailable { get; set; }
		public int NumberOfNearMisses { get; set; }
		public int Wins { get; set; }
	}

	public class GuillotineZombieStandings
	{
		public List<GuillotineHumanTeamStandings> HumanTeams { get; set; }
		public List<GuillotineZombieTeamStandings> ZombieTeams { get; set; }

		/// <summary>
		/// Both lists start empty rather than null, so callers can add to them or enumerate them
		/// right after construction.
		/// </summary>
		public GuillotineZombieStandings()
		{
			HumanTeams = new List<GuillotineHumanTeamStandings>();
			ZombieTeams = new List<GuillotineZombieTeamStandings>();
		}
	}

	public class GuillotineHumanTeamStandings
	{
		public int LeagueID { get; set; }
		public int TeamID { get; set; }
		public string TeamName { get; set; }
		public string OwnerEmailAddress { get; set; }
		public string OwnerFirstName { get; set; }
		public string OwnerLastName { get; set; }
		public decimal PointsScoreForWeek { get; set; }
		public decimal TotalPoints { get; set; }
		public decimal AveragePointsPerWeek { get; set; }
		public int FAABFundsAvailable { get; set; }
		public int NumberOfNearMisses { get; set; }
		public bool NearMissThisWeek { get; set; }
        /// <summary>
        /// Joins the first name with the first letter of the last name. First "Ann" and last "Bell"
        /// give "Ann B"; only a last name gives "B"; only a first name gives "Ann" because the
        /// trailing space is trimmed; neither gives an empty string.
        /// </summary>
        public string OwnerFirstNameAndLastNameInitial
        {
            get
            {
                string ownerName = string.Empty;
                if( !string.IsNullOrEmpty( OwnerFirstName ))
                    ownerName = OwnerFirstName + " ";
                if( !string.IsNullOrEmpty( OwnerLastName ))
                    ownerName += OwnerLastName.Substring( 0, 1 );
                return ownerName.Trim();
            }
        }
        public int HumansInfected { get; set; }
		public int Wins { get; set; }
	}

	public class GuillotineZombieTeamStandings
	{
		public int LeagueID { get; set; }
		public int TeamID { get; set; }
		public string TeamName { get; set; }
		public int LeagueWeek { get; set; }
		public int NFLWeek { get; set; }
		public string OwnerEmailAddress { get; set; }
		public string OwnerFirstName { get; set; }
		public string OwnerLastName { get; set; }
		public decimal PointsScoreForWeek { get; set; }
		public decimal PointsScoreForSeason { get; set; }
		public decimal AveragePointsPerWeek { get; set; }
		public int FAABFundsAvailable { get; set; }
		public int NumberOfNearMisses { get; set; }
        /// <summary>
        /// Built the same way as on the human record: first name plus a space, then the last name's
        /// first letter, trimmed so a missing part leaves no stray space.
        /// </summary>
        public string OwnerFirstNameAndLastNameInitial
        {
            get
            {
                string ownerName = string.Empty;
                if (!string.IsNullOrEmpty(OwnerFirstName))
                    ownerName = OwnerFirstName + " ";
                if (!string.IsNullOrEmpty(OwnerLastName))
                    ownerName += OwnerLastName.Substring(0, 1);
                return ownerName.Trim();
            }
        }
        public int InfectionWeek { get; set; }
		public int HumansInfected { get; set; }
		public int Wins { get; set; }
	}
}
