/*
 * Wraps one processing date and formats it as the abbreviated weekday, abbreviated month and
 * two-digit day, using the current culture's names.
 */
using System;

namespace Guillotine.Shared.Models
{
    public class FAABResultsDate
    {
		public DateTime FAABProcessingDate { get; set; }

		public string FAABProcessingDateFormatted
		{
			get
			{
				return FAABProcessingDate.ToString("ddd MMM dd");
			}
		}

		public FAABResultsDate(DateTime date)
		{
			FAABProcessingDate = date;
		}
    }
}
