using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    // A popup that shows a title and a text (InfoPopupViewModel: TitleText, Label1) and a button that closes it.
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoPopup : PopupPage
    {
        public InfoPopup()
        {
            InitializeComponent();
        }
    }
}
