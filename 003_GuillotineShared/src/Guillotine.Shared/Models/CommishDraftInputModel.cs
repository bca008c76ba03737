/*
 * Pairs a session ID with an LTUID for one request; the constructor takes the session ID first.
 */
namespace Guillotine.Shared.Models
{
    public class CommishDraftInputModel
    {
        //Used for landing, get, and submit
        public string SessionID { get; set; }

        public string LTUID { get; set; }

        public CommishDraftInputModel(string sessionID, string ltuid)
        {
            SessionID = sessionID;
            LTUID = ltuid;
        }
    }
}
