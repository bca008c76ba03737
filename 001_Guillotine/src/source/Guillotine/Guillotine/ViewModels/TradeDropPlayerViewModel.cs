/*
 * Lets the user choose which of their own rostered players to drop as part of a trade offer. The
 * offer arrives as a serialized string in a Shell query parameter. Refresh rebuilds the offer from
 * that string, asks the web API for the roster and the drop requirements, flags each player, and
 * fills the bound Roster. Tapping a player toggles them on the offer's in-memory drop list.
 * SetDropPlayers checks the count, then either hands the offer back to the previous page or saves
 * the drop list on the server. The toggle, back and save commands read CurrentTradeOffer and
 * DropPlayerPageVM, which only Refresh assigns.
 */
using Guillotine.Services;
using Guillotine.Shared.Models;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using System.Collections.Specialized;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Guillotine.ViewModels
{
    /// <summary>
    /// Shell fills TradeOfferSerialized from the query parameter of the same name, and Refresh
    /// parses it each time the page appears.
    /// </summary>
    [QueryProperty("TradeOfferSerialized", "TradeOfferSerialized")]
    public class TradeDropPlayerViewModel : ViewModelBase
    {
        /// <summary>
        /// Server response with the roster, the existing drop list and NumPlayersToDrop; it is
        /// replaced on every refresh.
        /// </summary>
        DropPlayersForTradeViewModel dropPlayerPageVM;
        /// <summary>
        /// Offer being edited here; the toggle command changes its DropPlayers list in place.
        /// </summary>
        TradeOffer currentTradeOffer;

		public string TradeOfferSerialized { get; set; }

		public ObservableRangeCollection<RosteredPlayerViewModel> Roster { get; set; }
		
        public DropPlayersForTradeViewModel DropPlayerPageVM
        {
            get { return dropPlayerPageVM; }
            set { SetProperty(ref dropPlayerPageVM, value); }
        }
        public TradeOffer CurrentTradeOffer
        {
            get { return currentTradeOffer; }
            set { SetProperty(ref currentTradeOffer, value); }
        }
        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
		public AsyncCommand RefreshCommand { get; }
		public AsyncCommand CancelCommand { get; }
		public AsyncCommand BackCommand { get; }
		public AsyncCommand<RosteredPlayerViewModel> PlayerCardCommand { get; }
		public AsyncCommand<RosteredPlayerViewModel> AddPlayerToTradeOfferDropListCommand { get; }
		public AsyncCommand SetDropPlayersCommand { get; }

        public TradeDropPlayerViewModel()
        {
            Title = "Drop Players";

            Roster = new ObservableRangeCollection<RosteredPlayerViewModel>();

            PageAppearingCommand = new AsyncCommand(Appearing);
            RefreshCommand = new AsyncCommand(Refresh);
            CancelCommand = new AsyncCommand(Cancel);
            BackCommand = new AsyncCommand(Back);
            PlayerCardCommand = new AsyncCommand<RosteredPlayerViewModel>(ShowPlayerCard);
            AddPlayerToTradeOfferDropListCommand = new AsyncCommand<RosteredPlayerViewModel>(AddPlayerToTradeOfferDropList);
            SetDropPlayersCommand = new AsyncCommand(SetDropPlayers);
        }

        private async Task Appearing()
        {
            await Refresh();
        }
        private async Task Disappearing()
        {

        }
        private async Task Refresh()
        {
            Roster.Clear();

            // Each refresh rebuilds the offer from the query string, so drop toggles that were
            // neither saved nor passed back are replaced.
            TradeOffer tOff = new TradeOffer(TradeOfferSerialized);
            tOff.ViewingTeamID = App.teamID;

            // The other team and the offered, received and drop lists are sent as serialized
            // strings; the response supplies the roster, drop list and required count used below.
            DropPlayerPageVM = await GuillotineWebAPIService.GetTradeDropPlayersForTeamVM(
                new TradeDropPlayersForTeamInputModel(
                    App.sessionID,
                    App.ltuid,
                    tOff.OtherTeamInTradeID,
                    tOff.PlayersOfferedByUsersTeamSerialized,
                    tOff.PlayersReceivedByUsersTeamSerialized,
                    tOff.DropListSerialized
                )
            );

            var players = DropPlayerPageVM.Roster;
            // A player in the trade itself (e.g. PlayerID 12 in PlayersInTrade) gets
            // CanBeAddedToTradeDropList false, and their AddedToDropList follows the server's
            // DropList rather than tOff.DropPlayers.
            foreach (var rp in players)
            {
                // A player added to the trade should not be allowed to be added to the drop list.  
                rp.CanBeAddedToTradeDropList = !tOff.PlayersInTrade.Exists(delegate (RosteredPlayerViewModel p) { return p.PlayerID == rp.PlayerID; });

                if (DropPlayerPageVM.DropList.Exists(delegate (RosteredPlayerViewModel p) { return p.PlayerID == rp.PlayerID; }))
                {
                    rp.AddedToDropList = true;
                }
                else
                {
                    rp.AddedToDropList = false;
                }
            }

            // Assigned only after every player's flags are set, so bindings see a finished offer.
            CurrentTradeOffer = tOff;

            // Simulate a roster refresh by removing the players first, and then adding them back to the observable collection.
            Roster.AddRange(players, NotifyCollectionChangedAction.Add);
        }

        private async Task Cancel()
        {
			// Cancel passes no offer back, unlike Back and the new-offer branch of SetDropPlayers.
			await NavigationUtility.GoToAsync("..");
        }
        private async Task Back()
        {
            // Returns the current offer in serialized form through the query string of the
            // previous page.
            await NavigationUtility.GoToAsync("..?TradeOfferSerialized=" + CurrentTradeOffer.TradeOfferSerialized);
		}
        private async Task ShowPlayerCard(RosteredPlayerViewModel playerSelected)
        {
            if (playerSelected == null)
                return;

            // A null selection is ignored; otherwise the card opens for this player in the current
            // league.
            await NavigationUtility.GoToAsync($"PlayerCardPage?SourcePageID=1&LeagueID={App.leagueID}&PlayerID={playerSelected.PlayerID}");
        }
        private async Task AddPlayerToTradeOfferDropList(RosteredPlayerViewModel player)
        {
            if (player == null)
                return;

            // The lookup is by PlayerID in the server roster, so the flag is changed on the object
            // shown in Roster; players not on that roster are ignored.
            RosteredPlayerViewModel playerOnRoster = DropPlayerPageVM.Roster.Find(delegate (RosteredPlayerViewModel rp) { return rp.PlayerID == player.PlayerID; });
            if (playerOnRoster == null)
                return;

            // This is a toggle: tapping player 7 once adds them and sets the flag, and tapping
            // again removes every entry with PlayerID 7 and clears it.
            if (CurrentTradeOffer.DropPlayers.Exists(delegate (RosteredPlayerViewModel p) { return p.PlayerID == player.PlayerID; }))
            {
                playerOnRoster.AddedToDropList = false;
                CurrentTradeOffer.DropPlayers.RemoveAll(x => x.PlayerID == playerOnRoster.PlayerID);
            }
            else
            {
                playerOnRoster.AddedToDropList = true;
                CurrentTradeOffer.DropPlayers.Add(player);
            }
		}
        private async Task SetDropPlayers()
        {
            // The count must match exactly; if 2 drops are required and 1 or 3 are selected, an
            // alert shows and nothing is saved or navigated.
            if (CurrentTradeOffer.DropPlayers.Count != DropPlayerPageVM.NumPlayersToDrop)
            {
                await Application.Current.MainPage.DisplayAlert("Action Failed", "You must select " + DropPlayerPageVM.NumPlayersToDrop.ToString() + " player(s) to drop.", "OK");
                return;
            }

            if (CurrentTradeOffer.TradeOfferID == 0) // This is a new trade offer.  No need to send to the server to update in the DB.
            {
                // Sends the offer with its new drop list back to the previous page.
                await NavigationUtility.GoToAsync("..?TradeOfferSerialized=" + CurrentTradeOffer.TradeOfferSerialized);
                return;
            }

            // An existing offer saves its drop list by TradeOfferID, then returns without a query
            // string.
            await GuillotineWebAPIService.SetTradeDropPlayers(new SetTradeDropPlayersInputModel(App.ltuid,
                                                                                                    App.sessionID,
                                                                                                    CurrentTradeOffer.TradeOfferID,
                                                                                                    CurrentTradeOffer.DropPlayersSerializedForSaving)
                                                                                                    );

            await NavigationUtility.GoToAsync("..");
        }
    }
}
