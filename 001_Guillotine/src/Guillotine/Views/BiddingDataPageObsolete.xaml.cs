using Guillotine.ViewModels;
using Guillotine.Shared.Models;
using Rg.Plugins.Popup.Extensions;
using static System.Reflection.MethodBase;
using static Guillotine.Shared.Globals.Constants;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Guillotine.Models;
using Guillotine.Shared.Models.Bindable;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BiddingDataPage : ContentPage
    {
    }
}
