/*
 * Integer result codes for withdrawals. Success codes are 1 and 2, and failures sit at 100 and
 * above, at 200 and at 500.
 */
namespace Guillotine.Shared.Models
{
    public class WithdrawalRequestResultCode
    {
        /// <summary>
        /// Shares the value 1 with the next constant.
        /// </summary>
        public const int W9FormCompletedSuccessfully = 1;
        public const int ACHWithdrawalRequestSubmittedSuccessfully = 1;
        public const int CheckWithdrawalRequestSubmittedSuccessfully = 2;
        public const int InvalidSessionID = 100;
        public const int UserNotLoggedIn = 101;
        public const int WithdrawalAmountAboveAccountBalance = 103;
        public const int W9FormRequired = 200;
        public const int CodeException = 500;
    }
}
