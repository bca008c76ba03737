/*
 * Code-behind for a compiled XAML page whose constructor only loads the markup layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Guillotine.ViewModels;
using Xamarin.CommunityToolkit.Effects;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            // Builds the XAML-defined content; without this call the page shows nothing.
            InitializeComponent();
        }
    }
}
