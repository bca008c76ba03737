using Guillotine.Pages.Settings;
using Guillotine.Shared.Models;
using Guillotine.Shared.Services;
using Plugin.FirebasePushNotification;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfPicker.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamScoreboardPage : ContentPage
    {
        #region Properties and Backing Fields
        public ICommand PullToRefreshCommand { get; }

        public IList<NFLPlayerScore> PlayerStandings { get; set; }

        public ObservableCollection<PlayerScoreVM> TemporarySource { get; set; }
        public ObservableCollection<PlayerScoreVM> BufferSource { get; set; }
        public ObservableCollection<PlayerScoreVM> PlayerScores { get; set; } = new ObservableCollection<PlayerScoreVM>();

        public ObservableCollection<string> QuarterbacksOnRoster { get; set; }
        public ObservableCollection<string> RunningBacksOnRoster { get; set; }
        public ObservableCollection<string> WideReceiversOnRoster { get; set; }
        public ObservableCollection<string> TightEndsOnRoster { get; set; }
        public ObservableCollection<string> KickersOnRoster { get; set; }

        public ObservableCollection<string> UtilityPlayersOnRoster { get; set; }

        public ObservableCollection<string> PlayersOnRoster { get; set; }

        //this has to be here because we need something to do a IndexOf on in a replacement of the Source property's value in popup and then set the _offSeed value for resetting later
        private string[] _positionsArray = { "QB", "RB", "WR", "TE", "K", "UTIL" };

        //these two are for dynamic sub positions for search filtering
        private readonly string[] _runningBackPositionsToInclude = { "RB", "WR", "TE", "K" };
        private readonly string[] _wideReceiverPositionsToInclude = { "RB", "WR", "TE", "K" };

        //This portions 2 properties and a backing field are for facilitating proper OffSeed movement functionality
        int _offSeed;//this is the backing field for 2 properties below
        /// <summary>
        /// Values below 1 are stored as 1, so the week-1 case in the constructor (week 1 minus 1 =
        /// 0) becomes OffSeed 1.
        /// </summary>
        public int OffSeed { get => _offSeed; set => _offSeed = value >= 1 ? value : 1; }
        /// <summary>
        /// Lower edge of a five-step window, never below 1: OffSeed 3 gives 1, OffSeed 10 gives 5.
        /// </summary>
        public int OffSeedMin { get => OffSeed - 5 >= 1 ? OffSeed - 5 : 1; }
        /// <summary>
        /// Upper edge of the same window, never above 32: OffSeed 10 gives 15, OffSeed 30 gives 32.
        /// </summary>
        public int OffSeedMax { get => OffSeed + 5 <= 32 ? OffSeed + 5 : 32; }

        public string PeriodText { get; set; }

        public string DisplayedPosition { get; set; }

        /* ****************************************************************
         * These are our bound properties for the picker functionality
         * ****************************************************************/
        public string HeaderText { get; set; }

        public string PositionSelected { get; set; }

        public bool IsBusy { get; set; }

        /// <summary>
        /// This initializer runs before the constructor body and is null when no session team
        /// matches the active team id.
        /// </summary>
        public UserTeamRoot SessionTeam = ClientSession.AppSessionTeams.FirstOrDefault(x => x.ID == ClientSession.AppActiveTeamId);

        public decimal AllowedBuyUps { get; set; }
        public decimal CurrentScore { get; set; }
        public int CurrentStandingsPosition { get; set; }

        #endregion

        public TeamScoreboardPage()
        {
            InitializeComponent();

            // This subscribes again every time the page is constructed.
            CrossFirebasePushNotification.Current.Subscribe("DI_Broadcast");

            AllowedBuyUps = 3.0M; //This is hard coded in this version, but included for easy addition of any future custom settings addition or capability

            QuarterbacksOnRoster = ClientSession.PlayersOnActiveTeam.QuarterbacksOnRoster;
            RunningBacksOnRoster = ClientSession.PlayersOnActiveTeam.RunningBacksOnRoster;
            WideReceiversOnRoster = ClientSession.PlayersOnActiveTeam.WideReceiversOnRoster;
            TightEndsOnRoster = ClientSession.PlayersOnActiveTeam.TightEndsOnRoster;
            KickersOnRoster = ClientSession.PlayersOnActiveTeam.KickersOnRoster;

            UtilityPlayersOnRoster = ClientSession.PlayersOnActiveTeam.UtilityPlayersOnRoster;

            PlayersOnRoster = ClientSession.PlayersOnActiveTeam.PlayersOnRoster;

            CurrentScore = 0.0M;

            #region Models and Facilities for Dynamic Lists - because we will here filter the listview to one user's team's players
            //the segment below is interpreted as the source data for two chained filtered search views so the filters can be resetted by simply releasing the handlers
            TemporarySource = new ObservableCollection<PlayerScoreVM>();
            // PlayerScores has just been created empty, so each of these five slots (QB, RB1, WR1,
            // TE, K, in that order) holds null at this point, and code that reads BufferSource
            // must allow null items.
            BufferSource = new ObservableCollection<PlayerScoreVM>()
            {
                PlayerScores.FirstOrDefault(p => p.PlayerId.Equals(ClientSession.PlayersOnActiveTeam.QB)),
                PlayerScores.FirstOrDefault(p => p.PlayerId.Equals(ClientSession.PlayersOnActiveTeam.RB1)),
                PlayerScores.FirstOrDefault(p => p.PlayerId.Equals(ClientSession.PlayersOnActiveTeam.WR1)),
                PlayerScores.FirstOrDefault(p => p.PlayerId.Equals(ClientSession.PlayersOnActiveTeam.TE)),
                PlayerScores.FirstOrDefault(p => p.PlayerId.Equals(ClientSession.PlayersOnActiveTeam.K))
            };
            #endregion

            PullToRefreshCommand = new Command(async () =>
            {
                // A refresh runs only with both a connection and loaded session data.
                if (ClientSession.IsConnectedToInternet && App.HasAppSessionData)
                {
                    await DataRefresh();
                }

                // Cleared even when the refresh was skipped, so the pull-to-refresh indicator also
                // stops when offline or without session data.
                IsBusy = false;
            });

            // Starts at the week before today's NFL week, relying on the OffSeed setter to keep it
            // at 1 or more.
            OffSeed = DateTime.Today.GetNFLWeek() - 1;

            Setup30KeyFeatures();

            //Now for the season chooser (auto with hide chooser selection, must be last step in this constructor)
            var season = $"{ClientSession.AppActiveSeasonId}";
            var week = $"{ClientSession.AppActiveWeek}";
            // Builds the lookup key as "{season}_W_{week}".
            var period = string.Concat(season, "_W_", week);
            // With no matching menu item, FirstOrDefault yields null and the text ends right after
            // the label.
            PeriodText = "SEASON/WEEK: " + (from p in App.AppMenuItemsForNonAuthenticatedUsers where p.PeriodId.Equals(period) select p.Detail).FirstOrDefault();
        }
    }
}
