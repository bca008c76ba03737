/*
 * Code-behind for an Rg.Plugins.Popup page whose layout comes entirely from its compiled XAML.
 */
using System.Runtime.CompilerServices;
using FFImageLoading.Forms;
using Guillotine.ViewModels;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivateLeaguePaymentPopup : PopupPage
    {

        public PrivateLeaguePaymentPopup()
        {
            // Builds the controls declared in XAML; named elements stay null until this call runs.
            this.InitializeComponent();
        }
    }
}
