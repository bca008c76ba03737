// Stand-in for the Guillotine backend (not served here): league chat, direct messages, the message board and news/content.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Guillotine.Shared.Models;
using Newtonsoft.Json.Linq;

namespace GuillotineApi
{
    public sealed partial class Api
    {
        static string SincePosted(DateTime date)
        {
            var span = DateTime.Now - date;
            if (span.TotalMinutes < 1)
                return "just now";
            if (span.TotalHours < 1)
                return (int)span.TotalMinutes + "m ago";
            if (span.TotalDays < 1)
                return (int)span.TotalHours + "h ago";
            return (int)span.TotalDays + "d ago";
        }

        GuillotineChatMessage ChatMessageOf(ChatMessage m, Team viewing, int lastViewed)
        {
            var author = S.TeamById(m.AuthorTeamId);
            var owner = S.UserById(author?.OwnerId ?? 0);
            return new GuillotineChatMessage
            {
                MessageID = m.Id, AuthorTeamID = m.AuthorTeamId, AuthorTeamName = author?.Name ?? "", AuthorTeamLogoFile = author?.Logo ?? "", RecipientTeamID = m.RecipientTeamId,
                MessageDate = m.Date, Topic = "", MessageBody = m.Body, MinsSincePosted = (int)(DateTime.Now - m.Date).TotalMinutes, SincePosted = SincePosted(m.Date),
                MessageFromUsersTeam = m.AuthorTeamId == viewing.Id, NewMessageSeparator = false, AuthorFullName = owner?.FullName ?? author?.Name ?? "", AuthorUserInitials = owner?.Initials ?? ""
            };
        }

        IEnumerable<ChatMessage> LeagueChat(Team team) => S.Chat.Where(m => m.LeagueId == team.LeagueId && m.RecipientTeamId == 0).OrderBy(m => m.Id);

        IEnumerable<ChatMessage> Thread(Team a, int otherTeamId) => S.Chat.Where(m => m.LeagueId == a.LeagueId && m.RecipientTeamId != 0
            && ((m.AuthorTeamId == a.Id && m.RecipientTeamId == otherTeamId) || (m.AuthorTeamId == otherTeamId && m.RecipientTeamId == a.Id))).OrderBy(m => m.Id);

        // Pending = posted in that thread after the last message this team marked as viewed, its own included: the app
        // shows its own new message by pulling it with the others. Unviewed = the pending ones other teams sent (unread).
        IEnumerable<ChatMessage> Pending(Team team, int otherTeamId) => (otherTeamId == 0 ? LeagueChat(team) : Thread(team, otherTeamId)).Where(m => m.Id > LastViewed(team, otherTeamId));

        IEnumerable<ChatMessage> Unviewed(Team team, int otherTeamId) => Pending(team, otherTeamId).Where(m => m.AuthorTeamId != team.Id);

        [Endpoint("Team/GetChatVM", DataKind.Object)]
        ResponseModel GetChatVM(Req r)
        {
            var team = TeamOf(r);
            if (team == null)
                return Fail("Team not found.", new JObject());
            var league = S.LeagueOf(team);
            int last = LastViewed(team, 0);
            var dms = league.Teams.Where(t => t != team).Select(t =>
            {
                var thread = Thread(team, t.Id).ToList();
                var owner = S.UserById(t.OwnerId);
                return new GuillotineDirectMessage
                {
                    MessageID = thread.LastOrDefault()?.Id ?? 0, OtherTeamID = t.Id, OtherTeamName = t.Name, MostRecentMessageBody = thread.LastOrDefault()?.Body ?? "",
                    OtherTeamOwnerFirstName = owner?.FirstName ?? "", OtherTeamOwnerLastName = owner?.LastName ?? "", OtherTeamOwnerEmailAddress = owner?.Email ?? "",
                    OtherTeamLogoFile = t.Logo, OtherTeamOwnerFullName = owner?.FullName ?? "", OtherTeamOwnerUserInitials = owner?.Initials ?? "",
                    ShowNewMessageIndicator = Unviewed(team, t.Id).Any()
                };
            }).OrderByDescending(d => d.MessageID).ToList();
            return Ok(new GuillotineChatVM
            {
                LastLeagueMessageIDViewed = last, MaxLeagueMessageID = LeagueChat(team).Select(m => m.Id).DefaultIfEmpty(0).Max(),
                LeagueChatMessages = LeagueChat(team).Select(m => ChatMessageOf(m, team, last)).ToList(), DirectMessages = dms
            });
        }

        GuillotineChatStateVM ChatState(Team team)
        {
            var league = S.LeagueOf(team);
            var vm = new GuillotineChatStateVM();
            var leaguePending = Pending(team, 0).FirstOrDefault();
            vm.UnviewedLeagueMessage = Unviewed(team, 0).Any();
            vm.NewLeagueMessageThreadState = leaguePending == null ? null : new GuillotineMessageThreadState { MessageThreadTeamID = 0, FirstUnviewedMessageID = leaguePending.Id };
            vm.MessageThreadStates.Add(new GuillotineMessageThreadState { MessageThreadTeamID = 0, FirstUnviewedMessageID = leaguePending?.Id ?? 0 });
            foreach (var other in league.Teams.Where(t => t != team))
            {
                var first = Pending(team, other.Id).FirstOrDefault();
                vm.MessageThreadStates.Add(new GuillotineMessageThreadState { MessageThreadTeamID = other.Id, FirstUnviewedMessageID = first?.Id ?? 0 });
                if (first != null)
                    vm.NewDirectMessageThreadsState.Add(new GuillotineMessageThreadState { MessageThreadTeamID = other.Id, FirstUnviewedMessageID = first.Id });
            }
            vm.UnviewedDirectMessage = league.Teams.Any(t => t != team && Unviewed(team, t.Id).Any());
            vm.MaxDMThreadsMessageID = S.Chat.Where(m => m.LeagueId == team.LeagueId && m.RecipientTeamId != 0 && (m.RecipientTeamId == team.Id || m.AuthorTeamId == team.Id)).Select(m => m.Id).DefaultIfEmpty(0).Max();
            return vm;
        }

        [Endpoint("Team/GetChatUpdateStatusVM", DataKind.Object)]
        ResponseModel GetChatUpdateStatusVM(Req r)
        {
            var team = TeamOf(r);
            return team == null ? Fail("Team not found.", new GuillotineChatStateVM()) : Ok(ChatState(team));
        }

        [Endpoint("Team/GetChatStateVM", DataKind.Object)]
        ResponseModel GetChatStateVM(Req r) => GetChatUpdateStatusVM(r);

        [Endpoint("Team/GetDirectMessageThreadStateVM", DataKind.Object)]
        ResponseModel GetDirectMessageThreadStateVM(Req r) => GetChatUpdateStatusVM(r);

        [Endpoint("Team/GetUnviewedLeagueChatMessages", DataKind.Array)]
        ResponseModel GetUnviewedLeagueChatMessages(Req r)
        {
            var team = TeamOf(r);
            return team == null ? Fail("Team not found.", new JArray()) : Ok(Pending(team, 0).Select(m => ChatMessageOf(m, team, 0)).ToList());
        }

        // The app sends no thread id: the pending messages of the thread this team last opened (GetDirectMessageVM),
        // else every unviewed direct message to this team.
        [Endpoint("Team/GetUnviewedDirectMessageThreadChatMessages", DataKind.Array)]
        ResponseModel GetUnviewedDirectMessageThreadChatMessages(Req r)
        {
            var team = TeamOf(r);
            if (team == null)
                return Fail("Team not found.", new JArray());
            int other = r.Int("team2ID", team.OpenDirectThread);
            var list = other != 0 ? Pending(team, other)
                : S.Chat.Where(m => m.LeagueId == team.LeagueId && m.RecipientTeamId == team.Id && m.Id > LastViewed(team, m.AuthorTeamId)).OrderBy(m => m.Id);
            return Ok(list.Select(m => ChatMessageOf(m, team, 0)).ToList());
        }

        [Endpoint("Team/GetUnviewedChatMessages", DataKind.Array)]
        ResponseModel GetUnviewedChatMessages(Req r)
        {
            var team = TeamOf(r);
            if (team == null)
                return Fail("Team not found.", new JArray());
            var list = S.Chat.Where(m => m.LeagueId == team.LeagueId && m.AuthorTeamId != team.Id && (m.RecipientTeamId == 0 || m.RecipientTeamId == team.Id) && m.Id > LastViewed(team, m.RecipientTeamId == 0 ? 0 : m.AuthorTeamId)).OrderBy(m => m.Id);
            return Ok(list.Select(m => ChatMessageOf(m, team, 0)).ToList());
        }

        [Endpoint("Team/GetDirectMessageVM", DataKind.Object)]
        ResponseModel GetDirectMessageVM(Req r)
        {
            var team = TeamOf(r);
            if (team == null)
                return Fail("Team not found.", new JObject());
            int other = r.Int("team2ID") == team.Id ? r.Int("team1ID") : r.Int("team2ID");
            if (other == 0)
                other = r.Int("team1ID");
            var thread = Thread(team, other).ToList();
            team.OpenDirectThread = other;
            int last = LastViewed(team, other);
            return Ok(new GuillotineDirectMessageVM { LastDMThreadMessageIDViewed = last, MaxDMThreadMessageID = thread.Select(m => m.Id).DefaultIfEmpty(0).Max(), ChatMessages = thread.Select(m => ChatMessageOf(m, team, last)).ToList() });
        }

        [Endpoint("Team/SetLastViewedChatMessage")]
        ResponseModel SetLastViewedChatMessage(Req r)
        {
            var team = TeamOf(r);
            if (team == null)
                return Fail("Team not found.");
            int other = r.Int("otherTeamID");
            team.LastViewedChat[other] = Math.Max(LastViewed(team, other), r.Int("lastMessageIDViewed"));
            return Ok(team.LastViewedChat[other]);
        }

        // recipientTeamID 0 = the league chat, else a direct message. Data = the new message id.
        [Endpoint("Team/InsertNewChatMessage", DataKind.Number)]
        ResponseModel InsertNewChatMessage(Req r)
        {
            var team = TeamOf(r);
            var user = UserOf(r);
            if (team == null || user == null || team.OwnerId != user.Id)
                return Fail("You do not own this team.", 0);
            var text = r.Str("message").Trim();
            if (text.Length == 0)
                return Fail("The message is empty.", 0);
            int to = r.Int("recipientTeamID");
            if (to != 0 && TeamOf(team.LeagueId, to) == null)
                return Fail("That team is not in your league.", 0);
            var m = new ChatMessage { Id = S.NewId(), LeagueId = team.LeagueId, AuthorTeamId = team.Id, RecipientTeamId = to, Body = text, Date = DateTime.Now };
            S.Chat.Add(m);
            return Ok(m.Id, "Message sent");
        }

        // ---- message board ----

        Message BoardMessage(BoardThread b)
        {
            var author = S.TeamById(b.AuthorTeamId);
            return new Message
            {
                AuthorSiteUserID = author?.OwnerId ?? 0, AuthorTeamID = b.AuthorTeamId, AuthorTeamName = author?.Name ?? "", RecipientTeamID = b.RecipientTeamId, MessageID = b.Id,
                MessageAuthor = S.UserById(author?.OwnerId ?? 0)?.FullName ?? "", MessageTopic = b.Subject, MessageBody = b.Body, MessageDate = b.Date, NumReplies = b.Replies.Count
            };
        }

        IEnumerable<BoardThread> BoardOf(Team team) => S.Board.Where(b => b.LeagueId == team.LeagueId && (b.RecipientTeamId == 0 || b.RecipientTeamId == team.Id || b.AuthorTeamId == team.Id));

        [Endpoint("Team/GetLeagueMessagesVM", DataKind.Object)]
        ResponseModel GetLeagueMessagesVM(Req r)
        {
            var team = TeamOf(r);
            if (team == null)
                return Fail("Team not found.", new JObject());
            var league = S.LeagueOf(team);
            return Ok(new LeagueMessagesVM
            {
                ZombieLeague = league.LeagueTypeId == 204, ViewingTeamIsZombie = team.Zombie,
                Messages = BoardOf(team).OrderByDescending(b => b.Replies.Select(x => x.Date).DefaultIfEmpty(b.Date).Max()).Select(BoardMessage).ToList()
            });
        }

        [Endpoint("Team/GetLeagueMessageThreadVM", DataKind.Object)]
        ResponseModel GetLeagueMessageThreadVM(Req r)
        {
            var team = TeamOf(r);
            var b = team == null ? null : BoardOf(team).FirstOrDefault(x => x.Id == r.Int("messageID"));
            if (b == null)
                return Fail("Message not found.", new JObject());
            var league = S.LeagueOf(team);
            return Ok(new LeagueMessageThreadVM
            {
                ZombieLeague = league.LeagueTypeId == 204, ViewingTeamIsZombie = team.Zombie,
                OpeningMessage = BoardMessage(b),
                Replies = b.Replies.Select(x =>
                {
                    var author = S.TeamById(x.AuthorTeamId);
                    return new MessageReply { MessageID = b.Id, Author = S.UserById(author?.OwnerId ?? 0)?.FullName ?? "", ReplyBody = x.Body, ReplyDate = x.Date, AuthorSiteUserID = author?.OwnerId ?? 0, AuthorTeamID = x.AuthorTeamId, AuthorTeamName = author?.Name ?? "", RecipientTeamID = b.RecipientTeamId };
                }).ToList()
            });
        }

        [Endpoint("Team/CreateNewLeagueMessageThread", DataKind.Number)]
        ResponseModel CreateNewLeagueMessageThread(Req r)
        {
            var team = TeamOf(r);
            var user = UserOf(r);
            if (team == null || user == null || team.OwnerId != user.Id)
                return Fail("You do not own this team.", 0);
            var subject = r.Str("messageSubject").Trim();
            var body = r.Str("messageBody").Trim();
            if (subject.Length == 0 || body.Length == 0)
                return Fail("Please enter a subject and a message.", 0);
            var b = new BoardThread { Id = S.NewId(), LeagueId = team.LeagueId, AuthorTeamId = team.Id, RecipientTeamId = r.Int("recipientTeamID"), Subject = subject, Body = body, Date = DateTime.Now };
            S.Board.Add(b);
            foreach (var t in S.LeagueOf(team).Teams.Where(t => t != team && t.BoardNotifications))
                S.Notify(t, "New message board post", team.Name + ": " + subject);
            return Ok(b.Id, "Your message was posted.");
        }

        [Endpoint("Team/PostReplyOnMessageThread", DataKind.Number)]
        ResponseModel PostReplyOnMessageThread(Req r)
        {
            var team = TeamOf(r);
            var user = UserOf(r);
            if (team == null || user == null || team.OwnerId != user.Id)
                return Fail("You do not own this team.", 0);
            var b = BoardOf(team).FirstOrDefault(x => x.Id == r.Int("messageID"));
            var body = r.Str("messageBody").Trim();
            if (b == null)
                return Fail("Message not found.", 0);
            if (body.Length == 0)
                return Fail("The reply is empty.", 0);
            b.Replies.Add(new BoardReply { AuthorTeamId = team.Id, Body = body, Date = DateTime.Now });
            return Ok(b.Replies.Count, "Your reply was posted.");
        }

        [Endpoint("Team/GetLeaguesAndMostRecentMessage", DataKind.Object)]
        ResponseModel GetLeaguesAndMostRecentMessage(Req r)
        {
            var user = UserOf(r);
            if (user == null)
                return Fail("Not logged in.", new PriroLinAndMostRecentMessageVM { RecentMessages = new List<GuillotineMostRecentMessage>() });
            var list = S.TeamsOf(user).Where(CurrentSeason).Select(team =>
            {
                var league = S.LeagueOf(team);
                var m = LeagueChat(team).LastOrDefault();
                var author = m == null ? null : S.TeamById(m.AuthorTeamId);
                var owner = S.UserById(author?.OwnerId ?? 0);
                return new GuillotineMostRecentMessage
                {
                    LeagueID = league.Id, TeamID = team.Id, LTUID = team.Ltuid, LeagueName = league.Name, MostRecentMessageID = m?.Id ?? 0, AuthorTeamID = m?.AuthorTeamId ?? 0,
                    RecipientTeamID = 0, MessageDate = m?.Date ?? DateTime.MinValue, Topic = "", MessageBody = m?.Body ?? "", MinsSincePosted = m == null ? 0 : (int)(DateTime.Now - m.Date).TotalMinutes,
                    SincePosted = m == null ? "" : SincePosted(m.Date), AuthorTeamName = author?.Name ?? "", AuthorFirstName = owner?.FirstName ?? "", AuthorLastName = owner?.LastName ?? "",
                    AuthorEmailAddress = owner?.Email ?? "", AuthorTeamLogoFile = author?.Logo ?? "", LastLeagueMessageIDViewed = LastViewed(team, 0)
                };
            }).OrderByDescending(x => x.MessageDate).ToList();
            return Ok(new PriroLinAndMostRecentMessageVM { RecentMessages = list });
        }

        // ---- news, articles, rankings ----

        [Endpoint("Team/GetPlayerNews", DataKind.Array)]
        ResponseModel GetPlayerNews(Req r)
        {
            return Ok(S.News.OrderBy(n => n.DaysAgo).Select(n => new PlayerNewsItemForMobile
            {
                FullName = S.PlayerById(n.PlayerId)?.FullName ?? "", Report = n.Report, Insight = n.Insight, ReleaseDateLabel = DateTime.Today.AddDays(-n.DaysAgo).ToString("MMM d", CultureInfo.InvariantCulture)
            }).ToList());
        }

        TortaFenContentArticle ArticleOf(Article a)
        {
            return new TortaFenContentArticle { type = a.Type, title = a.Title, author = a.Author, image = "", timestamp = DateTime.Today.AddDays(-a.DaysAgo), uri = a.Uri, description = a.Description };
        }

        [Endpoint("Team/GetContentArticles", DataKind.Array)]
        ResponseModel GetContentArticles(Req r) => Ok(S.Articles.OrderBy(a => a.DaysAgo).Select(ArticleOf).ToList());

        [Endpoint("Team/GetContentArticlesByPlayer", DataKind.Array)]
        ResponseModel GetContentArticlesByPlayer(Req r)
        {
            var id = r.Str("playerID");
            return Ok(S.Articles.Where(a => a.Players.Contains(id)).OrderBy(a => a.DaysAgo).Select(ArticleOf).ToList());
        }

        [Endpoint("Team/GetPlayersRanking", DataKind.Array)]
        ResponseModel GetPlayersRanking(Req r)
        {
            return Ok(S.Players.OrderByDescending(p => p.Proj).Select((p, i) => new TortaFenPlayerRanking { PlayerID = p.Id, SiteRanking = i + 1, fullName = p.FullName, pos = p.Pos, TeamLogoFilename = p.Team + ".png" }).ToList());
        }
    }
}
