/*
 * A view model for a placeholder page titled "Players". Refresh runs each time the page appears
 * but has an empty body. Three buttons send the user to the lineup page, the league scoreboard or
 * the league menu by passing route strings to NavigationUtility.GoToAsync.
 */
using Guillotine.Services;
using Guillotine.Views;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Plugin.FirebasePushNotification;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.ViewModels
{
    public class ComingSoonViewModel : ViewModelBase
    {
        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand RefreshCommand { get; }
        public AsyncCommand RostersCommand { get; }
        public AsyncCommand LiveScoringCommand { get; }
        public AsyncCommand LeagueCommand { get; }

        public ComingSoonViewModel()
        {
            Title = "Players";

            PageAppearingCommand = new AsyncCommand(() => Appearing());
            RefreshCommand = new AsyncCommand(() => Refresh());
            RostersCommand = new AsyncCommand(() => ShowLeagueRosters());
            LiveScoringCommand = new AsyncCommand(() => ShowLiveScoring());
            LeagueCommand = new AsyncCommand(() => ShowLeagueMenu());
        }

        /// <summary>
        /// Appearing only calls Refresh, so all reload logic belongs in Refresh.
        /// </summary>
        async private Task Appearing()
        {
            await Refresh();
        }

        async private Task Disappearing()
        {
        }

        async private Task Refresh()
        {
        }

        /// <summary>
        /// This command and ShowLiveScoring use routes that start with //.
        /// </summary>
        async private Task ShowLeagueRosters()
        {
            await NavigationUtility.GoToAsync("//SetLineupPage");
        }

        async private Task ShowLiveScoring()
        {
            await NavigationUtility.GoToAsync("//LeagueScoreboardPage");
        }

        /// <summary>
        /// Unlike the other two routes, this one has no leading //.
        /// </summary>
        async private Task ShowLeagueMenu()
        {
            await NavigationUtility.GoToAsync("LeagueMenuPage");
        }
    }
}
