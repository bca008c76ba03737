/*
 * View model for the page that invites a user into a private league. On appearing, Refresh takes
 * the current session and the reference held in App.appLinkRequestRefID and asks the web API
 * whether the user may join. It then shows either the league details or a refusal message.
 * JoinLeague checks for a team name, submits the join, and records the joined league as the user's
 * last viewed league. It then reloads the launch league into App's static fields and navigates to
 * the lineup or draft page. LeagueID links the two steps: Refresh fills it and JoinLeague sends
 * it.
 */
using MvvmHelpers;
using MvvmHelpers.Commands;
using Guillotine.Shared.Models;
using System;
using Guillotine.Services;
using System.Threading.Tasks;
using System.Linq;
using Xamarin.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http.Headers;
using Xamarin.Essentials;
using Syncfusion.SfListView.XForms;
using Rg.Plugins.Popup.Services;
using Guillotine.Views;
using Plugin.FirebasePushNotification;

namespace Guillotine.ViewModels
{
    /// <summary>
    /// The query key "RefID" matches the property name, so Shell navigation with ?RefID= runs the
    /// setter below.
    /// </summary>
    [QueryProperty(nameof(RefID), "RefID")]
    public class JoinPrivateLeagueViewModel : ViewModelBase
    {
        // The flyout and the login/registration pages hand the reference over as ?RefID=; Refresh reads App.appLinkRequestRefID.
        public string RefID { get => App.appLinkRequestRefID; set => App.appLinkRequestRefID = value; }

        /// <summary>
        /// Only Refresh sets these two panel flags. A successful check sets UserCanJoinLeague and a
        /// refusal sets UserUnableToJoinLeague. Neither is ever reset to false here.
        /// </summary>
        private Boolean userCanJoinLeague;
        public Boolean UserCanJoinLeague
        {
            get { return userCanJoinLeague; }
            set { this.SetProperty(ref userCanJoinLeague, value); }
        }

        private Boolean userUnableToJoinLeague;
        public Boolean UserUnableToJoinLeague
        {
            get { return userUnableToJoinLeague; }
            set { this.SetProperty(ref userUnableToJoinLeague, value); }
        }

        private string leagueName;
        public string LeagueName
        {
            get { return leagueName; }
            set { this.SetProperty(ref leagueName, value); }
        }

        private string commishName;
        public string CommishName
        {
            get { return commishName; }
            set { this.SetProperty(ref commishName, value); }
        }

        private string teamName;
        public string TeamName
        {
            get { return teamName; }
            set { this.SetProperty(ref teamName, value); }
        }

        private string validationMessage;
        public string ValidationMessage
        {
            get { return validationMessage; }
            set { this.SetProperty(ref validationMessage, value); }
        }

        private string userUnableToJoinLeagueMessage;
        public string UserUnableToJoinLeagueMessage
        {
            get { return userUnableToJoinLeagueMessage; }
            set { this.SetProperty(ref userUnableToJoinLeagueMessage, value); }
        }

        private JoinGuillotinePrivateLeagueRequestVM joinRequestVM;

        /// <summary>
        /// Stays 0 until Refresh gets a joinable response, and JoinLeague sends whatever value it
        /// holds.
        /// </summary>
        private int leagueID = 0;
        public int LeagueID
        {
            get { return leagueID; }
            set { this.SetProperty(ref leagueID, value); }
        }

        public AsyncCommand PageAppearingCommand { get; }

        public AsyncCommand CloseCommand { get; }

        public AsyncCommand JoinLeagueCommand { get; }

        public JoinPrivateLeagueViewModel()
        {
            Title = "Join Private League";
            PageAppearingCommand = new AsyncCommand(Appearing);
            CloseCommand = new AsyncCommand(Close);
            JoinLeagueCommand = new AsyncCommand(JoinLeague);
        }

        /// <summary>
        /// Refresh is started without await, so the page finishes appearing while the league lookup
        /// is still running.
        /// </summary>
        async Task Appearing()
        {
            Refresh();
        }

        async Task Close()
        {
            
            // The leading "//" makes this an absolute Shell route, which replaces the current
            // navigation stack with the contest lobby.
            await NavigationUtility.GoToAsync($"//ContestLobbyPage");
           
        }

        async Task JoinLeague()
        {

            // An empty or whitespace team name stops the join before any network call. IsValid has
            // already put the message on screen.
            if (IsValid() == false)
            {
                return;
            }

            JoinLeagueRequestInputModel rqstVM = new JoinLeagueRequestInputModel();
            rqstVM.SessionID = App.sessionID;
            rqstVM.LeagueID = LeagueID;
            rqstVM.TeamName = TeamName;

            var response = await GuillotineWebAPIService.JoinGuillotinePrivateLeague(rqstVM);

            // Both the UserCanJoin flag and a Valid status code are needed. Any other pair shows
            // the server's StatusMessage instead.
            if (response.UserCanJoin && response.StatusCode == UserCanJoinLeagueValidationStatusCode.Valid)
            {
                //update session vars last leagueid row to new league
                await GuillotineWebAPIService.SetUsersLastViewedLeague(new SessVarsInputModel(App.sessionID, LeagueID));
 
                //get users league to view during launch
                var userLeagueToView = await GuillotineWebAPIService.GetUsersLeagueToViewOnLaunch(App.sessionID);

                // If no league is found after joining, nothing is navigated and no message is
                // shown, so the user stays on this page.
                if (userLeagueToView.LeagueFound)
                {
                    //league found
                    App.leagueID = userLeagueToView.LeagueID;
                    // These App statics are read by later pages, so they must be set before
                    // navigating.
                    App.teamID = userLeagueToView.TeamID;
                    App.ltuid = userLeagueToView.LTUID;
                    App.leagueName = userLeagueToView.LeagueName;

                    // A finished draft goes to the lineup page. Otherwise the draft room opens
                    // with this league's LTUID as a query parameter.
                    if(userLeagueToView.DraftComplete == true)
                    {
                        //goto set lineup page
                        await NavigationUtility.GoToAsync($"//SetLineupPage");
                    }
                    else
                    {
                        //goto draft page
                        await NavigationUtility.GoToAsync($"DraftRoomPage?LTUID={userLeagueToView.LTUID}");
                    }
                }
                
            }
            else
            {
                //failed
                ValidationMessage = response.StatusMessage;
                return;
            }
        }

        /// <summary>
        /// Reads the backing field teamName directly. It clears ValidationMessage first, so an
        /// earlier error disappears once a team name is entered.
        /// </summary>
        private bool IsValid()
        {
            bool result = true;

            ValidationMessage = string.Empty;

            //football team name
            if (string.IsNullOrWhiteSpace(teamName))
            {
                ValidationMessage = "Please enter a Team Name.";
                return false;
            }
            return result;
        }

        /// <summary>
        /// lineMarker stays 0 throughout, so the "(0)" at the end of the error text carries no
        /// position information.
        /// </summary>
        async Task Refresh()
        {
            int lineMarker = 0;

            JoinLeagueRequestInputModel rqstVM = new JoinLeagueRequestInputModel();
            try
            {
                ValidationMessage = string.Empty;

                // Awaited before the session lookup, and its return value is not used here.
                await SessionService.GetNumRecsInAppSettings();

                // The session ID sent to the API comes from the server's session variables, not
                // from App.sessionID as JoinLeague uses.
                var sessVars = await GuillotineWebAPIService.GetSessVars(await SessionService.GetSessionInfo());

                rqstVM.SessionID = sessVars.SessionID;
                rqstVM.PrivateLeagueJoinLeagueRef = App.appLinkRequestRefID;

                //obtain info about this league so can ask use if they want to join it from the join league request VM
                var response = await GuillotineWebAPIService.GetJoinGuillotinePrivateLeagueRequestVM(rqstVM);

                //success
                if (response.ValidationResult.UserCanJoin == true)
                {
                    LeagueID = response.LeagueID;
                    LeagueName = response.LeagueName;
                    // Joins name and email, e.g. CommishFullName "A" and CommishEmailAddress "B"
                    // produce "A (B)".
                    CommishName = response.CommishFullName + " (" + response.CommishEmailAddress + ")";
                    UserCanJoinLeague = true;
                    return;
                }
                else
                {
                    //fail
                    UserUnableToJoinLeagueMessage = response.ValidationResult.StatusMessageApp;
                    UserUnableToJoinLeague = true;
                    return;
                }

            }
            catch (Exception exc)
            {
                // On any exception both panels are switched on. ValidationMessage shows the
                // exception text with the session ID and reference, joined by " ... ".
                UserCanJoinLeague = true;
                UserUnableToJoinLeague = true;
                ValidationMessage = exc.Message + " ... " + rqstVM.SessionID + " ... " + rqstVM.PrivateLeagueJoinLeagueRef + " ... (" + lineMarker.ToString() + ")";
            }

        }


    }
}
