/*
 * Turns one contest-lobby league row into the values a Xamarin.Forms screen binds to. The league
 * arrives mostly as raw strings and flags; computed properties parse the strings, classify the
 * league into a LeagueFormat, build labels, and pick icons and colours. The icon and colour
 * properties read Application.Current, its RequestedTheme and its resource dictionary, so they
 * only work while a Xamarin.Forms application is running. Nothing raises change notifications, so
 * a bound view reads each computed value only when it binds.
 */
using System;
using Xamarin.Forms;

namespace Guillotine.Shared.Models
{
	#region models

	public class GuillotineMobile_ContestLobbyLeague
    {
        public int LeagueID { get; set; }
        public int CALMEDORLeagueTypeID { get; set; }
        public int DraftSpeedInSeconds { get; set; }
        public bool SuperChopContestLeague { get; set; }
        public string LeagueName { get; set; }
        public string DraftStartDate { get; set; }
        /// <summary>
        /// Parses DraftStartDate with RoundtripKind, so an ISO 8601 string ending in "Z" comes back
        /// as UTC and one with no zone comes back unspecified. A null or unparseable string gives
        /// DateTime.MinValue instead of throwing, so callers must treat MinValue as "no date".
        /// </summary>
        public DateTime DraftStartDateTime
        {
            get
            {
                if (DateTime.TryParse(DraftStartDate, null, System.Globalization.DateTimeStyles.RoundtripKind, out DateTime ret))
                {
                    return ret;
                }

                return DateTime.MinValue;
            }
        }
        public string DraftStartDetails { get; set; }
        public string LeagueTypeCategory { get; set; }
        public string DraftSpeedCategory { get; set; }
        public string LeagueTypeAndSpeedLabel
        {
            get
            {
                // A null category concatenates as empty, so "Slow" with a null type gives " /
                // Slow".
                return LeagueTypeCategory + " / " + DraftSpeedCategory;
            }
        }
        public int TeamManagementMode { get; set; }
        public bool WithSecondChanceLeague { get; set; }
        public int SecondChanceLeagueConfigurationID { get; set; }
        public bool IsFeatured { get; set; }

        /// <summary>
        /// Checks run in a fixed priority: Featured beats SuperChop, which beats every type-based
        /// result. Only league types 200 and 201 are classified further, with SecondChance winning
        /// over the management mode. Example: type 201, no flags, TeamManagementMode 2 gives
        /// BestBall. Type 200 with mode 4, or any other type with no flags, gives Unknown.
        /// </summary>
        public LeagueFormat LeagueFormat
        {
            get
            {
                if(this.IsFeatured == true)
                {
                    return LeagueFormat.Featured;
                }

                if(this.SuperChopContestLeague == true)
                {
                    return LeagueFormat.SuperChop;
                }

                if(this.CALMEDORLeagueTypeID == 200 || this.CALMEDORLeagueTypeID == 201)
                {
                    if(WithSecondChanceLeague == true)
                    {
                        return LeagueFormat.SecondChance;
                    }

                    switch (this.TeamManagementMode)
                    {
                        case 1:
                            return LeagueFormat.Classic;
                        case 2:
                            return LeagueFormat.BestBall;
                        case 3:
                            return LeagueFormat.OptimalLineup;
                        default:
                            return LeagueFormat.Unknown;
                    }
                }

                return LeagueFormat.Unknown;
            }
        }

        public string LeagueFormatString
        {
            get
            {
                // The free-entry check comes before the format, so a featured league whose
                // EntryFee is exactly "$0" still shows "FREE ENTRY". The match is an exact string
                // comparison, so "0" or "$0.00" does not count.
                if (EntryFee == "$0")
                {
                    return "FREE ENTRY";
                }

                switch (this.LeagueFormat)
                {
                    case LeagueFormat.Featured:
                        return "FEATURED";
                    case LeagueFormat.Classic:
                        return "CLASSIC";
                    case LeagueFormat.BestBall:
                        return "BEST BALL";
                    case LeagueFormat.OptimalLineup:
                        return "OPTIMAL LINEUP";
                    case LeagueFormat.SecondChance:
                        return "SECOND CHANCE";
                    case LeagueFormat.SuperChop:
                        return "SUPER CHOP";
                    default:
                        return "UNKNOWN";
                }
            }
        }

        public int PrizePoolInt
        {
            get
            {
                // Int32.TryParse with default styles accepts only a plain integer, optionally
                // signed and padded with spaces. Any other text, including null or text with a
                // currency symbol or decimals, falls back to 0.
                if (Int32.TryParse(PrizePool, out int ret))
                {
                    return ret;
                }

                return 0;
            }
        }

        public string PrizePool { get; set; }
        public string PrizePoolDescription
        {
            get
            {
                return PrizePool + " Prize Pool";
            }
        }

        /// <summary>
        /// The theme is checked first and then the league type. Type 201 gets the LMS icon and
        /// every other type, including 0, gets the FF icon, in the matching dark or light variant.
        /// </summary>
        public string PlayoffFormatIconSource
        {
            get
            {
                if(Application.Current.RequestedTheme == OSAppTheme.Dark)
                {
					if (this.CALMEDORLeagueTypeID != 201)
					{
						return "fl_icon_FF_Dark.png";
					}
					else
					{
						return "fl_icon_LMS_Dark.png";
					}
				}

                if (this.CALMEDORLeagueTypeID != 201)
                {
                    return "fl_icon_FF_Light.png";
                }
                else
                {
                    return "fl_icon_LMS_Light.png";
                }
			}
        }

        /// <summary>
        /// Only the exact, case-sensitive value "Fast" picks the fast-draft icon. Null, "fast" or
        /// any other category gets the slow-draft icon.
        /// </summary>
        public string DraftIconSource
        {
            get
            {
                if (Application.Current.RequestedTheme == OSAppTheme.Dark)
                {
					if (this.DraftSpeedCategory != "Fast")
					{
						return "fl_icon_SlowDraft_Dark.png";
					}
					else
					{
						return "fl_icon_FastDraft_Dark.png";
					}
				}

                if (this.DraftSpeedCategory != "Fast")
                {
                    return "fl_icon_SlowDraft_Light.png";
                }
                else
                {
                    return "fl_icon_FastDraft_Light.png";
                }
			}
        }

        public int EntryFeeInt
        {
            get
            {
                // Parses the same way as PrizePoolInt, so any EntryFee that is not a plain
                // integer, such as "$0", yields 0.
                if (Int32.TryParse(EntryFee, out int ret))
                {
                    return ret;
                }

                return 0;
            }
        }
        public string EntryFee { get; set; }
        public int NumberOfOwnedTeams { get; set; }
        public int NumberOfTeams { get; set; }
        public string NumberOfFilledTeamsDesc { get; set; }
        /// <summary>
        /// Returns the percentage of seats owned. Multiplying by 100.0 forces floating-point
        /// division, so 5 of 12 gives about 41.67 rather than 0. A league with zero or negative
        /// NumberOfTeams reports 100 instead of dividing by zero.
        /// </summary>
        public decimal TeamOwnershipProgressValue
        {
            get
            {
                if (NumberOfTeams > 0)
                {
                    return Convert.ToDecimal(NumberOfOwnedTeams * 100.0 / NumberOfTeams);
                }
                else
                {
                    return 100;
                }
            }
        }
        public bool UserCanJoinLeague { get; set; }

        /// <summary>
        /// Turns red when four or fewer seats remain open. For example, 12 teams with 9 owned
        /// leaves 3, which is red. The difference can be negative if owned exceeds total, and that
        /// is red too. Otherwise the text colour follows the theme. Each colour is looked up by key
        /// and cast to Color, so the app's resources must define these keys as colours.
        /// </summary>
        public Color TeamCounterColor
        {
            get
            {
                if (NumberOfTeams - NumberOfOwnedTeams <= 4)
                {
                    return (Color)Xamarin.Forms.Application.Current.Resources["SystemRedLight"];
                }
                else
                {
                    if(Application.Current.RequestedTheme == OSAppTheme.Dark)
                    {
                        return (Color)Xamarin.Forms.Application.Current.Resources["TextColorDark"];
                    }

                    return (Color)Xamarin.Forms.Application.Current.Resources["TextColorLight"];
                }
            }
        }

        /// <summary>
        /// Uses the same threshold and colour keys as TeamCounterColor, so both labels change
        /// colour together.
        /// </summary>
        public Color TeamOfCounterColor
        {
            get
            {
                if (NumberOfTeams - NumberOfOwnedTeams <= 4)
                {
                    return (Color)Xamarin.Forms.Application.Current.Resources["SystemRedLight"];
                }
                else
                {
                    if (Application.Current.RequestedTheme == OSAppTheme.Dark)
                    {
                        return (Color)Xamarin.Forms.Application.Current.Resources["TextColorDark"];
                    }

                    return (Color)Xamarin.Forms.Application.Current.Resources["TextColorLight"];
                }
            }
        }
    }

    #endregion
}
