/*
 * Plain data holders with settable properties and no logic apart from one derived string. List and
 * nested-object properties start as empty instances, so a model made with new can be read without
 * null checks before any data arrives.
 */
using System;
using System.Collections.Generic;

namespace Guillotine.Shared.Models
{
    // Account, payment and notification models the server returns through GuillotineWebAPIService;
    // members are the ones their users read.

    public class RegistrationViewModel
    {
        /// <summary>
        /// Both lists start empty, so a picker bound to them shows no items rather than failing
        /// when the server leaves them out.
        /// </summary>
        public List<Lookup> States { get; set; } = new List<Lookup>();
        public List<Lookup> Countries { get; set; } = new List<Lookup>();
    }

    public class AddFundsViewModel
    {
        public string Message { get; set; }
        public bool Status { get; set; }
        public int ResultCode { get; set; }
        /// <summary>
        /// Money is kept as decimal, so amounts like 10.10 stay exact instead of picking up binary
        /// rounding.
        /// </summary>
        public decimal UserAccountBalance { get; set; }
        /// <summary>
        /// The card, state, country and expiry-month lists all start empty, for the same reason as
        /// the lookups above.
        /// </summary>
        public List<Lookup> CreditCards { get; set; } = new List<Lookup>();
        public List<Lookup> States { get; set; } = new List<Lookup>();
        public List<Lookup> Countries { get; set; } = new List<Lookup>();
        public List<Lookup> CreditCardExpiryMonths { get; set; } = new List<Lookup>();
        public bool CCInfoFound { get; set; }
        /// <summary>
        /// The card details are strings, so any formatting or masking comes from the server's
        /// values as sent.
        /// </summary>
        public string CardType { get; set; }
        public string CardNumber { get; set; }
        public string CardExpiryMonth { get; set; }
        public string CardExpiryYear { get; set; }
    }

    public class MyAccountVM
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string EmailAddress { get; set; }
        public string DisplayName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string ZIP { get; set; }
        public string PhoneNumber { get; set; }
        public string UserInitials { get; set; }
        /// <summary>
        /// These three counts are whole numbers and default to 0 when the server sends none.
        /// </summary>
        public int ActiveLeagues { get; set; }
        public int Eliminations { get; set; }
        public int Survivals { get; set; }
        public List<Lookup> States { get; set; } = new List<Lookup>();
        public List<Lookup> Countries { get; set; } = new List<Lookup>();
    }

    public class TSEVOUserVerification
    {
        public bool Verified { get; set; }
        /// <summary>
        /// UserInfo starts as an empty TSEVOUserDetails, so reading UserInfo.FirstName on a fresh
        /// instance returns null instead of throwing.
        /// </summary>
        public TSEVOUserDetails UserInfo { get; set; } = new TSEVOUserDetails();
        public List<Lookup> States { get; set; } = new List<Lookup>();
        public List<Lookup> Countries { get; set; } = new List<Lookup>();
    }

    public class TSEVOUserDetails
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string StateCode { get; set; }
        public string CountryCode { get; set; }
        public string PostalCode { get; set; }
        public string PhoneNumber { get; set; }
        public string DateOfBirth { get; set; }
    }

    public class PromoCodeValidationResponse
    {
        /// <summary>
        /// When IsValid is false, InvalidReason holds the text to show, and the amount below is not
        /// meant to be applied.
        /// </summary>
        public bool IsValid { get; set; }
        public string InvalidReason { get; set; }
        public string PromoCode { get; set; }
        public string PromoCodeDescription { get; set; }
        /// <summary>
        /// A decimal reduction of the league price, kept exact like the other money fields.
        /// </summary>
        public decimal AmountToReduceLeaguePriceWithPromoCodeApplied { get; set; }
    }

    public class UserActivityFeedVM
    {
        /// <summary>
        /// Starts empty, so a feed with no activities gives an empty list rather than null.
        /// </summary>
        public List<UserActivityItem> UserActivities { get; set; } = new List<UserActivityItem>();
    }

    public class UserActivityItem
    {
        public int ActivityFeedEventID { get; set; }
        /// <summary>
        /// The full date and time of the activity; the row template shows only its time, and the
        /// grouping string below shows only its day.
        /// </summary>
        public DateTime ActivityDateTime { get; set; }
        public string ActivityTitle { get; set; }
        public string LeagueName { get; set; }
        public string TeamName { get; set; }
        public string NotificationText { get; set; }

        // The notifications list is grouped by the day of the activity.
        public string ActivityDateGroupString => ActivityDateTime.ToString("dddd, MMMM d");
    }

    public class ActionNotification
    {
        public int ActionNotificationID { get; set; }
        public int ActionNotificationTypeCode { get; set; }
        public string LTUID { get; set; }
        public string NotificationTitle { get; set; }
        public string NotificationText { get; set; }
    }
}
