using Guillotine.Helpers;
using Guillotine.Logic;
using Guillotine.Services;
using Guillotine.Shared.Models;
using Guillotine.ViewModels.ScoreboardViewModel;
using Shared;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeagueScoreboardPage : ContentPage
    {
    }
}
