using Guillotine.Shared;
using Guillotine.Shared.Models;
using Guillotine.Shared.ViewModel;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;


namespace Guillotine.Views
{
    public partial class PlayerCardPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
    }
}
