/*
 * Shows a trade offer for review and lets the user submit it, cancel it, or go and edit its drop
 * list. The offer arrives as a serialized string through the TradeOfferSerialized query property.
 * Refresh runs on every appearance: it rebuilds a TradeOffer from that string, fetches roster data
 * for the other team, and fills in details for traded and dropped players by matching PlayerID.
 * Submit sends the offer to the web API, then picks a success alert, an error alert or a trip to
 * TradeDropPlayerPage from the returned Data and ResultCode.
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
using Xamarin.Forms;

namespace Guillotine.ViewModels
{
    /// <summary>
    /// Shell navigation copies the TradeOfferSerialized query value into the property of the same
    /// name; Refresh parses that property directly, so the page must be reached with the query set.
    /// </summary>
    [QueryProperty("TradeOfferSerialized", "TradeOfferSerialized")]
    public class TradeSubmitViewModel : ViewModelBase
    {
        #region "Fields and Properties"

        // ---------------------------------------------------------------------
        public string TradeOfferSerialized { get; set; }
        // ---------------------------------------------------------------------
        public ObservableRangeCollection<RosteredPlayerViewModel> PlayersReceivedByOfferingTeam { get; set; }

        // ---------------------------------------------------------------------
        public ObservableRangeCollection<RosteredPlayerViewModel> PlayersTradedAwayByOfferingTeam { get; set; }

        // ---------------------------------------------------------------------
        private CreateTradeOfferViewModel createTradeOfferPageVM;
        /// <summary>
        /// Holds the roster data fetched for the other team; Refresh looks players up in its
        /// TeamsRosters.
        /// </summary>
        public CreateTradeOfferViewModel CreateTradeOfferPageVM
        {
            get => createTradeOfferPageVM;
            set => SetProperty(ref createTradeOfferPageVM, value);
        }

        // ---------------------------------------------------------------------
        private TradeOffer currentTradeOffer;
        /// <summary>
        /// Rebuilt on every Refresh; Back, Submit and EditDropList all read it, so they rely on a
        /// completed Refresh.
        /// </summary>
        public TradeOffer CurrentTradeOffer
        {
            get => currentTradeOffer;
            set => SetProperty(ref currentTradeOffer, value);
        }

        // ---------------------------------------------------------------------
        private TradeResponseModel response;

        // ---------------------------------------------------------------------
        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand RefreshCommand { get; }
        public AsyncCommand BackCommand { get; }

        public AsyncCommand SubmitCommand { get; }
        public AsyncCommand CancelTradeCommand { get; }
        public AsyncCommand EditDropListCommand { get; }
        public AsyncCommand<RosteredPlayerViewModel> PlayerCardCommand { get; }
        #endregion

        // ---------------------------------------------------------------------
        public TradeSubmitViewModel()
        {
            Title = "Submit Trade Offer";

            // Both collections are created once, then cleared and refilled by Refresh, so view
            // bindings keep the same instances.
            PlayersReceivedByOfferingTeam = new ObservableRangeCollection<RosteredPlayerViewModel>();
            PlayersTradedAwayByOfferingTeam = new ObservableRangeCollection<RosteredPlayerViewModel>();

            PageAppearingCommand = new AsyncCommand(Appearing);
            RefreshCommand = new AsyncCommand(Refresh);
            BackCommand = new AsyncCommand(Back);

            SubmitCommand = new AsyncCommand(Submit);
            CancelTradeCommand = new AsyncCommand(CancelTrade);
            EditDropListCommand = new AsyncCommand(EditDropList);
            PlayerCardCommand = new AsyncCommand<RosteredPlayerViewModel>(ShowPlayerCard);
        }

        // ---------------------------------------------------------------------
        private async Task Appearing()
        {
            // There is no first-load guard, so every appearance re-parses TradeOfferSerialized and
            // shows any value it was given while the page was away.
            await Refresh();
        }

        // ---------------------------------------------------------------------
        private async Task Disappearing()
        {
        }

        // ---------------------------------------------------------------------
        // Methods for constructing the page data

        private async Task Refresh()
        {
            // Cleared before the fetch so that players from an earlier offer aren't shown
            // alongside the new one.
            PlayersReceivedByOfferingTeam.Clear();
            PlayersTradedAwayByOfferingTeam.Clear();

            TradeOffer tOff = new TradeOffer(TradeOfferSerialized);
            CreateTradeOfferViewModel tVM;

            string sessionID = App.sessionID;

            // The request is keyed on the other team, and the TeamsRosters it returns supplies the
            // full player details.
            var inputModel = new CreateTradeOfferInputModel(App.ltuid, sessionID, tOff.OtherTeamID);
            tVM = await GuillotineWebAPIService.GetCreateTradeOfferVM(inputModel);

            CreateTradeOfferPageVM = tVM;

            // Flesh out player details for the players in the trade
            foreach (RosteredPlayerViewModel tp in tOff.PlayersInTrade)
            {
                // A player with no match in TeamsRosters keeps only what the serialized offer
                // carried.
                RosteredPlayerViewModel p = CreateTradeOfferPageVM.TeamsRosters.Find(x => x.PlayerID == tp.PlayerID);
                if (p != null)
                {
                    tp.FillPlayerDetails(p);
                }
            }

            // Flesh out player details for the players being dropped
            foreach (RosteredPlayerViewModel tp in tOff.DropPlayers)
            {
                RosteredPlayerViewModel p = CreateTradeOfferPageVM.TeamsRosters.Find(x => x.PlayerID == tp.PlayerID);
                if (p != null)
                {
                    tp.FillPlayerDetails(p);
                }
            }

            // Assigned only after both detail passes have run.
            CurrentTradeOffer = tOff;
            CurrentTradeOffer.ViewingTeamID = App.teamID;

            // The offering team receives what the other team trades away, which is why the names
            // cross.
            PlayersReceivedByOfferingTeam.AddRange(CurrentTradeOffer.PlayersTradedAwayByOtherTeam);
            PlayersTradedAwayByOfferingTeam.AddRange(CurrentTradeOffer.PlayersTradedAwayByOfferingTeam);
        }

        // ---------------------------------------------------------------------
        private async Task Back()
        {
            // Returns to the previous page with the current serialized offer in the query.
            await NavigationUtility.GoToAsync($"..?TradeOfferSerialized={CurrentTradeOffer.TradeOfferSerialized}");
        }

        // ---------------------------------------------------------------------
        private async Task Submit()
        {
            string sessionID = App.sessionID;
            var inputModel = new NewTradeInputModel(App.ltuid, sessionID, CurrentTradeOffer);
            response = await GuillotineWebAPIService.CreateAndOfferTrade2021(inputModel);

            bool didIt = false;
            try
            {
                // If the conversion throws, the exception is swallowed and didIt stays false.
                didIt = Convert.ToBoolean(response.Data);
            }
            catch(Exception) { }

            if (didIt == true)
            {
                // With Data true, codes 0 or 1 mean submitted: an alert, then the absolute route
                // to SetLineupPage. Any other code shows an invalid-offer alert and the user stays
                // on this page.
                switch (response.ResultCode)
                {
                    case 0:
                    case 1:
                        await Application.Current.MainPage.DisplayAlert("Trade Offer Submitted", response.Message, "OK");
                        await NavigationUtility.GoToAsync($"//{nameof(SetLineupPage)}");       // Go back to setting lineups
                        break;

                    default:
                        await Application.Current.MainPage.DisplayAlert("Invalid Offer", response.Message, "OK");
                        break;
                }
            }
            else
            {
                // When Data isn't true, codes 4 to 6 open TradeDropPlayerPage with the full offer
                // and no alert. For example, Data false with ResultCode 5 goes to the drop page;
                // other codes show the server message.
                switch (response.ResultCode)
                {
                    case 4:
                    case 5:
                    case 6:
                        string page = $"TradeDropPlayerPage?TradeOfferSerialized={CurrentTradeOffer.TradeOfferSerialized}";
                        await NavigationUtility.GoToAsync(page);
                        break;
                    default:
                        await Application.Current.MainPage.DisplayAlert("Trade Not Created", response.Message, "OK");
                        break;
                }
            }
        }

        // ---------------------------------------------------------------------
        private async Task CancelTrade()
        {
            // Discards the offer without any web call.
            await NavigationUtility.GoToAsync($"//{nameof(SetLineupPage)}");       // Go back to setting lineups
        }

        // ---------------------------------------------------------------------
        private async Task EditDropList()
        {
            // Same navigation as the drop branch of Submit, but started by the user.
            string page = $"TradeDropPlayerPage?TradeOfferSerialized={CurrentTradeOffer.TradeOfferSerialized}";
            await NavigationUtility.GoToAsync(page);
        }

        // ---------------------------------------------------------------------
        private async Task ShowPlayerCard(RosteredPlayerViewModel playerSelected)
        {
            if (playerSelected == null)
            {
                return;
            }

            PlayerCardPopup playerCard = new PlayerCardPopup();
            // The popup's view model receives only the app's league id and the selected player's
            // id.
            playerCard.BindingContext = new PlayerCardPopupViewModel()
            {
                LeagueID = App.leagueID,
                PlayerID = playerSelected.PlayerID
            };

            await NavigationUtility.PushAsync(playerCard, true);
        }

        // ---------------------------------------------------------------------
    }
}
