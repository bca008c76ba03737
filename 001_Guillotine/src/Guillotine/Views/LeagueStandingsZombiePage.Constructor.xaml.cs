/*
 * Builds the standings page for the league with the given id by creating a LeagueStandingsVM,
 * setting its heading text, binding it and ordering the TeamStandings list.
 */
using Guillotine.Helpers;
using Guillotine.Shared;
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeagueStandingsZombiePage : ContentPage
    {
        public LeagueStandingsZombiePage(int id)
        {
            // Must run first, since it creates the XAML-named TeamStandings list used below.
            InitializeComponent();
            var vm = new LeagueStandingsVM(id);
            vm.Title = "League Standings";
            vm.SubTitle = "(Using last updated projections from this season)";
            BindingContext = vm;

            // Ascending InfectionWeek order puts teams with the earliest infection week at the
            // top.
            TeamStandings.DataSource.SortDescriptors.Add(new SortDescriptor { PropertyName = "InfectionWeek", Direction = ListSortDirection.Ascending });
        }
    }
}
