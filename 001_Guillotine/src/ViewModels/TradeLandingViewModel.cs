/*
 * Drives the page that lists pending trade offers for the current team. From it the user can
 * accept, reject or withdraw an offer, edit a drop list, or start a new offer. Refresh pulls a
 * TradeLandingVM from the web API using the app's ltuid and session id, stamps each offer with the
 * viewing team and hands the result to the view. Appearing subscribes to connectivity changes,
 * Disappearing removes that subscription, and while offline Refresh does nothing. The two
 * returningFromDropList flags carry state across a trip to TradeDropPlayerPage, so the next
 * Appearing reloads the list whatever firstLoad says.
 */
using Guillotine.Services;
using Guillotine.Shared.Models;
using Guillotine.Views;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Guillotine.ViewModels
{
    public class TradeLandingViewModel : ViewModelBase
    {
        #region "Fields and Properties"

        // ---------------------------------------------------------------------
        public bool returningFromDropListAsOfferingTeam = false;
        /// <summary>
        /// Set just before navigating to TradeDropPlayerPage, by AcceptTrade or EditDropList, and
        /// read by Appearing when the page shows again; Appearing clears both once it has handled
        /// them.
        /// </summary>
        public bool returningFromDropListAsEvaluatingTeam = false;

        // ---------------------------------------------------------------------
        private bool noPendingTrades;
        /// <summary>
        /// True when the last Refresh returned zero offers; it stays at its default false until a
        /// Refresh completes.
        /// </summary>
        public bool NoPendingTrades
        {
            get => noPendingTrades;
            set => SetProperty(ref noPendingTrades, value);
        }

        // ---------------------------------------------------------------------
        private bool showCreateTradeOfferButton = false;
        /// <summary>
        /// Starts false and becomes true only after a Refresh has fetched data, so the create
        /// button stays hidden if the page has never loaded.
        /// </summary>
        public bool ShowCreateTradeOfferButton
        {
            get => showCreateTradeOfferButton;
            set => SetProperty(ref showCreateTradeOfferButton, value);
        }

        // ---------------------------------------------------------------------
        private TradeLandingVM tradeLandingPageVM;
        /// <summary>
        /// Replaced as a whole on each Refresh rather than updated offer by offer.
        /// </summary>
        public TradeLandingVM TradeLandingPageVM
        {
            get => tradeLandingPageVM;
            set => SetProperty(ref tradeLandingPageVM, value);
        }

        // ---------------------------------------------------------------------
        public bool firstLoad = true;
        /// <summary>
        /// firstLoad lets Appearing load data only on the first appearance. networkConnectionFound
        /// starts true, and Appearing overwrites it with the real state before its first Refresh.
        /// </summary>
        private bool networkConnectionFound = true;
        public bool NetworkConnectionFound
        {
            set
            {
                SetProperty(ref networkConnectionFound, value);
                // NetworkConnectionNotFound is computed, so its change has to be raised by hand
                // whenever this backing value changes.
                OnPropertyChanged(nameof(NetworkConnectionNotFound));
            }
            get => networkConnectionFound;
        }
        public bool NetworkConnectionNotFound => !networkConnectionFound;

        // ---------------------------------------------------------------------
        private TradeResponseModel response;

        // ---------------------------------------------------------------------
        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand RefreshCommand { get; }
        public AsyncCommand BackCommand { get; }
        public AsyncCommand RosterCommand { get; }
        /// <summary>
        /// The per-offer commands receive the bound TradeOffer as their parameter; a null parameter
        /// makes accept, reject and withdraw return without doing anything.
        /// </summary>
        public AsyncCommand<TradeOffer> AcceptTradeCommand { get; }
        public AsyncCommand<TradeOffer> RejectTradeCommand { get; }
        public AsyncCommand<TradeOffer> WithdrawTradeCommand { get; }
        public AsyncCommand<TradeOffer> EditDropListCommand { get; }
        public AsyncCommand CreateTradeOfferCommand { get; }
        #endregion

        // ---------------------------------------------------------------------
        public TradeLandingViewModel()
        {
            Title = "Pending Trade Offers";

            // The connectivity subscription stays balanced only if the view invokes both
            // PageAppearingCommand and PageDisappearingCommand.
            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Disappearing);
            RefreshCommand = new AsyncCommand(Refresh);
            BackCommand = new AsyncCommand(Back);
            RosterCommand = new AsyncCommand(ShowLeagueRosters);

            AcceptTradeCommand = new AsyncCommand<TradeOffer>(AcceptTrade);
            RejectTradeCommand = new AsyncCommand<TradeOffer>(RejectTrade);
            WithdrawTradeCommand = new AsyncCommand<TradeOffer>(WithdrawTrade);
            EditDropListCommand = new AsyncCommand<TradeOffer>(EditDropList);

            CreateTradeOfferCommand = new AsyncCommand(CreateTradeOffer);
        }

        // ---------------------------------------------------------------------
        private async Task Appearing()
        {
            // Reads the current state first so that Refresh can skip the web call when offline;
            // the subscription then tracks later changes until Disappearing removes it.
            NetworkConnectionFound = Connectivity.NetworkAccess == NetworkAccess.Internet;
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            // Coming back from TradeDropPlayerPage reloads regardless of firstLoad, then clears
            // both flags so a later appearance falls through to the firstLoad check.
            if (returningFromDropListAsOfferingTeam || returningFromDropListAsEvaluatingTeam)
            {
                Refresh();

                // Only the evaluating team gets this reminder, because AcceptTrade sent them to
                // the drop page and the accept still has to be repeated.
                if (returningFromDropListAsEvaluatingTeam)
                {
                    string message = "Your player(s) to drop have been set." +
                        "In order to finalize the trade please click the 'Accept' button.";
                    await Application.Current.MainPage.DisplayAlert("Drop List Set", message, "OK");
                }
                returningFromDropListAsOfferingTeam = false;
                returningFromDropListAsEvaluatingTeam = false;
                return;
            }

            // After the first load, ordinary reappearances keep the list as it is; RefreshCommand
            // still reloads on demand.
            if (firstLoad == false) return;
            firstLoad = false;

            await Refresh();
        }

        // ---------------------------------------------------------------------
        private async Task Disappearing()
        {
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        // ---------------------------------------------------------------------
        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            // Regaining internet reloads the list; losing it only flips the flag and leaves the
            // last loaded data on screen.
            if (e.NetworkAccess == NetworkAccess.Internet)
            {
                NetworkConnectionFound = true;
                Refresh();
            }
            else
            {
                NetworkConnectionFound = false;
            }
        }

        // ---------------------------------------------------------------------
        // Methods for constructing the page data

        private async Task Refresh()
        {
            if (networkConnectionFound == false)
            {
                return;
            }
            TradeLandingVM tVM;

            string sessionID = App.sessionID;

            var inputModel = new CreateTradeOfferInputModel(App.ltuid, sessionID);
            // This request carries only the ltuid and session id, with no offer attached.
            tVM = await GuillotineWebAPIService.GetTradeLandingVM(inputModel);

            ShowCreateTradeOfferButton = true;

            tVM.LogosFolderUrl = App.webSiteUrl;

            // Each offer is stamped with the current team id before the list is published.
            foreach (TradeOffer to in tVM.TradeOffers)
            {
                to.ViewingTeamID = App.teamID;
            }

            TradeLandingPageVM = tVM;

            // Computed from the list after it is assigned; an empty list turns this on.
            NoPendingTrades = TradeLandingPageVM.TradeOffers.Count == 0;
        }

        // ---------------------------------------------------------------------
        private async Task Back()
        {
            await NavigationUtility.GoToAsync("..");
        }

        // ---------------------------------------------------------------------
        private async Task ShowLeagueRosters()
        {
            await NavigationUtility.GoToAsync(nameof(SetLineupPage));
        }

        // ---------------------------------------------------------------------
        private async Task AcceptTrade(TradeOffer offer)
        {
            if (offer == null)
            {
                return;
            }

            string sessionID = App.sessionID;
            // Unlike the landing request, this input includes the selected offer.
            var inputModel = new CreateTradeOfferInputModel(App.ltuid, sessionID, offer);
            response = await GuillotineWebAPIService.AcceptTradeOffer2021(inputModel);

            bool didIt = false;
            // If converting Data to bool throws, the exception is swallowed and didIt stays false,
            // which counts as a failed accept. For example, Data "True" gives true, while a value
            // that can't be converted takes the else branch.
            try
            {
                didIt = Convert.ToBoolean(response.Data);
            }
            catch(Exception) { }

            if (didIt == true)
            {
                DependencyService.Get<IMessage>().ShortAlert("The trade offer has been accepted.");
                await Refresh();
            }
            else
            {
                // Result codes 4, 5 and 6 set the evaluating flag and open TradeDropPlayerPage
                // with the full serialized offer, so Appearing reloads and shows the reminder on
                // return; any other code shows the server's message.
                switch (response.ResultCode)
                {
                    case 4:
                    case 5:
                    case 6:
                        returningFromDropListAsEvaluatingTeam = true;  // The user should set drop list
                        string page = $"TradeDropPlayerPage?TradeOfferSerialized={offer.TradeOfferSerialized}";
                        await NavigationUtility.GoToAsync(page);
                        break;
                    default:
                        await Application.Current.MainPage.DisplayAlert("Action Failed", response.Message, "OK");
                        break;
                }

            }
        }

        // ---------------------------------------------------------------------
        private async Task RejectTrade(TradeOffer offer)
        {
            if (offer == null)
            {
                return;
            }

            string message =
                "Are you sure you want to reject this trade?\n" +
                "This action cannot be undone.";
            // Choosing Cancel leaves the offer untouched and makes no web call.
            bool ans = await Application.Current.MainPage.DisplayAlert("Reject Trade", message, "Yes", "Cancel");
            if (ans == true)
            {
                string sessionID = App.sessionID;

                var inputModel = new CreateTradeOfferInputModel(App.ltuid, sessionID, offer);
                ResponseModel rm = await GuillotineWebAPIService.RejectTradeOffer(inputModel);

                // Uses the same success test as AcceptTrade: only Data that converts to true
                // reloads the list; anything else shows the server message.
                bool didIt = false;
                try
                {
                    didIt = Convert.ToBoolean(rm.Data);
                }
                catch(Exception) { }

                if (didIt == true)
                {
                    DependencyService.Get<IMessage>().ShortAlert("The trade offer has been rejected.");
                    await Refresh();
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Action Failed", rm.Message, "OK");
                }
            }
        }

        // ---------------------------------------------------------------------
        private async Task WithdrawTrade(TradeOffer offer)
        {
            if (offer == null)
            {
                return;
            }

            string message =
                "Are you sure you want to withdraw this trade?\n" +
                "This action cannot be undone.";
            // Follows the same confirm, call and reload flow as RejectTrade, but calls
            // WithdrawTradeOffer.
            bool ans = await Application.Current.MainPage.DisplayAlert("Withdraw Trade", message, "Yes", "Cancel");
            if (ans == true)
            {
                string sessionID = App.sessionID;

                var inputModel = new CreateTradeOfferInputModel(App.ltuid, sessionID, offer);
                ResponseModel rm = await GuillotineWebAPIService.WithdrawTradeOffer(inputModel);

                bool didIt = false;
                try
                {
                    didIt = Convert.ToBoolean(rm.Data);
                }
                catch(Exception) { }

                if (didIt == true)
                {
                    DependencyService.Get<IMessage>().ShortAlert("The trade offer has been withdrawn.");
                    await Refresh();
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Action Failed", rm.Message, "OK");
                }
            }
        }

        // ---------------------------------------------------------------------
        private async Task EditDropList(TradeOffer offer)
        {
            // Exactly one flag becomes true: offering when this team made the offer, evaluating
            // otherwise. Appearing uses that to decide whether to show the accept reminder.
            returningFromDropListAsOfferingTeam = (offer.OfferingTeamID == App.teamID);     // Send the user back here
            returningFromDropListAsEvaluatingTeam = !(offer.OfferingTeamID == App.teamID);     // Send the user back here
            // Passes the offer serialized without its drop players, whereas AcceptTrade passes
            // TradeOfferSerialized.
            string page = $"TradeDropPlayerPage?TradeOfferSerialized={offer.TradeOfferSerializedWithoutDrops}";
            await NavigationUtility.GoToAsync(page);
        }

        // ---------------------------------------------------------------------
        private async Task CreateTradeOffer()
        {
            // Nothing is reset here; on return the flags are false and firstLoad is spent, so the
            // list is not reloaded automatically.
            await NavigationUtility.GoToAsync(nameof(TradeLaunchPage));
        }

        // ---------------------------------------------------------------------

    }
}
