/*
 * Holds a session ID and an LTUID as one request object, set together by the constructor in that
 * order.
 */
namespace Guillotine.Shared.Models
{
    public class CommishStartDraftNowInputModel
    {
        public string SessionID { get; set; }

        public string LTUID { get; set; }

        public CommishStartDraftNowInputModel(string sessionID, string ltuid)
        {
            SessionID = sessionID;
            LTUID = ltuid;
        }
    }
}
