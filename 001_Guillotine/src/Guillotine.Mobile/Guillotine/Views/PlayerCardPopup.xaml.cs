using Guillotine.HelperClasses;
using Guillotine.Shared.Models;
using Rg.Plugins.Popup.Pages;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerCardPopup : PopupPage
    {
    }
}
