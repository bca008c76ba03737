/*
 * Shows standings bound to a view model that is created once in the constructor and reloaded each
 * time the page appears.
 */
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LeagueStandingsZombiePage : ContentPage
	{
        public LeagueStandingsZombiePage()
		{
			InitializeComponent();
            BindingContext = new OddballStandingsViewModel();
        }

        /// <summary>
        /// Relies on BindingContext still being the OddballStandingsViewModel set in the
        /// constructor, because any other type makes the cast null.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as OddballStandingsViewModel).RefreshCommand.Execute(null);
        }
    }
}
