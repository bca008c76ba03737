/*
 * A popup where a commissioner confirms starting a league's draft. The league is identified by
 * LTUID. When the popup appears, it gets a CommishStartDraftNowVM from the web API using
 * App.sessionID and LTUID. EnableStart on that object decides which of two content blocks the view
 * shows. Starting the draft, opening commissioner tools or opening league settings each close this
 * popup. PopupCloseAction records which path was taken, and a failed start leaves the popup open
 * and shows an alert.
 */
using Guillotine.Services;
using Guillotine.Shared.Models;
using Guillotine.Views;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.ViewModels
{
    /// <summary>
    /// Lets Shell route navigation fill LTUID from a query parameter named LTUID. Code that builds
    /// this view model can also set LTUID directly.
    /// </summary>
    [QueryProperty("LTUID", "LTUID")]
    public class CommishStartDraftConfirmationPopupViewModel : ViewModelBase
    {
        /// <summary>
        /// Empty until StartDraft stores "draftstarted" or ShowCommishTools stores
        /// "showcommishtools".
        /// </summary>
        private string popupCloseAction = string.Empty;
        /// <summary>
        /// These two flags are meant to be opposites. Appearing sets one true and the other false
        /// based on EnableStart.
        /// </summary>
        private bool showAllowStartContent = false;
        private bool showDoNotAllowStartContent = false;
        private CommishStartDraftNowVM commishStartDraftNowVMInstance;

        public CommishStartDraftNowVM CommishStartDraftNowVMInstance
        {
            get { return commishStartDraftNowVMInstance; }
            set { SetProperty(ref commishStartDraftNowVMInstance, value); }
        }

        public bool ShowAllowStartContent
        {
            get { return showAllowStartContent; }
            set { SetProperty(ref showAllowStartContent, value); }
        }

        public bool ShowDoNotAllowStartContent
        {
            get { return showDoNotAllowStartContent; }
            set { SetProperty(ref showDoNotAllowStartContent, value); }
        }

        public string LTUID { get; set; }

        public string PopupCloseAction
        { 
            get => popupCloseAction;
            set => SetProperty(ref popupCloseAction, value);
        }

        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand StartDraftCommand { get; }
        public AsyncCommand CloseCommand { get; }
        public AsyncCommand ShowPrivateLeagueSettingsCommand { get; }
        public AsyncCommand ShowCommishToolsCommand { get; }

        public CommishStartDraftConfirmationPopupViewModel()
        {
            Title = "Commish Start Draft Confirmation";

            PageAppearingCommand = new AsyncCommand(() => Appearing());
            PageDisappearingCommand = new AsyncCommand(() => Disappearing());
            StartDraftCommand = new AsyncCommand(() => StartDraft());
            CloseCommand = new AsyncCommand(() => Close());
            ShowPrivateLeagueSettingsCommand = new AsyncCommand(() => ShowPrivateLeagueSettings());
            ShowCommishToolsCommand = new AsyncCommand(() => ShowCommishTools());
        }

        async private Task Appearing()
        {
            // LTUID must be set before the page appears, because both the view model request and
            // the later start request are built from it.
            CommishStartDraftNowVMInstance = await GuillotineWebAPIService.GetCommishStartDraftNowVM(new CommishStartDraftNowInputModel(App.sessionID, LTUID));

            if (CommishStartDraftNowVMInstance.EnableStart)
            {
                ShowAllowStartContent = true;
                showDoNotAllowStartContent = false;
            }
            else
            {
                ShowAllowStartContent = false;
                ShowDoNotAllowStartContent = true;
            }
        }

        async private Task Disappearing()
        {
        }

        async private Task Close()
        {
            await NavigationUtility.PopAsync(true);
        }

        /// <summary>
        /// Pops this popup first, then pushes the settings page modally on the Shell navigation
        /// stack. The settings page gets a new PrivateLeagueSettingsViewModel that carries the same
        /// LTUID.
        /// </summary>
        async private Task ShowPrivateLeagueSettings()
        {
            await NavigationUtility.PopAsync(true);
            var modalPage = new PrivateLeagueSettingsPage();
            var modalVM = new PrivateLeagueSettingsViewModel();
            modalVM.LTUID = LTUID;
            modalPage.BindingContext = modalVM;
            await Shell.Current.Navigation.PushModalAsync(modalPage);
        }

        async private Task ShowCommishTools()
        {
            // Records the chosen action before closing.
            PopupCloseAction = "showcommishtools";
            this.Close();
        }

        /// <summary>
        /// Sends the start request with the same session and LTUID input used by Appearing. On a
        /// true Status it records "draftstarted" and closes. On a false Status it shows the
        /// server's Message in an alert and the popup stays open.
        /// </summary>
        async private Task StartDraft()
        {
            try
            {
                ResponseModel response = await GuillotineWebAPIService.CommishStartDraftNow(new CommishStartDraftNowInputModel(App.sessionID, LTUID));
                if (response.Status)
                {
                    PopupCloseAction = "draftstarted";
                    this.Close();
                }
                else
                {
                    string msg = response.Message;
                    await Application.Current.MainPage.DisplayAlert("Operation failed", msg, "OK");
                }
            }
            catch (Exception ex)
            {
                // Any exception from the request also ends in an alert, with the exception's
                // message, and the popup stays open.
                await Application.Current.MainPage.DisplayAlert("Operation failed", ex.Message, "OK");
            }
        }
    }
}
