/*
 * Opens a popup bound to the shared sort context kept on App and, the first time it is built,
 * fills four picker item sources from the standings on the parent page context.
 * LeagueStandingsSeasonChoice decides whether season or postseason standings feed the pickers.
 * Team names keep their source order, while average points, FAAB funds and near misses are each
 * sorted highest first. A flag on the shared context stops later openings from filling the pickers
 * again.
 */
using System.Linq;
using Guillotine.Constants;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeagueStandingsPopup : PopupPage
    {
        public LeagueStandingsPopup()
        {
            InitializeComponent();
            // The context lives on App, not on the page, so picker lists and selections outlive
            // each popup instance.
            BindingContext = App.PriroLinandingsParentPageContext.PriroLintandingsPopupContext;

            // Items are only ever added and the lists are never cleared, so without this check
            // every reopening would append a duplicate copy of each list.
            if(App.PriroLinandingsParentPageContext.PriroLintandingsPopupContext.HaveAllPickerItemSourcesBeenPoplulated == false)
            {

                switch(App.PriroLinandingsParentPageContext.LeagueStandingsSeasonChoice)
                {
                    // Values are sorted descending, so averages of 98.5 and 120.1 land in the
                    // picker as 120.1 then 98.5.
                    case PriroLintandingsSeasonChoice.Season:

                        (from x in App.PriroLinandingsParentPageContext.SeasonAliveTeamStandings select x.TeamName).ToList().ForEach(App.PriroLinandingsParentPageContext.PriroLintandingsPopupContext.SortByTeamNamesPickerItemSourceContext.Add);
                        (from x in App.PriroLinandingsParentPageContext.SeasonAliveTeamStandings orderby x.AveragePointsPerWeek descending select x.AveragePointsPerWeek).ToList().ForEach(App.PriroLinandingsParentPageContext.PriroLintandingsPopupContext.SortByAvgPointsPerWeekPickerItemSourceContext.Add);
                        (from x in App.PriroLinandingsParentPageContext.SeasonAliveTeamStandings orderby x.FAABFundsAvailable descending select x.FAABFundsAvailable).ToList().ForEach(App.PriroLinandingsParentPageContext.PriroLintandingsPopupContext.SortByFAABFundsAvailablePickerItemSourceContext.Add);
                        (from x in App.PriroLinandingsParentPageContext.SeasonAliveTeamStandings orderby x.NumberOfNearMisses descending select x.NumberOfNearMisses).ToList().ForEach(App.PriroLinandingsParentPageContext.PriroLintandingsPopupContext.SortByNearMissesPickerItemSourceContext.Add);

                    break;

                    case PriroLintandingsSeasonChoice.Postseason:

                        // Each postseason team holds several weekly records, and SelectMany
                        // flattens them, so a team with records for two weeks appears twice in
                        // every picker.
                        var postseasonSourceInfo = App.PriroLinandingsParentPageContext.PostseasonAliveTeamStandings.SelectMany(x => x.RecordsForDifferentWeeks).ToList();

                        (from x in postseasonSourceInfo select x.TeamName).ToList().ForEach(App.PriroLinandingsParentPageContext.PriroLintandingsPopupContext.SortByTeamNamesPickerItemSourceContext.Add);
                        (from x in postseasonSourceInfo orderby x.AveragePointsPerWeek descending select x.AveragePointsPerWeek).ToList().ForEach(App.PriroLinandingsParentPageContext.PriroLintandingsPopupContext.SortByAvgPointsPerWeekPickerItemSourceContext.Add);
                        (from x in postseasonSourceInfo orderby x.FAABFundsAvailable descending select x.FAABFundsAvailable).ToList().ForEach(App.PriroLinandingsParentPageContext.PriroLintandingsPopupContext.SortByFAABFundsAvailablePickerItemSourceContext.Add);
                        (from x in postseasonSourceInfo orderby x.NumberOfNearMisses descending select x.NumberOfNearMisses).ToList().ForEach(App.PriroLinandingsParentPageContext.PriroLintandingsPopupContext.SortByNearMissesPickerItemSourceContext.Add);
                    break;
                }

                // Set even when the choice matches neither case, in which case the pickers stay
                // empty for later openings.
                App.PriroLinandingsParentPageContext.PriroLintandingsPopupContext.HaveAllPickerItemSourcesBeenPoplulated = true;
            }
        }

    }
}
