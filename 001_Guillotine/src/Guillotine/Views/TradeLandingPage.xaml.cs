/*
 * Code-behind for a compiled XAML page that adds no logic or state beyond building its markup.
 */
using Guillotine.Helper;
using Guillotine.Shared.Model;
using Guillotine.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TradeLandingPage : ContentPage
    {
        public TradeLandingPage()
        {
            // Builds the controls declared in the XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
