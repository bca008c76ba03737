/*
 * Backs the join-league purchase screen. Fee, promo code, credit and insurance values come in as
 * plain properties, and the computed properties derive the total, labels, row heights and
 * formatted currency strings. The promo and insurance flags and the balance are the only
 * properties that raise INotifyPropertyChanged. Their setters also raise the names of the computed
 * properties that depend on them, so bound labels such as the total refresh. The smaller classes
 * after it carry private-league creation and payment data plus option rows for pickers.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Guillotine.Shared.Models
{
	#region models

	public class GuillotineMobile_JoinLeagueVM : INotifyPropertyChanged
    {
        /// <summary>
        /// These backing fields are the only state whose changes are announced. Every other
        /// property is set without notification.
        /// </summary>
        bool insurancePurchased = false;
        bool manualPromoCodeApplied = false;
        decimal userAvailableBalance = 0;

        public int LeagueID { get; set; }
        public string LeagueName { get; set; }
        public string LeagueTypeLabel { get; set; }
        public string LeagueNameWithIDHidden { get; set; }
        public bool SlowDraft { get; set; }
        public int LeagueTypeID { get; set; }
        public int DraftPickTimeLimitSS { get; set; }
        /// <summary>
        /// The seconds are mapped to fixed labels for 60, 120, 3600, 7200 and 21600. Any other
        /// value falls back to raw seconds, so 90 gives "90sec/pick" and 0 gives "0sec/pick".
        /// </summary>
        public string DraftSpeed
        {
            get
            {
                string ret = string.Empty;
                switch(DraftPickTimeLimitSS)
                {
                    case 60:
                        ret = "60sec/pick";
                        break;
                    case 120:
                        ret = "2min/pick";
                        break;
                    case 3600:
                        ret = "1hr/pick";
                        break;
                    case 7200:
                        ret = "2hr/pick";
                        break;
                    case 21600:
                        ret = "6hr/pick";
                        break;
                    default:
                        ret = DraftPickTimeLimitSS.ToString() + "sec/pick";
                        break;
                }

                return ret;
            }
        }
        public int TeamManagementMode { get; set; }
        public bool SuperChopContestLeague { get; set; }
        public bool WithSecondChanceLeague { get; set; }
        public bool IsFeatured { get; set; }

        /// <summary>
        /// Uses the same priority as the contest lobby's LeagueFormat, but keys on LeagueTypeID.
        /// </summary>
        public LeagueFormat LeagueFormat
        {
            get
            {
                if (this.IsFeatured == true)
                {
                    return LeagueFormat.Featured;
                }

                if (this.SuperChopContestLeague == true)
                {
                    return LeagueFormat.SuperChop;
                }

                if (this.LeagueTypeID == 200 || this.LeagueTypeID == 201)
                {
                    if (WithSecondChanceLeague == true)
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

        /// <summary>
        /// Unlike the lobby version, this has no free-entry override and maps only the format.
        /// </summary>
        public string LeagueFormatString
        {
            get
            {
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

        public decimal PrizePool { get; set; }
        public decimal TopPrize { get; set; }
        public string RulesPageUrl { get; set; }
        public string DraftStartDateLabel { get; set; }
        public decimal LeagueEntryFee { get; set; }
        public decimal LeagueEntryFeeAfterCreditsAndPromoCodesApplied { get; set; }
        public decimal InsuranceFee { get; set; }
        public decimal AdminFee { get; set; }
        /// <summary>
        /// Starts from the credited entry fee plus the admin fee. Only while a manual promo is
        /// applied is the reduction subtracted, and the result is clamped at zero. Insurance is
        /// added after the clamp, so the discount never cancels it. Example: 20 + 2 = 22; a
        /// reduction of 25 gives -3, clamped to 0; insurance of 5 then gives a total of 5.
        /// </summary>
        public decimal PurchaseTotalFee
        {
            get
            {
                decimal ret = this.LeagueEntryFeeAfterCreditsAndPromoCodesApplied + AdminFee;
                if (ManualPromoCodeApplied == true)
                {
                    ret -= this.AmountToReduceLeaguePriceWithPromoCodeApplied;
                    if (ret < 0)
                    {
                        ret = 0;
                    }
                }
                if (this.InsurancePurchased == true)
                {
                    ret = ret + InsuranceFee;
                }
                return ret;
            }
        }
        public decimal UserAvailableBalance
        {
            get
            {
                return userAvailableBalance;
            }
            // Raises the formatted name as well, because UserAvailableBalanceFormatted has no
            // setter of its own. HasEnoughFunds is not raised, so a binding to it does not refresh
            // on a balance change.
            set
            {
                if (value != userAvailableBalance)
                {
                    userAvailableBalance = value;
                    NotifyPropertyChanged();
                    NotifyPropertyChanged("UserAvailableBalanceFormatted");
                }
            }
        }
        /// <summary>
        /// Compares the balance against the raw LeagueEntryFee, so admin fee, insurance, credits
        /// and promo reductions do not affect this check.
        /// </summary>
        public bool HasEnoughFunds
        {
            get
            {
                return UserAvailableBalance >= LeagueEntryFee;
            }
        }
        public bool ApplyAvailableCreditToPurchase { get; set; }
        public int CreditTranID { get; set; }
        public string CreditDescription { get; set; }
        public int CreditEntryFee { get; set; }
        public bool ApplyAvailablePromoCodeToPurchase { get; set; }
        public bool ManualEntryPromoCodeAvailableForPurchase { get; set; }
        public string PromoCode { get; set; }
        public int PromoCodeType { get; set; }
        public int PromoCodePrice { get; set; }
        public int PromoPriceAfterPromoCodeApplied { get; set; }
        public bool ManualPromoCodeApplied
        {
            get
            {
                return manualPromoCodeApplied;
            }
            // Its own change is raised only when the value actually differs, but the dependent
            // names are raised on every set. These are hard-coded strings, so renaming any of
            // those properties without updating them silently stops the refresh.
            set
            {
                if (value != manualPromoCodeApplied)
                {
                    manualPromoCodeApplied = value;
                    NotifyPropertyChanged();
                }
                NotifyPropertyChanged("PromoCode");
                NotifyPropertyChanged("ManualPromoCodeEntryEnabled");
                NotifyPropertyChanged("ManualPromoCodeEntryButtonText");
                NotifyPropertyChanged("ManualEntryPromoCodeDescriptionRowHeight");
                NotifyPropertyChanged("ManualPromoCodeDescription");
                NotifyPropertyChanged("PurchaseTotalFee");
                NotifyPropertyChanged("PurchaseTotalFeeFormatted");
            }
        }
        public bool ManualPromoCodeEntryEnabled
        {
            get
            {
                // The inverse of ManualPromoCodeApplied, which keeps code entry locked while a
                // code is applied.
                return !ManualPromoCodeApplied;
            }
        }
        public string ManualPromoCodeEntryButtonText
        {
            get
            {
                if (!ManualPromoCodeApplied)
                {
                    return "Apply";
                }

                return "Remove";
            }
        }
        public int ManualEntryPromoCodeDetailsRowHeight
        {
            get
            {
                return 40;
            }
        }
        /// <summary>
        /// Collapses the description row to 0 until a code is applied, then shows it at 40.
        /// </summary>
        public int ManualEntryPromoCodeDescriptionRowHeight
        {
            get
            {
                if (!ManualPromoCodeApplied)
                {
                    return 0;
                }

                return 40;
            }
        }
        public int ManualEntryPromoCodeSeparatorRowHeight
        {
            get
            {
                return 1;
            }
        }
        /// <summary>
        /// Changes here raise no notification, so set it before ManualPromoCodeApplied. That setter
        /// is what makes PurchaseTotalFee and its formatted text re-read the amount.
        /// </summary>
        public decimal AmountToReduceLeaguePriceWithPromoCodeApplied { get; set; }
        public string ManualPromoCodeDescription { get; set; }
        public bool InsuranceOptionVisible
        {
            get
            {
                // A zero or negative InsuranceFee hides the option.
                return InsuranceFee > 0;
            }
        }
        public string InsuranceDescription
        {
            get
            {
                // "C" uses the current culture's currency format with its default decimals.
                return "Add insurance? (" + this.InsuranceFee.ToString("C") + ")";
            }
        }
        public bool InsurancePurchased
        {
            get
            {
                return insurancePurchased;
            }
            set
            {
                // Only a real change raises notifications, and the total is raised with it because
                // PurchaseTotalFee adds InsuranceFee only while this is true.
                if (value != insurancePurchased)
                {
                    insurancePurchased = value;
                    NotifyPropertyChanged();
                    NotifyPropertyChanged("PurchaseTotalFee");
                    NotifyPropertyChanged("PurchaseTotalFeeFormatted");
                }
            }
        }
        public string PrizePoolFormatted
        {
            get
            {
                // "C0" shows whole currency units with no decimals, while the total and the
                // balance use "C".
                return PrizePool.ToString("C0");
            }
        }
        public string TopPrizeFormatted
        {
            get
            {
                return TopPrize.ToString("C");
            }
        }
        public string LeagueEntryFeeFormatted
        {
            get
            {
                return LeagueEntryFee.ToString("C0");
            }
        }
        public string AdminFeeFormatted
        {
            get
            {
                return AdminFee.ToString("C");
            }
        }
        public string PurchaseTotalFeeFormatted
        {
            get
            {
                return PurchaseTotalFee.ToString("C");
            }
        }
        public string UserAvailableBalanceFormatted
        {
            get
            {
                return UserAvailableBalance.ToString("C");
            }
        }
        public string TeamName { get; set; }

        public string EntryFeeAndLeagueType
        {
            get
            {
                // Formats the fee without decimals and appends the type label, which stays empty
                // if the label is null.
                return LeagueEntryFee.ToString("C0") + " " + LeagueTypeLabel;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name when none is passed. The null
        /// check skips raising when nothing has subscribed.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// Its lists are not created here, so they stay null until a caller or a deserializer sets
    /// them.
    /// </summary>
    public class GuillotineMobile_CreatePrivateLeagueVM
    {
        public decimal PrivateLeagueFee { get; set; }

        public List<GuillotineMobile_CALMEDORLeagueType> LeagueTypes { get; set; }
        public List<StartWeekDetails> StartWeeks { get; set; }
        public List<Lookup> DraftPickTimers { get; set; }

        public string PrivateLeagueFeeFormatted
        {
            get
            {
                return PrivateLeagueFee.ToString("C");
            }
        }
    }

    /// <summary>
    /// Carries the private-league payment data unchanged; its only derived value is the fee
    /// formatted with "C".
    /// </summary>
    public class GuillotineMobile_PrivateLeaguePaymentVM
    {
        public decimal PrivateLeagueFee { get; set; }
        public decimal UserAvailableBalance { get; set; }
        public string LeagueName { get; set; }
        public string CreatorTeamName { get; set; }
        public string JoinLeagueRef { get; set; }
        public bool ExpectedTeamsFewerThanMaxAllowed { get; set; }
        public bool AllowLeagueCreation { get; set; }
        public bool ShowUserMustSavePaymentMethodSection { get; set; }
        public string SavedPaymentMethodStatusMessage { get; set; }
        public string SavedPaymentMethodButtonLabel { get; set; }
        public int ExpectedNumberOfTeams { get; set; }

        public string PrivateLeagueFeeFormatted
        {
            get
            {
                return PrivateLeagueFee.ToString("C");
            }
        }
    }

    public class GuillotineMobile_CALMEDORLeagueType
    {
        public int LeagueTypeID { get; set; }
        public string Name { get; set; }

        public GuillotineMobile_CALMEDORLeagueType()
        {
        }
    }

    public class StartWeekDetails
    {
        public int StartWeek { get; set; }
        public string Description { get; set; }

        public StartWeekDetails()
        {
        }
    }

    public class ExpectedNumberOfTeamsOption
    {
        public int ExpectedNumberOfTeams { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Uses the number's text as the label, so 10 shows as "10".
        /// </summary>
        public ExpectedNumberOfTeamsOption(int numTeams)
        {
            this.ExpectedNumberOfTeams = numTeams;
            this.Description = numTeams.ToString();
        }

        public ExpectedNumberOfTeamsOption(int numTeams, string description)
        {
            this.ExpectedNumberOfTeams = numTeams;
            this.Description = description;
        }
    }

    public class NumTeamsDetails
    {
        public int NumTeams { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Pairs a team count with its display text, both given by the caller.
        /// </summary>
        public NumTeamsDetails(int numTeams, string description)
        {
            this.NumTeams = numTeams;
            this.Description = description;
        }
    }

    #endregion
}
