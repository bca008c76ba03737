/*
 * Code-behind for a page whose XAML is compiled at build time and loaded by the constructor.
 */
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamSettingsPage : ContentPage
    {
        public TeamSettingsPage()
        {
            // Builds the XAML-declared controls; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
