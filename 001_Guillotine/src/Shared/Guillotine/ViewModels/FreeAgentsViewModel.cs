/*
 * Backs the "Players" page. It holds no player data of its own; it only sets the background when
 * the page appears and offers three navigation commands. The rosters and live-scoring commands
 * switch to absolute Shell routes. The league-menu command pushes a relative one. Appearing calls
 * Refresh after the background is set.
 */
using Guillotine.Services;
using Guillotine.Shared.Models;
using Guillotine.Views;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;

namespace Guillotine.ViewModels
{
    public class FreeAgentsViewModel : ViewModelBase
    {
        private string backgroundImageSourceFile = "guillotine_background_full.png";
        public string BackgroundImageSourceFile { get => backgroundImageSourceFile; set => SetProperty(ref  backgroundImageSourceFile, value); }

        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand RefreshCommand { get; }
        public AsyncCommand RostersCommand { get; }
        public AsyncCommand LiveScoringCommand { get; }
        public AsyncCommand LeagueCommand { get; }

        public FreeAgentsViewModel ()
        {
            Title = "Players";

            PageAppearingCommand = new AsyncCommand(Appearing);
            RefreshCommand = new AsyncCommand(Refresh);
            RostersCommand = new AsyncCommand(ShowLeagueRosters);
            LiveScoringCommand = new AsyncCommand(ShowLiveScoring);
            LeagueCommand = new AsyncCommand(ShowLeagueMenu);
        }
        async Task Appearing ()
        {
            SetBackgroundImageSource();
            await Refresh();
        }
        async Task Disappearing ()
        {
        }
        async Task Refresh ()
        {
        }
        async Task ShowLeagueRosters ()
        {
            // The leading slashes make this an absolute route to SetLineupPage, which replaces the
            // navigation stack rather than pushing onto it.
            await NavigationUtility.GoToAsync($"//{nameof(SetLineupPage)}");
        }
        async Task ShowLiveScoring ()
        {
            // Absolute as well, so the scoreboard becomes the root of its stack.
            await NavigationUtility.GoToAsync($"//{nameof(LeagueScoreboardPage)}");
        }
        async Task ShowLeagueMenu ()
        {
            // Relative route, so the league menu is pushed above this page and can be popped back
            // to it.
            await NavigationUtility.GoToAsync($"{nameof(LeagueMenuPage)}");
        }

        private void SetBackgroundImageSource()
        {
            // Chooses the zombie background when App.viewingTeamIsZombie is set, and the normal
            // one otherwise.
            if (App.viewingTeamIsZombie)
                BackgroundImageSourceFile = "guillotine_background_full_zombie.png";
            else
                BackgroundImageSourceFile = "guillotine_background_full.png";
        }
    }
}
