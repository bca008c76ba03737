/*
 * Integer result codes: 1 for success, 2 to 4 for specific failures, and 100 for an unknown
 * exception.
 */
namespace Guillotine.Shared.Models
{
    public class UserVerificationResultCode
    {
        public const int OperationSuccessful = 1;
        public const int InvalidSessionID = 2;
        public const int InvalidLTUID = 3;
        public const int ExceptionFormValidationFailed = 4;
		public const int UnknownException = 100;
    }
}
