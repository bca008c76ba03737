/*
 * Code-behind for a compiled-XAML Xamarin.Forms page whose constructor builds the interface
 * defined in its markup.
 */
using Guillotine.Services;
using MvvmHelpers;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeagueStandingsZombiePage : ContentPage
    {
        public LeagueStandingsZombiePage()
        {
            // Loads the XAML-defined elements, so any named elements stay null until this call has
            // run.
            InitializeComponent();
        }
    }
}
