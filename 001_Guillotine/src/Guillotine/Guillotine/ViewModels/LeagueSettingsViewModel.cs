/*
 * Shows a league summary web page. On appearing it builds SourcePageUrl from App.webSiteUrl and
 * App.ltuid. The two navigating commands raise and clear IsBusy around each load, and CloseCommand
 * navigates with the ".." route.
 */
using System;
using MvvmHelpers;
using MvvmHelpers.Commands;

using Guillotine.Views;
using Guillotine.Shared;
using Guillotine.Shared.Models;
using Guillotine.Services;
using System.Threading.Tasks;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;

namespace Guillotine.ViewModels
{
    public class LeagueSettingsViewModel : ViewModelBase
    {
        string sourcePageUrl;
        public string SourcePageUrl { get { return sourcePageUrl; } set { SetProperty(ref sourcePageUrl, value); } }


        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand OnNavigatingCommand { get; }
        public AsyncCommand OnNavigatingCompletedCommand { get; }
        public AsyncCommand CloseCommand { get; }

        public LeagueSettingsViewModel()
        {
            Title = "League Settings";

            PageAppearingCommand = new AsyncCommand(Appearing);
            OnNavigatingCommand = new AsyncCommand(OnNavigating);
            OnNavigatingCompletedCommand = new AsyncCommand(OnNavigatingCompleted);
            CloseCommand = new AsyncCommand(Close);
        }

        async Task Appearing()
        {
            // Rebuilt on every appearance, so a changed App.ltuid is picked up next time. The
            // value is appended as is after "ltuid=".
            SourcePageUrl = App.webSiteUrl + "LeagueSummaryMobile.aspx?ltuid=" + App.ltuid;
        }

        async Task OnNavigating()
        {
            // Stays true until OnNavigatingCompletedCommand runs and sets it back to false.
            IsBusy = true;
        }

        async Task OnNavigatingCompleted()
        {
            IsBusy = false;
        }

        async Task Close()
        {
            // Passes the relative ".." route to NavigationUtility rather than popping a page
            // directly.
            await NavigationUtility.GoToAsync("..");
        }
    }
    
}
