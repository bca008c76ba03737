using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    // The league's teams, shown to the commissioner from the draft room header; its caller sets the
    // LeagueTeamsInfoForDraftRoomPopupViewModel and awaits PopupClosedTask.
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeagueTeamsInfoForDraftRoomPopup : PopupPage
    {
        TaskCompletionSource<bool> _taskCompletionSource;

        public Task<bool> PopupClosedTask => _taskCompletionSource.Task;

        public LeagueTeamsInfoForDraftRoomPopup()
        {
            InitializeComponent();
            CloseWhenBackgroundIsClicked = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _taskCompletionSource = new TaskCompletionSource<bool>();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _taskCompletionSource.TrySetResult(true);
        }
    }
}
