/*
 * Shows one league message thread, meaning its opening message and replies, and lets the user post
 * a reply. Appearing records the current connectivity, subscribes to connectivity changes, sets
 * the background, and loads data on the first appearance only. Refresh is the single loader: it
 * runs after a successful reply and when the Internet returns, and it does nothing while the
 * connection flag is false.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Guillotine.Services;
using Guillotine.Shared.Models;
using Xamarin.Essentials;

namespace Guillotine.ViewModels
{
    /// <summary>
    /// Shell navigation copies the MessageID query parameter into the property, so the ID is set
    /// before Appearing loads the thread.
    /// </summary>
    [QueryProperty(nameof(MessageID), nameof(MessageID))]
    public class ViewMessageThreadViewModel : ViewModelBase
    {
        private bool networkConnectionFound = true;
        private string backgroundImageSourceFile = "guillotine_background_full.png";
        public string messageBody;
        private Message openingMessage;
        private LeagueMessageThreadVM leagueMessageThreadPageVM;
        public int MessageID { get; set; }
        /// <summary>
        /// Ensures the thread is fetched on the first appearance only; later appearances reuse the
        /// loaded data.
        /// </summary>
        public bool firstLoad = true;
        public bool NetworkConnectionFound
        {
            get { return networkConnectionFound; }
            // Also raises a change for NetworkConnectionNotFound, because that property is derived
            // from this field and has no setter of its own.
            set
            {
                SetProperty(ref networkConnectionFound, value);
                OnPropertyChanged("NetworkConnectionNotFound");
            }
        }
        public bool NetworkConnectionNotFound
        {
            get { return networkConnectionFound == false; }
        }

        public string BackgroundImageSourceFile
        {
            get { return backgroundImageSourceFile; }
            set { SetProperty(ref backgroundImageSourceFile, value); }
        }

        public string MessageBody
        {
            get { return messageBody; }
            set { SetProperty(ref messageBody, value); }
        }

        public ObservableRangeCollection<MessageReply> Replies { get; set; }

        public LeagueMessageThreadVM LeagueMessageThreadPageVM
        {
            get { return leagueMessageThreadPageVM; }
            set { SetProperty(ref leagueMessageThreadPageVM, value); }
        }

        public Message OpeningMessage
        {
            get { return openingMessage; }
            set { SetProperty(ref openingMessage, value); }
        }

        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand RefreshCommand { get; }
        public AsyncCommand SubmitReplyCommand { get; }
        public AsyncCommand BackCommand { get; }

        public ViewMessageThreadViewModel()
        {
            Title = "View Message";

            this.Replies = new ObservableRangeCollection<MessageReply>();

            PageAppearingCommand = new AsyncCommand(Appearing);
            RefreshCommand = new AsyncCommand(Refresh);
            SubmitReplyCommand = new AsyncCommand(SubmitReply);
            BackCommand = new AsyncCommand(Back);
        }

        private async Task Appearing()
        {
            NetworkConnectionFound = Connectivity.NetworkAccess == NetworkAccess.Internet;
            // Removing the handler before adding it keeps repeated appearances from attaching it
            // twice.
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            SetBackgroundImageSource();

            // Connectivity and background are refreshed on every appearance, but data only on the
            // first.
            if (!firstLoad)
            {
                return;
            }

            firstLoad = false;
            //only get the data if we have not retrieved it already
            await Refresh();
        }

        private async Task Refresh()
        {
            // When offline, the existing opening message and replies stay untouched.
            if (!networkConnectionFound)
            {
                //do not proceed any farther if there is no network connection
                return;
            }

            this.LeagueMessageThreadPageVM = await GuillotineWebAPIService.GetLeagueMessageThreadVM(new LeagueMessagesInputModel(App.ltuid, App.sessionID, this.MessageID));
            this.OpeningMessage = this.LeagueMessageThreadPageVM.OpeningMessage;
            // Replies is cleared before refilling so that the list mirrors the latest server
            // reply.
            this.Replies.Clear();
            this.Replies.AddRange(this.LeagueMessageThreadPageVM.Replies);
        }

        private async Task SubmitReply()
        {
            // Sends the current MessageBody. On success the text box is cleared and the thread
            // reloads so the new reply appears. On failure the typed text stays.
            ResponseModel response = await GuillotineWebAPIService.PostReplyOnMessageThread(new LeagueMessagesInputModel(App.ltuid, App.sessionID, this.MessageID, this.MessageBody));

            if (response.Status)
            {
                // Uses the platform's IMessage implementation registered with DependencyService.
                DependencyService.Get<IMessage>().ShortAlert("Your message has been successfully posted.");
                MessageBody = string.Empty;
                await Refresh();
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("The message could not be submitted", response.Message, "OK");
            }
        }

        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            // Regaining Internet sets the flag first, because Refresh returns early while it is
            // false.
            if (e.NetworkAccess == NetworkAccess.Internet)
            {
                NetworkConnectionFound = true;
                //reload the data when the network connection is found
                Refresh();
            }
            else
            {
                NetworkConnectionFound = false;
            }
        }

        private async Task Back()
        {
            await NavigationUtility.GoToAsync("..");
        }

        /// <summary>
        /// The zombie flag for the viewed team selects the alternate background image.
        /// </summary>
        private void SetBackgroundImageSource()
        {
            if (App.viewingTeamIsZombie)
            {
                BackgroundImageSourceFile = "guillotine_background_full_zombie.png";
            }
            else
            {
                BackgroundImageSourceFile = "guillotine_background_full.png";
            }
        }
    }
}
