/*
 * Holds the data for a FAAB results view: the processing dates, the report date, the report rows
 * and three player detail strings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Guillotine.Shared.Models
{
	public class FAABResultsVM
	{
		public List<FAABResultsDate> FAABProcesingDates { get; set; }
		public DateTime FAABReportDate { get; set; }
		public List<BidGroupReportItem> ReportItems { get; set; }
		public string InjuryStatus { get; set; }
		public string NextGameOpponent { get; set; }
		public string NextGameKickoff { get; set; }

		public FAABResultsVM()
		{
			FAABProcesingDates = new List<FAABResultsDate>();
			ReportItems = new List<BidGroupReportItem>();
		}

        /// <summary>
        /// Stores the caller's list reference itself rather than a copy. ReportItems is not set
        /// here, so it stays null until assigned.
        /// </summary>
        public FAABResultsVM(List<FAABResultsDate> processingDates)
        {
			FAABProcesingDates = processingDates;
        }
	}
}
