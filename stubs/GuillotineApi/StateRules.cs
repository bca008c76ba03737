// Stand-in for the Guillotine backend (not served here): the few game rules it runs (draft, rosters, FAAB rounds, trades).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GuillotineApi
{
    public sealed partial class State
    {
        // Seconds an auto-drafting team (or one nobody owns) waits before its pick is made.
        public const int AutoPickSeconds = 1;

        // ---- draft ----

        public int Rounds(League league) => league.ActiveRosterSize;

        public int TotalPicks(League league) => league.Draft.Order.Count * Rounds(league);

        // The team picking at the given overall pick (1-based): rounds snake.
        public int TeamAtPick(League league, int overall)
        {
            var order = league.Draft.Order;
            if (order.Count == 0 || overall < 1)
                return 0;
            int round = (overall - 1) / order.Count + 1;
            int index = (overall - 1) % order.Count;
            return round % 2 == 1 ? order[index] : order[order.Count - 1 - index];
        }

        public int CurrentPick(League league) => league.Draft.Picks.Count + 1;

        public Team OnClockTeam(League league)
        {
            var d = league.Draft;
            if (d.State == DraftStateCode.NotStarted || d.State == DraftStateCode.Complete || d.Picks.Count >= TotalPicks(league))
                return null;
            return league.Teams.FirstOrDefault(t => t.Id == TeamAtPick(league, CurrentPick(league)));
        }

        public DateTime ScheduledDraftStart(League league)
        {
            TimeSpan.TryParse(league.Draft.StartTime ?? "", out TimeSpan time);
            return league.Draft.StartDate.Date + time;
        }

        public int SecondsLeftOnClock(League league, DateTime now)
        {
            var team = OnClockTeam(league);
            if (team == null)
                return 0;
            var elapsed = (now - league.Draft.PickStartedAt).TotalSeconds;
            return (int)Math.Max(0, Math.Ceiling(PickLimit(league, team) - elapsed));
        }

        int PickLimit(League league, Team team)
        {
            return team.OwnerId == 0 || team.AutoDraft != 0 ? Math.Min(AutoPickSeconds, league.Draft.PickSeconds) : league.Draft.PickSeconds;
        }

        public void StartDraft(League league, DateTime now)
        {
            var d = league.Draft;
            foreach (var team in league.Teams.Where(t => !d.Order.Contains(t.Id)))
                d.Order.Add(team.Id);
            d.Order.RemoveAll(id => league.Teams.All(t => t.Id != id));
            if (d.AutoRandomizeOrder && !d.OrderManuallySet)
            {
                var random = new Random();
                d.Order = d.Order.OrderBy(_ => random.Next()).ToList();
                d.OrderUpdateCounter++;
            }
            d.State = DraftStateCode.InProgress;
            d.PickStartedAt = now;
        }

        // Runs the clocks: scheduled drafts start, and a pick whose time runs out is made for the team.
        public void Tick(DateTime now)
        {
            foreach (var league in Leagues)
            {
                var d = league.Draft;
                if (d.State == DraftStateCode.NotStarted && league.Teams.Count >= 2 && now >= ScheduledDraftStart(league))
                    StartDraft(league, now);
                if (d.State != DraftStateCode.InProgress)
                    continue;
                var team = OnClockTeam(league);
                if (team == null)
                {
                    d.State = DraftStateCode.Complete;
                    continue;
                }
                if ((now - d.PickStartedAt).TotalSeconds >= PickLimit(league, team))
                {
                    var player = AutoPickChoice(league, team);
                    if (player != null)
                        MakePick(league, team, player, true, now);
                }
            }
        }

        public IEnumerable<Player> AvailablePlayers(League league)
        {
            var taken = new HashSet<string>(league.Teams.SelectMany(t => t.Roster).Select(r => r.PlayerId));
            return Players.Where(p => !taken.Contains(p.Id));
        }

        // The team's first queued player still available, else the best available (by ADP) at a position it still needs.
        public Player AutoPickChoice(League league, Team team)
        {
            var available = AvailablePlayers(league).ToList();
            if (league.Draft.Queues.TryGetValue(team.Id, out var queue))
            {
                var queued = queue.Select(id => available.FirstOrDefault(p => p.Id == id)).FirstOrDefault(p => p != null);
                if (queued != null)
                    return queued;
            }
            var open = OpenStarterSlots(league, team);
            int picksLeft = Rounds(league) - team.Roster.Count;
            var pool = available.OrderBy(p => p.Adp);
            if (open.Count > 0 && picksLeft <= open.Count)
                return pool.FirstOrDefault(p => open.Any(s => SlotAccepts(s, p.Pos))) ?? pool.FirstOrDefault();
            return pool.FirstOrDefault();
        }

        // Records the pick; the player joins the team's lineup, leaves every queue, and the next team goes on the clock.
        public void MakePick(League league, Team team, Player player, bool auto, DateTime now)
        {
            var d = league.Draft;
            int overall = CurrentPick(league);
            d.Picks.Add(new DraftPick { Overall = overall, TeamId = team.Id, PlayerId = player.Id, Auto = auto });
            AddToRoster(league, team, player.Id, overall);
            foreach (var q in d.Queues.Values)
                q.Remove(player.Id);
            d.Events.Add(new DraftEvent { Id = NewId(), TypeId = Guillotine.Shared.Models.Constants.DraftRoomEvent.CannotDraftPlayerAlreadyDrafted, Date = now, PlayerId = player.Id });
            if (team.AutoDraft == 2)
                team.AutoDraft = 0;
            d.PickStartedAt = now;
            if (d.Picks.Count >= TotalPicks(league))
            {
                d.State = DraftStateCode.Complete;
                league.FcfsOpen = league.UnlockFreeAgents;
            }
        }

        // Takes back the last pick: its player is a free agent again and its team is back on the clock (paused).
        public DraftPick RewindPick(League league, DateTime now)
        {
            var d = league.Draft;
            var last = d.Picks.LastOrDefault();
            if (last == null)
                return null;
            d.Picks.Remove(last);
            var team = league.Teams.FirstOrDefault(t => t.Id == last.TeamId);
            team?.Roster.RemoveAll(r => r.PlayerId == last.PlayerId);
            d.Events.Add(new DraftEvent { Id = NewId(), TypeId = Guillotine.Shared.Models.Constants.DraftRoomEvent.CommishResetPlayerToFreeAgent, Date = now, PlayerId = last.PlayerId });
            d.State = DraftStateCode.Paused;
            d.PickStartedAt = now;
            return last;
        }

        // ---- rosters ----

        public static bool SlotAccepts(string slot, string position)
        {
            switch (slot)
            {
                case "BN":
                case "IR":
                    return true;
                case "RBWRTE":
                case "FLEX":
                    return position == "RB" || position == "WR" || position == "TE";
                default:
                    return slot == position;
            }
        }

        // Starting slot labels not yet filled, one entry per open slot.
        public List<string> OpenStarterSlots(League league, Team team)
        {
            var open = new List<string>(league.StarterSlots);
            foreach (var spot in team.Roster)
                open.Remove(spot.Slot);
            return open;
        }

        // Adds a player to the first open starting slot he fits, else to the bench.
        public RosterSpot AddToRoster(League league, Team team, string playerId, int draftPick = 0)
        {
            var player = PlayerById(playerId);
            var slot = OpenStarterSlots(league, team).OrderBy(s => s == "RBWRTE" ? 1 : 0).FirstOrDefault(s => SlotAccepts(s, player?.Pos));
            var spot = new RosterSpot { PlayerId = playerId, Slot = slot ?? "BN", DraftPick = draftPick };
            team.Roster.Add(spot);
            return spot;
        }

        // Players counting toward the roster limit (IR does not).
        public int ActiveCount(Team team) => team.Roster.Count(r => r.Slot != "IR");

        public bool DropPlayer(League league, Team team, string playerId)
        {
            if (team.Roster.RemoveAll(r => r.PlayerId == playerId) == 0)
                return false;
            team.DroppedThisWeek.Add(playerId);
            return true;
        }

        // ---- FAAB ----

        public sealed class FaabRoundResult
        {
            public bool Ok { get; set; }
            public string Message { get; set; }
            public List<string> Awarded { get; set; } = new List<string>();
        }

        // Test and README hook: runs the league's pending FAAB bids. The highest bid a team can pay and make room for
        // wins the player (earlier bid group on a tie); each bid group wins at most one player; the group's drop
        // players make room, first listed first.
        public FaabRoundResult RunFaabRound(int leagueId)
        {
            lock (this)
            {
                var league = LeagueById(leagueId);
                if (league == null)
                    return new FaabRoundResult { Message = "No league " + leagueId };
                var now = DateTime.Now;
                now = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond));
                var groups = BidGroups.Where(g => g.LeagueId == leagueId && !g.Processed).ToList();
                var result = new FaabRoundResult { Ok = true };
                var won = new HashSet<int>();
                var bids = groups.SelectMany(g => g.Requested.Select(b => (Group: g, Bid: b)))
                    .OrderByDescending(x => x.Bid.Amount).ThenBy(x => x.Group.Created).ThenBy(x => x.Group.Id).ThenBy(x => x.Bid.Priority).ToList();
                var outcome = new Dictionary<Bid, (bool Won, string Dropped, string Reason)>();
                foreach (var (group, bid) in bids)
                {
                    var team = league.Teams.FirstOrDefault(t => t.Id == group.TeamId);
                    string reason = null;
                    string dropped = null;
                    if (team == null || team.Chopped)
                        reason = "Team is no longer in the league";
                    else if (won.Contains(group.Id))
                        reason = "Bid group already won a player";
                    else if (OwnerOf(league, bid.PlayerId) != null)
                        reason = "Player was won by another bid";
                    else if (bid.Amount > team.Faab)
                        reason = "Bid exceeds FAAB balance";
                    else if (ActiveCount(team) >= league.ActiveRosterSize)
                    {
                        dropped = group.Drops.FirstOrDefault(id => team.Roster.Any(r => r.PlayerId == id && r.Slot != "IR"));
                        if (dropped == null)
                            reason = "No room on roster and no drop player available";
                    }
                    if (reason != null)
                    {
                        outcome[bid] = (false, null, reason);
                        continue;
                    }
                    if (dropped != null)
                        DropPlayer(league, team, dropped);
                    team.Faab -= bid.Amount;
                    AddToRoster(league, team, bid.PlayerId);
                    won.Add(group.Id);
                    outcome[bid] = (true, dropped, "");
                    Log(league, TransactionType.FaabPickup, team, bid.PlayerId, dropped, bid.Amount);
                    Notify(team, "FAAB bid won", "You won " + PlayerById(bid.PlayerId)?.FullName + " for $" + bid.Amount + ".");
                    result.Awarded.Add(bid.PlayerId);
                }
                foreach (var group in groups)
                {
                    group.Processed = true;
                    foreach (var bid in group.Requested)
                    {
                        var o = outcome.TryGetValue(bid, out var x) ? x : (false, null, "Not processed");
                        FaabReports.Add(new FaabReportItem { LeagueId = leagueId, BidGroupId = group.Id, TeamId = group.TeamId, RunDate = now, Week = NflWeek, Bid = bid, Won = o.Won, DroppedPlayerId = o.Dropped, Reason = o.Reason });
                    }
                }
                result.Message = groups.Count + " bid group(s) processed, " + result.Awarded.Count + " player(s) awarded.";
                return result;
            }
        }
    }
}
