/*
 * Builds the lineup page from its XAML, then hands the page to its SetLineupPageViewModel binding
 * context, if it has one.
 */
using Guillotine.Shared.Messages;
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetLineupPage : ContentPage
    {
        public SetLineupPage()
        {
            InitializeComponent();

            // This check runs after InitializeComponent so that a context set by the XAML is seen;
            // a null or other context leaves no page reference set.
            if (BindingContext is SetLineupPageViewModel viewModel)
                viewModel.XamarinPage = this;
        }
    }
}
