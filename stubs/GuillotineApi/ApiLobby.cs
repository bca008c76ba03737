// Stand-in for the Guillotine backend (not served here): contest lobby, my teams, league menu and joining public leagues.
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
        bool OpenToJoin(League l) => l.Public && l.Season == S.Season && l.Draft.State == DraftStateCode.NotStarted && l.Teams.Count < l.MaxTeams && !l.Locked;

        static string LeagueTypeLabel(League l) => l.LeagueTypeId == 201 ? "Last Man Standing" : l.LeagueTypeId == 204 ? "Zombie" : "Guillotine";

        static string DraftSpeedLabel(int seconds) => seconds > 3600 ? "Slow Draft" : seconds + " sec picks";

        [Endpoint("Team/GetLeagues", DataKind.Array)]
        ResponseModel GetLeagues(Req r)
        {
            var user = UserOf(r);
            if (user != null)
                StoreDeviceTokens(user, r);
            var list = S.Leagues.Where(OpenToJoin).OrderBy(l => S.ScheduledDraftStart(l)).Select(l =>
            {
                var start = S.ScheduledDraftStart(l);
                int owned = l.OwnedTeams;
                return new GuillotineMobile_ContestLobbyLeague
                {
                    LeagueID = l.Id, CALMEDORLeagueTypeID = l.LeagueTypeId, DraftSpeedInSeconds = l.Draft.PickSeconds, LeagueName = l.Name,
                    // Round-trip UTC: the app reads it with DateTime.TryParse and compares its date with today's UTC date.
                    DraftStartDate = start.ToUniversalTime().ToString("o", CultureInfo.InvariantCulture),
                    DraftStartDetails = "Draft " + start.ToString("ddd MMM d, h:mm tt", CultureInfo.InvariantCulture),
                    LeagueTypeCategory = LeagueTypeLabel(l), DraftSpeedCategory = DraftSpeedLabel(l.Draft.PickSeconds),
                    TeamManagementMode = l.TeamManagementMode,
                    // Whole dollars: the app reads them as numbers for the fee and prize filters (EntryFeeInt, PrizePoolInt).
                    PrizePool = ((int)l.PrizePool).ToString(CultureInfo.InvariantCulture),
                    EntryFee = ((int)l.EntryFee).ToString(CultureInfo.InvariantCulture),
                    NumberOfOwnedTeams = l.Teams.Count, NumberOfTeams = l.MaxTeams, NumberOfFilledTeamsDesc = l.Teams.Count + " of " + l.MaxTeams,
                    UserCanJoinLeague = user != null && l.Teams.All(t => t.OwnerId != user.Id)
                };
            }).ToList();
            return Ok(list);
        }

        MyTeamsTeam MyTeam(User user, Team t)
        {
            var league = S.LeagueOf(t);
            var d = league.Draft;
            var onClock = S.OnClockTeam(league);
            int current = S.CurrentPick(league);
            int next = Enumerable.Range(current, Math.Max(0, S.TotalPicks(league) - current + 1)).FirstOrDefault(p => S.TeamAtPick(league, p) == t.Id);
            var nextTeam = league.Teams.FirstOrDefault(x => x.Id == S.TeamAtPick(league, current + 1));
            int place = StandingsPlace(league, t);
            var start = S.ScheduledDraftStart(league);
            return new MyTeamsTeam
            {
                LTUID = t.Ltuid, LeagueID = league.Id, LeagueName = league.Name, EntryFee = (int)league.EntryFee, PlayoffsConfigCode = "",
                UpcomingLeagueWeek = league.LeagueWeek(S.NflWeek), DraftStatus = DraftStatusLabel(league), DraftStartDateTime = start,
                TeamonClock = onClock?.Name ?? "", TeamupNext = nextTeam?.Name ?? "", PicksUntilTurn = next == 0 ? 0 : next - current,
                UsersTeamID = t.Id, UsersTeamName = t.Name, UsersTeamIcon = TeamLogo(t), UsersTeamTotalPoints = t.TotalPoints,
                UsersTeamStandingsPlace = place, UsersTeamStandingsPlaceSuffix = Suffix(place),
                NextOpponentTeamName = "", NextOpponentTeamIcon = "", LastOpponentTeamName = "", LastOpponentTeamIcon = "",
                CurrentWeekPoints = t.WeekPoints.TryGetValue(S.NflWeek, out var wp) ? wp : 0,
                LastWeekPoints = t.WeekPoints.TryGetValue(S.NflWeek - 1, out var lp) ? lp : 0,
                RosterCount = t.Roster.Count, CALMEDORLeagueTypeID = league.LeagueTypeId,
                StartersOnBye = t.Roster.Count(x => x.Slot != "BN" && x.Slot != "IR" && S.PlayerById(x.PlayerId)?.Bye == S.NflWeek),
                StartingLineupSpotsNotSet = league.DraftComplete ? S.OpenStarterSlots(league, t).Count : 0,
                RoomOnRoster = Math.Max(0, league.ActiveRosterSize - S.ActiveCount(t)), DisplayName = user.DisplayName,
                DraftCurrState = d.State, DraftOverallPick = current, NumberOfUnownedTeams = league.MaxTeams - league.OwnedTeams,
                ProjectedPoints = ProjectedPoints(t), SecondsUntilDraftStarts = (int)Math.Max(0, (start - DateTime.Now).TotalSeconds),
                SlowDraft = d.PickSeconds > 3600, DraftOrderNotificationSent = league.DraftNotificationSent, FAABAllowed = true,
                Chopped = t.Chopped, ChoppedLeagueWeek = t.Chopped ? league.LeagueWeek(t.ChoppedWeek) : 0, ChoppedNFLWeek = t.ChoppedWeek, Zombie = t.Zombie
            };
        }

        [Endpoint("Team/GetMyTeams", DataKind.Object)]
        ResponseModel GetMyTeams(Req r)
        {
            var user = UserOf(r);
            var vm = new MyTeamsViewModelForMobile
            {
                XamarinAppVersion = S.AppVersion, AndroidAppVersion = S.AppVersion, SeasonMode = "InSeason", NFLWeek = S.NflWeek, ShowScoresCellsOnMyTeams = true,
                Teams = new List<MyTeamsTeam>(), PrivateLeaguesForRollover = new List<GuillotinePrivateLeagueForRollover>(),
                SuperChopContestPurchases = new List<SuperChopContest>(), UsersWithdrawals = new List<WithdrawalRequest>()
            };
            if (user == null)
                return Fail("Not logged in.", vm);
            StoreDeviceTokens(user, r);
            vm.UserAccountBalance = S.Balance(user);
            vm.Teams = S.TeamsOf(user).Where(CurrentSeason).OrderByDescending(t => t.Favorite).ThenBy(t => t.Chopped).ThenBy(t => t.LeagueId).Select(t => MyTeam(user, t)).ToList();
            vm.PrivateLeaguesForRollover = Rollovers(user);
            vm.UsersWithdrawals = S.Ledger.Where(e => e.UserId == user.Id && e.Description == "Withdrawal").Select(e => Withdrawal(user, e)).ToList();
            return Ok(vm);
        }

        [Endpoint("Team/SetTeamFavoriteState")]
        ResponseModel SetTeamFavoriteState(Req r)
        {
            var user = UserOf(r);
            var team = TeamOf(r.Int("leagueID"), r.Int("teamID"));
            if (user == null || team == null || team.OwnerId != user.Id)
                return Fail("You do not own this team.");
            team.Favorite = r.Bool("favorite");
            return Ok(team.Favorite);
        }

        // The app casts this answer to a JObject and fails on it (its own bug); the list is what it asks for.
        [Endpoint("Team/GetTeamsStateSummaryVMForMobile", DataKind.Array)]
        ResponseModel GetTeamsStateSummaryVMForMobile(Req r)
        {
            var user = UserOf(r);
            if (user == null)
                return Fail("Not logged in.", new JArray());
            var list = S.TeamsOf(user).Where(CurrentSeason).Select(t =>
            {
                var league = S.LeagueOf(t);
                var m = MyTeam(user, t);
                return new TeamStateSummaryItem { LeagueID = league.Id, TeamID = t.Id, CurrentDraftState = league.Draft.State, PicksUntilTurn = m.PicksUntilTurn, LockedStarters = 0, UsersTeamStandingsPlace = m.UsersTeamStandingsPlace, UsersTeamStandingsPlaceSuffix = m.UsersTeamStandingsPlaceSuffix };
            }).ToList();
            return Ok(list);
        }

        [Endpoint("Team/GetUsersTeamsForNav", DataKind.Array)]
        ResponseModel GetUsersTeamsForNav(Req r)
        {
            var user = UserOf(r);
            if (user == null)
                return Fail("Not logged in.", new JArray());
            var list = S.TeamsOf(user).Where(CurrentSeason).Where(t => S.LeagueOf(t).DraftComplete).OrderBy(t => t.LeagueId)
                .Select(t => new TeamSummaryItemForMobile { LTUID = t.Ltuid, LeagueID = t.LeagueId, UsersTeamID = t.Id, LeagueName = S.LeagueOf(t).Name }).ToList();
            return Ok(list);
        }

        int UnreadLeagueChat(Team team) => S.Chat.Count(m => m.LeagueId == team.LeagueId && m.RecipientTeamId == 0 && m.AuthorTeamId != team.Id && m.Id > LastViewed(team, 0));

        [Endpoint("Team/GetLeagueMenuVM", DataKind.Object)]
        ResponseModel GetLeagueMenuVM(Req r)
        {
            var team = TeamOf(r);
            if (team == null)
                return Fail("Unknown team.", new PopupLeagueMenuViewModel { LeagueName = "" });
            var league = S.LeagueOf(team);
            return Ok(new PopupLeagueMenuViewModel
            {
                LeagueID = league.Id, LeagueName = league.Name, NFLWeek = S.NflWeek, FirstFAABPeriodOfWeek = league.FaabOpen, FAABPeriodIsOpen = league.FaabOpen, FCFSIsOpen = league.FcfsOpen,
                FAABDollarsRemaining = team.Faab, CurrentWeekPoints = team.WeekPoints.TryGetValue(S.NflWeek, out var p) ? p : 0, TradingAllowed = league.AllowTrading,
                ActiveTradesOffersSent = S.Trades.Count(t => t.OfferingTeamId == team.Id && t.Status == TradeStatus.Pending),
                ActiveTradesOffersReceived = S.Trades.Count(t => t.OtherTeamId == team.Id && t.Status == TradeStatus.Pending),
                UnreadChatMessages = UnreadLeagueChat(team)
            });
        }

        [Endpoint("DraftLobby/GetPublicLeagueLandingVM", DataKind.Object)]
        ResponseModel GetPublicLeagueLandingVM(Req r)
        {
            var league = S.LeagueById(r.Int("leagueID"));
            if (league == null)
                return Fail("League not found.", new JObject());
            return Ok(new PublicLeagueLandingVM
            {
                LandingImagesUrl = WebSiteUrl + "images/Landing/", LeagueID = league.Id, LeagueName = league.Name, RulesURL = WebSiteUrl + "Rules.aspx",
                LeagueTypeLabel = LeagueTypeLabel(league), LandingImageFilename = "guillotine.png",
                OverviewText = "Each week the lowest-scoring team is chopped and its players go to free agency. The last team standing wins.",
                OverviewLink = WebSiteUrl + "Overview.aspx", RulesLink = WebSiteUrl + "Rules.aspx", PrizesLink = WebSiteUrl + "Prizes.aspx",
                NumberOfUnownedTeams = league.MaxTeams - league.Teams.Count, NumberOfTeams = league.MaxTeams, SlowDraft = league.Draft.PickSeconds > 3600,
                DraftPickTimeLimitSS = league.Draft.PickSeconds, LeagueTypeID = league.LeagueTypeId, TeamManagementMode = league.TeamManagementMode,
                SeasonEndWeek = league.EndWeek, DraftSpeed = DraftSpeedLabel(league.Draft.PickSeconds),
                EntryFee = (int)league.EntryFee, DraftStartDateTime = S.ScheduledDraftStart(league).ToString("ddd MMM d, h:mm tt", CultureInfo.InvariantCulture), TotalPrizePool = (int)league.PrizePool
            });
        }

        const decimal InsuranceFee = 2m;

        PromoCode FindPromo(string code) => S.PromoCodes.FirstOrDefault(p => string.Equals(p.Code, (code ?? "").Trim(), StringComparison.OrdinalIgnoreCase));

        // Fee for joining: the entry fee less a valid promo code, plus insurance when bought.
        decimal JoinFee(League league, string promo, bool insurance)
        {
            decimal fee = league.EntryFee;
            var p = league.EntryFee > 0 ? FindPromo(promo) : null;
            if (p != null)
                fee = Math.Max(0, fee - p.Discount);
            if (insurance && league.EntryFee > 0)
                fee += InsuranceFee;
            return fee;
        }

        string CannotJoin(User user, League league)
        {
            if (user == null)
                return "Please log in to join a league.";
            if (league == null)
                return "League not found.";
            if (league.Teams.Any(t => t.OwnerId == user.Id))
                return "You already have a team in this league.";
            if (league.Teams.Count >= league.MaxTeams)
                return "This league is full.";
            if (league.Draft.State != DraftStateCode.NotStarted)
                return "The draft has already started.";
            if (league.Locked)
                return "The commissioner has locked this league.";
            return null;
        }

        [Endpoint("DraftLobby/GetJoinLeagueRequestVM", DataKind.Object)]
        ResponseModel GetJoinLeagueRequestVM(Req r)
        {
            var user = UserOf(r);
            var league = S.LeagueById(r.Int("leagueID"));
            var error = CannotJoin(user, league);
            if (error != null)
                return Fail(error, new JObject());
            var vm = new GuillotineMobile_JoinLeagueVM
            {
                LeagueID = league.Id, LeagueName = league.Name, LeagueTypeLabel = LeagueTypeLabel(league), LeagueNameWithIDHidden = league.Name,
                SlowDraft = league.Draft.PickSeconds > 3600, LeagueTypeID = league.LeagueTypeId, DraftPickTimeLimitSS = league.Draft.PickSeconds,
                TeamManagementMode = league.TeamManagementMode, PrizePool = league.PrizePool, TopPrize = Math.Round(league.PrizePool * 0.6m, 2),
                RulesPageUrl = WebSiteUrl + "Rules.aspx", DraftStartDateLabel = S.ScheduledDraftStart(league).ToString("ddd MMM d, h:mm tt", CultureInfo.InvariantCulture),
                LeagueEntryFee = league.EntryFee, LeagueEntryFeeAfterCreditsAndPromoCodesApplied = league.EntryFee, InsuranceFee = league.EntryFee > 0 ? InsuranceFee : 0,
                AdminFee = 0, UserAvailableBalance = S.Balance(user), ManualEntryPromoCodeAvailableForPurchase = league.EntryFee > 0, PromoCode = "", CreditDescription = "",
                ManualPromoCodeDescription = "", TeamName = ""
            };
            return Ok(vm);
        }

        [Endpoint("DraftLobby/ValidatePromoCode", DataKind.Object)]
        ResponseModel ValidatePromoCode(Req r)
        {
            var league = S.LeagueById(r.Int("leagueID"));
            var code = r.Str("promoCode").Trim();
            var promo = FindPromo(code);
            var result = new PromoCodeValidationResponse { PromoCode = code, InvalidReason = "", PromoCodeDescription = "" };
            if (league == null)
                result.InvalidReason = "League not found.";
            else if (promo == null)
                result.InvalidReason = "That promo code is not valid.";
            else if (league.EntryFee == 0)
                result.InvalidReason = "Promo codes apply only to leagues with an entry fee.";
            else
            {
                result.IsValid = true;
                result.PromoCode = promo.Code;
                result.PromoCodeDescription = promo.Description;
                result.AmountToReduceLeaguePriceWithPromoCodeApplied = Math.Min(promo.Discount, league.EntryFee);
            }
            return Ok(result, result.IsValid ? "" : result.InvalidReason, result.IsValid ? 1 : 0);
        }

        Team NewTeam(League league, User user, string name)
        {
            int id = S.NewId();
            var team = new Team { Id = id, LeagueId = league.Id, Ltuid = (70000000 + id).ToString(), OwnerId = user.Id, Name = name, Faab = league.FaabBudget, Joined = DateTime.Now };
            league.Teams.Add(team);
            league.Draft.Order = league.Draft.Order.Concat(league.Teams.Select(t => t.Id)).Distinct().ToList();
            return team;
        }

        string CheckTeamName(League league, string name)
        {
            if (name.Length == 0)
                return "Please enter a team name.";
            if (name.Length > 30)
                return "The team name can be at most 30 characters.";
            if (league.Teams.Any(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase)))
                return "Another team in this league already has that name.";
            return null;
        }

        // Pays the entry fee from the balance (paid leagues need a verified user), then creates the team. Data = its LTUID.
        [Endpoint("DraftLobby/JoinLeague", DataKind.Text)]
        ResponseModel JoinLeague(Req r)
        {
            var user = UserOf(r);
            var league = S.LeagueById(r.Int("leagueID"));
            var error = CannotJoin(user, league);
            var name = r.Str("teamName").Trim();
            if (error == null)
                error = CheckTeamName(league, name);
            if (error != null)
                return Fail(error, "");
            bool insurance = r.Bool("insurancePurchased");
            decimal fee = JoinFee(league, r.Str("manualPromoCodeApplied"), insurance);
            if (fee > 0 && !user.Verified)
                return Fail("Your identity and location must be verified before you can join a league with an entry fee.", "", 3);
            if (!S.TryCharge(user, fee, "Entry fee: " + league.Name))
                return Fail("Your account balance (" + Money(S.Balance(user)) + ") is not enough to pay " + Money(fee) + ". Please add funds.", "", 4);
            var team = NewTeam(league, user, name);
            team.InsurancePurchased = insurance && league.EntryFee > 0;
            S.Notify(team, "Joined league", "You joined " + league.Name + (fee > 0 ? " for " + Money(fee) : "") + ".");
            return Ok(team.Ltuid, "You have joined " + league.Name + ".");
        }

        [Endpoint("DraftLobby/GetLTUID", DataKind.Text)]
        ResponseModel GetLTUID(Req r)
        {
            var league = S.LeagueById(r.Int("LeagueID"));
            var team = league?.Teams.FirstOrDefault(t => t.OwnerId == r.Int("SiteUserID") && (r.Str("TeamName").Length == 0 || string.Equals(t.Name, r.Str("TeamName"), StringComparison.OrdinalIgnoreCase)));
            return team == null ? Fail("Team not found.", "") : Ok(team.Ltuid);
        }

        // ---- admin / commissioner messages ----

        const string AdminMessage = "Welcome to the stand-in Guillotine server. Week 5 waivers run Wednesday night.";

        [Endpoint("Team/GetAdminMsgVM", DataKind.Text)]
        ResponseModel GetAdminMsgVM(Req r)
        {
            var user = UserOf(r);
            return Ok(user == null ? "" : AdminMessage);
        }

        // Data = true the first time the user is shown the message, false afterwards.
        [Endpoint("Team/CommishMessageInteractVM", DataKind.Bool)]
        ResponseModel CommishMessageInteractVM(Req r)
        {
            var user = S.UserById(r.Int("SiteUserID"));
            if (user == null)
                return Fail("Unknown user.", false);
            var key = r.Int("LeagueID") + ":" + r.Int("MessageType") + ":" + r.Str("MessageText");
            if (user.AdminMessagesShown.Contains(key))
                return Ok(false);
            user.AdminMessagesShown.Add(key);
            return Ok(true);
        }

        [Endpoint("Team/GetCommishMsgVM", DataKind.Text)]
        ResponseModel GetCommishMsgVM(Req r)
        {
            var league = S.LeagueById(r.Int("leagueID"));
            var board = league == null ? null : S.Board.Where(b => b.LeagueId == league.Id && league.Teams.Any(t => t.Id == b.AuthorTeamId && t.OwnerId == league.CommishId)).OrderByDescending(b => b.Id).FirstOrDefault();
            return Ok(board?.Body ?? "");
        }

        [Endpoint("Team/GetZombieLeagueMsgVM", DataKind.Text)]
        ResponseModel GetZombieLeagueMsgVM(Req r)
        {
            var league = S.LeagueById(r.Int("leagueID"));
            return Ok(league != null && league.LeagueTypeId == 204 ? "Chopped teams come back as zombies." : "");
        }

        [Endpoint("Team/GetAdminMsgByLeagueVM", DataKind.Text)]
        ResponseModel GetAdminMsgByLeagueVM(Req r)
        {
            return Ok(S.LeagueById(r.Int("LeagueID")) == null ? "" : AdminMessage);
        }
    }
}
