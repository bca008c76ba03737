using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    // The private leagues of last season that the user can renew (RenewalsViewModel); tapping one opens the renewal popup.
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RenewalsPage : ContentPage
    {
        public RenewalsPage()
        {
            InitializeComponent();
            BindingContext = new Guillotine.ViewModels.RenewalsViewModel();
        }
    }
}
