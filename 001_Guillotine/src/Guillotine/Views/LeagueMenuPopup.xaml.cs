/*
 * Shows a league menu popup that background taps and the back button cannot close, and reports
 * closing through PopupClosedTask. Read that task only after the popup appears.
 */
using Guillotine.ViewModels;
using Rg.Plugins.Popup.Pages;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeagueMenuPopup: PopupPage
    {
        TaskCompletionSource<int> _taskCompletionSource;
        public Task<int> PopupClosedTask => _taskCompletionSource.Task;
        public LeagueMenuPopup()
        {

            InitializeComponent();
            BindingContext = new LeagueMenuPopupViewModel();
            CloseWhenBackgroundIsClicked = false;

        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A fresh source on each appearance lets each showing be awaited separately.
            _taskCompletionSource = new TaskCompletionSource<int>();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            int buttonIndex = 1;
            // Every close completes the task with 1.
            _taskCompletionSource.SetResult(buttonIndex);
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press handled, so the popup stays open.
            return true;
        }
    }
}
