// Stand-in for Xamarin.Essentials (not served here): the device location, read from GUILLOTINE_LATITUDE / GUILLOTINE_LONGITUDE.
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum GeolocationAccuracy
    {
        Medium,
        Best
    }

    public class GeolocationRequest
    {
        public GeolocationRequest()
        {
        }

        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            DesiredAccuracy = accuracy;
            Timeout = timeout;
        }

        public GeolocationAccuracy DesiredAccuracy { get; set; } = GeolocationAccuracy.Medium;

        public TimeSpan Timeout { get; set; }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }

    public static class Geolocation
    {
        // No fix is known when the variables are unset or unreadable: both calls then return null.
        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult(ReadLocation());

        /// <summary>
        /// The request's accuracy and timeout are ignored, and the same environment reading comes
        /// back at once. Xamarin.Essentials would ask the device for a fresh fix.
        /// </summary>
        public static Task<Location> GetLocationAsync(GeolocationRequest request) => Task.FromResult(ReadLocation());

        static Location ReadLocation()
        {
            var latitude = Environment.GetEnvironmentVariable("GUILLOTINE_LATITUDE");
            var longitude = Environment.GetEnvironmentVariable("GUILLOTINE_LONGITUDE");
            if (double.TryParse(latitude, NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
                && double.TryParse(longitude, NumberStyles.Float, CultureInfo.InvariantCulture, out var lon)
                && lat >= -90 && lat <= 90 && lon >= -180 && lon <= 180)
            {
                return new Location(lat, lon);
            }
            return null;
        }
    }
}
