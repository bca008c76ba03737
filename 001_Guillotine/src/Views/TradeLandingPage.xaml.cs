/*
 * Builds the pending-trades screen in code, binding its header, trade list and propose button to a
 * new TradeLandingViewModel.
 */
using Guillotine.ViewModels;
using Guillotine.Shared.Models;
using Xamarin.Forms;
using Guillotine.Shared;
using Rg.Plugins.Popup.Services;
using static MvvmHelpers.BaseViewModel;
using MvvmHelpers.Commands;
using Guillotine.Controls;
using Xamarin.CommunityToolkit.Behaviors;

namespace Guillotine.Views
{
    public partial class TradeLandingPage : ContentPage
    {
        /// <summary>
        /// The propose button shares the scroll view's grid row, so the scroll view's 100-unit
        /// bottom padding leaves room beneath the button.
        /// </summary>
        private void InitializeComponent()
        {
            GuillotineTradeLandingPage = this;

            Shell.SetPresentationMode(this, PresentationMode.NotAnimated);
            BackgroundColor = (Color)Application.Current.Resources["BlueBackground"];
            Shell.SetNavBarIsVisible(this, false);
            Shell.SetTabBarIsVisible(this, false);
            Shell.SetFlyoutBehavior(this, FlyoutBehavior.Disabled);
            BindingContext = new TradeLandingViewModel();

            var appearingBehavior = new EventToCommandBehavior
            {
                EventName = "Appearing"
            };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageAppearingCommand");
            Behaviors.Add(appearingBehavior);

            Padding = Device.RuntimePlatform == Device.iOS
                ? new Thickness(0, 50, 0, 0)
                : new Thickness(0, 0, 0, 0);

            var mainGrid = new Grid
            {
                RowSpacing = 20,
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(66) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var headerGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(headerGrid, 0);
            Grid.SetColumn(headerGrid, 0);
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(42) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(42) });

            var backButton = new ImageButton
            {
                Source = "icon_back.png",
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(10, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(backButton, 0);
            Grid.SetRow(backButton, 0);
            backButton.SetBinding(ImageButton.CommandProperty, "BackCommand");
            headerGrid.Children.Add(backButton);

            var titleLabel = new Label
            {
                Text = "Pending Trades",
                Style = (Style)Application.Current.Resources["HeaderTitle"],
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 1);
            headerGrid.Children.Add(titleLabel);

            mainGrid.Children.Add(headerGrid);

            var scrollView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 0, 0, 100)
            };
            Grid.SetRow(scrollView, 1);
            Grid.SetColumn(scrollView, 0);

            var contentStack = new StackLayout
            {
                Spacing = 10,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var noTradesLabel = new Label
            {
                Text = "No pending trades. You can create a trade by clicking the Create Trade button below.",
                FontSize = 16,
                FontAttributes = FontAttributes.None,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(10, 0, 10, 0),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            noTradesLabel.SetBinding(VisualElement.IsVisibleProperty, "NoPendingTrades");
            contentStack.Children.Add(noTradesLabel);

            var tradeOffersLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            tradeOffersLayout.SetBinding(BindableLayout.ItemsSourceProperty, "TradeLandingPageVM.TradeOffers");
            BindableLayout.SetItemTemplate(tradeOffersLayout, new DataTemplate(CreateTradeOfferView));
            contentStack.Children.Add(tradeOffersLayout);

            scrollView.Content = contentStack;
            mainGrid.Children.Add(scrollView);

            var proposeTradeButton = new Button
            {
                Text = "Propose Trade",
                Style = (Style)Application.Current.Resources["GreenOutlineButton"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(10, 0, 10, 40)
            };
            Grid.SetRow(proposeTradeButton, 1);
            proposeTradeButton.SetBinding(Button.CommandProperty, "CreateTradeOfferCommand");
            proposeTradeButton.SetBinding(VisualElement.IsVisibleProperty, "ShowCreateTradeOfferButton");
            mainGrid.Children.Add(proposeTradeButton);

            Content = mainGrid;
        }
    }
}
