using Guillotine.Model;
using Guillotine.Resources;
using Guillotine.Services;
using Guillotine.SocketEnum;
using Guillotine.SocketModel;
using Guillotine.ViewModels;
using Rg.Plugins.Popup.Services;
using Syncfusion.ListView.XForms;
using System.Runtime.CompilerServices;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class ContestLobbyPage : ContentPage
    {
    }
}
