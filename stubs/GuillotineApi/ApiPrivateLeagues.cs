// Stand-in for the Guillotine backend (not served here): private leagues (create, pay, join by reference, renew).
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
        string NewJoinRef()
        {
            const string letters = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
            var random = new Random();
            string code;
            do
                code = new string(Enumerable.Range(0, 8).Select(_ => letters[random.Next(letters.Length)]).ToArray());
            while (S.Leagues.Any(l => l.JoinRef == code) || S.PrivateLeagueRequests.Any(p => p.JoinRef == code));
            return code;
        }

        [Endpoint("DraftLobby/GetCreatePrivateLeagueVM", DataKind.Object)]
        ResponseModel GetCreatePrivateLeagueVM(Req r)
        {
            var vm = new GuillotineMobile_CreatePrivateLeagueVM
            {
                PrivateLeagueFee = S.PrivateLeagueFee,
                LeagueTypes = new List<GuillotineMobile_CALMEDORLeagueType>
                {
                    new GuillotineMobile_CALMEDORLeagueType { LeagueTypeID = 200, Name = "Guillotine" },
                    new GuillotineMobile_CALMEDORLeagueType { LeagueTypeID = 201, Name = "Last Man Standing" }
                },
                StartWeeks = Enumerable.Range(S.NflWeek + 1, 3).Select(w => new StartWeekDetails { StartWeek = w, Description = "NFL Week " + w }).ToList(),
                DraftPickTimers = new List<Lookup> { new Lookup(60, "60 seconds"), new Lookup(120, "2 minutes"), new Lookup(7200, "2 hours (slow draft)") }
            };
            return UserOf(r) == null ? Fail("Not logged in.", vm) : Ok(vm);
        }

        // Stores the league's settings (idempotent on privateLeagueRecordID); Data = the request id.
        [Endpoint("DraftLobby/CreateNewPrivateLeagueRequest", DataKind.Text)]
        ResponseModel CreateNewPrivateLeagueRequest(Req r)
        {
            var user = UserOf(r);
            if (user == null)
                return Fail("Please log in to create a league.", "");
            var name = r.Str("leagueName").Trim();
            var teamName = r.Str("creatorTeamName").Trim();
            if (name.Length == 0)
                return Fail("Please enter a league name.", "");
            if (teamName.Length == 0)
                return Fail("Please enter your team name.", "");
            int teams = r.Int("expectedNumberOfTeams", 10);
            if (teams < 2 || teams > 20)
                return Fail("A private league has 2 to 20 teams.", "");
            var existing = S.PrivateLeagueRequests.FirstOrDefault(p => p.Id == r.Str("privateLeagueRecordID") && p.UserId == user.Id);
            var request = existing ?? new PrivateLeagueRequest { Id = "PL" + S.NewId(), UserId = user.Id, JoinRef = NewJoinRef() };
            request.LeagueTypeId = r.Int("leagueTypeID", 200);
            request.StartWeek = r.Int("startWeek", S.NflWeek + 1);
            request.ExpectedTeams = teams;
            request.DraftClockSeconds = r.Int("draftClockInSeconds", 60);
            request.DraftStartDate = r.Date("draftStartDate", DateTime.Today.AddDays(3)).Date;
            request.DraftStartTime = r.Str("draftStartTime", "20:00");
            request.ExpandRosters = r.Bool("expandRosters");
            request.AllowTrading = r.Bool("allowTrading", true);
            request.UnlockFreeAgents = r.Bool("unlockFreeAgents", true);
            request.FaabScheduleId = r.Int("faabProcessingScheduleID", 1);
            request.LeagueName = name;
            request.CreatorTeamName = teamName;
            request.AutoRandomizeOrder = r.Bool("autoRandomizeDraftOrderPreDraft");
            request.TeamManagementMode = r.Int("teamManagementMode", 1);
            if (existing == null)
                S.PrivateLeagueRequests.Add(request);
            return Ok(request.Id, "League settings saved");
        }

        // A private league's fee changes with its final number of teams, so its commissioner keeps a payment method on file.
        static string SavedCardStatus(User user) => user.Card == null ? "You have no saved payment method." : "Saved card: " + user.Card.Type + " " + user.Card.Masked;

        static string SavedCardButton(User user) => user.Card == null ? "Add Payment Method" : "Manage Payment Methods";

        GuillotineMobile_PrivateLeaguePaymentVM PaymentVM(User user, PrivateLeagueRequest p)
        {
            decimal balance = S.Balance(user);
            return new GuillotineMobile_PrivateLeaguePaymentVM
            {
                PrivateLeagueFee = S.PrivateLeagueFee, UserAvailableBalance = balance, LeagueName = p.LeagueName, CreatorTeamName = p.CreatorTeamName,
                JoinLeagueRef = p.JoinRef, ExpectedNumberOfTeams = p.ExpectedTeams, AllowLeagueCreation = p.LeagueId == 0 && balance >= S.PrivateLeagueFee,
                ShowUserMustSavePaymentMethodSection = true, SavedPaymentMethodStatusMessage = SavedCardStatus(user), SavedPaymentMethodButtonLabel = SavedCardButton(user)
            };
        }

        [Endpoint("DraftLobby/GetPrivateLeaguePaymentVM", DataKind.Object)]
        ResponseModel GetPrivateLeaguePaymentVM(Req r)
        {
            var user = UserOf(r);
            var p = user == null ? null : S.PrivateLeagueRequests.FirstOrDefault(x => x.Id == r.Str("guillotinePrivateLeagueID") && x.UserId == user.Id);
            if (p == null)
                return Fail("League request not found.", new JObject());
            return Ok(PaymentVM(user, p));
        }

        League CreateLeague(User user, string name, int typeId, int startWeek, int maxTeams, int clock, DateTime date, string time, bool trading, bool unlock, int faabSchedule, bool randomize, int mode, string joinRef)
        {
            var league = new League
            {
                Id = S.NewId(), Name = name, Private = true, LeagueTypeId = typeId, Season = S.Season, StartWeek = startWeek, MaxTeams = maxTeams, AllowTrading = trading,
                UnlockFreeAgents = unlock, FaabScheduleId = faabSchedule, TeamManagementMode = mode, CommishId = user.Id, JoinRef = joinRef,
                Draft = new Draft { State = DraftStateCode.NotStarted, StartDate = date, StartTime = time, PickSeconds = clock, AutoRandomizeOrder = randomize }
            };
            S.Leagues.Add(league);
            return league;
        }

        // Pays the private league fee from the balance and creates the league with the creator's (commissioner's) team.
        [Endpoint("DraftLobby/CreatePrivateLeague", DataKind.Number)]
        ResponseModel CreatePrivateLeague(Req r)
        {
            var user = UserOf(r);
            var p = user == null ? null : S.PrivateLeagueRequests.FirstOrDefault(x => x.Id == r.Str("guillotinePrivateLeagueID") && x.UserId == user.Id);
            if (p == null)
                return Fail("League request not found.", 0);
            if (p.LeagueId != 0)
                return Ok(p.LeagueId, "The league was already created.");
            if (!S.TryCharge(user, S.PrivateLeagueFee, "Private league fee: " + p.LeagueName))
                return Fail("Your account balance (" + Money(S.Balance(user)) + ") is not enough to pay the " + Money(S.PrivateLeagueFee) + " league fee. Please add funds.", 0, 4);
            var league = CreateLeague(user, p.LeagueName, p.LeagueTypeId, p.StartWeek, p.ExpectedTeams, p.DraftClockSeconds, p.DraftStartDate, p.DraftStartTime, p.AllowTrading, p.UnlockFreeAgents, p.FaabScheduleId, p.AutoRandomizeOrder, p.TeamManagementMode, p.JoinRef);
            if (p.ExpandRosters)
                league.BenchSlots += 2;
            p.LeagueId = league.Id;
            var team = NewTeam(league, user, p.CreatorTeamName);
            user.LastViewedLeagueId = league.Id;
            S.Notify(team, "League created", "You created " + league.Name + ". Invite friends with the code " + league.JoinRef + ".");
            return Ok(league.Id, "Your league " + league.Name + " was created.");
        }

        League LeagueByRef(string joinRef) => S.Leagues.FirstOrDefault(l => l.Private && string.Equals(l.JoinRef, (joinRef ?? "").Trim(), StringComparison.OrdinalIgnoreCase) && l.Season == S.Season);

        UserCanJoinGuillotinePrivateLeagueValidationResult CanJoinPrivate(User user, League league)
        {
            var result = new UserCanJoinGuillotinePrivateLeagueValidationResult { StatusMessage = "", StatusMessageApp = "" };
            UserCanJoinLeagueValidationStatusCode code;
            string message;
            if (league == null)
            {
                code = UserCanJoinLeagueValidationStatusCode.InsufficientInfoToFindLeague;
                message = "No league matches that invitation.";
            }
            else if (user == null)
            {
                code = UserCanJoinLeagueValidationStatusCode.UserNotLoggedIn;
                message = "Please log in or register to join this league.";
            }
            else if (league.Teams.Any(t => t.OwnerId == user.Id))
            {
                code = UserCanJoinLeagueValidationStatusCode.UserAlreadyOwnsATeamInLeague;
                message = "You already have a team in this league.";
            }
            else if (league.Teams.Count >= league.MaxTeams)
            {
                code = UserCanJoinLeagueValidationStatusCode.MaxTeamFilledInLeague;
                message = "This league is full.";
            }
            else if (league.Locked)
            {
                code = UserCanJoinLeagueValidationStatusCode.LeagueCommissionerHasLockedLeague;
                message = "The commissioner has locked this league.";
            }
            else if (league.Draft.State != DraftStateCode.NotStarted)
            {
                code = UserCanJoinLeagueValidationStatusCode.DraftHasBeenStarted;
                message = "The draft has already started.";
            }
            else
            {
                code = UserCanJoinLeagueValidationStatusCode.Valid;
                message = "You can join this league.";
            }
            result.UserCanJoin = code == UserCanJoinLeagueValidationStatusCode.Valid;
            result.StatusCode = code;
            result.StatusMessage = message;
            result.StatusMessageApp = message;
            return result;
        }

        [Endpoint("DraftLobby/GetJoinGuillotinePrivateLeagueRequestVM", DataKind.Object)]
        ResponseModel GetJoinGuillotinePrivateLeagueRequestVM(Req r)
        {
            var user = UserOf(r);
            var league = LeagueByRef(r.Str("privateLeagueJoinLeagueRef"));
            var commish = league == null ? null : S.UserById(league.CommishId);
            var vm = new JoinGuillotinePrivateLeagueRequestVM
            {
                LeagueID = league?.Id ?? 0, LeagueName = league?.Name ?? "", CommishFullName = commish?.FullName ?? "", CommishEmailAddress = commish?.Email ?? "",
                ValidationResult = CanJoinPrivate(user, league)
            };
            return vm.ValidationResult.UserCanJoin ? Ok(vm) : Fail(vm.ValidationResult.StatusMessage, vm);
        }

        // Joining a private league is free for the member (the commissioner paid the league fee).
        [Endpoint("DraftLobby/JoinGuillotinePrivateLeague", DataKind.Object)]
        ResponseModel JoinGuillotinePrivateLeague(Req r)
        {
            var user = UserOf(r);
            var league = S.LeagueById(r.Int("leagueID"));
            if (league != null && !league.Private)
                league = null;
            var result = CanJoinPrivate(user, league);
            if (!result.UserCanJoin)
                return Fail(result.StatusMessage, result);
            var name = r.Str("teamName").Trim();
            var error = CheckTeamName(league, name);
            if (error != null)
            {
                result.UserCanJoin = false;
                result.StatusMessage = result.StatusMessageApp = error;
                return Fail(error, result);
            }
            var team = NewTeam(league, user, name);
            user.LastViewedLeagueId = league.Id;
            S.Notify(team, "Joined league", "You joined " + league.Name + ".");
            S.Notify(league.Teams.FirstOrDefault(t => t.OwnerId == league.CommishId), "New team", team.Name + " joined " + league.Name + ".");
            result.StatusMessage = result.StatusMessageApp = "You have joined " + league.Name + ".";
            return Ok(result, result.StatusMessage);
        }

        [Endpoint("Team/UserIsPrivateLeagueCommish")]
        ResponseModel UserIsPrivateLeagueCommish(Req r)
        {
            var user = UserOf(r);
            var league = S.LeagueById(r.Int("leagueID"));
            bool commish = user != null && league != null && league.Private && league.CommishId == user.Id;
            return new ResponseModel(commish ? "User is the commissioner" : "User is not the commissioner", commish, commish, commish ? 1 : 0);
        }

        // ---- renewals ----

        List<GuillotinePrivateLeagueForRollover> Rollovers(User user)
        {
            return RenewableLeagues(user).Select(l => new GuillotinePrivateLeagueForRollover
            {
                LTUID = l.Teams.First(t => t.OwnerId == user.Id).Ltuid, LeagueName = l.Name, LeagueCommissionerEmail = S.UserById(l.CommishId)?.Email ?? "", UserWasCommish = l.CommishId == user.Id
            }).ToList();
        }

        [Endpoint("Team/GetPrivateLeaguesUserOwnedTeamInPreviousSeason", DataKind.Object)]
        ResponseModel GetPrivateLeaguesUserOwnedTeamInPreviousSeason(Req r)
        {
            var user = UserOf(r);
            if (user == null)
                return Fail("Not logged in.", new GuillotinePrivateLeagueRolloverVM());
            return Ok(new GuillotinePrivateLeagueRolloverVM { Leagues = Rollovers(user) });
        }

        static string RenewedName(League old, int season) => old.Name.Replace((season - 1).ToString(), season.ToString()).Trim() is string n && n != old.Name ? n : old.Name + " " + season;

        [Endpoint("Team/GetPrivateLeagueRenewalUsingPreviousSeasonLeagueID", DataKind.Object)]
        ResponseModel GetPrivateLeagueRenewalUsingPreviousSeasonLeagueID(Req r)
        {
            var user = UserOf(r);
            var oldTeam = S.TeamByLtuid(r.Str("previousSeasonLTUID"));
            var old = S.LeagueOf(oldTeam);
            if (user == null || oldTeam == null || oldTeam.OwnerId != user.Id || !old.Private)
                return Fail("League to renew not found.", new JObject(), RenewPrivateLeagueResultCode.InvalidPreviousSeasonLTUID);
            var renewed = S.Leagues.FirstOrDefault(l => l.PreviousLeagueId == old.Id);
            decimal balance = S.Balance(user);
            var commish = S.UserById(old.CommishId);
            return Ok(new PrivateLeagueRenewal
            {
                RenewalID = old.Id, RenewalRef = old.JoinRef, PreviousSeasonLeagueID = old.Id, RenewalStatus = renewed == null ? 0 : 1, PromoCode = "",
                NewGuillotinePrivateLeagueID = "", NewGuillotinePrivateLeagueJoinLeagueRef = renewed?.JoinRef ?? "", NewLeagueID = renewed?.Id ?? 0,
                NewLeagueCommishLTUID = int.TryParse(renewed?.Teams.FirstOrDefault(t => t.OwnerId == renewed.CommishId)?.Ltuid, out int lt) ? lt : 0,
                PrivateLeagueRenewalPrice = S.PrivateLeagueFee, ExpectedTeamsFewerThanMaxAllowed = old.Teams.Count < old.MaxTeams,
                AllowLeagueCreation = renewed == null && old.CommishId == user.Id && balance >= S.PrivateLeagueFee, ExpectedNumberOfTeams = old.MaxTeams,
                ShowUserMustSavePaymentMethodSection = true, SavedPaymentMethodStatusMessage = SavedCardStatus(user), SavedPaymentMethodButtonLabel = SavedCardButton(user),
                LeagueSettingsForLeagueToRenew = new GuillotinePrivateLeague
                {
                    GuillotinePrivateLeagueID = "", JoinLeagueRef = old.JoinRef, SiteUserID = old.CommishId, CreatorDisplayName = commish?.DisplayName ?? "", CreatorEmailAddress = commish?.Email ?? "",
                    CALMEDORLeagueTypeID = old.LeagueTypeId, CALMEDORLeagueType = LeagueTypeLabel(old), StartWeek = 1, NumTeams = old.MaxTeams, DraftClockInSeconds = old.Draft.PickSeconds,
                    DraftStartDate = DateTime.Today.AddDays(14), DraftStartTime = old.Draft.StartTime, DraftStartDateTime_CALMEDOR = "", AutoRandomizeDraftOrderPreDraft = old.Draft.AutoRandomizeOrder,
                    AllowTrading = old.AllowTrading, UnlockFreeAgents = old.UnlockFreeAgents, CreatorTeamName = oldTeam.Name, PromoCode = "", DbID = "", LeagueID = old.Id, LeagueName = RenewedName(old, S.Season), Active = true
                }
            });
        }

        // Only last season's commissioner renews; the fee comes from the balance (ResultCode 4 when short). Data = the new league id.
        [Endpoint("Team/RenewPrivateLeague", DataKind.Number)]
        ResponseModel RenewPrivateLeague(Req r)
        {
            var user = UserOf(r);
            if (user == null)
                return Fail("Not logged in.", 0, RenewPrivateLeagueResultCode.InvalidSessionID);
            var oldTeam = S.TeamByLtuid(r.Str("previousSeasonLTUID"));
            var old = S.LeagueOf(oldTeam);
            if (oldTeam == null || oldTeam.OwnerId != user.Id || !old.Private || old.Season >= S.Season)
                return Fail("League to renew not found.", 0, RenewPrivateLeagueResultCode.InvalidPreviousSeasonLTUID);
            if (old.Renewed)
                return Fail("This league was already renewed.", 0, RenewPrivateLeagueResultCode.InvalidPreviousSeasonLTUID);
            if (old.CommishId != user.Id)
                return Fail("Only the commissioner can renew the league.", 0, RenewPrivateLeagueResultCode.InvalidPreviousSeasonLTUID);
            if (!S.TryCharge(user, S.PrivateLeagueFee, "Private league renewal: " + old.Name))
                return Fail("Your account balance (" + Money(S.Balance(user)) + ") is not enough to pay the " + Money(S.PrivateLeagueFee) + " renewal fee.", 0, RenewPrivateLeagueResultCode.InsufficientFunds);
            var league = CreateLeague(user, RenewedName(old, S.Season), old.LeagueTypeId, 1, old.MaxTeams, old.Draft.PickSeconds, DateTime.Today.AddDays(14), old.Draft.StartTime, old.AllowTrading, old.UnlockFreeAgents, old.FaabScheduleId, old.Draft.AutoRandomizeOrder, old.TeamManagementMode, NewJoinRef());
            league.PreviousLeagueId = old.Id;
            old.Renewed = true;
            var team = NewTeam(league, user, oldTeam.Name);
            user.LastViewedLeagueId = league.Id;
            S.Notify(team, "League renewed", "You renewed " + old.Name + " as " + league.Name + ".");
            return Ok(league.Id, "Your league was renewed.", RenewPrivateLeagueResultCode.Success);
        }

        // Invitations to last season's owners are recorded as outgoing mail (nothing is sent).
        [Endpoint("Team/EmailPrivateLeagueOwners")]
        ResponseModel EmailPrivateLeagueOwners(Req r)
        {
            var user = UserOf(r);
            var league = S.LeagueById(r.Int("leagueID"));
            if (user == null || league == null || league.CommishId != user.Id)
                return Fail("Only the commissioner can invite the league's owners.");
            var old = S.LeagueById(league.PreviousLeagueId);
            var owners = old == null ? new List<User>() : old.Teams.Select(t => S.UserById(t.OwnerId)).Where(u => u != null && u != user && league.Teams.All(t => t.OwnerId != u.Id)).Distinct().ToList();
            foreach (var owner in owners)
                S.Emails.Add(new OutboundEmail { To = owner.Email, Subject = "Join " + league.Name + " (code " + league.JoinRef + ")" });
            return Ok(owners.Count, owners.Count == 0 ? "There are no other owners to invite." : "Invitations were sent to " + owners.Count + " owner(s).");
        }
    }
}
