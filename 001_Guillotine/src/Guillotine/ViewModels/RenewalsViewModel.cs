/*
 * Lists the user's private leagues from the previous season so they can be renewed. On appearing,
 * it records the current connectivity, subscribes to connectivity changes (removed again on
 * disappearing) and loads the list, sending any error to the app error log. Loading and tapping
 * both do nothing while offline. Tapping a league opens a confirmation popup if the user was
 * commissioner, and otherwise explains who must renew it.
 */
using Guillotine.Services;
using Guillotine.Shared.Models;
using Guillotine.Views;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Guillotine.ViewModels
{
    public class RenewalsViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts true and is kept current by Appearing and the connectivity handler. Refresh and
        /// RenewableLeagueTapped read this field directly to decide whether to do anything.
        /// </summary>
        bool networkConnectionFound = true;

        int renewableLeaguesHeaderRowHeight;
        public int RenewableLeaguesHeaderRowHeight
        {
            get => renewableLeaguesHeaderRowHeight;
            set => SetProperty(ref renewableLeaguesHeaderRowHeight, value);
        }

        int renewableLeaguesListRowHeight;
        public int RenewableLeaguesListRowHeight
        {
            get => renewableLeaguesListRowHeight;
            set => SetProperty(ref renewableLeaguesListRowHeight, value);
        }

        public bool NetworkConnectionFound
        {
            get => networkConnectionFound;
            set => SetProperty(ref networkConnectionFound, value);
        }

        public ObservableRangeCollection<GuillotinePrivateLeagueForRollover> RenewableLeagues { get; set; }

        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand RefreshCommand { get; }
        public AsyncCommand<GuillotinePrivateLeagueForRollover> RenewableLeagueTappedCommand { get; }
        public AsyncCommand ShowMyTeamsFlyoutPanelCommand { get; }

        public RenewalsViewModel()
        {
            Title = "Renewals";

            RenewableLeagues = new ObservableRangeCollection<GuillotinePrivateLeagueForRollover>();

            this.PageAppearingCommand = new AsyncCommand(Appearing);
            this.PageDisappearingCommand = new AsyncCommand(Disappearing);
            this.RefreshCommand = new AsyncCommand(Refresh);
            this.RenewableLeagueTappedCommand = new AsyncCommand<GuillotinePrivateLeagueForRollover>(RenewableLeagueTapped);
        }

        /// <summary>
        /// Connectivity is read before refreshing so an offline start skips the API call. Each
        /// subscription here is paired with the removal in Disappearing; without that, handlers
        /// would pile up across visits.
        /// </summary>
        async Task Appearing()
        {
            NetworkConnectionFound = Connectivity.NetworkAccess == NetworkAccess.Internet;
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            try
            {
                await Refresh();
            }
            catch (Exception ex)
            {
                // A failed load is logged, not rethrown, and the list keeps whatever it held
                // before.
                await GuillotineWebAPIService.WriteToAppErrorLog(new AppErrorReport("MyTeams", "Appearing", string.Empty, string.Empty, ex.Message));
            }
        }

        async Task Disappearing()
        {
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (e.NetworkAccess == NetworkAccess.Internet)
            {
                NetworkConnectionFound = true;
            }
            else
            {
                NetworkConnectionFound = false;
            }
        }

        /// <summary>
        /// The previous-season leagues are always fetched when online. The list is replaced only
        /// when App.nflWeek is 0 or 1; for example, in week 3 the result is thrown away and the
        /// list is left as it was. IsBusy is cleared in the finally block even when the call
        /// throws.
        /// </summary>
        async Task Refresh()
        {
            if (!networkConnectionFound)
            {
                return;
            }

            try
            {
                GuillotinePrivateLeagueRolloverVM _vm = await GuillotineWebAPIService.GetPrivateLeaguesUserOwnedTeamInPreviousSeason(new MyTeamsInputModel(App.sessionID));

                if (App.nflWeek == 0 || App.nflWeek == 1)
                {
                    this.RenewableLeagues.Clear();

                    this.RenewableLeagues.AddRange(_vm.Leagues);
                }
            }
            finally
            {
                this.IsBusy = false;
            }
        }

        /// <summary>
        /// Offline taps and null selections are ignored.
        /// </summary>
        async Task RenewableLeagueTapped(GuillotinePrivateLeagueForRollover league)
        {
            if (!networkConnectionFound)
            {
                return;
            }

            if (league == null)
            {
                return;
            }

            if (league.UserWasCommish)
            {
                // The tapped league's LTUID is placed in App state before the popup and its view
                // model are created.
                App.renewalLTUID = league.LTUID;

                PrivateLeagueRenewalConfirmationPopup modalPage = new PrivateLeagueRenewalConfirmationPopup();
                PrivateLeagueRenewalConfirmationPopupViewModel vm = new PrivateLeagueRenewalConfirmationPopupViewModel();
                modalPage.BindingContext = vm;
                await NavigationUtility.PushAsync(modalPage, true);

                // Only a true result from the popup's close task counts as a confirmed renewal.
                // The new league ID then becomes the user's last viewed league. The call that
                // follows discards its result.
                if (await modalPage.PopupClosedTask)
                {
                    await GuillotineWebAPIService.SetUsersLastViewedLeague(new SessVarsInputModel(App.sessionID, vm.NewLeagueID));
                    await GuillotineWebAPIService.GetUsersLeagueToViewOnLaunch(App.sessionID);
                }
            }
            else
            {
                // The message gets the commissioner's email wrapped in commas when one is known.
                // With no email it reads "...Please contact the league commissioner to renew this
                // league."
                string commMessage = "Only the league commissioner can renew a private league for the upcoming season. Please contact the league commissioner";

                if (!string.IsNullOrEmpty(league.LeagueCommissionerEmail))
                {
                    commMessage += ", " + league.LeagueCommissionerEmail + ", ";
                }
                else
                {
                    commMessage += " ";
                }

                commMessage += "to renew this league.";

                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Renew League", commMessage, "OK");
            }
        }
    }
}
