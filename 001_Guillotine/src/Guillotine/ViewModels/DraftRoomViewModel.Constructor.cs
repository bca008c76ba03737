/*
 * Gives every collection and command property a value before any binding can read it. The bound
 * lists are ObservableRangeCollection, so later code can add a batch of items in one call while
 * list views stay attached to the same instance. Awaited handlers are wrapped in AsyncCommand and
 * synchronous ones in Command. The generic forms pass the bound item, such as a ranked player,
 * queued player or draft pick, to the handler as its argument.
 */
using System.Collections.Generic;
using Guillotine.Shared.Models;
using Guillotine.ViewModelModels;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Syncfusion.ListView.XForms;
using Command = MvvmHelpers.Commands.Command;

namespace Guillotine.ViewModels
{
    // The constructor: it sets the 42 commands (each to the method of the same name) and the lists,
    // and readies the 1 s and 5 s timers that the first Appearing starts once the draft room is loaded.
    public partial class DraftRoomViewModel : ViewModelBase
    {
        public DraftRoomViewModel()
        {
            // Both flags start true, whereas a bool field left alone would be false.
            firstLoad = true;
            timerFunctionsStopped = true;

            // Each list is created empty, so every bound list view has a non-null source from its
            // first layout.
            LeagueTeams = new ObservableRangeCollection<Team>();
            DraftOrder = new ObservableRangeCollection<DraftRoomVMModelDraftPosition>();
            DraftOrderTicker = new ObservableRangeCollection<DraftRoomVMModelDraftPick>();
            DraftBoard = new ObservableRangeCollection<DraftRoomVMModelDraftPick>();
            FilteredPlayerPool = new ObservableRangeCollection<DraftRoomMobileVM_RankedPlayer>();
            DraftQueue = new ObservableRangeCollection<DraftRoomMobileVM_QueuedPlayer>();
            RecentDraftRoomEvents = new ObservableRangeCollection<DraftRoomMobileVM_DraftRoomEvent>();
            Starters = new ObservableRangeCollection<TeamRosterForPopupVM_RosterSlot>();
            Bench = new ObservableRangeCollection<TeamRosterForPopupVM_RosterSlot>();
            // filterByPositionList is a private field, not a bound property. It and
            // TeamStateSettings are plain Lists, so changes to them raise no collection
            // notifications.
            filterByPositionList = new List<string>();
            TeamStateSettings = new List<TeamStatusInformationForDraftRoom>();

            // Command here is MvvmHelpers' Command, through the using alias, not Xamarin.Forms'
            // Command. AsyncCommand lets the handlers be Task-returning methods.
            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Disappearing);
            CollapseCardCommand = new Command(CollapseCard);
            ExpandCardCommand = new Command(ExpandCard);
            CloseCommand = new AsyncCommand(CloseDraftRoom);
            ShowSettingsCommand = new AsyncCommand(ShowSettingsPopup);
            ShowLeagueTeamsInfoModalCommand = new AsyncCommand(ShowLeagueTeamsInfoModal);
            ShowPlayersCommand = new Command(ShowAvailablePlayersPanel);
            ShowQueueCommand = new AsyncCommand(ShowQueue);
            ShowDraftBoardCommand = new Command(ShowDraftBoard);
            // A generic command passes the binding's CommandParameter to its handler as the stated
            // type. ShowTeamRosterCommand and RosterCardCommand both run ShowTeamRoster with a
            // draft pick.
            ShowTeamRosterCommand = new AsyncCommand<DraftRoomVMModelDraftPick>(ShowTeamRoster);
            ShowMessagesCommand = new AsyncCommand(ShowMessages);
            FilterBySearchCommand = new Command(FilterBySearch);
            FilterByQBCommand = new Command(FilterByQB);
            FilterByRBCommand = new Command(FilterByRB);
            FilterByWRCommand = new Command(FilterByWR);
            FilterByTECommand = new Command(FilterByTE);
            FilterByFLEXCommand = new Command(FilterByFLEX);
            TurnOffAutoDraftCommand = new AsyncCommand(TurnOffAutoDraft);
            ChangeAutoDraftStateCommand = new AsyncCommand(ChangeAutoDraftState);
            DismissDraftModeChangedMessageCommand = new AsyncCommand(DismissDraftModeChangedMessage);
            CommishStartDraftCommand = new AsyncCommand(CommishStartDraft);
            ShowPrivateLeagueSettingsCommand = new AsyncCommand(ShowPrivateLeagueSettings);
            // Drafting and queueing from the pool take a ranked player, while the queue commands
            // below take a queued player, so each command must be bound in the matching list.
            DraftPlayerCommand = new AsyncCommand<DraftRoomMobileVM_RankedPlayer>(DraftPlayer);
            QueuePlayerCommand = new AsyncCommand<DraftRoomMobileVM_RankedPlayer>(QueuePlayer);
            DraftPlayerFromQueueCommand = new AsyncCommand<DraftRoomMobileVM_QueuedPlayer>(DraftPlayerFromQueue);
            RemovePlayerFromQueueCommand = new AsyncCommand<DraftRoomMobileVM_QueuedPlayer>(RemovePlayerFromQueue);
            // There are four player-card commands, one per item type: ranked, queued, drafted and
            // draft-board pick. Each needs its own handler to get the player from that type.
            PlayerCardCommand = new AsyncCommand<DraftRoomMobileVM_RankedPlayer>(ShowPlayerCard);
            PlayerCardFromQueueCommand = new AsyncCommand<DraftRoomMobileVM_QueuedPlayer>(ShowPlayerCardForQueuedPlayer);
            PlayerCardFromRosterCommand = new AsyncCommand<DraftRoomMobileVM_DraftedPlayer>(ShowPlayerCardForDraftedPlayer);
            PlayerCardFromDraftBoardCommand = new AsyncCommand<DraftRoomVMModelDraftPick>(ShowPlayerCardForDraftBoardPlayer);
            RosterCardCommand = new AsyncCommand<DraftRoomVMModelDraftPick>(ShowTeamRoster);
            SearchPlayersCommand = new Command(SearchPlayers);
            // The parameter is typed object, so whatever the search box binding sends arrives
            // untyped and the handler must read it itself.
            SearchPlayersTextChangedCommand = new AsyncCommand<object>(SearchPlayersTextChanged);
            MovePlayerUpQueueCommand = new AsyncCommand<DraftRoomMobileVM_QueuedPlayer>(MovePlayerUpQueue);
            MovePlayerDownQueueCommand = new AsyncCommand<DraftRoomMobileVM_QueuedPlayer>(MovePlayerDownQueue);
            // The handler receives Syncfusion's ItemDraggingEventArgs, so queue reordering by drag
            // is worked out in the view model from the list view's event data.
            QueueDraggingCommand = new AsyncCommand<ItemDraggingEventArgs>(QueueDragging);
            // SortByColumn and SwipeToDraftPlayer each take a string parameter from the view.
            SortByColumnCommand = new AsyncCommand<string>(SortByColumn);
            SwipeToDraftPlayerCommand = new AsyncCommand<string>(SwipeToDraftPlayer);
            ShowLeagueSettingsCommand = new AsyncCommand(ShowLeagueSettingsWebPage);
            ShowCommishCommand = new AsyncCommand(ShowCommishPopup);
            CloseSearchCommand = new AsyncCommand(CloseSearchPlayersPanel);
        }
    }
}
