/*
 * Runs a payment popup that charges a private league fee against the user's balance before the
 * league is created. Refresh fetches the payment details for the session and league and decides
 * the balance colour, the button styles and the flags that say whether funds are enough and
 * whether creation is allowed. The add-funds and payment-method commands push child popups and
 * call Refresh again only when a popup's PopupClosedTask returns true. ConfirmPayment asks the
 * service to create the league, then on success moves on to the created popup and the contest
 * lobby, or on failure shows the service's message. ShowBusyPanel and ShowPaymentGrid switch
 * between a busy grid and the payment grid around each remote call.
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
    public class PrivateLeaguePaymentPopupViewModel : ViewModelBase
    {
        #region Public Properties
        /// <summary>
        /// PrivateLeagueID must be set before the popup appears, because Refresh and ConfirmPayment
        /// both send it with App.sessionID.
        /// </summary>
        private string privateLeagueID;
        public string PrivateLeagueID
        {
            get => privateLeagueID;
            set => SetProperty(ref privateLeagueID, value);
        }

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

        private Color availableBalanceTextColor;
        public Color AvailableBalanceTextColor
        {
            get => availableBalanceTextColor;
            set => SetProperty(ref availableBalanceTextColor, value);
        }

        private Style confirmPaymentButtonStyle = (Style)Application.Current.Resources["BlueButton"];
        public Style ConfirmPaymentButtonStyle
        {
            get => confirmPaymentButtonStyle;
            set => SetProperty(ref confirmPaymentButtonStyle, value);
        }

        private Style addFundsButtonStyle = (Style)Application.Current.Resources["DisabledButton"];
        public Style AddFundsButtonStyle
        {
            get => addFundsButtonStyle;
            set => SetProperty(ref addFundsButtonStyle, value);
        }

        /// <summary>
        /// EnoughFunds and NotEnoughFunds are always set as opposites by Refresh, and they start as
        /// true and false before the first fetch.
        /// </summary>
        private bool enoughFunds = true;
        public bool EnoughFunds
        {
            get => enoughFunds;
            set => SetProperty(ref enoughFunds, value);
        }

        private bool notEnoughFunds = false;
        public bool NotEnoughFunds
        {
            get => notEnoughFunds;
            set => SetProperty(ref notEnoughFunds, value);
        }

        private bool busyGridIsVisible;
        public bool BusyGridIsVisible
        {
            get => busyGridIsVisible;
            set => SetProperty(ref busyGridIsVisible, value);
        }

        /// <summary>
        /// Both grids start hidden, so nothing shows until Refresh shows the busy grid and then the
        /// payment grid.
        /// </summary>
        private bool paymentGridIsVisible = false;
        public bool PaymentGridIsVisible
        {
            get => paymentGridIsVisible;
            set => SetProperty(ref paymentGridIsVisible, value);
        }

        private bool showChargeByTeamSection;
        public bool ShowChargeByTeamSection
        {
            get => showChargeByTeamSection;
            set => SetProperty(ref showChargeByTeamSection, value);
        }

        /// <summary>
        /// True only when the server's AllowLeagueCreation flag and EnoughFunds are both true, and
        /// it is recomputed on every Refresh.
        /// </summary>
        private bool allowLeagueCreation;
        public bool AllowLeagueCreation
        {
            get => allowLeagueCreation;
            set => SetProperty(ref allowLeagueCreation, value);
        }

        #endregion

        #region Command Properties 
        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand AddFundsCommand { get; }
        public AsyncCommand ConfirmPaymentCommand { get; }
        public AsyncCommand CloseCommand { get; }
        public AsyncCommand ManagePaymentMethodsCommand { get; }
        #endregion

        #region Constructor
        public PrivateLeaguePaymentPopupViewModel()
        {
            Title = "Private League Payment";
            this.PageAppearingCommand = new AsyncCommand(Appearing);
            this.AddFundsCommand = new AsyncCommand(AddFunds);
            this.ConfirmPaymentCommand = new AsyncCommand(ConfirmPayment);
            this.CloseCommand = new AsyncCommand(Close);
            this.ManagePaymentMethodsCommand = new AsyncCommand(ManagePaymentMethods);
        }
        #endregion

        #region Command Methods
        private async Task Appearing()
        {
            await Refresh();
        }

        /// <summary>
        /// The order matters: the funds check runs first, because the creation check below reads
        /// the EnoughFunds value it sets.
        /// </summary>
        private async Task Refresh()
        {
            ShowBusyPanel();

            PrivateLeaguePaymentVM = await GuillotineWebAPIService.GetPrivateLeaguePaymentVM(new PrivateLeaguePaymentInputModel(App.sessionID, PrivateLeagueID));

            // The check is a strict less-than, so a balance equal to the fee counts as enough: a
            // balance of 20 against a fee of 25 turns the balance red, enables the add-funds
            // button and clears EnoughFunds, while a balance of 25 does not.
            if (PrivateLeaguePaymentVM.UserAvailableBalance < PrivateLeaguePaymentVM.PrivateLeagueFee)
            {
                AvailableBalanceTextColor = (Color)Application.Current.Resources["Red1"];
                AddFundsButtonStyle = (Style)Application.Current.Resources["BlueButton"];
                EnoughFunds = false;
                NotEnoughFunds = true;
            }
            else
            {
                AvailableBalanceTextColor = (Color)Application.Current.Resources["Silver1"];
                AddFundsButtonStyle = (Style)Application.Current.Resources["NeutralButton"];
                EnoughFunds = true;
                NotEnoughFunds = false;
            }

            // Even when the server allows creation, a short balance still leaves the confirm
            // button in the disabled style.
            if (PrivateLeaguePaymentVM.AllowLeagueCreation && EnoughFunds)
            {
                ConfirmPaymentButtonStyle = (Style)Application.Current.Resources["BlueButton"];
                AllowLeagueCreation = true;
            }
            else
            {
                ConfirmPaymentButtonStyle = (Style)Application.Current.Resources["DisabledButton"];
                AllowLeagueCreation = false;
            }

            ShowPaymentGrid();
        }

        private async Task AddFunds()
        {
            // F2 formats the fee with exactly two decimals, so a fee of 25 becomes "25.00" under a
            // culture that uses a dot, and that text is prefilled as the deposit amount.
            string fee = PrivateLeaguePaymentVM.PrivateLeagueFee.ToString("F2");

            AddFundsPopup modalPage = new AddFundsPopup();
            modalPage.BindingContext = new AddFundsPopupViewModel() { PrepopulatedDepositAmount = fee };
            await NavigationUtility.PushAsync(modalPage, animate: true);

            // The popup's task decides whether to reload; a true result refreshes the balance, so
            // the funds check and buttons reflect the new deposit.
            if (await modalPage.PopupClosedTask)
            {
                await Refresh();
            }
        }

        private async Task ManagePaymentMethods()
        {
            ManagePaymentMethodsPopup modalPage = new ManagePaymentMethodsPopup();
            modalPage.BindingContext = new ManagePaymentMethodsPopupViewModel();

            await NavigationUtility.PushAsync(modalPage, animate: true);

            // As with AddFunds, payment details are reloaded only when the popup's task returns
            // true.
            if (await modalPage.PopupClosedTask)
            {
                await Refresh();
            }
        }

        private async Task Close()
        {
            await NavigationUtility.PopAsync(true);
        }

        /// <summary>
        /// Creates the private league through the service, after the IsValid gate passes.
        /// </summary>
        private async Task ConfirmPayment()
        {
            if (!IsValid())
                return;

            PrivateLeaguePaymentInputModel inputModel = new PrivateLeaguePaymentInputModel(App.sessionID, PrivateLeagueID);


            // The busy grid covers the payment grid while the create request is in flight.
            ShowBusyPanel();

            var paymentResponse = await GuillotineWebAPIService.CreatePrivateLeague(inputModel);

            if (paymentResponse.Status)
            {
                ShowPaymentGrid();
                // This popup is popped before the created popup is pushed, so the created popup
                // sits on the page beneath rather than on top of this one, and then the absolute
                // route //ContestLobbyPage is opened.
                await NavigationUtility.PopAsync(true);
                await NavigationUtility.PushAsync(new PrivateLeagueCreatedPopup(PrivateLeaguePaymentVM.JoinLeagueRef), true);
                await NavigationUtility.GoToAsync("//ContestLobbyPage");


            }
            else
            {
                // On failure the service's message is shown and the popup stays open, so the user
                // can add funds or try again.
                ValidationMessage = paymentResponse.Message;
                
            }

            ShowPaymentGrid();
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Any false result here makes ConfirmPayment return before the service is called or the
        /// busy grid is shown.
        /// </summary>
        private bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Keeps IsBusy and the two grid flags in step, so exactly one of the busy grid and the
        /// payment grid is visible.
        /// </summary>
        private void ShowBusyPanel()
        {
            IsBusy = true;
            BusyGridIsVisible = true;
            PaymentGridIsVisible = false;
        }

        private void ShowPaymentGrid()
        {
            IsBusy = false;
            BusyGridIsVisible = false;
            PaymentGridIsVisible = true;
        }
        #endregion
    }
}
