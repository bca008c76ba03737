using FFImageLoading.Forms;
using Guillotine.Shared;
using Guillotine.Shared.Models;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class GraveyardPopup : PopupPage
    {
    }
}
