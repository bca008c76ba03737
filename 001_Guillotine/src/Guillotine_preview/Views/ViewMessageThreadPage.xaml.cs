using Guillotine.ViewModels;
using Guillotine.Services;
using Guillotine.Shared.Models;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Guillotine.HelperClasses;

namespace Guillotine.Views
{
    public partial class ViewMessageThreadPage : ContentPage
    {
    }
}
