/*
 * Builds the teams page in code, with no XAML. InitializeComponent sets a new view model as the
 * binding context and wires the page's Appearing and Disappearing events to its commands. It then
 * assembles a header, a banner carousel and a scrolling panel of withdrawals, renewable leagues,
 * action buttons, live and chopped teams, and contest purchases, most of them bound by property
 * name to that view model. Static helpers read app-level resources and build the repeated buttons
 * and dashed lines.
 */
using Guillotine.Controls;
using Guillotine.ViewModels;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class MyTeamsPage : ContentPage
    {
        #region Controls
        ContentPage GuillotineMyTeamsPage;
        CarouselView MainCarouselView;
        IndicatorView MainCarouselIndicator;
        Frame feConnection;
        #endregion

        private void InitializeComponent()
        {
            GuillotineMyTeamsPage = this;
            NameScope.SetNameScope(this, new NameScope());
            NameScope.GetNameScope(this).RegisterName("GuillotineMyTeamsPage", this);

            Resources = new ResourceDictionary
            {
                { "ItemTappedEventArgsConverter", new ItemTappedEventArgsConverter() }
            };
            Shell.SetNavBarIsVisible(this, false);
            Shell.SetTabBarIsVisible(this, true);
            Shell.SetFlyoutBehavior(this, FlyoutBehavior.Disabled);
            Padding = new Thickness(0);
            BindingContext = new MyTeamsViewModel();

            var appearingBehavior = new EventToCommandBehavior { EventName = "Appearing" };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageAppearingCommand");
            Behaviors.Add(appearingBehavior);

            var disappearingBehavior = new EventToCommandBehavior { EventName = "Disappearing" };
            disappearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageDisappearingCommand");
            Behaviors.Add(disappearingBehavior);

            var mainGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 50, 0, 0) : new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(34) },
                    new RowDefinition { Height = GridLength.Star }
                }
            };

            var header = new HeaderView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(header, 0);
            mainGrid.Children.Add(header);

            MainCarouselIndicator = new IndicatorView
            {
                IndicatorColor = (Color)FindResource("Silver2"),
                SelectedIndicatorColor = (Color)FindResource("Green1"),
                IndicatorSize = 5,
                IndicatorsShape = IndicatorShape.Circle,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(MainCarouselIndicator, 1);

            MainCarouselView = new CarouselView
            {
                IsVisible = false,
                IndicatorView = MainCarouselIndicator,
                Loop = true,
                Margin = new Thickness(15, 20, 15, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = CreateBannerItemTemplate()
            };
            MainCarouselView.SetBinding(ItemsView.ItemsSourceProperty, "BannerItems");
            Grid.SetRow(MainCarouselView, 0);
            Grid.SetRowSpan(MainCarouselView, 2);
            mainGrid.Children.Add(MainCarouselView);

            var indicatorGrid = new Grid
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(80) },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(indicatorGrid, 1);

            var indicatorFrame = new Frame
            {
                HorizontalOptions = LayoutOptions.Fill,
                Padding = new Thickness(4),
                CornerRadius = 14,
                Content = MainCarouselIndicator
            };
            Grid.SetColumn(indicatorFrame, 1);
            indicatorGrid.Children.Add(indicatorFrame);
            mainGrid.Children.Add(indicatorGrid);

            var containerFrame = new Frame
            {
                Style = (Style)FindResource("ContainerFrame")
            };
            Grid.SetRow(containerFrame, 1);

            var containerGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = new GridLength(12) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(68) },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(containerGrid, 1);

            var scrollView = new ScrollView
            {
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRowSpan(scrollView, 2);
            Grid.SetColumnSpan(scrollView, 3);

            var withdrawalsRow = new RowDefinition();
            withdrawalsRow.SetBinding(RowDefinition.HeightProperty, "PendingWithdrawalRequestsListRowHeight");

            var scrollGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    withdrawalsRow,
                    new RowDefinition { Height = GridLength.Star }
                }
            };

            // Pending withdrawal requests
            var withdrawalsStack = new StackLayout
            {
                Margin = new Thickness(-3, 8, -3, 8),
                Padding = new Thickness(3, 3, 3, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(withdrawalsStack, 0);
            withdrawalsStack.SetBinding(VisualElement.IsVisibleProperty, "ShowPendingWithdrawalRequestsPanel");
            withdrawalsStack.SetBinding(BindableLayout.ItemsSourceProperty, "UsersWithdrawals");
            BindableLayout.SetItemTemplate(withdrawalsStack, new DataTemplate(LoadWithdrawalRequestTemplate));
            scrollGrid.Children.Add(withdrawalsStack);

            var contentStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 8, 0, 30),
                Spacing = 0
            };
            Grid.SetRow(contentStack, 1);

            // Renewable teams
            var renewableHeader = new Label
            {
                Text = "Renewable Teams",
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,
                Margin = new Thickness(10, 8, 0, 0)
            };
            renewableHeader.SetBinding(VisualElement.IsVisibleProperty, "ShowRenewablesLeaguesHeader");
            contentStack.Children.Add(renewableHeader);

            var renewableStack = new StackLayout
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0, 0, 0, 15)
            };
            renewableStack.SetBinding(BindableLayout.ItemsSourceProperty, "RenewableLeagues");
            BindableLayout.SetItemTemplate(renewableStack, CreateRenewableLeagueTemplate());
            contentStack.Children.Add(renewableStack);

            // Create / join actions
            var leagueActionsGrid = new Grid
            {
                Margin = new Thickness(0, 0, 0, 15),
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            leagueActionsGrid.SetBinding(VisualElement.IsVisibleProperty, "ShowLeagueCreateJoinActions");

            var createLeagueButton = CreateOutlineButton("Create Private League", "CreatePrivateLeagueCommand", new Thickness(10, 0, 5, 0));
            Grid.SetColumn(createLeagueButton, 0);
            leagueActionsGrid.Children.Add(createLeagueButton);

            var joinContestButton = CreateOutlineButton("Join Cash Contest", "JoinCashContestCommand", new Thickness(5, 0, 10, 0));
            Grid.SetColumn(joinContestButton, 1);
            leagueActionsGrid.Children.Add(joinContestButton);
            contentStack.Children.Add(leagueActionsGrid);

            // Payment actions
            var paymentActionsGrid = new Grid
            {
                Margin = new Thickness(0, 0, 0, 15),
                IsVisible = false,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            var paymentMethodsButton = CreateOutlineButton("Manage Payment Methods", "ShowManagePaymentMethodsPopupCommand", new Thickness(10, 0, 5, 0));
            Grid.SetColumn(paymentMethodsButton, 0);
            paymentActionsGrid.Children.Add(paymentMethodsButton);

            var addFundsButton = CreateOutlineButton("Add Funds", "ShowAddFundsPopupCommand", new Thickness(5, 0, 10, 0));
            Grid.SetColumn(addFundsButton, 1);
            paymentActionsGrid.Children.Add(addFundsButton);
            contentStack.Children.Add(paymentActionsGrid);

            // Live teams
            contentStack.Children.Add(new Label
            {
                Text = "My Teams",
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,
                Margin = new Thickness(10, 0, 0, 0)
            });

            var teamsStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0)
            };

            var teamsListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                SelectionMode = ListViewSelectionMode.None,
                HasUnevenRows = true,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = new DataTemplate(new LiveTeamRowLoader { parentValues = new object[] { this } }.LoadDataTemplate)
            };
            teamsListView.SetBinding(ListView.ItemsSourceProperty, new Binding("Teams", BindingMode.OneWay));
            teamsListView.SetBinding(VisualElement.HeightRequestProperty, "LiveTeamsListViewHeight");
            teamsStack.Children.Add(teamsListView);
            contentStack.Children.Add(teamsStack);

            // Chopped teams
            var choppedHeaderGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            choppedHeaderGrid.SetBinding(VisualElement.IsVisibleProperty, "ShowChoppedTeams");

            var leftChopLine = CreateChopLine();
            Grid.SetColumn(leftChopLine, 0);
            choppedHeaderGrid.Children.Add(leftChopLine);

            var choppedTitleStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(10, 5, 10, 5)
            };
            Grid.SetColumn(choppedTitleStack, 1);
            choppedTitleStack.Children.Add(new Image
            {
                Source = "icon_chopline.png",
                BackgroundColor = Color.Transparent
            });

            var choppedTitle = new Label
            {
                Text = "CHOPPED TEAMS",
                TextColor = (Color)FindResource("Red1"),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = 12
            };
            Grid.SetColumn(choppedTitle, 1);
            choppedTitleStack.Children.Add(choppedTitle);
            choppedHeaderGrid.Children.Add(choppedTitleStack);

            var rightChopLine = CreateChopLine();
            Grid.SetColumn(rightChopLine, 2);
            choppedHeaderGrid.Children.Add(rightChopLine);
            contentStack.Children.Add(choppedHeaderGrid);

            var choppedListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                SelectionMode = ListViewSelectionMode.None,
                SeparatorVisibility = SeparatorVisibility.Default,
                SeparatorColor = (Color)FindResource("SeparatorNavy"),
                HasUnevenRows = true,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = new DataTemplate(CreateMyTeamCell)
            };
            choppedListView.SetBinding(ListView.ItemsSourceProperty, new Binding("ChoppedTeams", BindingMode.OneWay));
            choppedListView.SetBinding(VisualElement.IsVisibleProperty, "ShowChoppedTeams");
            choppedListView.SetBinding(VisualElement.HeightRequestProperty, "ChoppedTeamsListViewHeight");
            contentStack.Children.Add(choppedListView);

            // Super chop contest purchases
            var superChopHeader = new Label
            {
                Text = "Super Chop Contest Purchases",
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,
                Margin = new Thickness(10, 15, 0, 0)
            };
            superChopHeader.SetBinding(VisualElement.HeightRequestProperty, "SuperChopContestPurchasesHeaderRowHeight");
            contentStack.Children.Add(superChopHeader);

            var superChopStack = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            superChopStack.SetBinding(BindableLayout.ItemsSourceProperty, "SuperChopContestPurchases");
            BindableLayout.SetItemTemplate(superChopStack, new DataTemplate(new ContestItemTemplate().LoadDataTemplate));
            contentStack.Children.Add(superChopStack);

            scrollGrid.Children.Add(contentStack);

            // Connection warning
            feConnection = new Frame
            {
                BackgroundColor = Color.Transparent,
                Opacity = 0,
                CornerRadius = 8,
                HeightRequest = 66,
                Margin = new Thickness(5, 50, 5, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    Text = "Your internet connection is unstable. App functionality will return when a connection is reestablished.",
                    FontSize = 16,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.Center
                }
            };
            scrollGrid.Children.Add(feConnection);

            scrollView.Content = scrollGrid;
            containerGrid.Children.Add(scrollView);

            var bottomFrame = new Frame
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 54,
                Margin = new Thickness(0, 0, 0, -50),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(bottomFrame, 1);
            Grid.SetColumn(bottomFrame, 1);
            bottomFrame.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                (Color)FindResource("BackgroundColorLight"),
                (Color)FindResource("BackgroundColorDark"));
            containerGrid.Children.Add(bottomFrame);

            containerFrame.Content = containerGrid;
            mainGrid.Children.Add(containerFrame);

            Content = mainGrid;
        }

        static object FindResource(string key)
        {
            // Only application-level resources are searched, so keys added to this page's own
            // Resources are not found here.
            return Application.Current.Resources[key];
        }

        static Brush FindBrushResource(string key)
        {
            var value = FindResource(key);
            // Color resources are wrapped in a SolidColorBrush, and any other value is cast to
            // Brush, so a resource that is neither throws InvalidCastException.
            return value is Color color ? new SolidColorBrush(color) : (Brush)value;
        }

        static Button CreateOutlineButton(string text, string commandPath, Thickness margin)
        {
            var button = new Button
            {
                Text = text,
                Style = (Style)FindResource("GreenOutlineButton"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = margin,
                Padding = new Thickness(0, 10, 0, 10)
            };
            button.SetBinding(Button.CommandProperty, commandPath);
            return button;
        }

        static Line CreateChopLine()
        {
            return new Line
            {
                X1 = 500,
                Stroke = FindBrushResource("Red1"),
                StrokeThickness = 3,
                StrokeDashArray = new DoubleCollection { 1, 1 },
                StrokeDashOffset = 6,
                VerticalOptions = LayoutOptions.Center
            };
        }
    }
}
