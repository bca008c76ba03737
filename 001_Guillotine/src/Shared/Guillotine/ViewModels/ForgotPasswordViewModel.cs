/*
 * Collects an email address and asks the web API to send a forgot-password email. A local check
 * rejects a blank address before any request is made. Local and server errors both land in
 * ValidationMessage, which also drives ShowValidationMessage for the view. On success the server's
 * message appears in an alert, and the page stays open until Close pops it.
 */
using Guillotine.Services;
using Guillotine.Shared.Models;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Guillotine.ViewModels
{
    public class ForgotPasswordViewModel : ViewModelBase
    {
        private string emailAddress;
        public string EmailAddress { get => emailAddress; set => SetProperty(ref emailAddress, value); }

        /// <summary>
        /// Starts empty so ShowValidationMessage is false before anything has gone wrong.
        /// </summary>
        private string validationMessage = string.Empty;

        public string ValidationMessage
        {
            get => validationMessage;
            set
            {
                SetProperty(ref validationMessage, value);
                // ShowValidationMessage is computed and has no setter, so it must be announced
                // whenever ValidationMessage is set, or the error label's visibility would lag
                // behind its text.
                OnPropertyChanged(nameof(ShowValidationMessage));
            }
        }

        /// <summary>
        /// True for any non-empty message, including one made only of spaces.
        /// </summary>
        public bool ShowValidationMessage => !string.IsNullOrEmpty(ValidationMessage); 

        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand SendForgotPasswordEmailCommand { get; }
        public AsyncCommand CloseCommand { get; }

        public ForgotPasswordViewModel ()
        {
            Title = "Forgot Password";

            PageAppearingCommand = new AsyncCommand(Appearing);
            SendForgotPasswordEmailCommand = new AsyncCommand(SendForgotPasswordEmail);
            CloseCommand = new AsyncCommand(Close);
        }

        async Task Appearing ()
        {
            // Clears a message left over from an earlier visit to the page.
            ValidationMessage = string.Empty;
        }

        async Task SendForgotPasswordEmail ()
        {
            // IsValid has already set the error text, so returning here is all that is needed.
            if (!IsValid())
                return;

            // Sends the current App.sessionID with the address read from the backing field.
            LoginCredentialsInputModel loginCred = new LoginCredentialsInputModel()
            {
                SessionID = App.sessionID,
                Email = emailAddress
            };

            ResponseModel response = await GuillotineWebAPIService.ForgotPassword(loginCred);
            if (response.Status)
            {
                await Application.Current.MainPage.DisplayAlert("Forgot Password", response.Message, "OK");
            }
            else
            {
                ValidationMessage = response.Message;
            }
        }

        async Task Close ()
        {
            await NavigationUtility.GoToAsync($"..");
        }

        private bool IsValid ()
        {
            bool isValid = true;

            ValidationMessage = string.Empty;

            // A whitespace-only address counts as missing, but a valid address is sent untrimmed.
            if (string.IsNullOrWhiteSpace(emailAddress))
            {
                ValidationMessage = "Email is required.";
                return false;
            }

            return isValid;
        }
    }
}
