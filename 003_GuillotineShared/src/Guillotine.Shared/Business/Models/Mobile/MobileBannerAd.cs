/*
 * Describes a banner ad shown in a carousel: the image to load, the action it triggers and the
 * state of that action's target. It also builds a countdown label to its end date.
 */
using System;

namespace Guillotine.Shared.Models
{
    public class MobileBannerAd
    {
        public int MobileBannerAdID { get; set; }
        public int CarouselID { get; set; }
        public string Description { get; set; }
        public string ImageFileName { get; set; }
        /// <summary>
        /// Joins the SiteSettings folder path with the trimmed file name.
        /// </summary>
        public string ImageUrl { get { return SiteSettings.BannerAdsImagesFolder + ImageFileName.Trim(); } }
        public int ActionType { get; set; }
        public string ActionParameter1 { get; set; }
        public DateTime EffectiveStartDate { get; set; }
        public DateTime EffectiveEndDate { get; set; }
        public int SortOrder { get; set; }
        public int UnownedTeamsInActionTarget { get; set; }
        public bool TargetLeagueContestHasOpenTeams { get; set; }
        public bool TargetIsSuperChopContest { get; set; }
        public bool ActionTargetIsActive { get; set; }
        public bool ActionTargetIsSlowDraft { get; set; }
        public DateTime ActionTargetDraftStartDateTime { get; set; }

        public string TimeDifference
        {
            get
            {
                // DateTime.Now is local time, so EffectiveEndDate is compared as a local time.
                TimeSpan difference = this.EffectiveEndDate - DateTime.Now;

                int days = difference.Days;
                int hours = difference.Hours;
                int minutes = difference.Minutes;

                string result = "";

                // Each part is shown only when it is positive, so zero parts are skipped: 1 day, 0
                // hours and 5 minutes give "EXPIRES 1D 5M". Once the end date has passed, every
                // part is zero or negative and the label is empty. The same happens with under a
                // minute left.
                if(days > 0)
                {
                    result += string.Format("{0}D ", days);
                }
                if(hours > 0)
                {
                    result += string.Format("{0}H ", hours);
                }
                if(minutes > 0)
                {
                    result += string.Format("{0}M", minutes);
                }

                if (String.IsNullOrWhiteSpace(result))
                    return "";
                else
                    return "EXPIRES " + result.Trim();
            }
        }
    }
}
