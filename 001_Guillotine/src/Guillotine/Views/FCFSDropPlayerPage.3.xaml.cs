using Guillotine.Shared.Models;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FCFSDropPlayerPage : ContentPage
    {
        public ObservableCollection<RosteredPlayerViewModel> SelectedDropPlayers { get; set; }
    }
}
