/*
 * Lists free agents available to add, split into separate QB, RB, WR and TE collections, and
 * routes to the pages that act on a chosen player. Appearing sets the background and reloads every
 * time it runs. Refresh clears the four lists, asks the web API for free agents matching
 * PlayerSearchText and sorts them by position. The search command reloads with the current text,
 * and emptying the search box reloads and hides the keyboard. The other commands navigate by
 * route, passing the player ID or position in the query string.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using System;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Guillotine.Shared.Models;
using Xamarin.Forms;
using Xamarin.Essentials;
using Guillotine.Services;

namespace Guillotine.ViewModels
{
    public class FCFSAddPlayerTopThreeViewModelObsolete : ViewModelBase
    {
        private bool networkConnectionFound = true;
        private string backgroundImageSourceFile = "guillotine_background_full.png";
        private FreeAgentPickupViewModel freeAgentPickupPageVM = null;
        /// <summary>
        /// Sent with every Refresh request; SearchTextChanged reloads on its own only when this
        /// becomes null or empty.
        /// </summary>
        private string playerSearchText = null;

        public ObservableRangeCollection<FreeAgentForPickup> AvailableQBs { get; set; }
        public ObservableRangeCollection<FreeAgentForPickup> AvailableRBs { get; set; }
        public ObservableRangeCollection<FreeAgentForPickup> AvailableWRs { get; set; }
        public ObservableRangeCollection<FreeAgentForPickup> AvailableTEs { get; set; }

        public string BackgroundImageSourceFile { get => backgroundImageSourceFile; set => SetProperty(ref backgroundImageSourceFile, value); }
        public string PlayerSearchText { get => playerSearchText; set => SetProperty(ref playerSearchText, value); }
        /// <summary>
        /// The inverse property is named as a string here, so renaming it would silently break this
        /// notification.
        /// </summary>
        public bool NetworkConnectionFound { get => networkConnectionFound; set { SetProperty(ref networkConnectionFound, value); OnPropertyChanged("NetworkConnectionNotFound"); } }

        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand RefreshCommand { get; }
        public AsyncCommand SearchPlayersCommand { get; }
        public AsyncCommand RosterCommand { get; }
        public AsyncCommand LiveScoringCommand { get; }
        public AsyncCommand LeagueCommand { get; }
        public AsyncCommand SearchTextChangedCommand { get; }
        public AsyncCommand<FreeAgentForPickup> PlayerCardCommand { get; }
        public AsyncCommand<string> ShowSpecificPositionCommand { get; }
        public AsyncCommand<FreeAgentForPickup> AddPlayerCommand { get; }

        public FCFSAddPlayerTopThreeViewModelObsolete()
        {
            Title = "Add Player";

            AvailableQBs = new ObservableRangeCollection<FreeAgentForPickup>();
            AvailableRBs = new ObservableRangeCollection<FreeAgentForPickup>();
            AvailableWRs = new ObservableRangeCollection<FreeAgentForPickup>();
            AvailableTEs = new ObservableRangeCollection<FreeAgentForPickup>();

            PageAppearingCommand = new AsyncCommand(Appearing);
            RefreshCommand = new AsyncCommand(Refresh);
            SearchPlayersCommand = new AsyncCommand(SearchPlayers);
            SearchTextChangedCommand = new AsyncCommand(SearchTextChanged);
            PlayerCardCommand = new AsyncCommand<FreeAgentForPickup>(ShowPlayerCard);
            AddPlayerCommand = new AsyncCommand<FreeAgentForPickup>(AddPlayer);
            ShowSpecificPositionCommand = new AsyncCommand<string>(ShowSpecificPosition);
            RosterCommand = new AsyncCommand(ShowLeagueRosters);
            LiveScoringCommand = new AsyncCommand(ShowLeagueLiveScoring);
            LeagueCommand = new AsyncCommand(ShowLeagueMenu);
        }

        async Task Appearing()
        {
            SetBackgroundImageSource();
            // There is no firstLoad guard here, so each appearance fetches the list again.
            await Refresh();
            return;
        }

        async Task Disappearing()
        {
            return;
        }

        async Task Refresh()
        {
            // The lists are emptied before the request, so they stay empty while it runs and if it
            // fails.
            AvailableQBs.Clear();
            AvailableRBs.Clear();
            AvailableWRs.Clear();
            AvailableTEs.Clear();

            // The call is awaited, so despite its name the variable holds the result, not a task.
            var freeAgentPickupVMtask = await GuillotineWebAPIService.GetFreeAgentAddPlayerVM(new FreeAgentPickupInputModel(App.ltuid, String.Empty, 0, playerSearchText));

            // Set the list data
            var qbs = freeAgentPickupVMtask.FreeAgents.FindAll(p => p.Position.ToLower() == "qb");
            // Positions are compared after ToLower, so "QB" and "qb" both land in this list; free
            // agents at positions other than the four checked here appear in no list.
            AvailableQBs.AddRange(qbs);

            var rbs = freeAgentPickupVMtask.FreeAgents.FindAll(p => p.Position.ToLower() == "rb");
            AvailableRBs.AddRange(rbs);

            var wrs = freeAgentPickupVMtask.FreeAgents.FindAll(p => p.Position.ToLower() == "wr");
            AvailableWRs.AddRange(wrs);

            var tes = freeAgentPickupVMtask.FreeAgents.FindAll(p => p.Position.ToLower() == "te");
            AvailableTEs.AddRange(tes);
        }

        async Task SearchPlayers()
        {
            await Refresh();
        }

        async Task SearchTextChanged()
        {
            // Only clearing the box reloads, for example after a search; typing new text waits for
            // SearchPlayersCommand.
            if (String.IsNullOrEmpty(playerSearchText))
            {
                await Refresh();
                // DependencyService resolves the platform's IKeyboardHelper implementation to
                // dismiss the keyboard.
                DependencyService.Get<IKeyboardHelper>().HideKeyboard();
            }
        }

        async Task ShowLeagueRosters()
        {
            await NavigationUtility.GoToAsync(Routes.SetLineupPage);
        }

        async Task ShowLeagueLiveScoring()
        {
            // Offline taps do nothing.
            if (networkConnectionFound == false) return;

            await NavigationUtility.GoToAsync(Routes.LeagueScoreboardPage);
        }

        async Task ShowLeagueMenu()
        {
            if (networkConnectionFound == false) return;

            await NavigationUtility.GoToAsync(Routes.LeagueMenuPage);
        }

        async Task ShowPlayerCard(FreeAgentForPickup playerSelected)
        {
            if (playerSelected == null) return; // issue retrieving selected item

            // SourcePageID is the FCFSAddPlayer page enum cast to int, followed by the league and
            // player IDs.
            await NavigationUtility.GoToAsync($"{Routes.PlayerCardPage}?SourcePageID={(int)ViewModelBase.PAGE_ENUM.FCFSAddPlayer}&LeagueID={App.leagueID}&PlayerID={playerSelected.PlayerID}");
        }

        async Task AddPlayer(FreeAgentForPickup playerSelected)
        {
            if (playerSelected == null) return; // issue retrieving selected item

            // No API call is made here; the add continues on the FCFSDropPlayerPage route with the
            // requested player's ID.
            await NavigationUtility.GoToAsync($"{Routes.FCFSDropPlayerPage}?RequestedPlayerID={playerSelected.PlayerID}");
        }

        async Task ShowSpecificPosition(string position)
        {
            // A null or empty position is ignored; otherwise "RB", for example, gives the route
            // FCFSAddPlayerPage?Position=RB.
            if (string.IsNullOrEmpty(position)) return;

            await NavigationUtility.GoToAsync($"{Routes.FCFSAddPlayerPage}?Position={position}");
        }

        void SetBackgroundImageSource()
        {
            // The zombie background is used only when App.viewingTeamIsZombie is exactly true.
            BackgroundImageSourceFile = (App.viewingTeamIsZombie == true) ? "guillotine_background_full_zombie.png" : "guillotine_background_full.png";
        }
    }
}
