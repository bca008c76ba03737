using System;
using System.Linq;
using GuillotineApi;
using Xunit;

namespace Guillotine.Tests
{
    // League chat and direct messages, the inbox and the message board of league 301 (alice 3011, bob 3012).
    public class ChatTests
    {
        static string OpenChat(AppHarness app)
        {
            app.Do("tap LEAGUE MENU");
            return app.Do("tap Chat");
        }

        // A league chat message sent by alice shows for bob in the same league.
        [Fact]
        public void LeagueChatMessageShowsForAnotherUser()
        {
            using (var app = new AppHarness())
            {
                app.LogInAndCloseMyTeams("alice@example.com");
                Assert.Contains("Who's getting chopped this week?", OpenChat(app));
                app.Do("type Enter message Hello league");
                // The send button is found by its icon name.
                var screen = app.Do("tap fl_icon_SendMessage_Light");
                Assert.Contains("You", screen);
                Assert.Contains("Hello league", screen);

                // Leaves the chat and signs out through the menu, so bob logs in within the same
                // app process and the same server state.
                app.Do("back");
                app.Do("tap fl_icon_Menu_Light");
                app.Do("tap Sign Out");
                app.LogInAndCloseMyTeams("bob@example.com");
                screen = OpenChat(app);
                Assert.Contains("Alice's Axes", screen);
                Assert.Contains("Hello league", screen);
            }
        }

        // The open chat polls every 5 seconds: another team's new message shows without a tap.
        [Fact]
        public void OpenChatShowsNewMessagesWithinFiveSeconds()
        {
            using (var app = new AppHarness())
            {
                app.LogInAndCloseMyTeams("alice@example.com");
                OpenChat(app);
                var s = app.Server.State;
                // The server state is changed under its lock, as the other tests do.
                lock (s)
                    s.Chat.Add(new ChatMessage { Id = s.NewId(), LeagueId = 301, AuthorTeamId = 3013, Body = "Carol here", Date = DateTime.Now });
                // Six seconds cover one 5-second poll with a second to spare.
                Assert.Contains("Carol here", app.Do("wait 6"));
            }
        }

        // An empty message is not sent.
        [Fact]
        public void EmptyMessageIsNotSent()
        {
            using (var app = new AppHarness())
            {
                app.LogInAndCloseMyTeams("alice@example.com");
                OpenChat(app);
                int before = app.Server.State.Chat.Count;
                // The message is only spaces, so whitespace-only text counts as empty.
                app.Do("type Enter message    ");
                app.Do("tap fl_icon_SendMessage_Light");
                Assert.Equal(before, app.Server.State.Chat.Count);
            }
        }

        // A direct message: bob's thread is marked new until alice reads it; her reply shows in the thread.
        [Fact]
        public void DirectMessageIsNewUntilReadAndTakesAReply()
        {
            using (var app = new AppHarness())
            {
                app.LogInAndCloseMyTeams("alice@example.com");
                OpenChat(app);
                var screen = app.Do("tap DIRECT MESSAGES");
                // Carriage returns are dropped so the multi-line expectation matches whatever line
                // ending the screen uses.
                Assert.Contains("- Bob's Blades\n  NEW\n  Alice, interested in a trade?", screen.Replace("\r", ""));

                screen = app.Do("tap Bob's Blades");
                Assert.Contains("popup: LeagueChatDirectMessagePopup", screen);
                Assert.Contains("Alice, interested in a trade?", screen);
                app.Do("type Enter message Deal?");
                Assert.Contains("Deal?", app.Do("tap fl_icon_SendMessage_Light"));
                // Checks that the reply reached the server as a direct message from 3011 to 3012,
                // not only that it shows on the screen.
                Assert.Contains(app.Server.State.Chat, m => m.AuthorTeamId == 3011 && m.RecipientTeamId == 3012 && m.Body == "Deal?");

                // Leaving and reopening the list reloads it; having read the thread, bob's entry
                // no longer shows NEW.
                app.Do("tap fl_icon_ClosePopup_Light");
                app.Do("tap LEAGUE CHAT");
                Assert.DoesNotContain("NEW", app.Do("tap DIRECT MESSAGES"));
            }
        }

        // The inbox: each league's most recent message, marked new until its chat is read; a league opens its chat.
        [Fact]
        public void InboxListsEachLeaguesLatestMessageUntilRead()
        {
            using (var app = new AppHarness())
            {
                app.LogInAndCloseMyTeams("alice@example.com");
                var screen = app.Do("tap fl_icon_Messages_Light");
                Assert.Contains("Sunday Survivors\n  NEW\n  Carol's Cleavers\n  Not me, my lineup is stacked.", screen.Replace("\r", ""));

                screen = app.Do("tap Not me, my lineup is stacked.");
                Assert.Contains("LeagueChatPage", screen);
                Assert.Contains("Who's getting chopped this week?", screen);

                // Back returns to the inbox, where the league's entry no longer shows NEW.
                Assert.Contains("Sunday Survivors\n  Carol's Cleavers\n  Not me, my lineup is stacked.", app.Do("back").Replace("\r", ""));
            }
        }

        // A new thread and a reply on the message board show for the league.
        [Fact]
        public void MessageBoardTakesANewThreadAndAReply()
        {
            using (var app = new AppHarness())
            {
                app.LogInAndCloseMyTeams("alice@example.com");
                var screen = app.OpenLeagueData("Messages");
                Assert.Contains("[[Carol's Cleavers]: Trade deadline?]", screen);

                app.Do("type Enter Subject Waivers");
                app.Do("type Enter message Who is bidding on Dunn?");
                screen = app.Do("tap Submit");
                Assert.Contains("[[Alice's Axes]: Waivers]", screen);

                screen = app.Do("tap Waivers");
                Assert.Contains("[Alice's Axes]: Who is bidding on Dunn?", screen);
                app.Do("type Enter reply Not me.");
                Assert.Contains("[Alice's Axes]: Not me.", app.Do("tap Submit"));
                // Exactly one reply shows that Submit posted the reply once.
                Assert.Single(app.Server.State.Board.Single(b => b.Subject == "Waivers").Replies);
            }
        }

        // A thread needs a subject and a message: the board says so and posts nothing.
        [Fact]
        public void MessageBoardRefusesAThreadWithoutSubject()
        {
            using (var app = new AppHarness())
            {
                app.LogInAndCloseMyTeams("alice@example.com");
                app.OpenLeagueData("Messages");
                app.Do("type Enter message No subject");
                Assert.Contains("Please enter a subject and a message.", app.Do("tap Submit"));
                // The seed board holds one thread (Trade deadline?), so a single entry means
                // nothing was posted.
                Assert.Single(app.Server.State.Board);
            }
        }
    }
}
