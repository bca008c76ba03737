// Stand-in for the Guillotine backend (not served here): builds the app's models (Guillotine.Shared) from the state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Guillotine.Shared.Models;

namespace GuillotineApi
{
    public sealed partial class Api
    {
        public const string WebSiteUrl = "https://website.example/";
        public const string LogosFolderUrl = WebSiteUrl + "TeamLogos/";

        // ---- request context ----

        User UserOf(Req r) => S.UserOfSession(r.Str("sessionID"));

        Team TeamOf(Req r) => S.TeamByLtuid(r.Str("ltuid"));

        // The team of a {leagueID, teamID} payload.
        Team TeamOf(int leagueId, int teamId)
        {
            var team = S.TeamById(teamId);
            return team != null && (leagueId == 0 || team.LeagueId == leagueId) ? team : null;
        }

        static string Suffix(int n)
        {
            if (n % 100 >= 11 && n % 100 <= 13)
                return "th";
            switch (n % 10)
            {
                case 1: return "st";
                case 2: return "nd";
                case 3: return "rd";
                default: return "th";
            }
        }

        static string Money(decimal amount) => amount.ToString("C", CultureInfo.GetCultureInfo("en-US"));

        // The last chat message the team has seen in the league chat (0) or its thread with another team.
        static int LastViewed(Team team, int otherTeamId) => team.LastViewedChat.TryGetValue(otherTeamId, out int id) ? id : 0;

        // ---- players ----

        int PositionRank(Player p) => S.Players.Where(x => x.Pos == p.Pos).OrderByDescending(x => x.Proj).ToList().IndexOf(p) + 1;

        // The next opponent's defensive rank against the player's position (0 when the seed has none).
        int OpponentRank(Player p) => S.OpponentRanks.TryGetValue(p.Opp, out var ranks) && ranks.TryGetValue(p.Pos, out int rank) ? rank : 0;

        decimal OwnedPercentage(Player p)
        {
            var leagues = S.Leagues.Where(l => l.DraftComplete).ToList();
            return leagues.Count == 0 ? 0 : Math.Round(100m * leagues.Count(l => S.OwnerOf(l, p.Id) != null) / leagues.Count, 1);
        }

        bool RecentNews(Player p) => S.News.Any(n => n.PlayerId == p.Id && n.DaysAgo <= 3);

        decimal ProjectedPoints(Team team) => team.Roster.Where(r => r.Slot != "BN" && r.Slot != "IR").Sum(r => S.PlayerById(r.PlayerId)?.Proj ?? 0);

        static int RosterStatus(RosterSpot spot) => spot == null ? 0 : spot.Slot == "BN" ? 2 : spot.Slot == "IR" ? 3 : 1;

        RosteredPlayerViewModel Rostered(League league, Team team, Player p, RosterSpot spot = null)
        {
            var pick = league?.Draft.Picks.FirstOrDefault(x => x.PlayerId == p.Id);
            int teams = Math.Max(1, league?.Draft.Order.Count ?? 1);
            return new RosteredPlayerViewModel
            {
                TeamID = team?.Id ?? 0,
                TeamName = team?.Name ?? "",
                PlayerID = p.Id,
                FirstName = p.First,
                LastName = p.Last,
                Position = p.Pos,
                NFLTeam = p.Team,
                RosterStatus = RosterStatus(spot),
                StartingPositionCategory = spot?.Slot ?? "",
                NextGameOpponent = p.Opp,
                NextGameKickoff = p.Kickoff,
                ADP = p.Adp,
                ProjectedFantasyPoints = p.Proj,
                LiveFantasyPoints = p.PointsIn(S.NflWeek),
                Locked = false,
                ByeWeek = p.Bye,
                OnBye = p.Bye == S.NflWeek,
                RecentNews = RecentNews(p),
                InjuryStatus = p.Injury ?? "",
                PositionRank = PositionRank(p),
                OpponentPositionRank = OpponentRank(p),
                StartingPercentage = OwnedPercentage(p) / 2,
                OwnedPercentage = OwnedPercentage(p),
                AvgFP = p.AvgPoints,
                LastWeekFP = p.PointsIn(S.NflWeek - 1),
                WeekPoints = p.PointsIn(S.NflWeek),
                HeadshotFileNameAndExtension = "",
                DroppedDuringFCFSThisWeek = team != null && team.DroppedThisWeek.Contains(p.Id),
                LineupActions = spot == null || team == null ? "" : LineupActions(league, team, spot),
                OverallPick = pick?.Overall ?? 0,
                DraftedRound = pick == null ? 0 : (pick.Overall - 1) / teams + 1,
                DraftedRoundPick = pick == null ? 0 : (pick.Overall - 1) % teams + 1,
                DraftedAtPick = pick == null ? "" : ((pick.Overall - 1) / teams + 1) + "." + ((pick.Overall - 1) % teams + 1)
            };
        }

        RosteredPlayerViewModel Rostered(League league, Team team, RosterSpot spot)
        {
            var p = S.PlayerById(spot.PlayerId);
            return p == null ? null : Rostered(league, team, p, spot);
        }

        static RosteredPlayerViewModel EmptyPlayer()
        {
            return new RosteredPlayerViewModel { PlayerID = "", FirstName = "", LastName = "", Position = "", NFLTeam = "", TeamName = "", StartingPositionCategory = "", NextGameOpponent = "", NextGameKickoff = "", InjuryStatus = "", HeadshotFileNameAndExtension = "", LineupActions = "", DraftedAtPick = "" };
        }

        List<RosteredPlayerViewModel> RosterOf(League league, Team team, bool includeIR = true)
        {
            return team.Roster.Where(r => includeIR || r.Slot != "IR").Select(r => Rostered(league, team, r)).Where(x => x != null)
                .OrderBy(x => x.RosterStatus).ThenBy(x => PositionOrder(x.Position)).ToList();
        }

        static int PositionOrder(string pos) => Array.IndexOf(new[] { "QB", "RB", "WR", "TE" }, pos) is int i && i >= 0 ? i : 9;

        // "1|2:<slot>|3:<pid>|4:<pid>": to the bench / to an open starting slot / swap with a starter / swap with a bench player.
        string LineupActions(League league, Team team, RosterSpot spot)
        {
            var p = S.PlayerById(spot.PlayerId);
            var actions = new List<string>();
            if (p == null || spot.Slot == "IR")
                return "";
            bool starter = spot.Slot != "BN";
            if (starter)
                actions.Add("1");
            foreach (var open in S.OpenStarterSlots(league, team).Distinct())
                if (open != spot.Slot && State.SlotAccepts(open, p.Pos))
                    actions.Add("2:" + open);
            foreach (var other in team.Roster.Where(r => r != spot && r.Slot != "IR"))
            {
                var op = S.PlayerById(other.PlayerId);
                if (op == null)
                    continue;
                bool otherStarter = other.Slot != "BN";
                if (otherStarter && other.Slot != spot.Slot && State.SlotAccepts(other.Slot, p.Pos) && (!starter || State.SlotAccepts(spot.Slot, op.Pos)))
                    actions.Add("3:" + op.Id);
                else if (!otherStarter && starter && State.SlotAccepts(spot.Slot, op.Pos))
                    actions.Add("4:" + op.Id);
            }
            return string.Join("|", actions);
        }

        static string SlotLabel(string slot) => slot == "RBWRTE" ? "FLEX" : slot;

        List<StartingLineupSlotViewModel> Starters(League league, Team team)
        {
            var list = new List<StartingLineupSlotViewModel>();
            var used = new HashSet<RosterSpot>();
            foreach (var slot in league.StarterSlots)
            {
                var spot = team.Roster.FirstOrDefault(r => r.Slot == slot && !used.Contains(r));
                if (spot != null)
                    used.Add(spot);
                var player = spot == null ? null : Rostered(league, team, spot);
                list.Add(new StartingLineupSlotViewModel
                {
                    SlotLabel = SlotLabel(slot),
                    FlexPosition = slot == "RBWRTE",
                    Player = player ?? EmptyPlayer(),
                    ShowStartingSlot = true
                });
            }
            return list;
        }

        FreeAgentDto FreeAgent(League league, Player p)
        {
            bool free = S.OwnerOf(league, p.Id) == null;
            return new FreeAgentDto
            {
                PlayerID = p.Id,
                FirstName = p.First,
                LastName = p.Last,
                Position = p.Pos,
                NFLTeam = p.Team,
                NextGameOpponent = p.Opp,
                NextGameKickoff = p.Kickoff,
                ByeWeek = p.Bye,
                ADP = p.Adp,
                ProjectedFantasyPoints = p.Proj,
                PositionRank = PositionRank(p),
                OpponentPositionRank = OpponentRank(p),
                StartingPercentage = OwnedPercentage(p) / 2,
                OwnedPercentage = OwnedPercentage(p),
                AvgFP = p.AvgPoints,
                LastWeekFP = p.PointsIn(S.NflWeek - 1),
                InjuryStatus = p.Injury ?? "",
                RecentNews = RecentNews(p),
                IsFreeAgent = free,
                FAABOpen = league.FaabOpen,
                FCFSOpen = league.FcfsOpen,
                HeadshotFileNameAndExtension = ""
            };
        }

        // ---- teams and leagues ----

        string TeamLogo(Team t) => t?.Logo ?? "";

        GuillotineLeagueOverviewPanelViewModel OverviewPanel(League league, Team team)
        {
            var alive = league.AliveTeams.ToList();
            var ranked = alive.OrderByDescending(ProjectedPoints).ToList();
            int rank = ranked.IndexOf(team) + 1;
            var last = ranked.LastOrDefault();
            int week = league.LeagueWeek(S.NflWeek);
            return new GuillotineLeagueOverviewPanelViewModel
            {
                CurrentNFLWeek = S.NflWeek,
                CurrentLeagueWeek = week,
                FAABDollarsRemaining = team.Faab,
                LeagueAvgFAABDollarsRemaining = alive.Count == 0 ? 0 : (int)alive.Average(t => t.Faab),
                LeagueTopFAABDollarsRemaining = alive.Count == 0 ? 0 : alive.Max(t => t.Faab),
                ProjectedFantasyPoints = ProjectedPoints(team),
                HistoricCutline = 85.5m,
                ProjectedWeekRank = rank,
                ProjectedWeekRankSuffix = Suffix(rank),
                ProjectedWeekRankLabel = rank + Suffix(rank),
                ChoppingBlockTeamName = last?.Name ?? "",
                ChoppingBlockTeamProjectedFantasyPoints = last == null ? 0 : ProjectedPoints(last)
            };
        }

        // BiddingStatusCode values: 11 bidding open (FAAB), 10 closed for bids, first come first served, 99 closed.
        const int SystemBiddingStatusOpen = 11;
        const int SystemBiddingStatusFcfs = 10;

        SystemBiddingState BiddingState(League league)
        {
            int status = league.FaabOpen ? SystemBiddingStatusOpen : league.FcfsOpen ? SystemBiddingStatusFcfs : 99;
            string message = league.FaabOpen ? "FAAB bidding is open" : league.FcfsOpen ? "Free agents are first come, first served" : "Free agency is closed";
            return new SystemBiddingState { BiddingStatus = status, BiddingOpen = league.FaabOpen || league.FcfsOpen, DayOfWeek = (int)DateTime.Now.DayOfWeek, StatusMessage = message };
        }

        string DraftStatusLabel(League league)
        {
            switch (league.Draft.State)
            {
                case DraftStateCode.NotStarted: return "Draft starts " + S.ScheduledDraftStart(league).ToString("MMM d h:mm tt", CultureInfo.InvariantCulture);
                case DraftStateCode.InProgress: return "Draft in progress";
                case DraftStateCode.Paused: return "Draft paused";
                case DraftStateCode.PausedOvernight: return "Draft paused overnight";
                default: return "Draft complete";
            }
        }

        // Standing place among the league's teams still alive, by total points.
        int StandingsPlace(League league, Team team)
        {
            if (team.Chopped)
                return league.Teams.Count - league.Teams.Count(t => t.Chopped && t.ChoppedWeek > team.ChoppedWeek);
            return league.AliveTeams.OrderByDescending(t => t.TotalPoints).ToList().IndexOf(team) + 1;
        }
    }
}
