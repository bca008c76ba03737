/*
 * Code-behind for a Xamarin.Forms page whose constructor only loads its build-time-compiled XAML
 * layout, adding no behavior.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Guillotine.ViewModels;
using Syncfusion.SfListView.XForms;
using Guillotine.Model;
using Guillotine.Services;
using Rg.Plugins.Popup.Services;
using Guillotine.Views.Teams;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DropPlayerPage : ContentPage
    {
        public DropPlayerPage()
        {
            // Builds the controls declared in the XAML; named elements stay unset until this call
            // runs.
            InitializeComponent();
        }
    
    }
}
