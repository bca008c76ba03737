/*
 * Wraps a single session ID, set by the constructor, as a request object.
 */
namespace Guillotine.Shared.Models
{
    public class MostRecentMessageInputModel
    {
        public string SessionID { get; set; }

        public MostRecentMessageInputModel(string sessionID)
        {
            SessionID = sessionID;
        }
    }
}
