/*
 * Code-behind for a Xamarin.Forms content page whose XAML is compiled; it adds no logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class LeagueMenuPage : ContentPage
    {
        public LeagueMenuPage()
        {
            // Builds the XAML-defined controls, which stay null until this call runs.
            InitializeComponent();
        }
    }
}
