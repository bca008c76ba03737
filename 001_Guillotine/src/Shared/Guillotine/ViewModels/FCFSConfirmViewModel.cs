/*
 * Backs the screen that confirms a pickup of one requested player, with an optional player dropped
 * in exchange. Both player IDs arrive as navigation query values. Each time the page appears, it
 * chooses the background from App.viewingTeamIsZombie and then asks GuillotineWebAPIService for a
 * confirmation model. That request uses App.ltuid and the two IDs. Submit sends the same three
 * values. On success it shows the server's message and jumps to the lineup page. On failure it
 * leaves the message in ValidationMessage for the view.
 */
using Guillotine.Services;
using Guillotine.Shared.Models;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Guillotine.Views;

namespace Guillotine.ViewModels
{
    /// <summary>
    /// Shell copies the query values with these names into the two properties. The add-without-drop
    /// route in FCFSDropPlayerViewModel sends only RequestedPlayerID, so DropPlayerID can be left
    /// unset.
    /// </summary>
    [QueryProperty(nameof(RequestedPlayerID), nameof(RequestedPlayerID))]
    [QueryProperty(nameof(DropPlayerID), nameof(DropPlayerID))]
    public class FCFSConfirmViewModel : ViewModelBase
    {
        /// <summary>
        /// Plain auto properties with no change notification; Refresh and Submit read whatever they
        /// hold at the moment they run.
        /// </summary>
        public string RequestedPlayerID { get; set; }
        public string DropPlayerID { get; set; }
        /// <summary>
        /// Starts on the non-zombie image so the binding has a value before Appearing runs
        /// SetBackgroundImageSource.
        /// </summary>
        private string backgroundImageSourceFile = "guillotine_background_full.png";
        public string BackgroundImageSourceFile { get => backgroundImageSourceFile; set => SetProperty(ref  backgroundImageSourceFile, value); }

        /// <summary>
        /// Stays null until the first Refresh returns; after that, each Refresh replaces the whole
        /// object rather than editing it.
        /// </summary>
        private FCFSPickupConfirmViewModel fcfsPickupConfirmVM;
        public FCFSPickupConfirmViewModel FCFSPickupConfirmVM { get => fcfsPickupConfirmVM; set => SetProperty(ref fcfsPickupConfirmVM, value); }

        private string validationMessage;
        public string ValidationMessage { get => validationMessage; set => SetProperty(ref validationMessage, value); }

        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand RefreshCommand { get; }
        public AsyncCommand<RosteredPlayerViewModel> PlayerCardCommand { get; }
        public AsyncCommand SubmitCommand { get; }
        public AsyncCommand BackCommand { get; }

        public FCFSConfirmViewModel ()
        {
            Title = "Confirm FCFS";

            PageAppearingCommand = new AsyncCommand(Appearing);
            RefreshCommand = new AsyncCommand(Refresh);
            PlayerCardCommand = new AsyncCommand<RosteredPlayerViewModel>(ShowPlayerCard);
            SubmitCommand = new AsyncCommand(Submit);
            BackCommand = new AsyncCommand(Back);
        }
        /// <summary>
        /// Refresh runs on every appearance, so the details are fetched again after returning from
        /// a player card.
        /// </summary>
        async Task Appearing ()
        {
            SetBackgroundImageSource();
            await Refresh();
        }
        async Task Disappearing ()
        {
        }
        async Task Refresh ()
        {
            // Replacing the object through the property raises change notification, so bindings to
            // its nested values are read again.
            FCFSPickupConfirmVM = await GuillotineWebAPIService.GetFCFSPickupConfirmVM(new FreeAgentPickupInputModel(App.ltuid, RequestedPlayerID, DropPlayerID));
        }
        async Task ShowPlayerCard (RosteredPlayerViewModel playerSelected)
        {
            // The command can fire with no player selected; a null parameter does nothing instead
            // of building a route.
            if (playerSelected == null)
                return;

            // Pushes the player card as a relative route. The query carries the fixed SourcePageID
            // value, the league from App.leagueID and the tapped player's ID.
            await NavigationUtility.GoToAsync($"{nameof(PlayerCardPage)}?SourcePageID=1&LeagueID={App.leagueID}&{nameof(RosteredPlayerViewModel.PlayerID)}={playerSelected.PlayerID}");
        }
        async Task Submit ()
        {
            // Clears any earlier error before the request, so a success after a failed attempt
            // shows no stale message.
            ValidationMessage = string.Empty;

            ResponseModel response = await GuillotineWebAPIService.SubmitFCFSPickupRequest(new FreeAgentPickupInputModel(App.ltuid, RequestedPlayerID, DropPlayerID));

            if (response.Status)
            {
                await Application.Current.MainPage.DisplayAlert("Free agent pickup completed successfully.", response.Message, "OK");

                // The leading slashes make this an absolute Shell route, so the lineup page
                // replaces the stack instead of being pushed above the drop and confirm pages.
                await NavigationUtility.GoToAsync($"//SetLineupPage");
            }
            else
            {
                // Failures stay on this page, and the server's text becomes the visible validation
                // message.
                ValidationMessage = response.Message;
            }
        }

        async Task Back ()
        {
            // Pops one level, back to the page that pushed this one.
            await NavigationUtility.GoToAsync("..");
        }

        /// <summary>
        /// Picks the zombie background when App.viewingTeamIsZombie is set, and the normal one
        /// otherwise.
        /// </summary>
        private void SetBackgroundImageSource()
        {
            if (App.viewingTeamIsZombie)
                BackgroundImageSourceFile = "guillotine_background_full_zombie.png";
            else
                BackgroundImageSourceFile = "guillotine_background_full.png";
        }
    }
}
