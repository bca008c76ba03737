/*
 * Code-behind for a Xamarin.Forms page with no logic of its own; its constructor only loads the
 * compiled XAML layout.
 */
using Guillotine.ViewModels;
using MvvmHelpers;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPasswordPage : ContentPage
    {
        public ForgotPasswordPage()
        {
            // Builds the controls declared in XAML; any named elements stay null until this call
            // runs.
            InitializeComponent();
        }
    }
}
