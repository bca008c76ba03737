/*
 * Holds the base addresses for banner-ad images, player headshots and team logos in static
 * properties shared across the app. A settings view model delivered at runtime can overwrite them
 * through UpdateSiteSettings.
 */
namespace Guillotine.Shared.Models
{
    public class SiteSettings
    {
        public SiteSettings()
        {
        }

        /// <summary>
        /// These static defaults apply until UpdateSiteSettings replaces them, and any change is
        /// visible everywhere at once.
        /// </summary>
        public static string BannerAdsImagesFolder { get; set; } = "https://dev.example/images/ads/";
        public static string PlayerHeadshotsFolder { get; set; } = "https://leagues.example/images/players/";
        public static string TeamLogosFolder { get; set; } = "https://leagues.example/";
    }

    public class GuillotineApplicationSettingsViewModel
    {
        public decimal XamarinAppVersion { get; set; }
        public string BannerAdsImagesFolder { get; set; }
        public string PlayerHeadshotsFolder { get; set; }
        public string TeamLogosFolder { get; set; }

        /// <summary>
        /// Copies only non-empty folders, so a null or empty field in the payload keeps the current
        /// value instead of blanking it.
        /// </summary>
        public void UpdateSiteSettings()
        {
            if (!string.IsNullOrEmpty(BannerAdsImagesFolder)) { SiteSettings.BannerAdsImagesFolder = BannerAdsImagesFolder; }
            if (!string.IsNullOrEmpty(PlayerHeadshotsFolder)) { SiteSettings.PlayerHeadshotsFolder = PlayerHeadshotsFolder; }
            if (!string.IsNullOrEmpty(TeamLogosFolder)) { SiteSettings.TeamLogosFolder = TeamLogosFolder; }
        }
    }
}
