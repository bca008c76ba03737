/*
 * Represents one move a user can make with a rostered player, and turns its numeric code into the
 * menu text shown for it.
 */
using System;

namespace Guillotine.Shared.Models
{
    public class LineupAction 
    {
        public int LineupActionCode { get; set; }
        public string SlotLabel { get; set; }
        public string Description
        {
            get
            {
                // Codes 1 to 4 map to bench, open slot, swap with starter and swap with bench; any
                // other code gives an empty string. Code 2 needs SlotLabel, and codes 3 and 4
                // embed PlayerID, so code 3 with "123" reads "Swap with starting player [123]".
                switch (this.LineupActionCode)
                {
                    case 1:
                        return "Move to bench";
                    case 2:
                        return "Move to open " + this.SlotLabel + " slot";
                    case 3:
                        return "Swap with starting player [" + this.PlayerID + "]";
                    case 4:
                        return "Swap with bench player [" + this.PlayerID + "]";
                    default:
                        return String.Empty;
                }
            }
        }
        public string PlayerID { get; set; }

        public LineupAction() { }
        public LineupAction(int lineupActionCode) 
        {
            this.LineupActionCode = lineupActionCode;
            this.PlayerID = String.Empty;
        }
        public LineupAction(int lineupActionCode, string playerID) 
        {
            this.LineupActionCode = lineupActionCode;
            this.PlayerID = playerID;
        }
        /// <summary>
        /// openSlot is not stored; it only gives this overload a signature distinct from the (int,
        /// string) one that sets PlayerID.
        /// </summary>
        public LineupAction(int lineupActionCode, string slotLabel, bool openSlot)
        {
            this.LineupActionCode = lineupActionCode;
            this.SlotLabel = slotLabel;
            this.PlayerID = String.Empty;
        }
    }
}
