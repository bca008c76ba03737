/*
 * Holds personal details for a user update. All are strings except the user ID, and they are
 * filled through setters after the empty constructor. Dob is plain text, so its format is whatever
 * the caller writes.
 */
namespace Guillotine.Shared.Models
{
    public class UpdateSiteUserDetailsInputModel
    {
        public string SessionID { get; set; }

        public int SiteUserID { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string AddressLine1 { get; set; }

        public string AddressLine2 { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string Zip { get; set; }

        public string Country { get; set; }

        public string Dob { get; set; }

        public string PhoneNumber { get; set; }

        public UpdateSiteUserDetailsInputModel()
        {
        }
    }
}
