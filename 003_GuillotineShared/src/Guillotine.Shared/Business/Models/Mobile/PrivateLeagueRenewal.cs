/*
 * Holds the state of renewing a private league for a new season. It carries the previous and new
 * league identifiers, the settings to carry over, the price and promo, and the flags that decide
 * whether the creation and payment steps are shown.
 */
namespace Guillotine.Shared.Models
{
    public class PrivateLeagueRenewal
    {
        public int RenewalID { get; set; }
        public string RenewalRef { get; set; }
        public int PreviousSeasonLeagueID { get; set; }
        public int RenewalStatus { get; set; }
        public string PromoCode { get; set; }
        public int PromoPrice { get; set; }
        public string NewGuillotinePrivateLeagueID { get; set; }
        public string NewGuillotinePrivateLeagueJoinLeagueRef { get; set; }
        public int NewLeagueID { get; set; }
        public int NewLeagueCommishLTUID { get; set; }
        public GuillotinePrivateLeague LeagueSettingsForLeagueToRenew { get; set; }
        public decimal PrivateLeagueRenewalPrice { get; set; }
        /// <summary>
        /// "C" formats with the current culture's currency symbol and, by default, two decimals, so
        /// 25 gives "$25.00" in an en-US culture.
        /// </summary>
        public string PrivateLeagueFeeFormatted { get { return this.PrivateLeagueRenewalPrice.ToString("C"); } }
        public bool ExpectedTeamsFewerThanMaxAllowed { get; set; }
        public bool AllowLeagueCreation { get; set; }
        public bool ShowUserMustSavePaymentMethodSection { get; set; }
        public string SavedPaymentMethodStatusMessage { get; set; }
        public string SavedPaymentMethodButtonLabel { get; set; }
        public int ExpectedNumberOfTeams { get; set; }
    }
}
