/*
 * Shows the league chat in a popup and keeps it current by polling. On appearance it loads the
 * chat status and the full message list, marks the newest message as viewed, scrolls down through
 * a callback the view supplies, and starts a five-second timer. Each tick asks for the chat status
 * and, if there is a new message thread state, appends the unviewed messages below a separator and
 * records the highest message ID as viewed. A shared busy flag stops a poll from overlapping the
 * initial load or another poll. Disappearing clears a flag that makes the timer stop at its next
 * tick.
 */
using Guillotine.Services;
using Guillotine.Shared.Models;
using Guillotine.Views;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System;
using Xamarin.Forms;

namespace Guillotine.ViewModels
    {
    public class DraftRoomChatPopupViewModel : ViewModelBase
        {
        /// <summary>
        /// Set while messages are being loaded; UpdateChatStatus returns right away while it is
        /// true.
        /// </summary>
        public bool updatingMessages = false;

        private GuillotineChatVM chatVM;
        public GuillotineChatVM ChatVM
            {
            get => chatVM;
            set
                {
                SetProperty(ref chatVM, value);
                }
            }

        private GuillotineChatStateVM chatStateVM;
        public GuillotineChatStateVM ChatStateVM
            {
            get => chatStateVM;
            set
                {
                SetProperty(ref chatStateVM, value);
                }
            }

        private string chatMessage;
        public string ChatMessage
            {
            get => chatMessage;
            set
                {
                SetProperty(ref chatMessage, value);
                }
            }

        private string chatValidationMessage;
        public string ChatValidationMessage
            {
            get => chatValidationMessage;
            set
                {
                SetProperty(ref chatValidationMessage, value);
                }
            }

        public ObservableRangeCollection<GuillotineChatMessage> LeagueChatMessages { get; set; }


        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand CloseCommand { get; }
        public AsyncCommand InsertChatMessageCommand { get; }


        /// <summary>
        /// keepRunningTimerFunctions records whether polling is wanted, and timerFunctionsStopped
        /// records whether no timer callback is still scheduled.
        /// </summary>
        private bool keepRunningTimerFunctions = true;
        private bool timerFunctionsStopped = true;

        /// <summary>
        /// Supplied by the view and called after the initial load and after each check for new
        /// messages.
        /// </summary>
        public Action RefreshChatScrollDown = null;

        public DraftRoomChatPopupViewModel()
            {
            Title = "Draft Room Chat Popup";

            LeagueChatMessages = [];

            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Disappearing);
            CloseCommand = new AsyncCommand(Close);
            InsertChatMessageCommand = new AsyncCommand(InsertChatMessage);

            }

        private async Task Appearing()
            {
            // Set again before the timer setup, so a timer still pending from an earlier
            // appearance keeps running instead of stopping.
            keepRunningTimerFunctions = true;

            updatingMessages = true;
            try
                {
                ChatStateVM = await GuillotineWebAPIService.GetChatUpdateStatusVM(new ChatInputModel(App.sessionID, App.ltuid));
                // The flag is true whenever the server reports a new message thread state.
                ChatStateVM.UnviewedLeagueMessage = (ChatStateVM.NewLeagueMessageThreadState != null);
                ChatVM = await GuillotineWebAPIService.GetChatVM(new ChatInputModel(App.sessionID, App.ltuid));
                LeagueChatMessages.ReplaceRange(ChatVM.LeagueChatMessages);
                // Marks everything just loaded as viewed by sending MaxLeagueMessageID, with
                // OtherTeamID 0 as in the other league chat calls.
                await GuillotineWebAPIService.SetLastViewedChatMessage(new ChatInputModel(App.sessionID, App.ltuid) { OtherTeamID = 0, LastMessageIDViewed = ChatVM.MaxLeagueMessageID });
                }
            finally
                {
                updatingMessages = false;
                }

            // Runs after the finally block, so the scroll happens only once the busy flag has been
            // cleared.
            RefreshChatScrollDown();

            setupTimerFunctions();
            }

        private async Task Disappearing()
            {
            keepRunningTimerFunctions = false;
            }

        /// <summary>
        /// Starts a timer only when no earlier one is still running, so reappearing does not add a
        /// second poller.
        /// </summary>
        private void setupTimerFunctions()
            {
            if (timerFunctionsStopped)
                {
                // Returning false ends Device.StartTimer's repeats; the callback also sets
                // timerFunctionsStopped, so the next appearance can start a fresh timer.
                Device.StartTimer(TimeSpan.FromSeconds(5), () => { if (keepRunningTimerFunctions) { UpdateChatStatus(); }; if (!keepRunningTimerFunctions) { timerFunctionsStopped = true; }; return keepRunningTimerFunctions; });
                timerFunctionsStopped = false;
                }
            }


        private async Task Refresh()
            {
            }

        /// <summary>
        /// Whitespace-only input is rejected with a validation message and nothing is sent.
        /// </summary>
        private async Task InsertChatMessage()
            {
            if (string.IsNullOrWhiteSpace(ChatMessage))
                {
                ChatValidationMessage = "Message is required.";
                return;
                }

            var result = await GuillotineWebAPIService.InsertNewChatMessage(new ChatInputModel(App.sessionID, App.ltuid, 0, ChatMessage));
            // Only ResultCode 1 clears the input; on any other code the text stays in the box. The
            // poll that follows passes false, so the user's own message gets no new-message
            // separator.
            if (result.ResultCode == 1)
                {
                ChatMessage = string.Empty;
                await UpdateChatStatus(false);
                }    
            }

        private async Task UpdateChatStatus(bool showNewMessageIndicator = true)
            {
            // A tick that arrives during another update is simply skipped, not queued.
            if (updatingMessages)
                {
                return;
                }

            updatingMessages = true;

            try
                {
                ChatStateVM = await GuillotineWebAPIService.GetChatUpdateStatusVM(new ChatInputModel(App.sessionID, App.ltuid));

                // Refresh League Chat
                if (ChatStateVM.NewLeagueMessageThreadState != null)
                    {
                    await updateUIWithNewLeagueMessages(ChatStateVM.NewLeagueMessageThreadState, showNewMessageIndicator);
                    }
                }
            catch (Exception ex)
                {
                // The error is logged but not rethrown, so the poll ends quietly and the timer
                // keeps ticking.
                await GuillotineWebAPIService.WriteToAppErrorLog(new AppErrorReport("DraftRoom", "UpdateChatStatus",
                    string.Empty, string.Empty, ex.Message));
                }
            finally
                {
                updatingMessages = false;
                }
            }


        /// <summary>
        /// Fetches messages from the first unviewed ID onward, appends them, and reports the
        /// highest ID as the last one viewed.
        /// </summary>
        private async Task updateUIWithNewLeagueMessages(GuillotineMessageThreadState leagueMessageThreadState, bool showNewMessageIndicator = true)
            {
            var messages = await GuillotineWebAPIService.GetUnviewedLeagueChatMessages(new ChatInputModel(App.sessionID, App.ltuid) { FirstUnviewedMessageID = leagueMessageThreadState.FirstUnviewedMessageID });
            if (messages.Count() > 0)
                {
                // At most one separator is kept: the old one is removed before a new one is added.
                var existingMessageSeparator = LeagueChatMessages.FirstOrDefault(cm => cm.NewMessageSeparator == true);
                if (existingMessageSeparator != null)
                    {
                    LeagueChatMessages.Remove(existingMessageSeparator);
                    }

                if (showNewMessageIndicator)
                    {
                    var newMessageSeparator = new GuillotineChatMessage();
                    newMessageSeparator.NewMessageSeparator = true;
                    LeagueChatMessages.Add(newMessageSeparator);
                    }
                // Tracks the highest ID rather than the last one; for IDs 41, 43, 42 it sends 43.
                int lastViewed = 0;
                foreach (var chat in messages)
                    {
                    LeagueChatMessages.Add(chat);
                    if (chat.MessageID > lastViewed)
                        {
                        lastViewed = chat.MessageID;
                        }
                    }
                await GuillotineWebAPIService.SetLastViewedChatMessage(new ChatInputModel(App.sessionID, App.ltuid) { OtherTeamID = 0, LastMessageIDViewed = lastViewed });
                }
            // Scrolls even when no new messages came back.
            RefreshChatScrollDown();
            }

        /// <summary>
        /// Pops the popup off the navigation stack; Disappearing then stops the polling.
        /// </summary>
        private async Task Close()
            {
            await NavigationUtility.PopAsync(true);
            }
        }
    }
