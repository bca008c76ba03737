/*
 * Constructor half of the popup page; it only builds the page's XAML-declared layout.
 */
using Guillotine.Resx;
using Guillotine.Shared.Models;
using Guillotine.Shared.Services;
using Guillotine.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyTeamsFlyoutPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public MyTeamsFlyoutPopup()
        {
            // Loads the compiled XAML; named elements stay null until this runs, so any setup
            // using them must come after it.
            InitializeComponent();
        }
    }
}
