/*
 * Holds a session, a user, a latitude and longitude as doubles, and a deposit amount as a decimal,
 * all assigned through setters.
 */
namespace Guillotine.Shared.Models
{
    public class UserVerificationInputModel
    {
        public string SessionID { get; set; }

        public int SiteUserID { get; set; }

        public double LocationLatitude { get; set; }

        public double LocationLongitude { get; set; }

        public decimal DepositAmount { get; set; }

        public UserVerificationInputModel()
        {
        }
    }
}
