/*
 * Drives a player card page that Shell opens with a league, a player and a source page number as
 * query parameters. Each time the page appears, it sizes two grid rows from the source page,
 * fetches the player's card from the web API service and shows the current season's weekly stats.
 * Two tab commands refill the single PlayerStats list from the current or previous season and swap
 * the button and underline styles to mark the chosen tab. PlayerCardVM is shared state: both tab
 * commands read it, so they depend on Appearing having loaded it first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Guillotine.Shared.Models;
using Guillotine.Services;
using Guillotine.Views;
namespace Guillotine.ViewModels
{
    /// <summary>
    /// Shell copies the SourcePageID, LeagueID and PlayerID query parameters into these properties
    /// during navigation, and Appearing reads all three when it runs.
    /// </summary>
    [QueryProperty(nameof(SourcePageID), "SourcePageID")]
    [QueryProperty(nameof(LeagueID), "LeagueID")]
    [QueryProperty(nameof(PlayerID), "PlayerID")]
    public class PlayerCardViewModel : ViewModelBase
    {
        #region Public Properties
        /// <summary>
        /// Only Appearing reads SourcePageID, and only to tell the value 1 apart from every other
        /// value.
        /// </summary>
        public int SourcePageID { get; set; }
        public int LeagueID { get; set; }
        public string PlayerID { get; set; }

        /// <summary>
        /// Holds the fetched card, whose CurrentSeasonWeeklyStats and PreviousSeasonWeeklyStats
        /// lists feed PlayerStats when a tab is chosen.
        /// </summary>
        private PlayerCardViewModelForMobile playerCardVM;
        public PlayerCardViewModelForMobile PlayerCardVM
        {
            get => playerCardVM;
            set => SetProperty(ref playerCardVM, value);
        }

        private PlayerCardStatsForMobile playerCardStatsVM;
        public PlayerCardStatsForMobile PlayerCardStatsVM
        {
            get => playerCardStatsVM;
            set => SetProperty(ref playerCardStatsVM, value);
        }

        /// <summary>
        /// The 240 and 40 here are starting values that Appearing overwrites every time it runs.
        /// </summary>
        private int playerSummaryGridRowHeight = 240;
        public int PlayerSummaryGridRowHeight
        {
            get => playerSummaryGridRowHeight;
            set => SetProperty(ref playerSummaryGridRowHeight, value);
        }

        private int addButtonRowHeight = 40;
        public int AddButtonRowHeight
        {
            get => addButtonRowHeight;
            set => SetProperty(ref addButtonRowHeight, value);
        }

        /// <summary>
        /// These four styles are read from the application resources when the view model is built,
        /// so Application.Current and its resources must exist by then; they start with the
        /// previous season marked active until Appearing switches to the current season tab.
        /// </summary>
        private Style seasonStatsButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonInactive"];
        public Style SeasonStatsButtonStyle
        {
            get => seasonStatsButtonStyle;
            set => SetProperty(ref seasonStatsButtonStyle, value);
        }

        private Style previousSeasonStatsButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonActive"];
        public Style PreviousSeasonStatsButtonStyle
        {
            get => previousSeasonStatsButtonStyle;
            set => SetProperty(ref previousSeasonStatsButtonStyle, value);
        }

        private Style seasonStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
        public Style SeasonStatsUnderlineStyle
        {
            get => seasonStatsUnderlineStyle;
            set => SetProperty(ref seasonStatsUnderlineStyle, value);
        }

        private Style previousSeasonStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"];
        public Style PreviousSeasonStatsUnderlineStyle
        {
            get => previousSeasonStatsUnderlineStyle;
            set => SetProperty(ref previousSeasonStatsUnderlineStyle, value);
        }

        private int nflWeek;
        public int NFLWeek
        {
            get => nflWeek;
            set => SetProperty(ref nflWeek, value);
        }

        private bool showQBRows;
        public bool ShowQBRows
        {
            get => showQBRows;
            set => SetProperty(ref showQBRows, value);
        }

        private bool showRBRows;
        public bool ShowRBRows
        {
            get => showRBRows;
            set => SetProperty(ref showRBRows, value);
        }

        private bool showWRTERows;
        public bool ShowWRTERows
        {
            get => showWRTERows;
            set => SetProperty(ref showWRTERows, value);
        }

        /// <summary>
        /// One collection instance is cleared and refilled rather than replaced, so a view bound to
        /// PlayerStats keeps the same reference and its setter is never used here.
        /// </summary>
        public ObservableRangeCollection<PlayerStatsForMobile> PlayerStats { get; set; }
        #endregion

        #region Command Properties
        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand CloseCommand { get; }
        public AsyncCommand ShowCurrentSeasonStatsCommand { get; }
        public AsyncCommand ShowPreviousSeasonStatsCommand { get; }
        #endregion

        #region Constructor
        public PlayerCardViewModel()
        {
            Title = "Player Card";
            PlayerStats = new ObservableRangeCollection<PlayerStatsForMobile>();
            PageAppearingCommand = new AsyncCommand(Appearing);
            CloseCommand = new AsyncCommand(ClosePlayerCard);
            ShowCurrentSeasonStatsCommand = new AsyncCommand(ShowCurrentSeasonStats);
            ShowPreviousSeasonStatsCommand = new AsyncCommand(ShowPreviousSeasonStats);
        }
        #endregion

        #region Command Methods
        /// <summary>
        /// Runs on each appearance, so returning to the page sets the row heights again, fetches
        /// the card again and goes back to the current season tab.
        /// </summary>
        private async Task Appearing()
        {
            NFLWeek = App.nflWeek;

            // For example, SourcePageID 1 gives a 240 summary row and a 0 height that hides the
            // add-button row, while 2 or the unset default 0 gives 280 and 40.
            if (SourcePageID == 1)
            {
                PlayerSummaryGridRowHeight = 240;
                AddButtonRowHeight = 0;
            }
            else
            {
                PlayerSummaryGridRowHeight = 280;
                AddButtonRowHeight = 40;
            }


            // Clearing the list before the await keeps rows from a previously shown card off
            // screen while the request is pending.
            PlayerStats.Clear();

            // The request carries LeagueID and PlayerID, and the result replaces PlayerCardVM,
            // which raises a change notification through SetProperty.
            PlayerCardVM = await GuillotineWebAPIService.GetPlayerCard(new PlayerCardInputModel(LeagueID, PlayerID));

            // The current season is the default tab, so its rows fill the list as soon as the card
            // arrives.
            ShowCurrentSeasonStats();
        }

        private async Task ClosePlayerCard()
        {
            // The Shell route ".." goes back one level from this page.
            await NavigationUtility.GoToAsync("..");
        }

        /// <summary>
        /// Marks the current season button and underline as active and the previous season ones as
        /// inactive, then loads that season's rows into PlayerStats; PlayerCardVM must already be
        /// set, because its list is read here.
        /// </summary>
        private async Task ShowCurrentSeasonStats()
        {
            SeasonStatsButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonActive"];
            PreviousSeasonStatsButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonInactive"];

            SeasonStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"];
            PreviousSeasonStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];

            PlayerStats.Clear();
            // Passing the Add action lets ObservableRangeCollection raise one Add notification for
            // the whole batch rather than one per row.
            PlayerStats.AddRange(PlayerCardVM.CurrentSeasonWeeklyStats, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
        }

        /// <summary>
        /// The mirror image of ShowCurrentSeasonStats: it swaps which style pair is active and
        /// loads the previous season's rows from the same loaded card.
        /// </summary>
        private async Task ShowPreviousSeasonStats()
        {
            SeasonStatsButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonInactive"];
            PreviousSeasonStatsButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonActive"];

            SeasonStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
            PreviousSeasonStatsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"];

            PlayerStats.Clear();
            PlayerStats.AddRange(PlayerCardVM.PreviousSeasonWeeklyStats, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
        }
        #endregion
    }
}
