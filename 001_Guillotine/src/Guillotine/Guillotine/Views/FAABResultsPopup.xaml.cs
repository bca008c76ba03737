/*
 * Code-behind for a popup page whose layout is declared in XAML; the constructor only builds that
 * layout.
 */
using Guillotine.ViewModels;
using Rg.Plugins.Popup.Pages;
using Syncfusion.ListView.XForms;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;

namespace Guillotine.Views
{
    public partial class FAABResultsPopup : PopupPage
    {
        public FAABResultsPopup()
        {
#pragma warning disable CS0618 // Type or member is obsolete
            // Creates the controls declared in the markup, so it must run before the page is
            // shown.
            InitializeComponent();
#pragma warning restore CS0618 // Type or member is obsolete
        }
    }
}
