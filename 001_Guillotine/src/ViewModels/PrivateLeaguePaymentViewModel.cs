/*
 * Backs a full private league payment page that Shell opens with a PrivateLeagueID query
 * parameter. Appearing fetches the payment details, AddFunds opens the add-funds popup prefilled
 * with the fee, and ConfirmPayment creates the league, then either opens the created popup and the
 * contest lobby or shows the service's message. Unlike the popup variant, it keeps no balance or
 * busy state and does not reload after funds are added.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Guillotine.Services;
using Guillotine.Views;
using Guillotine.Shared.Models;

namespace Guillotine.ViewModels
{
    /// <summary>
    /// Shell sets PrivateLeagueID from the query string before the page appears, and Appearing and
    /// ConfirmPayment both send it with App.sessionID.
    /// </summary>
    [QueryProperty(nameof(PrivateLeagueID), "PrivateLeagueID")]
    public class PrivateLeaguePaymentViewModel : ViewModelBase
    {
        #region Public Properties
        public string PrivateLeagueID { get; set; }
        public GuillotineMobile_PrivateLeaguePaymentVM privateLeaguePaymentVM;
        public GuillotineMobile_PrivateLeaguePaymentVM PrivateLeaguePaymentVM
        {
            get => privateLeaguePaymentVM;
            set => SetProperty(ref privateLeaguePaymentVM, value);
        }

        private string validationMessage;
        public string ValidationMessage
        {
            get => validationMessage;
            set => SetProperty(ref validationMessage, value);
        }

        #endregion

        #region Command Properties 
        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand AddFundsCommand { get; }
        public AsyncCommand ConfirmPaymentCommand { get; }
        public AsyncCommand CloseCommand { get; }
        #endregion

        #region Constructor
        public PrivateLeaguePaymentViewModel()
        {
            Title = "Private League Payment";
            this.PageAppearingCommand = new AsyncCommand(Appearing);
            this.AddFundsCommand = new AsyncCommand(AddFunds);
            this.ConfirmPaymentCommand = new AsyncCommand(ConfirmPayment);
            this.CloseCommand = new AsyncCommand(Close);
        }
        #endregion

        #region Command Methods
        private async Task Appearing()
        {
            // PrivateLeaguePaymentVM stays null until this fetch completes, and AddFunds and
            // ConfirmPayment both read it.
            PrivateLeaguePaymentVM = await GuillotineWebAPIService.GetPrivateLeaguePaymentVM(new PrivateLeaguePaymentInputModel(App.sessionID, PrivateLeagueID));
        }

        private async Task AddFunds()
        {
            string fee = PrivateLeaguePaymentVM.PrivateLeagueFee.ToString("F2");

            AddFundsPopup modalPage = new AddFundsPopup();
            modalPage.BindingContext = new AddFundsPopupViewModel() { PrepopulatedDepositAmount = fee };
            await NavigationUtility.PushAsync(modalPage, animate: true);

            // The command finishes only once the popup closes; the popup's result is discarded and
            // the payment details are not fetched again.
            await modalPage.PopupClosedTask;
        }

        private async Task Close()
        {
            await NavigationUtility.GoToAsync("..");
        }

        private async Task ConfirmPayment()
        {
            if (!IsValid())
                return;

            PrivateLeaguePaymentInputModel inputModel = new PrivateLeaguePaymentInputModel(App.sessionID, PrivateLeagueID);

            // No busy state is set around this call, so the page stays as it was while the request
            // runs.
            var paymentResponse = await GuillotineWebAPIService.CreatePrivateLeague(inputModel);

            if (paymentResponse.Status)
            {
                // On success, the created popup receives the join reference from the loaded
                // payment details before the lobby route is opened.
                await NavigationUtility.PushAsync(new PrivateLeagueCreatedPopup(PrivateLeaguePaymentVM.JoinLeagueRef), true);
                await NavigationUtility.GoToAsync("//ContestLobbyPage");
            }
            else
                ValidationMessage = paymentResponse.Message;
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// A false result here would stop ConfirmPayment before it calls the service.
        /// </summary>
        private bool IsValid()
        {
            return true;
        }
        #endregion
    }
}
