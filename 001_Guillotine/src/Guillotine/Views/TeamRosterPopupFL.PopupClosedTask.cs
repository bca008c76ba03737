using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;

namespace Guillotine.Views
{
    // What the callers (SetLineupViewModel, LeagueScoreboardViewModel) await after pushing the popup:
    // a task that completes when the popup goes away (as TeamRosterPopup's does).
    public partial class TeamRosterPopupFL : PopupPage
    {
        readonly TaskCompletionSource<bool> popupClosed = new TaskCompletionSource<bool>();

        public Task<bool> PopupClosedTask => popupClosed.Task;

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            popupClosed.TrySetResult(true);
        }
    }
}
