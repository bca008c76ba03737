// Stand-in for the Guillotine backend (not served here): the My Teams flyout, the activity feed and the banner ads.
using System;
using System.Collections.Generic;
using System.Linq;
using Guillotine.Shared.Models;
using Newtonsoft.Json.Linq;

namespace GuillotineApi
{
    public sealed partial class Api
    {
        MyTeamsFlyoutTeam FlyoutTeam(Team t)
        {
            var league = S.LeagueOf(t);
            // Highlighted: the team's starters with the most points this season, shown by their headshots.
            var headshots = t.Roster.Where(s => s.Slot != "BN" && s.Slot != "IR").Select(s => S.PlayerById(s.PlayerId)).Where(p => p != null)
                .OrderByDescending(p => p.SeasonPoints).Take(3).Select(p => WebSiteUrl + "images/Players/" + p.Id + ".png").ToList();
            return new MyTeamsFlyoutTeam
            {
                LTUID = t.Ltuid, LeagueID = league.Id, LeagueName = league.Name, TeamID = t.Id, Favorite = t.Favorite, DraftComplete = league.DraftComplete,
                HighlightedPlayer1HeadshotSource = headshots.ElementAtOrDefault(0), HighlightedPlayer2HeadshotSource = headshots.ElementAtOrDefault(1),
                HighlightedPlayer3HeadshotSource = headshots.ElementAtOrDefault(2), WaiversActive = PendingBidGroups(t).Any()
            };
        }

        bool CurrentSeason(Team t) => S.LeagueOf(t).Season == S.Season;

        void StoreDeviceTokens(User user, Req r)
        {
            if (r.Str("deviceToken").Length > 0)
                user.DeviceToken = r.Str("deviceToken");
            if (r.Str("androidDeviceToken").Length > 0)
                user.AndroidDeviceToken = r.Str("androidDeviceToken");
        }

        [Endpoint("Team/GetMyTeamsFlyoutViewModel", DataKind.Object)]
        ResponseModel GetMyTeamsFlyoutViewModel(Req r)
        {
            var user = UserOf(r);
            var vm = new MyTeamsFlyoutViewModel { XamarinAppVersion = S.AppVersion, UserFullName = "" };
            if (user == null)
                return Fail("Not logged in.", vm);
            StoreDeviceTokens(user, r);
            vm.UserFullName = user.FullName;
            foreach (var t in S.TeamsOf(user).Where(CurrentSeason).OrderByDescending(t => t.Favorite).ThenBy(t => t.LeagueId))
            {
                var league = S.LeagueOf(t);
                if (t.Chopped)
                    vm.GraveyardTeams.Add(FlyoutTeam(t));
                else if (!league.DraftComplete)
                    vm.DraftsNotCompleteLeagueTeams.Add(FlyoutTeam(t));
                else if (league.Private)
                    vm.PrivateLeagueTeams.Add(FlyoutTeam(t));
                else
                    vm.PublicLeagueTeams.Add(FlyoutTeam(t));
            }
            vm.UserHasRenewablePrivateLeagues = RenewableLeagues(user).Any();
            return Ok(vm);
        }

        // In the pre-season (NFL week 0 or 1): last season's private leagues the user had a team in and that were not renewed yet.
        IEnumerable<League> RenewableLeagues(User user)
        {
            return S.TeamsOf(user).Select(t => S.LeagueOf(t)).Where(l => S.NflWeek <= 1 && l.Private && l.Season < S.Season && !l.Renewed).Distinct();
        }

        [Endpoint("Team/GetUserActivityFeedVM", DataKind.Object)]
        ResponseModel GetUserActivityFeedVM(Req r)
        {
            var user = UserOf(r);
            var vm = new UserActivityFeedVM();
            if (user == null)
                return Fail("Not logged in.", vm);
            vm.UserActivities = S.Activity.Where(a => a.UserId == user.Id).OrderByDescending(a => a.Id)
                .Select(a => new UserActivityItem { ActivityFeedEventID = a.Id, ActivityDateTime = a.Date, ActivityTitle = a.Title, LeagueName = a.LeagueName ?? "", TeamName = a.TeamName ?? "", NotificationText = a.Text ?? "" }).ToList();
            return Ok(vm);
        }

        // The app does not send the carousel id, so every ad is returned; an ad pointing to a league tells whether it still has room.
        [Endpoint("Team/GetMobileBannerAdsForCarousel", DataKind.Array)]
        ResponseModel GetMobileBannerAdsForCarousel(Req r)
        {
            var today = DateTime.Today;
            var ads = S.BannerAds.Select((a, i) =>
            {
                int.TryParse(a.Action, out int leagueId);
                var target = a.ActionType == 1 ? S.LeagueById(leagueId) : null;
                return new MobileBannerAd
                {
                    MobileBannerAdID = a.Id, CarouselID = a.Carousel, Description = a.Description, ImageFileName = a.Image ?? "", ActionType = a.ActionType, ActionParameter1 = a.Action ?? "",
                    EffectiveStartDate = today.AddDays(-7), EffectiveEndDate = today.AddDays(7), SortOrder = i + 1,
                    UnownedTeamsInActionTarget = target == null ? 0 : target.MaxTeams - target.Teams.Count,
                    TargetLeagueContestHasOpenTeams = target != null && target.Teams.Count < target.MaxTeams,
                    ActionTargetIsActive = target == null || target.Draft.State == DraftStateCode.NotStarted,
                    ActionTargetIsSlowDraft = target != null && target.Draft.PickSeconds > 3600,
                    ActionTargetDraftStartDateTime = target == null ? today : S.ScheduledDraftStart(target)
                };
            }).ToList();
            return Ok(ads);
        }
    }
}
