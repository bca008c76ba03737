/*
 * Withdrawal request built by choice of constructor: session only, amount with type, an account
 * payment with account and routing numbers, a mailed payment with an address, or a lookup by
 * account transaction ID. The account and address constructors each set some of the other form's
 * fields to empty strings rather than leaving them null.
 */
namespace Guillotine.Shared.Models
{
    public class WithdrawalRequestInputModel
    {
        public string SessionID { get; set; }

        /// <summary>
        /// A decimal keeps money amounts exact, without binary floating-point rounding.
        /// </summary>
        public decimal Amount { get; set; }

        public int WithdrawalType { get; set; }

        public string Address1 { get; set; }

        public string Address2 { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string Country { get; set; }

        public string Zip { get; set; }

        public string AccountNumber { get; set; }

        public string RoutingNumber { get; set; }

        public int WithdrawalRequestAccountTranID { get; set; }

        public WithdrawalRequestInputModel()
        {
        }

        public WithdrawalRequestInputModel(string sessionID)
        {
            SessionID = sessionID;
        }

        /// <summary>
        /// AccountNumber, RoutingNumber and all address fields stay null here.
        /// </summary>
        public WithdrawalRequestInputModel(string sessionID, decimal amount, int withdrawalType)
        {
            SessionID = sessionID;
            Amount = amount;
            WithdrawalType = withdrawalType;
        }

        public WithdrawalRequestInputModel(string sessionID, decimal amount, int withdrawalType, string accountNumber, string routingNumber)
        {
            SessionID = sessionID;
            Amount = amount;
            WithdrawalType = withdrawalType;
            AccountNumber = accountNumber;
            RoutingNumber = routingNumber;
            Address1 = string.Empty;
            Address2 = string.Empty;
            City = string.Empty;
            State = string.Empty;
            Zip = string.Empty;
        }

        public WithdrawalRequestInputModel(string sessionID, decimal amount, int withdrawalType, string address1, string address2, string city, string state, string country, string zip)
        {
            SessionID = sessionID;
            Amount = amount;
            WithdrawalType = withdrawalType;
            AccountNumber = string.Empty;
            RoutingNumber = string.Empty;
            Address1 = address1;
            Address2 = address2;
            City = city;
            State = state;
            Country = country;
            Zip = zip;
        }

        /// <summary>
        /// Sets only the session and the transaction ID; Amount and WithdrawalType stay 0.
        /// </summary>
        public WithdrawalRequestInputModel(string sessionID, int accountTranID)
        {
            SessionID = sessionID;
            WithdrawalRequestAccountTranID = accountTranID;
        }
    }
}
