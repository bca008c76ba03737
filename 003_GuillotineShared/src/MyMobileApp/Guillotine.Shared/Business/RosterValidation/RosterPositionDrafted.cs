/*
 * Holds one position's drafted and rostered counts alongside its minimums, maximums and starting
 * slots, all as plain settable values. Nothing here computes or checks them, so callers must keep
 * them consistent.
 */
namespace Guillotine.Shared.Models
{
    public class RosterPositionDrafted
    {
        public string Position { get; set; }
        public int PlayersDrafted { get; set; }
        public int MinOnRoster { get; set; }
        public int MaxOnRoster { get; set; }
        public int MinToBeDrafted { get; set; }
        public string StartingSlotCategoryCode { get; set; }
        public string StartingSlotLabel { get; set; }
        public string StartingSlotShortLabel { get; set; }
        public bool FlexPosition { get; set; }
        public int StartingSlots { get; set; }
        public int SlotsFilled { get; set; }
        public int BenchPlayers { get; set; }
        public int NumOnRoster { get; set; }
        public bool StartingSlotsAvailable { get; set; }
    }
}
