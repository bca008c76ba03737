/*
 * Shows each league team's roster, letting the user switch between teams and open a player's card.
 * Refresh loads every team from the web API and picks which team to show, and setting ViewingTeam
 * copies that team's roster into TeamRoster for display. Appearing and Disappearing add and remove
 * a connectivity handler that updates the offline flag and reloads once internet access returns.
 * Only the first appearance loads data automatically.
 */
using System;
using Guillotine.Services;
using Guillotine.Shared.Models;
using MvvmHelpers.Commands;
using Plugin.FirebasePushNotification;
using Rg.Plugins.Popup.Services;
using System.Threading.Tasks;
using Xamarin.Essentials;
using System.Linq;

namespace Guillotine.ViewModels
{
    public class RostersViewModel : ViewModelBase
    {
        private RostersVM rostersVM;
        private LeagueTeam viewingTeam;

        public string BackgroundImageSourceFile
        {
            get => backgroundImageSourceFile;
            set => SetProperty(ref backgroundImageSourceFile, value);
        }
        public bool NetworkConnectionFound
        {
            get => networkConnectionFound;
            // NetworkConnectionNotFound is computed from this field, so its change must be raised
            // here by hand.
            set { SetProperty(ref networkConnectionFound, value); OnPropertyChanged("NetworkConnectionNotFound"); }
        }
        public bool NetworkConnectionNotFound { get => !networkConnectionFound; }
        public MvvmHelpers.ObservableRangeCollection<LeagueTeam> LeagueTeams { get; set; }
        public MvvmHelpers.ObservableRangeCollection<RosteredPlayerViewModel> TeamRoster { get; set; }
        public LeagueTeam ViewingTeam
        {
            get => viewingTeam;
            set
            {
                // Checked before SetProperty overwrites the field, so assigning the team already
                // shown does not rebuild TeamRoster, and assigning null leaves the old roster in
                // place.
                bool previouslyViewingOtherTeam = value != viewingTeam;
                SetProperty(ref viewingTeam, value);
                if (previouslyViewingOtherTeam && value != null) updateUIForTeamRoster();
            }
        }
        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand RefreshCommand { get; }
        public AsyncCommand BackCommand { get; }
        public AsyncCommand<RosteredPlayerViewModel> PlayerCardCommand { get; }

        /// <summary>
        /// Cleared on the first appearance so that returning to the page keeps the loaded data
        /// instead of reloading it.
        /// </summary>
        public bool firstLoad = true;
        private bool networkConnectionFound = true;
        private string backgroundImageSourceFile = "guillotine_background_full.png";

        public RostersViewModel() 
        {
            Title = "Rosters";
            LeagueTeams = new MvvmHelpers.ObservableRangeCollection<LeagueTeam>();
            TeamRoster = new MvvmHelpers.ObservableRangeCollection<RosteredPlayerViewModel>();
            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Disappearing);
            RefreshCommand = new AsyncCommand(Refresh);
            BackCommand = new AsyncCommand(Back);
            PlayerCardCommand = new AsyncCommand<RosteredPlayerViewModel>(ShowPlayerCard);
        }

        async Task Appearing()
        {
            NetworkConnectionFound = Connectivity.NetworkAccess == NetworkAccess.Internet;
            // Disappearing removes this handler, so each appearance leaves exactly one
            // subscription while the page is visible.
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            SetBackgroundImageSource();

            if (!firstLoad) return;
            firstLoad = false;
            await Refresh();
        }

        async Task Disappearing()
        {
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (e.NetworkAccess == NetworkAccess.Internet) {
                NetworkConnectionFound = true;
                // Reloads whenever access comes back, for example after starting the page offline.
                Refresh();
            }
            else NetworkConnectionFound = false;
        }

        async Task Refresh()
        {
            rostersVM = await GuillotineWebAPIService.GetRostersVM(new TeamRosterInputModel(App.leagueID));

            LeagueTeams.ReplaceRange(rostersVM.LeagueTeams);
            // With no teams, ViewingTeam and TeamRoster keep their previous values.
            if (LeagueTeams.Count > 0)
            {
                // Shows the app's own team when it is in the league, otherwise the first team
                // listed.
                var teamFound = LeagueTeams.FirstOrDefault(x => x.TeamID == App.teamID);
                if (teamFound == null) ViewingTeam = LeagueTeams[0];
                else ViewingTeam = teamFound;
            }
        }

        async Task Back()
        {
            await NavigationUtility.GoToAsync("..");
        }

        private void updateUIForTeamRoster()
        {
            // Replacing the whole range swaps the displayed players in one step rather than one
            // item at a time.
            TeamRoster.ReplaceRange(viewingTeam.Roster);
        }

        async Task ShowPlayerCard(RosteredPlayerViewModel playerSelected)
        {
            // A null selection, such as a cleared selection, is ignored so that no navigation
            // happens.
            if (playerSelected == null) return;
            await NavigationUtility.GoToAsync($"{nameof(Views.PlayerCardPage)}?SourcePageID=1&LeagueID={App.leagueID}&PlayerID={playerSelected.PlayerID}");
        }

        private void SetBackgroundImageSource()
        {
            // Read again on every appearance, so the background follows the App flag if it changes
            // while the page is away.
            BackgroundImageSourceFile = App.viewingTeamIsZombie ? "guillotine_background_full_zombie.png" : "guillotine_background_full.png";
        }
    }
}
