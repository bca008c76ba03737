/*
 * Popup page whose layout and controls come entirely from its compiled XAML, with no behaviour
 * added in code.
 */
using Guillotine.Shared.Models;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;
using System.Runtime.CompilerServices;
using Xamarin.CommunityToolkit.Effects;
using FFImageLoading;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamRosterPopupFL : PopupPage
    {
        public TeamRosterPopupFL ()
        {
            // Builds the controls declared in the XAML; without this call the popup shows nothing.
            InitializeComponent ();
        }
    }
}
