// Stand-in for the Guillotine backend (not served here): the draft room (state, order, board, queues, picks) and commissioner tools.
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
        // The league of a {leagueID} payload, else of the ltuid's team.
        League LeagueOf(Req r) => S.LeagueById(r.Int("leagueID")) ?? S.LeagueOf(TeamOf(r));

        DraftRoomMobileVM_DraftState DraftState(League league)
        {
            var d = league.Draft;
            var now = DateTime.Now;
            int overall = Math.Min(S.CurrentPick(league), Math.Max(1, S.TotalPicks(league)));
            int teams = Math.Max(1, d.Order.Count);
            var onClock = S.OnClockTeam(league);
            var next = d.State == DraftStateCode.Complete ? null : league.Teams.FirstOrDefault(t => t.Id == S.TeamAtPick(league, S.CurrentPick(league) + 1));
            var last = d.Picks.LastOrDefault();
            var lastPlayer = last == null ? null : S.PlayerById(last.PlayerId);
            var lastTeam = last == null ? null : league.Teams.FirstOrDefault(t => t.Id == last.TeamId);
            int limit = d.PickSeconds;
            return new DraftRoomMobileVM_DraftState
            {
                OverallPick = overall, DraftRound = (overall - 1) / teams + 1, DraftRoundPick = (overall - 1) % teams + 1, DraftCurrentState = d.State,
                PickState = d.State == DraftStateCode.InProgress ? 1 : 0, OnClockTeamID = onClock?.Id ?? 0, OnClockTeamName = onClock?.Name ?? "",
                NextOnClockTeamID = next?.Id ?? 0, NextOnClockTeamName = next?.Name ?? "",
                SecondsUntilDraftStarts = d.State == DraftStateCode.NotStarted ? (long)Math.Max(0, (S.ScheduledDraftStart(league) - now).TotalSeconds) : 0,
                LastDraftOrderUpdateCounter = d.OrderUpdateCounter, LastDraftRoomEventID = d.Events.LastOrDefault()?.Id ?? 0,
                TimeElapsed = onClock == null ? 0 : Math.Max(0, limit - S.SecondsLeftOnClock(league, now)), TimePerPick = limit,
                LastDraftedRoundNumber = last == null ? 0 : (last.Overall - 1) / teams + 1, LastDraftedRoundPickNumber = last == null ? 0 : (last.Overall - 1) % teams + 1,
                LastDraftedFantasyTeamName = lastTeam?.Name ?? "", LastDraftedFirstName = lastPlayer?.First ?? "", LastDraftedLastName = lastPlayer?.Last ?? "",
                LastDraftedPosition = lastPlayer?.Pos ?? "", LastDraftedNFLTeam = lastPlayer?.Team ?? "", LastDraftedSportsDataForeignKey = "",
                DraftStartMode = d.StartMode, ShowCommishDraftModeChangedMessage = d.ShowCommishModeChangedMessage, CommishHasManuallyStartedDraft = d.CommishStartedManually,
                DraftAutoRandomizeOrderBefore = d.AutoRandomizeOrder, DraftOrderHasBeenManuallySet = d.OrderManuallySet
            };
        }

        RankedPlayerDto Ranked(League league, Team team, Player p, int rank)
        {
            bool free = S.OwnerOf(league, p.Id) == null;
            bool queued = team != null && league.Draft.Queues.TryGetValue(team.Id, out var q) && q.Contains(p.Id);
            return new RankedPlayerDto
            {
                NFLWeek = S.NflWeek, Rank = rank, ADP = p.Adp, PlayerID = p.Id, FirstName = p.First, LastName = p.Last, Position = p.Pos, NFLTeam = p.Team, ByeWeek = p.Bye,
                OwnedPercentage = OwnedPercentage(p), StartPercentage = OwnedPercentage(p) / 2, ProjectedFP = p.Proj, TotalFP = p.SeasonPoints, AvgFP = p.AvgPoints,
                LastWeekFP = p.PointsIn(S.NflWeek - 1), FreeAgent = free, InjuryStatus = p.Injury ?? "", RecentNews = RecentNews(p), ShowDraftButton = free, ShowQueueButton = free && !queued,
                QueueButtonLabel = queued ? "QUEUED" : "QUEUE", Queued = queued
            };
        }

        List<QueuedPlayerDto> Queue(League league, Team team)
        {
            var ids = league.Draft.Queues.TryGetValue(team.Id, out var q) ? q : new List<string>();
            return ids.Select(S.PlayerById).Where(p => p != null).Select((p, i) => new QueuedPlayerDto
            {
                Rank = i + 1, PlayerID = p.Id, FirstName = p.First, LastName = p.Last, Position = p.Pos, NFLTeam = p.Team, ByeWeek = p.Bye, InjuryStatus = p.Injury ?? "",
                ADP = p.Adp, ProjectedFP = p.Proj, ShowDraftButton = S.OnClockTeam(league) == team, ShowRemoveButton = true, ShowUpButton = i > 0, ShowDownButton = i < ids.Count - 1
            }).ToList();
        }

        [Endpoint("DraftRoom/GetDraftRoomDetails", DataKind.Object)]
        ResponseModel GetDraftRoomDetails(Req r)
        {
            var team = TeamOf(r);
            if (team == null)
                return Fail("Team not found.", new JObject());
            var league = S.LeagueOf(team);
            team.InDraftRoom = true;
            var vm = new DraftRoomMobileVM
            {
                PrivateLeague = league.Private, UserIsCommish = league.Private && league.CommishId == team.OwnerId, LeagueID = league.Id, UsersTeamID = team.Id,
                CALMEDORLeagueTypeID = league.LeagueTypeId, SlowDraft = league.Draft.PickSeconds > 3600, DraftOrderNotificationSent = league.DraftNotificationSent,
                LeagueName = league.Name, TeamAutoDraftStatus = team.AutoDraft, DraftState = DraftState(league),
                RosteredPlayers = RosterOf(league, team), DraftCountdownLabel = DraftStatusLabel(league)
            };
            var ranked = S.Players.OrderBy(p => p.Adp).Select((p, i) => Ranked(league, team, p, i + 1)).ToList();
            return Ok(Wire.With(vm, ("DraftRankedPlayers", ranked), ("QueuedPlayers", Queue(league, team))));
        }

        [Endpoint("DraftRoom/GetDraftState", DataKind.Object)]
        ResponseModel GetDraftState(Req r)
        {
            var league = LeagueOf(r);
            return league == null ? Fail("League not found.", new JObject()) : Ok(DraftState(league));
        }

        [Endpoint("DraftRoom/GetDraftOrder", DataKind.Array)]
        ResponseModel GetDraftOrder(Req r)
        {
            var league = LeagueOf(r);
            if (league == null)
                return Fail("League not found.", new JArray());
            int teamId = r.Int("teamID");
            var order = league.Draft.Order.Count > 0 ? league.Draft.Order : league.Teams.Select(t => t.Id).ToList();
            return Ok(order.Select((id, i) =>
            {
                var t = league.Teams.FirstOrDefault(x => x.Id == id);
                return new DraftRoomMobileVM_DraftPosition { PickNumber = i + 1, TeamID = id, TeamName = t?.Name ?? "", TeamLogoSrc = TeamLogo(t), CustomTeamLogoSet = t != null && t.Logo.Length > 0, UsersTeam = id == teamId };
            }).ToList());
        }

        DraftRoomMobileVM_DraftBoard Board(League league, int teamId, int from, int to)
        {
            int total = S.TotalPicks(league);
            int teams = Math.Max(1, league.Draft.Order.Count);
            int current = S.CurrentPick(league);
            var counts = new Dictionary<int, Dictionary<string, int>>();
            var picks = new List<DraftRoomMobileVM_DraftPick>();
            for (int n = 1; n <= total; n++)
            {
                int tid = S.TeamAtPick(league, n);
                var t = league.Teams.FirstOrDefault(x => x.Id == tid);
                var made = league.Draft.Picks.FirstOrDefault(x => x.Overall == n);
                var p = made == null ? null : S.PlayerById(made.PlayerId);
                if (!counts.TryGetValue(tid, out var c))
                    counts[tid] = c = new Dictionary<string, int>();
                if (p != null)
                    c[p.Pos] = (c.TryGetValue(p.Pos, out int k) ? k : 0) + 1;
                if (n < from || n > to)
                    continue;
                int round = (n - 1) / teams + 1;
                picks.Add(new DraftRoomMobileVM_DraftPick
                {
                    OverallPick = n, DraftRound = round, RoundPick = (n - 1) % teams + 1, TeamID = tid, TeamName = t?.Name ?? "", UsersTeam = tid == teamId, TeamLogo = TeamLogo(t),
                    PickMade = made != null, OnTheClock = n == current && league.Draft.State != DraftStateCode.Complete && league.Draft.State != DraftStateCode.NotStarted,
                    PlayerID = p?.Id ?? "", FirstName = p?.First ?? "", LastName = p?.Last ?? "", PositionCode = p?.Pos ?? "", NFLTeamCode = p?.Team ?? "",
                    AutoDraft = made?.Auto ?? false, AtPositionCounter = p == null ? 0 : c[p.Pos],
                    QBRosterCount = c.TryGetValue("QB", out int qb) ? qb : 0, RBRosterCount = c.TryGetValue("RB", out int rb) ? rb : 0,
                    WRRosterCount = c.TryGetValue("WR", out int wr) ? wr : 0, TERosterCount = c.TryGetValue("TE", out int te) ? te : 0,
                    PickDisplayPosition = round % 2 == 1 ? (n - 1) % teams + 1 : teams - (n - 1) % teams
                });
            }
            int mine = Enumerable.Range(current, Math.Max(0, total - current + 1)).FirstOrDefault(n => S.TeamAtPick(league, n) == teamId);
            return new DraftRoomMobileVM_DraftBoard { Picks = picks, TotalDraftPicks = total, NumberOfPicksUntilUsersTeamOnClock = mine == 0 ? -1 : mine - current };
        }

        [Endpoint("DraftRoom/GetDraftBoard", DataKind.Object)]
        ResponseModel GetDraftBoard(Req r)
        {
            var league = LeagueOf(r);
            return league == null ? Fail("League not found.", new JObject()) : Ok(Board(league, r.Int("teamID"), 1, int.MaxValue));
        }

        [Endpoint("DraftRoom/GetUpdatedPickInfoForDraftBoard", DataKind.Object)]
        ResponseModel GetUpdatedPickInfoForDraftBoard(Req r)
        {
            var league = LeagueOf(r);
            return league == null ? Fail("League not found.", new JObject()) : Ok(Board(league, r.Int("teamID"), r.Int("startPick", 1), r.Int("endPick", int.MaxValue)));
        }

        [Endpoint("DraftRoom/GetRosterPositionsDraftedByTeam", DataKind.Array)]
        ResponseModel GetRosterPositionsDraftedByTeam(Req r)
        {
            var team = TeamOf(r.Int("leagueID"), r.Int("teamID"));
            if (team == null)
                return Fail("Team not found.", new JArray());
            var league = S.LeagueOf(team);
            var list = new List<RosterPositionDrafted>();
            foreach (var slot in league.StarterSlots.Distinct())
            {
                int slots = league.StarterSlots.Count(s => s == slot);
                int filled = team.Roster.Count(x => x.Slot == slot);
                string pos = slot == "RBWRTE" ? "FLEX" : slot;
                int drafted = slot == "RBWRTE" ? filled : team.Roster.Count(x => S.PlayerById(x.PlayerId)?.Pos == slot);
                list.Add(new RosterPositionDrafted
                {
                    Position = pos, PlayersDrafted = drafted, MinOnRoster = slots, MaxOnRoster = league.ActiveRosterSize, MinToBeDrafted = Math.Max(0, slots - filled),
                    StartingSlotCategoryCode = slot, StartingSlotLabel = SlotLabel(slot), StartingSlotShortLabel = SlotLabel(slot), FlexPosition = slot == "RBWRTE",
                    StartingSlots = slots, SlotsFilled = filled, BenchPlayers = slot == "RBWRTE" ? 0 : team.Roster.Count(x => x.Slot == "BN" && S.PlayerById(x.PlayerId)?.Pos == slot),
                    NumOnRoster = drafted, StartingSlotsAvailable = filled < slots
                });
            }
            return Ok(list);
        }

        [Endpoint("DraftRoom/GetTeamDraftQueue", DataKind.Array)]
        ResponseModel GetTeamDraftQueue(Req r)
        {
            var team = TeamOf(r.Int("leagueID"), r.Int("teamID"));
            return team == null ? Fail("Team not found.", new JArray()) : Ok(Queue(S.LeagueOf(team), team));
        }

        List<string> QueueOf(League league, Team team)
        {
            if (!league.Draft.Queues.TryGetValue(team.Id, out var q))
                league.Draft.Queues[team.Id] = q = new List<string>();
            return q;
        }

        [Endpoint("DraftRoom/AddPlayerToDraftQueue")]
        ResponseModel AddPlayerToDraftQueue(Req r)
        {
            var team = TeamOf(r.Int("leagueID"), r.Int("teamID"));
            var p = S.PlayerById(r.Str("playerID"));
            if (team == null || p == null)
                return Fail("Player or team not found.");
            var league = S.LeagueOf(team);
            if (S.OwnerOf(league, p.Id) != null)
                return Fail(p.FullName + " has already been drafted.");
            var q = QueueOf(league, team);
            if (q.Contains(p.Id))
                return Fail(p.FullName + " is already in your queue.");
            q.Add(p.Id);
            return Ok(q.Count, p.FullName + " added to your queue.");
        }

        [Endpoint("DraftRoom/RemovePlayerFromDraftQueue")]
        ResponseModel RemovePlayerFromDraftQueue(Req r)
        {
            var team = TeamOf(r.Int("leagueID"), r.Int("teamID"));
            if (team == null)
                return Fail("Team not found.");
            var q = QueueOf(S.LeagueOf(team), team);
            return q.Remove(r.Str("playerID")) ? Ok(q.Count, "Removed from your queue.") : Fail("That player is not in your queue.");
        }

        [Endpoint("DraftRoom/SwapPlayersInDraftQueue")]
        ResponseModel SwapPlayersInDraftQueue(Req r)
        {
            var team = TeamOf(r.Int("leagueID"), r.Int("teamID"));
            if (team == null)
                return Fail("Team not found.");
            var q = QueueOf(S.LeagueOf(team), team);
            int a = q.IndexOf(r.Str("movingPlayerID"));
            int b = q.IndexOf(r.Str("replacedPlayerID"));
            if (a < 0 || b < 0)
                return Fail("Both players must be in your queue.");
            (q[a], q[b]) = (q[b], q[a]);
            return Ok(null, "Queue updated.");
        }

        // Allowed only for the team on the clock while the draft runs, and only for a player nobody has drafted.
        [Endpoint("DraftRoom/DraftPlayer")]
        ResponseModel DraftPlayer(Req r)
        {
            var team = TeamOf(r.Int("leagueID"), r.Int("teamID"));
            var p = S.PlayerById(r.Str("playerID"));
            if (team == null || p == null)
                return Fail("Player or team not found.");
            var league = S.LeagueOf(team);
            var state = league.Draft.State;
            if (state != DraftStateCode.InProgress && state != DraftStateCode.PausedOvernight)
                return Fail(state == DraftStateCode.NotStarted ? "The draft has not started." : state == DraftStateCode.Complete ? "The draft is complete." : "The draft is paused.");
            if (S.OnClockTeam(league) != team)
                return Fail("It is not your turn to pick.");
            var owner = S.OwnerOf(league, p.Id);
            if (owner != null)
            {
                league.Draft.Events.Add(new DraftEvent { Id = S.NewId(), TypeId = Constants.DraftRoomEvent.CannotDraftPlayerAlreadyDrafted, Date = DateTime.Now, PlayerId = p.Id });
                return Fail(p.FullName + " has already been drafted by " + owner.Name + ".");
            }
            S.MakePick(league, team, p, false, DateTime.Now);
            return Ok(null, "You drafted " + p.FullName + ".");
        }

        [Endpoint("DraftRoom/GetRecentDraftRoomEvents", DataKind.Array)]
        ResponseModel GetRecentDraftRoomEvents(Req r)
        {
            var league = LeagueOf(r);
            if (league == null)
                return Fail("League not found.", new JArray());
            int after = r.Int("lastDraftRoomEventID");
            return Ok(league.Draft.Events.Where(e => e.Id > after).Select(e => new DraftRoomMobileVM_DraftRoomEvent { DraftRoomEventID = e.Id, EventTimestamp = e.Date, EventTypeID = e.TypeId, LeagueID = league.Id, PlayerID1 = e.PlayerId }).ToList());
        }

        [Endpoint("DraftRoom/SetTeamAutoDraftState")]
        ResponseModel SetTeamAutoDraftState(Req r)
        {
            var team = TeamOf(r.Int("leagueID"), r.Int("teamID"));
            if (team == null)
                return Fail("Team not found.");
            int value = r.Int("autoDraftState");
            if (value < DraftRoomAutoPickStatus.OFF || value > DraftRoomAutoPickStatus.ONE_PICK)
                return Fail("Unknown auto-draft state.");
            team.AutoDraft = value;
            return Ok(value, value == 0 ? "Auto-draft is off." : "Auto-draft is on.");
        }

        [Endpoint("DraftRoom/GetTeamAutoDraftState", DataKind.Number)]
        ResponseModel GetTeamAutoDraftState(Req r)
        {
            var team = TeamOf(r.Int("leagueID"), r.Int("teamID"));
            return team == null ? Fail("Team not found.", 0) : Ok(team.AutoDraft);
        }

        [Endpoint("DraftRoom/InsertDraftRoomHelpRequest", DataKind.Number)]
        ResponseModel InsertDraftRoomHelpRequest(Req r)
        {
            var team = TeamOf(r.Int("leagueID"), r.Int("teamID"));
            if (team == null)
                return Fail("Team not found.", 0);
            S.HelpRequests.Add(new HelpRequest { LeagueId = team.LeagueId, TeamId = team.Id, TeamName = r.Str("teamName", team.Name), Date = DateTime.Now });
            return Ok(S.HelpRequests.Count, "Your request for help was sent to the commissioner.");
        }

        [Endpoint("DraftRoom/GetTeamStatusInformationForDraftRoom", DataKind.Array)]
        ResponseModel GetTeamStatusInformationForDraftRoom(Req r)
        {
            var league = LeagueOf(r);
            if (league == null)
                return Fail("League not found.", new JArray());
            return Ok(league.Teams.Select(t => new TeamStatusInformationForDraftRoom { TeamID = t.Id, AutoDraftStatus = t.OwnerId == 0 ? DraftRoomAutoPickStatus.ON : t.AutoDraft, LoggedIntoDraftRoom = t.InDraftRoom }).ToList());
        }

        // The value is the envelope's Status.
        [Endpoint("DraftRoom/GetLeagueDraftNotificationSentValue", DataKind.Bool)]
        ResponseModel GetLeagueDraftNotificationSentValue(Req r)
        {
            var league = LeagueOf(r);
            bool sent = league != null && league.DraftNotificationSent;
            return new ResponseModel(sent ? "Draft notification sent" : "Draft notification not sent", sent, sent, league == null ? 0 : 1);
        }

        [Endpoint("DraftRoom/GetLeagueTeamsInfoModalVM", DataKind.Object)]
        ResponseModel GetLeagueTeamsInfoModalVM(Req r)
        {
            var league = S.LeagueOf(TeamOf(r));
            if (league == null)
                return Fail("Team not found.", new LeagueTeamsInfoModalVM());
            return Ok(new LeagueTeamsInfoModalVM { Teams = league.Teams.Select(t => new LeagueTeamsInfoModalVMTeamDetails { TeamID = t.Id, TeamName = t.Name }).ToList() });
        }

        [Endpoint("DraftRoom/DismissDraftStartModeSwitchedMessage")]
        ResponseModel DismissDraftStartModeSwitchedMessage(Req r)
        {
            var league = S.LeagueOf(TeamOf(r));
            if (league == null)
                return Fail("Team not found.");
            league.Draft.ShowCommishModeChangedMessage = false;
            return Ok(null);
        }

        [Endpoint("DraftRoom/GetDraftDate", DataKind.Object)]
        ResponseModel GetDraftDate(Req r)
        {
            var league = LeagueOf(r);
            return league == null ? Fail("League not found.", new JObject()) : Ok(new DraftDateVM { LeagueID = league.Id, DraftStartDate = league.Draft.StartDate, DraftStartTime = league.Draft.StartTime });
        }

        [Endpoint("DraftRoom/GetTeamRoster", DataKind.Array)]
        ResponseModel GetTeamRoster(Req r)
        {
            var team = TeamOf(r.Int("leagueID"), r.Int("teamID"));
            if (team == null)
                return Fail("Team not found.", new JArray());
            var league = S.LeagueOf(team);
            int teams = Math.Max(1, league.Draft.Order.Count);
            return Ok(team.Roster.Select(x => S.PlayerById(x.PlayerId)).Where(p => p != null).Select(p =>
            {
                var pick = league.Draft.Picks.FirstOrDefault(x => x.PlayerId == p.Id);
                return new DraftRoomMobileVM_DraftedPlayer
                {
                    NFLWeek = S.NflWeek, PlayerID = p.Id, FirstName = p.First, LastName = p.Last, Position = p.Pos, NFLTeam = p.Team, Rank = PositionRank(p), ADP = p.Adp,
                    OwnedPercentage = OwnedPercentage(p), ProjectedFP = p.Proj, TotalFP = p.SeasonPoints, AvgFP = p.AvgPoints, ByeWeek = p.Bye, InjuryStatus = p.Injury ?? "",
                    HeadshotFileNameAndExtension = "", RecentNews = RecentNews(p),
                    DraftedRound = pick == null ? 0 : (pick.Overall - 1) / teams + 1, DraftedRoundPick = pick == null ? 0 : (pick.Overall - 1) % teams + 1
                };
            }).ToList());
        }

        // The draft-room chat of the old app: the league chat's messages.
        [Endpoint("DraftRoom/GetDraftRoomChatMessages", DataKind.Array)]
        ResponseModel GetDraftRoomChatMessages(Req r)
        {
            var league = LeagueOf(r);
            if (league == null)
                return Fail("League not found.", new JArray());
            int window = r.Int("windowSize", 50);
            var list = S.Chat.Where(m => m.LeagueId == league.Id && m.RecipientTeamId == 0).OrderByDescending(m => m.Id).Take(window <= 0 ? 50 : window).Reverse()
                .Select(m => new DraftRoomMobileVM_ChatMessage { DateSubmitted = m.Date, TeamName = S.TeamById(m.AuthorTeamId)?.Name ?? "", MessageText = m.Body, MessageTypeID = 1 }).ToList();
            return Ok(list);
        }

        [Endpoint("DraftRoom/InsertDraftRoomChatMessage", DataKind.Number)]
        ResponseModel InsertDraftRoomChatMessage(Req r)
        {
            var team = TeamOf(r.Int("leagueID"), r.Int("teamID"));
            var text = r.Str("message").Trim();
            if (team == null || text.Length == 0)
                return Fail("Team or message missing.", 0);
            var m = new ChatMessage { Id = S.NewId(), LeagueId = team.LeagueId, AuthorTeamId = team.Id, Body = text, Date = DateTime.Now };
            S.Chat.Add(m);
            return Ok(m.Id);
        }

        // ---- commissioner tools ----

        // The requesting user's league when the user is its commissioner, else null.
        League CommishLeague(User user, League league) => user != null && league != null && league.CommishId == user.Id ? league : null;

        [Endpoint("DraftRoom/GetDraftRoomCommishToolsVM", DataKind.Object)]
        ResponseModel GetDraftRoomCommishToolsVM(Req r)
        {
            var league = CommishLeague(UserOf(r), S.LeagueOf(TeamOf(r)));
            if (league == null)
                return Fail("Only the commissioner can use these tools.", new DraftRoomCommishToolsVM { DraftStartTime = "00:00" });
            return Ok(new DraftRoomCommishToolsVM { DraftAutoRandomizeOrderBefore = league.Draft.AutoRandomizeOrder, DraftStartDate = league.Draft.StartDate, DraftStartTime = league.Draft.StartTime });
        }

        [Endpoint("Team/GetFirstRoundDraftOrder", DataKind.Array)]
        ResponseModel GetFirstRoundDraftOrder(Req r)
        {
            var league = LeagueOf(r);
            if (league == null)
                return Fail("League not found.", new JArray());
            var order = league.Draft.Order.Concat(league.Teams.Select(t => t.Id)).Distinct().ToList();
            return Ok(order.Select(id => league.Teams.FirstOrDefault(t => t.Id == id)).Where(t => t != null).Select((t, i) => new Guillotine.Shared.Models.Team(t.Id, t.Name, TeamLogo(t)) { RoundPick = i + 1 }).ToList());
        }

        [Endpoint("Team/SetFirstRoundDraftOrder")]
        ResponseModel SetFirstRoundDraftOrder(Req r)
        {
            var league = CommishLeague(UserOf(r), LeagueOf(r));
            if (league == null)
                return Fail("Only the commissioner can set the draft order.");
            if (league.Draft.State != DraftStateCode.NotStarted)
                return Fail("The draft order cannot change once the draft has started.");
            var ids = r.List("draftOrderInfo").Select(x => int.TryParse(x, out int id) ? id : 0).ToList();
            if (ids.Count != league.Teams.Count || ids.Distinct().Count() != ids.Count || ids.Any(id => league.Teams.All(t => t.Id != id)))
                return Fail("The draft order must list every team in the league once.");
            league.Draft.Order = ids;
            league.Draft.OrderManuallySet = true;
            league.Draft.OrderUpdateCounter++;
            return Ok(null, "Draft order saved.");
        }

        [Endpoint("Team/SetDraftTime")]
        ResponseModel SetDraftTime(Req r)
        {
            var league = CommishLeague(UserOf(r), LeagueOf(r));
            if (league == null)
                return Fail("Only the commissioner can set the draft time.");
            if (league.Draft.State != DraftStateCode.NotStarted)
                return Fail("The draft has already started.");
            var date = r.Date("draftStartDate", DateTime.MinValue);
            if (date == DateTime.MinValue || !TimeSpan.TryParse(r.Str("draftStartTime"), out TimeSpan time))
                return Fail("Please choose a valid date and time.");
            if (date.Date + time < DateTime.Now)
                return Fail("The draft time must be in the future.");
            league.Draft.StartDate = date.Date;
            league.Draft.StartTime = time.ToString(@"hh\:mm");
            return Ok(null, "Draft time set to " + (date.Date + time).ToString("ddd MMM d, h:mm tt", CultureInfo.InvariantCulture) + ".");
        }

        [Endpoint("DraftRoom/UpdateDraftOrderSettingsForGuillotinePrivateLeague")]
        ResponseModel UpdateDraftOrderSettingsForGuillotinePrivateLeague(Req r)
        {
            var league = CommishLeague(UserOf(r), S.LeagueOf(TeamOf(r)));
            if (league == null)
                return Fail("Only the commissioner can change the draft settings.");
            if (league.Draft.State != DraftStateCode.NotStarted)
                return Fail("The draft has already started.");
            league.Draft.AutoRandomizeOrder = r.Bool("autoRandomizeDraftOrderBefore");
            return Ok(league.Draft.AutoRandomizeOrder, "Draft settings saved.");
        }

        [Endpoint("DraftRoom/RewindDraftPick")]
        ResponseModel RewindDraftPick(Req r)
        {
            var league = CommishLeague(UserOf(r), S.LeagueOf(TeamOf(r)));
            if (league == null)
                return Fail("Only the commissioner can rewind a pick.");
            if (league.Draft.State == DraftStateCode.NotStarted)
                return Fail("The draft has not started.");
            var pick = S.RewindPick(league, DateTime.Now);
            if (pick == null)
                return Fail("No pick has been made yet.");
            return Ok(null, "Pick " + pick.Overall + " (" + S.PlayerById(pick.PlayerId)?.FullName + ") was undone; the draft is paused.");
        }

        [Endpoint("DraftRoom/PauseDraft")]
        ResponseModel PauseDraft(Req r)
        {
            var league = CommishLeague(UserOf(r), S.LeagueOf(TeamOf(r)));
            if (league == null)
                return Fail("Only the commissioner can pause the draft.");
            if (league.Draft.State != DraftStateCode.InProgress)
                return Fail("The draft is not running.");
            league.Draft.State = DraftStateCode.Paused;
            return Ok(null, "The draft is paused.");
        }

        [Endpoint("DraftRoom/ResumeDraft")]
        ResponseModel ResumeDraft(Req r)
        {
            var league = CommishLeague(UserOf(r), S.LeagueOf(TeamOf(r)));
            if (league == null)
                return Fail("Only the commissioner can resume the draft.");
            if (league.Draft.State != DraftStateCode.Paused && league.Draft.State != DraftStateCode.PausedOvernight)
                return Fail("The draft is not paused.");
            league.Draft.State = DraftStateCode.InProgress;
            league.Draft.PickStartedAt = DateTime.Now;
            return Ok(null, "The draft has resumed.");
        }

        CommishStartDraftNowVM StartNowVM(User user, League league)
        {
            var d = league.Draft;
            bool commish = league.CommishId == user?.Id;
            bool full = league.Teams.Count >= league.MaxTeams;
            string reason = !commish ? "Only the commissioner can start the draft."
                : d.State != DraftStateCode.NotStarted ? "The draft has already started."
                : league.Teams.Count < 2 ? "At least two teams are needed to draft." : "";
            return new CommishStartDraftNowVM
            {
                SiteUserIsCommish = commish, DraftOrderNotificationSent = league.DraftNotificationSent, DraftStartMode = d.StartMode, CommishHasManuallyStartedDraft = d.CommishStartedManually,
                DraftAutoRandomizeOrderBefore = d.AutoRandomizeOrder, DraftCurrentState = d.State, NumLeagueTeams = league.Teams.Count, SlowDraft = d.PickSeconds > 3600,
                DraftStartDate = d.StartDate, DraftStartTime = d.StartTime, DraftStartTimeLabel = S.ScheduledDraftStart(league).ToString("ddd MMM d, h:mm tt", CultureInfo.InvariantCulture),
                LeagueFullAndReadyToDraft = full, DraftOrderHasBeenManuallySet = d.OrderManuallySet, EnableStart = reason.Length == 0, DisabledReason = reason, ShowSettingsLink = commish
            };
        }

        [Endpoint("DraftRoom/GetCommishStartDraftNowVM", DataKind.Object)]
        ResponseModel GetCommishStartDraftNowVM(Req r)
        {
            var league = S.LeagueOf(TeamOf(r));
            return league == null ? Fail("Team not found.", new JObject()) : Ok(StartNowVM(UserOf(r), league));
        }

        [Endpoint("DraftRoom/CommishStartDraftNow")]
        ResponseModel CommishStartDraftNow(Req r)
        {
            var league = S.LeagueOf(TeamOf(r));
            if (league == null)
                return Fail("Team not found.");
            var vm = StartNowVM(UserOf(r), league);
            if (!vm.EnableStart)
                return Fail(vm.DisabledReason);
            league.Draft.CommishStartedManually = true;
            league.DraftNotificationSent = true;
            S.StartDraft(league, DateTime.Now);
            foreach (var t in league.Teams)
                S.Notify(t, "Draft started", "The draft for " + league.Name + " has started.");
            return Ok(null, "The draft has started.");
        }
    }
}
