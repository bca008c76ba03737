/*
 * Rebuilds the scoreboard's starting lineup and bench for the week being viewed, scoring each
 * active starter with a ScoreEngine and replacing both collections on the view model.
 */
using MvvmHelpers;
using System;
using System.Linq;
using Guillotine.ViewModels;
using Guillotine.Shared.Models;
using Xamarin.Essentials;
using Rg.Plugins.Popup.Extensions;

namespace Guillotine.Views
{
    public partial class TeamScoreboardPage
    {
        void ReloadBinding()
        {
            // The cast throws if the page's binding context is some other type.
            var bindingContext = (TeamScoreboardViewModelObsolete)BindingContext;
            var starters = new ObservableRangeCollection<PlayerScoreVM>();
            var viewingWeekID = bindingContext.ViewingWeekId;
            var engine = new ScoreEngine();
            var viewingWeek = bindingContext.TeamWeeks.Where(x => x.Week == viewingWeekID).FirstOrDefault();
            // If the week ID is zero or negative, or no week matches it, both lists keep their
            // previous contents.
            if(bindingContext.ViewingWeekId > 0 && viewingWeek != null)
            {
                var weekStarters = viewingWeek.Starters.Where(x => x.Type == SlotType.Active);
                foreach (var slot in weekStarters)
                {
                    decimal points = (engine.CalculateNormalPoints(slot, bindingContext.CurrentWeek)); 
                    starters.Add(new PlayerScoreVM { Player = slot.TeamMember.Player, Points = points});
                }
                bindingContext.StartingLineup = starters;
                // Entries without a player are dropped, and the rest are ordered highest daily
                // score first.
                bindingContext.Bench = new ObservableRangeCollection<PlayerScoreVM>(viewingWeek.NotPlaying.Where(x=>x.Player != null).OrderByDescending(x=>x.Player.DailyScore)); 
            }
        }
    } 
}
