using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    // The league's FAAB balances: its callers (FAABLandingViewModel, FAABCreateBidGroupLandingViewModel) create it and set a LeagueFAABBalancesPopupViewModel as its BindingContext.
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeagueFAABBalancesPopup : PopupPage
    {
        public LeagueFAABBalancesPopup()
        {
            InitializeComponent();
        }
    }
}
