/*
 * Request object for bid group calls, with three ways to build it: from a BidGroup, from an
 * explicit ID and player strings, or from a run date. Fields a constructor does not set keep their
 * defaults. FAABRunDate therefore stays DateTime.MinValue unless the third constructor is used.
 */
using System;

namespace Guillotine.Shared.Models
{
    public class FAABBidGroupInputModel
    {
        public string LTUID { get; set; }

        public string SessionID { get; set; }

        public int BidGroupID { get; set; }

        public string RequestedPlayers { get; set; }

        public string DropPlayers { get; set; }

        public DateTime FAABRunDate { get; set; }

        /// <summary>
        /// Copies the bid group's already-serialized requested and drop player strings. A null
        /// bidGroup throws after LTUID and SessionID are set.
        /// </summary>
        public FAABBidGroupInputModel(string ltuid, string sessionID, BidGroup bidGroup)
        {
            LTUID = ltuid;
            SessionID = sessionID;
            BidGroupID = bidGroup.BidGroupID;
            RequestedPlayers = bidGroup.RequestedPlayersSerializedForSaving;
            DropPlayers = bidGroup.DropPlayersSerializedForSaving;
        }

        /// <summary>
        /// Both player arguments fill the same properties the BidGroup constructor fills, so they
        /// must be in that same serialized form.
        /// </summary>
        public FAABBidGroupInputModel(string ltuid, string sessionID, int bidGroupID, string requestedPlayers, string dropPlayers)
        {
            LTUID = ltuid;
            SessionID = sessionID;
            BidGroupID = bidGroupID;
            RequestedPlayers = requestedPlayers;
            DropPlayers = dropPlayers;
        }

        public FAABBidGroupInputModel(string ltuid, string sessionID, DateTime faabRunDate)
        {
            LTUID = ltuid;
            SessionID = sessionID;
            FAABRunDate = faabRunDate;
        }
    }
}
