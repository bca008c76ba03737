/*
 * Shows Valmetec player rankings for the current NFL week, one position at a time (QB, RB, WR or
 * TE). Appearing checks connectivity and subscribes to connectivity changes, and Disappearing
 * unsubscribes. Rankings are loaded on the first appearance, when an Internet connection comes
 * back, and when the position filter changes. UpdateRankings first reads a publish status for each
 * position. It fetches the rankings only when the selected position's status is 2, and otherwise
 * shows filler text. The four filter commands keep exactly one position button in the active
 * style.
 */
using Guillotine.Services;
using Guillotine.Shared.Models;
using Guillotine.Views;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Command = MvvmHelpers.Commands.Command;

namespace Guillotine.ViewModels
{
    public class ValmetecRanksViewModel : ViewModelBase
    {
        /// <summary>
        /// Makes the initial load happen only on the first Appearing. Later appearances keep the
        /// current filter and list.
        /// </summary>
        public bool firstLoad = true;

        /// <summary>
        /// Starts true, is refreshed on every Appearing and by connectivity events, and gates the
        /// player card and league menu commands.
        /// </summary>
        private bool networkConnectionFound = true;

        /// <summary>
        /// UpdateRankings always sets these two to opposite values: the ranking list is shown or
        /// the filler text is shown.
        /// </summary>
        public bool valmetecRank;
        public bool valmetecFillerText;
        private string rankingsWeekLabel = "Week 1";
        /// <summary>
        /// QB starts in the active style to match the initial filterByPosition of "QB".
        /// </summary>
        private Style qbButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonActive"];
        private Style rbButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonInactive"];
        private Style wrButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonInactive"];
        private Style teButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonInactive"];

        /// <summary>
        /// Compared with each publish status entry's Position and sent as the position in the
        /// rankings request.
        /// </summary>
        private string filterByPosition = "QB";
        private ValmetecRanksVM valmetecRanksPageVM;

        public bool NetworkConnectionFound
        {
            get => networkConnectionFound;
            // NetworkConnectionNotFound is computed with no setter of its own, so its change is
            // raised here to keep bindings to it current.
            set
            {
                SetProperty(ref networkConnectionFound, value);
                OnPropertyChanged(nameof(NetworkConnectionNotFound));
            }
        }

        public bool NetworkConnectionNotFound => !networkConnectionFound;

        public ValmetecRanksVM ValmetecRanksPageVM
        {
            get => valmetecRanksPageVM;
            set => SetProperty(ref valmetecRanksPageVM, value);
        }

        public bool ValmetecRank
        {
            get => valmetecRank;
            set => SetProperty(ref valmetecRank, value);
        }

        public bool ValmetecFillerText
        {
            get => valmetecFillerText;
            set => SetProperty(ref valmetecFillerText, value);
        }

        public string RankingsWeekLabel
        {
            get => rankingsWeekLabel;
            set => SetProperty(ref rankingsWeekLabel, value);
        }

        public Style QBButtonStyle
        {
            get => qbButtonStyle;
            set => SetProperty(ref qbButtonStyle, value);
        }

        public Style RBButtonStyle
        {
            get => rbButtonStyle;
            set => SetProperty(ref rbButtonStyle, value);
        }

        public Style WRButtonStyle
        {
            get => wrButtonStyle;
            set => SetProperty(ref wrButtonStyle, value);
        }

        public Style TEButtonStyle
        {
            get => teButtonStyle;
            set => SetProperty(ref teButtonStyle, value);
        }

        public ObservableRangeCollection<Lookup> Positions { get; set; }
        /// <summary>
        /// UpdateRankings replaces this list's contents in place, so the bound collection instance
        /// never changes.
        /// </summary>
        public ObservableRangeCollection<ValmetecRankedPlayer> Rankings { get; set; }

        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand RefreshCommand { get; }
        public AsyncCommand<ValmetecRankedPlayer> ShowPlayerNotesCommand { get; }
        public AsyncCommand<ValmetecRankedPlayer> PlayerCardCommand { get; }
        public AsyncCommand ShowLeagueMenuCommand { get; }

        public Command FilterByQBCommand { get; }
        public Command FilterByRBCommand { get; }
        public Command FilterByWRCommand { get; }
        public Command FilterByTECommand { get; }

        public ValmetecRanksViewModel()
        {
            Title = "Valmetec Ranks";

            Positions = new ObservableRangeCollection<Lookup>();
            Rankings = new ObservableRangeCollection<ValmetecRankedPlayer>();

            PageAppearingCommand = new AsyncCommand(() => Appearing());
            PageDisappearingCommand = new AsyncCommand(() => Disappearing());
            ShowPlayerNotesCommand = new AsyncCommand<ValmetecRankedPlayer>((x) => ShowPlayerNotes(x));
            PlayerCardCommand = new AsyncCommand<ValmetecRankedPlayer>((x) => ShowPlayerCard(x));
            ShowLeagueMenuCommand = new AsyncCommand(() => ShowLeagueMenu());
            FilterByQBCommand = new Command(() => FilterByQB());
            FilterByRBCommand = new Command(() => FilterByRB());
            FilterByWRCommand = new Command(() => FilterByWR());
            FilterByTECommand = new Command(() => FilterByTE());
        }

        async private Task Appearing()
        {
            NetworkConnectionFound = Connectivity.NetworkAccess == NetworkAccess.Internet ? true : false;
            // Paired with the unsubscribe in Disappearing, so there is one live handler while the
            // page is shown.
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            // The connectivity check and subscription above still run on every appearance. Only
            // the loading is skipped.
            if (!firstLoad)
            {
                return;
            }

            firstLoad = false;
            // Resets the filter to QB, which matches the initial button styles.
            filterByPosition = "QB";
            UpdateRankings();
        }

        async private Task Disappearing()
        {
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        /// <summary>
        /// When the Internet comes back, the rankings for the current filter are reloaded. Losing
        /// the connection only clears the flag and leaves the shown list as it is.
        /// </summary>
        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (e.NetworkAccess == NetworkAccess.Internet)
            {
                NetworkConnectionFound = true;

                UpdateRankings();
            }
            else
            {
                NetworkConnectionFound = false;
            }
        }

        /// <summary>
        /// Looks at every publish status entry and acts only on the one whose Position equals the
        /// filter. If no entry matches, the flags, label and list stay unchanged apart from the
        /// week label. For example, with filter "RB" and an RB entry of status 2, it requests
        /// GetValmetecRanks(App.nflWeek, "RB"). With any other status, it sets only the filler
        /// flags and leaves the previous list in Rankings.
        /// </summary>
        async private Task UpdateRankings()
        {
            var tempValmetecRanksPublish = await GuillotineWebAPIService.GetValmetecRanksPublishStatus();

            RankingsWeekLabel = $"Week {App.nflWeek}";
            foreach (var item in tempValmetecRanksPublish)
            {
                if (item.Position == filterByPosition)
                {
                    if (item.PublishStatus == 2)
                    {
                        ValmetecRank = true;
                        ValmetecFillerText = false;

                        var vm = await GuillotineWebAPIService.GetValmetecRanks(new ValmetecRanksInputModel(App.nflWeek, filterByPosition));
                        // LogosFolderUrl is filled in before the view model is assigned, so
                        // bindings see the URL on their first update.
                        vm.LogosFolderUrl = App.webSiteUrl;
                        ValmetecRanksPageVM = vm;

                        // Clear then AddRange swaps the rows in the list the view already holds.
                        Rankings.Clear();
                        Rankings.AddRange(vm.Rankings);
                    }
                    else
                    {
                        ValmetecRank = false;
                        ValmetecFillerText = true;
                    }
                }
            }
        }

        async private Task ShowPlayerNotes(ValmetecRankedPlayer player)
        {
            if (player == null)
            {
                return;
            }

            // Looks the player up by PlayerID in the loaded view model's list instead of toggling
            // the passed object, so the change lands on the instance held in
            // ValmetecRanksPageVM.Rankings.
            ValmetecRankedPlayer valmetecRankedPlayer = ValmetecRanksPageVM.Rankings.Find(rp => rp.PlayerID == player.PlayerID);
            if (valmetecRankedPlayer == null)
            {
                return;
            }

            // Each tap toggles the notes, showing them if hidden and hiding them if shown.
            valmetecRankedPlayer.ShowNotes = !valmetecRankedPlayer.ShowNotes;
        }

        async private Task ShowPlayerCard(ValmetecRankedPlayer player)
        {
            // Taps are ignored while offline, because the card needs data from the server.
            if (!networkConnectionFound)
            {
                return;
            }

            if (player == null)
            {
                return;
            }

            // The card popup gets its own view model, carrying App.leagueID and the tapped
            // player's ID.
            var modalPage = new PlayerCardPopup();
            var popupVM = new PlayerCardPopupViewModel();
            popupVM.LeagueID = App.leagueID;
            popupVM.PlayerID = player.PlayerID;
            modalPage.BindingContext = popupVM;
            await NavigationUtility.PushAsync(modalPage, true);
        }

        async private Task ShowLeagueMenu()
        {
            if (!networkConnectionFound)
            {
                return;
            }

            LeagueMenuPopup modalPage = new LeagueMenuPopup();
            await NavigationUtility.PushAsync(modalPage, true);
            // The command finishes only after the league menu popup reports that it has closed.
            await modalPage.PopupClosedTask;
        }

        /// <summary>
        /// Tapping the filter that is already active does nothing. Otherwise the filter is set, all
        /// four button styles are reassigned so only the chosen button is active, and the rankings
        /// are reloaded. The RB, WR and TE filters below follow the same pattern.
        /// </summary>
        private void FilterByQB()
        {
            if (filterByPosition == "QB")
            {
                return;
            }

            filterByPosition = "QB";
            QBButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonActive"];
            RBButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonInactive"];
            WRButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonInactive"];
            TEButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonInactive"];
            UpdateRankings();
        }

        /// <summary>
        /// The same pattern as FilterByQB, for RB.
        /// </summary>
        private void FilterByRB()
        {
            if (filterByPosition == "RB")
            {
                return;
            }

            filterByPosition = "RB";
            QBButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonInactive"];
            RBButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonActive"];
            WRButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonInactive"];
            TEButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonInactive"];
            UpdateRankings();
        }

        /// <summary>
        /// The same pattern as FilterByQB, for WR.
        /// </summary>
        private void FilterByWR()
        {
            if (filterByPosition == "WR")
            {
                return;
            }

            filterByPosition = "WR";
            QBButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonInactive"];
            RBButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonInactive"];
            WRButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonActive"];
            TEButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonInactive"];
            UpdateRankings();
        }

        /// <summary>
        /// The same pattern as FilterByQB, for TE.
        /// </summary>
        private void FilterByTE()
        {
            if (filterByPosition == "TE")
            {
                return;
            }

            filterByPosition = "TE";
            QBButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonInactive"];
            RBButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonInactive"];
            WRButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonInactive"];
            TEButtonStyle = (Style)Application.Current.Resources["PositionFilterButtonActive"];
            UpdateRankings();
        }
    }
}
