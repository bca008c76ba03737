using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    // The player card as a Shell page: the "PlayerCardPage?SourcePageID=&LeagueID=&PlayerID=" route that AppShell
    // registers and the lineup, roster and free-agency view models navigate to. Its view model is PlayerCardViewModel,
    // which takes those three query parameters; PlayerCardPopup is the popup form opened with a PlayerCardPopupViewModel.
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerCardPage : ContentPage
    {
        public PlayerCardPage()
        {
            InitializeComponent();
        }
    }
}
