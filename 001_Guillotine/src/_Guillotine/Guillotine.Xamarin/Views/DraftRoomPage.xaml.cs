using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using System.Threading;
using Guillotine.Services_and_Repos;

using Xamarin.Forms;

namespace Guillotine.Views
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class DraftRoomPage : ContentPage
    {
        private System.Threading.CancellationTokenSource cts_EventHandlers;
    }
}
