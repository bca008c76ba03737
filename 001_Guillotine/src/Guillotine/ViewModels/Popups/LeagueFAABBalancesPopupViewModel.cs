/*
 * A popup that lists team FAAB balances for the current league and hides chopped teams. Appearing
 * records whether internet access is available and subscribes to Connectivity.ConnectivityChanged.
 * It then sets the background and loads the data. Disappearing removes the subscription, so the
 * two must be called in pairs. When internet access comes back while the popup is open, the list
 * is loaded again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Guillotine.Services;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Xamarin.Essentials;
using Guillotine.Shared.Models;
using System.Collections.Specialized;

namespace Guillotine.ViewModels
{
	public class LeagueFAABBalancesPopupViewModel : ViewModelBase
	{
		bool networkConnectionFound = true;
		public bool NetworkConnectionFound
		{
			get => networkConnectionFound;
			set
			{
				SetProperty(ref networkConnectionFound, value);
				// NetworkConnectionNotFound is computed from the same field, so its change must be
				// raised by hand whenever this setter runs.
				OnPropertyChanged("NetworkConnectionNotFound");
			}
		}
		public bool NetworkConnectionNotFound => !networkConnectionFound;

		string backgroundImageSourceFile = "guillotine_background_full.png";
		public string BackgroundImageSourceFile
		{
			get => backgroundImageSourceFile;
			set => SetProperty(ref backgroundImageSourceFile, value);
		}

		public ObservableRangeCollection<TeamFAABBalanceVM> Teams { get; set; }

		public AsyncCommand PageAppearingCommand { get; }
		public AsyncCommand PageDisappearingCommand { get; }
		public AsyncCommand CloseCommand { get; }

		public LeagueFAABBalancesPopupViewModel()
		{
			Title = "FAAB Balances";
			Teams = new ObservableRangeCollection<TeamFAABBalanceVM>();

			PageAppearingCommand = new AsyncCommand(Appearing);
			PageDisappearingCommand = new AsyncCommand(Disappearing);
			CloseCommand = new AsyncCommand(Close);
		}

		async Task Appearing()
		{
			// The current state is captured before subscribing, because the event only reports
			// later changes.
			NetworkConnectionFound = Connectivity.NetworkAccess == NetworkAccess.Internet;
			Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

			SetBackgroundImageSource();

			await Refresh();
		}

		async Task Disappearing()
		{
			// Without this removal, every Appearing would add another handler, and each
			// connectivity change would trigger repeated refreshes.
			Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
		}

		async Task Close()
		{
			await NavigationUtility.PopAsync();
		}


		/// <summary>
		/// When offline, Teams keeps whatever it last held, which is empty on first appearance.
		/// </summary>
		async Task Refresh()
		{
			if (!networkConnectionFound)
			{
				return;
			}

			LeagueFAABBalancesVM vm = await GuillotineWebAPIService.GetLeagueFAABBalancesVM(new FreeAgentPickupInputModel(0, App.sessionID, App.ltuid));
			List<TeamFAABBalanceVM> _UsersTeam = vm.Teams.FindAll(t => t.TeamID == App.teamID).Select(c => { c.UsersTeam = true; return c; }).ToList();
			// Only teams whose Chopped flag is false are shown.
			List<TeamFAABBalanceVM> _NotChopped = vm.Teams.FindAll(x => !x.Chopped);
			// ReplaceRange swaps the whole contents and raises a single collection-reset
			// notification rather than one notification per item.
			Teams.ReplaceRange(_NotChopped);
		}

		void SetBackgroundImageSource()
		{
			BackgroundImageSourceFile = (App.viewingTeamIsZombie) ?
				"guillotine_background_full_zombie.png" :
				"guillotine_background_full.png";
		}

		void Connectivity_ConnectivityChanged(object sender, Xamarin.Essentials.ConnectivityChangedEventArgs e)
		{
			// On regaining internet the flag is set first, so the guard in Refresh lets the reload
			// go through.
			if (e.NetworkAccess == NetworkAccess.Internet)
			{
				NetworkConnectionFound = true;
				Refresh();
				return;
			}
			else
			{
				NetworkConnectionFound = false;
			}
		}

	}
}
