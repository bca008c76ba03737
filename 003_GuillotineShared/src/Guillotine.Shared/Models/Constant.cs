namespace Guillotine.Shared.Models
{
    // The league draft states (MyTeamsTeam.DraftCurrState) the My Teams rows
    // switch on; the values are the server's draft-state codes (see DraftRoomState).
    public static class Constant
    {
        public const int DRAFT_READY = 0;
        public const int DRAFT_ACTIVE = 1;
        public const int DRAFT_STALLED = 2;
        public const int DRAFT_COMPLETE = 3;
        public const int DRAFT_OFFSEASON = 4;
    }
}
