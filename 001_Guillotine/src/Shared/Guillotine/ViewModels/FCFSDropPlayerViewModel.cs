/*
 * Shows the viewing team's roster so the user can choose a player to drop for a requested free
 * agent, whose ID arrives as a query value. On each appearance the background is set first.
 * Refresh then empties Roster and refills it from the FreeAgentDropPlayerViewModel returned by
 * GuillotineWebAPIService. Picking a player pushes FCFSConfirmPage with both IDs. The
 * add-without-drop command pushes it with only the requested ID. Player cards and closing go
 * through NavigationUtility.
 */
using Guillotine.Services;
using Guillotine.Shared.Models;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Guillotine.Views;
using System.Collections.Specialized;

namespace Guillotine.ViewModels
{
    [QueryProperty(nameof(RequestedPlayerID), nameof(RequestedPlayerID))]
    public class FCFSDropPlayerViewModel : ViewModelBase
    {
        public string RequestedPlayerID { get; set; }
        /// <summary>
        /// These plain properties raise no change notification and are not assigned anywhere in
        /// this class.
        /// </summary>
        public string NextGameOpponent { get; set; }
        public string NextGameKickoff { get; set; }
        public string ByeWeek { get; set; }
        public decimal ProjectedFantasyPoints { get; set; }
        /// <summary>
        /// Zero shows as a dash; any other value is formatted to two decimals, so 12.5 becomes
        /// "12.50" under the current culture.
        /// </summary>
        public string ProjectedFantasyPointsLabel => (ProjectedFantasyPoints == 0) ? "-" : ProjectedFantasyPoints.ToString("F2");
        /// <summary>
        /// Created once in the constructor and then changed in place, so views bound to this
        /// collection instance keep working across refreshes.
        /// </summary>
        public ObservableRangeCollection<RosteredPlayerViewModel> Roster { get; set; }

        private string backgroundImageSourceFile = "guillotine_background_full.png";
        public string BackgroundImageSourceFile { get => backgroundImageSourceFile; set => SetProperty(ref  backgroundImageSourceFile, value); }

        private FreeAgentDropPlayerViewModel freeAgentDropPlayerPageVM;
        public FreeAgentDropPlayerViewModel FreeAgentDropPlayerPageVM { get => freeAgentDropPlayerPageVM; set => SetProperty(ref freeAgentDropPlayerPageVM, value); }

        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand RefreshCommand { get; }
        public AsyncCommand<RosteredPlayerViewModel> PlayerCardCommand { get; }
        public AsyncCommand<RosteredPlayerViewModel> DropPlayerCommand { get; }
        public AsyncCommand CloseCommand { get; }
        public AsyncCommand AddFreeAgentWithoutDroppingPlayerCommand { get; }

        public FCFSDropPlayerViewModel ()
        {
            Title = "Drop Player";

            Roster = new ObservableRangeCollection<RosteredPlayerViewModel>();

            PageAppearingCommand = new AsyncCommand(Appearing);
            RefreshCommand = new AsyncCommand(Refresh);
            PlayerCardCommand = new AsyncCommand<RosteredPlayerViewModel>(ShowPlayerCard);
            DropPlayerCommand = new AsyncCommand<RosteredPlayerViewModel>(DropPlayer);
            CloseCommand = new AsyncCommand(Close);
            AddFreeAgentWithoutDroppingPlayerCommand = new AsyncCommand(AddFreeAgentWithoutDroppingPlayer);
        }

        /// <summary>
        /// Runs on every appearance, so the roster is reloaded each time the user comes back from
        /// the confirm page or a player card.
        /// </summary>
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
            // Cleared before the request so repeated appearances do not stack duplicate rows.
            Roster.Clear();

            FreeAgentDropPlayerPageVM = await GuillotineWebAPIService.GetFreeAgentDropPlayerVM(new FreeAgentPickupInputModel(App.ltuid, RequestedPlayerID));

            // Copies the returned roster into the bound collection in one batch, raised as an Add
            // of the new items rather than a Reset.
            Roster.AddRange(FreeAgentDropPlayerPageVM.Roster, NotifyCollectionChangedAction.Add);
        }
        async Task ShowPlayerCard (RosteredPlayerViewModel playerSelected)
        {
            if (playerSelected == null)
                return;

            await NavigationUtility.GoToAsync($"{nameof(PlayerCardPage)}?SourcePageID=1&LeagueID={App.leagueID}&{nameof(RosteredPlayerViewModel.PlayerID)}={playerSelected.PlayerID}");
        }
        async Task DropPlayer (RosteredPlayerViewModel playerSelected)
        {
            // A null selection from the command is ignored.
            if (playerSelected == null)
                return;

            // Relative route, so the confirm page is pushed on top of this one and its Back
            // command returns here.
            await NavigationUtility.GoToAsync($"{nameof(FCFSConfirmPage)}?RequestedPlayerID={RequestedPlayerID}&DropPlayerID={playerSelected.PlayerID}");
        }

        async Task AddFreeAgentWithoutDroppingPlayer ()
        {
            // Leaves DropPlayerID out of the query, so the confirm page receives only the
            // requested player.
            await NavigationUtility.GoToAsync($"{nameof(FCFSConfirmPage)}?RequestedPlayerID={RequestedPlayerID}");
        }

        async Task Close ()
        {
            // Pops back to the page that opened this one.
            await NavigationUtility.GoToAsync($"..");
        }

        private void SetBackgroundImageSource()
        {
            if (App.viewingTeamIsZombie)
                BackgroundImageSourceFile = "guillotine_background_full_zombie.png";
            else
                BackgroundImageSourceFile = "guillotine_background_full.png";
        }
    }
}
