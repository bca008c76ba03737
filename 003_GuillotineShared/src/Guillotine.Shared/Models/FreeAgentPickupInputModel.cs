/*
 * One request object shared by the landing, list, search, submit and cancel calls for free agent
 * pickups; each constructor fills the fields one call needs. Several constructors would otherwise
 * share parameter types, so some add a leading int that is never read, only to pick the overload.
 * IncludeRosteredPlayers, RequestMode and the two flags at the end are set only through setters.
 */
namespace Guillotine.Shared.Models
{
    public class FreeAgentPickupInputModel
    {
        //Used for landing, get, and submit
        public string SessionID { get; set; }

        public string LTUID { get; set; }

        //used for get and submit
        public string Position { get; set; }

        public int MaxPerPosition { get; set; }

        //used for submit
        public string RequestedPlayerID { get; set; }

        public string DropPlayerID { get; set; }

        //used for search
        public string SearchText { get; set; }

        //used for cancel
        public int BidGroupID { get; set; }

        public bool IncludeRosteredPlayers { get; set; }

        public int RequestMode { get; set; } //1 - Waivers, 2 - Free Agents, 3 - Waivers and Free Agents, 4 - Pick users hand (regardless of team player is assigned to)

        public bool NotifyUpcomingFAABRuns { get; set; }

        public bool HideFAABTutorialVideo { get; set; }

        public FreeAgentPickupInputModel()
        {
        }

        public FreeAgentPickupInputModel(string ltuid)
        {
            LTUID = ltuid;
        }

        /// <summary>
        /// SearchText is set to an empty string, not left null, so a list request without search
        /// still sends a value.
        /// </summary>
        public FreeAgentPickupInputModel(string ltuid, string position, int maxPerPosition)
        {
            LTUID = ltuid;
            Position = position;
            MaxPerPosition = maxPerPosition;
            SearchText = string.Empty;
        }

        public FreeAgentPickupInputModel(string ltuid, string position, int maxPerPosition, string searchText)
        {
            LTUID = ltuid;
            Position = position;
            MaxPerPosition = maxPerPosition;
            SearchText = searchText;
        }

        /// <summary>
        /// This constructor and the other LTUID-first ones leave SessionID null unless it is
        /// assigned afterward.
        /// </summary>
        public FreeAgentPickupInputModel(string ltuid, string requestedPlayerID)
        {
            LTUID = ltuid;
            RequestedPlayerID = requestedPlayerID;
        }

        public FreeAgentPickupInputModel(string ltuid, string requestedPlayerID, string dropPlayerID)
        {
            LTUID = ltuid;
            RequestedPlayerID = requestedPlayerID;
            DropPlayerID = dropPlayerID;
        }

        /// <summary>
        /// The leading int is ignored. It separates this overload from (ltuid, requestedPlayerID),
        /// which also takes two strings. Here the session ID comes before the LTUID.
        /// </summary>
        public FreeAgentPickupInputModel(int sessionAndLTUID, string sessionID, string ltuid)
        {
            SessionID = sessionID;
            LTUID = ltuid;
        }

        /// <summary>
        /// The leading int is ignored here too; BidGroupID names the group the call acts on.
        /// </summary>
        public FreeAgentPickupInputModel(int sessionLTUIDBGID, string sessionID, string ltuid, int bidGroupID)
        {
            SessionID = sessionID;
            LTUID = ltuid;
            BidGroupID = bidGroupID;
        }
    }
}
