/*
 * Turns a date string into a short label for its distance from the current local time, such as
 * 45M, 3H, 12D, 2MO or 1Y.
 */
using System;
using System.Net.NetworkInformation;
using Guillotine.Shared.Models;

namespace Guillotine.Utilities
{
	public static class TortaFenExtensions
    {
        public static string TimeAgo(string date)
        {
            var dateVal = Convert.ToDateTime(date);
            // The absolute value makes future dates read like past ones, and a string that Convert
            // cannot parse throws FormatException.
            var diff = Math.Abs((DateTime.UtcNow.ToLocalTime() - dateVal).TotalMinutes);
            string message;

            if (diff < 60)
            {
                message = $"{Math.Round(diff)}M";
            }
            else if (diff < 1300)
            {
                // Math.Round uses banker's rounding, so 90 minutes gives 1.5 → 2H and 150 minutes
                // gives 2.5 → 2H.
                message = $"{Math.Round(diff / 60)}H";
            }
            else if (diff < 2600)
            {
                message = $"1D";
            }
            else if (diff < 43829)
            {
                message = $"{Math.Round(diff / 1440)}D";
            }
            else if (diff < 84620)
            {
                message = "1MO";
            }
            else if (diff < 439830)
            {
                message = $"{Math.Round(diff / 43800)}MO";
            }
            else
            {
                message = $"1Y";
            }

            return message;
        }
    }
}
