/*
 * Page view model for league transactions by team, left through a Back command rather than a popup
 * close. On its first appearance it loads the league's teams, prepends an "All" entry with ID 0
 * and selects it, and that selection makes the ViewingTeam setter fetch the team's transactions.
 * Connectivity changes update the two network flags, and each appearance refreshes the background
 * image.
 */
using Guillotine.Services;
using Guillotine.Shared.Models;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Guillotine.ViewModels
{
    public class LeagueTransactionsViewModelObsolete : ViewModelBase
    {
        /// <summary>
        /// Cleared after the first appearance, so later appearances skip reloading the teams and
        /// keep the selection.
        /// </summary>
        public bool firstLoad = true;

        #region Observable Properties
        private bool networkConnectionFound = true;
        public bool NetworkConnectionFound
        {
            get => networkConnectionFound;
            set
            {
                SetProperty(ref networkConnectionFound, value);
                // The negated property reads the same field, so its change has to be raised
                // alongside for bindings.
                OnPropertyChanged(nameof(NetworkConnectionNotFound));
            }
        }
        public bool NetworkConnectionNotFound
        {
            get => !networkConnectionFound;
        }

        private string backgroundImageSourceFile = "guillotine_background_full.png";
        public string BackgroundImageSourceFile
        {
            get => backgroundImageSourceFile;
            set => SetProperty(ref backgroundImageSourceFile, value);
        }
        #endregion
        #region Observable Collection Properties
        public ObservableRangeCollection<TransactionsReportItemForMobile> Transactions
        {
            get;
            set;
        }
        #endregion
        #region Transaction Properties
        private IEnumerable<LeagueTeam> leagueTeams;
        private LeagueTeam viewingTeam;
        private LeagueTransactionsVM leagueTransactionsPageVM;
        public LeagueTransactionsVM LeagueTransactionsPageVM
        {
            get => leagueTransactionsPageVM;
            set => SetProperty(ref leagueTransactionsPageVM, value);
        }
        #endregion

        #region Observable Collection Properties For Team Picker
        public ObservableRangeCollection<LeagueTeam> LeagueTeams
        {
            get;
            set;
        }
        public LeagueTeam ViewingTeam
        {
            get => viewingTeam;
            set
            {
                // Captured before SetProperty overwrites the field, so choosing the same team
                // again or a null selection triggers no fetch.
                bool teamChanged = value != viewingTeam;
                SetProperty(ref viewingTeam, value);
                if (teamChanged && value != null)
                    updateUIForTeam();
            }
        }
        #endregion

        #region Commands

        #region Page Appearing/Disappearing
        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        #endregion
        #region Commands From OnScreen Buttons
        public AsyncCommand RefreshCommand { get; }
        public AsyncCommand BackCommand { get; }
        #endregion

        #endregion

        public LeagueTransactionsViewModelObsolete()
        {
            Title = "Transactions";
            LeagueTeams = new ObservableRangeCollection<LeagueTeam>();
            Transactions = new ObservableRangeCollection<TransactionsReportItemForMobile>();

            PageAppearingCommand = new AsyncCommand(Appearing);
            RefreshCommand = new AsyncCommand(Refresh);

            BackCommand = new AsyncCommand(Back);
        }
        /// <summary>
        /// Network status, the connectivity handler and the background are set on each appearance;
        /// the teams are loaded only on the first.
        /// </summary>
        private async Task Appearing()
        {
            NetworkConnectionFound = Connectivity.NetworkAccess == NetworkAccess.Internet;
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
            SetBackgroundImageSource();
            if (firstLoad)
            {
                firstLoad = false;
                LeagueTeams.Clear();
                leagueTeams = await GuillotineWebAPIService.GetLeagueTeams(new TeamRosterInputModel(App.leagueID));
                LeagueTeam allTeams = new LeagueTeam(0, "All");
                LeagueTeams.AddRange(leagueTeams);
                // Inserting after AddRange puts "All" first, ahead of every team the server
                // returned.
                LeagueTeams.Insert(0, allTeams);
                #region Set Viewing Team If Was Not Triggered By ConnectivityChanged Call
                // Assigning the property starts the transactions fetch for "All" through
                // updateUIForTeam; Refresh runs after that.
                ViewingTeam = LeagueTeams[0];
                await Refresh();
                #endregion
            }
        }
        private async Task Disappearing()
        {
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            // The flag is set before Refresh is called, so Refresh's connection check sees the
            // restored connection; Refresh is started without being awaited.
            if (e.NetworkAccess == NetworkAccess.Internet)
            {
                NetworkConnectionFound = true;
                Refresh();
            }
            else
                NetworkConnectionFound = false;
        }

        /// <summary>
        /// Shared by RefreshCommand, Appearing and the reconnect handler.
        /// </summary>
        private async Task Refresh()
        {
            if (!networkConnectionFound)
                return;
        }
        private async Task Back()
        {
            // Passes the relative route ".." to go back one level.
            await NavigationUtility.GoToAsync("..");
        }
        /// <summary>
        /// Runs only after the selected team really changes to a non-null value. When offline it
        /// leaves the current list untouched. Otherwise it clears the list, requests the
        /// transactions for the selected TeamID with the league-team ID and session ID, and appends
        /// what comes back.
        /// </summary>
        private async void updateUIForTeam()
        {
            if (!networkConnectionFound)
                return;
            Transactions.Clear();
            LeagueTransactionsVM vm;
            string sessionID = App.sessionID;
            vm = await GuillotineWebAPIService.GetLeagueTransactionsVM(new LeagueTransactionsInputModel(App.ltuid, sessionID) { TeamID = ViewingTeam.TeamID });
            Transactions.AddRange(vm.Transactions);

        }

        #region Set BackgroundImageSourceFile
        /// <summary>
        /// Picks the zombie background when the app-wide flag is set, otherwise the default, so
        /// returning to the page reflects the current team state.
        /// </summary>
        private void SetBackgroundImageSource()
        {
            if (App.viewingTeamIsZombie)
                BackgroundImageSourceFile = "guillotine_background_full_zombie.png";
            else
                BackgroundImageSourceFile = "guillotine_background_full.png";
        }
        #endregion
    }
}
