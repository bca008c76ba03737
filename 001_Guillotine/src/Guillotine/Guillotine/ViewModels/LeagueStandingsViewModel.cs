/*
 * Backs a full standings page listing remaining and eliminated teams. It follows the same load
 * cycle as the popup version: check connectivity and subscribe on appearing, load once, and reload
 * when internet access returns. BackCommand replaces the popup's close and team commands. Refresh
 * is the only method that changes AliveTeams, ChoppedTeams and TableHeader1. The refreshing flag
 * and the connectivity field are the state shared between Refresh and the event handler.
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
    public class LeagueStandingsViewModel : ViewModelBase
    {
        /// <summary>
        /// Only the first appearance triggers a load. Because the field is public, a caller can
        /// reset it to force one.
        /// </summary>
        public bool firstLoad = true;

        bool networkConnectionFound = true;

        /// <summary>
        /// Guards against overlapping Refresh calls adding records twice. It is cleared in the
        /// finally block, so a failed request does not block later refreshes.
        /// </summary>
        bool refreshing = false;

        string backgroundImageSourceFile = "guillotine_background_full.png";

        /// <summary>
        /// TableHeader1 may be overwritten with an end-of-season title by Refresh.
        /// </summary>
        string tableHeader1 = "Remaining Teams";
        string tableHeader2 = "Eliminated Teams";
        public ObservableRangeCollection<GuillotineAliveTeamStandingsRecord> AliveTeams { get; set; }
        public ObservableRangeCollection<GuillotineChoppedTeamStandingsRecord> ChoppedTeams { get; set; }
        LeagueStandingsVM leagueStandingsPageVM;

        public LeagueStandingsVM LeagueStandingsPageVM { get { return leagueStandingsPageVM; } set { SetProperty(ref leagueStandingsPageVM, value); } }
        /// <summary>
        /// Raising NetworkConnectionNotFound here keeps the computed inverse property in step with
        /// the bound UI.
        /// </summary>
        public bool NetworkConnectionFound { get { return networkConnectionFound; } set { SetProperty(ref networkConnectionFound, value); OnPropertyChanged("NetworkConnectionNotFound"); } }
        public bool NetworkConnectionNotFound { get { return !networkConnectionFound; } }
        public string TableHeader1 { get { return tableHeader1; } set { SetProperty(ref tableHeader1, value); } }
        public string TableHeader2 { get { return tableHeader2; } set { SetProperty(ref tableHeader2, value); } }

        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand RefreshCommand { get; }
        public AsyncCommand BackCommand { get; }

        public LeagueStandingsViewModel()
        {
            Title = "League Standings";

            AliveTeams = new ObservableRangeCollection<GuillotineAliveTeamStandingsRecord>();
            ChoppedTeams = new ObservableRangeCollection<GuillotineChoppedTeamStandingsRecord>();
            
            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Disappearing);
            RefreshCommand = new AsyncCommand(Refresh);
            BackCommand = new AsyncCommand(Back);
        }
        
        async Task Appearing()
        {
            NetworkConnectionFound = Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet;
            // Removing first is a no-op when the handler is not attached. Each appearance
            // therefore leaves exactly one subscription, even if Appearing runs twice without
            // Disappearing in between.
            Xamarin.Essentials.Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
            Xamarin.Essentials.Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            if (firstLoad == true)
            {
                firstLoad = false;
                await Refresh();
            }
        }

        async Task Disappearing()
        {
            Xamarin.Essentials.Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        /// <summary>
        /// Nothing awaits an async void handler, so failures of the triggered refresh are caught
        /// and written to debug output.
        /// </summary>
        private async void Connectivity_ConnectivityChanged(object sender, Xamarin.Essentials.ConnectivityChangedEventArgs e)
        {
            if (e.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
            {
                NetworkConnectionFound = true;
                try
                {
                    await Refresh();
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine(ex);
                }
            }
            else
            {
                NetworkConnectionFound = false;
            }
        }

        async Task Refresh()
        {
            // Skips when offline or while a refresh is running. RefreshCommand therefore does
            // nothing during a load.
            if (!networkConnectionFound || refreshing)
            {
                return;
            }

            refreshing = true;
            try
            {
            // The lists are empty from here until the records are added. If the request throws,
            // they stay empty.
            AliveTeams.Clear();
            ChoppedTeams.Clear();

            string sessionID = App.sessionID;

            LeagueStandingsVM vm = await GuillotineWebAPIService.GetLeagueStandingsVM(new LeagueStandingsInputModel(App.ltuid, sessionID));
            

            // End-of-season status is fetched only for league type IDs 201, 202 and 203. Each ID
            // maps to its own title below.
            if ((App.calmedorLeagueTypeID == 201 || App.calmedorLeagueTypeID == 202 || App.calmedorLeagueTypeID == 203) && (await GuillotineWebAPIService.GetEndOfSeasonStatusVM(new LeagueInputModel(App.leagueID)) == true))
            {
                if (App.calmedorLeagueTypeID == 201)
                {
                    TableHeader1 = "Guillotine Champion";
                }
                else if (App.calmedorLeagueTypeID == 202)
                {
                    TableHeader1 = "Super Chop Finalist";
                }
                else if (App.calmedorLeagueTypeID == 203)
                {
                    TableHeader1 = "Super Chop Champion";
                }
            }


            List<GuillotineAliveTeamStandingsRecord> aliveTeamStandingRecords = vm.AliveTeams;
            List<GuillotineChoppedTeamStandingsRecord> choppedTeamStandingRecords = vm.ChoppedTeams;

            foreach (GuillotineAliveTeamStandingsRecord aliveTeamStandingRecord in aliveTeamStandingRecords)
            {
                // Example: a 26-character name becomes its first 23 characters followed by "..".
                // Names of 23 characters or fewer are left untouched.
                if (aliveTeamStandingRecord.TeamName.Length>23)
                {
                    aliveTeamStandingRecord.TeamName = aliveTeamStandingRecord.TeamName.Substring(0, 23) + "..";
                }
            }

            foreach (GuillotineChoppedTeamStandingsRecord choppedTeamStandingRecord in choppedTeamStandingRecords)
            {
                if (choppedTeamStandingRecord.TeamName.Length > 23)
                {
                    choppedTeamStandingRecord.TeamName = choppedTeamStandingRecord.TeamName.Substring(0, 23) + "..";
                }
            }

            // Each AddRange call raises a single change notification for all the records it adds.
            AliveTeams.AddRange(aliveTeamStandingRecords, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
            ChoppedTeams.AddRange(choppedTeamStandingRecords, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
            }
            finally
            {
                refreshing = false;
            }
        }

        async Task Back()
        {
            await NavigationUtility.GoToAsync("..");
        }
    }
}
