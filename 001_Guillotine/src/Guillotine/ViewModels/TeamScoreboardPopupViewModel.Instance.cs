namespace Guillotine.ViewModels
{
    // The view model that TeamScoreboardPopup.xaml (UI/Guillotine/Guillotine/Views) binds by default through
    // {x:Static TeamScoreboardPopupInstance}; whoever opens the popup then sets its own (LeagueScoreboardViewModel.TeamTapped).
    public partial class TeamScoreboardPopupViewModel
    {
        public static TeamScoreboardPopupViewModel TeamScoreboardPopupInstance { get; } = new TeamScoreboardPopupViewModel();
    }
}
