/*
 * Popup page whose XAML bindings resolve against a given GraveyardPopupViewModel, which becomes
 * its binding context.
 */
using MvvmHelpers.Commands;
using Guillotine.ViewModels;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GraveyardPopup : PopupPage
    {
        /// <summary>
        /// This constructor never assigns BindingContext, so bindings resolve only once something
        /// sets one later.
        /// </summary>
        public GraveyardPopup()
        {
            InitializeComponent();
        }
        public GraveyardPopup(GraveyardPopupViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            OnPropertyChanged();
            BindingContext = viewModel;
        }

    }
}
