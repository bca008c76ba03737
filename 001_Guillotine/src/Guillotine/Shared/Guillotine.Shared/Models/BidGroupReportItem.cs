/*
 * One report row pairing a team with the winning team and bid.
 */
namespace Guillotine.Shared.Models
{
    public class BidGroupReportItem
    {
        public string TeamName { get; set; }
        public string WinningTeamName { get; set; }
        public decimal? Bid { get; set; }
    }
}
