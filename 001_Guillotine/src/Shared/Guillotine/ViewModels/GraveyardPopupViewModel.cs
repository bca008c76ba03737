/*
 * Loads graveyard data for a popup and tracks whether the device has internet access. Appearing
 * reads the current connectivity, subscribes to ConnectivityChanged and sets the background. It
 * fetches data only on the first appearance. Disappearing unsubscribes, so the two must stay
 * paired or each reappearance would add another handler. Regaining internet triggers a reload;
 * losing it flips NetworkConnectionNotFound for the view.
 */
using Guillotine.Services;
using Guillotine.Shared.Models;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Guillotine.ViewModels
{
    public class GraveyardPopupViewModel : ViewModelBase
    {
        private string backgroundImageSourceFile = "guillotine_background_full.png";
        public string BackgroundImageSourceFile { get => backgroundImageSourceFile; set => SetProperty(ref  backgroundImageSourceFile, value); }

        private GraveyardVM graveyardPageVM;
        public GraveyardVM GraveyardPageVM { get => graveyardPageVM; set => SetProperty(ref graveyardPageVM, value); }

        /// <summary>
        /// Starts true so no offline state shows before Appearing checks the real connectivity.
        /// </summary>
        private bool networkConnectionFound = true;
        public bool NetworkConnectionFound { get => networkConnectionFound; set 
            {
                SetProperty(ref networkConnectionFound, value);
                // NetworkConnectionNotFound is computed from this field, so it is announced along
                // with it.
                OnPropertyChanged(nameof(NetworkConnectionNotFound));
            }    
        }

        public bool NetworkConnectionNotFound => !networkConnectionFound;

        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand RefreshCommand { get; }
        public AsyncCommand CloseCommand { get; }

        /// <summary>
        /// A public field rather than a property, so changing it raises no notification. It limits
        /// the automatic load to the first appearance.
        /// </summary>
        public bool firstLoad = true;

        public GraveyardPopupViewModel ()
        {
            Title = "Graveyard";

            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Disappearing);
            RefreshCommand = new AsyncCommand(Refresh);
            CloseCommand = new AsyncCommand(Close);
        }

        async Task Appearing ()
        {
            // Only NetworkAccess.Internet counts as connected; constrained or local-only access
            // sets the offline state.
            NetworkConnectionFound = Connectivity.NetworkAccess == NetworkAccess.Internet;
            // Added on every appearance and removed in Disappearing, which keeps at most one
            // subscription while the popup is shown.
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            SetBackgroundImageSource();

            // The subscription and background are set before this check, so they happen on every
            // appearance, while later visits keep the data already loaded.
            if (!firstLoad)
                return;

            firstLoad = false;

            await Refresh();
        }

        async Task Disappearing ()
        {
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (e.NetworkAccess == NetworkAccess.Internet)
            {
                NetworkConnectionFound = true;
                // Started without await because this event handler is a synchronous void method;
                // the handler returns while the load continues.
                Refresh();
            }
            else
            {
                NetworkConnectionFound = false;
            }
        }

        async Task Refresh ()
        {
            // While offline nothing is requested, and the previously loaded GraveyardPageVM stays
            // on screen.
            if (!networkConnectionFound)
                return;

            string sessionID = App.sessionID;

            // The request combines the team ID from App.ltuid with the session ID read just above.
            GraveyardVM receivedGraveyardVM = await GuillotineWebAPIService.GetGraveyardVM(new GraveyardInputModel(App.ltuid, sessionID));

            GraveyardPageVM = receivedGraveyardVM;
        }

        async Task Close ()
        {
            // Closes by popping through NavigationUtility.PopAsync instead of a Shell route.
            await NavigationUtility.PopAsync(true);
        }

        private void SetBackgroundImageSource()
        {
            // Same zombie or normal background choice as the other pages, based on
            // App.viewingTeamIsZombie.
            if (App.viewingTeamIsZombie)
                BackgroundImageSourceFile = "guillotine_background_full_zombie.png";
            else
                BackgroundImageSourceFile = "guillotine_background_full.png";
        }
    }
}
