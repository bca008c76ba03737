using Guillotine.Interfaces;
using Guillotine.Services;
using Guillotine.ViewModels;
using Guillotine.Views;
using Guillotine.Views.BeerPong;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DraftRoomPage : ContentPage
    {
        
    }
}
