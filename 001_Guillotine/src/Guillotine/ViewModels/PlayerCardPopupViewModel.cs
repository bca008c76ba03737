/*
 * Loads one player's card for a league and shows it as a popup with three tabs: news, game log and
 * articles. The opener sets LeagueID, PlayerID, SourcePageID, PlayerQueued and UsersTeamOnTheClock
 * before PageAppearingCommand runs, because Appearing reads them to size rows, label buttons and
 * fetch data. Appearing fetches the card and then the content items, fills the bound collections,
 * and resets the tab state through PlayerNewsViewMode. Tab switching works by swapping resource
 * styles and Show* flags. The draft and queue commands store their choice in PlayerCardAction
 * before popping the page, so whoever reads it after the pop can act on it.
 */
using Guillotine.Services;
using Guillotine.Shared.Models;
using Guillotine.Views;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using System.Threading.Tasks;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Guillotine.ViewModels
{
    /// <summary>
    /// Every bound value uses SetProperty, so the view refreshes on each change, including style
    /// swaps.
    /// </summary>
    public class PlayerCardPopupViewModel : ViewModelBase
    {
        /// <summary>
        /// The three collections are created once here. Appearing clears and refills these same
        /// instances instead of replacing them, so the view's bindings stay attached across
        /// reloads.
        /// </summary>
        public PlayerCardPopupViewModel()
        {
            Title = "Player Card";
            Articles = new ObservableRangeCollection<TortaFenContentArticle>();
            Videos = new ObservableRangeCollection<TortaFenContentArticle>();
            PlayerStats = new ObservableRangeCollection<PlayerStatsForMobile>();
            ShowUrlCommand = new AsyncCommand<string>(ShowUrl);
            PageAppearingCommand = new AsyncCommand(Appearing);
            CloseCommand = new AsyncCommand(ClosePlayerCard);
            ShowPlayerNewsCommand = new AsyncCommand(PlayerNewsViewMode);
            ShowGameLogCommand = new AsyncCommand(GameLogViewMode);
            ShowArticlesCommand = new AsyncCommand(ArticleViewMode);
            DraftPlayerCommand = new AsyncCommand(DraftPlayer);
            QueuePlayerCommand = new AsyncCommand(QueuePlayer);
            ExpandArticlesCommand = new AsyncCommand(ExpandArticles);
            ExpandVideosCommand = new AsyncCommand(ExpandVideos);
        }

        /// <summary>
        /// The task ends only after the browser popup raises PopupClosedTask, not when the push
        /// finishes. Code awaiting this command therefore resumes after the user closes the
        /// article.
        /// </summary>
        private async Task ShowUrl(string targetUrl)
        {
            var modalPage = new BrowserWrapperPopup("Article", targetUrl);
            await NavigationUtility.PushAsync(modalPage);
            await modalPage.PopupClosedTask;
        }

        /// <summary>
        /// Starts true so the sections show while loading. Appearing overwrites it with whether any
        /// articles or videos came back.
        /// </summary>
        bool _articlesVisible = true;
        public bool ArticlesVisible
        {
            get => _articlesVisible;
            set => SetProperty(ref _articlesVisible, value);
        }
        bool _newsVisible = true;
        public bool NewsVisible
        {
            get => _newsVisible;
            set => SetProperty(ref _newsVisible, value);
        }
        /// <summary>
        /// Starts expanded. ExpandArticles flips it on each invocation, so two taps return it to
        /// expanded.
        /// </summary>
        bool _expandedArticles = true;
        public bool ExpandedArticles
        {
            get => _expandedArticles;
            set => SetProperty(ref _expandedArticles, value);
        }
        public AsyncCommand ExpandArticlesCommand { get; }

        private async Task ExpandArticles()
        {
            ExpandedArticles = !ExpandedArticles;
        }
        bool _expandedVideos = true;
        public bool ExpandedVideos
        {
            get => _expandedVideos;
            set => SetProperty(ref _expandedVideos, value);
        }

        public AsyncCommand ExpandVideosCommand { get; }

        private async Task ExpandVideos()
        {
            ExpandedVideos = !ExpandedVideos;
        }

        public AsyncCommand<string> ShowUrlCommand { get; }

        /// <summary>
        /// Inputs from the page that opens the card. Assign them before the page appears, because
        /// Appearing reads them once at that point.
        /// </summary>
        public int SourcePageID { get; set; }
        public int LeagueID { get; set; }
        public string PlayerID { get; set; }
        public bool OpenedFromDraftRoom { get; set; }
        public bool UsersTeamOnTheClock { get; set; }
        public bool PlayerQueued { get; set; }
        public bool ShowDraftButton { get; set; }
        public bool ShowQueueButton { get; set; }
        #region Properties

        PlayerCardViewModelForMobile playerCardVM;
        public PlayerCardViewModelForMobile PlayerCardVM
        {
            get { return playerCardVM; }
            set { SetProperty(ref playerCardVM, value); }
        }


        PlayerCardStatsForMobile playerCardStatsVM;
        public PlayerCardStatsForMobile PlayerCardStatsVM
        {
            get { return playerCardStatsVM; }
            set { SetProperty(ref playerCardStatsVM, value); }
        }

        /// <summary>
        /// These defaults apply only until Appearing runs. It then picks 270/40 when SourcePageID
        /// is 1 and 215/0 otherwise.
        /// </summary>
        int playerSummaryGridRowHeight = 240;
        public int PlayerSummaryGridRowHeight
        {
            get { return playerSummaryGridRowHeight; }
            set { SetProperty(ref playerSummaryGridRowHeight, value); }
        }
        int addButtonRowHeight = 40;
        public int AddButtonRowHeight
        {
            get { return addButtonRowHeight; }
            set { SetProperty(ref addButtonRowHeight, value); }
        }

        /// <summary>
        /// Field initializers read Application.Current.Resources when the view model is
        /// constructed. The app resources must already hold these keys, because the
        /// ResourceDictionary indexer throws on a missing key. These starting tab styles are
        /// replaced by PlayerNewsViewMode during Appearing.
        /// </summary>
        Style playerNewsButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonInactive"];
        public Style PlayerNewsButtonStyle
        {
            get { return playerNewsButtonStyle; }
            set { SetProperty(ref playerNewsButtonStyle, value); }
        }

        Style gameLogButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonActive"];
        public Style GameLogButtonStyle
        {
            get { return gameLogButtonStyle; }
            set { SetProperty(ref gameLogButtonStyle, value); }
        }

        Style articleButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonActive"];
        public Style ArticleButtonStyle
        {
            get { return articleButtonStyle; }
            set { SetProperty(ref articleButtonStyle, value); }
        }

        Style playerNewsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
        public Style PlayerNewsUnderlineStyle
        {
            get { return playerNewsUnderlineStyle; }
            set { SetProperty(ref playerNewsUnderlineStyle, value); }
        }

        Style gameLogUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"];
        public Style GameLogUnderlineStyle
        {
            get { return gameLogUnderlineStyle; }
            set { SetProperty(ref gameLogUnderlineStyle, value); }
        }

        Style articleUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"];
        public Style ArticleUnderlineStyle
        {
            get { return articleUnderlineStyle; }
            set { SetProperty(ref articleUnderlineStyle, value); }
        }
        /// <summary>
        /// Copied from App.nflWeek on each appearance. It decides both which season's stats are
        /// listed and which weeks show values.
        /// </summary>
        int nflWeek;
        public int NFLWeek
        {
            get { return nflWeek; }
            set { SetProperty(ref nflWeek, value); }
        }

        /// <summary>
        /// Appearing sets these three flags from PlayerCardVM.Position, so at most one of them is
        /// true at a time.
        /// </summary>
        bool showQBRows;
        public bool ShowQBRows
        {
            get { return showQBRows; }
            set { SetProperty(ref showQBRows, value); }
        }

        bool showRBRows;
        public bool ShowRBRows
        {
            get { return showRBRows; }
            set { SetProperty(ref showRBRows, value); }
        }

        bool showWRTERows;
        public bool ShowWRTERows
        {
            get { return showWRTERows; }
            set { SetProperty(ref showWRTERows, value); }
        }

        bool showPlayerNews;
        public bool ShowPlayerNews
        {
            get { return showPlayerNews; }
            set { SetProperty(ref showPlayerNews, value); }
        }

        bool showPlayerArticles;
        public bool ShowPlayerArticles
        {
            get { return showPlayerArticles; }
            set { SetProperty(ref showPlayerArticles, value); }
        }
        bool showGameLog;
        public bool ShowGameLog
        {
            get { return showGameLog; }
            set { SetProperty(ref showGameLog, value); }
        }

        /// <summary>
        /// Stays "none" unless DraftPlayer or QueuePlayer runs. Closing through CloseCommand leaves
        /// it unchanged.
        /// </summary>
        string playerCardAction = "none";
        public string PlayerCardAction
        {
            get { return playerCardAction; }
            set { SetProperty(ref playerCardAction, value); }
        }

        string queueButtonLabel = "QUEUE";
        public string QueueButtonLabel
        {
            get { return queueButtonLabel; }
            set { SetProperty(ref queueButtonLabel, value); }
        }

        /// <summary>
        /// The draft button starts with the disabled look. Appearing switches it to the enabled
        /// styles only when UsersTeamOnTheClock is true.
        /// </summary>
        Style draftButtonFrameStyle = (Style)Application.Current.Resources["DisabledButtonFrame"];
        public Style DraftButtonFrameStyle
        {
            get { return draftButtonFrameStyle; }
            set { SetProperty(ref draftButtonFrameStyle, value); }
        }

        Style draftButtonFrameLabelStyle = (Style)Application.Current.Resources["DisabledButtonFrameLabel"];
        public Style DraftButtonFrameLabelStyle
        {
            get { return draftButtonFrameLabelStyle; }
            set { SetProperty(ref draftButtonFrameLabelStyle, value); }
        }

        #endregion
        #region Collections
        /// <summary>
        /// Articles and Videos together hold the full content result, split by type in Appearing.
        /// PlayerStats holds one season's weekly rows.
        /// </summary>
        public ObservableRangeCollection<TortaFenContentArticle> Articles { get; set; }
        public ObservableRangeCollection<TortaFenContentArticle> Videos { get; set; }
        public ObservableRangeCollection<PlayerStatsForMobile> PlayerStats { get; set; }
        #endregion

        #region Commands
        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand CloseCommand { get; }
        public AsyncCommand ShowPlayerNewsCommand { get; }
        public AsyncCommand ShowGameLogCommand { get; }
        public AsyncCommand ShowArticlesCommand { get; }
        public AsyncCommand DraftPlayerCommand { get; }
        public AsyncCommand QueuePlayerCommand { get; }
      
        #endregion

        #region Methods

        /// <summary>
        /// The steps that need no network run first, so button labels and styles update even if a
        /// fetch fails later. Any exception from either fetch or from processing lands in the
        /// catch. Properties set before the failure keep their new values, and later ones keep
        /// their old ones.
        /// </summary>
        private async Task Appearing()
        {
            try
            {
                NFLWeek = App.nflWeek;
                // A SourcePageID of 1 gets a taller summary row and a 40-high add-button row. Any
                // other value collapses that row to 0 and uses 215 for the summary.
                if (SourcePageID == 1)
                {
                    PlayerSummaryGridRowHeight = 270;
                    AddButtonRowHeight = 40;
                }
                else
                {
                    PlayerSummaryGridRowHeight = 215;
                    AddButtonRowHeight = 0;
                }

                // The label reflects the queue state the opener passed in. QueuePlayer sets the
                // same "queuePlayer" action either way.
                if (PlayerQueued)
                {
                    QueueButtonLabel = "REMOVE FROM QUEUE";
                }
                else
                {
                    QueueButtonLabel = "QUEUE";
                }

                if (UsersTeamOnTheClock)
                {
                    DraftButtonFrameStyle = (Style)Application.Current.Resources["EnabledButtonFrame"];
                    DraftButtonFrameLabelStyle = (Style)Application.Current.Resources["EnabledButtonFrameLabel"];
                }
                else
                {
                    DraftButtonFrameStyle = (Style)Application.Current.Resources["DisabledButtonFrame"];
                    DraftButtonFrameLabelStyle = (Style)Application.Current.Resources["DisabledButtonFrameLabel"];
                }

                // Both fetches use the same league and player pair, so these IDs must be set
                // before the page appears.
                PlayerCardVM = await GuillotineWebAPIService.GetPlayerCard(
                   new PlayerCardInputModel(LeagueID, PlayerID));

                // The comparisons are exact and case-sensitive. For example, "TE" sets only
                // ShowWRTERows, while "K" or "qb" leaves all three flags false.
                ShowQBRows = PlayerCardVM.Position == "QB" ? true : false;
                ShowRBRows = PlayerCardVM.Position == "RB" ? true : false;
                ShowWRTERows = (PlayerCardVM.Position == "WR" || PlayerCardVM.Position == "TE") ? true : false;

                PlayerStats.Clear();
                // Before week 2 every current-season row shows its values. From week 2 on, only
                // weeks up to NFLWeek do; with NFLWeek 5, a row for week 6 gets ShowValue false.
                foreach (var w in PlayerCardVM.CurrentSeasonWeeklyStats)
                {
                    if (NFLWeek < 2)
                    {
                        w.ShowValue = true;
                    }
                    else
                    {
                        w.ShowValue = w.Week <= NFLWeek;
                    }
                }

                // Before week 2 the previous season's rows are listed instead, so the ShowValue
                // flags set above go unseen in that case. The previous-season rows keep whatever
                // ShowValue they arrived with.
                if (NFLWeek < 2)
                {
                    PlayerStats.AddRange(PlayerCardVM.PreviousSeasonWeeklyStats);
                }
                else
                {
                    PlayerStats.AddRange(PlayerCardVM.CurrentSeasonWeeklyStats);
                }

                // Every appearance resets the tab to news. The call is not awaited, but the method
                // contains no await, so it finishes before the next line runs.
                PlayerNewsViewMode();

                var contentArticles = await GuillotineWebAPIService.GetContentArticlesByPlayer(new PlayerCardInputModel(LeagueID, PlayerID));
                Articles.Clear();
                Videos.Clear();


                // The type match ignores case, so "Article" and "ARTICLE" both go to Articles.
                // Every other type value goes to Videos, so each item lands in exactly one list.
                Articles.AddRange(contentArticles.Where(a => a.type.Equals("article", System.StringComparison.OrdinalIgnoreCase)));
                Videos.AddRange(contentArticles.Where(a => !a.type.Equals("article", System.StringComparison.OrdinalIgnoreCase)));

                // The combined section shows if either list has items. For news, a null card or
                // null News list makes the lifted comparison false, which hides the section.
                ArticlesVisible = Articles.Count > 0 || Videos.Count > 0;
                NewsVisible = PlayerCardVM?.News?.Count > 0;
            }
            catch (Exception ex)
            {
                // Errors are only written to the console, and the popup stays open with whatever
                // state was reached.
                System.Console.WriteLine(ex.ToString());
            }

        }

        private async Task Disappearing()
        {

        }

        /// <summary>
        /// This pops without setting PlayerCardAction, so a plain close carries no draft or queue
        /// request.
        /// </summary>
        private async Task ClosePlayerCard()
        {
            await NavigationUtility.PopAsync();
        }

        /// <summary>
        /// The three view-mode methods mirror each other. Each makes exactly one button and
        /// underline active and sets exactly one Show flag true, so a new tab must be added to all
        /// three.
        /// </summary>
        private async Task PlayerNewsViewMode()
        {
            PlayerNewsButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonActive"];
            GameLogButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonInactive"];
            ArticleButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonInactive"];

            PlayerNewsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"];
            GameLogUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
            ArticleUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];

            ShowPlayerNews = true;
            ShowGameLog = false;
            ShowPlayerArticles = false;

        }

        private async Task GameLogViewMode()
        {
            PlayerNewsButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonInactive"];
            GameLogButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonActive"];
            ArticleButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonInactive"];

            PlayerNewsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
            GameLogUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"];
            ArticleUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];


            ShowPlayerNews = false;
            ShowGameLog = true;
            ShowPlayerArticles = false;

        }

        private async Task ArticleViewMode()
        {
            PlayerNewsButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonInactive"];
            GameLogButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonInactive"];
            ArticleButtonStyle = (Style)Application.Current.Resources["DraftRoomMenuBarButtonActive"];

            PlayerNewsUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
            GameLogUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];
            ArticleUnderlineStyle = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"];

            ShowPlayerNews = false;
            ShowGameLog = false;
            ShowPlayerArticles = true;

        }

        /// <summary>
        /// When the user's team is not on the clock this returns without setting an action or
        /// closing. This matches the disabled draft button style set in Appearing.
        /// </summary>
        private async Task DraftPlayer()
        {
            if (UsersTeamOnTheClock == false) return;
            PlayerCardAction = "draftPlayer";

            await NavigationUtility.PopAsync();
        }

        /// <summary>
        /// This runs without any clock check and always records "queuePlayer". Whether that means
        /// add or remove follows from the PlayerQueued value the opener supplied.
        /// </summary>
        private async Task QueuePlayer()
        {

            PlayerCardAction = "queuePlayer";

            await NavigationUtility.PopAsync();
        }


        #endregion
    }
}
