/*
 * Shows live scoring for one team in one week, with its starting lineup and bench. Appearing
 * records connectivity, subscribes to connectivity changes, defaults the week to App.nflWeek, and
 * loads once. It then starts a 15-second repeating refresh. Disappearing clears
 * keepRunningTimerFunctions, which ends that timer on its next tick, and unsubscribes from
 * connectivity changes. Swiping, the week buttons and regained connectivity all change TeamID,
 * ViewingWeek or the network flag and then call Refresh. Refresh reloads everything from the web
 * API using the session, ltuid, week and team.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmHelpers.Commands;
using System.Threading.Tasks;
using MvvmHelpers;
using System.Xml.Serialization;
using Guillotine.Shared.Models;
using Guillotine.Services;
using Guillotine.Views;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Net.Http;

namespace Guillotine.ViewModels {
    public partial class TeamScoreboardPopupViewModel : ViewModelBase {

        public int TeamID { get; set; }
        public ObservableRangeCollection<PlayerScoreVM> StartingLineup { get; set; }
        public ObservableRangeCollection<PlayerScoreVM> Bench { get; set; }

        private string _leagueName;
        public string LeagueName {
            get { return _leagueName; }
            set {
                SetProperty(ref _leagueName, value);
            }
        }

        private TeamScoreboardVM teamScoreboardViewModel;
        public TeamScoreboardVM TeamScoreboardVM {
            get { return teamScoreboardViewModel; }
            set {
                SetProperty(ref teamScoreboardViewModel, value);
            }
        }

        private TeamScoreVM viewingTeam;
        public TeamScoreVM ViewingTeam {
            get { return viewingTeam; }
            set {
                SetProperty(ref viewingTeam, value);
            }
        }

        /// <summary>
        /// A week of 0 means no week has been chosen yet; Appearing replaces it with the current
        /// week.
        /// </summary>
        private int viewingWeek;
        public int ViewingWeek {
            get { return viewingWeek; }
            set {
                SetProperty(ref viewingWeek, value);
                // The labels and enabled flags below are computed from the week, so they are
                // announced here whenever the week is set.
                OnPropertyChanged(nameof(ViewingWeekLabel));
                OnPropertyChanged(nameof(ViewingNextWeekLabel));
                OnPropertyChanged(nameof(ViewingNextWeekEnabled));
                OnPropertyChanged(nameof(ViewingPrevWeekLabel));
                OnPropertyChanged(nameof(ViewingPrevWeekEnabled));
            }
        }
        public string ViewingWeekLabel {
            get {
                return "Week " + viewingWeek;
            }
        }
        public string ViewingNextWeekLabel {
            get {
                // For example, week 5 gives "Week 6", and week 0 gives "Week 2" because of the
                // floor of 2.
                return "Week " + Math.Max(viewingWeek + 1, 2);
            }
        }
        public bool ViewingNextWeekEnabled {
            get {
                // The button is enabled only from week 1 up to one before the current week, so the
                // user cannot move past App.nflWeek.
                return ViewingWeek > 0 && ViewingWeek < App.nflWeek;
            }
        }
        public string ViewingPrevWeekLabel {
            get {
                // Week 1 shows "Week 1" because of the floor of 1, but that button is disabled
                // there.
                return "Week " + Math.Max(viewingWeek - 1, 1);
            }
        }
        public bool ViewingPrevWeekEnabled {
            get {
                return ViewingWeek > 1;
            }
        }

        /// <summary>
        /// This value is shown only until Appearing calls SetBackgroundImageSource, which switches
        /// to one of two other images.
        /// </summary>
        private string backgroundImageSourceFile = "guillotine_background_full.png";
        public string BackgroundImageSourceFile {
            get { return backgroundImageSourceFile; }
            set {
                SetProperty(ref backgroundImageSourceFile, value);
            }
        }

        private bool networkConnectionFound = true;
        public bool NetworkConnectionFound {
            get { return networkConnectionFound; }
            set {
                SetProperty(ref networkConnectionFound, value);
                OnPropertyChanged(nameof(NetworkConnectionNotFound));
            }
        }
        public bool NetworkConnectionNotFound {
            get { return !networkConnectionFound; }
        }

        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand RefreshCommand { get; }
        public AsyncCommand<string> SwipeCommand { get; }
        public AsyncCommand PreviousWeekCommand { get; }
        public AsyncCommand NextWeekCommand { get; }
        public AsyncCommand CloseCommand { get; }
        public AsyncCommand ShowLeagueMenuCommand { get; }
        public AsyncCommand<string> PlayerCardCommand { get; }

        /// <summary>
        /// keepRunningTimerFunctions asks the timer to continue. timerFunctionsStopped records
        /// whether a timer is actually running, so at most one timer is started.
        /// </summary>
        bool keepRunningTimerFunctions = true;
        bool timerFunctionsStopped = true;
        public bool firstLoad = true;

        public TeamScoreboardPopupViewModel() {
            Title = "Live Scoring";
            StartingLineup = new ObservableRangeCollection<PlayerScoreVM>();
            Bench = new ObservableRangeCollection<PlayerScoreVM>();
            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Disappearing);
            RefreshCommand = new AsyncCommand(Refresh);
            SwipeCommand = new AsyncCommand<string>(Swipe);
            PreviousWeekCommand = new AsyncCommand(ShowPreviousWeek);
            NextWeekCommand = new AsyncCommand(ShowNextWeek);
            CloseCommand = new AsyncCommand(Close);
            ShowLeagueMenuCommand = new AsyncCommand(ShowLeagueMenuPopup);
            PlayerCardCommand = new AsyncCommand<string>(ShowPlayerCard);
        }

        async Task Appearing() {
            NetworkConnectionFound = Connectivity.NetworkAccess == NetworkAccess.Internet;
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            try {
                keepRunningTimerFunctions = true;
                SetBackgroundImageSource();

                // Keeps a week the user already picked when the page appears again.
                if (ViewingWeek == 0) {
                    ViewingWeek = App.nflWeek;
                }

                // The first load is awaited before the timer starts, so the initial data arrives
                // before periodic refreshes begin.
                await Refresh();

                setupTimerFunctions();

            } catch (Exception ex) {
                // Any failure during setup is reported to the app error log instead of being
                // thrown to the page.
                await GuillotineWebAPIService.WriteToAppErrorLog(new AppErrorReport("TeamScoreboard", "Appearing", string.Empty, string.Empty, ex.Message));
            }

        }

        private void setupTimerFunctions() {
            // If the page disappears and reappears within 15 seconds, the old timer has not ticked
            // yet, so this stays false. The old timer keeps going because
            // keepRunningTimerFunctions is true again.
            if (timerFunctionsStopped) {
                Device.StartTimer(TimeSpan.FromSeconds(15), () => {
                    if (keepRunningTimerFunctions) {
                        // Not awaited, so a slow request can overlap the next tick.
                        Refresh();
                    }
                    if (!keepRunningTimerFunctions) {
                        timerFunctionsStopped = true;
                    }
                    // Returning false stops Device.StartTimer from scheduling another tick.
                    return keepRunningTimerFunctions;
                });
                timerFunctionsStopped = false;
            }
        }

        async Task Disappearing() {
            keepRunningTimerFunctions = false;
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e) {
            if (e.NetworkAccess == NetworkAccess.Internet) {
                // This sets the backing field directly, so no property-changed notification is
                // raised for NetworkConnectionFound or NetworkConnectionNotFound.
                this.networkConnectionFound = true;
                Refresh();
            } else {
                this.networkConnectionFound = false;
            }
        }

        private async Task Refresh() {
            // With no connection nothing is requested, and the current lists stay as they are.
            if (!networkConnectionFound) {
                return;
            }
            try {
                var viewModel = await GuillotineWebAPIService.GetTeamScoreboardVM(new ScoreboardInputModel(App.sessionID, App.ltuid, ViewingWeek, TeamID));
                LeagueName = viewModel.LeagueName;
                TeamScoreboardVM = viewModel;
                // If the selected team is not in the response, the league name and scoreboard
                // still update but the lineup lists keep their old contents.
                var teamToView = viewModel.TeamScores.Find(x => x.TeamID == TeamID);
                if (teamToView != null) {
                    teamToView.LogosFolderUrl = App.webSiteUrl;
                    // Status 1 goes to the starting lineup and status 2 to the bench; players with
                    // any other status are shown in neither list.
                    List<PlayerScoreVM> startingLineup = viewModel.PlayerScores.FindAll(ps => ps.Status == 1);
                    List<PlayerScoreVM> bench = viewModel.PlayerScores.FindAll(ps => ps.Status == 2);
                    ViewingTeam = teamToView;
                    StartingLineup.ReplaceRange(startingLineup);
                    Bench.ReplaceRange(bench);
                }
            } catch (Exception ex) {
                await GuillotineWebAPIService.WriteToAppErrorLog(new AppErrorReport("TeamScoreboard", "Refresh", string.Empty, string.Empty, ex.Message));
            }
        }

        private async Task Swipe(string direction) {
            var currentIndex = TeamScoreboardVM.TeamScores.IndexOf(this.ViewingTeam);
            int nextIndex = 0;
            var maxIndex = TeamScoreboardVM.TeamScores.Count - 1;
            switch (direction.ToLower()) {
                case "left":
                    // Left moves forward and wraps around. With 4 teams, moving left from index 3
                    // goes to 0, and moving right from 0 goes to 3.
                    nextIndex = currentIndex == maxIndex ? 0 : currentIndex + 1;
                    break;
                case "right":
                    nextIndex = currentIndex == 0 ? maxIndex : currentIndex - 1;
                    break;
            }
            // With a single team, both directions resolve to the current index, so no refresh
            // happens.
            if (nextIndex != currentIndex) {
                var teamYouveSwitchedTo = TeamScoreboardVM.TeamScores[nextIndex];
                // Only TeamID changes; Refresh then fetches and sets ViewingTeam and the lineup
                // lists for that team.
                TeamID = teamYouveSwitchedTo.TeamID;
                await Refresh();
            }
        }

        private async Task ShowPreviousWeek() {
            if (ViewingWeek > 1) {
                // Going through the property setter raises the notifications for the labels and
                // button states. The refresh that follows is not awaited.
                ViewingWeek--;
                Refresh();
            }
        }

        private async Task ShowNextWeek() {
            if (ViewingWeek < App.nflWeek) {
                ViewingWeek++;
                Refresh();
            }
        }

        private async Task ShowLeagueMenuPopup() {
            if (!networkConnectionFound) {
                return;
            }

            var modalPage = new LeagueMenuPopup();
            await NavigationUtility.PushAsync(modalPage, true);
            // The command does not finish until the popup's PopupClosedTask completes.
            await modalPage.PopupClosedTask;
        }

        private void SetBackgroundImageSource() {
            BackgroundImageSourceFile = App.viewingTeamIsZombie ? "guillotine_background_full_zombie.png" : "guillotine_background_blue.png";
        }

        private async Task Close() {
            await NavigationUtility.PopAsync(true);
        }

        private async Task ShowPlayerCard(string playerID) {
            if (string.IsNullOrEmpty(playerID)) {
                return;
            }
            PlayerCardPopup modalPage = new PlayerCardPopup();
            PlayerCardPopupViewModel vm = new PlayerCardPopupViewModel();
            // Unlike the roster popup, the league here comes from App.leagueID.
            vm.LeagueID = App.leagueID;
            vm.PlayerID = playerID;
            modalPage.BindingContext = vm;
            await NavigationUtility.PushAsync(modalPage, true);
        }

    }
}
