/*
 * Backs a pushed popup that lists league transactions, filtered by team. On appearing it records
 * the network status, hooks connectivity changes and picks a background image. Only on its first
 * appearance does it load the league's teams, put a synthetic "All" entry with ID 0 at the top and
 * select it. Selecting a team through ViewingTeam is what fetches transactions: the setter calls
 * updateUIForTeam, which replaces the Transactions list with the server's results for that team.
 * Tapping an item opens a player card or team roster popup on top.
 */
using Guillotine.Services;
using Guillotine.Shared.Models;
using Guillotine.Views;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Guillotine.ViewModels
{
    public class LeagueTransactionsPopupViewModel : ViewModelBase
    {
        /// <summary>
        /// Guards the one-time team load in Appearing, so coming back from a player or roster popup
        /// keeps the current list and selected team instead of reloading them.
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
                // NetworkConnectionNotFound has no backing field of its own, so its change must be
                // raised here for its bindings to refresh.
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
                // The comparison is taken before SetProperty overwrites the field; choosing the
                // same team again, or clearing the selection to null, fetches nothing.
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
        public AsyncCommand CloseCommand { get; }
        public AsyncCommand<string> PlayerCardCommand { get; }
        public AsyncCommand<int> RosterCardCommand { get; }
        #endregion

        #endregion

        public LeagueTransactionsPopupViewModel()
        {
            Title = "League Transactions";
            LeagueTeams = new ObservableRangeCollection<LeagueTeam>();
            Transactions = new ObservableRangeCollection<TransactionsReportItemForMobile>();

            PageAppearingCommand = new AsyncCommand(Appearing);
            CloseCommand = new AsyncCommand(Close);
            PlayerCardCommand = new AsyncCommand<String>(ShowPlayerCard);
            RosterCardCommand = new AsyncCommand<int>(ShowRosterCard);
        }
        /// <summary>
        /// Runs on every appearance: the network status and background are refreshed each time,
        /// while the teams are loaded only the first time.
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
                // Teams are added first and "All" is inserted at index 0 afterwards, so the picker
                // shows "All" above the server's teams, e.g. [All, Team A, Team B].
                LeagueTeams.AddRange(leagueTeams);
                LeagueTeams.Insert(0, allTeams);
                #region Set Viewing Team If Was Not Triggered By ConnectivityChanged Call
                // Assigning through the property, not the field, is what starts the first
                // transactions fetch, for the "All" entry with TeamID 0.
                ViewingTeam = LeagueTeams[0];
                #endregion
            }
        }
        private async Task Disappearing()
        {
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        /// <summary>
        /// Keeps NetworkConnectionFound in step with the device while subscribed; regaining a
        /// connection does not reload transactions by itself.
        /// </summary>
        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (e.NetworkAccess == NetworkAccess.Internet)
            {
                NetworkConnectionFound = true;
            }
            else
                NetworkConnectionFound = false;
        }

        private async Task Close()
        {
            await NavigationUtility.PopAsync();
        }

        /// <summary>
        /// Called only from the ViewingTeam setter, after a real change to a non-null team. When
        /// offline it returns before clearing, so the previous list stays on screen. Otherwise it
        /// empties the list, requests the transactions for the selected TeamID using the
        /// league-team ID and session ID, and appends the results.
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
        private async Task ShowPlayerCard(String playerID)
        {
            // A null or empty player ID opens nothing.
            if (String.IsNullOrEmpty(playerID))
                return;
            PlayerCardPopup page = new PlayerCardPopup();
            PlayerCardPopupViewModel vm = new PlayerCardPopupViewModel();
            vm.LeagueID = App.leagueID;
            vm.PlayerID = playerID;
            page.BindingContext = vm;
            await NavigationUtility.PushAsync(page);
        }
        /// <summary>
        /// Builds a roster popup for the tapped team in the current league; the command's task
        /// finishes only once the popup reports through PopupClosedTask that it has closed.
        /// </summary>
        private async Task ShowRosterCard(int teamID)
        {
            // An ID of 0, the value used by the "All" entry, opens nothing.
            if (teamID == 0)
                return;
            TeamRosterPopup modalPage = new TeamRosterPopup();
            TeamRosterPopupViewModel vm = new TeamRosterPopupViewModel();
            vm.LeagueID = App.leagueID;
            vm.ViewingTeamID = teamID;
            vm.FillLineupSlotsFromDraftOrder = false;
            modalPage.BindingContext = vm;
            await NavigationUtility.PushAsync(modalPage);

            await modalPage.PopupClosedTask;
        }
        #region Set BackgroundImageSourceFile
        /// <summary>
        /// Uses the zombie variant of the background when the app-wide flag says the viewing team
        /// is a zombie; because it is called on each appearance, a change in that flag shows on
        /// return.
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
