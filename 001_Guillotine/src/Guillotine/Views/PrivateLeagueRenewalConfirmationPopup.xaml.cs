using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    // Confirms the renewal of a private league for the new season (PrivateLeagueRenewalConfirmationPopupViewModel).
    // PopupClosedTask completes with true when the popup closes.
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivateLeagueRenewalConfirmationPopup : PopupPage
    {
        private TaskCompletionSource<bool> _taskCompletionSource;

        public Task<bool> PopupClosedTask => _taskCompletionSource.Task;

        public PrivateLeagueRenewalConfirmationPopup()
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
            _taskCompletionSource.SetResult(true);
        }
    }
}
