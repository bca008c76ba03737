using Guillotine.Helpers;
using Guillotine.Services;
using Guillotine.Shared.Models;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditLeagueSettingsPage : ContentPage
    {
    }
}
