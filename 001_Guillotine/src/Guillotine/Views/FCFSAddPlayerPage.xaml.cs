using Guillotine;
using Guillotine.Shared.Models;
using Guillotine.Stores;
using Guillotine.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class FCFSAddPlayerPage : ContentPage
    {
    }
}
