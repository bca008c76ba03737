/*
 * Loads a team's notification settings, lets the user toggle them, and sends them back to the web
 * API. Each of the three notification options is mirrored by an Active flag, an opposite Inactive
 * flag and a frame style, and all are kept in step with one bool on TeamSettingsVM. Refresh
 * fetches the settings and derives all three mirrors. Each toggle command flips one option
 * locally, and Submit sends the whole TeamSettingsVM and shows the server's message.
 * UpdateTeamLogo uploads a picked photo, records the returned file name, then refreshes.
 */
using Guillotine.Shared.Models;
using Guillotine.Services;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Xamarin.Forms;
using System.Threading.Tasks;
using Guillotine.Views;
using Guillotine;
using Xamarin.Essentials;
using Command = MvvmHelpers.Commands.Command;

namespace Guillotine.ViewModels
{
    public class TeamSettingsViewModel : ViewModelBase
    {
        private TeamSettingsVM teamSettingsVM;
        public TeamSettingsVM TeamSettingsVM
        {
            get { return teamSettingsVM; }
            set
            {
                SetProperty(ref teamSettingsVM, value);
            }
        }

        /// <summary>
        /// The three frame styles start as the inactive style until Refresh loads the real values.
        /// They are looked up in the application resources when the view model is built, so the
        /// "RadioFrameInactive" key must already exist then.
        /// </summary>
        private Style receiveTradeNotificationsOptionFrameStyle = (Style)Application.Current.Resources["RadioFrameInactive"];
        public Style ReceiveTradeNotificationsOptionFrameStyle
        {
            get { return receiveTradeNotificationsOptionFrameStyle; }
            set
            {
                SetProperty(ref receiveTradeNotificationsOptionFrameStyle, value);
            }
        }
        /// <summary>
        /// Refresh and the toggle method always set this flag to the opposite of its Active
        /// partner.
        /// </summary>
        private bool receiveTradeNotificationsOptionInactive = true;
        public bool ReceiveTradeNotificationsOptionInactive
        {
            get { return receiveTradeNotificationsOptionInactive; }
            set
            {
                SetProperty(ref receiveTradeNotificationsOptionInactive, value);
            }
        }
        private bool receiveTradeNotificationsOptionActive = false;
        public bool ReceiveTradeNotificationsOptionActive
        {
            get { return receiveTradeNotificationsOptionActive; }
            set
            {
                SetProperty(ref receiveTradeNotificationsOptionActive, value);
            }
        }
        private Style receiveMessageBoardPostsNotificationsOptionFrameStyle = (Style)Application.Current.Resources["RadioFrameInactive"];
        public Style ReceiveMessageBoardPostsNotificationsOptionFrameStyle
        {
            get { return receiveMessageBoardPostsNotificationsOptionFrameStyle; }
            set
            {
                SetProperty(ref receiveMessageBoardPostsNotificationsOptionFrameStyle, value);
            }
        }
        private bool receiveMessageBoardPostsNotificationsOptionInactive = true;
        public bool ReceiveMessageBoardPostsNotificationsOptionInactive
        {
            get { return receiveMessageBoardPostsNotificationsOptionInactive; }
            set
            {
                SetProperty(ref receiveMessageBoardPostsNotificationsOptionInactive, value);
            }
        }
        private bool receiveMessageBoardPostsNotificationsOptionActive = false;
        public bool ReceiveMessageBoardPostsNotificationsOptionActive
        {
            get { return receiveMessageBoardPostsNotificationsOptionActive; }
            set
            {
                SetProperty(ref receiveMessageBoardPostsNotificationsOptionActive, value);
            }
        }
        private Style receiveSlowDraftPickNotificationsOptionFrameStyle = (Style)Application.Current.Resources["RadioFrameInactive"];
        public Style ReceiveSlowDraftPickNotificationsOptionFrameStyle
        {
            get { return receiveSlowDraftPickNotificationsOptionFrameStyle; }
            set
            {
                SetProperty(ref receiveSlowDraftPickNotificationsOptionFrameStyle, value);
            }
        }
        private bool receiveSlowDraftPickNotificationsOptionInactive = true;
        public bool ReceiveSlowDraftPickNotificationsOptionInactive
        {
            get { return receiveSlowDraftPickNotificationsOptionInactive; }
            set
            {
                SetProperty(ref receiveSlowDraftPickNotificationsOptionInactive, value);
            }
        }
        private bool receiveSlowDraftPickNotificationsOptionActive = false;
        public bool ReceiveSlowDraftPickNotificationsOptionActive
        {
            get { return receiveSlowDraftPickNotificationsOptionActive; }
            set
            {
                SetProperty(ref receiveSlowDraftPickNotificationsOptionActive, value);
            }
        }
        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand RefreshCommand { get; }
        public AsyncCommand BackCommand { get; }
        public AsyncCommand SubmitCommand { get; }
        public Command ReceiveTradeNotificationsSettingChangedCommand { get; }
        public Command ReceiveMessageBoardPostsNotificationsSettingChangedCommand { get; }
        public Command ReceiveSlowDraftPickNotificationsSettingChangedCommand { get; }
        public AsyncCommand UpdateTeamLogoCommand { get; }
        /// <summary>
        /// The toggles use the synchronous Command because they only change local state; nothing is
        /// saved until Submit.
        /// </summary>
        public TeamSettingsViewModel()
        {
            Title = "Team Settings";
            PageAppearingCommand = new AsyncCommand(Appearing);
            RefreshCommand = new AsyncCommand(Refresh);
            BackCommand = new AsyncCommand(Back);
            SubmitCommand = new AsyncCommand(Submit);
            ReceiveTradeNotificationsSettingChangedCommand = new Command(ReceiveTradeNotificationsSettingChanged);
            ReceiveMessageBoardPostsNotificationsSettingChangedCommand = new Command(ReceiveMessageBoardPostsNotificationsSettingChanged);
            ReceiveSlowDraftPickNotificationsSettingChangedCommand = new Command(ReceiveSlowDraftPickNotificationsSettingChanged);
            UpdateTeamLogoCommand = new AsyncCommand(UpdateTeamLogo);
        }

        private async Task Appearing()
        {
            await Refresh();
        }
        private async Task Refresh()
        {
            string sessionID=App.sessionID;
            // The input is built from the current user and session stored on App.
            TeamSettingsInputModel input = new TeamSettingsInputModel(App.ltuid,sessionID);
            TeamSettingsVM tsvm = await GuillotineWebAPIService.GetTeamSettingsVM(input);
            // The model is assigned before the mirrors are set, because the lines below read it
            // back through the TeamSettingsVM property.
            TeamSettingsVM = tsvm;

            // For each option, Active copies the model bool, Inactive is its negation, and the
            // style is "RadioFrameActive" when the bool is true and "RadioFrameInactive" when it
            // is false.
            ReceiveTradeNotificationsOptionActive = TeamSettingsVM.EnableTradeNotifications;
            ReceiveTradeNotificationsOptionInactive = !TeamSettingsVM.EnableTradeNotifications;
            ReceiveTradeNotificationsOptionFrameStyle = (TeamSettingsVM.EnableTradeNotifications == true) ?
                (Style)Application.Current.Resources["RadioFrameActive"] :
                (Style)Application.Current.Resources["RadioFrameInactive"];

            ReceiveMessageBoardPostsNotificationsOptionActive = TeamSettingsVM.EnableMessageBoardPostsNotifications;
            ReceiveMessageBoardPostsNotificationsOptionInactive = !TeamSettingsVM.EnableMessageBoardPostsNotifications;
            ReceiveMessageBoardPostsNotificationsOptionFrameStyle = (TeamSettingsVM.EnableMessageBoardPostsNotifications) ?
                (Style)Application.Current.Resources["RadioFrameActive"] :
                (Style)Application.Current.Resources["RadioFrameInactive"];

            ReceiveSlowDraftPickNotificationsOptionActive = TeamSettingsVM.EnableSlowDraftPickNotifications;
            ReceiveSlowDraftPickNotificationsOptionInactive = !TeamSettingsVM.EnableSlowDraftPickNotifications;
            ReceiveSlowDraftPickNotificationsOptionFrameStyle = (TeamSettingsVM.EnableSlowDraftPickNotifications) ?
                (Style)Application.Current.Resources["RadioFrameActive"] :
                (Style)Application.Current.Resources["RadioFrameInactive"];
        }
        private async Task Back()
        {
            await NavigationUtility.GoToAsync("..");
        }
        private async Task Submit()
        {
            // The whole TeamSettingsVM is sent, including every toggle made since the last
            // Refresh.
            ResponseModel response = await GuillotineWebAPIService.UpdateTeamSettings(new TeamSettingsInputModel(App.ltuid, App.sessionID, TeamSettingsVM));
            // The server's message is shown as a short alert through the platform IMessage
            // service, whatever the response status.
            DependencyService.Get<IMessage>(DependencyFetchTarget.GlobalInstance).ShortAlert(response.Message);
        }
        /// <summary>
        /// Flips the option based on the Active flag: when it is true, both flags, the style and
        /// the model switch to off; otherwise they all switch to on.
        /// </summary>
        private void ReceiveTradeNotificationsSettingChanged()
        {
            if (ReceiveTradeNotificationsOptionActive)
            {
                ReceiveTradeNotificationsOptionActive = false;
                ReceiveTradeNotificationsOptionInactive = true;
                ReceiveTradeNotificationsOptionFrameStyle = (Style)Application.Current.Resources["RadioFrameInactive"];
                TeamSettingsVM.EnableTradeNotifications = false;
            }
            else
            {
                ReceiveTradeNotificationsOptionActive = true;
                ReceiveTradeNotificationsOptionInactive = false;
                ReceiveTradeNotificationsOptionFrameStyle = (Style)Application.Current.Resources["RadioFrameActive"];
                TeamSettingsVM.EnableTradeNotifications = true;
            }
        }
        /// <summary>
        /// Same toggle pattern as the trade option, applied to the message board posts fields.
        /// </summary>
        private void ReceiveMessageBoardPostsNotificationsSettingChanged()
        {
            if (ReceiveMessageBoardPostsNotificationsOptionActive)
            {
                ReceiveMessageBoardPostsNotificationsOptionActive = false;
                ReceiveMessageBoardPostsNotificationsOptionInactive = true;
                ReceiveMessageBoardPostsNotificationsOptionFrameStyle = (Style)Application.Current.Resources["RadioFrameInactive"];
                TeamSettingsVM.EnableMessageBoardPostsNotifications = false;
            }
            else
            {
                ReceiveMessageBoardPostsNotificationsOptionActive = true;
                ReceiveMessageBoardPostsNotificationsOptionInactive = false;
                ReceiveMessageBoardPostsNotificationsOptionFrameStyle = (Style)Application.Current.Resources["RadioFrameActive"];
                TeamSettingsVM.EnableMessageBoardPostsNotifications = true;
            }
        }
        /// <summary>
        /// Same toggle pattern as the trade option, applied to the slow draft pick fields.
        /// </summary>
        private void ReceiveSlowDraftPickNotificationsSettingChanged()
        {
            if (ReceiveSlowDraftPickNotificationsOptionActive)
            {
                ReceiveSlowDraftPickNotificationsOptionActive = false;
                ReceiveSlowDraftPickNotificationsOptionInactive = true;
                ReceiveSlowDraftPickNotificationsOptionFrameStyle = (Style)Application.Current.Resources["RadioFrameInactive"];
                TeamSettingsVM.EnableSlowDraftPickNotifications = false;
            }
            else
            {
                ReceiveSlowDraftPickNotificationsOptionActive = true;
                ReceiveSlowDraftPickNotificationsOptionInactive = false;
                ReceiveSlowDraftPickNotificationsOptionFrameStyle = (Style)Application.Current.Resources["RadioFrameActive"];
                TeamSettingsVM.EnableSlowDraftPickNotifications = true;
            }
        }
        private async Task UpdateTeamLogo()
        {
            // The result is null when the user cancels the picker, and then nothing is uploaded.
            var result = await MediaPicker.PickPhotoAsync();
            if (result == null)
            {
                return;
            }

            ResponseModel response = await GuillotineWebAPIService.UploadTeamLogo(result);
            // On success, Data carries the stored logo file name. The Refresh that follows also
            // reloads all three settings from the server, which overwrites any toggles that were
            // not yet submitted.
            if (response.Status)
            {
                // the upload succeeded and we received back the logo file name
                string teamLogoPictureFilename = response.Data.ToString();
                await GuillotineWebAPIService.SetTeamLogoPictureFilename(new TeamSettingsInputModel(App.sessionID, App.ltuid, teamLogoPictureFilename));
                // refresh the UI to display the new team logo
                await Refresh();
            }
            else
            {
                // the upload failed
                string errorMessage = response.Message;
                // The server's failure message is shown in a modal alert on the current main page.
                await Application.Current.MainPage.DisplayAlert("Upload failed", errorMessage, "OK");
            }
        }
    }
}
