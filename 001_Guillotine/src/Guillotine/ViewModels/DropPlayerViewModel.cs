/*
 * Shows the viewing team's roster on a drop-player page and reloads it from the web API each time
 * the page appears. Tapping a player opens a player card popup. Dropping a player asks for
 * confirmation, sends the drop request, then reloads the roster and shows a short toast, or shows
 * the server's message if the request fails. The background switches to a zombie variant when
 * App.viewingTeamIsZombie is set.
 */
using Guillotine.Shared.Models;
using Guillotine.Services;
using Guillotine.Views;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System.Collections.Specialized;

namespace Guillotine.ViewModels
{
    public class DropPlayerViewModel : ViewModelBase
    {
        #region variables and properties
        private string backgroundImageSourceFile = "guillotine_background_full.png";

        /// <summary>
        /// Bound list of rostered players, refilled from DropPlayerPageVM.Roster on every refresh.
        /// </summary>
        public ObservableRangeCollection<RosteredPlayerViewModel> Roster { get; set; }

        private DropPlayerVM dropPlayerPageVM;
        public DropPlayerVM DropPlayerPageVM
        {
            get { return dropPlayerPageVM; }
            set { SetProperty(ref dropPlayerPageVM, value); }
        }

        public string BackgroundImageSourceFile
        {
            get { return backgroundImageSourceFile; }
            set { SetProperty(ref backgroundImageSourceFile, value); }
        }


        #endregion

        #region commands

        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand RefreshCommand { get; }
        public AsyncCommand<RosteredPlayerViewModel> PlayerCardCommand { get; }
        public AsyncCommand<RosteredPlayerViewModel> DropPlayerCommand { get; }
        public AsyncCommand CloseCommand { get; }

        /// <summary>
        /// Wires each command to its handler. The roster collection is created here so bindings
        /// have a list before the first load.
        /// </summary>
        public DropPlayerViewModel()
        {
            Title = "Drop Player";

            Roster = new ObservableRangeCollection<RosteredPlayerViewModel>();

            PageAppearingCommand = new AsyncCommand(Appearing);
            RefreshCommand = new AsyncCommand(Refresh);
            PlayerCardCommand = new AsyncCommand<RosteredPlayerViewModel>(ShowPlayerCard);
            DropPlayerCommand = new AsyncCommand<RosteredPlayerViewModel>(DropPlayer);
            CloseCommand = new AsyncCommand(Close);
        }

        /// <summary>
        /// The background is set before the roster loads, so it already matches the current team
        /// while the request runs.
        /// </summary>
        async Task Appearing()
        {
            SetBackgroundImageSource();
            await Refresh();
        }

        async Task Disappearing()
        {
        }

        /// <summary>
        /// Reloads the team's roster
        /// </summary>
        /// <returns></returns>
        async Task Refresh()
        {
            // Because the list is cleared first, a failed request leaves an empty list rather than
            // the previous roster.
            Roster.Clear();
            DropPlayerPageVM = await GuillotineWebAPIService.GetDropPlayerVM(new FreeAgentPickupInputModel(App.ltuid));
            // AddRange with the Add action raises a single collection-change notification for the
            // whole roster.
            Roster.AddRange(DropPlayerPageVM.Roster, NotifyCollectionChangedAction.Add);
        }

        #endregion

        #region vms/models to navigation

        private async Task ShowPlayerCard(RosteredPlayerViewModel playerSelected)
        {
            if (playerSelected == null)
            {
                return;
            }
            var playerCardPopup = new PlayerCardPopup();
            // The popup gets the league and player through its own view-model, not through this
            // page.
            playerCardPopup.BindingContext = new PlayerCardPopupViewModel
            {
                LeagueID = App.leagueID,
                PlayerID = playerSelected.PlayerID
            };
            await NavigationUtility.PushAsync(playerCardPopup);
        }

        /// <summary>
        /// Drops the selected player after the user confirms
        /// </summary>
        /// <param name="playerSelected"></param>
        /// <returns></returns>
        private async Task DropPlayer(RosteredPlayerViewModel playerSelected)
        {
            if (playerSelected == null)
            {
                return;
            }

            // The question names the player and their position and warns that the drop cannot be
            // undone; the request is sent only when the user chooses Yes.
            string question = $"Are you sure you want to drop {playerSelected.FullName} ({playerSelected.Position})?\nThis action cannot be undone.";
            var answer = await Application.Current.MainPage.DisplayAlert("Drop Player", question, "Yes", "Cancel");
            if (answer)
            {
                var response = await GuillotineWebAPIService.DropPlayer(new FreeAgentPickupInputModel(App.ltuid,string.Empty,playerSelected.PlayerID));
                // Status decides the outcome: success reloads the roster and shows a toast, and
                // failure shows response.Message in an alert.
                if (response.Status)
                {
                    Refresh();
                    var message = $"{playerSelected.FullName} has been dropped.";
                    DependencyService.Get<IMessage>().ShortAlert(message);
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Action Failed", response.Message, "OK");
                }
            }
        }
        #endregion

        private async Task Close()
        {
            // '..' navigates back to the parent route.
            await NavigationUtility.GoToAsync("..");
        } 
        #region util

        private void SetBackgroundImageSource()
        {
            BackgroundImageSourceFile = App.viewingTeamIsZombie ? "guillotine_background_full_zombie.png" : "guillotine_background_full.png";
        }
        #endregion
    }
}
