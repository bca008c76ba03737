/*
 * Shows standings for a league split into human teams and zombie teams. The background image is
 * chosen from App.viewingTeamIsZombie on each appearance. As in the other standings views,
 * Appearing checks connectivity, subscribes to changes and loads once. Refresh fetches
 * zombie-league standings, may retitle the first table, shortens long names, and only then
 * replaces the bound lists. Regaining internet starts a refresh on the main thread.
 */
using System;
using System.Collections.Generic;
using MvvmHelpers;
using MvvmHelpers.Commands;

using Guillotine.Views;
using Guillotine.Shared;
using Guillotine.Shared.Models;
using Guillotine.Services;
using System.Threading.Tasks;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;

namespace Guillotine.ViewModels
{
    public class LeagueStandingsZombieViewModel : ViewModelBase
    {
        /// <summary>
        /// Only the first appearance calls Refresh. The field is public, so a caller can set it to
        /// true to force another load.
        /// </summary>
        public bool firstLoad = true;

        bool networkConnectionFound = true;
        
        /// <summary>
        /// Starts as the normal background. SetBackgroundImageSource replaces it on every
        /// appearance.
        /// </summary>
        string backgroundImageSourceFile = "guillotine_background_full.png";

        string tableHeader1 = "Human Teams";
        string tableHeader2 = "Zombies";
        public ObservableRangeCollection<GuillotineHumanTeamStandings> HumanTeams { get; set; }
        public ObservableRangeCollection<GuillotineZombieTeamStandings> ZombieTeams { get; set; }
        LeagueStandingsVM leagueStandingsPageVM;

        public LeagueStandingsVM LeagueStandingsPageVM { get { return leagueStandingsPageVM; } set { SetProperty(ref leagueStandingsPageVM, value); } }
        /// <summary>
        /// Raises a change so the bound page background follows App.viewingTeamIsZombie.
        /// </summary>
        public string BackgroundImageSourceFile { get { return backgroundImageSourceFile; } set { SetProperty(ref backgroundImageSourceFile, value); } }
        public bool NetworkConnectionFound { get { return networkConnectionFound; } set { SetProperty(ref networkConnectionFound, value); OnPropertyChanged("NetworkConnectionNotFound"); } }
        public bool NetworkConnectionNotFound { get { return !networkConnectionFound; } }
        public string TableHeader1 { get { return tableHeader1; } set { SetProperty(ref tableHeader1, value); } }
        public string TableHeader2 { get { return tableHeader2; } set { SetProperty(ref tableHeader2, value); } }

        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand RefreshCommand { get; }
        public AsyncCommand BackCommand { get; }

        public LeagueStandingsZombieViewModel()
        {
            Title = "League Standings";

            HumanTeams = new ObservableRangeCollection<GuillotineHumanTeamStandings>();
            ZombieTeams = new ObservableRangeCollection<GuillotineZombieTeamStandings>();
            
            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Disappearing);
            RefreshCommand = new AsyncCommand(Refresh);
            BackCommand = new AsyncCommand(Back);
        }
        
        async Task Appearing()
        {
            NetworkConnectionFound = Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet;
            // Removing before adding keeps a single subscription across repeated appearances.
            Xamarin.Essentials.Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
            Xamarin.Essentials.Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
            
            SetBackgroundImageSource();
            
            if (firstLoad==true)
            {
                firstLoad = false;
                await Refresh();
            }
        }

        async Task Disappearing()
        {
            Xamarin.Essentials.Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        private void Connectivity_ConnectivityChanged(object sender, Xamarin.Essentials.ConnectivityChangedEventArgs e)
        {
            if (e.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
            {
                NetworkConnectionFound = true;
                // The handler does no awaiting itself. Refresh is queued on the main thread, where
                // the bound collections are changed.
                Device.BeginInvokeOnMainThread(async () => await Refresh());
            }
            else
            {
                NetworkConnectionFound = false;
            }
        }

        async Task Refresh()
        {
            // Only a missing connection stops a refresh here. There is no in-progress check.
            if (!networkConnectionFound)
            {
                return;
            }

            string sessionID = App.sessionID;

            GuillotineZombieStandings vm = await GuillotineWebAPIService.GetZombieLeagueStandingsVM(new LeagueStandingsInputModel(App.ltuid, sessionID));


            // Unlike the other standings views, the end-of-season check here is made for every
            // league, with no league-type condition.
            if (await GuillotineWebAPIService.GetEndOfSeasonStatusVM(new LeagueInputModel(App.leagueID)) == true)
            {
                TableHeader1 = "Surviving Winners";
            }

            List<GuillotineHumanTeamStandings> humanTeamStandingRecords = vm.HumanTeams;
            List<GuillotineZombieTeamStandings> zombieTeamStandingRecords = vm.ZombieTeams;

            foreach (GuillotineHumanTeamStandings humanTeamStandingRecord in humanTeamStandingRecords)
            {
                // A name longer than 23 characters is cut to 23 and followed by "..". For example,
                // 24 characters become 25.
                if (humanTeamStandingRecord.TeamName.Length>23)
                {
                    humanTeamStandingRecord.TeamName = humanTeamStandingRecord.TeamName.Substring(0, 23) + "..";
                }
            }

            foreach (GuillotineZombieTeamStandings zombieTeamStandingRecord in zombieTeamStandingRecords)
            {
                if (zombieTeamStandingRecord.TeamName.Length > 23)
                {
                    zombieTeamStandingRecord.TeamName = zombieTeamStandingRecord.TeamName.Substring(0, 23) + "..";
                }
            }

            // Clearing only after the request and trimming keeps the previous lists on screen
            // while waiting. If a request throws first, they stay as they were.
            HumanTeams.Clear();
            ZombieTeams.Clear();

            HumanTeams.AddRange(humanTeamStandingRecords, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
            ZombieTeams.AddRange(zombieTeamStandingRecords, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
        }

        async Task Back()
        {
            await NavigationUtility.GoToAsync("..");
        }

        /// <summary>
        /// Called on every appearance, so a change in App.viewingTeamIsZombie between visits
        /// switches the image.
        /// </summary>
        void SetBackgroundImageSource()
        {
            if (App.viewingTeamIsZombie == true)
            {
                BackgroundImageSourceFile = "guillotine_background_full_zombie.png";
            }
            else
            {
                BackgroundImageSourceFile = "guillotine_background_full.png";
            }
        }
    }
}
