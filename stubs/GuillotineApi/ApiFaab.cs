// Stand-in for the Guillotine backend (not served here): FAAB (blind-bid) bid groups, results and balances.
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
        BidGroupRequestedPlayer RequestedPlayer(Bid b)
        {
            var p = S.PlayerById(b.PlayerId);
            return new BidGroupRequestedPlayer
            {
                PlayerID = b.PlayerId, FirstName = p?.First ?? "", LastName = p?.Last ?? "", PositionCode = p?.Pos ?? "", NFLTeam = p?.Team ?? "",
                BidAmount = b.Amount, PrimaryPlayer = b.Priority == 1, Priority = b.Priority, InjuryStatus = p?.Injury ?? "", HeadshotFileNameAndExtension = ""
            };
        }

        BidGroupDropPlayer DropPlayerOf(string playerId, int priority)
        {
            var p = S.PlayerById(playerId);
            return new BidGroupDropPlayer { PlayerID = playerId, FirstName = p?.First ?? "", LastName = p?.Last ?? "", PositionCode = p?.Pos ?? "", NFLTeam = p?.Team ?? "", Priority = priority, InjuryStatus = p?.Injury ?? "", HeadshotFileNameAndExtension = "" };
        }

        BidGroupLanding Landing(BidGroup g)
        {
            return new BidGroupLanding
            {
                BidGroupID = g.Id,
                BidGroupRequestedPlayers = g.Requested.OrderBy(b => b.Priority).Select(RequestedPlayer).ToList(),
                BidGroupDropPlayers = g.Drops.Select((d, i) => DropPlayerOf(d, i + 1)).ToList(),

            };
        }

        IEnumerable<BidGroup> PendingBidGroups(Team team) => S.BidGroups.Where(g => g.TeamId == team.Id && !g.Processed).OrderBy(g => g.Created).ThenBy(g => g.Id);

        // FAAB runs Wednesday at 11 PM; schedule 1 runs it Friday at 11 PM too (schedule 2: once a week).
        static DateTime NextFaabRun(League league)
        {
            var d = DateTime.Today.AddHours(23);
            while (d < DateTime.Now || (d.DayOfWeek != DayOfWeek.Wednesday && (league.FaabScheduleId != 1 || d.DayOfWeek != DayOfWeek.Friday)))
                d = d.AddDays(1);
            return d;
        }

        [Endpoint("Team/GetFAABLandingVM", DataKind.Object)]
        ResponseModel GetFAABLandingVM(Req r)
        {
            var team = TeamOf(r);
            var user = UserOf(r);
            if (team == null)
                return Fail("Team not found.", new JObject());
            var league = S.LeagueOf(team);
            var state = BiddingState(league);
            var top = S.AvailablePlayers(league).OrderByDescending(p => p.Proj).Take(5).Select(p => FreeAgent(league, p)).ToList();
            return Ok(Wire.With(new FAABLandingVM
            {
                LogosFolderUrl = LogosFolderUrl, NotifyUpcomingFAABRuns = user?.NotifyUpcomingFaabRuns ?? false, FAABPeriodIsOpen = league.FaabOpen, FCFSIsOpen = league.FcfsOpen,
                TradingAllowed = league.AllowTrading, NextBidGroupProcessingDate = NextFaabRun(league).ToString("ddd MMM d, h:mm tt", CultureInfo.InvariantCulture),
                BidGroups = PendingBidGroups(team).Select(Landing).ToList(),
                DropPlayerRequired = RosterFull(league, team), OverallPanelVM = OverviewPanel(league, team), FreeAgentBiddingState = state,
                EnableFARequests = league.FaabOpen || league.FcfsOpen, FAStatusMessage = state.StatusMessage, FirstFAABPeriodOfWeek = league.FaabOpen
            }, ("TopFreeAgentPickups", top)));
        }

        [Endpoint("Team/GetFAABCreateBidGroupLandingVM", DataKind.Object)]
        ResponseModel GetFAABCreateBidGroupLandingVM(Req r)
        {
            var team = TeamOf(r);
            var user = UserOf(r);
            if (team == null)
                return Fail("Team not found.", new JObject());
            var league = S.LeagueOf(team);
            var vm = new FAABCreateBidGroupLandingVM
            {
                TeamFAABBalance = team.Faab, DropPlayerRequired = RosterFull(league, team), HideFAABTutorialVideo = user?.HideFaabTutorialVideo ?? false,
                Roster = RosterOf(league, team, false)
            };
            return Ok(Wire.With(vm, ("FreeAgents", S.AvailablePlayers(league).OrderByDescending(p => p.Proj).Select(p => FreeAgent(league, p)).ToList())));
        }

        // requestedPlayers "priority_bid_playerID;...", dropPlayers "priority_playerID;...". Bids are checked against the FAAB balance.
        [Endpoint("Team/SaveBidGroup", DataKind.Number)]
        ResponseModel SaveBidGroup(Req r)
        {
            var team = TeamOf(r);
            if (team == null)
                return Fail("Team not found.", 0);
            var league = S.LeagueOf(team);
            if (!league.FaabOpen)
                return Fail("FAAB bidding is closed right now.", 0);
            if (team.Chopped)
                return Fail("Your team has been chopped.", 0);
            var requested = new List<Bid>();
            foreach (var item in r.Str("requestedPlayers").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = item.Split('_');
                if (parts.Length < 3 || !int.TryParse(parts[0], out int priority) || !int.TryParse(parts[1], out int amount))
                    return Fail("Invalid bid: " + item, 0);
                requested.Add(new Bid { Priority = priority, Amount = amount, PlayerId = string.Join("_", parts.Skip(2)) });
            }
            var drops = r.Str("dropPlayers").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => x.Split('_')).Select(x => (Priority: int.TryParse(x[0], out int pr) ? pr : 0, PlayerId: x.Length > 1 ? string.Join("_", x.Skip(1)) : x[0]))
                .OrderBy(x => x.Priority).Select(x => x.PlayerId).Where(id => id.Length > 0).ToList();
            if (requested.Count == 0)
                return Fail("Add at least one player to bid on.", 0);
            foreach (var bid in requested)
            {
                var p = S.PlayerById(bid.PlayerId);
                if (p == null)
                    return Fail("Unknown player " + bid.PlayerId + ".", 0);
                if (S.OwnerOf(league, p.Id) != null)
                    return Fail(p.FullName + " is not a free agent.", 0);
                if (bid.Amount < 0)
                    return Fail("A bid cannot be negative.", 0);
                if (bid.Amount > team.Faab)
                    return Fail("Your bid of $" + bid.Amount + " for " + p.FullName + " is more than your FAAB balance of $" + team.Faab + ".", 0);
            }
            foreach (var d in drops)
                if (team.Roster.All(x => x.PlayerId != d))
                    return Fail((S.PlayerById(d)?.FullName ?? d) + " is not on your roster.", 0);
            if (RosterFull(league, team) && drops.Count == 0)
                return Fail("Your roster is full: add a player to drop.", 0);
            int id = r.Int("bidGroupID");
            var group = id == 0 ? null : PendingBidGroups(team).FirstOrDefault(g => g.Id == id);
            if (id != 0 && group == null)
                return Fail("That bid group can no longer be changed.", 0);
            if (group == null)
            {
                group = new BidGroup { Id = S.NewId(), LeagueId = league.Id, TeamId = team.Id, Week = S.NflWeek };
                S.BidGroups.Add(group);
            }
            group.Requested = requested;
            group.Drops = drops;
            return Ok(group.Id, "Bid group saved.");
        }

        [Endpoint("Team/DeleteBidGroup")]
        ResponseModel DeleteBidGroup(Req r)
        {
            var team = TeamOf(r);
            var group = team == null ? null : PendingBidGroups(team).FirstOrDefault(g => g.Id == r.Int("bidgroupid"));
            if (group == null)
                return Fail("Bid group not found.");
            S.BidGroups.Remove(group);
            return Ok(null, "Bid group deleted.");
        }

        // Data = the new copy as a BidGroup.
        [Endpoint("Team/CopyBidGroup", DataKind.Object)]
        ResponseModel CopyBidGroup(Req r)
        {
            var team = TeamOf(r);
            var group = team == null ? null : PendingBidGroups(team).FirstOrDefault(g => g.Id == r.Int("bidgroupid"));
            if (group == null)
                return Fail("Bid group not found.", new JObject());
            var copy = new BidGroup
            {
                Id = S.NewId(), LeagueId = group.LeagueId, TeamId = group.TeamId, Week = group.Week,
                Requested = group.Requested.Select(b => new Bid { Priority = b.Priority, Amount = b.Amount, PlayerId = b.PlayerId }).ToList(), Drops = group.Drops.ToList()
            };
            S.BidGroups.Add(copy);
            var landing = Landing(copy);
            return Ok(new Guillotine.Shared.Models.BidGroup { BidGroupID = copy.Id, BidGroupRequestedPlayers = landing.BidGroupRequestedPlayers, BidGroupDropPlayers = landing.BidGroupDropPlayers }, "Bid group copied.");
        }

        [Endpoint("Team/SetUserNotifyUpcomingFAABRuns")]
        ResponseModel SetUserNotifyUpcomingFAABRuns(Req r)
        {
            var user = UserOf(r);
            if (user == null)
                return Fail("Not logged in.");
            user.NotifyUpcomingFaabRuns = r.Bool("notifyUpcomingFAABRuns");
            return Ok(user.NotifyUpcomingFaabRuns);
        }

        [Endpoint("Team/HideFAABTutorialVideo")]
        ResponseModel HideFAABTutorialVideo(Req r)
        {
            var user = UserOf(r);
            if (user == null)
                return Fail("Not logged in.");
            user.HideFaabTutorialVideo = r.Bool("hideFAABTutorialVideo");
            return Ok(user.HideFaabTutorialVideo);
        }

        BidGroupReportItem ReportItem(League league, FaabReportItem x, List<FaabReportItem> run)
        {
            var p = S.PlayerById(x.Bid.PlayerId);
            var d = x.DroppedPlayerId == null ? null : S.PlayerById(x.DroppedPlayerId);
            var team = S.TeamById(x.TeamId);
            var others = run.Where(o => o.Bid.PlayerId == x.Bid.PlayerId && o != x).Select(o => o.Bid.Amount).ToList();
            return new BidGroupReportItem
            {
                LeagueID = league.Id, LeagueName = league.Name, CALMEDORLeagueTypeID = league.LeagueTypeId, CALMEDORLeagueType = LeagueTypeLabel(league), NFLWeek = x.Week,
                BidGroupID = x.BidGroupId, BidGroupCreationDate = x.RunDate, ArchiveDateTime = x.RunDate, ProcessingDay = x.RunDate.DayOfWeek.ToString(), BidGroupProcessed = true,
                FantasyTeamID = x.TeamId, FantasyTeamName = team?.Name ?? "", RequestedPlayerID = x.Bid.PlayerId, RequestedPlayerFirstName = p?.First ?? "", RequestedPlayerLastName = p?.Last ?? "",
                RequestedPlayerPositionLabel = p?.Pos ?? "", RequestedPlayerNFLTeamLabel = p?.Team ?? "", BidAmount = x.Bid.Amount, PrimaryPlayer = x.Bid.Priority == 1,
                RequestedPlayerPriority = x.Bid.Priority, Won = x.Won, RequestedPlayerCancelled = !x.Won && x.Reason.Length > 0, RequestedPlayerValidationFailureReason = x.Reason,
                DropPlayerID = x.DroppedPlayerId ?? "", DropPlayer = d?.FullName ?? "", DroppedPlayerFirstName = d?.First ?? "", DroppedPlayerLastName = d?.Last ?? "",
                DroppedPlayerPositionLabel = d?.Pos ?? "", DroppedPlayerNFLTeamLabel = d?.Team ?? "", NextHighestBid = others.Where(a => a <= x.Bid.Amount).DefaultIfEmpty(0).Max(),
                RequestedPlayerByeWeek = p?.Bye ?? 0, RequestedPlayerNextGameOpponent = p?.Opp ?? "", RequestedPlayerNextGameKickoff = p?.Kickoff ?? "",
                RequestedPlayerInjuryStatus = p?.Injury ?? "", RequestedPlayerHeadshotFileNameAndExtension = ""
            };
        }

        // faabRunDate = DateTime.MinValue asks for the latest run.
        [Endpoint("Team/GetFAABResultsVM", DataKind.Object)]
        ResponseModel GetFAABResultsVM(Req r)
        {
            var team = TeamOf(r);
            if (team == null)
                return Fail("Team not found.", new JObject());
            var league = S.LeagueOf(team);
            var runs = S.FaabReports.Where(x => x.LeagueId == league.Id).Select(x => x.RunDate).Distinct().OrderByDescending(d => d).ToList();
            var asked = r.Date("faabRunDate", DateTime.MinValue);
            var date = runs.FirstOrDefault(d => Math.Abs((d - asked).TotalSeconds) < 1);
            if (date == default)
                date = runs.FirstOrDefault();
            var run = S.FaabReports.Where(x => x.LeagueId == league.Id && x.RunDate == date).ToList();
            return Ok(new FAABResultsVM
            {
                FAABProcesingDates = runs.Select(d => new FAABResultsDate(d)).ToList(),
                FAABReportDate = date, ReportItems = run.OrderByDescending(x => x.Won).ThenByDescending(x => x.Bid.Amount).Select(x => ReportItem(league, x, run)).ToList()
            });
        }

        [Endpoint("Team/GetLeagueFAABBalancesVM", DataKind.Object)]
        ResponseModel GetLeagueFAABBalancesVM(Req r)
        {
            var team = TeamOf(r);
            if (team == null)
                return Fail("Team not found.", new JObject());
            var league = S.LeagueOf(team);
            return Ok(new LeagueFAABBalancesVM
            {
                Teams = league.Teams.OrderBy(t => t.Chopped).ThenByDescending(t => t.Faab).Select(t => new TeamFAABBalanceVM
                {
                    UsersTeam = t == team, TeamID = t.Id, TeamName = t.Name, TeamLogoFile = t.Logo, FAABFundsAvailable = t.Faab, Chopped = t.Chopped,
                    ChoppedLeagueWeek = t.Chopped ? league.LeagueWeek(t.ChoppedWeek) : 0, ChoppedNFLWeek = t.ChoppedWeek,
                    UserInitials = S.UserById(t.OwnerId)?.Initials ?? ""
                }).ToList()
            });
        }

        // Winning bids by player, from the FAAB runs held so far.
        [Endpoint("Team/GetFAABDataReportVM", DataKind.Object)]
        ResponseModel GetFAABDataReportVM(Req r)
        {
            var team = TeamOf(r);
            if (team == null)
                return Fail("Team not found.", new JObject());
            var won = S.FaabReports.Where(x => x.Won).ToList();
            var items = won.GroupBy(x => x.Bid.PlayerId).Select(g =>
            {
                var p = S.PlayerById(g.Key);
                var bids = g.Select(x => x.Bid.Amount).ToList();
                var last = g.Where(x => x.Week == S.NflWeek).Select(x => x.Bid.Amount).DefaultIfEmpty(0).ToList();
                return new GuillotineBiddingDataReportItem
                {
                    PlayerID = g.Key, FirstName = p?.First ?? "", LastName = p?.Last ?? "", PositionCode = p?.Pos ?? "", NFLTeamCode = p?.Team ?? "",
                    PercentageOwned = p == null ? 0 : OwnedPercentage(p), HeadshotFileNameAndExtension = "",
                    AverageWinBidLastWeek = (int)last.Average(), MinWinBidLastWeek = last.Min(), MaxWinBidLastWeek = last.Max(), TotalFAABSpentLastWeek = last.Sum(),
                    AverageWinBidSeason = (int)bids.Average(), MinWinBidSeason = bids.Min(), MaxWinBidSeason = bids.Max(), TotalFAABSpentSeason = bids.Sum(),
                    ReportAverageWinBid = (int)bids.Average(), ReportMinWinBid = bids.Min(), ReportMaxWinBid = bids.Max(), ReportTotalFAABSpent = bids.Sum()
                };
            }).OrderByDescending(x => x.TotalFAABSpentSeason).ToList();
            return Ok(new BiddingDataReportVM { ReportItems = items });
        }
    }
}
