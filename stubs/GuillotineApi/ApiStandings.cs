// Stand-in for the Guillotine backend (not served here): standings, scoreboards, graveyard, transactions and team settings.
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
        // Points a team scored in an NFL week: the stored score of a past week, the starters' points so far this week.
        decimal PointsIn(Team team, int week)
        {
            if (team.WeekPoints.TryGetValue(week, out var p))
                return p;
            if (week != S.NflWeek)
                return 0;
            return team.Roster.Where(x => x.Slot != "BN" && x.Slot != "IR").Sum(x => S.PlayerById(x.PlayerId)?.PointsIn(week) ?? 0);
        }

        decimal AveragePoints(Team team) => team.WeekPoints.Count == 0 ? 0 : Math.Round(team.WeekPoints.Values.Average(), 2);

        int NearMisses(League league, Team team)
        {
            // Weeks the team finished second lowest (one place above the chop).
            int misses = 0;
            foreach (var week in team.WeekPoints.Keys)
            {
                var scores = league.Teams.Where(t => t.WeekPoints.ContainsKey(week)).OrderBy(t => t.WeekPoints[week]).ToList();
                if (scores.Count > 1 && scores[1] == team)
                    misses++;
            }
            return misses;
        }

        [Endpoint("Team/GetLeagueStandingsVM", DataKind.Object)]
        ResponseModel GetLeagueStandingsVM(Req r)
        {
            var team = TeamOf(r);
            if (team == null)
                return Fail("Team not found.", new LeagueStandingsVM { AliveTeams = new List<GuillotineAliveTeamStandingsRecord>(), ChoppedTeams = new List<GuillotineChoppedTeamStandingsRecord>() });
            var league = S.LeagueOf(team);
            var alive = league.AliveTeams.OrderByDescending(t => t.TotalPoints).ToList();
            return Ok(new LeagueStandingsVM
            {
                AliveTeams = alive.Select((t, i) => new GuillotineAliveTeamStandingsRecord
                {
                    ShowChopLineAboveTeam = i == alive.Count - 1 && alive.Count > 1, Rank = i + 1, LeagueID = league.Id, TeamID = t.Id, TeamName = t.Name, TotalPoints = t.TotalPoints,
                    AveragePointsPerWeek = AveragePoints(t), FAABFundsAvailable = t.Faab, NumberOfNearMisses = NearMisses(league, t), Wins = t.WeekPoints.Count
                }).ToList(),
                ChoppedTeams = league.Teams.Where(t => t.Chopped).OrderByDescending(t => t.ChoppedWeek).Select(t => new GuillotineChoppedTeamStandingsRecord
                {
                    LeagueID = league.Id, TeamID = t.Id, TeamName = t.Name, LeagueWeek = league.LeagueWeek(t.ChoppedWeek), NFLWeek = t.ChoppedWeek, PointsScoreForWeek = PointsIn(t, t.ChoppedWeek),
                    PointsScoreForSeason = t.TotalPoints, AveragePointsPerWeek = AveragePoints(t), FAABFundsAvailable = t.Faab, NumberOfNearMisses = NearMisses(league, t), Wins = Math.Max(0, t.WeekPoints.Count - 1)
                }).ToList()
            });
        }

        [Endpoint("Team/GetZombieLeagueStandingsVM", DataKind.Object)]
        ResponseModel GetZombieLeagueStandingsVM(Req r)
        {
            var team = TeamOf(r);
            if (team == null)
                return Fail("Team not found.", new GuillotineZombieStandings { HumanTeams = new List<GuillotineHumanTeamStandings>(), ZombieTeams = new List<GuillotineZombieTeamStandings>() });
            var league = S.LeagueOf(team);
            return Ok(new GuillotineZombieStandings
            {
                HumanTeams = league.Teams.Where(t => !t.Chopped && !t.Zombie).OrderByDescending(t => t.TotalPoints).Select(t =>
                {
                    var u = S.UserById(t.OwnerId);
                    return new GuillotineHumanTeamStandings
                    {
                        LeagueID = league.Id, TeamID = t.Id, TeamName = t.Name, OwnerEmailAddress = u?.Email ?? "", OwnerFirstName = u?.FirstName ?? "", OwnerLastName = u?.LastName ?? "",
                        PointsScoreForWeek = PointsIn(t, S.NflWeek), TotalPoints = t.TotalPoints, AveragePointsPerWeek = AveragePoints(t), FAABFundsAvailable = t.Faab,
                        NumberOfNearMisses = NearMisses(league, t), Wins = t.WeekPoints.Count
                    };
                }).ToList(),
                ZombieTeams = league.Teams.Where(t => t.Chopped || t.Zombie).OrderByDescending(t => t.ChoppedWeek).Select(t =>
                {
                    var u = S.UserById(t.OwnerId);
                    return new GuillotineZombieTeamStandings
                    {
                        LeagueID = league.Id, TeamID = t.Id, TeamName = t.Name, LeagueWeek = league.LeagueWeek(t.ChoppedWeek), NFLWeek = t.ChoppedWeek, OwnerEmailAddress = u?.Email ?? "",
                        OwnerFirstName = u?.FirstName ?? "", OwnerLastName = u?.LastName ?? "", PointsScoreForWeek = PointsIn(t, t.ChoppedWeek), PointsScoreForSeason = t.TotalPoints,
                        AveragePointsPerWeek = AveragePoints(t), FAABFundsAvailable = t.Faab, NumberOfNearMisses = NearMisses(league, t), InfectionWeek = t.ChoppedWeek,
                        HumansInfected = league.Teams.Count(x => x.InfectedBy == t.Id)
                    };
                }).ToList()
            });
        }

        // The season is over when one team is left or the league's last week has passed.
        [Endpoint("Team/GetEndOfSeasonStatusVM", DataKind.Bool)]
        ResponseModel GetEndOfSeasonStatusVM(Req r)
        {
            var league = S.LeagueById(r.Int("leagueID"));
            if (league == null)
                return Fail("League not found.", false);
            return Ok(league.DraftComplete && (league.AliveTeams.Count() <= 1 || S.NflWeek > league.EndWeek || league.Season < S.Season));
        }

        List<TeamScoreVM> TeamScores(League league, int week)
        {
            var teams = league.Teams.Where(t => !t.Chopped || t.ChoppedWeek >= week)
                .OrderByDescending(t => PointsIn(t, week)).ThenByDescending(ProjectedPoints).ToList();
            return teams.Select((t, i) => new TeamScoreVM
            {
                TeamID = t.Id, TeamName = t.Name, TeamLogoFile = t.Logo, CustomTeamLogoSet = t.Logo.Length > 0, Rank = i + 1, RankSuffix = Suffix(i + 1),
                Points = PointsIn(t, week), ProjectedPoints = week == S.NflWeek ? ProjectedPoints(t) : PointsIn(t, week), PlayerMinutesRemaining = week == S.NflWeek ? 60 * league.StarterSlots.Count : 0,
                InPlay = 0, YetToPlay = week == S.NflWeek ? t.Roster.Count(x => x.Slot != "BN" && x.Slot != "IR") : 0, LogosFolderUrl = LogosFolderUrl, Zombie = t.Zombie,
                ShowChopLineAboveTeam = i == teams.Count - 1 && teams.Count > 1,

            }).ToList();
        }

        int WeekOf(Req r, League league)
        {
            int week = r.Int("weekNum");
            return week <= 0 || week > S.NflWeek ? S.NflWeek : week;
        }

        [Endpoint("Team/GetLeagueScoreboardVM", DataKind.Object)]
        ResponseModel GetLeagueScoreboardVM(Req r)
        {
            var team = TeamOf(r);
            if (team == null)
                return Fail("Team not found.", new JObject());
            var league = S.LeagueOf(team);
            int week = WeekOf(r, league);
            var scores = TeamScores(league, week);
            if (scores.All(s => s.TeamID != team.Id))
                scores.Add(new TeamScoreVM { TeamID = team.Id, TeamName = team.Name, TeamLogoFile = team.Logo, Rank = scores.Count + 1, RankSuffix = Suffix(scores.Count + 1), LogosFolderUrl = LogosFolderUrl});
            return Ok(new LeagueScoreboardVM { LeagueName = league.Name, LeagueStartNFLWeek = league.StartWeek, LeagueLastNFLWeek = Math.Min(S.NflWeek, league.EndWeek), TeamScores = scores });
        }

        [Endpoint("Team/GetTeamScoreboardVM", DataKind.Object)]
        ResponseModel GetTeamScoreboardVM(Req r)
        {
            var team = TeamOf(r);
            if (team == null)
                return Fail("Team not found.", new JObject());
            var league = S.LeagueOf(team);
            var shown = TeamOf(league.Id, r.Int("rosterTeamID")) ?? team;
            int week = WeekOf(r, league);
            var scores = TeamScores(league, week);
            var players = shown.Roster.Select(x => (Spot: x, Player: S.PlayerById(x.PlayerId))).Where(x => x.Player != null)
                .OrderBy(x => x.Spot.Slot == "BN" ? 1 : x.Spot.Slot == "IR" ? 2 : 0).ThenBy(x => PositionOrder(x.Player.Pos)).Select(x =>
                {
                    bool done = week < S.NflWeek;
                    var p = x.Player;
                    return new PlayerScoreVM
                    {
                        Status = RosterStatus(x.Spot), StartingSlot = SlotLabel(x.Spot.Slot), PlayerID = p.Id, FirstName = p.First, LastName = p.Last, StatSummaryText = "", Position = p.Pos, NFLTeam = p.Team,
                        HomeTeam = p.Team, Visitor = p.Opp, GameStatus = done ? "Final" : p.Kickoff, Points = p.PointsIn(week), HeadshotFileNameAndExtension = "",
                        PlayerMinutesRemaining = done ? 0 : 60, MatchCompleted = done, MatchStarted = done, ProjectedFantasyPoints = p.Proj
                    };
                }).ToList();
            var own = scores.FirstOrDefault(s => s.TeamID == shown.Id);
            return Ok(new TeamScoreboardVM
            {
                LeagueName = league.Name, LeagueStartNFLWeek = league.StartWeek, LeagueLastNFLWeek = Math.Min(S.NflWeek, league.EndWeek), CustomTeamLogoSet = shown.Logo.Length > 0,
                Rank = own?.Rank ?? 0, TeamScores = scores, PlayerScores = players
            });
        }

        [Endpoint("Team/GetGraveyardVM", DataKind.Object)]
        ResponseModel GetGraveyardVM(Req r)
        {
            var team = TeamOf(r);
            if (team == null)
                return Fail("Team not found.", new GraveyardVM { WeeklyChops = new List<GraveyardWeeklyChop>() });
            var league = S.LeagueOf(team);
            var chops = league.Teams.Where(t => t.Chopped).OrderByDescending(t => t.ChoppedWeek).Select(t =>
            {
                var owner = S.UserById(t.OwnerId);
                var lineup = new Team { Id = t.Id, Name = t.Name };
                foreach (var id in t.ChoppedRoster)
                    S.AddToRoster(league, lineup, id);
                var roster = lineup.Roster.Select(x => Rostered(league, t, x)).Where(x => x != null).ToList();
                // Each player's points in the week of the chop.
                roster.ForEach(x => x.WeekPoints = S.PlayerById(x.PlayerID).PointsIn(t.ChoppedWeek));
                return new GraveyardWeeklyChop
                {
                    LeagueID = league.Id, LeagueName = league.Name, NFLWeek = t.ChoppedWeek, LeagueWeek = league.LeagueWeek(t.ChoppedWeek), LowestPointsScoreForWeek = PointsIn(t, t.ChoppedWeek),
                    ChopTeamID = t.Id, ChopTeamName = t.Name, ChopTeamOwner = owner?.FullName ?? "", ChopTeamEmailAddress = owner?.Email ?? "", ChopTeamSiteUserID = t.OwnerId,
                    ChopTeamOwnerFirstName = owner?.FirstName ?? "", ChopTeamOwnerLastName = owner?.LastName ?? "", ChopTeamTotalPointsForSeason = t.TotalPoints, Eliminated = true,
                    OwnerEmailAddressList = owner == null ? new List<string>() : new List<string> { owner.Email },
                    ChopTeamRosterForMobile = roster,

                };
            }).ToList();
            return Ok(new GraveyardVM { WeeklyChops = chops });
        }

        TransactionTradedPlayer Traded(string id)
        {
            var p = S.PlayerById(id);
            return new TransactionTradedPlayer { PlayerID = id, FirstName = p?.First ?? "", LastName = p?.Last ?? "", PositionCode = p?.Pos ?? "", NFLTeamCode = p?.Team ?? "", SportsDataForeignKey = "" };
        }

        // The app's entry types: 1 trade, 2 free-agent pickup (pickup mode 1 FAAB, 2 FCFS), 3 drop (type 9: a drop alone), 4 chop.
        static int EntryType(TransactionType type) => type == TransactionType.Trade ? 1 : type == TransactionType.Drop ? 3 : type == TransactionType.Chop ? 4 : 2;

        TransactionsReportItemForMobile TransactionItem(Transaction x)
        {
            var team = S.TeamById(x.TeamId);
            var chopped = x.Type == TransactionType.Chop ? S.PlayerById(x.DroppedPlayerId) : null;
            var added = x.AddedPlayerId == null ? null : S.PlayerById(x.AddedPlayerId);
            var dropped = x.DroppedPlayerId == null || x.Type == TransactionType.Chop ? null : S.PlayerById(x.DroppedPlayerId);
            var trade = x.TradeId == 0 ? null : S.Trades.FirstOrDefault(t => t.Id == x.TradeId);
            var other = trade == null ? null : S.TeamById(trade.OtherTeamId);
            string label = x.Type == TransactionType.FaabPickup ? "FAAB" : x.Type == TransactionType.FcfsPickup ? "Free Agent" : x.Type == TransactionType.Drop ? "Drop" : x.Type == TransactionType.Trade ? "Trade" : "Chop";
            var item = new TransactionsReportItemForMobile
            {
                TransactionReportEntryType = EntryType(x.Type), TransactionTypeID = x.Type == TransactionType.Drop ? 9 : (int)x.Type, TransactionDate = x.Date, InitiatorTeamID = x.TeamId, InitiatorTeamName = team?.Name ?? "",
                PickupMode = x.Type == TransactionType.FaabPickup ? 1 : x.Type == TransactionType.FcfsPickup ? 2 : 0, DropPlayerInTransaction = dropped != null,
                FAABPlayerWonPlayerID = added?.Id ?? "", FAABPlayerWonFirstName = added?.First ?? "", WinningBidAmount = x.Bid,
                FAABPlayerWonLastName = added?.Last ?? "", FAABPlayerWonPosition = added?.Pos ?? "", FAABPlayerWonNFLTeam = added?.Team ?? "", FAABPlayerWonSportsDataForeignKey = "",
                FAABPlayerDroppedPlayerID = dropped?.Id ?? "", FAABPlayerDroppedFirstName = dropped?.First ?? "",
                FAABPlayerDroppedLastName = dropped?.Last ?? "", FAABPlayerDroppedPosition = dropped?.Pos ?? "", FAABPlayerDroppedNFLTeam = dropped?.Team ?? "", FAABPlayerDroppedSportsDataForeignKey = "",
                OtherTeamID = other?.Id ?? 0, OtherTeamName = other?.Name ?? "", TradeDescription = trade == null ? "" : (team?.Name + " traded with " + other?.Name),
                TradePlayersInitiatingTeamReceives = trade == null ? new List<TransactionTradedPlayer>() : trade.Requested.Select(Traded).ToList(),
                TradePlayersOtherTeamReceives = trade == null ? new List<TransactionTradedPlayer>() : trade.Offered.Select(Traded).ToList(),
                TradeFAABMoneyInitiatingTeamReceives = trade?.FaabRequested ?? 0, TradeFAABMoneyOtherTeamReceives = trade?.FaabOffered ?? 0,
                ChoppedPlayerID = chopped?.Id ?? "", ChoppedPlayerFirstName = chopped?.First ?? "", ChoppedPlayerLastName = chopped?.Last ?? "", ChoppedPlayerPosition = chopped?.Pos ?? "",
                ChoppedPlayerNFLTeam = chopped?.Team ?? "", ChoppedPlayerSportsDataForeignKey = "",
                DroppedPlayerID = dropped?.Id ?? "", DroppedPlayerFirstName = dropped?.First ?? "", DroppedPlayerLastName = dropped?.Last ?? "",
                DroppedPlayerPosition = dropped?.Pos ?? "", DroppedPlayerNFLTeam = dropped?.Team ?? "", DroppedPlayerSportsDataForeignKey = ""
            };
            return item;
        }

        // teamID 0 = every team; leagueWeek 0 = every week (league weeks count from the league's first NFL week).
        [Endpoint("Team/GetLeagueTransactionsVM", DataKind.Object)]
        ResponseModel GetLeagueTransactionsVM(Req r)
        {
            var team = TeamOf(r);
            if (team == null)
                return Fail("Team not found.", new LeagueTransactionsVM { Transactions = new List<TransactionsReportItemForMobile>() });
            var league = S.LeagueOf(team);
            int teamId = r.Int("teamID");
            int leagueWeek = r.Int("leagueWeek");
            // A chopped team's players go back to the pool: one chop entry per player.
            var chops = league.Teams.Where(t => t.Chopped).SelectMany(t => t.ChoppedRoster.Select(id => new Transaction
            {
                LeagueId = league.Id, Type = TransactionType.Chop, Date = DateTime.Today.AddDays(-7 * (S.NflWeek - t.ChoppedWeek)), Week = t.ChoppedWeek, TeamId = t.Id, DroppedPlayerId = id
            }));
            var list = S.Transactions.Where(x => x.LeagueId == league.Id).Concat(chops)
                .Where(x => teamId == 0 || x.TeamId == teamId || x.OtherTeamId == teamId)
                .Where(x => leagueWeek == 0 || league.LeagueWeek(x.Week) == leagueWeek)
                .OrderByDescending(x => x.Date).Select(TransactionItem).ToList();
            return Ok(new LeagueTransactionsVM { Transactions = list });
        }

        // ---- team settings ----

        [Endpoint("Team/GetTeamSettingsVM", DataKind.Object)]
        ResponseModel GetTeamSettingsVM(Req r)
        {
            var team = TeamOf(r);
            if (team == null)
                return Fail("Team not found.", new JObject());
            return Ok(new TeamSettingsVM
            {
                TeamName = team.Name, TeamLogo = team.Logo, EnableTradeNotifications = team.TradeNotifications, EnableMessageBoardPostsNotifications = team.BoardNotifications,
                EnableSlowDraftPickNotifications = team.SlowDraftNotifications
            });
        }

        [Endpoint("Team/UpdateTeamSettings")]
        ResponseModel UpdateTeamSettings(Req r)
        {
            var team = TeamOf(r);
            var user = UserOf(r);
            if (team == null || user == null || team.OwnerId != user.Id)
                return Fail("You do not own this team.");
            var name = r.Str("teamName", team.Name).Trim();
            var league = S.LeagueOf(team);
            if (!string.Equals(name, team.Name, StringComparison.Ordinal))
            {
                var error = CheckTeamName(league, name);
                if (error != null && !string.Equals(name, team.Name, StringComparison.OrdinalIgnoreCase))
                    return Fail(error);
                if (name.Length == 0)
                    return Fail("Please enter a team name.");
            }
            team.Name = name;
            team.TradeNotifications = r.Bool("enableTradeNotifications", team.TradeNotifications);
            team.BoardNotifications = r.Bool("enableMessageBoardPostsNotifications", team.BoardNotifications);
            team.SlowDraftNotifications = r.Bool("enableSlowDraftPickNotifications", team.SlowDraftNotifications);
            return Ok(null, "Team settings saved.");
        }
    }
}
