/*
 * Copies every item of the server's report, field by field and in the server's order, into a new
 * expanded item, so the screens get their own objects and not the server's.
 */
namespace Guillotine.Shared.Models
{
    // The constructor GuillotineWebAPIService.GetBiddingDataReportVM calls:
    // builds the expanded report (the rows the bidding-data screens show) from the report the server sends.
    public partial class BiddingDataReportVMExpanded
    {
        /// <summary>
        /// this() runs the parameterless constructor first; the loop then adds to ReportItems, so
        /// that list must exist by this point. A null vm throws when the loop reads vm.ReportItems,
        /// and an empty report leaves ReportItems empty.
        /// </summary>
        public BiddingDataReportVMExpanded(BiddingDataReportVM vm) : this()
        {
            foreach (GuillotineBiddingDataReportItem item in vm.ReportItems)
            {
                // Only the fields listed here are copied; any other member of the expanded item
                // keeps its default value.
                ReportItems.Add(new GuillotineBiddingDataReportItemExpanded
                {
                    PlayerID = item.PlayerID,
                    FirstName = item.FirstName,
                    LastName = item.LastName,
                    PositionCode = item.PositionCode,
                    NFLTeamCode = item.NFLTeamCode,
                    PercentageOwned = item.PercentageOwned,
                    HeadshotFileNameAndExtension = item.HeadshotFileNameAndExtension,
                    AverageWinBidLastWeek = item.AverageWinBidLastWeek,
                    MinWinBidLastWeek = item.MinWinBidLastWeek,
                    MaxWinBidLastWeek = item.MaxWinBidLastWeek,
                    TotalFAABSpentLastWeek = item.TotalFAABSpentLastWeek,
                    AverageWinBidSeason = item.AverageWinBidSeason,
                    MinWinBidSeason = item.MinWinBidSeason,
                    MaxWinBidSeason = item.MaxWinBidSeason,
                    TotalFAABSpentSeason = item.TotalFAABSpentSeason
                });
            }
        }
    }
}
