/*
 * Holds one league format label together with the observable collection of contest lobby leagues
 * listed under it.
 */
using Guillotine.Shared.Models;
using MvvmHelpers;

namespace Guillotine.ViewModels
{
    public class GuillotineMobile_ContestLobbyLeagueExpanded
    {
        public string LeagueFormatString { set; get; }
        public ObservableRangeCollection<GuillotineMobile_ContestLobbyLeague> Leagues { set; get; }
    }
}
