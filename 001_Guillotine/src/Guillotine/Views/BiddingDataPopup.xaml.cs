/*
 * Code-behind for a popup page built on the Rg.Plugins.Popup PopupPage base; its constructor loads
 * the XAML layout, which is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Guillotine.Services;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BiddingDataPopup : PopupPage
    {
        public BiddingDataPopup()
        {
            // Builds the elements declared in the XAML, so named elements stay null until this
            // call runs.
            InitializeComponent();
        }
    }
}
