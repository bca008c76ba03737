/*
 * Describes one withdrawal request and derives its display text from StatusID, checked against the
 * TranStatus codes, and from the confirmation switch.
 */
using System;

namespace Guillotine.Shared.Models
{
    public class WithdrawalRequest
    {
        public int AccountTranID { get; set; }
        public int SiteUserID { get; set; }
        public string SiteUserEmailAddress { get; set; }
        public int StatusID { get; set; }
        public DateTime TransactionCreationDate { get; set; }
        public DateTime PaymentDate { get; set; }
        public decimal Amount { get; set; }
        public int WithdrawalType { get; set; }
        public Guid WithdrawalRequestGUID { get; set; }
        public DateTime WithdrawalRequestAddedDate { get; set; }
        public bool WithdrawalRequestConfirmedSw { get; set; }
        public DateTime WithdrawalRequestConfirmedDate { get; set; }
        public string WithdrawalRequestConfirmedLabel { get { return (this.WithdrawalRequestConfirmedSw ? "Y" : "N"); } }
        /// <summary>
        /// The resend button shows only while the request is pending and not yet confirmed;
        /// confirming it or any other status hides the button.
        /// </summary>
        public bool ShowResendConfirmationEmailButton { get { return (this.StatusID == TranStatus.Pending && !this.WithdrawalRequestConfirmedSw); } } 
        public string WithdrawalLabelColor
        {
            get
            {
                // Only Completed is orange; pending, credit and any other status are green.
                switch (this.StatusID)
                {
                    case TranStatus.Completed:
                        return "orange";
                    default:
                        return "green";
                }
            }
        }
        public string WithdrawalLabelForMyTeams
        {
            get
            {
                // Amounts use "C2" currency format with two decimals. Codes other than pending and
                // completed show just the amount and a trailing space.
                switch (this.StatusID)
                {
                    case TranStatus.Pending:
                        return this.Amount.ToString("C2") + " Withdrawal Pending";
                    case TranStatus.Completed:
                        return this.Amount.ToString("C2") + " Withdrawal Processed";
                    default:
                        return this.Amount.ToString("C2") + " ";
                }
            }
        }
        public string WithdrawalModalText { get; set; }
        /// <summary>
        /// The format already ends in a space before " ET" is added, so the text is month-day-year,
        /// a 24-hour time, two spaces and "ET". The time is shown as stored, with no time zone
        /// conversion.
        /// </summary>
        public string PaymentDateStr { get { return this.PaymentDate.ToString("MM-dd-yyyy HH:mm ") + " ET"; } }
        public string WithdrawalRequestConfirmedDateStr { get { return this.WithdrawalRequestConfirmedDate.ToString("MM-dd-yyyy HH:mm ") + " ET"; } }
    }
}
