namespace Guillotine.Views
{
    // Result codes of CommishToolsPopup.PopupClosedTask (the view model's ResultCode, read back from lblResultCode)
    public static class CommishToolsPopupActions
    {
        public const int SetMyLineup = 1;
        public const int LeagueSettings = 2;
    }
}
