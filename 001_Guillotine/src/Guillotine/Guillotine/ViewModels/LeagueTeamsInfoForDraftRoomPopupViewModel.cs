/*
 * Fills a popup's team list for the draft room. On each appearance it fetches team details using
 * App.sessionID and App.ltuid and appends them to LeagueTeams, and CloseCommand pops the popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Xamarin.Forms;
using Guillotine.Views;
using Guillotine.Shared;
using Guillotine.Shared.Models;
using Guillotine.Services;
using Rg.Plugins.Popup.Services;

namespace Guillotine.ViewModels
{
    public class LeagueTeamsInfoForDraftRoomPopupViewModel : ViewModelBase
    {
        int leagueID;
        /// <summary>
        /// Bindable, but the fetch below is keyed by App.sessionID and App.ltuid rather than by
        /// this value.
        /// </summary>
        public int LeagueID { get { return leagueID; } set { SetProperty(ref leagueID, value); } }


        public ObservableRangeCollection<LeagueTeamsInfoModalVMTeamDetails> LeagueTeams { get; set; }
        
        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand CloseCommand { get; }

        bool networkConnectionFound = true;
        

        public LeagueTeamsInfoForDraftRoomPopupViewModel()
        {
            Title = "League Teams Info";

            LeagueTeams = new ObservableRangeCollection<LeagueTeamsInfoModalVMTeamDetails>();

            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Disappearing);
            CloseCommand = new AsyncCommand(Close);
        }

        async Task Appearing()
        {
            // Runs on every appearance, so each showing makes a new request.
            LeagueTeamsInfoModalVM vm = await GuillotineWebAPIService.GetLeagueTeamsInfoModalVM(new DraftRoomInputModel(App.sessionID, App.ltuid));
            
            // No Clear runs first, so the fetched teams are added after whatever LeagueTeams
            // already holds. ToList copies the teams into the list that AddRange takes.
            LeagueTeams.AddRange(vm.Teams.ToList(), System.Collections.Specialized.NotifyCollectionChangedAction.Add);
        }

        async Task Disappearing()
        {
        }

        async Task Close()
        {
            await NavigationUtility.PopAsync(true);
        }
    }
}
