using MvvmHelpers;
using Guillotine.Services;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Syncfusion.ListView.XForms.Control;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class PlayerCardPopup : PopupPage
    {
    }
}
