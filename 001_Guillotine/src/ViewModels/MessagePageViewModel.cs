/*
 * Lists each league's most recent message for the session and opens that league's chat when an
 * item is tapped. Each appearance reloads the list from the API and replaces its contents in one
 * step.
 */
using Guillotine.Shared.Models;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Guillotine.ViewModels
{
    public class MessagePageViewModel : ViewModelBase
    {
        /// <summary>
        /// Flipped by UnreadOnlyCommand; this class does not itself filter RecentMessages by it.
        /// </summary>
        private bool _showUnreadOnly;

        public ObservableRangeCollection<GuillotineMostRecentMessage> RecentMessages { get; set; }

        public bool ShowUnreadOnly { get { return _showUnreadOnly; } set { SetProperty(ref _showUnreadOnly, value); } }

        public AsyncCommand UnreadOnlyCommand { get; }
        public AsyncCommand PageAppearingCommand { get; }
        public ICommand ItemTappedCommand { get; private set; }

        public MessagePageViewModel()
        {
            RecentMessages = new ObservableRangeCollection<GuillotineMostRecentMessage>();

            PageAppearingCommand = new AsyncCommand(Appearing);
            UnreadOnlyCommand = new AsyncCommand(ShowUnreadOnlyView);

            ItemTappedCommand = new MvvmHelpers.Commands.Command<GuillotineMostRecentMessage>(OnItemTapped);
        }

        /// <summary>
        /// A null tap is ignored. Otherwise the message's LTUID goes into the route as the ltuid
        /// query parameter for LeagueChatPage.
        /// </summary>
        async void OnItemTapped(GuillotineMostRecentMessage message)
        {
            if (message == default)
                return;

            await Services.NavigationUtility.GoToAsync($"{nameof(Views.LeagueChatPage)}?ltuid={message.LTUID}");
        }

        private async Task ShowUnreadOnlyView()
        {
            ShowUnreadOnly = !ShowUnreadOnly;
        }

        private async Task Appearing()
        {
            await Refresh();
        }

        private async Task Refresh()
        {
            var response = await Services.GuillotineWebAPIService.GetLeaguesAndMostRecentMessage(new MostRecentMessageInputModel(App.sessionID));

            // ReplaceRange swaps all the items in one step rather than clearing the list and
            // adding items one by one.
            RecentMessages.ReplaceRange(response.RecentMessages);
        }
    }
}
