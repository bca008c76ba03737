using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Guillotine.Views
{
    // The result label that BuildLayout (CommishToolsPopup.xaml.cs) creates and OnDisappearing reads;
    // CommishToolsPopup.xaml does not name it.
    public partial class CommishToolsPopup : PopupPage
    {
        private Label lblResultCode;
    }
}
