namespace Guillotine.ViewModels
{
    public partial class ViewModelBase
    {
        // The page a player card is opened from, sent as its SourcePageID
        // (the player card shows its add button for 1, the add-player pages, as the other callers pass it).
        public enum PAGE_ENUM
        {
            FCFSAddPlayer = 1,
            MyTeam = 2
        }
    }
}
