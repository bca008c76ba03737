/*
 * Loads a league's draft board and shows it as a grid with one column per team. When the page
 * appears, it reads the connection state, subscribes to connectivity changes and picks the
 * background image. Only on the first successful appearance does it fetch data from the web API
 * service, in a fixed order: the draft room model, then the draft order, then the draft picks. The
 * later two requests need the league and team IDs that the first one returns. While loading, the
 * busy panel is shown in place of the board, and a failure lets the next appearance try again.
 */
using MvvmHelpers;
using MvvmHelpers.Commands;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using Guillotine;
using Xamarin.Forms;
using System;
using Guillotine.Views;
using Guillotine.Services;
using Guillotine.ViewModelModels;
using Guillotine.Shared;
using Guillotine.Shared.Models;

namespace Guillotine.ViewModels
    {
    public class DraftBoardViewModel : ViewModelBase
        {
        /// <summary>
        /// Paired with draftBoardGridIsVisible; ShowBusyPanel and ShowDraftBoard always set the two
        /// to opposite values.
        /// </summary>
        private bool busyGridIsVisible;
        private bool draftBoardGridIsVisible;
        private int draftBoardColumns;
        private int draftBoardWidth;
        private DraftRoomMobileVM draftRoomVM;

        public string BackgroundImageSourceFile
            {
            get => backgroundImageSourceFile;
            set
                {
                SetProperty(ref backgroundImageSourceFile, value);
                }
            }

        /// <summary>
        /// Working list rebuilt by updateDraftBoardHeaderRow and then copied into the bound
        /// LeagueTeams collection.
        /// </summary>
        private List<Team> leagueTeams { get; set; }
        /// <summary>
        /// Set only when a draft position's TeamID matches the user's team ID; stays empty if none
        /// matches.
        /// </summary>
        private string UsersTeamName { get; set; } = string.Empty;

        /// <summary>
        /// Taken from the draft order count and used to size the grid's columns and width.
        /// </summary>
        private int NumberOfTeams { get; set; } = new();

        public int DraftBoardColumns
            {
            get => draftBoardColumns;
            set
                {
                SetProperty(ref draftBoardColumns, value);
                }
            }

        /// <summary>
        /// Grows by 120 per team, so a 12-team league gives 12 * 120 = 1440.
        /// </summary>
        public int DraftBoardWidth
            {
            get => draftBoardWidth;
            set
                {
                SetProperty(ref draftBoardWidth, value);
                }
            }

        public bool BusyGridIsVisible
            {
            get => busyGridIsVisible;
            set
                {
                SetProperty(ref busyGridIsVisible, value);
                }
            }

        public bool DraftBoardGridIsVisible
            {
            get => draftBoardGridIsVisible;
            set
                {
                SetProperty(ref draftBoardGridIsVisible, value);
                }
            }

        public DraftRoomMobileVM DraftRoomVM
            {
            get => draftRoomVM;
            set
                {
                SetProperty(ref draftRoomVM, value);
                }
            }

        public ObservableRangeCollection<Team> LeagueTeams { get; set; }
        public ObservableRangeCollection<Guillotine.ViewModelModels.DraftRoomVMModelDraftPosition> DraftOrder { get; set; }
        public ObservableRangeCollection<Guillotine.ViewModelModels.DraftRoomVMModelDraftPick> DraftBoard { get; set; }             
        public bool NetworkConnectionFound
            {
            get => networkConnectionFound;
            set
                {
                // The change for NetworkConnectionNotFound is raised by hand because that property
                // is computed from this same field.
                SetProperty(ref networkConnectionFound, value);
                OnPropertyChanged(nameof(NetworkConnectionNotFound));
                }
            }
        public bool NetworkConnectionNotFound => !networkConnectionFound;


        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand RefreshCommand { get; }
        public AsyncCommand BackCommand { get; }
        public AsyncCommand<Guillotine.ViewModelModels.DraftRoomVMModelDraftPick> PlayerCardFromDraftBoardCommand { get; }

        /// <summary>
        /// Cleared before loading starts and set back to true in the catch block, so the data loads
        /// once per view model unless a load fails.
        /// </summary>
        public bool firstLoad = true;
        private bool networkConnectionFound = true;
        private string backgroundImageSourceFile = "guillotine_background_full.png";

        
        public DraftBoardViewModel()
            {
            Title = "Draft Board";

            LeagueTeams = [];
            DraftOrder = [];
            DraftBoard = [];
            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Disappearing);
            RefreshCommand = new AsyncCommand(Refresh);
            BackCommand = new AsyncCommand(Back);
            PlayerCardFromDraftBoardCommand = new AsyncCommand<Guillotine.ViewModelModels.DraftRoomVMModelDraftPick>(ShowPlayerCardForDraftBoardPlayer);
            }

        /// <summary>
        /// Connectivity and the background are refreshed on every appearance, while the board data
        /// is fetched only on the first successful one.
        /// </summary>
        private async Task Appearing()
            {
            try
                {
                NetworkConnectionFound = Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet;
                // Disappearing removes this handler, so each appearance adds it again and the pair
                // stays balanced.
                Xamarin.Essentials.Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

                SetBackgroundImageSource();

                if (!firstLoad)
                    {
                    return;
                    }
                // Cleared before the awaits, so an appearance that comes while a load is still
                // running returns early and does not start a second load.
                firstLoad = false;

                ShowBusyPanel();
                IsBusy = true;

                DraftRoomVM = await GuillotineWebAPIService.GetDraftRoomViewModel(new DraftRoomInputModel(App.ltuid));

                // Needs LeagueID and UsersTeamID from DraftRoomVM, so it can only run after the
                // call above finishes.
                var draftOrderVM = await GuillotineWebAPIService.GetDraftOrder(new DraftRoomInputModel(DraftRoomVM.LeagueID,DraftRoomVM.UsersTeamID));

                // The header is built before the picks because it sets NumberOfTeams and the grid
                // width.
                updateDraftBoardHeaderRow(draftOrderVM);

                var draftBoardVM = await GuillotineWebAPIService.GetDraftBoard(new DraftRoomInputModel(DraftRoomVM.LeagueID,DraftRoomVM.UsersTeamID));

                updateDraftBoardData(draftBoardVM);

                ShowDraftBoard();

                }
            catch (Exception)
                {
                // ShowDraftBoard is never reached here, so the busy panel stays up until a later
                // appearance retries the load.
                firstLoad = true;
                return;
                }
            finally
                {
                // Also runs after the early return for later appearances, so IsBusy always ends up
                // false.
                IsBusy = false;
                }
            }

        private async Task Disappearing()
            {
            Xamarin.Essentials.Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
            }

        /// <summary>
        /// Marks the page online or offline as Internet access comes and goes, and calls Refresh
        /// when access returns.
        /// </summary>
        void Connectivity_ConnectivityChanged(System.Object sender, Xamarin.Essentials.ConnectivityChangedEventArgs e)
            {
            if (e.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
                {
                NetworkConnectionFound = true;
                Refresh();
                }
            else
                {
                NetworkConnectionFound = false;
                }
            }

        private async Task Refresh()
            {
            if (networkConnectionFound)
                {
                return;
                }
            }

        private async Task Back()
            {
            // Navigates back one level to the previous page.
            await NavigationUtility.GoToAsync("..");
            }

        /// <summary>
        /// Rebuilds the team list and header row from the server's draft order, keeping the order
        /// in which the server sent them.
        /// </summary>
        private void updateDraftBoardHeaderRow(IEnumerable<DraftRoomMobileVM_DraftPosition> draftOrder)
            {
            // The theme is read once and passed to every header cell model.
            bool darkMode = Application.Current.RequestedTheme == OSAppTheme.Dark;

            // ObservableCollections cannot be updated for some reason
            LeagueTeams.Clear();
            DraftOrder.Clear();

            // ObservableRangeCollections cannot accept a IEnumerable that uses a linq projection
            leagueTeams = [];
            List<Guillotine.ViewModelModels.DraftRoomVMModelDraftPosition> listDraftOrder = [];
            // Each draft position produces both a Team and a header cell, so LeagueTeams and
            // DraftOrder line up index by index.
            foreach(var draftPosition in draftOrder.ToList())
                {
                leagueTeams.Add(new Team(draftPosition.TeamID, draftPosition.TeamName, draftPosition.TeamLogoSrc ));

                if (draftPosition.TeamID == DraftRoomVM.UsersTeamID)
                    {
                    UsersTeamName = draftPosition.TeamName;
                    }


                listDraftOrder.Add(new Guillotine.ViewModelModels.DraftRoomVMModelDraftPosition(draftPosition, darkMode));
                }
            // With 10 positions this gives 10 columns and a width of 1200.
            NumberOfTeams = listDraftOrder.Count;
            DraftBoardColumns = NumberOfTeams;
            DraftBoardWidth = NumberOfTeams * 120;

            LeagueTeams.AddRange(leagueTeams, NotifyCollectionChangedAction.Add);
            DraftOrder.AddRange(listDraftOrder, NotifyCollectionChangedAction.Add);
            }

        private void updateDraftBoardData(DraftRoomMobileVM_DraftBoard draftBoard)
            {
            List<Guillotine.ViewModelModels.DraftRoomVMModelDraftPick> draftPicks = [];
            // Sorts by round first and then by display position, so round 1 position 10 comes
            // before round 2 position 1.
            foreach(var draftPick in draftBoard.Picks.ToList().OrderBy(dp=>dp.DraftRound).ThenBy(x=>x.PickDisplayPosition).ToList())
                {
                draftPicks.Add(new Guillotine.ViewModelModels.DraftRoomVMModelDraftPick(draftPick));
                }
            int picks = NumberOfTeams * 2;
            for(int i = 0; i < picks; i++)
                {
                }

            // ReplaceRange swaps out the whole board at once, so any picks shown before are
            // dropped.
            DraftBoard.ReplaceRange(draftPicks);
            }

        /// <summary>
        /// Opens the player card popup for a tapped pick. It does nothing when the device is
        /// offline or no pick is given.
        /// </summary>
        private async Task ShowPlayerCardForDraftBoardPlayer(Guillotine.ViewModelModels.DraftRoomVMModelDraftPick player)
            {
            if (networkConnectionFound == false)
                {
                return;
                }

            if (player == null)
                {
                return;
                }

            PlayerCardPopup playerCardPopup = new();
            // The popup gets its league from App.leagueID and its player from the tapped pick.
            playerCardPopup.BindingContext = new PlayerCardPopupViewModel()
                {
                LeagueID = App.leagueID,
                PlayerID = player.PlayerID
                };
            await NavigationUtility.PushAsync(playerCardPopup, true);

            }

        private void SetBackgroundImageSource()
            {
            // The zombie background is used only when App.viewingTeamIsZombie is true; any other
            // value gives the normal image.
            BackgroundImageSourceFile = (App.viewingTeamIsZombie == true) ? "guillotine_background_full_zombie.png" : "guillotine_background_full.png";
            }

        /// <summary>
        /// Hides the board while data loads.
        /// </summary>
        private void ShowBusyPanel()
            {
            BusyGridIsVisible = true;
            DraftBoardGridIsVisible = false;
            }

        /// <summary>
        /// Swaps the busy panel for the finished board.
        /// </summary>
        private void ShowDraftBoard()
            {
            BusyGridIsVisible = false;
            DraftBoardGridIsVisible = true;
            }
        }
    }
