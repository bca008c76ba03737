using System.Runtime.CompilerServices;
using FFImageLoading.Forms;
using Guillotine.ViewModels;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivateLeaguePaymentPopup : PopupPage
    {

        public PrivateLeaguePaymentPopup()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            GuillotinePrivateLeaguePaymentPopupPage = this;

            var closeButton = new Button { Text = "Close", HorizontalOptions = LayoutOptions.End };
            closeButton.SetBinding(Button.CommandProperty, "CloseCommand");

            var busyGrid = new Grid();
            busyGrid.SetBinding(VisualElement.IsVisibleProperty, "BusyGridIsVisible");
            ActivityIndicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            ActivityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            ActivityIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            busyGrid.Children.Add(ActivityIndicator);

            var leagueNameLabel = new Label { FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center };
            leagueNameLabel.SetBinding(Label.TextProperty, "PrivateLeaguePaymentVM.LeagueName");

            var savedPaymentMethodSection = new StackLayout();
            savedPaymentMethodSection.SetBinding(VisualElement.IsVisibleProperty, "PrivateLeaguePaymentVM.ShowUserMustSavePaymentMethodSection");

            var savedPaymentMethodStatusLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
            savedPaymentMethodStatusLabel.SetBinding(Label.TextProperty, "PrivateLeaguePaymentVM.SavedPaymentMethodStatusMessage");

            var managePaymentMethodsButton = new Button();
            managePaymentMethodsButton.SetBinding(Button.TextProperty, "PrivateLeaguePaymentVM.SavedPaymentMethodButtonLabel");
            managePaymentMethodsButton.SetBinding(Button.CommandProperty, "ManagePaymentMethodsCommand");
            managePaymentMethodsButton.SetBinding(VisualElement.StyleProperty, "AddFundsButtonStyle");

            savedPaymentMethodSection.Children.Add(savedPaymentMethodStatusLabel);
            savedPaymentMethodSection.Children.Add(managePaymentMethodsButton);

            var expectedNumberOfTeamsLabel = new Label();
            expectedNumberOfTeamsLabel.SetBinding(Label.TextProperty, "PrivateLeaguePaymentVM.ExpectedNumberOfTeams");

            var privateLeagueFeeLabel = new Label();
            privateLeagueFeeLabel.SetBinding(Label.TextProperty, "PrivateLeaguePaymentVM.PrivateLeagueFeeFormatted");

            var availableBalanceLabel = new Label();
            availableBalanceLabel.SetBinding(Label.TextProperty, "PrivateLeaguePaymentVM.UserAvailableBalance");
            availableBalanceLabel.SetBinding(Label.TextColorProperty, "AvailableBalanceTextColor");

            var addFundsButton = new Button { Text = "Add Funds" };
            addFundsButton.SetBinding(VisualElement.IsVisibleProperty, "NotEnoughFunds");
            addFundsButton.SetBinding(Button.CommandProperty, "AddFundsCommand");
            addFundsButton.SetBinding(VisualElement.StyleProperty, "AddFundsButtonStyle");

            var confirmPaymentButton = new Button { Text = "Confirm" };
            confirmPaymentButton.SetBinding(Button.CommandProperty, "ConfirmPaymentCommand");
            confirmPaymentButton.SetBinding(VisualElement.StyleProperty, "ConfirmPaymentButtonStyle");
            confirmPaymentButton.SetBinding(VisualElement.IsEnabledProperty, "AllowLeagueCreation");

            var validationMessageLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
            validationMessageLabel.SetBinding(Label.TextProperty, "ValidationMessage");

            var paymentStack = new StackLayout { Spacing = 10 };
            paymentStack.Children.Add(leagueNameLabel);
            paymentStack.Children.Add(savedPaymentMethodSection);
            paymentStack.Children.Add(expectedNumberOfTeamsLabel);
            paymentStack.Children.Add(privateLeagueFeeLabel);
            paymentStack.Children.Add(availableBalanceLabel);
            paymentStack.Children.Add(addFundsButton);
            paymentStack.Children.Add(confirmPaymentButton);
            paymentStack.Children.Add(validationMessageLabel);

            var paymentGrid = new Grid();
            paymentGrid.SetBinding(VisualElement.IsVisibleProperty, "PaymentGridIsVisible");
            paymentGrid.Children.Add(paymentStack);

            var bodyGrid = new Grid();
            bodyGrid.Children.Add(busyGrid);
            bodyGrid.Children.Add(paymentGrid);

            var root = new StackLayout
            {
                Padding = new Thickness(20),
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(20)
            };
            root.Children.Add(closeButton);
            root.Children.Add(bodyGrid);

            Content = root;
        }
    }
}
