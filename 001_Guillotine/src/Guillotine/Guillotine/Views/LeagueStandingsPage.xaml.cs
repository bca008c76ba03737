/*
 * Code-behind for a Xamarin.Forms page whose layout comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Guillotine.ViewModels;
using Guillotine.Services;
using Guillotine.Models;
using Rg.Plugins.Popup.Services;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeagueStandingsPage : ContentPage
    {
        public LeagueStandingsPage()
        {
            // Builds the XAML-declared elements; named elements stay null until this call.
            InitializeComponent();
        }
    }
}
