/*
 * A league data menu whose commands each open one screen through Services.NavigationUtility,
 * either by Shell route with GoToAsync or by pushing a newly built popup with PushAsync. Visual
 * state is taken from the static App fields: on appearing, App.viewingTeamIsZombie picks the
 * background image and the messages button style before Refresh is awaited. Routes beginning with
 * "//" are absolute Shell routes, while bare names are relative routes pushed onto the current
 * navigation stack.
 */
using System;
using System.Threading.Tasks;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Xamarin.Forms;
using Guillotine.Views;

namespace Guillotine.ViewModels
{
	public class LeagueMenuViewModel : ViewModelBase
	{
		/// <summary>
		/// The style is looked up when the view model is constructed, so the "MenuButton" key must
		/// already be in the application resources by then.
		/// </summary>
		Style messagesButton = (Style)Application.Current.Resources["MenuButton"];
		public Style MessagesButton
		{
			get => messagesButton;
			set => SetProperty(ref messagesButton, value);
		}

		/// <summary>
		/// This default is the same file the non-zombie branch of SetBackgroundImageSource chooses,
		/// so the page looks correct before Appearing runs.
		/// </summary>
		string backgroundImageSourceFile = "guillotine_background_full.png";
		public string BackgroundImageSourceFile
		{
			get => backgroundImageSourceFile;
			set => SetProperty(ref backgroundImageSourceFile, value);
		}

		public AsyncCommand PageAppearingCommand { get; }

		public AsyncCommand PageDisappearingCommand { get; }

		public AsyncCommand RefreshCommand { get; }

		public AsyncCommand RostersCommand { get; }
		public AsyncCommand LiveScoringCommand { get; }
		public AsyncCommand PlayersCommand { get; }
		public AsyncCommand StandingsCommand { get; }
		public AsyncCommand ChopDataCommand { get; }
		public AsyncCommand GraveyardCommand { get; }
		public AsyncCommand TransactionsCommand { get; }
		public AsyncCommand FAABReportCommand { get; }
		public AsyncCommand TeamRostersCommand { get; }
		public AsyncCommand MessagesCommand { get; }
		public AsyncCommand DraftBoardCommand { get; }
		public AsyncCommand LeagueSettingsCommand { get; }
		public AsyncCommand DropPlayerCommand { get; }
		public AsyncCommand ShowLeagueMenuCommand { get; }

		/// <summary>
		/// Each command wraps one private method, so adding a menu entry means adding a property
		/// here, a handler below and a binding in the page.
		/// </summary>
		public LeagueMenuViewModel()
		{
			Title = "League Menu";

			PageAppearingCommand = new AsyncCommand(Appearing);
			RefreshCommand = new AsyncCommand(Refresh);

			RostersCommand = new AsyncCommand(ShowSetLineup);
			LiveScoringCommand = new AsyncCommand(ShowLiveScoring);
			PlayersCommand = new AsyncCommand(ShowFreeAgents);
			ShowLeagueMenuCommand = new AsyncCommand(ShowLeagueMenu);
			StandingsCommand = new AsyncCommand(ShowStandings);
			ChopDataCommand = new AsyncCommand(ShowChopData);

			GraveyardCommand = new AsyncCommand(ShowGraveyard);
			TransactionsCommand = new AsyncCommand(ShowTransactions);
			FAABReportCommand = new AsyncCommand(ShowFAABReport);
			TeamRostersCommand = new AsyncCommand(ShowTeamRosters);
			MessagesCommand = new AsyncCommand(ShowMessages);
			DraftBoardCommand = new AsyncCommand(ShowDraftBoard);
			LeagueSettingsCommand = new AsyncCommand(ShowLeagueSettings);
			DropPlayerCommand = new AsyncCommand(DropPlayer);
		}

		/// <summary>
		/// The background and button style are set synchronously before the await, so the themed
		/// look is in place before any refresh work begins.
		/// </summary>
		async Task Appearing()
		{
			SetBackgroundImageSource();
			SetMessagesButtonForZombieTeams();
			await Refresh();
		}

		async Task Disappearing()
		{
		}

		async Task Refresh()
		{

		}

		async Task ShowSetLineup()
		{
			// The "//" prefix makes this an absolute Shell route, so the target replaces the
			// current stack instead of being pushed onto it.
			await Services.NavigationUtility.GoToAsync("//SetLineupPage");
		}
		async Task ShowLiveScoring()
		{
			await Services.NavigationUtility.GoToAsync("//LeagueScoreboardPage");
		}

		async Task ShowFreeAgents()
		{
			// This is a relative route, so the page is pushed above this menu and back navigation
			// returns here.
			await Services.NavigationUtility.GoToAsync("FreeAgentsPage");
		}

		async Task ShowStandings()
		{
			// A league type ID of 204 opens a full standings page through Shell. Any other value
			// shows the standings as a popup instead.
			if (App.calmedorLeagueTypeID == 204)
			{
				await Services.NavigationUtility.GoToAsync(nameof(LeagueStandingsZombiePage));
			}
			else
			{
				var popup = new LeagueStandingsPopup();
				await Services.NavigationUtility.PushAsync(popup);
			}
		}
		async Task ShowChopData()
		{
			var popup = new BiddingDataPopup();
			await Services.NavigationUtility.PushAsync(popup);
		}

		async Task ShowGraveyard()
		{
			var popup = new GraveyardPopup();
			await Services.NavigationUtility.PushAsync(popup);
		}
		async Task ShowTransactions()
		{
			var popup = new LeagueTransactionsPopup();
			await Services.NavigationUtility.PushAsync(popup);
		}
		async Task ShowFAABReport()
		{
			var popup = new FAABResultsPopup();
			await Services.NavigationUtility.PushAsync(popup);
		}
		async Task ShowTeamRosters()
		{
			var popup = new TeamRosterPopup();
			// The roster popup's view model is filled and bound before the push, so it already
			// holds the league and team IDs when it appears. FillLineupSlotsFromDraftOrder is
			// false here.
			TeamRosterPopupViewModel trpVM = new TeamRosterPopupViewModel();
			trpVM.LeagueID = App.leagueID;
			trpVM.ViewingTeamID = App.teamID;
			trpVM.FillLineupSlotsFromDraftOrder = false;
			popup.BindingContext = trpVM;

			await Services.NavigationUtility.PushAsync(popup);

		}
		async Task ShowMessages()
		{
			await Services.NavigationUtility.GoToAsync("LeagueMessagesPage");
		}
		async Task ShowDraftBoard()
		{
			await Services.NavigationUtility.GoToAsync("DraftBoardPage");
		}
		async Task ShowLeagueSettings()
		{
			await Services.NavigationUtility.GoToAsync("LeagueSettingsPage");
		}
		async Task DropPlayer()
		{
			await Services.NavigationUtility.GoToAsync("DropPlayerPage");
		}

		/// <summary>
		/// The returned task finishes only after the popup's PopupClosedTask completes, not as soon
		/// as the push is done.
		/// </summary>
		async Task ShowLeagueMenu()
		{
			var modalPage = new LeagueMenuPopup();
			await Services.NavigationUtility.PushAsync(modalPage);
			await modalPage.PopupClosedTask;
		}

		void SetBackgroundImageSource()
		{
			BackgroundImageSourceFile = (App.viewingTeamIsZombie) ?
				"guillotine_background_full_zombie.png" :
				"guillotine_background_full.png";
		}

		/// <summary>
		/// Only the zombie case changes the style. Otherwise the current value stays, which starts
		/// out as "MenuButton".
		/// </summary>
		void SetMessagesButtonForZombieTeams()
		{
			if (App.viewingTeamIsZombie)
			{
				MessagesButton = (Style)Application.Current.Resources["MenuButtonZombie"];
			}
		}
	}
}
