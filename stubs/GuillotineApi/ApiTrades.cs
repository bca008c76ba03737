// Stand-in for the Guillotine backend (not served here): trade offers (create, accept with roster checks, reject, withdraw, drops).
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
        // ResultCode of a trade whose roster check fails: the acting team's roster would be too big (4),
        // the other team's roster would be too big (5), or a listed drop player is not on the roster (6).
        const int TradeRosterTooBig = 4;
        const int TradeOtherRosterTooBig = 5;
        const int TradeDropInvalid = 6;

        [Endpoint("Team/GetTradeLauncherVM", DataKind.Object)]
        ResponseModel GetTradeLauncherVM(Req r)
        {
            var team = TeamOf(r);
            if (team == null)
                return Fail("Team not found.", new TradeLauncherViewModel { RosteredPlayers = new List<RosteredPlayerViewModel>() });
            var league = S.LeagueOf(team);
            var players = league.AliveTeams.Where(t => t != team).OrderBy(t => t.Name).SelectMany(t => RosterOf(league, t)).ToList();
            return Ok(new TradeLauncherViewModel { RosteredPlayers = players });
        }

        [Endpoint("Team/GetCreateTradeOfferVM", DataKind.Object)]
        ResponseModel GetCreateTradeOfferVM(Req r)
        {
            var team = TeamOf(r);
            var other = team == null ? null : TeamOf(team.LeagueId, r.Int("otherTeamID"));
            if (team == null || other == null || other == team)
                return Fail("Team not found.", new CreateTradeOfferViewModel { OfferingTeamName = "", OtherTeamName = "", TeamsRosters = new List<RosteredPlayerViewModel>() });
            var league = S.LeagueOf(team);
            return Ok(new CreateTradeOfferViewModel
            {
                OfferingTeamID = team.Id, OfferingTeamName = team.Name, OfferingTeamFAABBalance = team.Faab,
                OtherTeamID = other.Id, OtherTeamName = other.Name, OtherTeamFAABBalance = other.Faab,
                TeamsRosters = RosterOf(league, team).Concat(RosterOf(league, other)).ToList()
            });
        }

        // Active roster size after the team gives, gets and drops the given players.
        int SizeAfter(Team team, IEnumerable<string> give, IEnumerable<string> get, IEnumerable<string> drop)
        {
            var ids = team.Roster.Where(x => x.Slot != "IR").Select(x => x.PlayerId).ToList();
            foreach (var id in give.Concat(drop))
                ids.Remove(id);
            return ids.Count + get.Count();
        }

        TradeRosterValidationResult Validation(League league, Team team, int resultCode, int after, string message)
        {
            return new TradeRosterValidationResult
            {
                Valid = false, ResultCode = resultCode, Message = message,
                InfoVM = new TradeOfferRosterValidationInfoVM
                {
                    TeamName = team.Name, LeagueRosterSize = league.ActiveRosterSize, TeamRosterSize = S.ActiveCount(team), NumIRSlots = league.IRSlots,
                    NumStarters = league.StarterSlots.Count, NumOnBench = team.Roster.Count(x => x.Slot == "BN"), NumOnIR = team.Roster.Count(x => x.Slot == "IR"), RosterSizeAfterTrade = after
                }
            };
        }

        // Checks a trade's players, FAAB and the rosters; null when it can go ahead, else the failure to answer.
        TradeResponseModel CheckTrade(League league, Team offering, Team other, Trade t, Team acting)
        {
            if (!league.AllowTrading)
                return TradeFail("Trading is not allowed in this league.");
            if (offering.Chopped || other.Chopped)
                return TradeFail("A chopped team cannot trade.");
            if (t.Offered.Count + t.Requested.Count + t.FaabOffered + t.FaabRequested == 0)
                return TradeFail("Add at least one player or FAAB dollars to the trade.");
            if (t.Offered.Any(id => offering.Roster.All(x => x.PlayerId != id)))
                return TradeFail("A player offered is no longer on " + offering.Name + ".");
            if (t.Requested.Any(id => other.Roster.All(x => x.PlayerId != id)))
                return TradeFail("A player requested is no longer on " + other.Name + ".");
            if (t.FaabOffered < 0 || t.FaabRequested < 0)
                return TradeFail("FAAB dollars cannot be negative.");
            if (t.FaabOffered > offering.Faab)
                return TradeFail(offering.Name + " does not have $" + t.FaabOffered + " of FAAB.");
            if (t.FaabRequested > other.Faab)
                return TradeFail(other.Name + " does not have $" + t.FaabRequested + " of FAAB.");
            foreach (var (team, drops, inTrade) in new[] { (offering, t.OfferingDrops, t.Offered), (other, t.OtherDrops, t.Requested) })
            {
                if (drops.Any(id => team.Roster.All(x => x.PlayerId != id) || inTrade.Contains(id)))
                {
                    var v = Validation(league, team, TradeDropInvalid, S.ActiveCount(team), "A player to drop is not on " + team.Name + " or is part of the trade.");
                    return new TradeResponseModel(v.Message, false, v, TradeDropInvalid);
                }
            }
            // The team making the offer must fit its roster now; the receiving team (and again the offering team) when it accepts.
            var checks = new List<(Team Team, int After, int Code)> { (acting, acting == offering ? SizeAfter(offering, t.Offered, t.Requested, t.OfferingDrops) : SizeAfter(other, t.Requested, t.Offered, t.OtherDrops), TradeRosterTooBig) };
            if (acting == other)
                checks.Add((offering, SizeAfter(offering, t.Offered, t.Requested, t.OfferingDrops), TradeOtherRosterTooBig));
            foreach (var (team, after, code) in checks)
            {
                if (after > league.ActiveRosterSize)
                {
                    var message = team.Name + " would have " + after + " players (limit " + league.ActiveRosterSize + "): " + (after - league.ActiveRosterSize) + " player(s) must be dropped.";
                    return new TradeResponseModel(message, false, Validation(league, team, code, after, message), code);
                }
            }
            return null;
        }

        static TradeResponseModel TradeFail(string message) => new TradeResponseModel(message, false, false, 0);

        Trade TradeFrom(Req r, Team team, bool legacy)
        {
            return new Trade
            {
                LeagueId = team.LeagueId, OfferingTeamId = team.Id, OtherTeamId = r.Int("otherTeamID"),
                Offered = r.List(legacy ? "playersOffered" : "playersOfferedByInitiatingTeam"), Requested = r.List(legacy ? "playersRequested" : "playersRequestedByInitiatingTeam"),
                OfferingDrops = r.List("PlayersDroppedByInitiatingTeam"), FaabOffered = r.Int("faabDollarsOffered"), FaabRequested = r.Int("faabDollarsRequested")
            };
        }

        ResponseModel CreateTrade(Req r, bool legacy)
        {
            var team = TeamOf(r);
            var user = UserOf(r);
            if (team == null || user == null || team.OwnerId != user.Id)
                return TradeFail("You do not own this team.").AsResponse();
            var t = TradeFrom(r, team, legacy);
            var other = TeamOf(team.LeagueId, t.OtherTeamId);
            if (other == null || other == team)
                return TradeFail("The other team is not in your league.").AsResponse();
            var league = S.LeagueOf(team);
            var failure = CheckTrade(league, team, other, t, team);
            if (failure != null)
                return failure.AsResponse();
            if (r.Bool("createOnly"))
                return new ResponseModel("The trade is valid.", true, true, 1);
            t.Id = S.NewId();
            t.Sent = DateTime.Now;
            S.Trades.Add(t);
            S.Notify(other, "Trade offer", team.Name + " sent you a trade offer.");
            return new ResponseModel("Your trade offer was sent to " + other.Name + ".", true, true, 1);
        }

        [Endpoint("Team/CreateTrade2021")]
        ResponseModel CreateTrade2021(Req r) => CreateTrade(r, false);

        [Endpoint("Team/CreateAndOfferTrade")]
        ResponseModel CreateAndOfferTrade(Req r) => CreateTrade(r, true);

        RosteredPlayerViewModel PlayerInTrade(League league, string id)
        {
            var p = S.PlayerById(id);
            if (p == null)
                return null;
            var owner = S.OwnerOf(league, id);
            return Rostered(league, owner, p, owner?.Roster.FirstOrDefault(x => x.PlayerId == id));
        }

        TradeOffer Offer(League league, Trade t, Team viewing)
        {
            var offering = S.TeamById(t.OfferingTeamId);
            var other = S.TeamById(t.OtherTeamId);
            return new TradeOffer
            {
                TradeOfferID = t.Id, DateSent = t.Sent, ExpiryDate = t.Sent.AddDays(2), OfferingTeamID = t.OfferingTeamId, OfferingTeamName = offering?.Name ?? "",
                OtherTeamID = t.OtherTeamId, OtherTeamName = other?.Name ?? "", OfferingTeamAddedFAABDollarsToTrade = t.FaabOffered > 0, OtherTeamAddedFAABDollarsToTrade = t.FaabRequested > 0,
                FAABDollarsTradedAwayByOfferingTeam = t.FaabOffered, FAABDollarsTradedAwayByOtherTeam = t.FaabRequested,
                PlayersTradedAwayByOfferingTeam = t.Offered.Select(id => PlayerInTrade(league, id)).Where(p => p != null).ToList(),
                PlayersTradedAwayByOtherTeam = t.Requested.Select(id => PlayerInTrade(league, id)).Where(p => p != null).ToList(),
                DropPlayers = (viewing?.Id == t.OfferingTeamId ? t.OfferingDrops : t.OtherDrops).Select(id => PlayerInTrade(league, id)).Where(p => p != null).ToList(),
                ViewingTeamID = viewing?.Id ?? 0
            };
        }

        [Endpoint("Team/GetTradeLandingVM", DataKind.Object)]
        ResponseModel GetTradeLandingVM(Req r)
        {
            var team = TeamOf(r);
            if (team == null)
                return Fail("Team not found.", new TradeLandingVM { LogosFolderUrl = LogosFolderUrl, TradeOffers = new List<TradeOffer>() });
            var league = S.LeagueOf(team);
            var offers = S.Trades.Where(t => t.Status == TradeStatus.Pending && (t.OfferingTeamId == team.Id || t.OtherTeamId == team.Id)).OrderByDescending(t => t.Sent)
                .Select(t => OfferWire(Offer(league, t, team))).ToList();
            return Ok(Wire.With(new TradeLandingVM { LogosFolderUrl = LogosFolderUrl, TradeOffers = new List<TradeOffer>() }, ("TradeOffers", offers)));
        }

        // A TradeOffer's read-only lists only show its two player lists (one of them, or both joined): they stay off the wire,
        // or the client's reader, filling the list such a getter hands it, lists those players twice.
        static JObject OfferWire(TradeOffer offer)
        {
            var o = (JObject)Wire.From(offer);
            foreach (var name in new[] { nameof(TradeOffer.PlayersInTrade), nameof(TradeOffer.PlayersReceivedByUsersTeam), nameof(TradeOffer.PlayersOfferedByUsersTeam) })
                o.Remove(name);
            return o;
        }

        Trade PendingTrade(Req r) => S.Trades.FirstOrDefault(t => t.Id == r.Int("tradeOfferID") && t.Status == TradeStatus.Pending);

        // Accepting moves the players and FAAB both ways (after the listed drops); a roster over the limit answers 4/5/6.
        ResponseModel AcceptTrade(Req r)
        {
            var team = TeamOf(r);
            var t = PendingTrade(r);
            if (team == null || t == null)
                return TradeFail("That trade offer is no longer available.").AsResponse();
            if (t.OtherTeamId != team.Id)
                return TradeFail("Only the team receiving the offer can accept it.").AsResponse();
            var league = S.LeagueOf(team);
            var offering = S.TeamById(t.OfferingTeamId);
            var failure = CheckTrade(league, offering, team, t, team);
            if (failure != null)
                return failure.AsResponse();
            foreach (var id in t.OfferingDrops)
                S.DropPlayer(league, offering, id);
            foreach (var id in t.OtherDrops)
                S.DropPlayer(league, team, id);
            foreach (var id in t.Offered)
            {
                offering.Roster.RemoveAll(x => x.PlayerId == id);
                S.AddToRoster(league, team, id);
            }
            foreach (var id in t.Requested)
            {
                team.Roster.RemoveAll(x => x.PlayerId == id);
                S.AddToRoster(league, offering, id);
            }
            offering.Faab += t.FaabRequested - t.FaabOffered;
            team.Faab += t.FaabOffered - t.FaabRequested;
            t.Status = TradeStatus.Accepted;
            S.Log(league, TransactionType.Trade, offering, trade: t);
            S.Notify(offering, "Trade accepted", team.Name + " accepted your trade offer.");
            return new ResponseModel("The trade offer has been accepted.", true, true, 1);
        }

        [Endpoint("Team/AcceptTradeOffer2021")]
        ResponseModel AcceptTradeOffer2021(Req r) => AcceptTrade(r);

        [Endpoint("Team/AcceptTradeOffer")]
        ResponseModel AcceptTradeOffer(Req r) => AcceptTrade(r);

        [Endpoint("Team/RejectTradeOffer", DataKind.Bool)]
        ResponseModel RejectTradeOffer(Req r)
        {
            var team = TeamOf(r);
            var t = PendingTrade(r);
            if (team == null || t == null || t.OtherTeamId != team.Id)
                return Fail("That trade offer is no longer available.", false);
            t.Status = TradeStatus.Rejected;
            S.Notify(S.TeamById(t.OfferingTeamId), "Trade rejected", team.Name + " rejected your trade offer.");
            return Ok(true, "The trade offer was rejected.");
        }

        [Endpoint("Team/WithdrawTradeOffer", DataKind.Bool)]
        ResponseModel WithdrawTradeOffer(Req r)
        {
            var team = TeamOf(r);
            var t = PendingTrade(r);
            if (team == null || t == null || t.OfferingTeamId != team.Id)
                return Fail("That trade offer is no longer available.", false);
            t.Status = TradeStatus.Withdrawn;
            return Ok(true, "The trade offer was withdrawn.");
        }

        [Endpoint("Team/GetTradeDropPlayersForTeamVM", DataKind.Object)]
        ResponseModel GetTradeDropPlayersForTeamVM(Req r)
        {
            var team = TeamOf(r);
            if (team == null)
                return Fail("Team not found.", new DropPlayersForTradeViewModel { InvalidRosterMessage = "", Roster = new List<RosteredPlayerViewModel>(), DropList = new List<RosteredPlayerViewModel>() });
            var league = S.LeagueOf(team);
            var give = r.List("playersOffered");
            var get = r.List("playersRequested");
            var drops = r.List("playersToDrop");
            int after = SizeAfter(team, give, get, Enumerable.Empty<string>());
            int toDrop = Math.Max(0, after - league.ActiveRosterSize);
            return Ok(new DropPlayersForTradeViewModel
            {
                ResultCode = toDrop > 0 ? TradeRosterTooBig : 1,
                InvalidRosterMessage = toDrop > 0 ? "After this trade your roster would have " + after + " players (limit " + league.ActiveRosterSize + "). Choose " + toDrop + " player(s) to drop." : "",
                NumPlayersToDrop = toDrop,
                Roster = RosterOf(league, team, false),
                DropList = drops.Select(id => team.Roster.FirstOrDefault(x => x.PlayerId == id)).Where(x => x != null).Select(x => Rostered(league, team, x)).ToList()
            });
        }

        [Endpoint("Team/SetTradeDropPlayers")]
        ResponseModel SetTradeDropPlayers(Req r)
        {
            var team = TeamOf(r);
            var t = PendingTrade(r);
            if (team == null || t == null || (t.OfferingTeamId != team.Id && t.OtherTeamId != team.Id))
                return Fail("That trade offer is no longer available.");
            var drops = r.List("playersDropped");
            if (drops.Any(id => team.Roster.All(x => x.PlayerId != id)))
                return Fail("A player to drop is not on your roster.");
            if (t.OfferingTeamId == team.Id)
                t.OfferingDrops = drops;
            else
                t.OtherDrops = drops;
            return Ok(null, "Drop players saved.");
        }
    }

    static class TradeResponseExtensions
    {
        // The envelope as the app reads it (a TradeResponseModel has the same four fields on the wire).
        public static ResponseModel AsResponse(this TradeResponseModel t) => new ResponseModel(t.Message, t.Status, t.Data, t.ResultCode);
    }
}
