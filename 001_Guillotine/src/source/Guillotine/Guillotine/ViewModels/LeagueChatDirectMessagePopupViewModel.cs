using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Guillotine.Shared.Models;
using Guillotine.Services;
using Guillotine.Views;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Syncfusion.DataSource.Extensions;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Guillotine.ViewModels
{
    //  LeagueChatDirectMessagePopup is where the user comes to specific DirectMessages.
    public class LeagueChatDirectMessagePopupViewModel : ViewModelBase
    {
        #region properties data bound to LeagueChatDirectMessagePopup XAML

        /// <summary>
        /// Starts true so the UI shows connected until the handler reports otherwise.
        /// </summary>
        bool networkConnectionFound = true;

        //  Indicates if connectivity is available.
        public bool NetworkConnectionFound
        {
            get => networkConnectionFound;
            set => SetProperty(ref networkConnectionFound, value);
        }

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

        //  Data model for the Direct Message thread. This thread is loaded when the modal page created.
        GuillotineDirectMessage directMessageThread;
        public GuillotineDirectMessage DirectMessageThread
        {
            get => directMessageThread;
            set => SetProperty(ref directMessageThread, value);
        }

        //  Chat message collection viewmodel class. The id's of most recent league chat and direct messages are stored here.
        GuillotineChatStateVM chatStateVM;
        public GuillotineChatStateVM ChatStateVM
        {
            get => chatStateVM;
            set => SetProperty(ref chatStateVM, value);
        }

        //  Chat message collection viewmodel class. Direct message thread and all direct chat messages are stored here.
        GuillotineDirectMessageVM directMessageVM;
        public GuillotineDirectMessageVM DirectMessageVM
        {
            get => directMessageVM;
            set => SetProperty(ref directMessageVM, value);
        }

        //  Collection of chat messages for the Direct Message thread.
        public ObservableRangeCollection<GuillotineChatMessage> ChatMessages { get; set; }

        #endregion

        #region properties and commands to manage the UI
        //  Async command is called when user enters and page appears.
        public AsyncCommand PageAppearingCommand { get; }

        //  Async command is called when user leaves the page and it disappears.
        public AsyncCommand PageDisappearingCommand { get; }

        //  Close the modal page.
        public AsyncCommand CloseCommand { get; }

        //  Adds a new chat message to the direct message thread.
        public AsyncCommand AddMessageCommand { get; }

        //  After the page appears this boolean is set to true to keep the timer functions
        //  running. When user leaves the page and it disappears this is set to false 
        //  and the timer functions exit.
        bool keepRunningTimerFunctions = true;

        //  This is used to avoid concurrency issues with checking for new chat messages.
        bool updatingMessages = false;

        #endregion
        
        //   Constructor of the LeagueChatDirectMessagePopupViewModel.
        public LeagueChatDirectMessagePopupViewModel()
        {
            //  Its Title property is bound to the header label.
            Title = "League Direct Message";
            ChatMessages = new ObservableRangeCollection<GuillotineChatMessage>();

            //  Configure async commands thata are models regarding chat logic.
            //  Note that our commands ignore the command parameter (null) in the Command.Execute(parameter)
            //  so our handlers and functions there won't be an argument.
            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Disappearing);
            CloseCommand = new AsyncCommand(Close);
            AddMessageCommand = new AsyncCommand(AddMessage);
        }

        //  Async command is called when the Direct Message page appears. Note that the page
        //  is created once and appears whenever the user taps on messages button.
        private async Task Appearing()
        {
            //  Fetch the direct message thread and its chat messages.
            await Refresh();

            //  Kick off periodic updates.
            //──────────────────────────
            keepRunningTimerFunctions = true;
            // The flag is reset here because Disappearing cleared it. A new timer is started on
            // every appearance.
            setupTimerFunctions();
        }

        //  This function is called when the timer loop function is active and the
        //  user is on the page. It controls periodic updates of the chat status.
        void setupTimerFunctions()
        {
            // Device.StartTimer runs this callback on the UI thread every 5 seconds. Returning
            // false stops it, so the timer ends on the first tick after Disappearing clears
            // keepRunningTimerFunctions. UpdateChatStatus is not awaited, so a tick can fire while
            // the previous update is still waiting on the server. The updatingMessages guard makes
            // such a tick do nothing.
            Device.StartTimer(TimeSpan.FromSeconds(5), () =>
            {
                UpdateChatStatus();

                return keepRunningTimerFunctions;
            });
        }

        //  Async command is called when user leaves the page and it disappears.
        private async Task Disappearing()
        {
            // Unsubscribe to this event in the viewmodel that registers to it
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;

            //  Set to false in in the timer function that will exit and free up resources.
            keepRunningTimerFunctions = false;
        }

        //  Close the modal page, this happens whenever the user
        //  taps on the back button in the top nav bar.
        private async Task Close()
        {
            await NavigationUtility.PopAsync();
        }

        //  Retrieves and stores all the chat data.
        private async Task Refresh()
        {
            // DirectMessageThread must be set before the page appears; the list page assigns it
            // before pushing. If it is null this throws. Team1ID is this user's team and Team2ID
            // is the other party.
            DirectMessageVM = await GuillotineWebAPIService.GetDirectMessageVM(new ChatInputModel(App.sessionID, App.ltuid)
            {
                Team1ID = App.teamID,
                Team2ID = DirectMessageThread.OtherTeamID
            });

            // ReplaceRange swaps the whole list in one change, which also drops any separator left
            // from a previous visit.
            ChatMessages.ReplaceRange(DirectMessageVM.ChatMessages);

            //  Indicate in the DB that user has viewed last message for this DM thread.
            await GuillotineWebAPIService.SetLastViewedChatMessage(new ChatInputModel(App.sessionID, App.ltuid)
            {
                OtherTeamID = DirectMessageThread.OtherTeamID,
                LastMessageIDViewed = DirectMessageVM.MaxDMThreadMessageID
            });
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

        //  Adds a chat message to the direct message thread. If errors, a non empty ValidationMessage is set.
        private async Task AddMessage()
        {
            if (!IsValid()) return;

            var responseModel = await GuillotineWebAPIService.InsertNewChatMessage(new ChatInputModel(App.sessionID, App.ltuid, DirectMessageThread.OtherTeamID, Message));

            if (responseModel.ResultCode == (int)ApiResult.Success)
            {
                int newMessageID = Convert.ToInt32(responseModel.Data);

                Message = string.Empty;

                // The message just posted is pulled back through the normal update path, with no
                // separator because the user has just seen it. If an update is already running
                // this returns at once, and a later tick picks the message up.
                await UpdateChatStatus(false);
            }
        }


        //  Update the status of the chat messages.
        private async Task UpdateChatStatus(bool showNewMessageIndicator = true)
        {
            //  If we are updating messages exit
            if (updatingMessages) return;

            // The guard is set before the first await. Callers run on the UI thread, so a second
            // call cannot slip past the check in between.
            updatingMessages = true;

            try
            {
                ChatStateVM = await GuillotineWebAPIService.GetChatUpdateStatusVM(new ChatInputModel(App.sessionID, App.ltuid));

                // A null state means this thread has nothing new, so no further request is made.
                var newDMThreadState = ChatStateVM.NewDMThreadState(DirectMessageThread.OtherTeamID);

                if (newDMThreadState != null)
                    await updateUIWithNewMessages(newDMThreadState, showNewMessageIndicator);
            }
            finally
            {
                // The reset sits in finally so a failed API call does not leave the guard set. If
                // it stayed set, every later tick would return at once.
                updatingMessages = false;
            }
        }

        //  Update UI if there are new messages for the DM thread.
        private async Task updateUIWithNewMessages(GuillotineMessageThreadState directMessageThreadState, bool showNewMessageIndicator = true)
        {
            var newDMMessages = await GuillotineWebAPIService.GetUnviewedDirectMessageThreadChatMessages(new ChatInputModel(App.sessionID, App.ltuid)
            {
                Team1ID = App.teamID,
                Team2ID = DirectMessageThread.OtherTeamID,
                FirstUnviewedMessageID = directMessageThreadState.FirstUnviewedMessageID
            });

            //  Does DM thread have any new messages.
            if (newDMMessages.Count() > 0)
            {
                //  1. Never show more than one NewMessageSeparator indicator in ChatMessages.
                var newMessageSeparator = ChatMessages.FirstOrDefault(cm => cm.NewMessageSeparator == true);
                // The old separator is removed before a new one may be added. This keeps at most
                // one separator, just above the newest batch. With showNewMessageIndicator false
                // the old separator is still removed and none is added.
                if (newMessageSeparator != null)
                    ChatMessages.Remove(newMessageSeparator);

                //  2. Add New Message Separator at bottom of bound message collection and indicate that all messages
                //     below it are new and hvaen't been viewed by this user.
                if (showNewMessageIndicator)
                {
                    GuillotineChatMessage newMessageSeparatorIndicator = new GuillotineChatMessage
                    {
                        NewMessageSeparator = true
                    };
                    ChatMessages.Add(newMessageSeparatorIndicator);
                }

                //  4. Append new messages that we got from the DB.
                int maxID = 0; //  Keep track of new max chat message IDs.
                // maxID is the highest ID in this batch, not its last entry. For IDs 41, 45, 43
                // the server is told 45 was viewed.
                foreach (var newMessage in newDMMessages)
                {
                    ChatMessages.Add(newMessage);

                    if (newMessage.MessageID > maxID)
                        maxID = newMessage.MessageID;
                }

                //  5. Indicate that this user has viewed the last message of the DM thread.
                await GuillotineWebAPIService.SetLastViewedChatMessage(new ChatInputModel(App.sessionID, App.ltuid)
                {
                    OtherTeamID = DirectMessageThread.OtherTeamID,
                    LastMessageIDViewed = maxID
                });
            }
        }

        //  This is the event handler for change in network connection status.
        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            // Only full Internet access counts as connected. Every other NetworkAccess value sets
            // the flag false.
            if (e.NetworkAccess == NetworkAccess.Internet)
            {
                NetworkConnectionFound = true;
            }
            else
            {
                NetworkConnectionFound = false;
            }
        }
    }
}
