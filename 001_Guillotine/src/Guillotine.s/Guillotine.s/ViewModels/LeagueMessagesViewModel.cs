/*
 * View model for a league messages page that loads messages from the web API into a bindable list
 * and posts new message threads. Appearing reads the current network state, subscribes to
 * connectivity changes and picks a background image. Only the first appearance loads data. Refresh
 * makes no call while the connection flag is false, and the connectivity handler reloads when
 * internet access returns. Appearing and Disappearing are meant to run in pairs, since each
 * Appearing adds the connectivity handler once and Disappearing removes it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Guillotine.Services;
using Guillotine.Shared.Models;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Guillotine.ViewModels
{
    public class LeagueMessagesViewModel : ViewModelBase
    {
        /// <summary>
        /// Appearing loads data only while this is true and then clears it, so later appearances
        /// keep the existing list instead of fetching again.
        /// </summary>
        public bool firstLoad = true;
        private bool networkConnectionFound = true;
        public bool NetworkConnectionFound
        {
            get => networkConnectionFound;
            set
            {
                SetProperty(ref networkConnectionFound, value);
                // NetworkConnectionNotFound has no backing field or setter, so this explicit
                // notification is what makes bindings to it update whenever the flag changes.
                OnPropertyChanged(nameof(NetworkConnectionNotFound));
            }
        }
        public bool NetworkConnectionNotFound
        {
            get => !networkConnectionFound;
        }

        private string backgroundImageSourceFile = "guillotine_background_full.png";
        public string BackgroundImageSourceFile
        {
            get => backgroundImageSourceFile;
            set => SetProperty(ref backgroundImageSourceFile, value);
        }

        public string messageSubject;
        public string MessageSubject
        {
            get => messageSubject;
            set => SetProperty(ref messageSubject, value);
        }

        public string messageBody;
        public string MessageBody
        {
            get => messageBody;
            set => SetProperty(ref messageBody, value);
        }

        /// <summary>
        /// The whole list is cleared and refilled on each successful Refresh, not merged with what
        /// was there.
        /// </summary>
        public ObservableRangeCollection<Message> LeagueMessages { get; set; }

        private LeagueMessagesVM leagueMessagesPageVM;
        public LeagueMessagesVM LeagueMessagesPageVM
        {
            get => leagueMessagesPageVM;
            set => SetProperty(ref leagueMessagesPageVM, value);
        }

        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand RefreshCommand { get; }
        public AsyncCommand<Message> ViewMessageThreadCommand { get; }
        public AsyncCommand SubmitMessageCommand { get; }
        public AsyncCommand BackCommand { get; }
        public LeagueMessagesViewModel()
        {
            Title = "League Messages";

            LeagueMessages = new ObservableRangeCollection<Message>();

            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Disappearing);
            RefreshCommand = new AsyncCommand(Refresh);
            ViewMessageThreadCommand = new AsyncCommand<Message>(ViewMessageThread);
            SubmitMessageCommand = new AsyncCommand(SubmitMessage);
            BackCommand = new AsyncCommand(Back);
        }

        async Task Appearing()
        {
            // The event below reports only changes, so the starting state has to be read directly
            // here.
            NetworkConnectionFound = Connectivity.NetworkAccess == NetworkAccess.Internet;
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            SetBackgroundImageSource();

            if(!firstLoad)
            {
                return;
            }

            firstLoad = false;
            await Refresh();
        }

        async Task Disappearing()
        {
            // Removes the handler added in Appearing, so connectivity changes no longer set the
            // flag or start reloads while the page is hidden.
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (e.NetworkAccess == NetworkAccess.Internet)
            {
                NetworkConnectionFound = true;
                // The handler returns void, so this task is not awaited and the reload finishes
                // after the handler has returned.
                Refresh();
            }
            else
            {
                NetworkConnectionFound = false;
            }
        }

        async Task Refresh()
        {
            // When offline, the previously loaded messages stay on screen unchanged.
            if (!networkConnectionFound)
            {
                return;
            }
            
            LeagueMessagesPageVM = await GuillotineWebAPIService.GetLeagueMessagesVM(new LeagueMessagesInputModel(App.ltuid, App.sessionID));

            // The list is cleared only after the fetch returns, so it stays filled while the
            // request is in flight.
            LeagueMessages.Clear();
            LeagueMessages.AddRange(LeagueMessagesPageVM.Messages);
        }

        async Task ViewMessageThread(Message message)
        {
            if (message == null)
            {
                return;
            }

            // The selected message's ID travels as a query parameter of the route.
            await NavigationUtility.GoToAsync($"ViewMessageThreadPage?MessageID={message.MessageID}");
        }

        async Task SubmitMessage()
        {
            // The thread is built from whatever subject and body are bound at the moment of
            // submission.
            ResponseModel response = await GuillotineWebAPIService.CreateNewLeagueMessageThread(new LeagueMessagesInputModel(App.ltuid, App.sessionID, 0, MessageSubject, MessageBody));

            if (response.Status)
            {
                DependencyService.Get<IMessage>().ShortAlert("Your message has been successfully posted.");
                // The inputs are cleared only on success, so after a failure the user can edit and
                // resubmit the same text.
                MessageSubject = string.Empty;
                MessageBody = string.Empty;
                await Refresh();
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("The message could not be submitted", response.Message, "OK");
            }
        }

        async Task Back()
        {
            await NavigationUtility.GoToAsync("..");
        }

        void SetBackgroundImageSource()
        {
            // The zombie flag on App picks the alternate background, and it is checked again on
            // every appearance.
            BackgroundImageSourceFile = !App.viewingTeamIsZombie ? "guillotine_background_full.png" : "guillotine_background_full_zombie.png";
        }
    }
}
