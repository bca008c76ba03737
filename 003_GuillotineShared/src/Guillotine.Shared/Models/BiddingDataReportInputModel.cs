/*
 * Carries an LTUID and a session ID as one request object. The constructor takes LTUID first.
 */
namespace Guillotine.Shared.Models
{
    public class BiddingDataReportInputModel
    {
        public string LTUID { get; set; }

        public string SessionID { get; set; }

        public BiddingDataReportInputModel(string ltuid, string sessionID)
        {
            LTUID = ltuid;
            SessionID = sessionID;
        }
    }
}
