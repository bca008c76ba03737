/*
 * Holds a newly registered user's profile for a registration event. Birth date and the email and
 * push subscription choices are kept as strings, so any parsing or formatting of them happens
 * wherever they are produced or read.
 */
using System;

namespace Guillotine.Shared.Models
{
	public class UserRegistrationEvent
	{
        public int SiteUserID { get; set; }
        public DateTime CreationDate { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Dob { get; set; }
        public string City { get; set; }
        public string Gender { get; set; }
        public string EmailSubscribe { get; set; }
        public string PushSubscribe { get; set; }
        public string Country { get; set; }
        public string Phone { get; set; }
    }
}
