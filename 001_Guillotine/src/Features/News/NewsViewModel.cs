/*
 * Backs a news screen that shows player news, content articles, videos and player rankings, and
 * opens popups for links and players. When the page appears, Appearing fetches each list from
 * GuillotineWebAPIService in turn and refills the bound collections in place. Three boolean flags,
 * each flipped by its own command, let the view expand or collapse the article, video and ranking
 * sections. Item commands change a news item's details flag or push a browser or player-card popup
 * through NavigationUtility.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

using MvvmHelpers;
using MvvmHelpers.Commands;

using Guillotine.Shared.Models;
using Guillotine.Services;
using Guillotine.Views;

namespace Guillotine.ViewModels
{
    public class NewsViewModel: ViewModelBase
    {

        /// <summary>
        /// Starts true, so the article section begins expanded and the first ExpandArticlesCommand
        /// collapses it.
        /// </summary>
        bool _expandedArticles = true;

        public bool ExpandedArticles
        {
            get => _expandedArticles;
            set => SetProperty(ref _expandedArticles, value);
        }

        public AsyncCommand ExpandArticlesCommand { get; }

        bool _expandedVideos = true;

        public bool ExpandedVideos
        {
            get => _expandedVideos;
            set => SetProperty(ref _expandedVideos, value);
        }

        public AsyncCommand ExpandVideosCommand { get; }

        bool _expandedRankings = true;

        public bool ExpandedRankings
        {
            get => _expandedRankings;
            set => SetProperty(ref _expandedRankings, value);
        }

        public AsyncCommand ExpandRankingsCommand { get; }

        /// <summary>
        /// All four collections are created once in the constructor and then cleared and refilled,
        /// so bindings keep the same instances.
        /// </summary>
        public ObservableRangeCollection<PlayerNewsItemForMobile> PlayerNews { get; set; }
        public ObservableRangeCollection<TortaFenContentArticle> Articles { get; set; }
        public ObservableRangeCollection<TortaFenContentArticle> Videos { get; set; }
        public ObservableRangeCollection<TortaFenPlayerRanking> Rankings { get; set; }
        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand<PlayerNewsItemForMobile> ShowNewsItemDetailsCommand { get; }
        public AsyncCommand<PlayerNewsItemForMobile> HideNewsItemDetailsCommand { get; }
        public AsyncCommand<string> ShowUrlCommand { get; }
        public AsyncCommand<TortaFenPlayerRanking> ShowPlayerCommand { get; }

        public NewsViewModel()
        {
            Title = "News";

            PlayerNews = new ObservableRangeCollection<PlayerNewsItemForMobile>();
            Articles = new ObservableRangeCollection<TortaFenContentArticle>();
            Videos = new ObservableRangeCollection<TortaFenContentArticle>();
            Rankings = new ObservableRangeCollection<TortaFenPlayerRanking>();

            // Commands are built once in the constructor; each delegates to a private method
            // below.
            PageAppearingCommand = new AsyncCommand(Appearing);
            ShowNewsItemDetailsCommand = new AsyncCommand<PlayerNewsItemForMobile>(ShowNewsItemDetails);
            HideNewsItemDetailsCommand = new AsyncCommand<PlayerNewsItemForMobile>(HideNewsItemDetails);
            ShowUrlCommand = new AsyncCommand<string>(ShowUrl);
            ShowPlayerCommand = new AsyncCommand<TortaFenPlayerRanking>(ShowPlayer);
            ExpandArticlesCommand = new AsyncCommand(ExpandArticles);
            ExpandVideosCommand = new AsyncCommand(ExpandVideos);
            ExpandRankingsCommand = new AsyncCommand(ExpandRankings);
        }

        /// <summary>
        /// Contains no await, so it runs synchronously and inverts the flag, which notifies the
        /// view through SetProperty.
        /// </summary>
        async Task ExpandArticles()
        {
            ExpandedArticles = !ExpandedArticles;
        }

        async Task ExpandVideos()
        {
            ExpandedVideos = !ExpandedVideos;
        }

        async Task ExpandRankings()
        {
            ExpandedRankings = !ExpandedRankings;
        }

        /// <summary>
        /// Fetches run one after another: news, then articles, then rankings. Each collection is
        /// cleared only after its own fetch returns, so its earlier content stays on screen while
        /// that request is pending.
        /// </summary>
        async Task Appearing()
        {
            var playerNews = await GuillotineWebAPIService.GetPlayerNews();
            PlayerNews.Clear();
            PlayerNews.AddRange(playerNews, NotifyCollectionChangedAction.Add);

            var articles = await GuillotineWebAPIService.GetContentArticles();
            Articles.Clear();
            Videos.Clear();

            // The type match ignores case, so both "article" and "Article" land in Articles; every
            // other type, whatever its value, goes to Videos.
            var articlesVM = (from a in articles where a.type.Equals("article", StringComparison.OrdinalIgnoreCase) select a);

            Articles.AddRange(articlesVM, NotifyCollectionChangedAction.Add);
            // The source list is filtered twice with opposite conditions, so each item goes into
            // exactly one of Articles or Videos.
            Videos.AddRange((from a in articles where !a.type.Equals("article", StringComparison.OrdinalIgnoreCase) select a), NotifyCollectionChangedAction.Add);

            var rankings = await GuillotineWebAPIService.GetPlayersRanking();
            Rankings.Clear();

            Rankings.AddRange(rankings, NotifyCollectionChangedAction.Add);
        }

        async Task Disappearing()
        {
        }

        /// <summary>
        /// Commands can fire with a null parameter, for example from an empty binding, so null is
        /// ignored.
        /// </summary>
        async Task ShowNewsItemDetails(PlayerNewsItemForMobile newsItem)
        {
            if(newsItem == null)
            {
                return;
            }

            // Toggle the flag of show/hide
            newsItem.ShowDetailsSection = !newsItem.ShowDetailsSection;
        }

        /// <summary>
        /// Unlike ShowNewsItemDetails, this always sets the flag to false, so calling it twice
        /// leaves the details hidden.
        /// </summary>
        async Task HideNewsItemDetails(PlayerNewsItemForMobile newsItem)
        {
            if (newsItem == null)
            {
                return;
            }

            // Clear the flag of show/hide
            newsItem.ShowDetailsSection = false;
        }

        /// <summary>
        /// The popup is titled "Article" whether the URL comes from an article or a video.
        /// </summary>
        async Task ShowUrl(string targetUrl)
        {
            BrowserWrapperPopup modalPage = new BrowserWrapperPopup("Article", targetUrl);

            // Now wait on the task of the popup closing
            await NavigationUtility.PushAsync(modalPage, true);
            // The command's task completes only when the popup reports it has closed, not when the
            // push finishes.
            await modalPage.PopupClosedTask;
            return;
        }

        async Task ShowPlayer(TortaFenPlayerRanking player)
        {
            if (player == null)
            {
                return;
            }

            // A fresh popup and view model are built for each tap, carrying the app-wide league ID
            // and the tapped player's ID.
            PlayerCardPopup playerCardPopup = new PlayerCardPopup();

            PlayerCardPopupViewModel viewModel = new PlayerCardPopupViewModel();
            viewModel.LeagueID = App.leagueID;
            viewModel.PlayerID = player.PlayerID;

            playerCardPopup.BindingContext = viewModel;

            // Launch the page as another popup
            await NavigationUtility.PushAsync(playerCardPopup, true);

            return;
        }
    }
}
