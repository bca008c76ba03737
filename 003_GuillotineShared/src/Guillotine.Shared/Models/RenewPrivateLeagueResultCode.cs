/*
 * Integer result codes for renewal: 1 for success, 2 and 3 for invalid identifiers, and 4 for
 * insufficient funds.
 */
namespace Guillotine.Shared.Models
{
    public class RenewPrivateLeagueResultCode
    {
        public const int Success = 1;
        public const int InvalidSessionID = 2;
        public const int InvalidPreviousSeasonLTUID = 3;
        public const int InsufficientFunds = 4;
    }
}
