namespace Guillotine.Shared.Models
{
    // Codes the draft room shares with the server, named by the app's draft room view model.

    // DraftRoomMobileVM_DraftState.DraftCurrentState
    public enum DraftRoomState
    {
        NOT_STARTED = 0,
        NORMAL = 1,
        PAUSED = 2,
        COMPLETED = 3,
        PAUSED_WITH_WAIVERS = 4
    }

    // A team's auto-draft setting (DraftRoomMobileVM.TeamAutoDraftStatus, AutoDraftStateInputModel)
    public static class DraftRoomAutoPickStatus
    {
        public const int OFF = 0;
        public const int ON = 1;
        public const int ONE_PICK = 2;
    }

    public static partial class Constants
    {
        // DraftRoomMobileVM_DraftRoomEvent.EventTypeID
        public static class DraftRoomEvent
        {
            public const int CannotDraftPlayerAlreadyDrafted = 1;
            public const int CommishResetPlayerToFreeAgent = 2;
        }
    }
}
