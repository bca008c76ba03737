using Guillotine.Services;
using Guillotine.Shared.Models;
using Guillotine.Views;
using MvvmHelpers.Commands;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Guillotine.ViewModels
{
    /// <summary>
    /// Shell fills LeagueID and SuperChopContestLeague from navigation query parameters of the same
    /// names, and JoinLeague passes them on to JoinLeaguePage under those names.
    /// </summary>
    [QueryProperty("LeagueID", "LeagueID")]
    [QueryProperty("SuperChopContestLeague", "SuperChopContestLeague")]
    public class PublicLeagueLandingViewModel : ViewModelBase
    {
        public int LeagueID { get; set; }
        public bool SuperChopContestLeague { get; set; }

        bool networkConnectionFound = true;
        public bool NetworkConnectionFound
        {
            get { return networkConnectionFound; }
            set
            {
                SetProperty(ref networkConnectionFound, value);
                // NetworkConnectionNotFound reads the same field, so it needs its own change
                // notice whenever this one changes, or bindings to it go stale.
                OnPropertyChanged("NetworkConnectionNotFound");
            }
        }

        public bool NetworkConnectionNotFound
        {
            get { return !networkConnectionFound; }
        }

        PublicLeagueLandingVM publicLeagueLandingVMInstance;
        public PublicLeagueLandingVM PublicLeagueLandingVMInstance
        {
            get { return publicLeagueLandingVMInstance; }
            set { SetProperty(ref publicLeagueLandingVMInstance, value); }
        }

        // Commands
        public ICommand OpenRulesCommand { get; private set; }
        public ICommand DisplayGameCommand { get; private set; }
        public ICommand DisplayPlayoffCommand { get; private set; }
        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand JoinLeagueCommand { get; }
        public AsyncCommand CloseCommand { get; }
        public AsyncCommand ShowOverviewWebPageCommand { get; }
        public AsyncCommand ShowRulesWebPageCommand { get; }
        public AsyncCommand ShowPrizesWebPageCommand { get; }

        public PublicLeagueLandingViewModel()
        {
            this.Title = "Public League Landing";

            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Disappearing);
            JoinLeagueCommand = new AsyncCommand(JoinLeague);
            CloseCommand = new AsyncCommand(Close);
            ShowOverviewWebPageCommand = new AsyncCommand(ShowOverviewWebPage);
            ShowRulesWebPageCommand = new AsyncCommand(ShowRulesWebPage);
            ShowPrizesWebPageCommand = new AsyncCommand(ShowPrizesWebPage);

            OpenRulesCommand = new AsyncCommand(OpenRules);
            DisplayGameCommand = new MvvmHelpers.Commands.Command(DisplayGameMode);
            DisplayPlayoffCommand = new MvvmHelpers.Commands.Command(DisplayPlayoffFormat);
        }

        async Task OpenRules()
        {
            // With no RulesURL the command does nothing and no popup is shown.
            if (!string.IsNullOrEmpty(publicLeagueLandingVMInstance.RulesURL))
            {
                BrowserWrapperPopup modalPage = new BrowserWrapperPopup("Rules", publicLeagueLandingVMInstance.RulesURL);
                await NavigationUtility.PushAsync(modalPage, true);

                // This is need to prevent the popup from immediately closing when the back button is pressed. Should
                // be the last line of code in this function.
                await modalPage.PopupClosedTask;
            }
        }

        /// <summary>
        /// async void lets this fit the synchronous Command delegate, so the command returns before
        /// the popup push finishes.
        /// </summary>
        private async void DisplayGameMode()
        {
            InfoPopup infoPopup = new InfoPopup();
            infoPopup.BindingContext = new InfoPopupViewModel
            {
                TitleText = "Game Mode",
                Label1 = "Game Mode popup",
            };
            await NavigationUtility.PushAsync(infoPopup, true);
        }

        /// <summary>
        /// async void for the same reason as DisplayGameMode.
        /// </summary>
        private async void DisplayPlayoffFormat()
        {
            InfoPopup infoPopup = new InfoPopup();
            infoPopup.BindingContext = new InfoPopupViewModel
            {
                TitleText = "Playoff",
                Label1 = "Playoff",
            };
            await NavigationUtility.PushAsync(infoPopup, true);
        }

        async Task Appearing()
        {
            // Set initial value for network connection
            NetworkConnectionFound = (Connectivity.NetworkAccess == NetworkAccess.Internet) ? true : false;

            // ConnectivityChanged is a static event, so this handler is added on every appearance
            // and must be removed in Disappearing to keep handlers from piling up.
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            try
            {
                // Any failure here, network or otherwise, navigates back, leaving
                // PublicLeagueLandingVMInstance as it was (null on the first load).
                PublicLeagueLandingVM publicLeagueLandingVM = await GuillotineWebAPIService.GetPublicLeagueLandingVM(new PublicLeagueLandingInputModel(App.sessionID, LeagueID, SuperChopContestLeague));
                PublicLeagueLandingVMInstance = publicLeagueLandingVM;
            }
            catch (Exception)
            {
                // Couldn't connect to Guillotine web API, return to our caller
                await NavigationUtility.GoToAsync("..");
            }
        }

        async Task Disappearing()
        {
            // Pairs with the subscription in Appearing; each appearance adds exactly one handler.
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (e.NetworkAccess == NetworkAccess.Internet)
            {
                NetworkConnectionFound = true;
            }
            else
            {
                NetworkConnectionFound = false;
            }
        }

        async Task JoinLeague()
        {
            // Joining needs both a live connection and loaded league data; otherwise the tap does
            // nothing.
            if (!networkConnectionFound || PublicLeagueLandingVMInstance == null)
            {
                return;
            }

            // Jump to the Join League page
            string zeroEntryFeeLeague = "false";

            // The flag is passed as lowercase text, so an EntryFee of 0 gives "true" and anything
            // else gives "false".
            if (PublicLeagueLandingVMInstance.EntryFee == 0)
            {
                zeroEntryFeeLeague = "true";
            }

            // The bool interpolates as "True" or "False", e.g. LeagueID 42 with a fee gives
            // "JoinLeaguePage?LeagueID=42&SuperChopContestLeague=False&ZeroEntryFeeLeague=false".
            await NavigationUtility.GoToAsync($"{nameof(JoinLeaguePage)}?LeagueID={LeagueID}&SuperChopContestLeague={SuperChopContestLeague}&ZeroEntryFeeLeague={zeroEntryFeeLeague}");
        }

        async Task Close()
        {
            // Back up the shell navigation stack
            await NavigationUtility.GoToAsync("..");
        }

        async Task ShowOverviewWebPage()
        {
            // Add parameter so we don't get mobile theme from URL
            string webPageURL = PublicLeagueLandingVMInstance.OverviewLink + "?device=browser";
            BrowserWrapperPopup modalPage = new BrowserWrapperPopup("Overview", webPageURL);
            await NavigationUtility.PushAsync(modalPage, true);

            // This is need to prevent the popup from immediately closing when the back button is pressed. Should
            // be the last line of code in this function.
            await modalPage.PopupClosedTask;
        }

        async Task ShowRulesWebPage()
        {
            // Add parameter so we don't get mobile theme from URL
            string webPageURL = PublicLeagueLandingVMInstance.RulesLink + "?device=browser";
            BrowserWrapperPopup modalPage = new BrowserWrapperPopup("Rules", webPageURL);
            await NavigationUtility.PushAsync(modalPage, true);

            // This is need to prevent the popup from immediately closing when the back button is pressed. Should
            // be the last line of code in this function.
            await modalPage.PopupClosedTask;
        }

        async Task ShowPrizesWebPage()
        {
            // Add parameter so we don't get mobile theme from URL
            string webPageURL = PublicLeagueLandingVMInstance.PrizesLink + "?device=browser";
            BrowserWrapperPopup modalPage = new BrowserWrapperPopup("Prizes", webPageURL);
            await NavigationUtility.PushAsync(modalPage, true);

            // This is need to prevent the popup from immediately closing when the back button is pressed. Should
            // be the last line of code in this function.
            await modalPage.PopupClosedTask;
        }
    }
}
