/*
 * Integer result codes for bid operations: 1 for success, 2 and 3 for invalid identifiers, and 4
 * to 6 for bidding closed during a processing window.
 */
namespace Guillotine.Shared.Models
{
    public class FAABResultCode
    {
        public const int Success = 1;
        public const int InvalidSessionID = 2;
        public const int InvalidLTUID = 3;
        public const int BiddingClosedWhileProcessingWedNight = 4;
        public const int BiddingClosedWhileProcessingFriNight = 5;
        public const int BiddingClosedWhileProcessingSundayMorning = 6;
    }
}
