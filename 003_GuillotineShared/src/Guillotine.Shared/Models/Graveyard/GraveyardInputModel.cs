/*
 * Holds an LTUID and a session ID; the constructor takes the LTUID first.
 */
namespace Guillotine.Shared.Models
{
    public class GraveyardInputModel
    {
        public string LTUID { get; set; }

        public string SessionID { get; set; }

        public GraveyardInputModel(string ltuid, string sessionID)
        {
            LTUID = ltuid;
            SessionID = sessionID;
        }
    }
}
