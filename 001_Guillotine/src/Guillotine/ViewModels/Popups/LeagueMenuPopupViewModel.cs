/*
 * The league menu popup shows actions whose visibility comes from a server-side menu model. On
 * appearing it checks connectivity, subscribes to changes and loads PopupLeagueMenuVM from
 * GuillotineWebAPIService. It then derives the FAAB, trades and create/join button flags from that
 * model. Most actions navigate to a Shell route and then call PopAsync, which closes this popup
 * once the navigation has finished. The rosters action instead pushes a team roster popup on top
 * and leaves this one open. Connectivity changes here only update the flag and do not reload the
 * menu.
 */
using System;
using System.Threading.Tasks;
using Guillotine.Services;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Xamarin.Essentials;
using Xamarin.Forms;
using Guillotine.Views;
using Guillotine.Shared.Models;

namespace Guillotine.ViewModels
{
	public class LeagueMenuPopupViewModel : ViewModelBase
	{
		bool networkConnectionFound = true;
		public bool NetworkConnectionFound
		{
			get => networkConnectionFound;
			set => SetProperty(ref networkConnectionFound, value);
		}

		/// <summary>
		/// All visibility flags start false, so these buttons stay hidden until Refresh has loaded
		/// the menu model.
		/// </summary>
		bool showLeagueCreateJoinActions = false;
		public bool ShowLeagueCreateJoinActions
		{
			get => showLeagueCreateJoinActions;
			set => SetProperty(ref showLeagueCreateJoinActions, value);
		}

		bool showFAABButtonNormal = false;
		public bool ShowFAABButtonNormal
		{
			get => showFAABButtonNormal;
			set => SetProperty(ref showFAABButtonNormal, value);
		}

		bool showFAABButtonChoppedPlayers = false;
		public bool ShowFAABButtonChoppedPlayers
		{
			get => showFAABButtonChoppedPlayers;
			set => SetProperty(ref showFAABButtonChoppedPlayers, value);
		}

		bool showTradesButton = false;
		public bool ShowTradesButton
		{
			get => showTradesButton;
			set => SetProperty(ref showTradesButton, value);
		}

		PopupLeagueMenuViewModel popupLeagueMenuVM;
		public PopupLeagueMenuViewModel PopupLeagueMenuVM
		{
			get => popupLeagueMenuVM;
			set => SetProperty(ref popupLeagueMenuVM, value);
		}

		public AsyncCommand PageAppearingCommand { get; }
		public AsyncCommand PageDisappearingCommand { get; }
		public AsyncCommand CreatePrivateLeagueCommand { get; }
		public AsyncCommand JoinCashContestCommand { get; }
		public AsyncCommand ValmetecRanksCommand { get; }
		public AsyncCommand WaiversCommand { get; }
		public AsyncCommand LiveScoringCommand { get; }
		public AsyncCommand TradesCommand { get; }
		public AsyncCommand PlayersCommand { get; }
		public AsyncCommand LeagueDataCommand { get; }
		public AsyncCommand MyTeamsCommand { get; }
		public AsyncCommand SetLineupCommand { get; }
		public AsyncCommand RostersCommand { get; }
		public AsyncCommand ChatCommand { get; }
		public AsyncCommand CloseCommand { get; }

		public LeagueMenuPopupViewModel()
		{
			Title = "League Menu";

			PageAppearingCommand = new AsyncCommand(Appearing);
			PageDisappearingCommand = new AsyncCommand(Disappearing);
			ValmetecRanksCommand = new AsyncCommand(ShowValmetecRanks);
			CreatePrivateLeagueCommand = new AsyncCommand(CreatePrivateLeague);
			JoinCashContestCommand = new AsyncCommand(JoinCashContest);
			WaiversCommand = new AsyncCommand(WaiversActionForCurrentState);
			LiveScoringCommand = new AsyncCommand(ShowLiveScoring);
			TradesCommand = new AsyncCommand(ShowTradeLanding);
			PlayersCommand = new AsyncCommand(ShowPlayers);
			LeagueDataCommand = new AsyncCommand(ShowLeagueDataMenu);
			MyTeamsCommand = new AsyncCommand(ShowMyTeams);
			SetLineupCommand = new AsyncCommand(ShowSetLineup);
			RostersCommand = new AsyncCommand(ShowRosters);
			ChatCommand = new AsyncCommand(this.ShowLeagueMessages);
			CloseCommand = new AsyncCommand(Close);
		}

		/// <summary>
		/// The connectivity state is read before the subscription and before Refresh, because
		/// Refresh returns at once when offline.
		/// </summary>
		async Task Appearing()
		{
			NetworkConnectionFound = Connectivity.NetworkAccess == NetworkAccess.Internet;
			Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

			await Refresh();
		}

		async Task Disappearing()
		{
			// Removing the handler here keeps handlers from piling up across repeated appearances
			// of the popup.
			Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
		}

		async Task Refresh()
		{
			if (!networkConnectionFound)
			{
				return;
			}

			PopupLeagueMenuVM = await GuillotineWebAPIService.GetLeagueMenuVM(new LeagueMenuInputModel(App.sessionID, App.ltuid));

			// These two flags are always opposite, so exactly one FAAB button is visible. The
			// chopped-players variant shows during the first FAAB period of the week.
			ShowFAABButtonNormal = PopupLeagueMenuVM.FirstFAABPeriodOfWeek ? false : true;
			ShowFAABButtonChoppedPlayers = PopupLeagueMenuVM.FirstFAABPeriodOfWeek ? true : false;
			ShowTradesButton = PopupLeagueMenuVM.TradingAllowed;
			// Create and join actions appear through NFL week 11. For example, week 11 shows them
			// and week 12 hides them.
			ShowLeagueCreateJoinActions = PopupLeagueMenuVM.NFLWeek <= 11;

		}

		/// <summary>
		/// Nothing happens while offline. The cutoff uses the local App.nflWeek and closes after
		/// week 10, so week 11 already shows the alert.
		/// </summary>
		async Task CreatePrivateLeague()
		{
			if (networkConnectionFound)
			{

				if (App.nflWeek > 10)
				{
					string message = "New leagues will be available to be created next year.";
					await Application.Current.MainPage.DisplayAlert("League Creation Closed", message, "OK");
				}
				else
				{
					await NavigationUtility.GoToAsync("PrivateLeaguePage");
					await NavigationUtility.PopAsync();
				}
			}
		}

		/// <summary>
		/// Joining closes after week 11, the same cutoff that hides these actions in Refresh. For
		/// example, week 12 shows the alert.
		/// </summary>
		async Task JoinCashContest()
		{
			if (networkConnectionFound)
			{

				if (App.nflWeek > 11)
				{
					string message = "New leagues will be available to join next year.";
					await Application.Current.MainPage.DisplayAlert("New Leagues Closed", message, "OK");
				}
				else
				{
					// The absolute route resets the Shell stack to the contest lobby, and then the
					// popup is dismissed.
					await NavigationUtility.GoToAsync("//ContestLobbyPage");
					await NavigationUtility.PopAsync();
				}
			}
		}

		async Task ShowValmetecRanks()
		{
			await NavigationUtility.GoToAsync("ValmetecRanksPage");
			await NavigationUtility.PopAsync();
		}

		/// <summary>
		/// An open FAAB period leads to FAABLandingPage. Any other state leads to
		/// FCFSAddPlayerPage.
		/// </summary>
		async Task WaiversActionForCurrentState()
		{
			ShellNavigationState navState = null;
			if (PopupLeagueMenuVM.FAABPeriodIsOpen)
			{
				navState = "FAABLandingPage";
			}
			else if (PopupLeagueMenuVM.FCFSIsOpen)
			{
				navState = "FCFSAddPlayerPage";
			}
			else
			{
				navState = "FCFSAddPlayerPage";
			}

			await NavigationUtility.GoToAsync(navState);
			await NavigationUtility.PopAsync();
		}

		async Task ShowLiveScoring()
		{
			await NavigationUtility.GoToAsync("//LeagueScoreboardPage");
			await NavigationUtility.PopAsync();
		}

		async Task ShowTradeLanding()
		{
			await NavigationUtility.GoToAsync("TradeLandingPage");
			await NavigationUtility.PopAsync();
		}

		async Task ShowPlayers()
		{
			await NavigationUtility.GoToAsync("FCFSAddPlayerPage");
			await NavigationUtility.PopAsync();
		}

		async Task ShowLeagueDataMenu()
		{
			await NavigationUtility.GoToAsync("LeagueMenuPage");
			await NavigationUtility.PopAsync();
		}

		async Task ShowMyTeams()
		{
			await NavigationUtility.GoToAsync("MyTeamsPage");
			await NavigationUtility.PopAsync();
		}

		async Task ShowSetLineup()
		{
			// The query string passes ViewingTeamOnOpenID=0 to the lineup page.
			await NavigationUtility.GoToAsync("SetLineupPage?ViewingTeamOnOpenID=0");
			await NavigationUtility.PopAsync();
		}

		/// <summary>
		/// There is no PopAsync here, so this menu stays underneath the roster popup. The roster
		/// view model is bound before the push, with FillLineupSlotsFromDraftOrder set to false.
		/// </summary>
		async Task ShowRosters()
		{
			TeamRosterPopup teamRosterPopup = new TeamRosterPopup();
			TeamRosterPopupViewModel trpVM = new TeamRosterPopupViewModel();
			trpVM.LeagueID = App.leagueID;
			trpVM.ViewingTeamID = App.teamID;
			trpVM.FillLineupSlotsFromDraftOrder = false;
			teamRosterPopup.BindingContext = trpVM;

			await NavigationUtility.PushAsync(teamRosterPopup);
		}

		async Task ShowLeagueMessages()
		{
			// App.ltuid is passed to the chat page as the ltuid query parameter.
			await NavigationUtility.GoToAsync("LeagueChatPage?ltuid=" + App.ltuid);
			await NavigationUtility.PopAsync();
		}

		async Task Close()
		{
			await NavigationUtility.PopAsync();
		}

		/// <summary>
		/// Unlike the FAAB balances popup, regaining internet here does not rerun Refresh, so the
		/// menu model stays as last loaded until the popup appears again.
		/// </summary>
		void Connectivity_ConnectivityChanged(object sender, Xamarin.Essentials.ConnectivityChangedEventArgs e)
		{
			if (e.NetworkAccess == NetworkAccess.Internet)
			{
				NetworkConnectionFound = true;
				return;
			}
			else
			{
				NetworkConnectionFound = false;
			}
		}

	}
}
