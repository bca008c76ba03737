/*
 * Shows the join-league screen bound to a JoinLeagueViewModel and sends the back button through
 * that view model's close command.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Guillotine.ViewModels;
using Rg.Plugins.Popup.Services;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JoinLeaguePage : ContentPage
    {
        public JoinLeaguePage()
        {
            InitializeComponent();
            BindingContext = new JoinLeagueViewModel();
        }

        /// <summary>
        /// Binds to a view model supplied by the caller rather than a new one.
        /// </summary>
        public JoinLeaguePage(JoinLeagueViewModel view)
        {
            InitializeComponent();
            this.BindingContext = view;
        }

        protected override bool OnBackButtonPressed()
        {
            var _vm = this.BindingContext as JoinLeagueViewModel;

            ((System.Windows.Input.ICommand)_vm.CloseCommand).Execute(null);

            // True marks the back press as handled, so Xamarin.Forms does not pop the page itself.
            return true;
        }
    }
}
