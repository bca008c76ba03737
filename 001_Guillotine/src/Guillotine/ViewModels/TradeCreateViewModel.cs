using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Guillotine.Shared.Models;
using Guillotine.Services;
using Xamarin.Forms;
using Guillotine.Views;

namespace Guillotine.ViewModels
{
    // This is the VM for the TradeCreatePage, and inherits from ViewModelBase
    // QueryPropertyAttribute is used to accept the TradeOffer serialized in the URL navigation call
    [QueryProperty("TradeOfferSerialized", "TradeOfferSerialized")]
    public class TradeCreateViewModel : ViewModelBase
    {
        #region constructor
        // Constructor. Set the title on the ViewModel Base, create the roster collections and set up the commands
        public TradeCreateViewModel()
        {
            Title = "Trade Offer";
            // Both collections are created once. The code only clears and refills them, so the
            // ListView bindings keep the same instances.
            StartingLineup = new ObservableRangeCollection<RosteredPlayerViewModel>();
            Bench = new ObservableRangeCollection<RosteredPlayerViewModel>();
            PageAppearingCommand = new AsyncCommand(Appearing);
            RefreshCommand = new AsyncCommand(Refresh);
            CancelCommand = new AsyncCommand(Cancel);
            NextCommand = new AsyncCommand(Next);
            BackCommand = new AsyncCommand(Back);
            ShowOfferingTeamCommand = new AsyncCommand(DisplayOfferingTeam);
            ShowOtherTeamCommand = new AsyncCommand(DisplayOtherTeam);
            PlayerCardCommand = new AsyncCommand<RosteredPlayerViewModel>(ShowPlayerCard);
            AddFAABDollarsToTradeCommand = new AsyncCommand(AddFAABDollarsToTrade);
            AddPlayerToTradeOfferCommand = new AsyncCommand<RosteredPlayerViewModel>(AddPlayerToTradeOffer);
            ShowLeagueMenuCommand = new AsyncCommand(ShowLeagueMenu);
            SortByColumnStartersCommand = new AsyncCommand<string>(SortByColumnStarters);
            SortByColumnBenchCommand = new AsyncCommand<string>(SortByColumnBench);
        }
        #endregion

        #region properties

        // TradeOfferSerialized receives the trade offer when this Page's URL route is navigated to
        public string TradeOfferSerialized { get; set; }

        // StartingLineup is the observable collection bound to the ListView for the offering team's "starters"
        public ObservableRangeCollection<RosteredPlayerViewModel> StartingLineup { get; set; }

        // Bench is the observable collection bound to the ListView for the offering team's "bench" players
        public ObservableRangeCollection<RosteredPlayerViewModel> Bench { get; set; }

        // CreateTradeOfferPageVM holds the view model in this view model so we can 
        // bind to it and display leage info, roster counts, etc. 
        private CreateTradeOfferViewModel createTradeOfferPageVM;
        public CreateTradeOfferViewModel CreateTradeOfferPageVM
        {
            get => createTradeOfferPageVM;
            set => SetProperty(ref createTradeOfferPageVM, value);
        }

        // CurrentTradeOffer is the TradeOffer object created from the TradeOfferSerialized route parameter
        private TradeOffer currentTradeOffer;
        public TradeOffer CurrentTradeOffer
        {
            get => currentTradeOffer;
            set => SetProperty(ref currentTradeOffer, value);
        }

        // ShowOfferingTeam is a boolean that bind to IsVisible in XAML to show the offering team's
        // or the other team's players, and the info like team name, FAAB balances, roster counts, etc.
        private bool showOfferingTeam;
        public bool ShowOfferingTeam
        {
            get => showOfferingTeam;
            set
            {
                SetProperty(ref showOfferingTeam, value);
                // ViewingTeamFAABBalance is computed from ShowOfferingTeam, so its change has to
                // be raised whenever the displayed team switches. It reads CreateTradeOfferPageVM,
                // which Refresh loads.
                OnPropertyChanged("ViewingTeamFAABBalance");
            }
        }

        // ViewingTeamFAABBalance is a helper to return the appropriate FAAB balance based on the ShowOfferingTeam property
        public int ViewingTeamFAABBalance => ShowOfferingTeam ? CreateTradeOfferPageVM.OfferingTeamFAABBalance : CreateTradeOfferPageVM.OtherTeamFAABBalance;

        // FAABDollarsToTrade is an integer to bind to an Entry in the UI for the FAAB Dollars to trade
        private int faabDollarsToTrade;
        public int FAABDollarsToTrade
        {
            get => faabDollarsToTrade;
            set
            {
                SetProperty(ref faabDollarsToTrade, value);
                // The value is kept in the backing field even before Refresh has loaded an offer.
                // It is copied into the offer only once one exists.
                if (CurrentTradeOffer == null)
                    return;

                // Sets the appropriate FABB traded based on which team is currently being displayed.
                if (ShowOfferingTeam)
                    CurrentTradeOffer.FAABDollarsTradedAwayByOfferingTeam = value;
                else
                    CurrentTradeOffer.FAABDollarsTradedAwayByOtherTeam = value;
            }
        }

        // This boolean is set when the Add button is clicked for FAAB Dollars. Used to bind the FAABDollarsToTrade
        // Entry box to show/hit the input box
        private bool faabDollarsAddedToTrade;
        /// <summary>
        /// FAABDollarsNotAddedToTrade is derived from this field, so its change is raised here as
        /// well.
        /// </summary>
        public bool FAABDollarsAddedToTrade { get => faabDollarsAddedToTrade; set { SetProperty(ref faabDollarsAddedToTrade, value); OnPropertyChanged("FAABDollarsNotAddedToTrade"); } }
        public bool FAABDollarsNotAddedToTrade => !faabDollarsAddedToTrade;

        // UI styles for the "team selection tabs". The styles are either active (blue) or inactive (white).
        private Style offeringTeamHeaderStyle;
        public Style OfferingTeamHeaderStyle { get => offeringTeamHeaderStyle; set => SetProperty(ref offeringTeamHeaderStyle, value); }

        private Style otherTeamHeaderStyle;
        public Style OtherTeamHeaderStyle { get => otherTeamHeaderStyle; set => SetProperty(ref otherTeamHeaderStyle, value); }

        private Style offeringTeamUnderlineStyle;
        public Style OfferingTeamUnderlineStyle { get => offeringTeamUnderlineStyle; set => SetProperty(ref offeringTeamUnderlineStyle, value); }

        private Style otherTeamUnderlineStyle;
        public Style OtherTeamUnderlineStyle { get => otherTeamUnderlineStyle; set => SetProperty(ref otherTeamUnderlineStyle, value); }

        private Style addFAABDollarsToTradeButtonStyle;
        public Style AddFAABDollarsToTradeButtonStyle { get => addFAABDollarsToTradeButtonStyle; set => SetProperty(ref addFAABDollarsToTradeButtonStyle, value); }

        // Add / Remove button reflects what the button does next
        private string addFAABDollarsToTradeButtonLabel = string.Empty;
        public string AddFAABDollarsToTradeButtonLabel { get => addFAABDollarsToTradeButtonLabel; set => SetProperty(ref addFAABDollarsToTradeButtonLabel, value); }

        // Commands for each button on the UI
        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand RefreshCommand { get; }
        public AsyncCommand CancelCommand { get; }
        public AsyncCommand BackCommand { get; }
        public AsyncCommand NextCommand { get; }
        public AsyncCommand ShowOfferingTeamCommand { get; }
        public AsyncCommand ShowOtherTeamCommand { get; }
        public AsyncCommand<RosteredPlayerViewModel> PlayerCardCommand { get; }
        public AsyncCommand AddFAABDollarsToTradeCommand { get; }
        public AsyncCommand ShowLeagueMenuCommand { get; }
        public AsyncCommand<RosteredPlayerViewModel> AddPlayerToTradeOfferCommand { get; }

        #endregion

        #region command methods

        // PageAppearing. Set the bound properties
        private async Task Appearing()
        {
            // Only the first appearance loads data. Later appearances, such as returning from a
            // popup or the submit page, keep the offer as edited.
            if (CurrentTradeOffer == null)
                await Refresh();
        }

        // PageDisappearing. Nothing to do here
        private async Task Disappearing()
        {
        }

        // Refresh: 1) Get the CreateTradeOfferViewModel on first appearing so to have access
        // to league info, player counts on roster, etc. 
        // 2) Deserialize the TradeOffer and create the view for the other team
        private async Task Refresh()
        {
            // Refresh rebuilds the offer from the route string each time it runs, so it replaces
            // any edits made on this page. The roster view model is requested for the offer's
            // other team, and the session and ltuid values are taken from App.
            TradeOffer tOff = new TradeOffer(TradeOfferSerialized);
            string s = App.sessionID;
            CreateTradeOfferPageVM = await GuillotineWebAPIService.GetCreateTradeOfferVM(new CreateTradeOfferInputModel(App.ltuid, s, tOff.OtherTeamID));
            // The ADD/REMOVE state is derived from the amounts. An offer carrying 5 FAAB dollars
            // from the offering team opens with that side showing REMOVE and the entry box
            // visible. An amount of 0 opens with ADD.
            tOff.OfferingTeamAddedFAABDollarsToTrade = tOff.FAABDollarsTradedAwayByOfferingTeam > 0;
            tOff.OtherTeamAddedFAABDollarsToTrade = tOff.FAABDollarsTradedAwayByOtherTeam > 0;
            // Marks each rostered player that is found in the tOff.PlayersInTrade collection as added to the trade
            foreach (RosteredPlayerViewModel tp in tOff.PlayersInTrade)
            {
                // Players in the offer are matched to TeamsRosters by PlayerID, so the flag lands
                // on the roster instance the lists display. Players not found there are skipped
                // without error.
                RosteredPlayerViewModel p = CreateTradeOfferPageVM.TeamsRosters.Find(x => x.PlayerID == tp.PlayerID);
                if (p != null)  // Check for nulls!
                {
                    p.AddedToTrade = true;
                }
            }
            // CurrentTradeOffer must be assigned before ChangeDisplayTeam, which dereferences it
            // for team IDs, FAAB amounts and ADD flags. The page always opens on the other team's
            // view.
            CurrentTradeOffer = tOff;
            ChangeDisplayTeam(false);
        }

        // Cancel. 
        private async Task Cancel()
        {
            // Leaves without sending the edited offer anywhere.
            await NavigationUtility.GoToAsync("..");
        }

        // Back. If the current screen is showing the Offering Team then we're going back
        // to the selection of the other team. Else, we're trying to pop the page off
        private async Task Back()
        {
            // From the offering team's view, Back returns to the other team's view instead of
            // leaving the page. From the other team's view it navigates up one level.
            if (ShowOfferingTeam)
            {
                ChangeDisplayTeam(false);
            }
            else
                await NavigationUtility.GoToAsync("..");
        }

        // Next. If the offer is valid and the current view is the offering team, send it 
        // to the submit page. Else switch to the offering team
        private async Task Next()
        {
            // Validation runs on both views. The offer must therefore pass before moving from the
            // other team to the offering team, not only before submitting.
            if (AllowTransitionToSubmitPage())
            {
                if (ShowOfferingTeam)
                    await NavigationUtility.GoToAsync($"TradeSubmitPage?TradeOfferSerialized={CurrentTradeOffer.TradeOfferSerialized}");
                else
                    ChangeDisplayTeam(true);
            }
        }

        // DisplayOfferingTeam. Calls into the ChangeDisplayTeam to render the appropriate info
        private async Task DisplayOfferingTeam()
        {
            ChangeDisplayTeam(true);
        }

        // DisplayOtherTeam. Calls into the ChangeDisplayTeam to render the appropriate info
        private async Task DisplayOtherTeam()
        {
            ChangeDisplayTeam(false);
        }

        // ShowPlayerCard. Shows the standard Guillotine Player Card popup
        private async Task ShowPlayerCard(RosteredPlayerViewModel playerSelected)
        {
            // A null argument is ignored.
            if (playerSelected == null)
                return;

            PlayerCardPopup p = new PlayerCardPopup();
            PlayerCardPopupViewModel vm = new PlayerCardPopupViewModel()
            {
                LeagueID = App.leagueID,
                PlayerID = playerSelected.PlayerID
            };
            p.BindingContext = vm;
            await NavigationUtility.PushAsync(p);
        }

        private async Task AddFAABDollarsToTrade()
        {
            // determine what the current team is...
            if (ShowOfferingTeam)
            {
                if (CurrentTradeOffer.OfferingTeamAddedFAABDollarsToTrade)
                {
                    // The amount is cleared only when FAAB is being switched off. ShowOfferingTeam
                    // is unchanged at this point, so the setter writes 0 into the offering team's
                    // traded amount and no old figure stays in the offer.
                    FAABDollarsToTrade = 0;
                }
                // The flag is toggled after the reset. The label then names the next action:
                // REMOVE when dollars are now included, ADD when they are not.
                CurrentTradeOffer.OfferingTeamAddedFAABDollarsToTrade = !CurrentTradeOffer.OfferingTeamAddedFAABDollarsToTrade;
                if (CurrentTradeOffer.OfferingTeamAddedFAABDollarsToTrade)
                {
                    AddFAABDollarsToTradeButtonLabel = "REMOVE";
                    AddFAABDollarsToTradeButtonStyle = Application.Current.Resources["SetLineupMoveButtonActive"] as Style;
                    FAABDollarsAddedToTrade = true;
                            
                }
                else
                {
                    AddFAABDollarsToTradeButtonLabel = "ADD";
                    AddFAABDollarsToTradeButtonStyle = Application.Current.Resources["SetLineupMoveButton"] as Style;
                    FAABDollarsAddedToTrade = false;
                }
            }
            else
            {
                if (CurrentTradeOffer.OtherTeamAddedFAABDollarsToTrade)
                {
                    // As above: switching off writes 0 into the other team's traded amount before
                    // the flag flips.
                    FAABDollarsToTrade = 0;
                }
                CurrentTradeOffer.OtherTeamAddedFAABDollarsToTrade = !CurrentTradeOffer.OtherTeamAddedFAABDollarsToTrade;
                if (CurrentTradeOffer.OtherTeamAddedFAABDollarsToTrade)
                {
                    AddFAABDollarsToTradeButtonLabel = "REMOVE";
                    AddFAABDollarsToTradeButtonStyle = Application.Current.Resources["SetLineupMoveButtonActive"] as Style;
                    FAABDollarsAddedToTrade = true;
            
                }
                else
                {
                    AddFAABDollarsToTradeButtonLabel = "ADD";
                    AddFAABDollarsToTradeButtonStyle = Application.Current.Resources["SetLineupMoveButton"] as Style;
                    FAABDollarsAddedToTrade = false;
                }
            }
        }

        // AddPlayerToTradeOffer. Handles the logic to add or remove players to the CurrentTradeOffer object,
        // and also toggling the AddedToTrade property on the RosteredPlayerViewModel object (sets the color of the 
        // player in the trade to a blue const)
        private async Task AddPlayerToTradeOffer(RosteredPlayerViewModel player)
        {
            if (player == null)
                return;
            // The flag is set on the TeamsRosters entry rather than on the argument. The starter
            // and bench lists are built from TeamsRosters with FindAll, so that entry is the one
            // the ListView shows. A player not found there is ignored.
            RosteredPlayerViewModel playerOnRoster = CreateTradeOfferPageVM.TeamsRosters.Find(x => x.PlayerID == player.PlayerID);
            if (playerOnRoster == null)
                return;

            // This is a bit confusing... the logic here determines the team which has been displayed
            // and handles the add / remove logic for that team only.
            if (ShowOfferingTeam)
            {
                // if the player is in the offering team's list of players, remove him
                if (CurrentTradeOffer.PlayersTradedAwayByOfferingTeam.Exists(p => p.PlayerID == player.PlayerID))
                {
                    // Tapping toggles membership. A player already listed is removed by PlayerID,
                    // which drops every entry with that ID. Otherwise the argument itself is
                    // appended.
                    playerOnRoster.AddedToTrade = false;
                    CurrentTradeOffer.PlayersTradedAwayByOfferingTeam.RemoveAll(x => x.PlayerID == playerOnRoster.PlayerID);
                }
                else
                {
                    playerOnRoster.AddedToTrade = true;
                    CurrentTradeOffer.PlayersTradedAwayByOfferingTeam.Add(player);
                }
            }
            else
            {
                // same as above, but for "the other team"
                if (CurrentTradeOffer.PlayersTradedAwayByOtherTeam.Exists(p => p.PlayerID == player.PlayerID))
                {
                    playerOnRoster.AddedToTrade = false;
                    CurrentTradeOffer.PlayersTradedAwayByOtherTeam.RemoveAll(x => x.PlayerID == playerOnRoster.PlayerID);
                }
                else
                {
                    playerOnRoster.AddedToTrade = true;
                    CurrentTradeOffer.PlayersTradedAwayByOtherTeam.Add(player);
                }
            }
        }

        // Change display team. When transitioning back and forth between the offering
        // and other team pages to display the 
        // respective team's players, FAAB balances, roster info, etc.
        private void ChangeDisplayTeam(bool offeringTeam)
        {
            // ShowOfferingTeam must be set before FAABDollarsToTrade further down, because that
            // setter writes into whichever team is displayed. Assigning the team's own amount then
            // stores the same value back rather than copying it onto the other side.
            ShowOfferingTeam = offeringTeam;
            if (offeringTeam)
            {
                // Offering team, set the header styles
                OfferingTeamHeaderStyle = (Style)Application.Current.Resources["TradeTeamTabsActive"];
                OfferingTeamUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"];
                // Each style is read through the resources indexer, so every key here must exist
                // in the application resources under exactly this name. The direct cast throws if
                // the entry is not a Style, while the "as Style" lookups give null.
                OtherTeamHeaderStyle = (Style)Application.Current.Resources["TradeTeamTabsInctive"];
                OtherTeamUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
                // Update the button that reflects what the button will do next for FAAB adds
                if (CurrentTradeOffer.OfferingTeamAddedFAABDollarsToTrade)
                {
                    AddFAABDollarsToTradeButtonLabel = "REMOVE";
                    AddFAABDollarsToTradeButtonStyle = Application.Current.Resources["SetLineupMoveButtonActive"] as Style;
                    FAABDollarsAddedToTrade = true;
                }
                else
                {
                    AddFAABDollarsToTradeButtonLabel = "ADD";
                    AddFAABDollarsToTradeButtonStyle = Application.Current.Resources["SetLineupMoveButton"] as Style;
                    FAABDollarsAddedToTrade = false;
                }
                // The entry is loaded with this team's stored amount, so switching tabs shows each
                // side's own figure.
                FAABDollarsToTrade = CurrentTradeOffer.FAABDollarsTradedAwayByOfferingTeam;
            }
            else
            {
                // Other team, set the header styles
                OfferingTeamHeaderStyle = (Style)Application.Current.Resources["TradeTeamTabsInctive"];
                OfferingTeamUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
                OtherTeamHeaderStyle = (Style)Application.Current.Resources["TradeTeamTabsActive"];
                OtherTeamUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"];
                // Update the button that reflects what the button will do next for FAAB adds
                if (CurrentTradeOffer.OtherTeamAddedFAABDollarsToTrade)
                {
                    AddFAABDollarsToTradeButtonLabel = "REMOVE";
                    AddFAABDollarsToTradeButtonStyle = Application.Current.Resources["SetLineupMoveButtonActive"] as Style;
                    FAABDollarsAddedToTrade = true;
                }
                else
                {
                    AddFAABDollarsToTradeButtonLabel = "ADD";
                    AddFAABDollarsToTradeButtonStyle = Application.Current.Resources["SetLineupMoveButton"] as Style;
                    FAABDollarsAddedToTrade = false;
                }
                FAABDollarsToTrade = CurrentTradeOffer.FAABDollarsTradedAwayByOtherTeam;
            }
            // Both lists are rebuilt after every switch so they show the newly selected team, each
            // with its own current sort.
            UpdateViewingTeamRosterStarters();
            UpdateViewingTeamRosterBench();
        }

        // UpdateViewingTeamRosterStarters. Updates the bound collections for the offering or other team. THis is 
        // called in conjuction with the ChangeDisplayTeam() call; the observable collection bound to the ListView
        // in the XAML is updated so the User Interface displays the correct team. 
        private void UpdateViewingTeamRosterStarters()
        {
            List<RosteredPlayerViewModel> tempCollection = new List<RosteredPlayerViewModel>();

            // RosterStatus 1 selects starters here, and UpdateViewingTeamRosterBench uses 2 for
            // the bench. The team ID is taken from the offer according to which view is shown.
            if (ShowOfferingTeam)
                tempCollection = CreateTradeOfferPageVM.TeamsRosters.FindAll(rp => rp.TeamID == CurrentTradeOffer.OfferingTeamID && rp.RosterStatus == 1);
            else
                tempCollection = CreateTradeOfferPageVM.TeamsRosters.FindAll(rp => rp.TeamID == CurrentTradeOffer.OtherTeamID && rp.RosterStatus == 1);

            // Sorting logic
            if (sortOrder == "asc")
            {
                // The starting column "adp" matches no case, so until a header is tapped the list
                // keeps the TeamsRosters order. Descending cases swap x and y in the comparison.
                // List.Sort is not stable, so players with equal values may come out in any order.
                switch (sortColumn.ToLower()) // switch goes through the possible sortable columns in the ListView
                {
                    case "startperc":
                        tempCollection.Sort((x, y) => (x.StartingPercentage.CompareTo(y.StartingPercentage)));
                        break;
                    case "ownperc":
                        tempCollection.Sort((x, y) => (x.OwnedPercentage.CompareTo(y.OwnedPercentage)));
                        break;
                    case "projfp":
                        tempCollection.Sort((x, y) => (x.ProjectedFantasyPoints.CompareTo(y.ProjectedFantasyPoints)));
                        break;
                    case "avgfp":
                        tempCollection.Sort((x, y) => (x.AvgFP.CompareTo(y.AvgFP)));
                        break;
                    case "lastfp":
                        tempCollection.Sort((x, y) => (x.LastWeekFP.CompareTo(y.LastWeekFP)));
                        break;
                    case "oppprnk":
                        tempCollection.Sort((x, y) => (x.OpponentPositionRank.CompareTo(y.OpponentPositionRank)));
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (sortColumn.ToLower())
                {
                    case "startperc":
                        tempCollection.Sort((x, y) => (y.StartingPercentage.CompareTo(x.StartingPercentage)));
                        break;
                    case "ownperc":
                        tempCollection.Sort((x, y) => (y.OwnedPercentage.CompareTo(x.OwnedPercentage)));
                        break;
                    case "projfp":
                        tempCollection.Sort((x, y) => (y.ProjectedFantasyPoints.CompareTo(x.ProjectedFantasyPoints)));
                        break;
                    case "avgfp":
                        tempCollection.Sort((x, y) => (y.AvgFP.CompareTo(x.AvgFP)));
                        break;
                    case "lastfp":
                        tempCollection.Sort((x, y) => (y.LastWeekFP.CompareTo(x.LastWeekFP)));
                        break;
                    case "oppprnk":
                        tempCollection.Sort((x, y) => (y.OpponentPositionRank.CompareTo(x.OpponentPositionRank)));
                        break;
                    default:
                        break;
                }
            }
            // End sorting logic

            // clear out the current collection and add the new players
            StartingLineup.Clear();
            // The list is refilled from the sorted copy in one range call rather than sorted in
            // place.
            StartingLineup.AddRange(tempCollection);
            
        }

        // UpdateViewingTeamRosterBench. Updates the bound collections for the offering or other team. THis is 
        // called in conjuction with the ChangeDisplayTeam() call; the observable collection bound to the ListView
        // in the XAML is updated so the User Interface displays the correct team. 
        private void UpdateViewingTeamRosterBench()
        {
            List<RosteredPlayerViewModel> tempCollection = new List<RosteredPlayerViewModel>();

            if (ShowOfferingTeam)
                tempCollection = CreateTradeOfferPageVM.TeamsRosters.FindAll(rp => rp.TeamID == CurrentTradeOffer.OfferingTeamID && rp.RosterStatus == 2);
            else
                tempCollection = CreateTradeOfferPageVM.TeamsRosters.FindAll(rp => rp.TeamID == CurrentTradeOffer.OtherTeamID && rp.RosterStatus == 2);

            // Sorting logic
            if (sortOrderBench == "asc")
            {
                // Uses its own column and order fields, so the bench sorts independently of the
                // starters.
                switch (sortColumnBench.ToLower())  // switch goes through the possible sortable columns in the ListView
                {
                    case "startperc":
                        tempCollection.Sort((x, y) => (x.StartingPercentage.CompareTo(y.StartingPercentage)));
                        break;
                    case "ownperc":
                        tempCollection.Sort((x, y) => (x.OwnedPercentage.CompareTo(y.OwnedPercentage)));
                        break;
                    case "projfp":
                        tempCollection.Sort((x, y) => (x.ProjectedFantasyPoints.CompareTo(y.ProjectedFantasyPoints)));
                        break;
                    case "avgfp":
                        tempCollection.Sort((x, y) => (x.AvgFP.CompareTo(y.AvgFP)));
                        break;
                    case "lastfp":
                        tempCollection.Sort((x, y) => (x.LastWeekFP.CompareTo(y.LastWeekFP)));
                        break;
                    case "oppprnk":
                        tempCollection.Sort((x, y) => (x.OpponentPositionRank.CompareTo(y.OpponentPositionRank)));
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (sortColumnBench.ToLower())
                {
                    case "startperc":
                        tempCollection.Sort((x, y) => (y.StartingPercentage.CompareTo(x.StartingPercentage)));
                        break;
                    case "ownperc":
                        tempCollection.Sort((x, y) => (y.OwnedPercentage.CompareTo(x.OwnedPercentage)));
                        break;
                    case "projfp":
                        tempCollection.Sort((x, y) => (y.ProjectedFantasyPoints.CompareTo(x.ProjectedFantasyPoints)));
                        break;
                    case "avgfp":
                        tempCollection.Sort((x, y) => (y.AvgFP.CompareTo(x.AvgFP)));
                        break;
                    case "lastfp":
                        tempCollection.Sort((x, y) => (y.LastWeekFP.CompareTo(x.LastWeekFP)));
                        break;
                    case "oppprnk":
                        tempCollection.Sort((x, y) => (y.OpponentPositionRank.CompareTo(x.OpponentPositionRank)));
                        break;
                    default:
                        break;
                }
            }
            // End sorting logic

            // clear out the current collection and add the new players
            Bench.Clear();
            Bench.AddRange(tempCollection);
        }

        // ShowLeagueMenu. Shows the popup league menu
        private async Task ShowLeagueMenu()
        {
            // The command's task completes only after the popup has closed, because
            // PopupClosedTask is awaited.
            LeagueMenuPopup modalPage = new LeagueMenuPopup();

            // Push this onto the toplevel of the navigation stack so we're not confused with whatever
            // page we're currently on
            await Services.NavigationUtility.PushAsync(modalPage);

            // Pause here so we can get back any results from the popup
            await modalPage.PopupClosedTask;
        }

        // Checks the current TradeOffer for problems with FAAB, trying to send players on IR home, etc. This methid
        // could probably be handled in the CurrentTradeOffer.Validate() method, but we would have to badly mix UI with
        // logic there (even though those are two different types of validation). 
        private bool AllowTransitionToSubmitPage()
        {
            // Validate returns 1 for a valid offer. Codes 2 and 3 both get the FAAB ADD message,
            // and any other code is shown to the user. DisplayAlert is not awaited, so false is
            // returned while the alert is still open.
            int result = CurrentTradeOffer.Validate();
            string invalidText = string.Empty;
            switch (result)
            {
                case 1:
                    return true;
                case 2:
                    invalidText = "Please click the ADD button to include the FAAB amount in the trade.";
                    Application.Current.MainPage.DisplayAlert("Invalid Offer", invalidText, "OK");
                    return false;
                case 3:
                    invalidText = "Please click the ADD button to include the FAAB amount in the trade.";
                    Application.Current.MainPage.DisplayAlert("Invalid Offer", invalidText, "OK");
                    return false;
                default:
                    invalidText = $"Unknown trade validation error. Please contact support. Result Code: {result.ToString()}";
                    Application.Current.MainPage.DisplayAlert("Invalid Offer", invalidText, "OK");
                    return false;
            }
        }

        // SortByColumnStarters. Changes the sort for the Starters listview on tap event of the headers
        private async Task SortByColumnStarters(string newSortColumn)
        {
            string defaultSort = "asc";
            // The stat columns listed open descending on their first tap, while "oppprnk" and any
            // other column open ascending. Tapping the same header again flips the order, so
            // "projfp" goes desc, then asc, then desc.
            switch (newSortColumn.ToLower())
            {
                case "projfp":
                case "startperc":
                case "ownperc":
                case "avgfp":
                case "lastfp":
                    defaultSort = "desc";  // usually sort descending on these 
                    break;
                default:
                    break;
            }
            // This check compares the raw string, while the sorting switches lowercase it. The
            // same column passed in another casing therefore counts as a new column and gets its
            // default order.
            if (newSortColumn == sortColumn)
            {
                // toggle the sort order
                if (sortOrder == "asc")
                    sortOrder = "desc";
                else
                    sortOrder = "asc";
            }
            else
            {
                sortOrder = defaultSort;
            }
            // The column is stored after the comparison so the next tap can tell whether the same
            // header was tapped again.
            sortColumn = newSortColumn;
            UpdateViewingTeamRosterStarters();
        }

        // SortByColumnBench. Changes the sort for the Bench listview on tap event of the headers
        private async Task SortByColumnBench(string newSortColumn)
        {
            string defaultSort = "asc";
            switch (newSortColumn.ToLower())
            {
                case "projfp":
                case "startperc":
                case "ownperc":
                case "avgfp":
                case "lastfp":
                    defaultSort = "desc";  // usually sort descending on these 
                    break;
                default:
                    break;
            }
            // These are the same rules as the starters list, kept in separate fields so each list
            // remembers its own column and order.
            if (newSortColumn == sortColumnBench)
            {
                // toggle the sort order
                if (sortOrderBench == "asc")
                    sortOrderBench = "desc";
                else
                    sortOrderBench = "asc";
            }
            else
            {
                sortOrderBench = defaultSort;
            }
            sortColumnBench = newSortColumn;
            UpdateViewingTeamRosterBench();
        }

        // new sortation vars
        string sortColumn = "adp";
        /// <summary>
        /// Neither list has an "adp" case, so both start in TeamsRosters order. The starting "asc"
        /// order has no effect until a column is chosen.
        /// </summary>
        string sortColumnBench = "adp";
        string sortOrder = "asc";
        string sortOrderBench = "asc";

        // command method for sorting starters / bench
        public AsyncCommand<string> SortByColumnStartersCommand { get; }
        public AsyncCommand<string> SortByColumnBenchCommand { get; }

        #endregion
    }
}
