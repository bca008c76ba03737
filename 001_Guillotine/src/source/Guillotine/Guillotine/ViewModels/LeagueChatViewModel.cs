using Guillotine.Shared.Models;
using Guillotine.Services;
using Guillotine.Views;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace Guillotine.ViewModels
{
    //  LeagueChatViewModel is overall view model of Chat
    //  It has three separate register functions -
    //  1. GetChatVM()     -  League Chat and list of existing DMs with other teams.
    //  2. GetChatUpdateStatusVM()  -  Runs continuously, checking for new messages.
    //  3. GetDirectMessageVM()  -  League Chat DM with specific team.
    //  GetChatUpdateStatusVM() provides the main chat loop. When it detects new messages
    //  in chat or direct messages it adds them to the UI and stores the IDs of these messages.
    [QueryProperty(nameof(LTUID), "ltuid")]
    public class LeagueChatViewModel : ViewModelBase
    {
        #region page initialization data

        /// <summary>
        /// Filled from the "ltuid" navigation query parameter through QueryProperty. Every API call
        /// on this page uses it, while the DM popup uses App.ltuid.
        /// </summary>
        public string LTUID
        {
            get; set;
        }

        #endregion

        #region properties data bound to LeagueChatView XAML

        //  Message to be sent to the server.
        string message;
        public string Message
        {
            get => message;
            set => SetProperty(ref message, value);
        }

        //  Message describes any data entry validation issues. This property is bound to label that is visible when the message is set.
        string validationMessage;
        public string ValidationMessage
        {
            get => validationMessage;
            set => SetProperty(ref validationMessage, value);
        }

        //  Indicates whether the League attendance chat messages are displayed.
        bool showLeagueChatMessages = true;
        public bool ShowLeagueChatMessages
        {
            get => showLeagueChatMessages;
            set => SetProperty(ref showLeagueChatMessages, value);
        }

        //  Indicates whether the team other teams DMs are displayed.
        bool showDirectMessages;
        public bool ShowDirectMessages
        {
            get => showDirectMessages;
            set => SetProperty(ref showDirectMessages, value);
        }

        //  Indicates if a new League chat message.
        bool newLeagueChatMessage;
        public bool NewLeagueChatMessage
        {
            get => newLeagueChatMessage;
            set => SetProperty(ref newLeagueChatMessage, value);
        }

        //  Indicates if a new DM.
        bool newDirectMessage;
        public bool NewDirectMessage
        {
            get => newDirectMessage;
            set => SetProperty(ref newDirectMessage, value);
        }

        //  Button style for league chat selection.
        Style leagueChatMenuButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonActive"];
        public Style LeagueChatMenuButtonStyle { get => leagueChatMenuButtonStyle; set => SetProperty(ref leagueChatMenuButtonStyle, value); }

        //  Button style for DM chat selection.
        Style directMessagesMenuButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonInactive"];
        public Style DirectMessagesMenuButtonStyle { get => directMessagesMenuButtonStyle; set => SetProperty(ref directMessagesMenuButtonStyle, value); }

        //  Underline style for league chat selection.
        Style leagueChatMenuUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"];
        public Style LeagueChatMenuUnderlineStyle { get => leagueChatMenuUnderlineStyle; set => SetProperty(ref leagueChatMenuUnderlineStyle, value); }

        //  Underline style for DM chat selection.
        Style directMessagesMenuUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
        public Style DirectMessagesMenuUnderlineStyle { get => directMessagesMenuUnderlineStyle; set => SetProperty(ref directMessagesMenuUnderlineStyle, value); }



        #endregion

        #region properties used to update chat using data from the api service

        /// <summary>
        /// Assigned by the view and called after messages are loaded or appended.
        /// </summary>
        public Action RefreshScrollDown;  // Scroll down after new message arrives.

        //  Chat message collection viewmodel class.
        GuillotineChatVM chatVM;
        public GuillotineChatVM ChatVM
        {
            get => chatVM;
            set => SetProperty(ref chatVM, value);
        }

        //  Chat message collection viewmodel class.
        GuillotineChatStateVM chatStateVM;
        public GuillotineChatStateVM ChatStateVM
        {
            get => chatStateVM;
            set => SetProperty(ref chatStateVM, value);
        }

        //  Collection of league chat messages.
        public ObservableRangeCollection<GuillotineChatMessage> LeagueChatMessages { get; set; }

        //  Collection of this team's DMs with other teams.
        public ObservableRangeCollection<GuillotineDirectMessage> DirectMessages { get; set; }

        //  This is used to prevent concurrency issues between the thread that checks
        //  for new messages and the click events from the user like adding a message.
        bool updatingMessages = false;
        

        #endregion

        #region properties and commands to manage the UI

        //  Async command is called when user enters and page appears.
        public AsyncCommand PageAppearingCommand { get; }

        //  Async command is called when user leaves the page and it disappears.
        public AsyncCommand PageDisappearingCommand { get; }

        //  Close the modal page.
        public AsyncCommand CloseCommand { get; }

        //  Shows the league chat messages (hides DMs).
        public AsyncCommand ShowLeagueChatMessagesCommand { get; }

        //  Shows the DMs.
        public AsyncCommand ShowDirectMessagesCommand { get; }

        //  Adds a new chat message to the league chat.
        public AsyncCommand AddLeagueChatMessageCommand { get; }

        //  Direct message thread that gets tapped.
        public AsyncCommand<ItemTappedEventArgs> ShowDirectMessageThreadCommand { get; }

        //  Shows the league menu popup.
        public AsyncCommand ShowLeagueMenuCommand { get; }

        //  After LeagueChatView page appears this boolean is set to true to keep the timer functions
        //  running. When user leaves the page and it disappears this is set to false 
        //  and the timer functions exit.
        bool keepRunningTimerFunctions = true;

        //  This determines how player selection are going to be displayed.
        int viewingMode = 1;

        // The maximum chat message id for the direct messages. Used to determine when new direct messages arrive.
        int maxDMThreadsMessageID;

        #endregion

        //   Constructor of the LeagueChatViewModel.
        public LeagueChatViewModel()
        {
            //  Its Title property is bound to the header label.
            Title = "League Chat";

            LeagueChatMessages = new ObservableRangeCollection<GuillotineChatMessage>();
            DirectMessages = new ObservableRangeCollection<GuillotineDirectMessage>();

            //  Configure async commands thata are models regarding chat logic.
            //  Note that our commands ignore the command parameter (null) in the Command.Execute(parameter)
            //  so our handlers and functions there won't be an argument.
            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Disappearing);
            CloseCommand = new AsyncCommand(Close);
            ShowLeagueChatMessagesCommand = new AsyncCommand(ShowLeagueChatMessagesView);
            ShowDirectMessagesCommand = new AsyncCommand(ShowDirectMessagesView);
            AddLeagueChatMessageCommand = new AsyncCommand(AddLeagueChatMessage);
            ShowLeagueMenuCommand = new AsyncCommand(ShowLeagueMenuPopup);
            ShowDirectMessageThreadCommand = new AsyncCommand<ItemTappedEventArgs>(ShowDirectMessageThread);
        }


        //  Async command is called when user enters and user page appears.
        private async Task Appearing()
        {
            // The guard is held during the initial load. Tab taps, which call UpdateChatStatus,
            // then return early instead of fetching while Refresh replaces the lists. The timer is
            // only started after the load completes.
            updatingMessages = true;
            // A thread state with team ID 0 stands for league chat, the same 0 passed as
            // OtherTeamID for the league. So any state with a nonzero team ID is a DM thread with
            // unviewed messages.
            try
            {

            //  Get the id's of the latest messages in league chat and DMs and use that to set things up for the page.
            ChatStateVM = await GuillotineWebAPIService.GetChatUpdateStatusVM(new ChatInputModel(App.sessionID, LTUID));

            //  Store the newest DM message ID to determine when we need to refresh the DMs. We only refresh the DM listing when it changes
            //  which increases battery life on the mobile device.
            maxDMThreadsMessageID = ChatStateVM.MaxDMThreadsMessageID;



            //  Put a triangle "new message" indicator in front of DM thread in the list.  The get api determined initial DM state and passed back NewDirectMessageThreadsState
            //  for us to store and allow for a comparison when the background thread determines that there is a new message.  I drive it off of the UnviewedDirectMessage
            //  boolean present in chat state viewmodel.
            ChatStateVM.UnviewedDirectMessage = ChatStateVM.MessageThreadStates.Exists(mts => mts.MessageThreadTeamID != 0);

            //  Fetch all chat data (league chat messages, direct messages, all league members, other team containers).
            await Refresh();
            }
            finally
            {
                // The guard is reset in finally so a failed load does not leave every later update
                // returning at once.
                updatingMessages = false;
            }
    

            //  Indicate to the background thread that periodic updates are allowed and turn away reentrancy.            
            keepRunningTimerFunctions = true;


            //  Kick off periodic updates.
            //──────────────────────────
            setupTimerFunctions();
        }

        //  Async command is called when user leaves the page and it disappears.
        private async Task Disappearing()
        {
            //  Set to false in in the timer function that will exit and free up resources.
            keepRunningTimerFunctions = false;
        }

        //  This function is called when the timer loop function is active and the
        //  user is on the page. It controls periodic updates of the chat status.
        void setupTimerFunctions()
        {
            // Same timer pattern as the DM popup: UI-thread callback every 5 seconds, stopped by
            // returning false after Disappearing. Overlapping ticks are absorbed by
            // updatingMessages.
            Device.StartTimer(TimeSpan.FromSeconds(5), () =>
            {
                UpdateChatStatus();

                return keepRunningTimerFunctions;
            });
        }


        //  Close the modal page, this happens whenever the user
        //  taps on the back button in the top nav bar.
        private async Task Close()
        {
            // ".." is the Shell route for going back one level.
            await NavigationUtility.GoToAsync("..");    // This will close the modal page.
        }

        //  Retrieves and stores all the chat data.
        private async Task Refresh()
        {
            // This is a full fetch of league messages and DM threads. League chat's last viewed
            // message is then recorded under OtherTeamID 0.
            ChatVM = await GuillotineWebAPIService.GetChatVM(new ChatInputModel(App.sessionID, LTUID));

            LeagueChatMessages.ReplaceRange(ChatVM.LeagueChatMessages);
            DirectMessages.ReplaceRange(ChatVM.DirectMessages);

            //  Indicate in the DB that user has viewed last message for league chat.
            await GuillotineWebAPIService.SetLastViewedChatMessage(new ChatInputModel(App.sessionID, LTUID)
            {
                OtherTeamID = 0,
                LastMessageIDViewed = ChatVM.MaxLeagueMessageID
            });

            // RefreshScrollDown is invoked without a null check, so the view must assign it before
            // the page appears.
            RefreshScrollDown();

        }

        //  Executes when the user taps on the league chat button. It shows league chat messages.
        private async Task ShowLeagueChatMessagesView()
        {
            LeagueChatMenuButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonActive"];
            DirectMessagesMenuButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonInactive"];

            LeagueChatMenuUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"];
            DirectMessagesMenuUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];

            ShowLeagueChatMessages = true;
            ShowDirectMessages = false;

            // As above, but the update takes the league branch, appending unviewed league messages
            // without a separator.
            await UpdateChatStatus(false);
        }

        //  Executes when the user taps on the DM button. It shows other team DMs with this team.
        private async Task ShowDirectMessagesView()
        {
            LeagueChatMenuButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonInactive"];
            DirectMessagesMenuButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonActive"];

            LeagueChatMenuUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
            DirectMessagesMenuUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"];

            ShowLeagueChatMessages = false;
            ShowDirectMessages = true;

            // The tab flags are set before this call so the update takes the DM branch. It fetches
            // anything missed while the other tab was showing, with no separator, and returns at
            // once if an update is already running.
            await UpdateChatStatus(false);
        }

        //  This runs when the user taps on the Add button to add a new league chat message.
        private async Task AddLeagueChatMessage()
        {
            if (!IsValid()) return;

            // Other team ID 0 posts into league chat rather than a DM.
            var responseModel = await GuillotineWebAPIService.InsertNewChatMessage(new ChatInputModel(App.sessionID, LTUID, 0, Message));

            //  Check result that data were saved on backend.
            if (responseModel.ResultCode != (int)ApiResult.Success)
                return;

            // Cleared only after the server accepts the message, so a failed send keeps the typed
            // text.
            Message = string.Empty;
            //  Don't need to refresh all, it's costly. Only pull the new messages.
            await UpdateChatStatus(false);
        }

        //  Runs when the user taps a DM in the Direct Messages List View.
        private async Task ShowDirectMessageThread(ItemTappedEventArgs e)
        {
            // A tap on an item with no data is ignored.
            var directMessage = (GuillotineDirectMessage)e.ItemData;
            if (directMessage == null) return;

            var popup = new LeagueChatDirectMessagePopup();

            var viewModel = new LeagueChatDirectMessagePopupViewModel();

            popup.BindingContext = viewModel;
            // This must be set before the push, because the popup's Appearing reads
            // DirectMessageThread.OtherTeamID. A new page and view model are built on every tap.
            viewModel.DirectMessageThread = directMessage;

            await NavigationUtility.PushAsync(popup);
        }

        //  Checks if Message is in good state.
        private bool IsValid()
        {
            // Cleared first so an earlier error disappears once the message is valid.
            ValidationMessage = string.Empty;
            var isValid = true;

            //  Message required.
            if (string.IsNullOrWhiteSpace(Message))
            {
                ValidationMessage = "Message is required.";
                return false;
            }

            return isValid;
        }

        //  RunS when the user taps on the button to pop up the League Menu.
        private async Task ShowLeagueMenuPopup()
        {
            var modalPage = new LeagueMenuPopup();

            // The method does not return until the popup closes.
            await NavigationUtility.PushAsync(modalPage);

            //  Wait until the popup is closed.
            await modalPage.PopupClosedTask;
        }


        //  Update the status of the chat messages.
        private async Task UpdateChatStatus(bool showNewMessageIndicator = true)
        {
            //  If we are updating messages exit
            if (updatingMessages) return;

            // The guard is set before the first await; all callers run on the UI thread.
            updatingMessages = true;

            try
            {
            ChatStateVM = await GuillotineWebAPIService.GetChatUpdateStatusVM(new ChatInputModel(App.sessionID, LTUID));

            // Only the visible tab is brought up to date. While DMs are shown, new league messages
            // just raise UnviewedLeagueMessage. They are appended when the user switches back,
            // because ShowLeagueChatMessagesView runs an update.
            if (ShowLeagueChatMessages)
            {
                //  Show league messages indicator.

                //  Check to see if there are any new league chat messages and
                //  append them to the league chat.
                //  ChatStateVM holds the state of messages between the background loop and visits to 
                //  league chat and DM pages.
                if (ChatStateVM.NewLeagueMessageThreadState != null)
                {
                    await updateUIWithNewLeagueMessages(ChatStateVM.NewLeagueMessageThreadState, showNewMessageIndicator);

                }

                //  Check to see if there are any new DMs.
                ChatStateVM.UnviewedDirectMessage = ChatStateVM.NewDirectMessageThreadsState.Count > 0;
            }
            else if (ShowDirectMessages)
            {
                //  Show other team DM messages indicator.
                if (ChatStateVM.NewLeagueMessageThreadState != null)
                {
                    ChatStateVM.UnviewedLeagueMessage = true;
                }

                //  If there are DM messages that we have not pulled down from the server let's do an update.
                if (ChatStateVM.MaxDMThreadsMessageID > maxDMThreadsMessageID)
                {
                    // The DM list is reloaded only when the server's newest DM ID passes the
                    // stored one. For example, stored 120 and server 125 means reload and store
                    // 125, and the next tick at 125 does nothing. The ID is stored after the
                    // reload, so a reload that throws is tried again on the next tick.
                    await updateUIWithNewDirectMessages(ChatStateVM.NewDirectMessageThreadsState, showNewMessageIndicator);
                    maxDMThreadsMessageID = ChatStateVM.MaxDMThreadsMessageID;
                }

                //  Set Chat state to show indicator in Direct Messages list items (listview).
                foreach (GuillotineDirectMessage dm in DirectMessages)
                    dm.ShowNewMessageIndicator = ChatStateVM.NewDirectMessageThreadsState.Exists(dmts => dmts.MessageThreadTeamID == dm.OtherTeamID);
            }
            }
            finally
            {
                // The reset sits in finally so an exception from any API call does not stop all
                // later updates.
                updatingMessages = false;
            }
        }

        //  RunS when the user has chosen to see League Chat Messages and
        //  there are new chat messages.
        private async Task updateUIWithNewLeagueMessages(GuillotineMessageThreadState leagueMessageThreadState, bool showNewMessageIndicator = true)
        {
            // Get new chat messages.
            var newMessages = await GuillotineWebAPIService.GetUnviewedLeagueChatMessages(new ChatInputModel(App.sessionID, LTUID)
            {
                FirstUnviewedMessageID = leagueMessageThreadState.FirstUnviewedMessageID
            });

            //  Does league chat have any new messages.
            if (newMessages.Count() > 0)
            {
                //  1. Never show more than one NewMessageSeparator indicator in ChatMessages.
                var newMessageSeparator = LeagueChatMessages.FirstOrDefault(cm => cm.NewMessageSeparator == true);
                // The old separator is removed before a new one may be added, so league chat never
                // shows more than one separator.
                if (newMessageSeparator != null)
                    LeagueChatMessages.Remove(newMessageSeparator);

                //  2. Add New Message Separator at bottom of bound message collection and indicate that all messages
                //     below it are new and haven't been viewed by this user.
                if (showNewMessageIndicator)
                {
                    GuillotineChatMessage newMessageSeparatorIndicator = new GuillotineChatMessage
                    {
                        NewMessageSeparator = true
                    };
                    LeagueChatMessages.Add(newMessageSeparatorIndicator);
                }

                //  4. Append new messages that we got from the DB.
                int maxID = 0; //  Keep track of new max chat message IDs.
                // maxID is the highest ID in the batch. For IDs 90, 94, 92 the server is told 94
                // was viewed.
                foreach (var newMessage in newMessages)
                {
                    LeagueChatMessages.Add(newMessage);

                    if (newMessage.MessageID > maxID)
                        maxID = newMessage.MessageID;
                }

                //  5. Indicate that this user has viewed the last message of the league chat.
                await GuillotineWebAPIService.SetLastViewedChatMessage(new ChatInputModel(App.sessionID, LTUID)
                {
                    OtherTeamID = 0,
                    LastMessageIDViewed = maxID
                });
            }

            // This scrolls down even when no new messages arrived.
            RefreshScrollDown();

        }

        //  RunS when the user has chosen to see DM Messages and
        //  there are new chat messages.
        private async Task updateUIWithNewDirectMessages(List<GuillotineMessageThreadState> directMessageThreadsState, bool showNewMessageIndicator = true)
        {
            //  Go get the new chat VM and replace the directMessages.  Cost is approx 6 db queries executed.
            //  We could instead pass back a summary DM data structure which had just the new data instead of replacing the whole list
            //  of direct messages.

            ChatVM = await GuillotineWebAPIService.GetChatVM(new ChatInputModel(App.sessionID, LTUID));
            
            //  Replace the bound direct messages.
            DirectMessages.ReplaceRange(ChatVM.DirectMessages);

            
        }
    }
}
