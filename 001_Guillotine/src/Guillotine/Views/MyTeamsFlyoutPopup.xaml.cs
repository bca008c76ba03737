using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Syncfusion.ListView.XForms;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MyTeamsFlyoutPopup : PopupPage
	{
	}
}
