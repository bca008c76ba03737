// Stand-in for the Guillotine backend (not served here): lineups, rosters, player cards, drops and first-come pickups.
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
        [Endpoint("Team/GetSetLineupVM", DataKind.Object)]
        ResponseModel GetSetLineupVM(Req r)
        {
            var team = TeamOf(r.Int("leagueID"), r.Int("teamID"));
            if (team == null)
                return Fail("Team not found.", new JObject());
            var league = S.LeagueOf(team);
            var lastChopped = league.Teams.Where(t => t.Chopped).OrderByDescending(t => t.ChoppedWeek).FirstOrDefault();
            var positions = team.Roster.Select(x => S.PlayerById(x.PlayerId)?.Pos).ToList();
            int rank = league.AliveTeams.OrderByDescending(ProjectedPoints).ToList().IndexOf(team) + 1;
            var vm = new SetLineupVM
            {
                UserIsPrivateLeagueCommish = league.Private && league.CommishId == team.OwnerId,
                LogosFolderUrl = LogosFolderUrl,
                LeagueID = league.Id, LeagueName = league.Name, LeagueFormat = "Classic", TeamID = team.Id, TeamName = team.Name, TeamLogoFile = team.Logo,
                BidGroupsCreated = S.BidGroups.Count(g => g.TeamId == team.Id && !g.Processed),
                TradesOffersCreated = S.Trades.Count(t => t.OfferingTeamId == team.Id && t.Status == TradeStatus.Pending),
                TradesOffersReceived = S.Trades.Count(t => t.OtherTeamId == team.Id && t.Status == TradeStatus.Pending),
                TradingAllowed = league.AllowTrading, FreeAgentBiddingState = BiddingState(league), EnableFARequests = league.FaabOpen || league.FcfsOpen,
                FAStatusMessage = BiddingState(league).StatusMessage, PublicLeague = league.Public, TeamManagementMode = league.TeamManagementMode,
                NumTeamsInLeague = league.MaxTeams, NumOwnedTeamsInLeague = league.OwnedTeams, NumUnownedTeamsInLeague = league.MaxTeams - league.Teams.Count,
                DraftStartMode = league.Draft.StartMode, CommishHasManuallyStartedDraft = league.Draft.CommishStartedManually, DraftCurrentState = league.Draft.State,
                ShowLeagueInviteLink = league.Private && league.Teams.Count < league.MaxTeams, LeagueInviteLink = league.Private ? WebSiteUrl + "JoinGuillotinePrivateLeague.aspx?refid=" + league.JoinRef : "",
                OverallPanelVM = OverviewPanel(league, team), ShowFAABBanner = league.FaabOpen,
                LastChoppedTeamName = lastChopped?.Name ?? "", LastChoppedTeamLogoFile = lastChopped?.Logo ?? "",
                Starters = Starters(league, team),
                BenchPlayers = team.Roster.Where(x => x.Slot == "BN").Select(x => Rostered(league, team, x)).Where(x => x != null).ToList(),
                InjuredReserves = team.Roster.Where(x => x.Slot == "IR").Select(x => Rostered(league, team, x)).Where(x => x != null).ToList(),
                RosteredQBsCount = positions.Count(p => p == "QB"), RosteredRBsCount = positions.Count(p => p == "RB"),
                RosteredWRsCount = positions.Count(p => p == "WR"), RosteredTEsCount = positions.Count(p => p == "TE")
            };
            return Ok(vm);
        }

        // Row ids: starter "S:<playerID>:<slot>", open starting slot "OSS:<slot>", bench player "B:<playerID>", the bench "BENCH:Open".
        [Endpoint("Team/ProcessMovePlayerRequest")]
        ResponseModel ProcessMovePlayerRequest(Req r)
        {
            var team = TeamOf(r);
            if (team == null)
                return Fail("Team not found.");
            var league = S.LeagueOf(team);
            var source = r.Str("sourceReferenceInfo").Split(':');
            var target = r.Str("destinationReferenceInfo").Split(':');
            if (source.Length < 2 || target.Length < 2)
                return Fail("Invalid lineup move.");
            var spot = team.Roster.FirstOrDefault(x => x.PlayerId == source[1] && x.Slot != "IR");
            if (spot == null || (source[0] == "S") != (spot.Slot != "BN"))
                return Fail("That player is not in that lineup spot any more.");
            var player = S.PlayerById(spot.PlayerId);
            string Fits(RosterSpot who, string slot) => State.SlotAccepts(slot, S.PlayerById(who.PlayerId)?.Pos) ? null : S.PlayerById(who.PlayerId)?.FullName + " (" + S.PlayerById(who.PlayerId)?.Pos + ") cannot play in the " + SlotLabel(slot) + " slot.";
            switch (target[0])
            {
                case "BENCH":
                    if (spot.Slot == "BN")
                        return Fail(player.FullName + " is already on the bench.");
                    spot.Slot = "BN";
                    return Ok(null, player.FullName + " moved to the bench.");
                case "OSS":
                {
                    var slot = target[1];
                    if (!S.OpenStarterSlots(league, team).Contains(slot))
                        return Fail("That starting slot is not open.");
                    var error = Fits(spot, slot);
                    if (error != null)
                        return Fail(error);
                    spot.Slot = slot;
                    return Ok(null, player.FullName + " moved to " + SlotLabel(slot) + ".");
                }
                case "S":
                case "B":
                {
                    var other = team.Roster.FirstOrDefault(x => x.PlayerId == target[1] && x.Slot != "IR");
                    if (other == null || other == spot || (target[0] == "S") != (other.Slot != "BN"))
                        return Fail("That player is not in that lineup spot any more.");
                    if (spot.Slot == "BN" && other.Slot == "BN")
                        return Fail("Both players are on the bench.");
                    var error = Fits(spot, other.Slot) ?? Fits(other, spot.Slot);
                    if (error != null)
                        return Fail(error);
                    (spot.Slot, other.Slot) = (other.Slot, spot.Slot);
                    return Ok(null, player.FullName + " swapped with " + S.PlayerById(other.PlayerId)?.FullName + ".");
                }
                default:
                    return Fail("Invalid lineup move.");
            }
        }

        [Endpoint("Team/GetTeamLineupVM", DataKind.Object)]
        ResponseModel GetTeamLineupVM(Req r)
        {
            var team = TeamOf(r.Int("leagueID"), r.Int("teamID"));
            if (team == null)
                return Fail("Team not found.", new JObject());
            var league = S.LeagueOf(team);
            var panel = OverviewPanel(league, team);
            return Ok(new TeamRosterForFLPopupVM
            {
                TeamID = team.Id, TeamName = team.Name, TeamLogoFile = team.Logo, FAABDollarsRemaining = team.Faab, ProjectedFantasyPoints = ProjectedPoints(team),
                ProjectedWeekRank = panel.ProjectedWeekRank, ProjectedWeekRankSuffix = panel.ProjectedWeekRankSuffix, ProjectedWeekRankLabel = panel.ProjectedWeekRankLabel,
                AverageFantasyPointsPerWeek = team.WeekPoints.Count == 0 ? 0 : Math.Round(team.WeekPoints.Values.Average(), 2), Chopped = team.Chopped, ChoppedWeek = team.ChoppedWeek,
                Starters = Starters(league, team), BenchPlayers = team.Roster.Where(x => x.Slot != "IR" && !league.StarterSlots.Contains(x.Slot)).Select(x => Rostered(league, team, x)).Where(x => x != null).ToList()
            });
        }

        List<TeamRosterForPopupVM_RosterSlot> RosterSlots(League league, Team team)
        {
            var list = new List<TeamRosterForPopupVM_RosterSlot>();
            TeamRosterForPopupVM_RosterSlot Slot(string label, bool starting, RosterSpot spot)
            {
                var p = spot == null ? null : S.PlayerById(spot.PlayerId);
                var rp = spot == null ? null : Rostered(league, team, spot);
                return new TeamRosterForPopupVM_RosterSlot
                {
                    StartingSlot = starting, SlotFilled = p != null, SlotLabel = SlotLabel(label), PlayerID = p?.Id ?? "", HeadshotFileNameAndExtension = "",
                    FirstName = p?.First ?? "", LastName = p?.Last ?? "",
                    PositionCode = p?.Pos ?? "", NFLTeamCode = p?.Team ?? "", ByeWeek = p?.Bye ?? 0, ADP = p?.Adp ?? 0, DraftedAtPick = rp?.DraftedAtPick ?? "",
                    ProjectedFantasyPoints = p?.Proj ?? 0, ProjectedFantasyPointsLabel = p == null ? "" : p.Proj.ToString("0.0", CultureInfo.InvariantCulture), ProjHeading = "PROJ",
                    PlayerNews = p != null && RecentNews(p), InjuryStatus = p?.Injury ?? "", AvgFP = p?.AvgPoints ?? 0, Player = rp ?? EmptyPlayer(),
                    ShowProjectionsInfo = league.DraftComplete, ShowDraftPickInfo = !league.DraftComplete
                };
            }
            var used = new HashSet<RosterSpot>();
            foreach (var slot in league.StarterSlots)
            {
                var spot = team.Roster.FirstOrDefault(x => x.Slot == slot && !used.Contains(x));
                if (spot != null)
                    used.Add(spot);
                list.Add(Slot(slot, true, spot));
            }
            var bench = team.Roster.Where(x => x.Slot == "BN").ToList();
            for (int i = 0; i < Math.Max(league.BenchSlots, bench.Count); i++)
                list.Add(Slot("BN", false, i < bench.Count ? bench[i] : null));
            foreach (var ir in team.Roster.Where(x => x.Slot == "IR"))
                list.Add(Slot("IR", false, ir));
            return list;
        }

        [Endpoint("Team/GetTeamRosterForPopupVM", DataKind.Array)]
        ResponseModel GetTeamRosterForPopupVM(Req r)
        {
            var team = TeamOf(r.Int("leagueID"), r.Int("teamID"));
            return team == null ? Fail("Team not found.", new JArray()) : Ok(RosterSlots(S.LeagueOf(team), team));
        }

        [Endpoint("Team/GetTeamRosterForFLDraftRoomVM", DataKind.Array)]
        ResponseModel GetTeamRosterForFLDraftRoomVM(Req r)
        {
            var team = TeamOf(r.Int("leagueID"), r.Int("teamID"));
            return team == null ? Fail("Team not found.", new JArray()) : Ok(RosterSlots(S.LeagueOf(team), team));
        }

        LeagueTeam LeagueTeamOf(League league, Team t)
        {
            return new LeagueTeam { TeamID = t.Id, TeamName = t.Name, TeamLogo = t.Logo, RemainingFAAB = t.Faab, ProjectedFantasyPoints = ProjectedPoints(t), Chopped = t.Chopped, ChoppedWeek = t.ChoppedWeek, Roster = RosterOf(league, t) };
        }

        // The app sends only "teamID" (often 0 = its league id): a team id gives that team's league, else it is read as a league id.
        [Endpoint("Team/GetLeagueTeams", DataKind.Array)]
        ResponseModel GetLeagueTeams(Req r)
        {
            int id = r.Int("teamID", r.Int("leagueID"));
            var league = S.LeagueOf(S.TeamById(id)) ?? S.LeagueById(id) ?? S.LeagueById(r.Int("leagueID"));
            if (league == null)
                return Fail("League not found.", new JArray());
            return Ok(league.Teams.OrderBy(t => t.Chopped).ThenBy(t => t.Name).Select(t => LeagueTeamOf(league, t)).ToList());
        }

        [Endpoint("Team/GetRostersVM", DataKind.Object)]
        ResponseModel GetRostersVM(Req r)
        {
            var league = S.LeagueById(r.Int("leagueID"));
            if (league == null)
                return Fail("League not found.", new RostersVM());
            return Ok(new RostersVM { LeagueTeams = league.AliveTeams.OrderBy(t => t.Name).Select(t => LeagueTeamOf(league, t)).ToList() });
        }

        List<PlayerNewsItemForMobile> NewsFor(Player p)
        {
            return S.News.Where(n => n.PlayerId == p.Id).OrderBy(n => n.DaysAgo).Select(n => new PlayerNewsItemForMobile
            {
                FullName = p.FullName, Report = n.Report, Insight = n.Insight, ReleaseDateLabel = DateTime.Today.AddDays(-n.DaysAgo).ToString("MMM d", CultureInfo.InvariantCulture)
            }).ToList();
        }

        [Endpoint("Team/GetPlayerCard", DataKind.Object)]
        ResponseModel GetPlayerCard(Req r)
        {
            var p = S.PlayerById(r.Str("playerID"));
            var league = S.LeagueById(r.Int("leagueID"));
            if (p == null)
                return Fail("Player not found.", new JObject());
            var owner = league == null ? null : S.OwnerOf(league, p.Id);
            return Ok(new PlayerCardViewModelForMobile
            {
                FirstName = p.First, LastName = p.Last, Position = p.Pos, HeadshotImageUrl = "", TeamLogoFilename = p.Team + ".png", TeamLogoFilenameLarge = p.Team + "_large.png",
                OwnedByFantasyTeamName = owner?.Name ?? "Free agent", PositionRanking = p.Pos + PositionRank(p), YtdAvgFP = p.AvgPoints, ProjectedFP = p.Proj,
                OwnedPercentageFormatted = OwnedPercentage(p).ToString("0.#", CultureInfo.InvariantCulture) + "%",
                CurrentSeasonWeeklyStats = p.Points.Select((pts, i) => new PlayerStatsForMobile { Week = i + 1, FantasyPoints = pts, ShowValue = true }).ToList(),
                PreviousSeasonWeeklyStats = p.LastSeasonPoints.Select((pts, i) => new PlayerStatsForMobile { Week = i + 1, FantasyPoints = pts, ShowValue = true }).ToList(), News = NewsFor(p)
            });
        }

        [Endpoint("Team/PlayerCardStatsForMobile", DataKind.Object)]
        ResponseModel PlayerCardStatsForMobile(Req r)
        {
            return S.PlayerById(r.Str("playerID")) == null ? Fail("Player not found.", new JObject()) : Ok(new PlayerCardStatsForMobile());
        }

        [Endpoint("DraftRoom/GetDraftRoomPlayerStatsVM", DataKind.Object)]
        ResponseModel GetDraftRoomPlayerStatsVM(Req r)
        {
            return S.PlayerById(r.Str("playerID")) == null ? Fail("Player not found.", new JObject()) : Ok(new FullPlayerStatsVM());
        }

        // ---- drops and first-come-first-served pickups ----

        [Endpoint("Team/GetFreeAgentAddPlayerVM", DataKind.Object)]
        ResponseModel GetFreeAgentAddPlayerVM(Req r)
        {
            var team = TeamOf(r);
            if (team == null)
                return Fail("Team not found.", Wire.With(new FreeAgentPickupViewModel { FAPickupValidationMessage = "" }, ("FreeAgents", new JArray())));
            var league = S.LeagueOf(team);
            var position = r.Str("position").Trim().ToUpperInvariant();
            var search = r.Str("searchText").Trim();
            int max = r.Int("maxperposition");
            int mode = r.Int("requestMode", 3);
            bool rostered = r.Bool("includeRosteredPlayers") || mode == 4;
            var players = S.Players.Where(p => position.Length == 0 || position == "ALL" || p.Pos == position || (position == "FLEX" && State.SlotAccepts("RBWRTE", p.Pos)))
                .Where(p => search.Length == 0 || p.FullName.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0 || p.Team.Equals(search, StringComparison.OrdinalIgnoreCase))
                .Where(p => rostered || S.OwnerOf(league, p.Id) == null)
                .OrderBy(p => S.OwnerOf(league, p.Id) == null ? 0 : 1).ThenByDescending(p => p.Proj);
            var list = players.Select(p => FreeAgent(league, p));
            if (max > 0)
                list = list.GroupBy(f => f.Position).SelectMany(g => g.Take(max));
            var vm = new FreeAgentPickupViewModel
            {
                FAABBalance = team.Faab, FAABOpen = league.FaabOpen, FCFSOpen = league.FcfsOpen,
                FAPickupValidationMessage = league.FaabOpen || league.FcfsOpen ? "" : "Free agency is closed right now."
            };
            return Ok(Wire.With(vm, ("FreeAgents", list.ToList())));
        }

        bool RosterFull(League league, Team team) => S.ActiveCount(team) >= league.ActiveRosterSize;

        [Endpoint("Team/GetFreeAgentDropPlayerVM", DataKind.Object)]
        ResponseModel GetFreeAgentDropPlayerVM(Req r)
        {
            var team = TeamOf(r);
            var p = S.PlayerById(r.Str("requestedPlayerID"));
            if (team == null)
                return Fail("Team not found.", new JObject());
            var league = S.LeagueOf(team);
            var vm = new FreeAgentDropPlayerViewModel { LeagueRosterSize = league.ActiveRosterSize, TeamRosterSize = S.ActiveCount(team), Roster = RosterOf(league, team, false) };
            return Ok(Wire.With(vm, ("RequestedPlayer", p == null ? null : FreeAgent(league, p))));
        }

        [Endpoint("Team/GetFCFSPickupConfirmVM", DataKind.Object)]
        ResponseModel GetFCFSPickupConfirmVM(Req r)
        {
            var team = TeamOf(r);
            var p = S.PlayerById(r.Str("requestedPlayerID"));
            if (team == null || p == null)
                return Fail("Player or team not found.", new JObject());
            var league = S.LeagueOf(team);
            var drop = team.Roster.FirstOrDefault(x => x.PlayerId == r.Str("dropPlayerID"));
            return Ok(Wire.With(new FCFSPickupConfirmViewModel { DropPlayer = drop == null ? null : Rostered(league, team, drop) }, ("RequestedPlayer", FreeAgent(league, p))));
        }

        // Takes effect at once: the player joins the roster (the drop player leaves first when the roster is full).
        [Endpoint("Team/SubmitFCFSPickupRequest")]
        ResponseModel SubmitFCFSPickupRequest(Req r)
        {
            var team = TeamOf(r);
            var p = S.PlayerById(r.Str("requestedPlayerID"));
            if (team == null || p == null)
                return Fail("Player or team not found.");
            var league = S.LeagueOf(team);
            if (team.Chopped)
                return Fail("Your team has been chopped.");
            if (!league.FcfsOpen)
                return Fail("First come, first served pickups are not open right now.");
            var owner = S.OwnerOf(league, p.Id);
            if (owner != null)
                return Fail(p.FullName + " is already on " + owner.Name + ".");
            var dropId = r.Str("dropPlayerID");
            var drop = dropId.Length == 0 || dropId == "0" ? null : team.Roster.FirstOrDefault(x => x.PlayerId == dropId);
            if (dropId.Length > 0 && dropId != "0" && drop == null)
                return Fail("The player to drop is not on your roster.");
            if (RosterFull(league, team) && (drop == null || drop.Slot == "IR"))
                return Fail("Your roster is full: choose a player to drop.");
            if (drop != null)
                S.DropPlayer(league, team, drop.PlayerId);
            S.AddToRoster(league, team, p.Id);
            S.Log(league, TransactionType.FcfsPickup, team, p.Id, drop?.PlayerId);
            return Ok(null, p.FullName + " was added to your team" + (drop == null ? "." : " and " + S.PlayerById(drop.PlayerId)?.FullName + " was dropped."));
        }

        [Endpoint("Team/GetDropPlayerVM", DataKind.Object)]
        ResponseModel GetDropPlayerVM(Req r)
        {
            var team = TeamOf(r);
            return team == null ? Fail("Team not found.", new DropPlayerVM()) : Ok(new DropPlayerVM { Roster = RosterOf(S.LeagueOf(team), team) });
        }

        [Endpoint("Team/DropPlayer")]
        ResponseModel DropPlayer(Req r)
        {
            var team = TeamOf(r);
            var p = S.PlayerById(r.Str("dropPlayerID"));
            if (team == null || p == null)
                return Fail("Player or team not found.");
            var league = S.LeagueOf(team);
            if (!league.DraftComplete)
                return Fail("Players cannot be dropped until the draft is complete.");
            if (!S.DropPlayer(league, team, p.Id))
                return Fail(p.FullName + " is not on your roster.");
            S.Log(league, TransactionType.Drop, team, null, p.Id);
            return Ok(null, p.FullName + " was dropped.");
        }
    }
}
