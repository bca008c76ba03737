using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Guillotine.Shared.Models;
using FFImageLoading;
using Xamarin.Essentials;
using FFImageLoading.Cache;
using Guillotine.ViewModels;
using Xamarin.CommunityToolkit.UI.Views.Options;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BiddingDataPopup : PopupPage
    {
    }
}
