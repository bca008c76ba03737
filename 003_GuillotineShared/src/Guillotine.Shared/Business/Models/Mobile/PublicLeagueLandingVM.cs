/*
 * Supplies a public league's landing screen with text, links, draft data and prize data. It
 * derives the league's category and format labels from its type ID, team management mode and
 * flags. LeagueFormat picks one format by priority, and LeagueFormatString turns that format into
 * uppercase badge text. The image URL and fee text are joined from the stored fields on each read.
 */
using System;

namespace Guillotine.Shared.Models
{
    public class PublicLeagueLandingVM
    {
        public string LandingImagesUrl { get; set; }
        public int LeagueID { get; set; }
        public string LeagueName { get; set; }
        public string RulesURL { get; set; }
        public string LeagueTypeLabel { get; set; }
        public string LeagueTypeCategory
        {
            get
            {
                // Types 202, 203 and 300 all share the "Super Chop" category; any type not listed
                // gives an empty string rather than a label.
                switch (this.LeagueTypeID)
                {
                    case 200:
                        return "Final Four";
                    case 201:
                        return "Last Man Standing";
                    case 202:
                    case 203:
                    case 300:
                        return "Super Chop";
                    case 204:
                        return "Zombie";
                    default:
                        return String.Empty;
                }
            }
        }
        public string LandingImageFilename { get; set; }
        public string OverviewText { get; set; }
        public string OverviewLink { get; set; }
        public string RulesLink { get; set; }
        public string PrizesLink { get; set; }
        public int NumberOfUnownedTeams { get; set; }
        public int NumberOfTeams { get; set; }
        public bool SlowDraft { get; set; }
        public int DraftPickTimeLimitSS { get; set; }
        public int LeagueTypeID { get; set; }
        public int TeamManagementMode { get; set; }
        public bool SuperChopContestLeague { get; set; }
        public bool WithSecondChanceLeague { get; set; }
        public bool IsFeatured { get; set; }
        public LeagueFormat LeagueFormat
        {
            get
            {
                // Checks run in priority order: IsFeatured beats everything, then
                // SuperChopContestLeague, so a featured super chop league reports Featured.
                if (this.IsFeatured)
                    return LeagueFormat.Featured;
                    
                if (this.SuperChopContestLeague)
                    return LeagueFormat.SuperChop;
                else
                {
                    // Only types 200 and 201 go on to the second-chance and team management
                    // checks; any other type ID gives Unknown whatever its flags.
                    if (this.LeagueTypeID == 200 || this.LeagueTypeID == 201)
                    {
                        // Second chance outranks the management mode, so type 201 with
                        // WithSecondChanceLeague true gives SecondChance whatever
                        // TeamManagementMode is.
                        if (this.WithSecondChanceLeague)
                            return LeagueFormat.SecondChance;
                        else
                        {
                            // Modes 1, 2 and 3 map to Classic, BestBall and OptimalLineup, so type
                            // 200 with no flags and mode 2 gives BestBall. Any other mode gives
                            // Unknown.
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
                    }
                    else
                    {
                        //chop or zombie league
                        return LeagueFormat.Unknown;
                    }
                }
            }
        }
        public string LeagueFormatString
        {
            get
            {
                // Any format without a case here, Unknown included, shows "UNKNOWN".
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
        public int SeasonEndWeek { get; set; }
        public string DraftSpeed { get; set; }
        public int EntryFee { get; set; }
        /// <summary>
        /// "C0" drops the decimals, so a fee of 50 and a label "Chop" give "$50 Chop" in an en-US
        /// culture.
        /// </summary>
        public string EntryFeeAndLeagueType { get { return this.EntryFee.ToString("C0") + " " + this.LeagueTypeLabel; } }
        public string DraftStartDateTime { get; set; }
        public int TotalPrizePool { get; set; }
        /// <summary>
        /// This is plain concatenation with nothing inserted between the parts, so LandingImagesUrl
        /// must end with its own separator.
        /// </summary>
        public string LandingImageSourceUrl { get { return this.LandingImagesUrl + this.LandingImageFilename; } }
    }
}
