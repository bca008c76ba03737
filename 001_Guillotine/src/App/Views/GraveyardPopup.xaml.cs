using Guillotine.Controls.AnimationControls;
using Guillotine.ViewModels;
using Rg.Plugins.Popup.Pages;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GraveyardPopup : PopupPage
    {
    }
}
