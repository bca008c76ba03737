using Guillotine.Shared.Models;
using Guillotine.Shared.Services;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyTeamsFlyoutPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
    }
}
