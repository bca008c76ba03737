/*
 * Popup page that enables experimental Xamarin.Forms flags, then gives its chopped-teams layout an
 * item template.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Pages;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeagueStandingsPopup : PopupPage
    {
        /// <summary>
        /// The static constructor runs before the first instance, so the flags are set before any
        /// popup builds its view.
        /// </summary>
        static LeagueStandingsPopup()
        {
            Device.SetFlags( new[] { "Expander_Experimental", "IndicatorView_Experimental" } );
        }

        public LeagueStandingsPopup()
        {
            InitializeComponent();
            // This must follow InitializeComponent, which assigns ChoppedTeamsLayout;
            // LoadDataTemplate then builds each item's view.
            BindableLayout.SetItemTemplate(ChoppedTeamsLayout, new DataTemplate(LoadDataTemplate));
        }
    }
}
