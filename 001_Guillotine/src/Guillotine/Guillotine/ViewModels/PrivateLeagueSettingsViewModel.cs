/*
 * Holds the state behind a page that shows a private league's settings from the web site, building
 * the page address when the page appears. The caller must set LTUID before that, as the renewal
 * popup does, and the navigating commands toggle IsBusy around each load.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

using MvvmHelpers.Commands;

namespace Guillotine.ViewModels
{
    public class PrivateLeagueSettingsViewModel : ViewModelBase
    {
        private string settingsPageUrl;
        public string SettingsPageUrl
        {
            get => settingsPageUrl;
            set => SetProperty(ref settingsPageUrl, value);
        }

        /// <summary>
        /// Appearing reads this to build the URL, so a change made afterwards has no effect until
        /// the page appears again.
        /// </summary>
        public string LTUID;

        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand OnNavigatingCommand { get; }
        public AsyncCommand OnNavigatingCompletedCommand { get; }
        public AsyncCommand CloseCommand { get; }

        public PrivateLeagueSettingsViewModel()
        {
            Title = "Private League Settings";
            
            PageAppearingCommand = new AsyncCommand(Appearing);
            OnNavigatingCommand = new AsyncCommand(OnNavigating);
            OnNavigatingCompletedCommand = new AsyncCommand(OnNavigatingCompleted);
            CloseCommand = new AsyncCommand(Close);
        }
        private async Task Appearing()
        {
            // The address joins the site URL, the session ID, the league ID and a fixed flag, and
            // ends with a fragment that jumps to an anchor on the page.
            SettingsPageUrl = App.webSiteUrl + "GuillotinePrivateLeagueSettingsMobile.aspx?sessionID=" + App.sessionID + "&ltuid=" + LTUID + "&bdo=1&#startDraftJumpPoint";
        }
        private async Task OnNavigating()
        {
            // Set true when navigation starts and cleared only by OnNavigatingCompleted, so the
            // two commands must fire in pairs for the busy state to end.
            IsBusy = true;
        }
        private async Task OnNavigatingCompleted()
        {
            IsBusy = false;
        }

        private async Task Close()
        {
            await Shell.Current.Navigation.PopModalAsync();
        }
    }
}
