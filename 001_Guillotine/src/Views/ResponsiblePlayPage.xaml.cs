/*
 * Code-behind for a Xamarin.Forms page whose layout comes entirely from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Guillotine.ViewModels;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResponsiblePlayPage : ContentPage
    {
        public ResponsiblePlayPage()
        {
            // Builds the XAML controls, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
