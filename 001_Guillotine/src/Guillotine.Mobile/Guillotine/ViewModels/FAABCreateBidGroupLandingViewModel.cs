/*
 * Drives the screen where a user builds one waiver bid group made of a primary requested player,
 * contingency requested players and drop players. On appearing it parses the working BidGroup from
 * the serialized query value. It then fetches the landing data, free agents and roster from the
 * web API, and copies the free agents and roster onto the landing object so later redraws can find
 * players by ID. The add popups take the group serialized and hand back a new serialized group,
 * which replaces CurrentBidGroupObject, while deletes and drag moves edit it in place. Each change
 * ends in UpdateUI, which refills the bound map rows and sets the drop-required and create-button
 * state, and CreateBidGroup validates and saves the group.
 */
using FFImageLoading.Forms;
using Guillotine.Services;
using Guillotine.Shared.Models;
using Guillotine.Views;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Syncfusion.ListView.XForms;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using ResponseModel = Guillotine.Shared.Models.ResponseModel;

namespace Guillotine.ViewModels
{
    /// <summary>
    /// Shell navigation copies the query parameter named BidGroupSerialized into the property of
    /// the same name; Appearing parses that value, so it has to be set before the page first
    /// appears.
    /// </summary>
    [QueryProperty(nameof(BidGroupSerialized), nameof(BidGroupSerialized))]
    public class FAABCreateBidGroupLandingViewModel : ViewModelBase
    {
        #region fields 

        /// <summary>
        /// When this is true, the next Appearing clears it and returns at once. The bid group being
        /// edited is then neither re-parsed from BidGroupSerialized nor refetched, so edits made
        /// before leaving the page survive.
        /// </summary>
        public bool returningFromFAABBalances = false;

        public bool firstLoad = true;

        #endregion //fields

        #region constructors 

        /// <summary>
        /// Each command wraps one private task below so the view can bind to it; the generic
        /// commands receive the bound row, the drag event arguments or the swipe direction as their
        /// parameter.
        /// </summary>
        public FAABCreateBidGroupLandingViewModel()
        {            
            Title = "FAAB Create Bid Group Landing";
            BidGroupMapItems = new ObservableRangeCollection<BidGroupMapItem>();

            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Disappearing);
            BackCommand = new AsyncCommand(Back);            
            ShowLeagueFAABBalancesCommand = new AsyncCommand(ShowLeagueFAABBalances);
            CreateBidGroupCommand = new AsyncCommand(CreateBidGroup);
            AddPrimaryPlayerCommand = new AsyncCommand(AddPrimaryPlayer);
            AddContingencyPlayersCommand = new AsyncCommand(AddContingencyPlayers);
            AddDropPlayersCommand = new AsyncCommand(AddDropPlayers);
            DeletePrimaryPlayerCommand = new AsyncCommand<BidGroupMapItem>(DeletePrimaryPlayer);
            DeleteContingencyPlayerCommand = new AsyncCommand<BidGroupMapItem>(DeleteContingencyPlayer);
            DeleteDropPlayerCommand = new AsyncCommand<BidGroupMapItem>(DeleteDropPlayer);
            BidGroupMapItemDraggedCommand = new AsyncCommand<ItemDraggingEventArgs>(BidGroupMapItemDragged);
            PrimaryPlayerInfoCommand = new AsyncCommand(PrimaryPlayerInfo);
            ContingencyPlayersInfoCommand = new AsyncCommand(ContingencyPlayersInfo);
            DropPlayersInfoCommand = new AsyncCommand(DropPlayersInfo);
            VideoHyperlinkCommand = new AsyncCommand(VideoHyperlink);
            SwipeTutorialCommand = new AsyncCommand<string>(SwipeTutorial);
        }
        
        #endregion //constructors

        #region properties 
                
        private bool networkConnectionFound = true;
        public bool NetworkConnectionFound
        {
            get { return networkConnectionFound; }
            set
            {
                SetProperty(ref networkConnectionFound, value, nameof(NetworkConnectionFound));
                // NetworkConnectionNotFound has no backing field and only negates this flag, so
                // its change has to be raised here whenever the flag is set.
                OnPropertyChanged(nameof(NetworkConnectionNotFound));
            }
        }

        public bool NetworkConnectionNotFound
        {
            get { return !networkConnectionFound; }
        }

        /// <summary>
        /// Read from the application resources when the view model is built, so the resource
        /// dictionary must already hold "BlueButton" by then; UpdateUI later switches between this
        /// style and "DisabledButton".
        /// </summary>
        private Style createBidGroupButtonStyle = (Style)Xamarin.Forms.Application.Current.Resources["BlueButton"];
        public Style CreateBidGroupButtonStyle
        {
            get { return createBidGroupButtonStyle; }
            set { SetProperty(ref createBidGroupButtonStyle, value); }
        }

        private bool mustAddDropPlayerToBidGroup = false;
        /// <summary>
        /// Mirrors the landing object's DropPlayerRequired flag; it is set only by UpdateUI.
        /// </summary>
        public bool MustAddDropPlayerToBidGroup
        {
            get { return mustAddDropPlayerToBidGroup; }
            set { SetProperty(ref mustAddDropPlayerToBidGroup, value); }
        }

        private bool showDropRequiredMessage = true;
        public bool ShowDropRequiredMessage
        {
            get { return showDropRequiredMessage; }
            set { SetProperty(ref showDropRequiredMessage, value); }
        }

        private bool canCreateBidGroup = false;
        /// <summary>
        /// Stays false until the first UpdateUI runs, which needs the landing data loaded.
        /// </summary>
        public bool CanCreateBidGroup
        {
            get { return canCreateBidGroup; }
            set { SetProperty(ref canCreateBidGroup, value); }
        }

        private bool showTutorialVideoPanel = false;
        public bool ShowTutorialVideoPanel
        {
            get { return showTutorialVideoPanel; }
            set { SetProperty(ref showTutorialVideoPanel, value); }
        }

        private string validationMessage = string.Empty;
        public string ValidationMessage
        {
            get { return validationMessage; }
            set { SetProperty(ref validationMessage, value); }
        }

        private string dropRequiredMessage = string.Empty;
        public string DropRequiredMessage
        {
            get { return dropRequiredMessage; }
            set { SetProperty(ref dropRequiredMessage, value); }
        }

        private FAABCreateBidGroupLandingVM faabCreateBidGroupLandingVMObject;
        /// <summary>
        /// Holds the server's landing data and is null until GetData succeeds; UpdateUI and
        /// RedrawBidGroupMap dereference it, which is why Appearing and the connectivity handler
        /// check it first.
        /// </summary>
        public FAABCreateBidGroupLandingVM FAABCreateBidGroupLandingVMObject
        {
            get => faabCreateBidGroupLandingVMObject;
            set => SetProperty(ref faabCreateBidGroupLandingVMObject, value);
        }

        private FreeAgentPickupViewModel freeAgentPickupVMObject;
        public FreeAgentPickupViewModel FreeAgentPickupVMObject
        {
            get => freeAgentPickupVMObject;
            set => SetProperty(ref freeAgentPickupVMObject, value);
        }

        private FreeAgentDropPlayerViewModel freeAgentDropPlayerVMObject;
        public FreeAgentDropPlayerViewModel FreeAgentDropPlayerVMObject
        {
            get => freeAgentDropPlayerVMObject;
            set => SetProperty(ref freeAgentDropPlayerVMObject, value);
        }
        
        private BidGroup currentBidGroupObject;
        /// <summary>
        /// The working bid group. The add popups replace it as a whole with their result, while
        /// deletes and drag moves change it in place.
        /// </summary>
        public BidGroup CurrentBidGroupObject
        {
            get => currentBidGroupObject;
            set => SetProperty(ref currentBidGroupObject, value);
        }

        /// <summary>
        /// The list the view binds to; RedrawBidGroupMap refills it with ReplaceRange instead of
        /// assigning a new collection, so the bound instance never changes.
        /// </summary>
        public ObservableRangeCollection<BidGroupMapItem> BidGroupMapItems { get; set; }
        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand BackCommand { get; }
        public AsyncCommand ShowLeagueFAABBalancesCommand { get; }
        public AsyncCommand CreateBidGroupCommand { get; }
        public AsyncCommand AddPrimaryPlayerCommand { get; }
        public AsyncCommand AddContingencyPlayersCommand { get; }
        public AsyncCommand AddDropPlayersCommand { get; }
        public AsyncCommand<BidGroupMapItem> DeletePrimaryPlayerCommand { get; }
        public AsyncCommand<BidGroupMapItem> DeleteContingencyPlayerCommand { get; }
        public AsyncCommand<BidGroupMapItem> DeleteDropPlayerCommand { get; }        
        public AsyncCommand<ItemDraggingEventArgs> BidGroupMapItemDraggedCommand { get; }
        public AsyncCommand PrimaryPlayerInfoCommand { get; }
        public AsyncCommand ContingencyPlayersInfoCommand { get; }
        public AsyncCommand DropPlayersInfoCommand { get; }
        public AsyncCommand VideoHyperlinkCommand { get; }
        public AsyncCommand<string> SwipeTutorialCommand { get; }

        /// <summary>
        /// Raw serialized bid group received through navigation; it is read only by Appearing.
        /// </summary>
        public string BidGroupSerialized { get; set; }
        #endregion //properties

        #region methods

        #region async tasks

        private async Task Appearing()
        {
            // Removing the handler before adding it means repeated Appearing calls register it
            // once, not once per appearance.
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            // just going over there to view balances.
            if (returningFromFAABBalances)
            {
                returningFromFAABBalances = false;
                return;
            }

            // GetData returns early when this flag is false, so an offline start leaves the
            // landing object null until the connectivity handler loads it.
            NetworkConnectionFound = Connectivity.NetworkAccess == NetworkAccess.Internet;
            
            CurrentBidGroupObject = new BidGroup(BidGroupSerialized);                                    

            await GetData();

            // Skipped while offline because GetData loaded nothing; the connectivity handler runs
            // UpdateUI once internet returns.
            if (FAABCreateBidGroupLandingVMObject != null)
            {
                UpdateUI();
            }
        }

        private async Task Disappearing()
        {
            // Detaching here stops connectivity changes from reloading or redrawing while the page
            // is hidden.
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        /// <summary>
        /// Runs as an event handler, hence async void. On regaining internet it fetches only if
        /// nothing was loaded yet, then redraws. On losing it, only the flag changes and the loaded
        /// data stays.
        /// </summary>
        private async void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (e.NetworkAccess == NetworkAccess.Internet)
            {
                NetworkConnectionFound = true;
                if (FAABCreateBidGroupLandingVMObject == null)
                {
                    await GetData();
                }
                UpdateUI();
            }
            else
            {
                NetworkConnectionFound = false;
            }
        }

        private async Task GetData()
        {
            // Reads the field directly; when offline, every fetched object keeps its previous
            // value.
            if (!networkConnectionFound)
            {
                return;
            }
                       
            IsBusy = true;                        

            string sid = App.sessionID;

            // The three requests run one after another with the app's league-team ID, and this one
            // also sends the session ID.
            FAABCreateBidGroupLandingVMObject = await GuillotineWebAPIService.GetFAABCreateBidGroupLandingVM(new FAABCreateBidGroupLandingInputModel(App.ltuid, sid));
            // The tutorial panel shows unless the server reports that the user already hid it.
            ShowTutorialVideoPanel = !FAABCreateBidGroupLandingVMObject.HideFAABTutorialVideo;

            // Free Agents
            FreeAgentPickupViewModel freeAgentPickupVM = await GuillotineWebAPIService.GetFreeAgentAddPlayerVM(new FreeAgentPickupInputModel(App.ltuid, String.Empty, -1, String.Empty) { RequestMode = 1 });
            // The same object is later handed to the add-player popups as their free agent source.
            FreeAgentPickupVMObject = freeAgentPickupVM;

            // Roster
            FreeAgentDropPlayerVMObject = await GuillotineWebAPIService.GetFreeAgentDropPlayerVM(new FreeAgentPickupInputModel(App.ltuid, string.Empty));
            
            //send up to parent
            FAABCreateBidGroupLandingVMObject.FreeAgents = FreeAgentPickupVMObject.FreeAgents;
            // RedrawBidGroupMap looks players up in these two lists on the landing object, so this
            // copy must follow both fetches before any redraw.
            FAABCreateBidGroupLandingVMObject.Roster = FreeAgentDropPlayerVMObject.Roster;

            IsBusy = false;
        }

        private async Task Back()
        {            
            // Pops back one level without saving the bid group.
            await NavigationUtility.GoToAsync("..");
        }

        private async Task ShowLeagueFAABBalances()
        {
            if (!networkConnectionFound)
            {
                return;
            }
            
            // The balances popup gets a fresh view model and no result is awaited from it.
            LeagueFAABBalancesPopup modalPage = new LeagueFAABBalancesPopup();
            LeagueFAABBalancesPopupViewModel modalPageVM = new LeagueFAABBalancesPopupViewModel();
            modalPage.BindingContext = modalPageVM;

            await NavigationUtility.PushAsync(modalPage);
        }

        private async Task AddPrimaryPlayer()
        {
            if (!networkConnectionFound)
            {
                return;
            }
                        
            // The popup runs in primary mode and gets the free agent list plus the current group
            // in serialized form, so it works on its own copy.
            FAABAddPlayerPopup modalPage = new FAABAddPlayerPopup();
            FAABAddPlayerPopupViewModel modalPageVM = new FAABAddPlayerPopupViewModel();
            modalPage.BindingContext = modalPageVM;
            modalPageVM.AddPrimaryPlayerMode = true;
            modalPageVM.FreeAgentPickupPageVM = FreeAgentPickupVMObject;
            modalPageVM.BidGroupSerialized = CurrentBidGroupObject.BidGroupSerialized;

            await NavigationUtility.PushAsync(modalPage);

            // Waits until the popup closes. The string "ActionCancelled" leaves the current group
            // untouched; any other string is taken as the edited group in serialized form.
            string result = await modalPage.PopupClosedTask;
            if (result == "ActionCancelled")
            {
                return;
            }

            // The parsed result replaces the working group as a whole before the map is redrawn.
            CurrentBidGroupObject = new BidGroup(result);

            UpdateUI();        
        }

        private async Task AddContingencyPlayers()
        {
            if (!networkConnectionFound)
            {
                return;
            }

            // Same flow as AddPrimaryPlayer with AddPrimaryPlayerMode off, so the picked players
            // are added as contingencies.
            FAABAddPlayerPopup modalPage = new FAABAddPlayerPopup();
            FAABAddPlayerPopupViewModel modalPageVM = new FAABAddPlayerPopupViewModel();
            modalPage.BindingContext = modalPageVM;
            modalPageVM.AddPrimaryPlayerMode = false;
            modalPageVM.FreeAgentPickupPageVM = FreeAgentPickupVMObject;
            modalPageVM.BidGroupSerialized = CurrentBidGroupObject.BidGroupSerialized;

            await NavigationUtility.PushAsync(modalPage);

            string result = await modalPage.PopupClosedTask;
            if (result == "ActionCancelled")
            {
                return;
            }

            CurrentBidGroupObject = new BidGroup(result);

            UpdateUI();
        }

        private async Task AddDropPlayers()
        {
            if (!networkConnectionFound)
            {
                return;
            }

            // The drop popup draws on the roster view model instead of the free agent list; its
            // result is handled the same way as the add popups.
            FAABDropPlayerPopup modalPage = new FAABDropPlayerPopup();
            FAABDropPlayerPopupViewModel modalPageVM = new FAABDropPlayerPopupViewModel();
            modalPage.BindingContext = modalPageVM;            
            modalPageVM.FreeAgentDropPlayerPageVM = FreeAgentDropPlayerVMObject;            
            modalPageVM.BidGroupSerialized = CurrentBidGroupObject.BidGroupSerialized;

            await NavigationUtility.PushAsync(modalPage);

            string result = await modalPage.PopupClosedTask;
            if (result == "ActionCancelled")
            {
                return;
            }

            CurrentBidGroupObject = new BidGroup(result);

            UpdateUI();
        }

        private async Task DeletePrimaryPlayer(BidGroupMapItem mapItem)
        {
            // The row argument is not used; whatever primary player the group holds is removed.
            CurrentBidGroupObject.RemovePrimaryPlayer();

            UpdateUI();
        }

        private async Task DeleteContingencyPlayer(BidGroupMapItem mapItem)
        {
            // A row whose requested player has a null or empty ID is ignored; otherwise that
            // player is removed from the group by ID.
            if (string.IsNullOrEmpty(mapItem.RequestedPlayer.PlayerID))
            {
                return;
            }

            CurrentBidGroupObject.RemoveRequestedPlayer(mapItem.RequestedPlayer.PlayerID);
            
            UpdateUI();
        }

        private async Task DeleteDropPlayer(BidGroupMapItem mapItem)
        {
            // Same rule for drop rows: an empty ID does nothing, otherwise the drop player is
            // removed by ID.
            if (string.IsNullOrEmpty(mapItem.DropPlayer.PlayerID))
            {
                return;
            }

            CurrentBidGroupObject.RemoveDropPlayer(mapItem.DropPlayer.PlayerID);

            UpdateUI();
        }

        private async Task CreateBidGroup()
        {
            // While offline the tap does nothing, not even an alert.
            if (!networkConnectionFound)
            {
                return;
            }

            // validate.  Needs at least one player.
            ValidationMessage = string.Empty;

            // ValidationMessage was cleared just above, so any alert shows only the message from
            // this attempt: AllowBidGroupCreation fills it on a local failure, the server response
            // on a rejected save.
            if (AllowBidGroupCreation())
            {
                // save to database.
                ResponseModel responseObj = await GuillotineWebAPIService.SaveBidGroup(new FAABBidGroupInputModel(App.ltuid, App.sessionID, CurrentBidGroupObject));

                // On success the page pops back; on failure the server's message is stored for the
                // view and shown as a long alert.
                if (responseObj.Status)
                {
                    await NavigationUtility.GoToAsync("..");
                }
                else
                {
                    this.ValidationMessage = responseObj.Message;
                    DependencyService.Get<IMessage>().LongAlert(this.ValidationMessage);
                }
            }
            else
            {
                // Shows the message that AllowBidGroupCreation set for the failed result code.
                DependencyService.Get<IMessage>().LongAlert(this.ValidationMessage);
            }
        }

        private bool AllowBidGroupCreation()
        {            
            // Validate checks the group against the team's FAAB balance and returns a code. For
            // example, 1 allows creation; 3 sets the bid-range message and returns false; an
            // unlisted code such as 7 falls to default and produces a message ending "Result Code:
            // 7".
            int result = CurrentBidGroupObject.Validate(FAABCreateBidGroupLandingVMObject.TeamFAABBalance);

            switch (result)
            {
                case 1:
                    return true;
                case 2:
                    // must specify at least one requested player
                    this.ValidationMessage = "Bid group must have at least one requested player.";
                    return false;
                case 3:
                    // Team doesn't have enough FAAB to cover the bid
                    this.ValidationMessage = "Bid amount must be between 0 and your FAAB balance.";
                    return false;
                case 4:
                    // Primary player must have highest bid
                    this.ValidationMessage = "Primary player must have highest bid.";
                    return false;
                default:
                    this.ValidationMessage = "Unknown bid group validation error. Please contact support. Result Code: " + result.ToString();
                    return false;
            }
        }

        /// <summary>
        /// Redraws the map, then sets the drop message and button from two facts: whether the
        /// landing data requires a drop and how many drop players the group has. Required with 0
        /// drops disables creation; required with 1 or more drops enables it and hides the message.
        /// Not required enables it and shows the open-roster-spot note.
        /// </summary>
        private void UpdateUI()
        {
            this.RedrawBidGroupMap();

            if (FAABCreateBidGroupLandingVMObject.DropPlayerRequired)
            {
                this.MustAddDropPlayerToBidGroup = true;
                // When a drop is required and the group has no drop players, both
                // CanCreateBidGroup and the disabled style block saving.
                if (CurrentBidGroupObject.BidGroupDropPlayers.Count == 0)
                {
                    // must drop a player to save waiver bid.
                    this.ShowDropRequiredMessage = true;
                    this.DropRequiredMessage = "Must drop a player to save waiver bid.";
                    this.CanCreateBidGroup = false;
                    this.CreateBidGroupButtonStyle = Xamarin.Forms.Application.Current.Resources["DisabledButton"] as Style;
                }
                else
                {
                    this.ShowDropRequiredMessage = false;
                    this.DropRequiredMessage = string.Empty;
                    this.CanCreateBidGroup = true;
                    this.CreateBidGroupButtonStyle = Xamarin.Forms.Application.Current.Resources["BlueButton"] as Style;
                }
            }
            else
            {
                this.MustAddDropPlayerToBidGroup = false;
                // Here the message stays visible but serves as a note, and creation is allowed
                // without any drop player.
                this.ShowDropRequiredMessage = true;
                this.DropRequiredMessage = "NOTE: You have an open roster spot and therefore are not required to specify a player to drop. Open roster spots will be used if still available when the bid is processed.";
                this.CanCreateBidGroup = true;
                this.CreateBidGroupButtonStyle = Xamarin.Forms.Application.Current.Resources["BlueButton"] as Style;
            }
        }

        /// <summary>
        /// Fills in display details for each player in the group from the fetched lists, then
        /// rebuilds the rows the view shows.
        /// </summary>
        private void RedrawBidGroupMap()
        {
            // loop through the Requested players and Drop players and fill in full details.
            foreach (BidGroupRequestedPlayer rp in CurrentBidGroupObject.BidGroupRequestedPlayers)
            {
                // Matched by PlayerID; a requested player with no match among the free agents
                // keeps whatever details it already had.
                FreeAgentForPickup fa = this.FAABCreateBidGroupLandingVMObject.FreeAgents.Find(x => x.PlayerID == rp.PlayerID);
                if (fa != null)
                {
                    rp.FillPlayerDetails(fa);
                }
            }

            foreach (BidGroupDropPlayer rp in CurrentBidGroupObject.BidGroupDropPlayers)
            {
                RosteredPlayerViewModel r = this.FAABCreateBidGroupLandingVMObject.Roster.Find(x => x.PlayerID == rp.PlayerID);
                if (r != null)
                {
                    rp.FillPlayerDetails(r);
                    // The matching roster entry is flagged as already in the bid group.
                    r.AddedToBidGroup = true;
                }
            }

            // The group rebuilds its own map items first, and then the bound collection is
            // refilled from them in one replace.
            this.CurrentBidGroupObject.PopulateBidGroupMapItems();
            this.BidGroupMapItems.ReplaceRange(this.CurrentBidGroupObject.MapItems);
        }

        /// <summary>
        /// Handles the list's drag events and turns a finished drop into a change to the bid group
        /// model, or rejects it.
        /// </summary>
        private async Task BidGroupMapItemDragged(ItemDraggingEventArgs e)
        {                        
            BidGroupMapItem draggedItem = (BidGroupMapItem)e.ItemData;
            // The row now at the target index decides which move this is; it is read before the
            // action is checked.
            BidGroupMapItem droppedItem = BidGroupMapItems[e.NewIndex];
            Boolean madeUpdate = false;

            // Only the final drop action is handled; every other drag action passes through
            // unchanged.
            if (e.Action == DragAction.Drop)
            {
                // Dropping a row back at its own index is cancelled with no model change.
                if (e.OldIndex == e.NewIndex)
                {
                    System.Console.WriteLine("Position index unchanged");
                    e.Cancel = true;
                    return;
                }
                // Allowed moves: primary onto contingency swaps them, primary onto an empty
                // contingency slot makes it a contingency, contingency onto contingency or primary
                // swaps them, contingency onto an empty primary slot makes it the primary, and
                // drop onto drop swaps them. Any other target is cancelled with a short alert.
                switch (draggedItem.ItemType)
                {

                    // PRIMARY PLAYERS BELOW
                    case (int)BidGroupMapItem.ItemTypeEnum.primary:

                        // DRAGGED PRIMARY -> DROPPED CONTINGENCY
                        if (droppedItem.ItemType == (int)BidGroupMapItem.ItemTypeEnum.contingency)
                        {
                            System.Console.WriteLine("Primary -> Contingency swap");
                            // swap
                            CurrentBidGroupObject.SwapRequestedPlayers(draggedItem.RequestedPlayer, droppedItem.RequestedPlayer);
                            madeUpdate = true;
                            break;
                        }
                        // DRAGGED PRIMARY -> DROPPED CONTINGENCY PLACEHOLDER
                        if (droppedItem.ItemType == (int)BidGroupMapItem.ItemTypeEnum.contingency_placeholder)
                        {
                            System.Console.WriteLine("Primary -> Empty Contingency");
                            // add
                            CurrentBidGroupObject.AddContingencyPlayer(draggedItem.RequestedPlayer);
                            madeUpdate = true;
                            break;
                        }

                        // Any other target for a dragged primary is cancelled, and the user gets a
                        // short alert.
                        e.Cancel = true;
                        string msg = "Move not allowed.";
                        DependencyService.Get<IMessage>().ShortAlert(msg);
                        break;

                    // CONTINGENCY PLAYERS BELOW
                    case (int)BidGroupMapItem.ItemTypeEnum.contingency:

                        // DRAGGED CONTINGENCY -> DROPPED CONTINGENCY
                        if (droppedItem.ItemType == (int)BidGroupMapItem.ItemTypeEnum.contingency)
                        {
                            System.Console.WriteLine("Contingency -> Contingency swap");
                            // swap
                            CurrentBidGroupObject.SwapRequestedPlayers(draggedItem.RequestedPlayer, droppedItem.RequestedPlayer);
                            madeUpdate = true;
                            break;
                        }

                        // DRAGGED CONTINGENCY -> DROPPED PRIMARY
                        if (droppedItem.ItemType == (int)BidGroupMapItem.ItemTypeEnum.primary)
                        {
                            System.Console.WriteLine("Contingency -> Primary swap");
                            // swap
                            CurrentBidGroupObject.SwapRequestedPlayers(draggedItem.RequestedPlayer, droppedItem.RequestedPlayer);
                            madeUpdate = true;
                            break;
                        }

                        // DRAGGED CONTINGENCY -> DROPPED PRIMARY PLACEHOLDER
                        if (droppedItem.ItemType == (int)BidGroupMapItem.ItemTypeEnum.primary_placeholder)
                        {
                            System.Console.WriteLine("Contingency -> Empty Primary");
                            // add
                            CurrentBidGroupObject.AddPrimaryPlayer(draggedItem.RequestedPlayer);
                            madeUpdate = true;
                            break;
                        }

                        e.Cancel = true;
                        string msg2 = "Move not allowed.";
                        DependencyService.Get<IMessage>().ShortAlert(msg2);
                        break;

                    // DROP PLAYERS BELOW
                    case (int)BidGroupMapItem.ItemTypeEnum.drop:

                        // DRAGGED DROP -> DROPPED DROP
                        if (droppedItem.ItemType == (int)BidGroupMapItem.ItemTypeEnum.drop)
                        {
                            System.Console.WriteLine("Drop -> Drop swap");
                            // swap
                            CurrentBidGroupObject.SwapDropPlayers(draggedItem.DropPlayer, droppedItem.DropPlayer);
                            madeUpdate = true;
                            break;
                        }

                        e.Cancel = true;
                        string msg3 = "Move not allowed.";
                        DependencyService.Get<IMessage>().ShortAlert(msg3);
                        break;

                    // Other dragged row types reach here: nothing is changed and the drag is not
                    // cancelled.
                    default:
                        break;
                }
            }

            // if we made a legal move, cancel it.
            if (madeUpdate == true)
            {
                // The model has already been rearranged and UpdateUI rebuilds every row from it,
                // so the list's own reorder is cancelled to keep it from moving the row a second
                // time.
                e.Cancel = true;
                UpdateUI();                                
            }            
        }

        private async Task PrimaryPlayerInfo()
        {
            // Each info popup gets fixed title and text and is pushed without waiting for it to
            // close.
            InfoPopup modalPage = new InfoPopup();
            InfoPopupViewModel modalPageVM = new InfoPopupViewModel();
            modalPageVM.TitleText = "Primary Player";
            modalPageVM.Label1 = "This is your top priority player and must be your most expensive bid.";
            modalPage.BindingContext = modalPageVM;
            await NavigationUtility.PushAsync(modalPage);

            // do nothing.  no need for a return value here.            
        }

        private async Task ContingencyPlayersInfo()
        {
            InfoPopup modalPage = new InfoPopup();
            InfoPopupViewModel modalPageVM = new InfoPopupViewModel();
            modalPageVM.TitleText = "Contingency Players";
            modalPageVM.Label1 = "The system will attempt to award you these players if you are outbid for your primary player. Each bid group will only award one player, but you may want to list multiple contingency players because they may have been dropped in another bid.";
            modalPage.BindingContext = modalPageVM;
            await NavigationUtility.PushAsync(modalPage);

            // do nothing.  no need for a return value here.            
        }

        private async Task DropPlayersInfo()
        {
            InfoPopup modalPage = new InfoPopup();
            InfoPopupViewModel modalPageVM = new InfoPopupViewModel();
            modalPageVM.TitleText = "Drop Players";
            modalPageVM.Label1 = "If you have the winning bid on a player, the system will drop one player from this list in the order you've selected.";
            modalPage.BindingContext = modalPageVM;
            await NavigationUtility.PushAsync(modalPage);

            // do nothing.  no need for a return value here.            
        }

        private async Task VideoHyperlink()
        {            
            string Url = "https://youtu.be/27X5J6MOOv0?device=browser";

            // Opens the explanation video inside a browser popup titled "Waiver Wire Explanation"
            // and waits for it to close; the result is discarded.
            BrowserWrapperPopup modalPage = new BrowserWrapperPopup("Waiver Wire Explanation", Url);
            await NavigationUtility.PushAsync(modalPage);
            var modalResult = await modalPage.PopupClosedTask;

            // not interested in a return value here.     
        }

        private async Task SwipeTutorial(string direction)
        {
            // The direction is lowercased, so "Right" and "right" match the same case. A left
            // swipe or an unknown direction does nothing.
            switch (direction.ToLower())
            {
                case "left":
                    break;
                case "right":
                    // set db value and update local variable.
                    FreeAgentPickupInputModel x = new FreeAgentPickupInputModel();
                    x.SessionID = App.sessionID;
                    x.HideFAABTutorialVideo = true;
                    // The hide flag is saved through the web API first, and the panel is hidden
                    // locally only after that call returns.
                    await GuillotineWebAPIService.HideFAABTutorialVideo(x);

                    this.ShowTutorialVideoPanel = false;
                    break;
                default:
                    break;
            }            
        }

        #endregion //async methods

        #endregion //methods
    }
}
