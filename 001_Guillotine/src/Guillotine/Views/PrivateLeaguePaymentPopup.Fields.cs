using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Guillotine.Views
{
    // The x:Name fields that the popup's InitializeComponent (built in C#) assigns; no .xaml of the popup is in the tree to declare them.
    public partial class PrivateLeaguePaymentPopup
    {
        private PopupPage GuillotinePrivateLeaguePaymentPopupPage;
        private ActivityIndicator ActivityIndicator;
    }
}
