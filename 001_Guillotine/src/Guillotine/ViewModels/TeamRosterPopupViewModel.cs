/*
 * Shows one league team's roster in a popup, split into starters and bench. When the page appears
 * it fetches the league's teams and picks the one whose ID matches ViewingTeamID. Assigning that
 * team to RosterViewTeam triggers the roster request. The roster request uses the LeagueID
 * property and FillLineupSlotsFromDraftOrder, so callers should set ViewingTeamID, LeagueID and
 * that flag before the page appears. Tapping a roster slot pushes a player card popup for that
 * player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmHelpers.Commands;
using System.Threading.Tasks;
using MvvmHelpers;
using System.Collections.Specialized;
using System.Xml.Serialization;
using Guillotine.Shared.Models;
using Guillotine.Services;
using Guillotine.Views;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Net.Http;
using Syncfusion.DataSource;

namespace Guillotine.ViewModels {
    public class TeamRosterPopupViewModel : ViewModelBase {

        private int leagueID;
        public int LeagueID {
            get { return leagueID; }
            set {
                SetProperty(ref leagueID, value);
            }
        }

        private int viewingTeamID;
        public int ViewingTeamID {
            get { return viewingTeamID; }
            set {
                SetProperty(ref viewingTeamID, value);
            }
        }

        private bool fillLineupSlotsFromDraftOrder;
        public bool FillLineupSlotsFromDraftOrder {
            get { return fillLineupSlotsFromDraftOrder; }
            set {
                SetProperty(ref fillLineupSlotsFromDraftOrder, value);
            }
        }

        /// <summary>
        /// Starts as an empty team rather than null, so bindings have an object before the real
        /// team is loaded.
        /// </summary>
        LeagueTeam rosterViewteam = new LeagueTeam();
        public LeagueTeam RosterViewTeam {
            get { return rosterViewteam; }
            set {
                // Compared before SetProperty, because afterwards the field already holds the new
                // value and the check would always be false.
                var valueChanged = !ReferenceEquals(value, rosterViewteam);
                SetProperty(ref rosterViewteam, value);
                // The roster is reloaded only when a different, non-null instance is assigned;
                // reassigning the same object does nothing.
                if (valueChanged && value != null) {
                    UpdateUIForTeamRoster();
                }
            }
        }

        string projHeading = string.Empty;
        public string ProjHeading {
            get { return projHeading; }
            set {
                SetProperty(ref projHeading, value);
            }
        }
        public ObservableRangeCollection<LeagueTeam> LeagueTeams { get; set; }
        public ObservableRangeCollection<TeamRosterForPopupVM_RosterSlot> Starters { get; set; }
        public ObservableRangeCollection<TeamRosterForPopupVM_RosterSlot> Bench { get; set; }
        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand CloseCommand { get; }
        public AsyncCommand<TeamRosterForPopupVM_RosterSlot> PlayerCardFromRosterCommand { get; }

        private bool networkConnectionFound = true;

        public TeamRosterPopupViewModel() {
            Title = "Team Roster";
            LeagueTeams = new ObservableRangeCollection<LeagueTeam>();
            Starters = new ObservableRangeCollection<TeamRosterForPopupVM_RosterSlot>();
            Bench = new ObservableRangeCollection<TeamRosterForPopupVM_RosterSlot>();
            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Disappearing);
            CloseCommand = new AsyncCommand(Close);
            PlayerCardFromRosterCommand = new AsyncCommand<TeamRosterForPopupVM_RosterSlot>(ShowPlayerCardForDraftedPlayer);
        }

        async Task Appearing() {
            // The league comes from App.leagueID here, while the roster request further down uses
            // this view model's LeagueID property.
            var results = await GuillotineWebAPIService.GetLeagueTeams(new TeamRosterInputModel(App.leagueID));
            // The teams are added to whatever the collection already holds.
            LeagueTeams.AddRange(results, NotifyCollectionChangedAction.Add);
            // First throws InvalidOperationException if no loaded team has ViewingTeamID; the
            // assignment then starts the roster load through the RosterViewTeam setter.
            RosterViewTeam = LeagueTeams.First(t => t.TeamID == ViewingTeamID);
        }
        async Task Disappearing() {

        }
        async Task Close() {
            await NavigationUtility.PopAsync(true);
        }

        /// <summary>
        /// Runs as async void from the property setter, so the caller does not wait for it, and any
        /// exception from the request is caught and dropped.
        /// </summary>
        private async void UpdateUIForTeamRoster() {
            if (!networkConnectionFound) {
                return;
            }
            // For example, App.nflWeek of 5 gives "W5 PROJ".
            ProjHeading = $"W{App.nflWeek} PROJ";
            try {
                var results = (await GuillotineWebAPIService.GetTeamRosterForPopupVM(new TeamRosterInputModel(leagueID, RosterViewTeam.TeamID) { FillLineupSlotsFromDraftOrder = FillLineupSlotsFromDraftOrder })).ToList();
                // Each result goes into exactly one of the two lists, decided by its StartingSlot
                // flag.
                var starters = results.ToList().FindAll(x => x.StartingSlot);
                var bench = results.ToList().FindAll(x => !x.StartingSlot);
                // ReplaceRange swaps the whole contents, so slots from a previously viewed team do
                // not remain.
                Starters.ReplaceRange(starters);
                Bench.ReplaceRange(bench);
            } catch (Exception) {
                return;
            }
        }

        private async Task ShowPlayerCardForDraftedPlayer(TeamRosterForPopupVM_RosterSlot player) {
            var modalPage = new PlayerCardPopup();
            var vm = new PlayerCardPopupViewModel();
            // The card uses this popup's LeagueID together with the tapped slot's PlayerID.
            vm.LeagueID = LeagueID;
            vm.PlayerID = player.PlayerID;
            modalPage.BindingContext = vm;
            await NavigationUtility.PushAsync(modalPage, true);
        }

    }

}
