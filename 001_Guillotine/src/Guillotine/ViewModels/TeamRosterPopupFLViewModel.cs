/*
 * Shows one team's roster in a popup. LeagueID and ViewingTeamID must be set before the page
 * appears, because Appearing uses them to load the team's lineup from the web API into the
 * Starters and Bench collections. After loading, every row gets the current dark-mode and compact
 * flags, and the two list heights are summed from fixed per-row sizes so each list can be sized to
 * its content. Commands toggle a row's stats section, switch between compact and expanded layout,
 * open a player card popup, and pop this page off the navigation stack.
 */
using Guillotine.Services;
using Guillotine.Shared.Models;
using Guillotine.Views;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.UI.Views.Options;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace Guillotine.ViewModels
{
    public class TeamRosterPopupFLViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts true; the load and every row command return early while it is false.
        /// </summary>
        bool networkConnectionFound = true;

        int leagueID;
        /// <summary>
        /// Read through its backing field when the roster request is built, so it must be set
        /// before Appearing runs.
        /// </summary>
        public int LeagueID
        {
            get => leagueID;
            set => SetProperty(ref leagueID, value);
        }

        int viewingTeamID;
        public int ViewingTeamID
        {
            get => viewingTeamID;
            set => SetProperty(ref viewingTeamID, value);
        }

        /// <summary>
        /// Expanded and compact start opposite (true and false) and are flipped together in
        /// CollapsedRostersView, so they stay opposite unless set separately.
        /// </summary>
        bool expandedRosterView = true;

        public bool ExpandedRosterView
        {
            get => expandedRosterView;
            set => SetProperty(ref expandedRosterView, value);
        }

        bool compactRosterView;
        public bool CompactRosterView
        {
            get => compactRosterView;
            set => SetProperty(ref compactRosterView, value);
        }


        /// <summary>
        /// Holds the last roster response; its Starters and BenchPlayers lists are copied into the
        /// bound collections.
        /// </summary>
        TeamRosterForFLPopupVM teamRosterVM;

        public TeamRosterForFLPopupVM TeamRosterVM
        {
            get => teamRosterVM;
            set => SetProperty(ref teamRosterVM, value);
        }

       
        public ObservableRangeCollection<StartingLineupSlotViewModel> Starters { get; set; }
        public ObservableRangeCollection<RosteredPlayerViewModel> Bench { get; set; }

        /// <summary>
        /// Computed by SetHeightForLineupListViews from the number of rows and each row's state.
        /// </summary>
        int startingLineupListViewHeight;
        public int StartingLineupListViewHeight
        {
            get => startingLineupListViewHeight;
            set => SetProperty(ref startingLineupListViewHeight, value);
        }

        int benchListViewHeight;
        public int BenchListViewHeight
        {
            get => benchListViewHeight;
            set => SetProperty(ref benchListViewHeight, value);
        }


        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand CloseCommand { get; }
        public AsyncCommand CompactRostersViewCommand { get; }
        public AsyncCommand<StartingLineupSlotViewModel> ShowPlayerStatsSectionForStartingSlotCommand { get; }
        public AsyncCommand<StartingLineupSlotViewModel> HidePlayerStatsSectionForStartingSlotCommand { get; }
        public AsyncCommand<RosteredPlayerViewModel> ShowPlayerStatsSectionForBenchPlayerCommand { get; }
        public AsyncCommand<RosteredPlayerViewModel> HidePlayerStatsSectionForBenchPlayerCommand { get; }
        public AsyncCommand<RosteredPlayerViewModel> PlayerCardCommand { get; }



        public TeamRosterPopupFLViewModel()
        {
            Title = "Team Roster";

            Starters = new ObservableRangeCollection<StartingLineupSlotViewModel>();
            Bench = new ObservableRangeCollection<RosteredPlayerViewModel>();
            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Disappearing);
            CloseCommand = new AsyncCommand(Close);
            CompactRostersViewCommand = new AsyncCommand(CollapsedRostersView);
            ShowPlayerStatsSectionForStartingSlotCommand = new AsyncCommand<StartingLineupSlotViewModel>(ShowPlayerStatsSectionForStartingSlot);
            HidePlayerStatsSectionForStartingSlotCommand = new AsyncCommand<StartingLineupSlotViewModel>(HidePlayerStatsSectionForStartingSlot);
            ShowPlayerStatsSectionForBenchPlayerCommand = new AsyncCommand<RosteredPlayerViewModel>(ShowPlayerStatsSectionForBenchPlayer);
            HidePlayerStatsSectionForBenchPlayerCommand = new AsyncCommand<RosteredPlayerViewModel>(HidePlayerStatsSectionForBenchPlayer);
            PlayerCardCommand = new AsyncCommand<RosteredPlayerViewModel>(ShowPlayerCard);
        }


        private async Task Appearing()
        {
            // Loading comes first so that the layout pass applies its flags and heights to the
            // freshly loaded rows.
            await UpdateUIForTeamRoster();
            SetupRosterView();
        }

        private async Task Disappearing()
        {
        }


        async Task Close()
        {
            await NavigationUtility.PopAsync(true);
        }



        private async Task UpdateUIForTeamRoster()
        {
            if (networkConnectionFound == false)
            {
                return;
            }

            // Built from the backing fields; an ID left at its default of 0 is sent as is.
            TeamRosterInputModel teamRosterInputModel = new TeamRosterInputModel(leagueID, viewingTeamID);
            TeamRosterVM = await GuillotineWebAPIService.GetTeamLineupVM(teamRosterInputModel);
            
            // ReplaceRange swaps the whole contents, so reappearing does not add a second copy of
            // the roster.
            Starters.ReplaceRange(TeamRosterVM.Starters);            
            Bench.ReplaceRange(TeamRosterVM.BenchPlayers);
        }

        
        async Task CollapsedRostersView()
        {
            // Flipping both flags keeps them opposite. SetupRosterView then pushes the new mode to
            // every row and recomputes the heights, which depend on it.
            ExpandedRosterView = !expandedRosterView;
            CompactRosterView = !compactRosterView;
            SetupRosterView();
        }

        /// <summary>
        /// Applies the current theme and compact mode to every starter and bench row, then resizes
        /// the lists.
        /// </summary>
        private void SetupRosterView()
        {
            foreach (StartingLineupSlotViewModel slot in Starters)
            {
                // Dark mode is read from the app's requested theme at the moment this runs.
                slot.Player.DarkMode = Application.Current.RequestedTheme == OSAppTheme.Dark ? true : false;
                slot.CompactMode = !expandedRosterView;
            }
            
            foreach (RosteredPlayerViewModel benchPlayer in Bench)
            {
                benchPlayer.DarkMode = Application.Current.RequestedTheme == OSAppTheme.Dark ? true : false;
                benchPlayer.CompactMode = !expandedRosterView;                
            }

            for (int i = 0; i <= Starters.Count-1; ++i)
            {
                StartingLineupSlotViewModel slot = Starters[i];
                slot.Player.DarkMode = Application.Current.RequestedTheme == OSAppTheme.Dark ? true : false;
                slot.CompactMode = !expandedRosterView;                
            }

            for (int i = 0; i <= Bench.Count-1; ++i)
            {
                RosteredPlayerViewModel benchPlayer = Bench[i];
                benchPlayer.DarkMode = Application.Current.RequestedTheme == OSAppTheme.Dark ? true : false;
                benchPlayer.CompactMode = !expandedRosterView;
            }

            SetHeightForLineupListViews();
        }

        /// <summary>
        /// Public so that callers can resize the lists after a row's state changes.
        /// </summary>
        public void SetHeightForLineupListViews()
        {
            int startingLineupListViewHeight = 0;
            int benchListViewHeight = 0;

            foreach (StartingLineupSlotViewModel slot in Starters)
            {
                if (slot.ShowDetailedStatsSection == true)
                {
                    // An open stats section adds 420 whatever the compact mode; otherwise a row
                    // adds 39 when compact or 89 when expanded. For example, three starters, one
                    // with stats open and two compact, give 420 + 39 + 39 = 498.
                    startingLineupListViewHeight += 420;
                }
                else
                {
                    startingLineupListViewHeight += slot.CompactMode ? 39 : 89;
                }
            }
            foreach (RosteredPlayerViewModel player in Bench)
            {
                if (player.ShowDetailedStatsSection == true)
                {
                    // Bench rows use the same sizes; for example, five expanded rows with no stats
                    // open give 5 × 89 = 445.
                    benchListViewHeight += 420;
                }
                else
                {
                    benchListViewHeight += player.CompactMode ? 39 : 89;
                }
            }

            // Totals are built in locals and assigned once each, so each bound height raises a
            // single change notification.
            this.StartingLineupListViewHeight = startingLineupListViewHeight;
            this.BenchListViewHeight = benchListViewHeight;
        }


        /// <summary>
        /// Only sets the row flag, and a null slot is ignored; list heights stay as they were until
        /// SetHeightForLineupListViews runs again.
        /// </summary>
        async Task ShowPlayerStatsSectionForStartingSlot(StartingLineupSlotViewModel slot)
        {
            if (networkConnectionFound == false)
            {
                return;
            }

            if (slot == null)
            {
                return;
            }

            //show stats for player
            slot.ShowDetailedStatsSection = true;
        }

        /// <summary>
        /// Mirror of the show command, with the same network and null guards.
        /// </summary>
        async Task HidePlayerStatsSectionForStartingSlot(StartingLineupSlotViewModel slot)
        {
            if (networkConnectionFound == false)
            {
                return;
            }

            if (slot == null)
            {
                return;
            }

            //hide stats for player
            slot.ShowDetailedStatsSection = false;
        }


        /// <summary>
        /// Bench counterpart of the starting-slot commands, with the same guards.
        /// </summary>
        async Task ShowPlayerStatsSectionForBenchPlayer(RosteredPlayerViewModel benchPlayer)
        {
            if (networkConnectionFound == false)
            {
                return;
            }

            if (benchPlayer == null)
            {
                return;
            }

            //show stats for player
            benchPlayer.ShowDetailedStatsSection = true;
        }

        async Task HidePlayerStatsSectionForBenchPlayer(RosteredPlayerViewModel benchPlayer)
        {
            if (networkConnectionFound == false)
            {
                return;
            }

            if (benchPlayer == null)
            {
                return;
            }

            //hide stats for player
            benchPlayer.ShowDetailedStatsSection = false;
        }


        async Task ShowPlayerCard(RosteredPlayerViewModel playerSelected)
        {
            if (networkConnectionFound == false)
            {
                return;
            }

            if (playerSelected == null)
            {
                return;
            }

            // Rows named "empty", compared case-insensitively through ToLower, open no card.
            if (playerSelected.FullName.ToLower() == "empty")
            {
                return;
            }

            PlayerCardPopup playerCardPopup = new PlayerCardPopup();
            PlayerCardPopupViewModel playerCardPopupViewModel = new PlayerCardPopupViewModel();

            // The league comes from the app-wide App.leagueID, not from this view model's
            // LeagueID; the player ID comes from the selected row.
            playerCardPopupViewModel.LeagueID = App.leagueID;
            playerCardPopupViewModel.PlayerID = playerSelected.PlayerID;

            playerCardPopup.BindingContext = playerCardPopupViewModel;
            // The view model is attached before the push, so the popup binds to the selected
            // player from the start.
            await NavigationUtility.PushAsync(playerCardPopup, true);
        }
    }
}
