using Guillotine.Shared.Models;
using System;
using System.Threading.Tasks;

namespace Guillotine.Services
{
    // The app hands the signed-in user's registration event to its
    // analytics service after launch; no analytics service is reachable here, so the event is written to the log.
    public static class Analytics
    {
        public static Task SendUserRegistrationEventAsync(UserRegistrationEvent registrationEvent)
        {
            if (registrationEvent != null)
            {
                Console.WriteLine("Analytics: user registration event for user " + registrationEvent.SiteUserID + " (" + registrationEvent.Email + ", registered " + registrationEvent.CreationDate.ToString("yyyy-MM-dd") + ")");
            }

            return Task.CompletedTask;
        }
    }
}
