// Stand-in for the Guillotine backend (not served here): the in-memory state, seeded from seed.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace GuillotineApi
{
    public sealed partial class State
    {
        // Set from seed.json.
        public int NflWeek { get; set; } = 1;
        public int Season { get; set; } = 2025;
        public decimal AppVersion { get; set; } = 1.0m;
        public decimal PrivateLeagueFee { get; set; } = 20m;
        public List<User> Users { get; set; } = new List<User>();
        public List<League> Leagues { get; set; } = new List<League>();
        public List<Player> Players { get; set; } = new List<Player>();
        public List<NewsItem> News { get; set; } = new List<NewsItem>();
        public List<Article> Articles { get; set; } = new List<Article>();
        public List<Code> States { get; set; } = new List<Code>();
        public List<Code> Countries { get; set; } = new List<Code>();
        public List<BannerAd> BannerAds { get; set; } = new List<BannerAd>();
        public List<PromoCode> PromoCodes { get; set; } = new List<PromoCode>();
        // Each NFL team's defensive rank against each position (1 = allows the fewest fantasy points).
        public Dictionary<string, Dictionary<string, int>> OpponentRanks { get; set; } = new Dictionary<string, Dictionary<string, int>>();

        // Built up while the server runs.
        public List<Session> Sessions { get; } = new List<Session>();
        public List<LedgerEntry> Ledger { get; set; } = new List<LedgerEntry>();
        public List<PrivateLeagueRequest> PrivateLeagueRequests { get; } = new List<PrivateLeagueRequest>();
        public List<ChatMessage> Chat { get; set; } = new List<ChatMessage>();
        public List<BoardThread> Board { get; set; } = new List<BoardThread>();
        public List<Trade> Trades { get; set; } = new List<Trade>();
        public List<BidGroup> BidGroups { get; } = new List<BidGroup>();
        public List<FaabReportItem> FaabReports { get; set; } = new List<FaabReportItem>();
        public List<Transaction> Transactions { get; set; } = new List<Transaction>();
        public List<ActivityEvent> Activity { get; set; } = new List<ActivityEvent>();
        public List<ErrorLogEntry> ErrorLog { get; } = new List<ErrorLogEntry>();
        public List<HelpRequest> HelpRequests { get; } = new List<HelpRequest>();
        public List<OutboundEmail> Emails { get; } = new List<OutboundEmail>();
        public Dictionary<string, byte[]> Logos { get; } = new Dictionary<string, byte[]>();
        // Positions whose Valmetec ranks are not yet published this week (all are, unless a test says otherwise).
        public HashSet<string> UnpublishedRankPositions { get; } = new HashSet<string>();

        int nextId = 100000;

        public int NewId()
        {
            return ++nextId;
        }

        // Reads the seed.json built into this assembly.
        public static State Load()
        {
            string json;
            using (var stream = typeof(State).Assembly.GetManifestResourceStream("GuillotineApi.seed.json"))
            using (var reader = new StreamReader(stream))
                json = reader.ReadToEnd();
            var state = JsonConvert.DeserializeObject<State>(json);
            state.AfterLoad();
            return state;
        }

        void AfterLoad()
        {
            foreach (var league in Leagues)
            {
                foreach (var team in league.Teams)
                    team.LeagueId = league.Id;
                var d = league.Draft;
                d.StartDate = DateTime.Today.AddDays(d.StartInDays);
                d.PickStartedAt = DateTime.Now;
                // Picks listed for a draft still running join their team's lineup here.
                foreach (var pick in d.Picks)
                {
                    var team = league.Teams.FirstOrDefault(t => t.Id == pick.TeamId);
                    if (team != null && team.Roster.All(r => r.PlayerId != pick.PlayerId))
                        AddToRoster(league, team, pick.PlayerId, pick.Overall);
                }
            }
            var ids = Users.Select(u => u.Id)
                .Concat(Leagues.Select(l => l.Id))
                .Concat(Leagues.SelectMany(l => l.Teams).Select(t => t.Id))
                .Concat(Chat.Select(c => c.Id)).Concat(Board.Select(b => b.Id)).Concat(Activity.Select(a => a.Id))
                .Concat(Trades.Select(t => t.Id)).Concat(Ledger.Select(e => e.Id));
            nextId = Math.Max(nextId, ids.DefaultIfEmpty(0).Max());
            // The seed's FAAB runs of past weeks: their won bids are the league's FAAB adds.
            foreach (var x in FaabReports)
            {
                x.RunDate = DateTime.Today.AddDays(-7 * (NflWeek - x.Week)).AddHours(23);
                if (x.Won)
                    Transactions.Add(new Transaction { Id = NewId(), LeagueId = x.LeagueId, Type = TransactionType.FaabPickup, Date = x.RunDate, Week = x.Week, TeamId = x.TeamId, AddedPlayerId = x.Bid.PlayerId, DroppedPlayerId = x.DroppedPlayerId, Bid = x.Bid.Amount });
            }
            foreach (var m in Chat.Where(c => c.Date == default))
                m.Date = DateTime.Now.AddMinutes(-m.Id % 600);
        }

        // ---- lookups ----

        public User UserById(int id) => Users.FirstOrDefault(u => u.Id == id);
        public User UserByEmail(string email) => Users.FirstOrDefault(u => string.Equals(u.Email, (email ?? "").Trim(), StringComparison.OrdinalIgnoreCase));
        public League LeagueById(int id) => Leagues.FirstOrDefault(l => l.Id == id);
        public Player PlayerById(string id) => Players.FirstOrDefault(p => p.Id == id);
        public IEnumerable<Team> AllTeams => Leagues.SelectMany(l => l.Teams);
        public Team TeamById(int id) => AllTeams.FirstOrDefault(t => t.Id == id);
        public Team TeamByLtuid(string ltuid) => string.IsNullOrEmpty(ltuid) ? null : AllTeams.FirstOrDefault(t => t.Ltuid == ltuid.Trim());
        public League LeagueOf(Team team) => team == null ? null : LeagueById(team.LeagueId);
        public IEnumerable<Team> TeamsOf(User user) => user == null ? Enumerable.Empty<Team>() : AllTeams.Where(t => t.OwnerId == user.Id);

        public Session SessionById(string id) => Sessions.FirstOrDefault(s => s.Id == id);

        public User UserOfSession(string sessionId)
        {
            var s = SessionById(sessionId);
            return s == null ? null : UserById(s.UserId);
        }

        // The team that owns the player in this league, or null for a free agent.
        public Team OwnerOf(League league, string playerId) => league.Teams.FirstOrDefault(t => t.Roster.Any(r => r.PlayerId == playerId));

        // ---- money ----

        public decimal Balance(User user) => Ledger.Where(e => e.UserId == user.Id).Sum(e => e.Amount);

        public void AddLedger(User user, decimal amount, string description)
        {
            Ledger.Add(new LedgerEntry { Id = NewId(), UserId = user.Id, Amount = amount, Description = description, Date = DateTime.Now });
        }

        // Test hook (no HTTP endpoint): sets the user's balance by an adjusting ledger entry.
        public void SetBalance(string email, decimal amount)
        {
            lock (this)
            {
                var user = UserByEmail(email) ?? throw new ArgumentException("No user " + email);
                AddLedger(user, amount - Balance(user), "Balance set by test");
            }
        }

        // Charges a fee from the balance only; false (nothing charged) when the balance is short.
        public bool TryCharge(User user, decimal amount, string description)
        {
            if (amount <= 0)
                return true;
            if (Balance(user) < amount)
                return false;
            AddLedger(user, -amount, description);
            return true;
        }

        // ---- logs ----

        public void Log(League league, TransactionType type, Team team, string added = null, string dropped = null, int bid = 0, Trade trade = null)
        {
            Transactions.Add(new Transaction
            {
                Id = NewId(), LeagueId = league.Id, Type = type, Date = DateTime.Now, Week = NflWeek, TeamId = team.Id,
                AddedPlayerId = added, DroppedPlayerId = dropped, Bid = bid, TradeId = trade?.Id ?? 0, OtherTeamId = trade == null ? 0 : trade.OtherTeamId
            });
        }

        public void Notify(Team team, string title, string text)
        {
            if (team == null || team.OwnerId == 0)
                return;
            var league = LeagueOf(team);
            Activity.Add(new ActivityEvent { Id = NewId(), UserId = team.OwnerId, Date = DateTime.Now, Title = title, LeagueName = league?.Name, TeamName = team.Name, Text = text });
        }
    }

    public sealed class User
    {
        public int Id { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; } = "";
        public string LastName { get; set; } = "";
        public string DisplayName { get; set; } = "";
        public string Address1 { get; set; } = "";
        public string Address2 { get; set; } = "";
        public string City { get; set; } = "";
        public string StateCode { get; set; } = "";
        public string Zip { get; set; } = "";
        public string CountryCode { get; set; } = "US";
        public string Phone { get; set; } = "";
        public string Dob { get; set; } = "";
        // Set only by the outside identity verifier, which the stand-in never reaches: no seed or endpoint sets it, only a test.
        public bool Verified { get; set; }
        public bool Closed { get; set; }
        public int DeactivatedMonths { get; set; }
        public DateTime Created { get; set; } = DateTime.Now;
        public SavedCard Card { get; set; }
        public bool NotifyUpcomingFaabRuns { get; set; } = true;
        public bool HideFaabTutorialVideo { get; set; }
        public int LastViewedLeagueId { get; set; }
        public int LastReadActivityFeedEventId { get; set; }
        public string DeviceToken { get; set; } = "";
        public string AndroidDeviceToken { get; set; } = "";
        public List<string> AdminMessagesShown { get; set; } = new List<string>();
        public string PendingEmailChange { get; set; }

        public string FullName => (FirstName + " " + LastName).Trim();
        public string Initials => ((FirstName.Length > 0 ? FirstName.Substring(0, 1) : "") + (LastName.Length > 0 ? LastName.Substring(0, 1) : "")).ToUpperInvariant();
    }

    public sealed class SavedCard
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Type { get; set; }
        public string Number { get; set; }
        public string ExpiryMonth { get; set; }
        public string ExpiryYear { get; set; }
        public string Address1 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Country { get; set; }

        public string Masked => "XXXX-XXXX-XXXX-" + (Number ?? "").Substring(Math.Max(0, (Number ?? "").Length - 4));
    }

    public sealed class Session
    {
        public string Id { get; set; }
        public int UserId { get; set; }
    }

    public sealed class LedgerEntry
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public decimal Amount { get; set; }
        public string Description { get; set; }
        public DateTime Date { get; set; }
    }

    public sealed class Code
    {
        public string Short { get; set; }
        public string Long { get; set; }
    }

    public sealed class PromoCode
    {
        public string Code { get; set; }
        public string Description { get; set; }
        public decimal Discount { get; set; }
    }

    public sealed class BannerAd
    {
        public int Id { get; set; }
        public int Carousel { get; set; }
        public string Description { get; set; }
        public string Image { get; set; }
        public int ActionType { get; set; }
        public string Action { get; set; } = "";
    }

    public sealed class Player
    {
        public string Id { get; set; }
        public string First { get; set; }
        public string Last { get; set; }
        public string Pos { get; set; }
        public string Team { get; set; }
        public int Bye { get; set; }
        public decimal Adp { get; set; }
        public decimal Proj { get; set; }
        public string Injury { get; set; } = "";
        public string Opp { get; set; } = "";
        public string Kickoff { get; set; } = "";
        // Fantasy points by NFL week, week 1 first.
        public List<decimal> Points { get; set; } = new List<decimal>();
        // Last season's fantasy points by NFL week, where the seed has them.
        public List<decimal> LastSeasonPoints { get; set; } = new List<decimal>();

        public string FullName => First + " " + Last;
        public decimal PointsIn(int week) => week >= 1 && week <= Points.Count ? Points[week - 1] : 0m;
        public decimal SeasonPoints => Points.Sum();
        public decimal AvgPoints => Points.Count == 0 ? 0 : Math.Round(Points.Average(), 2);
    }

    public sealed class NewsItem
    {
        public string PlayerId { get; set; }
        public string Report { get; set; }
        public string Insight { get; set; }
        public int DaysAgo { get; set; }
    }

    public sealed class Article
    {
        public string Type { get; set; } = "article";
        public string Title { get; set; }
        public string Author { get; set; }
        public string Description { get; set; }
        public string Uri { get; set; }
        public List<string> Players { get; set; } = new List<string>();
        public int DaysAgo { get; set; }
    }

    public sealed class League
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Private { get; set; }
        public int LeagueTypeId { get; set; } = 200;
        public decimal EntryFee { get; set; }
        public decimal PrizePool { get; set; }
        public int MaxTeams { get; set; } = 12;
        public int Season { get; set; } = 2025;
        public int StartWeek { get; set; } = 1;
        public int EndWeek { get; set; } = 17;
        public int TeamManagementMode { get; set; } = 1;
        public bool AllowTrading { get; set; } = true;
        public bool UnlockFreeAgents { get; set; } = true;
        public int FaabScheduleId { get; set; } = 1;
        public int FaabBudget { get; set; } = 1000;
        public bool FaabOpen { get; set; }
        public bool FcfsOpen { get; set; }
        public int CommishId { get; set; }
        public string JoinRef { get; set; } = "";
        public int PreviousLeagueId { get; set; }
        public bool Renewed { get; set; }
        public bool Locked { get; set; }
        public bool DraftNotificationSent { get; set; }
        public List<string> StarterSlots { get; set; } = new List<string> { "QB", "RB", "RB", "WR", "WR", "TE", "RBWRTE" };
        public int BenchSlots { get; set; } = 4;
        public int IRSlots { get; set; } = 1;
        public Draft Draft { get; set; } = new Draft();
        public List<Team> Teams { get; set; } = new List<Team>();

        public bool Public => !Private;
        public int ActiveRosterSize => StarterSlots.Count + BenchSlots;
        public int LeagueWeek(int nflWeek) => Math.Max(1, nflWeek - StartWeek + 1);
        public bool DraftComplete => Draft.State == DraftStateCode.Complete;
        public IEnumerable<Team> AliveTeams => Teams.Where(t => !t.Chopped);
        public int OwnedTeams => Teams.Count(t => t.OwnerId != 0);
    }

    public static class DraftStateCode
    {
        public const int NotStarted = 0;
        public const int InProgress = 1;
        public const int Paused = 2;
        public const int Complete = 3;
        public const int PausedOvernight = 4;
    }

    public sealed class Draft
    {
        public int State { get; set; }
        public DateTime StartDate { get; set; } = DateTime.Today.AddDays(3);
        // In seed.json: the draft date as days from the server's start.
        public int StartInDays { get; set; } = 3;
        public string StartTime { get; set; } = "20:00";
        public int PickSeconds { get; set; } = 60;
        public bool AutoRandomizeOrder { get; set; }
        public bool OrderManuallySet { get; set; }
        public bool CommishStartedManually { get; set; }
        public int StartMode { get; set; } = 1;
        public bool ShowCommishModeChangedMessage { get; set; }
        // First-round order (team ids); rounds snake.
        public List<int> Order { get; set; } = new List<int>();
        public List<DraftPick> Picks { get; set; } = new List<DraftPick>();
        public Dictionary<int, List<string>> Queues { get; set; } = new Dictionary<int, List<string>>();
        public List<DraftEvent> Events { get; set; } = new List<DraftEvent>();
        public DateTime PickStartedAt { get; set; }
        public int OrderUpdateCounter { get; set; }
    }

    public sealed class DraftPick
    {
        public int Overall { get; set; }
        public int TeamId { get; set; }
        public string PlayerId { get; set; }
        public bool Auto { get; set; }
    }

    public sealed class DraftEvent
    {
        public int Id { get; set; }
        public int TypeId { get; set; }
        public DateTime Date { get; set; }
        public string PlayerId { get; set; }
    }

    public sealed class Team
    {
        public int Id { get; set; }
        public int LeagueId { get; set; }
        public string Ltuid { get; set; }
        // 0 = a team no user owns yet (it drafts automatically).
        public int OwnerId { get; set; }
        public string Name { get; set; }
        public string Logo { get; set; } = "";
        public bool Favorite { get; set; }
        public bool TradeNotifications { get; set; } = true;
        public bool BoardNotifications { get; set; } = true;
        public bool SlowDraftNotifications { get; set; } = true;
        public int Faab { get; set; } = 1000;
        public int AutoDraft { get; set; }
        public bool InDraftRoom { get; set; }
        public bool Chopped { get; set; }
        public int ChoppedWeek { get; set; }
        public bool Zombie { get; set; }
        // The zombie team that infected this one (0 = none).
        public int InfectedBy { get; set; }
        public bool InsurancePurchased { get; set; }
        public DateTime Joined { get; set; } = DateTime.Now;
        public List<RosterSpot> Roster { get; set; } = new List<RosterSpot>();
        // The roster the team had when it was chopped (graveyard).
        public List<string> ChoppedRoster { get; set; } = new List<string>();
        // Fantasy points scored by NFL week (from the seed; scoring runs are not simulated).
        public Dictionary<int, decimal> WeekPoints { get; set; } = new Dictionary<int, decimal>();
        public List<string> DroppedThisWeek { get; set; } = new List<string>();
        public Dictionary<int, int> LastViewedChat { get; set; } = new Dictionary<int, int>();
        // The direct-message thread (other team id) this team last opened: the thread its unviewed-DM polls ask about.
        public int OpenDirectThread { get; set; }

        public decimal TotalPoints => WeekPoints.Values.Sum();
    }

    public sealed class RosterSpot
    {
        public string PlayerId { get; set; }
        // A starting slot label (QB, RB, WR, TE, RBWRTE), BN (bench) or IR.
        public string Slot { get; set; } = "BN";
        public int DraftPick { get; set; }
    }

    public sealed class PrivateLeagueRequest
    {
        public string Id { get; set; }
        public int UserId { get; set; }
        public int LeagueTypeId { get; set; }
        public int StartWeek { get; set; }
        public int ExpectedTeams { get; set; }
        public int DraftClockSeconds { get; set; }
        public DateTime DraftStartDate { get; set; }
        public string DraftStartTime { get; set; }
        public bool ExpandRosters { get; set; }
        public bool AllowTrading { get; set; }
        public bool UnlockFreeAgents { get; set; }
        public int FaabScheduleId { get; set; }
        public string LeagueName { get; set; }
        public string CreatorTeamName { get; set; }
        public bool AutoRandomizeOrder { get; set; }
        public int TeamManagementMode { get; set; }
        public string JoinRef { get; set; }
        public int LeagueId { get; set; }
    }

    public sealed class ChatMessage
    {
        public int Id { get; set; }
        public int LeagueId { get; set; }
        public int AuthorTeamId { get; set; }
        // 0 = the league chat, else a direct message to that team.
        public int RecipientTeamId { get; set; }
        public string Body { get; set; }
        public DateTime Date { get; set; }
    }

    public sealed class BoardThread
    {
        public int Id { get; set; }
        public int LeagueId { get; set; }
        public int AuthorTeamId { get; set; }
        public int RecipientTeamId { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public DateTime Date { get; set; } = DateTime.Now;
        public List<BoardReply> Replies { get; set; } = new List<BoardReply>();
    }

    public sealed class BoardReply
    {
        public int AuthorTeamId { get; set; }
        public string Body { get; set; }
        public DateTime Date { get; set; } = DateTime.Now;
    }

    public static class TradeStatus
    {
        public const int Pending = 0;
        public const int Accepted = 1;
        public const int Rejected = 2;
        public const int Withdrawn = 3;
    }

    public sealed class Trade
    {
        public int Id { get; set; }
        public int LeagueId { get; set; }
        public int OfferingTeamId { get; set; }
        public int OtherTeamId { get; set; }
        public List<string> Offered { get; set; } = new List<string>();
        public List<string> Requested { get; set; } = new List<string>();
        public int FaabOffered { get; set; }
        public int FaabRequested { get; set; }
        public List<string> OfferingDrops { get; set; } = new List<string>();
        public List<string> OtherDrops { get; set; } = new List<string>();
        public int Status { get; set; }
        public DateTime Sent { get; set; } = DateTime.Now;
    }

    public sealed class BidGroup
    {
        public int Id { get; set; }
        public int LeagueId { get; set; }
        public int TeamId { get; set; }
        public int Week { get; set; }
        public DateTime Created { get; set; } = DateTime.Now;
        public bool Processed { get; set; }
        public List<Bid> Requested { get; set; } = new List<Bid>();
        // Players to drop, in priority order.
        public List<string> Drops { get; set; } = new List<string>();
    }

    public sealed class Bid
    {
        public int Priority { get; set; }
        public int Amount { get; set; }
        public string PlayerId { get; set; }
    }

    public sealed class FaabReportItem
    {
        public int LeagueId { get; set; }
        public int BidGroupId { get; set; }
        public int TeamId { get; set; }
        public DateTime RunDate { get; set; }
        public int Week { get; set; }
        public Bid Bid { get; set; }
        public bool Won { get; set; }
        public string DroppedPlayerId { get; set; }
        public string Reason { get; set; } = "";
    }

    public enum TransactionType
    {
        FaabPickup = 1,
        FcfsPickup = 2,
        Drop = 3,
        Trade = 4,
        Chop = 5
    }

    public sealed class Transaction
    {
        public int Id { get; set; }
        public int LeagueId { get; set; }
        public TransactionType Type { get; set; }
        public DateTime Date { get; set; }
        public int Week { get; set; }
        public int TeamId { get; set; }
        public string AddedPlayerId { get; set; }
        public string DroppedPlayerId { get; set; }
        public int Bid { get; set; }
        public int TradeId { get; set; }
        public int OtherTeamId { get; set; }
    }

    public sealed class ActivityEvent
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public DateTime Date { get; set; } = DateTime.Now;
        public string Title { get; set; }
        public string LeagueName { get; set; }
        public string TeamName { get; set; }
        public string Text { get; set; }
    }

    public sealed class ErrorLogEntry
    {
        public DateTime Date { get; set; }
        public string Screen { get; set; }
        public string Method { get; set; }
        public string ApiCall { get; set; }
        public string Payload { get; set; }
        public string ExceptionMessage { get; set; }
    }

    public sealed class HelpRequest
    {
        public int LeagueId { get; set; }
        public int TeamId { get; set; }
        public string TeamName { get; set; }
        public DateTime Date { get; set; }
    }

    // Mail the backend would send (password reset, invitations...): kept, not sent.
    public sealed class OutboundEmail
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public DateTime Date { get; set; } = DateTime.Now;
    }
}
