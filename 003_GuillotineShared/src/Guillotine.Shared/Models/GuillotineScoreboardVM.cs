/*
 * View models for league and team scoreboards hold lists of per-team scores. TeamScoreVM adds
 * display helpers read from application resources. Its CalculateColors must be called with the
 * viewer's team ID and the row count after Rank and TeamID are set, and it fills the rank colors.
 * The style, logo URL and placeholder text are computed on each read.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace Guillotine.Shared.Models
{
    public class LeagueScoreboardVM
    {
        public string LeagueName { get; set; }
        public int LeagueStartNFLWeek { get; set; }
		public int LeagueLastNFLWeek { get; set; }
		public bool ShowFinalFourPlayoffsTotalPoints { get; set; }
        public List<TeamScoreVM> TeamScores { get; set; }

		public LeagueScoreboardVM()
		{
			this.TeamScores = new List<TeamScoreVM>();
		}

		/// <summary>
		/// Stores the given list as passed. Only the parameterless constructor guarantees a
		/// non-null empty list.
		/// </summary>
		public LeagueScoreboardVM( List<TeamScoreVM> teamScores )
		{
			TeamScores = teamScores;
		}
	}

	public class TeamScoreboardVM
	{
		public string LeagueName { get; set; }
		public int LeagueStartNFLWeek { get; set; }
		public int LeagueLastNFLWeek { get; set; }
		public bool CustomTeamLogoSet { get; set; }
		public int Rank { get; set; }
		public List<TeamScoreVM> TeamScores { get; set; }
		public List<PlayerScoreVM> PlayerScores { get; set; }

		public TeamScoreboardVM()
		{
			this.TeamScores = new List<TeamScoreVM>();
			this.PlayerScores = new List<PlayerScoreVM>();
		}

		/// <summary>
		/// Stores both lists as passed, without creating new ones.
		/// </summary>
		public TeamScoreboardVM( List<TeamScoreVM> teamScores, List<PlayerScoreVM> playerScores )
		{
			this.TeamScores = teamScores;
			this.PlayerScores = playerScores;
		}
	}

    public class TeamScoreVM
    {
        public int TeamID { get; set; }
        public string TeamName { get; set; }
        public string TeamLogoFile { get; set; }
		public bool CustomTeamLogoSet { get; set; }
		public int Rank { get; set; }
		public string RankSuffix { get; set; }
		public decimal Points { get; set; }
		public decimal PlayoffsTotalPoints { get; set; }
		public decimal ProjectedPoints { get; set; }
		public int PlayerMinutesRemaining { get; set; }
		public int InPlay { get; set; }
		public int YetToPlay { get; set; }

        public string LogosFolderUrl { get; set; }
        /// <summary>
        /// Built on each read from the shared SiteSettings.TeamLogosFolder plus this team's logo
        /// file name.
        /// </summary>
        public string TeamLogoUrl { get { return SiteSettings.TeamLogosFolder + this.TeamLogoFile; } }
		public bool Zombie { get; set; }
        public bool ShowChopLineAboveTeam { get; set; }
		public bool ShowLifeLineAboveTeam { get; set; }
		/// <summary>
		/// Looked up in Application.Current resources on each read, choosing the zombie style when
		/// Zombie is set.
		/// </summary>
		public Style TeamNameStyle
		{
			get
			{
                if( !Zombie )
				    return (Style)Application.Current.Resources[ "ScoreboardTeam" ];
			    else
				    return (Style)Application.Current.Resources[ "ScoreboardZombieTeam" ];
            }
		}
        public bool ShowLogoReplacement
        {
            get { return !this.CustomTeamLogoSet; }
        }
        /// <summary>
        /// Gives up to two leading characters of the team name for the placeholder logo. "Alpha"
        /// gives "Al", a one-letter name gives that letter, and an empty or null name gives "X".
        /// </summary>
        public string LogoReplacementText
        {
            get
            {
                if( string.IsNullOrEmpty( TeamName ))
                    return "X";

                if( TeamName.Length > 1 )
                    return TeamName.Substring( 0, 2 );
                else
                    return TeamName.Substring( 0, 1 );
            }
        }

		/// <summary>
		/// Same priority order as the standings record. Rank 1 takes the yellow background first,
		/// then the viewer's own team gets its color, then every other team gets a gradient slot at
		/// zero-based index Rank - 1 out of totalItems, so rank 2 of 8 passes 1 and 8.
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
					// Under the dark theme the light background resource is used, and the dark one
					// otherwise, so the viewer's row contrasts with the page.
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
                if( Application.Current.RequestedTheme == OSAppTheme.Dark )
					RankTextColor = ( Color )Application.Current.Resources[ "TextColorLight" ];
                else
					RankTextColor = ( Color )Application.Current.Resources[ "TextColorDark" ];
            }
        }

		/// <summary>
		/// Filled only by CalculateColors, with no change notification.
		/// </summary>
		public Color RankBackgroundColor { get; set; }
		public Color RankTextColor { get; set; }
    }
}
