/*
 * Builds the private-league payment popup in code, binding its busy and payment sections, buttons
 * and labels to a new PrivateLeaguePaymentPopupViewModel.
 */
using Guillotine.ViewModels;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;

namespace Guillotine.Views
{
    public partial class PrivateLeaguePaymentPopup : PopupPage
    {
        /// <summary>
        /// Casts an application-wide resource by key; a missing key or wrong type throws.
        /// </summary>
        private static T Resource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        private void InitializeComponent()
        {
            GuillotinePrivateLeaguePaymentPopupPage = this;
            if (StyleId == null)
                StyleId = "GuillotinePrivateLeaguePaymentPopupPage";

            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Bottom,
                PositionOut = MoveAnimationOptions.Bottom,
                DurationIn = 400,
                DurationOut = 300,
                EasingIn = Easing.SinOut,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };
            BindingContext = new PrivateLeaguePaymentPopupViewModel();

            var appearingBehavior = new EventToCommandBehavior { EventName = "Appearing" };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageAppearingCommand");
            Behaviors.Add(appearingBehavior);
            var disappearingBehavior = new EventToCommandBehavior { EventName = "Disappearing" };
            disappearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageDisappearingCommand");
            Behaviors.Add(disappearingBehavior);

            Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 20, 0, 0) : new Thickness(0, 0, 0, 0);

            var rootGrid = new Grid
            {
                BackgroundColor = Color.Transparent,
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(240) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(12) });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(68) });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Close button
            var closeButton = new ImageButton
            {
                Source = "fl_icon_ClosePopupBlue.png",
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 0, 10),
                WidthRequest = 60,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(closeButton, 0);
            Grid.SetColumn(closeButton, 1);
            closeButton.SetBinding(ImageButton.CommandProperty, "CloseCommand");
            rootGrid.Children.Add(closeButton);

            // Busy section
            var busyGrid = new Grid
            {
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(busyGrid, 1);
            Grid.SetColumnSpan(busyGrid, 3);
            busyGrid.SetBinding(VisualElement.IsVisibleProperty, "BusyGridIsVisible");

            var busyStack = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
            busyStack.Children.Add(new Label
            {
                Text = "Processing request. Please wait.",
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Resource<Color>("Silver2")
            });

            var activityIndicator = new Xamarin.Forms.ActivityIndicator
            {
                Color = Resource<Color>("Silver2"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 60,
                WidthRequest = 60
            };
            if (activityIndicator.StyleId == null)
                activityIndicator.StyleId = "ActivityIndicator";
            activityIndicator.SetBinding(Xamarin.Forms.ActivityIndicator.IsRunningProperty, "IsBusy", BindingMode.TwoWay);
            activityIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy", BindingMode.TwoWay);
            ActivityIndicator = activityIndicator;
            busyStack.Children.Add(activityIndicator);
            busyGrid.Children.Add(busyStack);
            rootGrid.Children.Add(busyGrid);

            // Payment section
            var paymentFrame = new Frame { Style = Resource<Style>("ContainerFrame") };
            Grid.SetRow(paymentFrame, 1);
            Grid.SetRowSpan(paymentFrame, 2);
            Grid.SetColumnSpan(paymentFrame, 3);
            paymentFrame.SetBinding(VisualElement.IsVisibleProperty, "PaymentGridIsVisible");

            var scrollView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(scrollView, 1);

            var outerStack = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            outerStack.Children.Add(new Label
            {
                Style = Resource<Style>("EditTextTitleLabel"),
                Text = "Create Private League",
                Margin = new Thickness(0, 15, 0, 15),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            });

            var contentStack = new StackLayout
            {
                Spacing = 25,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(20, 0, 20, 20)
            };

            var leagueNameLabel = new Label
            {
                Style = Resource<Style>("EditTextHeaderLabel"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 17,
                Margin = new Thickness(0, 12, 0, 0)
            };
            leagueNameLabel.SetBinding(Label.TextProperty, "PrivateLeaguePaymentVM.LeagueName");
            contentStack.Children.Add(leagueNameLabel);

            var paymentMethodStack = new StackLayout();
            paymentMethodStack.SetBinding(VisualElement.IsVisibleProperty, "PrivateLeaguePaymentVM.ShowUserMustSavePaymentMethodSection");
            var paymentMethodStatusLabel = new Label
            {
                Style = Resource<Style>("JoinLeagueLabel"),
                TextColor = Resource<Color>("Silver2"),
                HorizontalOptions = LayoutOptions.Start
            };
            paymentMethodStatusLabel.SetBinding(Label.TextProperty, "PrivateLeaguePaymentVM.SavedPaymentMethodStatusMessage");
            paymentMethodStack.Children.Add(paymentMethodStatusLabel);
            var managePaymentMethodsButton = new Button
            {
                TextTransform = TextTransform.Uppercase,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            managePaymentMethodsButton.SetBinding(Button.TextProperty, "PrivateLeaguePaymentVM.SavedPaymentMethodButtonLabel");
            managePaymentMethodsButton.SetBinding(Button.CommandProperty, "ManagePaymentMethodsCommand");
            managePaymentMethodsButton.SetBinding(VisualElement.StyleProperty, "AddFundsButtonStyle");
            paymentMethodStack.Children.Add(managePaymentMethodsButton);
            contentStack.Children.Add(paymentMethodStack);

            var feeGrid = new Grid();
            feeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            feeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            var feeTextStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            Grid.SetColumn(feeTextStack, 0);
            feeTextStack.Children.Add(new Label
            {
                Style = Resource<Style>("JoinLeagueLabel"),
                Text = "Entry Fee for ",
                TextColor = Resource<Color>("Silver2"),
                HorizontalOptions = LayoutOptions.Start
            });
            var teamsCountLabel = new Label
            {
                Style = Resource<Style>("JoinLeagueLabel"),
                TextColor = Resource<Color>("Silver2"),
                HorizontalOptions = LayoutOptions.Start
            };
            teamsCountLabel.SetBinding(Label.TextProperty, "PrivateLeaguePaymentVM.ExpectedNumberOfTeams");
            feeTextStack.Children.Add(teamsCountLabel);
            feeTextStack.Children.Add(new Label
            {
                Style = Resource<Style>("JoinLeagueLabel"),
                Text = " teams",
                TextColor = Resource<Color>("Silver2"),
                HorizontalOptions = LayoutOptions.Start
            });
            feeGrid.Children.Add(feeTextStack);
            var feeLabel = new Label
            {
                Style = Resource<Style>("JoinLeagueLabel"),
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End
            };
            Grid.SetColumn(feeLabel, 1);
            feeLabel.SetBinding(Label.TextProperty, "PrivateLeaguePaymentVM.PrivateLeagueFeeFormatted");
            feeGrid.Children.Add(feeLabel);
            contentStack.Children.Add(feeGrid);

            contentStack.Children.Add(new Line
            {
                X2 = 600,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Stroke = new SolidColorBrush(Color.FromHex("#294367")),
                StrokeThickness = 4,
                StrokeDashArray = new DoubleCollection { 1, 1 },
                Margin = new Thickness(-10, 0, -10, 0)
            });

            var balanceGrid = new Grid();
            balanceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            balanceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            var balanceTitleLabel = new Label
            {
                Style = Resource<Style>("JoinLeagueLabel"),
                Text = "Your Balance",
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(balanceTitleLabel, 0);
            balanceGrid.Children.Add(balanceTitleLabel);
            var balanceLabel = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                Style = Resource<Style>("JoinLeagueLabel")
            };
            Grid.SetColumn(balanceLabel, 1);
            balanceLabel.SetBinding(Label.TextProperty, "PrivateLeaguePaymentVM.UserAvailableBalance", stringFormat: "{0:C}");
            balanceLabel.SetBinding(Label.TextColorProperty, "AvailableBalanceTextColor");
            balanceGrid.Children.Add(balanceLabel);
            contentStack.Children.Add(balanceGrid);

            var notEnoughFundsLabel = new Label
            {
                Text = "Not enough funds",
                FontSize = 12,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                Margin = new Thickness(0, -20, 0, 0)
            };
            notEnoughFundsLabel.SetBinding(VisualElement.IsVisibleProperty, "NotEnoughFunds");
            notEnoughFundsLabel.SetAppThemeColor(Label.TextColorProperty, Resource<Color>("SystemRedLight"), Resource<Color>("SystemRedDark"));
            contentStack.Children.Add(notEnoughFundsLabel);

            var addFundsButton = new Button
            {
                Text = "ADD FUNDS",
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            addFundsButton.SetBinding(Button.CommandProperty, "AddFundsCommand");
            addFundsButton.SetBinding(VisualElement.StyleProperty, "AddFundsButtonStyle");
            contentStack.Children.Add(addFundsButton);

            var confirmPaymentButton = new Button
            {
                Text = "CONFIRM PAYMENT",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, -10, 0, 0)
            };
            confirmPaymentButton.SetBinding(Button.CommandProperty, "ConfirmPaymentCommand");
            confirmPaymentButton.SetBinding(VisualElement.StyleProperty, "ConfirmPaymentButtonStyle");
            confirmPaymentButton.SetBinding(VisualElement.IsEnabledProperty, "AllowLeagueCreation");
            contentStack.Children.Add(confirmPaymentButton);

            var validationLabel = new Label();
            validationLabel.SetBinding(Label.TextProperty, "ValidationMessage");
            validationLabel.SetAppThemeColor(Label.TextColorProperty, Resource<Color>("SystemRedLight"), Resource<Color>("SystemRedDark"));
            contentStack.Children.Add(validationLabel);

            outerStack.Children.Add(contentStack);
            scrollView.Content = outerStack;
            paymentFrame.Content = scrollView;
            rootGrid.Children.Add(paymentFrame);

            // Bottom rounded frame
            var bottomFrame = new Frame
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 54,
                Margin = new Thickness(0, 0, 0, -50),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(bottomFrame, 2);
            Grid.SetColumn(bottomFrame, 1);
            bottomFrame.SetAppThemeColor(VisualElement.BackgroundColorProperty, Resource<Color>("BackgroundColorLight"), Resource<Color>("BackgroundColorDark"));
            rootGrid.Children.Add(bottomFrame);

            Content = rootGrid;
        }
    }
}
