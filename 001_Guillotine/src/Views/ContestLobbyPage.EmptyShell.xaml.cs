using Guillotine.Entities;
using Guillotine.Helpers;
using Guillotine.Resources;
using Guillotine.ViewModels;
using Syncfusion.DataSource.Extensions;
using Syncfusion.SfListView.XForms;
using Rg.Plugins.Popup.Pages;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Guillotine.Constant;

namespace Guillotine.Views
{
    public partial class ContestLobbyPage : ContentPage
    {        
    }

}
