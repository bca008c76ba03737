/*
 * Builds the compiled XAML layout of a Xamarin.Forms page and binds its controls to the supplied
 * draft room view model.
 */
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DraftRoomPage : ContentPage
    {
        DraftRoomViewModel _vm;

        public DraftRoomPage(DraftRoomViewModel vm)
        {
            InitializeComponent();
            _vm = vm;
            // The view model becomes the binding source for the page's XAML bindings.
            BindingContext = _vm;
        }
    }
}
