using FFImageLoading.Forms;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.CommunityToolkit.UI.Views.Options;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Guillotine.Models;
using Guillotine.ModelsDTO;
using Guillotine.Services;
using Guillotine.ViewModels;
using Microsoft.AspNetCore.SignalR.Client;
using Syncfusion.Licensing;
using Syncfusion.SfListView.XForms;
using Guillotine.ViewModelModels;
using Xamarin.Forms.PancakeView;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DraftRoomPage : ContentPage
    {



    }
}
