using System.Linq;
using GuillotineApi;
using Xunit;

namespace Guillotine.Tests
{
    // The draft: the draft room, the draft board, the draft-room chat and the commissioner's tools.
    // Seed: league 401 "Draft Night Live" is drafting (order carol, alice, bob, Robo; carol took H. Tate; alice is
    // on the clock, 30 s picks); league 402 "Commish Draft Club" is private, alice its commissioner, not started.
    public class DraftTests
    {
        // Logs the user in with the league as the one last viewed: the start routes to its draft room.
        static string EnterDraftRoom(AppHarness app, string email, int leagueId)
        {
            // Set before login because the start route reads the last viewed league when the user
            // signs in.
            lock (app.Server.State)
                app.Server.State.UserByEmail(email).LastViewedLeagueId = leagueId;
            return app.LogIn(email);
        }

        static League League(AppHarness app, int id) => app.Server.State.LeagueById(id);

        // Alice filters the available players, drafts one while on the clock, and sees bob's pick follow.
        [Fact]
        public void DraftRoomFiltersPlayersDraftsOneOnTheClockAndShowsTheNextPicks()
        {
            using (var app = new AppHarness())
            {
                var screen = EnterDraftRoom(app, "alice@example.com", 401);
                Assert.Contains("Draft Night Live", screen);
                Assert.Contains("You are on the clock", screen);

                screen = app.Do("tap QB");
                Assert.Contains("Jalen Stone", screen);
                Assert.DoesNotContain("Isaiah Cobb", screen);
                app.Do("tap QB");
                app.Do("tap Search");
                screen = app.Do("type Search players Cobb");
                Assert.Contains("Isaiah Cobb", screen);
                Assert.DoesNotContain("Jalen Stone", screen);

                // A right swipe on a player row asks to draft him.
                Assert.Contains("Are you sure you want to draft Isaiah Cobb (RB)?", app.Do("swipe Isaiah Cobb right"));
                app.Do("answer Yes");
                // Alice made pick 2; four more picks come before her next one.
                Assert.Contains("You are 4 picks away", app.WaitFor("You are 4 picks away"));
                lock (app.Server.State)
                {
                    // Picks is zero-based: [0] is carol's H. Tate, [1] is alice's pick.
                    Assert.Equal("P14", League(app, 401).Draft.Picks[1].PlayerId);
                    // Shortens bob's clock so it runs out within WaitFor's 10 seconds instead of
                    // 30.
                    League(app, 401).Draft.PickSeconds = 2;
                }

                // Bob lets his clock run out: the server drafts the best available player (Jalen Stone) for him.
                Assert.Contains("J. Stone", app.WaitFor("J. Stone"));
                lock (app.Server.State)
                    Assert.Equal("P01", League(app, 401).Draft.Picks[2].PlayerId);
            }
        }

        // Swiping to draft off the clock is refused; a pick confirmed after the clock ran out shows the server's refusal.
        [Fact]
        public void DraftingOffTheClockOrAfterTheClockRanOutIsRefused()
        {
            using (var app = new AppHarness())
            {
                EnterDraftRoom(app, "bob@example.com", 401);
                app.Do("tap Search");
                app.Do("type Search players Cobb");
                Assert.Contains("You are not on the clock at the moment.", app.Do("swipe Isaiah Cobb right"));
                // Dismisses the refusal alert.
                app.Do("answer OK");

                // Alice (on autodraft with Stone queued) picks; bob is on the clock, and his clock runs out while he confirms.
                lock (app.Server.State)
                {
                    // With Stone queued and autodraft on for alice (4011), the server picks for
                    // her and bob goes on the clock.
                    League(app, 401).Draft.Queues[4011] = new System.Collections.Generic.List<string> { "P01" };
                    League(app, 401).Teams.First(t => t.Id == 4011).AutoDraft = 1;
                }
                app.WaitFor("You are on the clock");
                app.Do("wait 1");
                Assert.Contains("Are you sure you want to draft Isaiah Cobb (RB)?", app.Do("swipe Isaiah Cobb right"));
                // The clock is cut to 1 s while the confirm dialog is open; the 2-second wait lets
                // it run out before Yes is tapped.
                lock (app.Server.State)
                    League(app, 401).Draft.PickSeconds = 1;
                app.Do("wait 2");
                Assert.Contains("It is not your turn to pick.", app.Do("answer Yes"));
            }
        }

        // Queued players can be reordered; on autodraft the server picks the first of them; autodraft turns off.
        [Fact]
        public void QueueReordersAndAutodraftTakesTheFirstQueuedPlayer()
        {
            using (var app = new AppHarness())
            {
                EnterDraftRoom(app, "alice@example.com", 401);
                // The second and third rows' queue buttons (a queued row's button turns fl_icon_Queue_Active_Light).
                app.Do("tap fl_icon_Queue_Light #2");
                app.Do("tap fl_icon_Queue_Light #2");
                var screen = app.Do("tap My Queue");
                // The queue keeps tap order: Stone, then Price.
                Assert.True(screen.IndexOf("J. Stone") < screen.IndexOf("G. Price"));
                screen = app.Do("tap Down");
                Assert.True(screen.IndexOf("G. Price") < screen.IndexOf("J. Stone"));
                lock (app.Server.State)
                    Assert.Equal(new[] { "P36", "P01" }, League(app, 401).Draft.Queues[4011]);

                Assert.Contains("Autodraft On", app.Do("tap Settings"));
                // Picks the Autodraft On option from the settings sheet.
                Assert.Contains("You are on Auto Draft", app.Do("answer Autodraft On"));
                app.WaitFor("Remove");
                lock (app.Server.State)
                {
                    // Autodraft took the first queued player, P36, and removed him from the queue.
                    Assert.Equal("P36", League(app, 401).Draft.Picks[1].PlayerId);
                    Assert.Equal(new[] { "P01" }, League(app, 401).Draft.Queues[4011]);
                }

                Assert.Contains("You are 4 picks away", app.Do("tap Turn Off Auto Draft"));
                lock (app.Server.State)
                    Assert.Equal(0, League(app, 401).Teams.First(t => t.Id == 4011).AutoDraft);
            }
        }

        // From the league menu, the draft board shows the picks made so far by round and team.
        [Fact]
        public void DraftBoardShowsThePicksSoFarByRoundAndTeam()
        {
            using (var app = new AppHarness())
            {
                EnterDraftRoom(app, "alice@example.com", 401);
                app.Do("tap Close");
                var screen = app.OpenLeagueData("Draft Board");
                Assert.Contains("DRAFT BOARD", screen);
                Assert.Contains("CAROL DRAFTS", screen);
                Assert.Contains("ROBO PICKS", screen);
                // Cuts out the text between the 1.1 and 1.2 entries, so Tate is tied to the first
                // pick and not just found anywhere on the board. If either label is missing,
                // Substring throws and the test fails.
                var firstPick = screen.Substring(screen.IndexOf("- 1.1"), screen.IndexOf("- 1.2") - screen.IndexOf("- 1.1"));
                Assert.Contains("Hector", firstPick);
                Assert.Contains("Tate", firstPick);
            }
        }

        // The draft-room chat shows the league's messages, sends one to the league and polls for new ones.
        [Fact]
        public void DraftRoomChatSendsToTheLeagueAndShowsNewMessages()
        {
            using (var app = new AppHarness())
            {
                // Carol's message is new to alice: the chat icon says so.
                Assert.Contains("[fl_icon_Messages_New_Light]", EnterDraftRoom(app, "alice@example.com", 401));
                Assert.Contains("Draft night! Good luck everyone.", app.Do("tap fl_icon_Messages_New_Light"));
                app.Do("type Enter message Good luck all");
                var screen = app.Do("tap fl_icon_SendMessage_Light");
                // The entry is cleared once the message is sent.
                Assert.Contains("[entry Enter message: ]", screen);
                Assert.Contains("Good luck all", screen);
                lock (app.Server.State)
                {
                    // RecipientTeamId 0 marks a message to the league rather than a direct one.
                    Assert.Contains(app.Server.State.Chat, m => m.LeagueId == 401 && m.AuthorTeamId == 4011 && m.RecipientTeamId == 0 && m.Body == "Good luck all");
                    app.Server.State.Chat.Add(new ChatMessage { Id = app.Server.State.NewId(), LeagueId = 401, AuthorTeamId = 4012, Body = "Thanks, you too", Date = System.DateTime.Now });
                }
                // Seven seconds cover one 5-second chat poll.
                Assert.Contains("Thanks, you too", app.WaitFor("Thanks, you too", 7));
                app.Do("tap fl_icon_ClosePopup_Light");
                // Waits, since the icon may switch back to the read variant only on a later
                // refresh.
                Assert.Contains("[fl_icon_Messages_Light]", app.WaitFor("[fl_icon_Messages_Light]", 7));
            }
        }

        // The commissioner drags Dave's Club to the top and saves the order, turns on randomizing, sets the draft
        // time, sees the new order in the draft room and the league settings page, then starts the draft.
        [Fact]
        public void CommissionerSetsOrderAndTimeThenStartsTheDraft()
        {
            using (var app = new AppHarness())
            {
                var screen = EnterDraftRoom(app, "alice@example.com", 402);
                Assert.Contains("Ready to start your draft now?", screen);
                screen = app.Do("tap Commish");
                Assert.Contains("Randomize draft order", screen);
                Assert.Contains("Dave's Club", screen);
                // Moves Dave's Club to position 1.
                screen = app.Do("drag Dave's Club 1");
                Assert.True(screen.IndexOf("Dave's Club") < screen.IndexOf("Alice's Club"));
                app.Do("tap Save Order");
                Assert.Contains("Draft Order Updated", app.Screen);
                app.Do("answer OK");
                Assert.Contains("On", app.Do("tap Randomize draft order"));
                app.Do("pick time 9:30 PM");
                Assert.Contains("Draft Time Updated", app.Do("tap Save Time"));
                app.Do("answer OK");
                lock (app.Server.State)
                {
                    var draft = League(app, 402).Draft;
                    Assert.True(draft.OrderManuallySet && draft.AutoRandomizeOrder);
                    // Dave's Club (4024) first; the other teams keep their previous order.
                    Assert.Equal(new[] { 4024, 4021, 4022, 4023 }, draft.Order);
                    // 9:30 PM is stored in 24-hour form.
                    Assert.Equal("21:30", draft.StartTime);
                }
                screen = app.Do("tap Close");
                // Back in the draft room, Dave's Club holds slot 1.1, ahead of Alice's Club.
                Assert.True(screen.IndexOf("1.1") < screen.IndexOf("Dave's Club") && screen.IndexOf("Dave's Club") < screen.IndexOf("Alice's Club"));

                screen = app.Do("tap Private League Settings");
                // This entry opens a web page, not an app page; the query carries the session.
                Assert.Contains("(web: https://website.example/GuillotinePrivateLeagueSettingsMobile.aspx?sessionID=", screen);
                Assert.Contains("ltuid=74021", screen);
                app.Do("tap fl_icon_ClosePopup_Light");

                Assert.Contains("Please confirm that you are ready to start your draft.", app.Do("tap Start Draft"));
                app.Do("tap START DRAFT");
                // Waits up to 3 seconds for the room to load after the start.
                Assert.Contains("Draft Room", app.WaitFor("Draft Room", 3));
                lock (app.Server.State)
                    Assert.Equal(DraftStateCode.InProgress, League(app, 402).Draft.State);
            }
        }

        // In a running draft the commissioner pauses it, takes back the last pick and resumes it.
        [Fact]
        public void CommissionerPausesRewindsAndResumesTheDraft()
        {
            using (var app = new AppHarness())
            {
                lock (app.Server.State)
                {
                    // Started with 1-second picks, so automatic picks pile up while alice logs in.
                    app.Server.State.StartDraft(League(app, 402), System.DateTime.Now);
                    League(app, 402).Draft.PickSeconds = 1;
                }
                EnterDraftRoom(app, "alice@example.com", 402);
                int picks;
                lock (app.Server.State)
                {
                    // Back to 30 seconds so no further pick runs while the pause and rewind are
                    // checked.
                    League(app, 402).Draft.PickSeconds = 30;
                    picks = League(app, 402).Draft.Picks.Count;
                }
                // At least one pick is needed for Rewind to take one back.
                Assert.True(picks > 0);

                app.Do("tap Commish");
                Assert.Contains("RESUME DRAFT", app.Do("tap PAUSE DRAFT"));
                Assert.Contains("has been rewound", app.Do("tap Rewind"));
                app.Do("answer OK");
                lock (app.Server.State)
                {
                    Assert.Equal(DraftStateCode.Paused, League(app, 402).Draft.State);
                    // Rewind takes back exactly one pick.
                    Assert.Equal(picks - 1, League(app, 402).Draft.Picks.Count);
                }
                Assert.Contains("PAUSE DRAFT", app.Do("tap RESUME DRAFT"));
                lock (app.Server.State)
                    Assert.Equal(DraftStateCode.InProgress, League(app, 402).Draft.State);
            }
        }

        // A user who is not the league's commissioner gets the server's refusal from the tools.
        [Fact]
        public void CommishToolsRefuseAUserWhoIsNotTheCommissioner()
        {
            using (var app = new AppHarness())
            {
                EnterDraftRoom(app, "bob@example.com", 402);
                app.Do("tap Commish");
                // The refusal text comes from the server, shown by the app.
                Assert.Contains("Only the commissioner can set the draft order.", app.Do("tap Save Order"));
                lock (app.Server.State)
                    Assert.False(League(app, 402).Draft.OrderManuallySet);
            }
        }
    }
}
