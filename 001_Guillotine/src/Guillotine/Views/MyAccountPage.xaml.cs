/*
 * Code-behind for a XAML page: it builds the compiled layout, then binds it to a new
 * MyAccountViewModel.
 */
using Guillotine.Controls;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyAccountPage : ContentPage
    {
        public MyAccountPage()
        {
            InitializeComponent();
            // Each page instance creates its own view model, so no view-model state is shared
            // between page instances.
            BindingContext = new Guillotine.ViewModels.MyAccountViewModel();
        }
    }
}
