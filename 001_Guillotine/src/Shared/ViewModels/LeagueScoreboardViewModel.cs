/*
 * Drives a live-scoring screen for one league and week: it loads standings for the alive and
 * chopped teams, the weekly scoreboard, and banner ads, and it polls for new scores every 15
 * seconds while the page is shown. Refresh is the central path. Appearing, the timer, connectivity
 * changes, sort taps, week steps and league swipes all end by calling it. Refresh reads the shared
 * sort fields, ViewingWeek and the App-level league, team and session values, then replaces the
 * observable collections the view binds to. Appearing must run before the swipe handlers, because
 * they depend on UsersTeamsForNav, which only Appearing fills.
 */
using Guillotine.Services;
using Guillotine.Shared.Models;
using Guillotine.Views;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Guillotine.ViewModels
{
    /// <summary>
    /// Lets Shell navigation pass a ViewingWeek query value into the property of the same name.
    /// When no value arrives, the week stays 0 and Appearing replaces it with App.nflWeek.
    /// </summary>
    [QueryProperty(nameof(ViewingWeek), nameof(ViewingWeek))]
    public class LeagueScoreboardViewModel : ViewModelBase
    {
        public bool firstLoad = true;
        private bool showBannerAd = true;
        /// <summary>
        /// This is the starting height of the ad row. HideBannerAd collapses it to 0 together with
        /// ShowBannerAd.
        /// </summary>
        private GridLength bannerAdRowHeight = 154;
        private bool networkConnectionFound = true;
        /// <summary>
        /// This flag is read by the polling callback on every tick. Appearing sets it to true and
        /// Disappearing sets it to false, and a false value ends the timer on its next tick.
        /// </summary>
        private bool keepRunningTimerFunctions = true;
        /// <summary>
        /// Starts as true so that the first setupTimerFunctions call starts a timer. It becomes
        /// false while a timer is alive and true again once that timer has returned false.
        /// </summary>
        private bool timerFunctionsStopped = true;
        /// <summary>
        /// A width of 0 keeps the playoffs total column collapsed. Refresh switches it between 0
        /// and 60 according to the scoreboard response.
        /// </summary>
        private GridLength finalFourPlayoffsTotalPointsColWidth = 0;
        private bool showActiveLeagueContent = false;
        private bool showNoActiveLeagueContent = false;
        private string backgroundImageSourceFile = "guillotine_background_full.png";
        private string viewingLeagueName = string.Empty;
        private string viewingTeamName = string.Empty;
        /// <summary>
        /// These are the scoreboard sort state. Refresh lowercases sortColumn for its switch, but
        /// the chop-line check in Refresh and the toggle check in SortByColumn compare the raw
        /// string.
        /// </summary>
        private string sortColumn = "teamscore";
        private string sortOrder = "desc";
        /// <summary>
        /// These are the standings sort state, used the same way by Refresh and
        /// SortStandingsByColumn. Any order other than "asc" sorts descending.
        /// </summary>
        private string standingsSortColumn = "avgfp";
        private string standingsSortOrder = "desc";

        private int teamsListViewHeight = 0;

        private bool showFinalFourPlayoffsTotalPoints = false;
        /// <summary>
        /// The sort icons are chosen from the theme once, at construction. SortByColumn and
        /// SortStandingsByColumn choose them again on every tap, so a theme change shows up after
        /// the next sort.
        /// </summary>
        private string sortByPMRButtonImageSourceFile = Application.Current.RequestedTheme == OSAppTheme.Dark ? "fl_icon_Filter_Dark.png" : "fl_icon_Filter_Light.png";

        private string sortByProjFPButtonImageSourceFile = Application.Current.RequestedTheme == OSAppTheme.Dark ? "fl_icon_Filter_Dark.png" : "fl_icon_Filter_Light.png";

        private string sortByTeamScoreButtonImageSourceFile = Application.Current.RequestedTheme == OSAppTheme.Dark ? "fl_icon_Filter_Dark.png" : "fl_icon_Filter_Light.png";

        private string sortStandingsByAvgFPButtonImageSourceFile = Application.Current.RequestedTheme == OSAppTheme.Dark ? "fl_icon_Filter_Dark.png" : "fl_icon_Filter_Light.png";
        private string sortStandingsByFAABButtonImageSourceFile = Application.Current.RequestedTheme == OSAppTheme.Dark ? "fl_icon_Filter_Dark.png" : "fl_icon_Filter_Light.png";
        private string sortStandingsByNDXPButtonImageSourceFile = Application.Current.RequestedTheme == OSAppTheme.Dark ? "fl_icon_Filter_Dark.png" : "fl_icon_Filter_Light.png";
        public AsyncCommand HideBannerAdCommand { get; }
        public bool ShowBannerAd
        {
            get => showBannerAd;
            set
            {
                SetProperty(ref showBannerAd, value);
            }
        }
        public GridLength BannerAdRowHeight
        {
            get => bannerAdRowHeight;
            set
            {
                SetProperty(ref bannerAdRowHeight, value);
            }
        }
        public int TeamsListViewHeight
        {
            get => teamsListViewHeight;
            set
            {
                SetProperty(ref teamsListViewHeight, value);
            }
        }
        public string ViewingTeamName
        {
            get => viewingTeamName;
            set
            {
                SetProperty(ref viewingTeamName, value);
            }
        }
        int _rank;
        public int Rank
        {
            get { return _rank; }
            set { SetProperty(ref _rank, value); }
        }
        decimal _points;
        public decimal Points
        {
            get { return _points; }
            set { SetProperty(ref _points, value); }
        }
        decimal _playoffs;
        public decimal PlayoffsTotalPoints
        {
            get { return _playoffs; }
            set { SetProperty(ref _playoffs, value); }
        }
        decimal _projectedPoints;
        public decimal ProjectedPoints
        {
            get { return _projectedPoints; }
            set { SetProperty(ref _projectedPoints, value); }
        }
        int _playerMinutesRemaining;
        public int PlayerMinutesRemaining
        {
            get { return _playerMinutesRemaining; }
            set { SetProperty(ref _playerMinutesRemaining, value); }
        }
        int _inPlay;
        public int InPlay
        {
            get { return _inPlay; }
            set { SetProperty(ref _inPlay, value); }
        }
        int _ytp;
        public int YetToPlay
        {
            get { return _ytp; }
            set { SetProperty(ref _ytp, value); }
        }
        public string BackgroundImageSourceFile
        {
            get => backgroundImageSourceFile;
            set
            {
                SetProperty(ref backgroundImageSourceFile, value);
            }
        }
        /// <summary>
        /// Refresh swaps the whole contents in with ReplaceRange instead of editing single items.
        /// </summary>
        public ObservableRangeCollection<TeamScoreVM> TeamScores { get; set; }
        public ObservableRangeCollection<GuillotineAliveTeamStandingsRecord> Standings { get; set; }
        public ObservableRangeCollection<GuillotineChoppedTeamStandingsRecord> ChoppedTeams { get; set; }
        public ObservableRangeCollection<MobileBannerAd> BannerItems { get; set; }
        List<TeamSummaryItemForMobile> usersTeamsForNav;
        public List<TeamSummaryItemForMobile> UsersTeamsForNav
        {
            get => usersTeamsForNav;
            set
            {
                SetProperty(ref usersTeamsForNav, value);
            }
        }
        LeagueScoreboardVM leagueScoreboardViewModel;
        public LeagueScoreboardVM LeagueScoreboardVM
        {
            get => leagueScoreboardViewModel;
            set
            {
                SetProperty(ref leagueScoreboardViewModel, value);
            }
        }
        int viewingWeek;
        public int ViewingWeek
        {
            get => viewingWeek;
            set
            {
                // The week labels and the enabled flags are computed from viewingWeek, so their
                // change notices have to be raised here by hand.
                SetProperty(ref viewingWeek, value);
                OnPropertyChanged(nameof(ViewingWeekLabel));
                OnPropertyChanged(nameof(ViewingNextWeekLabel));
                OnPropertyChanged(nameof(ViewingNextWeekEnabled));
                OnPropertyChanged(nameof(ViewingPrevWeekLabel));
                OnPropertyChanged(nameof(ViewingPrevWeekEnabled));
            }
        }
        public String ViewingWeekLabel
        {
            get => "Week " + viewingWeek.ToString();
        }
        public String ViewingNextWeekLabel
        {
            // The label is clamped so it never shows less than Week 2. Viewing week 0 gives max(1,
            // 2) = "Week 2", and week 5 gives "Week 6".
            get => "Week " + Math.Max(viewingWeek + 1, 2);
        }
        public bool ViewingNextWeekEnabled
        {
            // Moving forward is only allowed up to the current NFL week. With App.nflWeek = 10,
            // week 9 is enabled and week 10 is disabled. Week 0 (not yet set) is also disabled.
            get => ViewingWeek > 0 && ViewingWeek < App.nflWeek;
        }
        public String ViewingPrevWeekLabel
        {
            // The label is clamped at Week 1. Viewing week 1 gives max(0, 1), which shows "Week
            // 1".
            get => "Week " + Math.Max(viewingWeek - 1, 1);
        }
        public bool ViewingPrevWeekEnabled
        {
            get => ViewingWeek > 1;
        }
        public string ViewingLeagueName
        {
            get => viewingLeagueName;
            set
            {
                SetProperty(ref viewingLeagueName, value);
            }
        }
        public bool NetworkConnectionFound
        {
            get => networkConnectionFound;
            set
            {
                SetProperty(ref networkConnectionFound, value);
                // NetworkConnectionNotFound is computed from the same field, so its change notice
                // is raised here.
                OnPropertyChanged(nameof(NetworkConnectionNotFound));
            }
        }
        public bool NetworkConnectionNotFound
        {
            get => !networkConnectionFound;
        }
        public bool ShowActiveLeagueContent
        {
            get => showActiveLeagueContent;
            set
            {
                SetProperty(ref showActiveLeagueContent, value);
            }
        }
        public bool ShowNoActiveLeagueContent
        {
            get => showNoActiveLeagueContent;
            set
            {
                SetProperty(ref showNoActiveLeagueContent, value);
            }
        }
        public bool ShowFinalFourPlayoffsTotalPoints
        {
            get => showFinalFourPlayoffsTotalPoints;
            set
            {
                SetProperty(ref showFinalFourPlayoffsTotalPoints, value);
            }
        }
        public GridLength FinalFourPlayoffsTotalPointsColWidth
        {
            get => finalFourPlayoffsTotalPointsColWidth;
            set
            {
                SetProperty(ref finalFourPlayoffsTotalPointsColWidth, value);
            }
        }
        public string SortByPMRButtonImageSourceFile
        {
            get => sortByPMRButtonImageSourceFile;
            set
            {
                SetProperty(ref sortByPMRButtonImageSourceFile, value);
            }
        }
        public string SortByProjFPButtonImageSourceFile
        {
            get => sortByProjFPButtonImageSourceFile;
            set
            {
                SetProperty(ref sortByProjFPButtonImageSourceFile, value);
            }
        }
        public string SortByTeamScoreButtonImageSourceFile
        {
            get => sortByTeamScoreButtonImageSourceFile;
            set
            {
                SetProperty(ref sortByTeamScoreButtonImageSourceFile, value);
            }
        }
        Color sortByPMRLabelTextColor;
        public Color SortByPMRLabelTextColor
        {
            get => sortByPMRLabelTextColor;
            set
            {
                SetProperty(ref sortByPMRLabelTextColor, value);
            }
        }
        Color sortByProjFPLabelTextColor;
        public Color SortByProjFPLabelTextColor
        {
            get => sortByProjFPLabelTextColor;
            set
            {
                SetProperty(ref sortByProjFPLabelTextColor, value);
            }
        }
        Color sortByTeamScoreLabelTextColor;
        public Color SortByTeamScoreLabelTextColor
        {
            get => sortByTeamScoreLabelTextColor;
            set
            {
                SetProperty(ref sortByTeamScoreLabelTextColor, value);
            }
        }
        public string SortStandingsByAvgFPButtonImageSourceFile
        {
            get => sortStandingsByAvgFPButtonImageSourceFile;
            set
            {
                SetProperty(ref sortStandingsByAvgFPButtonImageSourceFile, value);
            }
        }
        public string SortStandingsByFAABButtonImageSourceFile
        {
            get => sortStandingsByFAABButtonImageSourceFile;
            set
            {
                SetProperty(ref sortStandingsByFAABButtonImageSourceFile, value);
            }
        }
        public string SortStandingsByNDXPButtonImageSourceFile
        {
            get => sortStandingsByNDXPButtonImageSourceFile;
            set
            {
                SetProperty(ref sortStandingsByNDXPButtonImageSourceFile, value);
            }
        }
        Color sortStandingsByAvgFPLabelTextColor;
        public Color SortStandingsByAvgFPLabelTextColor
        {
            get => sortStandingsByAvgFPLabelTextColor;
            set
            {
                SetProperty(ref sortStandingsByAvgFPLabelTextColor, value);
            }
        }
        Color sortStandingsByFAABLabelTextColor;
        public Color SortStandingsByFAABLabelTextColor
        {
            get => sortStandingsByFAABLabelTextColor;
            set
            {
                SetProperty(ref sortStandingsByFAABLabelTextColor, value);
            }
        }
        Color sortStandingsByNDXPLabelTextColor;
        public Color SortStandingsByNDXPLabelTextColor
        {
            get => sortStandingsByNDXPLabelTextColor;
            set
            {
                SetProperty(ref sortStandingsByNDXPLabelTextColor, value);
            }
        }

        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand RefreshCommand { get; }
        public AsyncCommand<MyTeamsFlyoutTeam> SwitchLeagueTeamCommand { get; }

        public AsyncCommand RosterCommand { get; }
        public AsyncCommand PlayersCommand { get; }
        public AsyncCommand LeagueCommand { get; }
        public AsyncCommand<object> TeamTappedCommand { get; }
        public AsyncCommand<object> StandingTappedCommand { get; }
        public AsyncCommand PreviousWeekCommand { get; }
        public AsyncCommand NextWeekCommand { get; }
        public AsyncCommand<string> SortByColumnCommand { get; }
        public AsyncCommand<string> SortStandingsByColumnCommand { get; }
        public AsyncCommand ShowLeagueMenuCommand { get; }
        public AsyncCommand<string> SwipeCommand { get; }
        public AsyncCommand<MobileBannerAd> MoreInfoCommand { get; }
        public AsyncCommand OpenTortaFenCommand { get; }

        /// <summary>
        /// Creates the bound collections up front so the view never binds to null, and wires each
        /// command to its private handler.
        /// </summary>
        public LeagueScoreboardViewModel()
        {
            Title = "Live Scoring";
            TeamScores = new ObservableRangeCollection<TeamScoreVM>();
            BannerItems = new ObservableRangeCollection<MobileBannerAd>();
            Standings = new ObservableRangeCollection<GuillotineAliveTeamStandingsRecord>();
            ChoppedTeams = new ObservableRangeCollection<GuillotineChoppedTeamStandingsRecord>();
            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Disappearing);
            RefreshCommand = new AsyncCommand(Refresh);
            SwitchLeagueTeamCommand = new AsyncCommand<MyTeamsFlyoutTeam>(SwitchLeagues);
            RosterCommand = new AsyncCommand(ShowLeagueRosters);
            PlayersCommand = new AsyncCommand(ShowFreeAgents);
            LeagueCommand = new AsyncCommand(ShowLeagueMenu);
            TeamTappedCommand = new AsyncCommand<object>(TeamTapped);
            StandingTappedCommand = new AsyncCommand<object>(ShowTeamRosterCard);
            PreviousWeekCommand = new AsyncCommand(ShowPreviousWeek);
            NextWeekCommand = new AsyncCommand(ShowNextWeek);
            SortByColumnCommand = new AsyncCommand<string>(SortByColumn);
            SortStandingsByColumnCommand = new AsyncCommand<string>(SortStandingsByColumn);
            ShowLeagueMenuCommand = new AsyncCommand(ShowLeagueMenuPopup);
            SwipeCommand = new AsyncCommand<string>(Swipe);
            HideBannerAdCommand = new AsyncCommand(HideBannerAd);
            MoreInfoCommand = new AsyncCommand<MobileBannerAd>(MoreInfoClickedAsync);
            OpenTortaFenCommand = new AsyncCommand(OpenTortaFen);
        }

        /// <summary>
        /// Hides the ad carousel and collapses its row so the space goes to the scoreboard.
        /// </summary>
        async Task HideBannerAd()
        {
            ShowBannerAd = false;
            BannerAdRowHeight = 0;
        }

        async Task MoreInfoClickedAsync(MobileBannerAd model)
        {
            // Opens the public league landing page. The ad's ActionParameter1 is passed as
            // LeagueID, and its super-chop flag is passed as a query value.
            await NavigationUtility.GoToAsync($"{nameof(PublicLeagueLandingPage)}?LeagueID={model.ActionParameter1}&SuperChopContestLeague={model.TargetIsSuperChopContest}");
        }

        async Task Appearing()
        {
            // Reads the connectivity state once, then subscribes for changes. Disappearing removes
            // the handler, so appearing and disappearing must stay paired to avoid stacking
            // handlers.
            NetworkConnectionFound = Connectivity.NetworkAccess == NetworkAccess.Internet;
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
            try
            {
                // A league ID of 0 means there is no active league. In that case the placeholder
                // content is shown, and no data is loaded and no timer is started.
                if (App.leagueID == 0)
                {
                    ShowActiveLeagueContent = false;
                    ShowNoActiveLeagueContent = true;
                    return;
                }
                ShowActiveLeagueContent = true;
                ShowNoActiveLeagueContent = false;
                // Sets the flag back to true before the timer setup, so a timer still waiting from
                // an earlier visit keeps running instead of stopping on its next tick.
                keepRunningTimerFunctions = true;
                var tuff = await GuillotineWebAPIService.GetUsersTeamsForNav(new SessVarsInputModel(App.sessionID));
                UsersTeamsForNav = tuff.ToList();
                // Keeps a week that came in by query or from earlier navigation. Only an unset
                // week is set to the current NFL week.
                if(ViewingWeek == 0)
                {
                    ViewingWeek = App.nflWeek;
                }
                // Loads the scoreboard before the ads, so the main content is filled even if the
                // ad request then fails into the catch.
                await Refresh();
                var items = await GuillotineWebAPIService.GetMobileBannerAdsForCarousel(new MobileBannerAdsInputModel(2));
                BannerItems.Clear();
                BannerItems.AddRange(items, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                // When there are no ads to show, the empty ad row is collapsed.
                if (BannerItems.Count == 0)
                {
                    HideBannerAd();
                }
                setupTimerFunctions();
            }
            catch(Exception ex)
            {
                // Errors are written to the remote app error log and not rethrown, so the page
                // stays in whatever state it had reached.
                await GuillotineWebAPIService.WriteToAppErrorLog(new AppErrorReport("LeagueScoreboard", "Appearing", string.Empty, string.Empty, ex.Message));
            }
        }

        /// <summary>
        /// Starts at most one 15-second polling timer. Device.StartTimer repeats while the callback
        /// returns true. Trace: Disappearing sets keepRunningTimerFunctions to false, and at the
        /// next tick (up to 15 s later) the callback skips Refresh, sets timerFunctionsStopped, and
        /// returns false, which ends the timer. If the page reappears before that tick, Appearing
        /// sets the flag back to true and the guard here sees a live timer, so no second one is
        /// started.
        /// </summary>
        private void setupTimerFunctions()
        {
            if (timerFunctionsStopped)
            {
                Device.StartTimer(
                TimeSpan.FromSeconds(15),
                () =>
                {
                    if (keepRunningTimerFunctions)
                    {
                        Refresh();
                    }
                    if (!keepRunningTimerFunctions)
                    {
                        timerFunctionsStopped = true;
                    }
                    return keepRunningTimerFunctions;
                });
                // This is set right after the timer starts, so a later Appearing call does not
                // start a parallel timer.
                timerFunctionsStopped = false;
            }
        }

        /// <summary>
        /// Only clears the polling flag, so the timer ends on its next tick rather than right away.
        /// It also removes the connectivity handler added in Appearing.
        /// </summary>
        async Task Disappearing()
        {
            keepRunningTimerFunctions = false;
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }
        /// <summary>
        /// Getting internet back triggers an immediate refresh. Losing it only flips the flag,
        /// which makes Refresh and the navigation commands that check it return early.
        /// </summary>
        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (e.NetworkAccess == NetworkAccess.Internet)
            {
                NetworkConnectionFound = true;
                Refresh();
            }
            else
            {
                NetworkConnectionFound = false;
            }
        }
        /// <summary>
        /// Rebuilds everything the page shows from two service calls, standings and then the
        /// scoreboard for ViewingWeek, using the current sort fields. Any exception is logged, and
        /// the collections keep their previous contents.
        /// </summary>
        async Task Refresh()
        {
            if (!networkConnectionFound)
                return;
            try
            {
                var sessVar = App.sessionID;
                // Standings are requested for the current league-team entry (App.ltuid) and
                // session, not for ViewingWeek.
                var standingsVM = await GuillotineWebAPIService.GetLeagueStandingsVM(new LeagueStandingsInputModel(App.ltuid, sessVar));

                var sortStandingsAlive = standingsVM.AliveTeams;
                var sortStandingsChopped = standingsVM.ChoppedTeams;

                foreach (GuillotineAliveTeamStandingsRecord record in sortStandingsAlive)
                {
                    // Team names longer than 23 characters are cut to their first 23 characters
                    // plus "..". A 30-character name therefore becomes 25 characters. The records
                    // are changed in place before they are bound.
                    if (record.TeamName.Length > 23)
                    {
                        record.TeamName = record.TeamName.Substring(0, 23) + "..";
                    }
                }
                foreach (GuillotineChoppedTeamStandingsRecord record in sortStandingsChopped)
                {
                    if (record.TeamName.Length > 23)
                    {
                        record.TeamName = record.TeamName.Substring(0, 23) + "..";
                    }
                }

                // Sorts alive teams by the chosen standings column. An unknown column falls back
                // to average points per week. Only "asc" gives ascending order; every other order
                // value is treated as descending.
                if (standingsSortOrder == "asc")
                {
                    switch (standingsSortColumn.ToLower())
                    {
                        case "avgfp":
                            Standings.ReplaceRange(sortStandingsAlive.OrderBy(record => record.AveragePointsPerWeek).ToList());
                            break;
                        case "faab":
                            Standings.ReplaceRange(sortStandingsAlive.OrderBy(record => record.FAABFundsAvailable).ToList());
                            break;
                        case "ndxp":
                            Standings.ReplaceRange(sortStandingsAlive.OrderBy(record => record.NumberOfNearMisses).ToList());
                            break;
                        default:
                            Standings.ReplaceRange(sortStandingsAlive.OrderBy(record => record.AveragePointsPerWeek).ToList());
                            break;
                    }
                }
                else
                {
                    switch (standingsSortColumn.ToLower())
                    {
                        case "avgfp":
                            Standings.ReplaceRange(sortStandingsAlive.OrderByDescending(record => record.AveragePointsPerWeek).ToList());
                            break;
                        case "faab":
                            Standings.ReplaceRange(sortStandingsAlive.OrderByDescending(record => record.FAABFundsAvailable).ToList());
                            break;
                        case "ndxp":
                            Standings.ReplaceRange(sortStandingsAlive.OrderByDescending(record => record.NumberOfNearMisses).ToList());
                            break;
                        default:
                            Standings.ReplaceRange(sortStandingsAlive.OrderByDescending(record => record.AveragePointsPerWeek).ToList());
                            break;
                    }
                }
                // Chopped teams always appear in ascending week order, whatever the standings sort
                // settings are.
                ChoppedTeams.ReplaceRange(sortStandingsChopped.OrderBy(record => record.NFLWeek).ToList());
                // The scoreboard is requested for ViewingWeek, which lets the user look at past
                // weeks. The response is also kept whole in LeagueScoreboardVM.
                var liveScoring = await GuillotineWebAPIService.GetLeagueScoreboardVM(new ScoreboardInputModel(App.sessionID, App.ltuid, ViewingWeek));
                LeagueScoreboardVM = liveScoring;
                ViewingLeagueName = liveScoring.LeagueName;
                // The header summary comes from the scoreboard entry whose TeamID matches
                // App.teamID, the user's team in this league.
                var myTeam = LeagueScoreboardVM.TeamScores.Find(t => t.TeamID == App.teamID);
                ViewingTeamName = myTeam.TeamName;
                Rank = myTeam.Rank;
                Points = myTeam.Points;
                PlayoffsTotalPoints = myTeam.PlayoffsTotalPoints;
                ProjectedPoints = myTeam.ProjectedPoints;
                PlayerMinutesRemaining = myTeam.PlayerMinutesRemaining;
                InPlay = myTeam.InPlay;
                YetToPlay = myTeam.YetToPlay;
                // The playoffs total column is shown at width 60 only when the response asks for
                // it; otherwise its width is 0 and it is hidden.
                if (liveScoring.ShowFinalFourPlayoffsTotalPoints)
                {
                    ShowFinalFourPlayoffsTotalPoints = true;
                    FinalFourPlayoffsTotalPointsColWidth = 60;
                }
                else
                {
                    ShowFinalFourPlayoffsTotalPoints = false;
                    FinalFourPlayoffsTotalPointsColWidth = 0;
                }
                
                // sortedScores is the response's own list, so List.Sort reorders it in place. The
                // list is unstable for equal keys beyond those the comparers check.
                var sortedScores = liveScoring.TeamScores;
                if (sortOrder == "asc")
                {
                    switch (sortColumn.ToLower())
                    {
                        case "teamname":
                            sortedScores.Sort((x, y) => x.TeamName.CompareTo(y.TeamName));
                            break;
                        case "teamscore":
                            // When points are tied, projected points break the tie. Example: two
                            // teams on 100 points projected at 110 and 120 come out as 110 first
                            // in ascending order and 120 first in descending order.
                            sortedScores.Sort((x, y) =>
                            {
                                var result = x.Points.CompareTo(y.Points);
                                if (result == 0)
                                    result = x.ProjectedPoints.CompareTo(y.ProjectedPoints);
                                return result;
                            });
                            break;
                        case "pmr":
                            sortedScores.Sort((x, y) => x.PlayerMinutesRemaining.CompareTo(y.PlayerMinutesRemaining));
                            break;
                        case "projectedfp":
                            sortedScores.Sort((x, y) => x.ProjectedPoints.CompareTo(y.ProjectedPoints));
                            break;
                        case "playoffstotalscore":
                            sortedScores.Sort((x, y) => x.PlayoffsTotalPoints.CompareTo(y.PlayoffsTotalPoints));
                            break;
                        // An unrecognized column keeps the order the server sent.
                        default:
                            break;
                    }
                }
                else
                {
                    // This is the descending branch. Each comparer swaps x and y so larger values
                    // come first.
                    switch (sortColumn.ToLower())
                    {
                        case "teamname":
                            sortedScores.Sort((x, y) => y.TeamName.CompareTo(x.TeamName));
                            break;
                        case "teamscore":
                            sortedScores.Sort((x, y) =>
                            {
                                var result = y.Points.CompareTo(x.Points);
                                if (result == 0)
                                    result = y.ProjectedPoints.CompareTo(x.ProjectedPoints);
                                return result;
                            });
                            break;
                        case "pmr":
                            sortedScores.Sort((x, y) => y.PlayerMinutesRemaining.CompareTo(x.PlayerMinutesRemaining));
                            break;
                        case "projectedfp":
                            sortedScores.Sort((x, y) => y.ProjectedPoints.CompareTo(x.ProjectedPoints));
                            break;
                        default:
                            break;
                    }
                }
                // Each entry works out its display colors from the user's team ID and the number
                // of teams. This runs after sorting, so it sees the final order.
                sortedScores.ForEach(teamScore => teamScore.CalculateColors(App.teamID, sortedScores.Count));
                // When sorting by minutes remaining or projected points, the chop-line and
                // life-line markers are cleared after CalculateColors, so neither line is drawn in
                // those orderings.
                if (sortColumn == "pmr" || sortColumn == "projectedfp")
                {
                    sortedScores.ForEach(teamScore => teamScore.ShowChopLineAboveTeam = false);
                    sortedScores.ForEach(teamScore => teamScore.ShowLifeLineAboveTeam = false);
                }
                // Each row is 46 units tall, so the list height grows with the team count. For
                // example, 12 teams give a height of 552.
                TeamsListViewHeight = sortedScores.Count * 46;
                // The list is published last, after the colors and markers are set, so the view
                // receives the finished list in one replace.
                TeamScores.ReplaceRange(sortedScores);
            }
            catch(Exception ex)
            {
                await GuillotineWebAPIService.WriteToAppErrorLog(new AppErrorReport("LeagueScoreboard", "Refresh", string.Empty, string.Empty, ex.Message));
            }
        }

        /// <summary>
        /// The tapped team is not used. This re-runs Refresh with whatever league and team the App
        /// values already hold.
        /// </summary>
        async Task SwitchLeagues(MyTeamsFlyoutTeam team)
        {
            await Refresh();
        }
        async Task ShowLeagueRosters()
        {
            // The leading "//" is a Shell absolute route. It switches to the lineup page instead
            // of pushing it on top of this one.
            await NavigationUtility.GoToAsync("//SetLineupPage");
        }
        async Task ShowFreeAgents()
        {
            await NavigationUtility.GoToAsync("FreeAgentsPage");
        }
        async Task ShowLeagueMenu()
        {
            if (!networkConnectionFound)
                return;
            await NavigationUtility.GoToAsync("LeagueMenuPage");
        }
        /// <summary>
        /// Does nothing when offline or when the tapped item is not a scoreboard entry. Otherwise
        /// it opens that team's scoreboard popup for the same week being viewed.
        /// </summary>
        async Task TeamTapped(object args)
        {
            if (!networkConnectionFound)
                return;
            var team = args as TeamScoreVM;
            if (team == null)
                return;
            TeamScoreboardPopup modalPage = new TeamScoreboardPopup();
            TeamScoreboardPopupViewModel viewModel = new TeamScoreboardPopupViewModel();
            viewModel.TeamID = team.TeamID;
            viewModel.ViewingWeek = this.ViewingWeek;
            modalPage.BindingContext = viewModel;
            await NavigationUtility.PushAsync(modalPage, true);
        }

        /// <summary>
        /// Standings taps open a roster popup for the tapped alive team in the current league. This
        /// command completes only once the popup's close task finishes.
        /// </summary>
        async Task ShowTeamRosterCard(object args)
        {
            var team = args as GuillotineAliveTeamStandingsRecord;
            if (team == null)
                return;

            var modalPage = new TeamRosterPopupFL();
            var viewModel = new TeamRosterPopupFLViewModel();
            viewModel.LeagueID = App.leagueID;
            viewModel.ViewingTeamID = team.TeamID;
            modalPage.BindingContext = viewModel;
            await NavigationUtility.PushAsync(modalPage, true);
            await modalPage.PopupClosedTask;
        }

        /// <summary>
        /// Uses the same lower bound as ViewingPrevWeekEnabled, so week 1 is the earliest week that
        /// can be viewed.
        /// </summary>
        async Task ShowPreviousWeek()
        {
            if (ViewingWeek > 1)
            {
                ViewingWeek -= 1;
                Refresh();
            }
        }

        /// <summary>
        /// Uses the same upper bound as ViewingNextWeekEnabled, so the current NFL week is the
        /// latest week that can be viewed.
        /// </summary>
        async Task ShowNextWeek()
        {
            if (ViewingWeek < App.nflWeek)
            {
                ViewingWeek += 1;
                Refresh();
            }
        }

        /// <summary>
        /// First resets all three scoreboard sort headers to the inactive icon and gray color for
        /// the current theme, then highlights the tapped one. Tapping the active column flips its
        /// order. A new column starts at its default order: descending for pmr, projectedfp and
        /// teamscore, ascending for anything else. Example: with teamscore descending, tapping
        /// teamscore makes it ascending, and tapping pmr next gives pmr descending. A column
        /// outside the switch, such as teamname, leaves every header shown as inactive.
        /// </summary>
        async Task SortByColumn(string newSortColumn)
        {
            SortByPMRButtonImageSourceFile = Application.Current.RequestedTheme == OSAppTheme.Dark ? "fl_icon_Filter_Dark.png" : "fl_icon_Filter_Light.png";
            SortByProjFPButtonImageSourceFile = Application.Current.RequestedTheme == OSAppTheme.Dark ? "fl_icon_Filter_Dark.png" : "fl_icon_Filter_Light.png"; 
            SortByTeamScoreButtonImageSourceFile = Application.Current.RequestedTheme == OSAppTheme.Dark ? "fl_icon_Filter_Dark.png" : "fl_icon_Filter_Light.png";
            SortByPMRLabelTextColor = Application.Current.RequestedTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["SystemGrayDark"] : (Color)Application.Current.Resources["SystemGrayLight"];
            SortByProjFPLabelTextColor = Application.Current.RequestedTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["SystemGrayDark"] : (Color)Application.Current.Resources["SystemGrayLight"]; 
            SortByTeamScoreLabelTextColor = Application.Current.RequestedTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["SystemGrayDark"] : (Color)Application.Current.Resources["SystemGrayLight"];
            var newSortOrder = "asc";
            switch (newSortColumn.ToLower())
            {
                case "pmr":
                    newSortOrder = "desc";
                    SortByPMRButtonImageSourceFile = "fl_icon_Filter_Active.png";
                    SortByPMRLabelTextColor = Application.Current.RequestedTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["SystemBlueDark"] : (Color)Application.Current.Resources["SystemBlueLight"];
                    break;
                case "projectedfp":
                    newSortOrder = "desc";
                    SortByProjFPButtonImageSourceFile = "fl_icon_Filter_Active.png";
                    SortByProjFPLabelTextColor = Application.Current.RequestedTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["SystemBlueDark"] : (Color)Application.Current.Resources["SystemBlueLight"];
                    break;
                case "teamscore":
                    newSortOrder = "desc";
                    SortByTeamScoreButtonImageSourceFile = "fl_icon_Filter_Active.png";
                    SortByTeamScoreLabelTextColor = Application.Current.RequestedTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["SystemBlueDark"] : (Color)Application.Current.Resources["SystemBlueLight"];
                    break;
                default:
                    break;
            }
            // The comparison is exact and case-sensitive, so the same column in different casing
            // counts as a new column and gets its default order.
            if (newSortColumn == sortColumn)
            {
                if (sortOrder == "asc")
                {
                    sortOrder = "desc";
                }
                else
                {
                    sortOrder = "asc";
                }
            }
            else
            {
                sortOrder = newSortOrder;
            }
            sortColumn = newSortColumn;
            Refresh();
        }
        /// <summary>
        /// Follows the same reset, highlight and toggle steps as SortByColumn, but for the
        /// standings headers and the standingsSort fields. Tapping avgfp twice from the start goes
        /// from desc to asc.
        /// </summary>
        async Task SortStandingsByColumn(string newStandingsSortColumn)
        {
            SortStandingsByAvgFPButtonImageSourceFile = Application.Current.RequestedTheme == OSAppTheme.Dark ? "fl_icon_Filter_Dark.png" : "fl_icon_Filter_Light.png";
            SortStandingsByFAABButtonImageSourceFile = Application.Current.RequestedTheme == OSAppTheme.Dark ? "fl_icon_Filter_Dark.png" : "fl_icon_Filter_Light.png";
            SortStandingsByNDXPButtonImageSourceFile = Application.Current.RequestedTheme == OSAppTheme.Dark ? "fl_icon_Filter_Dark.png" : "fl_icon_Filter_Light.png";
            SortStandingsByAvgFPLabelTextColor = Application.Current.RequestedTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["SystemGrayDark"] : (Color)Application.Current.Resources["SystemGrayLight"];
            SortStandingsByFAABLabelTextColor = Application.Current.RequestedTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["SystemGrayDark"] : (Color)Application.Current.Resources["SystemGrayLight"];
            SortStandingsByNDXPLabelTextColor = Application.Current.RequestedTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["SystemGrayDark"] : (Color)Application.Current.Resources["SystemGrayLight"];
            var newStandingsSortOrder = "asc";
            switch (newStandingsSortColumn.ToLower())
            {
                case "avgfp":
                    newStandingsSortOrder = "desc";
                    SortStandingsByAvgFPButtonImageSourceFile = "fl_icon_Filter_Active.png";
                    SortStandingsByAvgFPLabelTextColor = Application.Current.RequestedTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["SystemBlueDark"] : (Color)Application.Current.Resources["SystemBlueLight"];
                    break;
                case "faab":
                    newStandingsSortOrder = "desc";
                    SortStandingsByFAABButtonImageSourceFile = "fl_icon_Filter_Active.png";
                    SortStandingsByFAABLabelTextColor = Application.Current.RequestedTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["SystemBlueDark"] : (Color)Application.Current.Resources["SystemBlueLight"];
                    break;
                case "ndxp":
                    newStandingsSortOrder = "desc";
                    SortStandingsByNDXPButtonImageSourceFile = "fl_icon_Filter_Active.png";
                    SortStandingsByNDXPLabelTextColor = Application.Current.RequestedTheme == OSAppTheme.Dark ? (Color)Application.Current.Resources["SystemBlueDark"] : (Color)Application.Current.Resources["SystemBlueLight"];
                    break;
                default:
                    break;
            }
            
            if (newStandingsSortColumn == standingsSortColumn)
            {
                if (standingsSortOrder == "asc")
                {
                    standingsSortOrder = "desc";
                }
                else
                {
                    standingsSortOrder = "asc";
                }
            }
            else
            {
                standingsSortOrder = newStandingsSortOrder;
            }
            standingsSortColumn = newStandingsSortColumn;
            Refresh();
        }
        /// <summary>
        /// When offline nothing opens. Otherwise this command completes only when the league menu
        /// popup's close task finishes.
        /// </summary>
        async Task ShowLeagueMenuPopup()
        {
            if (!networkConnectionFound)
                return;

            var modalPage = new LeagueMenuPopup();
            await NavigationUtility.PushAsync(modalPage, true);
            await modalPage.PopupClosedTask;
        }

        /// <summary>
        /// Shows a fixed outside web page inside a browser popup and waits until the popup is
        /// closed.
        /// </summary>
        async Task OpenTortaFen()
        {
            var linkString = "https://www.tortafen.com?affiliate=guillotine";

            var modalPage = new BrowserWrapperPopup("TortaFen", linkString);
            await NavigationUtility.PushAsync(modalPage, true);
            await modalPage.PopupClosedTask;
        }

        /// <summary>
        /// A left swipe moves to the previous league and a right swipe to the next. Any other
        /// direction is ignored; case does not matter.
        /// </summary>
        async Task Swipe(string direction)
        {
            switch (direction.ToLower())
            {
                case "left":
                    await ShowPreviousLeague();
                    break;
                case "right":
                    await ShowNextLeague();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Finds the entry for the current App.ltuid in UsersTeamsForNav and steps back one,
        /// wrapping from the first entry to the last. With three entries, index 0 goes to index 2.
        /// If the current entry is not found, nothing changes.
        /// </summary>
        async Task ShowPreviousLeague()
        {
            var myTeam = UsersTeamsForNav.Find(x => x.LTUID == App.ltuid);
            if (myTeam != null)
            {
                int newLTUIDIndex = 0;
                var currentTeamPosition = UsersTeamsForNav.IndexOf(myTeam);
                if (currentTeamPosition == 0)
                {
                    newLTUIDIndex = UsersTeamsForNav.Count - 1;
                }
                else
                {
                    newLTUIDIndex = currentTeamPosition - 1;
                }

                // All four App values are switched together because Refresh and the other pages
                // read them as one current league and team.
                App.leagueID = UsersTeamsForNav[newLTUIDIndex].LeagueID;
                App.teamID = UsersTeamsForNav[newLTUIDIndex].UsersTeamID;
                App.ltuid = UsersTeamsForNav[newLTUIDIndex].LTUID;
                App.leagueName = UsersTeamsForNav[newLTUIDIndex].LeagueName;

                // Saves the new league on the server as the last one viewed before the data is
                // reloaded.
                await GuillotineWebAPIService.SetUsersLastViewedLeague(new SessVarsInputModel(App.sessionID, UsersTeamsForNav[newLTUIDIndex].LeagueID));

                await Refresh();
            }
        }

        /// <summary>
        /// Mirrors ShowPreviousLeague but steps forward, wrapping from the last entry back to the
        /// first. With three entries, index 2 goes to index 0.
        /// </summary>
        async Task ShowNextLeague()
        {
            var myTeam = UsersTeamsForNav.Find(x => x.LTUID == App.ltuid);
            if (myTeam != null)
            {
                int newLTUIDIndex = 0;
                var currentTeamPosition = UsersTeamsForNav.IndexOf(myTeam);
                // The >= check also sends any position past the end back to index 0.
                if (currentTeamPosition >= UsersTeamsForNav.Count - 1)
                {
                    newLTUIDIndex = 0;
                }
                else
                {
                    newLTUIDIndex = currentTeamPosition + 1;
                }

                App.leagueID = UsersTeamsForNav[newLTUIDIndex].LeagueID;
                App.teamID = UsersTeamsForNav[newLTUIDIndex].UsersTeamID;
                App.ltuid = UsersTeamsForNav[newLTUIDIndex].LTUID;
                App.leagueName = UsersTeamsForNav[newLTUIDIndex].LeagueName;

                await GuillotineWebAPIService.SetUsersLastViewedLeague(new SessVarsInputModel(App.sessionID, UsersTeamsForNav[newLTUIDIndex].LeagueID));

                await Refresh();
            }
        }
    }
}
