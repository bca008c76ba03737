/*
 * Drives a full-page FAAB results screen with the same load flow as the popup model: Appearing
 * sets the online flag, connectivity handler and background, and loads data once. Refresh fetches
 * results for the selected date, fills the date dropdown only while it is empty, and keeps only
 * won bids. Changing FAABRunDate or regaining internet reloads. Navigation uses route strings
 * through NavigationUtility.GoToAsync instead of pushing popup pages.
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
    public class FAABResultsViewModel : ViewModelBase
    {
        private FAABResultsDate faabRunDate;
        private FAABResultsVM faabResultsPageVM;
        /// <summary>
        /// Public, so it can be reset to true to force a reload on the next appearance.
        /// </summary>
        public bool firstLoad = true;
        private bool networkConnectionFound = true;
        private string backgroundImageSourceFile = "guillotine_background_full.png";
        public ObservableRangeCollection<FAABResultsDate> FAABRunDates { get; set; }
        public ObservableRangeCollection<BidGroupReportItem> WinningBids { get; set; }
        public string BackgroundImageSourceFile { get => backgroundImageSourceFile; set => SetProperty(ref backgroundImageSourceFile, value); }
        public FAABResultsVM FAABResultsPageVM { get => faabResultsPageVM; set => SetProperty(ref faabResultsPageVM, value); }
        /// <summary>
        /// Only a non-null date whose processing date differs from the previous one starts a
        /// reload, and that Refresh is not awaited.
        /// </summary>
        public FAABResultsDate FAABRunDate { get => faabRunDate; set { var faabDateCheck = DateTime.MinValue; if (FAABRunDate != null) faabDateCheck = FAABRunDate.FAABProcessingDate; SetProperty(ref faabRunDate, value); if (value != null && value.FAABProcessingDate != faabDateCheck) Refresh(); } }
        public bool NetworkConnectionFound { get => networkConnectionFound; set { SetProperty(ref networkConnectionFound, value); OnPropertyChanged(nameof(NetworkConnectionNotFound)); } }
        public bool NetworkConnectionNotFound { get => !networkConnectionFound; }
        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand RefreshCommand { get; }
        public AsyncCommand BackCommand { get; }
        public AsyncCommand<BidGroupReportItem> PlayerCardCommand { get; }

        public FAABResultsViewModel()
        {
            Title = "FAAB Results";
            FAABRunDates = new ObservableRangeCollection<FAABResultsDate>();
            WinningBids = new ObservableRangeCollection<BidGroupReportItem>();

            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Disappearing);
            RefreshCommand = new AsyncCommand(Refresh);
            BackCommand = new AsyncCommand(Back);
            PlayerCardCommand = new AsyncCommand<BidGroupReportItem>(ShowPlayerCard);
        }

        async Task Appearing()
        {
            NetworkConnectionFound = Connectivity.NetworkAccess == NetworkAccess.Internet;
            // Removing the handler before adding it keeps it attached at most once if Appearing
            // runs twice without Disappearing in between.
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            SetBackgroundImageSource();

            if (firstLoad == false)
                return;

            firstLoad = false;

            await Refresh();
        }

        async Task Disappearing()
        {
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (e.NetworkAccess == NetworkAccess.Internet)
            {
                NetworkConnectionFound = true;
                // The reload is started without being awaited, because event handlers return void.
                Refresh();
            }
            else
                NetworkConnectionFound = false;
        }

        async Task Refresh()
        {
            // Offline, nothing is fetched and the lists keep their last contents.
            if (!networkConnectionFound) return;

            var faabDateCheck = DateTime.MinValue;
            if (FAABRunDate != null)
                faabDateCheck = FAABRunDate.FAABProcessingDate;

            // The request carries the selected processing date, or DateTime.MinValue before any
            // date has been chosen.
            var vm = await GuillotineWebAPIService.GetFAABResultsVM(new FAABBidGroupInputModel(App.ltuid, App.sessionID, faabDateCheck));
            FAABResultsPageVM = vm;

            if (FAABRunDates.Count == 0) // Only refresh the dates dropdown once
            {
                FAABRunDates.Clear();
                FAABRunDates.AddRange(vm.FAABProcesingDates);
                // Assigning the matching date goes through the setter, so on first load a date
                // that differs from MinValue triggers a second Refresh for that date.
                FAABRunDate = vm.FAABProcesingDates.Find(x => x.FAABProcessingDate == vm.FAABReportDate);
            }

            // Clearing before AddRange ensures the list holds only won bids from this response.
            WinningBids.Clear();

            // Set the list data
            var winningBidsFound = vm.ReportItems.FindAll(x => x.Won == true);
            WinningBids.AddRange(winningBidsFound);
        }

        async Task ShowLeagueRosters()
        {
            await NavigationUtility.GoToAsync(Routes.SetLineupPage);
        }

        async Task Back()
        {
            // The ".." route steps back one level.
            await NavigationUtility.GoToAsync("..");
        }

        async Task ShowPlayerCard(BidGroupReportItem playerSelected)
        {
            // Taps are ignored while offline or when no item came through.
            if (networkConnectionFound == false) return;
            if (playerSelected == null) return; // issue retrieving selected item

            // The query string passes the MyTeam page enum as an int for SourcePageID, plus the
            // league ID and the requested player's ID.
            await NavigationUtility.GoToAsync($"{Routes.PlayerCardPage}?SourcePageID={(int)ViewModelBase.PAGE_ENUM.MyTeam}&LeagueID={App.leagueID}&PlayerID={playerSelected.RequestedPlayerID}");
        }

        void SetBackgroundImageSource()
        {
            BackgroundImageSourceFile = (App.viewingTeamIsZombie == true) ? "guillotine_background_full_zombie.png" : "guillotine_background_full.png";
        }
    }
}
