/*
 * Shows live scores for one team in one week, split into a starting lineup and a bench, and keeps
 * them current while the page is visible. Navigation sets TeamID and ViewingWeek. Appearing reads
 * connectivity, defaults the week, refreshes, then starts a 15-second timer that keeps calling
 * Refresh until Disappearing clears keepRunningTimerFunctions. Refresh fetches a scoreboard
 * holding every team's score plus the players for TeamID. Swipe moves TeamID through that team
 * list, and the week commands move ViewingWeek; each is followed by Refresh. The cached network
 * flag blocks Refresh and some navigation while offline.
 */
using Guillotine.Shared.Models;
using Guillotine.Services;
using Guillotine.Views;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Collections.Generic;

namespace Guillotine.ViewModels
{
    /// <summary>
    /// Shell navigation copies query parameters into the same-named properties, e.g.
    /// "?TeamID=7&amp;ViewingWeek=3" sets TeamID to 7 and ViewingWeek to 3.
    /// </summary>
    [QueryProperty("TeamID", "TeamID")]
    [QueryProperty("ViewingWeek", "ViewingWeek")]
    public class TeamScoreboardViewModelObsolete : ViewModelBase
    {
        /// <summary>
        /// Zero means no week has been chosen yet, and Appearing replaces it with App.nflWeek.
        /// </summary>
        private int viewingWeek = 0;
        public int TeamID { get; set; }
        public bool firstLoad = true;
        /// <summary>
        /// Cached connectivity state read by Refresh, ShowLeagueScoreboard and ShowLeagueMenuPopup.
        /// It is updated on Appearing and on every connectivity change.
        /// </summary>
        private bool networkConnectionFound = true;
        /// <summary>
        /// The timer callback returns this flag, and the timer stops repeating at the first tick
        /// after it becomes false.
        /// </summary>
        private bool keepRunningTimerFunctions = true;
        /// <summary>
        /// The collections are created once and then refilled with ReplaceRange, so bound lists
        /// keep the same instance.
        /// </summary>
        public ObservableRangeCollection<PlayerScoreVM> StartingLineup { get; set; }
        public ObservableRangeCollection<PlayerScoreVM> Bench { get; set; }
        private TeamScoreboardVM teamScoreboardViewModel = null;
        public TeamScoreboardVM TeamScoreboardVM
        {
            get { return teamScoreboardViewModel; }
            set
            {
                SetProperty(ref teamScoreboardViewModel, value);
            }
        }
        private TeamScoreVM viewingTeam;
        public TeamScoreVM ViewingTeam
        {
            get { return viewingTeam; }
            set
            {
                SetProperty(ref viewingTeam, value);
            }
        }
        public int ViewingWeek
        {
            get { return viewingWeek; }
            set
            {
                SetProperty(ref viewingWeek, value);
                // ViewingWeekLabel is computed from the backing field, so it needs its own change
                // notification whenever the week changes.
                OnPropertyChanged(nameof(ViewingWeekLabel));
            }
        }
        public string ViewingWeekLabel
        {
            get { return $"Week {viewingWeek}"; }
        }
        /// <summary>
        /// Initial image only; SetBackgroundImageSource replaces it on every Appearing.
        /// </summary>
        private string backgroundImageSourceFile = "guillotine_background_full.png";
        public string BackgroundImageSourceFile
        {
            get { return backgroundImageSourceFile; }
            set
            {
                SetProperty(ref backgroundImageSourceFile, value);
            }
        }
        public bool NetworkConnectionFound
        {
            get { return networkConnectionFound; }
            set
            {
                SetProperty(ref networkConnectionFound, value);
                // Raises the change for the inverse property too, so views bound to either one
                // update together.
                OnPropertyChanged(nameof(NetworkConnectionNotFound));
            }
        }
        public bool NetworkConnectionNotFound
        {
            get { return !networkConnectionFound; }
        }
        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand RefreshCommand { get; }
        public AsyncCommand RosterCommand { get; }
        public AsyncCommand LeagueScoreboardCommand { get; }
        public AsyncCommand PlayersCommand { get; }
        public AsyncCommand LeagueCommand { get; }
        public AsyncCommand<object> TeamTappedCommand { get; }
        public AsyncCommand<string> SwipeCommand { get; }
        public AsyncCommand PreviousWeekCommand { get; }
        public AsyncCommand NextWeekCommand { get; }
        public AsyncCommand ShowLeagueMenuCommand { get; }
        public TeamScoreboardViewModelObsolete()
        {
            Title = "Live Scoring";
            StartingLineup = new ObservableRangeCollection<PlayerScoreVM>();
            Bench = new ObservableRangeCollection<PlayerScoreVM>();
            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Disappearing);
            RefreshCommand = new AsyncCommand(Refresh);
            RosterCommand = new AsyncCommand(ShowLeagueRosters);
            LeagueScoreboardCommand = new AsyncCommand(ShowLeagueScoreboard);
            PlayersCommand = new AsyncCommand(ShowFreeAgents);
            LeagueCommand = new AsyncCommand(ShowLeagueMenu);
            SwipeCommand = new AsyncCommand<string>(Swipe);
            PreviousWeekCommand = new AsyncCommand(ShowPreviousWeek);
            NextWeekCommand = new AsyncCommand(ShowNextWeek);
            ShowLeagueMenuCommand = new AsyncCommand(ShowLeagueMenuPopup);
        }
        private async Task Appearing()
        {
            // Connectivity is read before Refresh runs, so the first fetch is gated on the actual
            // state.
            NetworkConnectionFound = Connectivity.NetworkAccess == NetworkAccess.Internet;
            // Subscribed on each appearance and unsubscribed in Disappearing, so handlers do not
            // pile up across visits.
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
            SetBackgroundImageSource();
            // A week passed by query or picked earlier is kept; only the unset value 0 is
            // replaced.
            if (ViewingWeek == 0)
            {
                ViewingWeek = App.nflWeek;
            }
            await Refresh();
            // The flag is reset before the new timer starts, so a false value left by an earlier
            // Disappearing does not end it on its first tick.
            keepRunningTimerFunctions = true;
            setupTimerFunctions();
        }
        private void setupTimerFunctions()
        {
            // Device.StartTimer repeats this callback every 15 seconds while it returns true.
            // Refresh is started without awaiting, so the callback returns at once.
            Device.StartTimer(TimeSpan.FromSeconds(15), () =>
            {
                Refresh();
                return keepRunningTimerFunctions;
            });
        }
        private async Task Disappearing()
        {
            // The timer ends at its next tick, and that last callback still starts one more
            // Refresh before returning false.
            keepRunningTimerFunctions = false;
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }
        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            // When internet returns, data is reloaded at once instead of waiting for the next
            // timer tick.
            if (e.NetworkAccess == NetworkAccess.Internet)
            {
                NetworkConnectionFound = true;
                Refresh();
            }
            else
            {
                NetworkConnectionFound = false;
            }
        }
        private async Task Refresh()
        {
            // Offline, no request is made and the last loaded data stays on screen.
            if (!networkConnectionFound)
            {
                return;
            }
            // The requested week is captured before the await. A response for a week the user has
            // since left is dropped: request week 5, tap previous so ViewingWeek becomes 4, and
            // the week 5 result is ignored.
            int requestedWeek = ViewingWeek;
            ScoreboardInputModel input = new ScoreboardInputModel(App.sessionID, App.ltuid, requestedWeek, TeamID);
            TeamScoreboardVM tvm = await GuillotineWebAPIService.GetTeamScoreboardVM(input);
            if (requestedWeek != ViewingWeek)
            {
                return;
            }
            // Stored before the team lookup so Swipe still has the full team list even when TeamID
            // is not found.
            TeamScoreboardVM = tvm;
            TeamScoreVM viewingTeam = tvm.TeamScores.Find(x => x.TeamID == TeamID);
            // If TeamID is not among the returned teams, ViewingTeam and both player lists keep
            // their previous contents.
            if (viewingTeam == null)
            {
                // Failed to find Viewing Team
                return;
            }

            viewingTeam.LogosFolderUrl = App.webSiteUrl;

            // Players with Status 1 go to StartingLineup and those with Status 2 go to Bench. Any
            // other status appears in neither list.
            List<PlayerScoreVM> startingLineup = tvm.PlayerScores.FindAll(ps => ps.Status == 1);
            List<PlayerScoreVM> bench = tvm.PlayerScores.FindAll(ps => ps.Status == 2);

            ViewingTeam = viewingTeam;
            StartingLineup.ReplaceRange(startingLineup);
            Bench.ReplaceRange(bench);
        }
        private async Task ShowLeagueRosters()
        {
            await NavigationUtility.GoToAsync("SetLineupPage");
        }
        private async Task ShowFreeAgents()
        {
            await NavigationUtility.GoToAsync("FreeAgentsPage");
        }
        private async Task ShowLeagueScoreboard()
        {
            if (!networkConnectionFound)
            {
                return;
            }
            // ".." navigates back one level and passes the current week, so the league scoreboard
            // opens on the same week.
            await NavigationUtility.GoToAsync($"..?ViewingWeek={ViewingWeek}");
        }
        private async Task ShowLeagueMenu()
        {
            await NavigationUtility.GoToAsync("LeagueMenuPage");
        }
        private async Task Swipe(string direction)
        {
            // Left moves to the next team and right to the previous one, both wrapping around;
            // with 4 teams, left from index 3 goes to 0. The direction is compared without regard
            // to case, and any other value leaves newIndex at 0.
            int previousIndex = TeamScoreboardVM.TeamScores.IndexOf(ViewingTeam);
            int newIndex = 0;
            switch (direction.ToLower())
            {
                case "left":
                    if (previousIndex == TeamScoreboardVM.TeamScores.Count - 1)
                    {
                        newIndex = 0;
                    }
                    else
                    {
                        newIndex = previousIndex + 1;
                    }
                    break;
                case "right":
                    if (previousIndex == 0)
                    {
                        newIndex = TeamScoreboardVM.TeamScores.Count - 1;
                    }
                    else
                    {
                        newIndex = previousIndex - 1;
                    }
                    break;
            }
            // With a single team the wrap lands on the same index (left from 0 with Count 1 gives
            // 0), so nothing reloads.
            if (newIndex != previousIndex)
            {
                TeamScoreVM viewingTeam = TeamScoreboardVM.TeamScores[newIndex];
                // Only TeamID changes here; Refresh then picks the new team out of freshly fetched
                // data.
                TeamID = viewingTeam.TeamID;
                await Refresh();
            }
        }
        private async Task ShowPreviousWeek()
        {
            // ViewingWeek stays within 1 to App.nflWeek; at either end the command does nothing.
            if (ViewingWeek > 1)
            {
                ViewingWeek -= 1;
                await Refresh();
            }
        }
        private async Task ShowNextWeek()
        {
            if (ViewingWeek < App.nflWeek)
            {
                ViewingWeek += 1;
                await Refresh();
            }
        }
        private async Task ShowLeagueMenuPopup()
        {
            if (!networkConnectionFound)
            {
                return;
            }
            var modalPage = new LeagueMenuPopup();
            await NavigationUtility.PushAsync(modalPage, true);

            // The command's task does not complete until the popup reports that it has closed.
            await modalPage.PopupClosedTask;
        }
        private void SetBackgroundImageSource()
        {
            // The zombie flag selects the zombie background; otherwise the blue one is used.
            BackgroundImageSourceFile = (App.viewingTeamIsZombie == true) ? "guillotine_background_full_zombie.png" : "guillotine_background_blue.png";
        }
    }
}
