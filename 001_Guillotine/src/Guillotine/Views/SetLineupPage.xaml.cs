using Guillotine.Shared.Services;
using Guillotine.Shared.Collections;
using Guillotine.Shared.Models;
using Guillotine.Shared.Models.AppLevel;
using Guillotine.Shared.DataProvider;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Guillotine.PlatformSpecificInterface;
using Plugin.FirebasePushNotification;
using Xamarin.Essentials;
using Guillotine.ViewModels;
using Guillotine.Shared.Models.FantasyTeamModels;
using Guillotine.Shared.DataProvider.Base;
using Guillotine.Shared.EventArguments;
using Guillotine.ViewCells;
using Rg.Plugins.Popup.Services;
using Guillotine.Converters;
using Syncfusion.SfListView.XForms;
using Guillotine.Popups;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetLineupPage : ContentPage
    {
    }
}
