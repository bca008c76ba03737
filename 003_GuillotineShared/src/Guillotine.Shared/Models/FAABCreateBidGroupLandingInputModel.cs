/*
 * Holds an LTUID and a session ID; the constructor takes the LTUID first.
 */
namespace Guillotine.Shared.Models
{
    public class FAABCreateBidGroupLandingInputModel
    {
        public string SessionID { get; set; }

        public string LTUID { get; set; }

        public FAABCreateBidGroupLandingInputModel(string ltuid, string sessionID)
        {
            LTUID = ltuid;
            SessionID = sessionID;
        }
    }
}
