/*
 * Formats the timestamp label for a league chat message and copies author ids into a chat message
 * list. CheckDateTimeForMessage reads the stored league chat history to find the send time of the
 * entry before the given message. It then picks a label by the message's age: a month-day date or
 * clock time past 24 hours, clock time from one to 24 hours, and otherwise the message's own
 * TimesSince text or "Just Now".
 */
using FFImageLoading;
using Guillotine.Services;
using Guillotine.ViewModels;
using Guillotine.Views;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using Guillotine.Shared.Models;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeagueChatPage : ContentPage
    {
        EntryPage host;
        public int count = 0;
        public LeagueChatPage()
        {
            
            this.InitializeComponent();
        }

        public async Task<string> CheckDateTimeForMessage(GuillotineChatMessage message)
        {
            string since = "";
            DateTime previous = new DateTime();
            bool previousHerSameMessage=false;
            using (var dbService = new GuillotineService())
            {
                // previous ends as the send time of the entry just before the first one sent at
                // the same instant as the message with Id above 1; the loop breaks on the next
                // entry. With no match it holds the last entry's time, and on empty history it
                // stays DateTime's default.
                foreach (var dateTime in dbService.GetLeagueChatHistory(App.CurrentLeagueId))
                {
                    if(previousHerSameMessage)
                    {
                        break;
                    }
                    else if (dateTime != null && message != null && dateTime.DateTimeSent == message.DateTimeSent && dateTime.Id - 1 > 0)
                    {
                        previousHerSameMessage = true;
                    }
                    if (!previousHerSameMessage) previous = dateTime.DateTimeSent;
                }
            }
            TimeSpan hoursSincePosted = DateTimeOffset.Now.DateTime - message.DateTimeSent;
            if (hoursSincePosted.TotalHours > 24.0)
            {
                TimeSpan hoursSincePreviousMessage = previous - message.DateTimeSent;
                // An Id below 1 gets the month-day date, using the current culture's pattern with
                // en-US names; otherwise only the clock time shows.
                if (message.Id - 1 < 0 || hoursSincePreviousMessage.Hours >= 24)
                {
                    since = message.DateTimeSent.ToString(DateTimeFormatInfo.CurrentInfo.MonthDayPattern, new CultureInfo("en-US"));
                }
                else
                {
                    since = message.DateTimeSent.ToString("h:mm tt");
                }
            
            }
            else if (hoursSincePosted.Hours < 24.0 && hoursSincePosted.Hours >= 1)
            {
                DateTime dateTime2 = message.DateTimeSent;
                since = dateTime2.ToString("h:mm tt");
            }
            else
            {
                TimeSpan minutesSincePosted = DateTimeOffset.Now.DateTime - message.DateTimeSent;
                // Minutes is also a component: at least one minute uses the message's TimesSince
                // text, anything newer shows "Just Now".
                if (minutesSincePosted.Minutes > 0)
                {
                    since = message.TimesSince;
                }
                else
                {
                    since = "Just Now";
                }
            }
            return since;
        }

        public void UpdateFlagsInChatListView(ObservableCollection<GuillotineChatMessage> messageList)
        {
			// The first message and each message whose author differs from the one before take
			// AuthorUserId from the view model's list at the same index, so that list needs at
			// least as many entries.
			for (var i = 0; i < messageList.Count; i++)
			{
				if (i != 0)
				{
					if (messageList[i - 1].AuthorUserId == messageList[i].AuthorUserId)
					{
						continue;
					}
				}
				messageList[i].AuthorUserId = MainViewModel.Instance.LeagueChatMessages[i].AuthorUserId;
			}
        }

	}
}
