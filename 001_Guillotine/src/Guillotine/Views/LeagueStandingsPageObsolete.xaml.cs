using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.SfPicker.XForms;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeagueStandingsPage : ContentPage
    {
    }
}
