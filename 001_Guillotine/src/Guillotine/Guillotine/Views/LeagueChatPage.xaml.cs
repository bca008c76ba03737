/*
 * Builds a chat page in code. View-model bindings switch between league chat and direct message
 * lists, and the message entry appears only with league chat.
 */
using Guillotine.ViewModels;
using Syncfusion.ListView.XForms;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeagueChatPage : ContentPage
    {
        private LeagueChatPage GuillotineLeagueChatPage;
        private SfListView sflvLeagueChatMessages;
        private SfListView sflvDirectMessages;

        public LeagueChatPage()
        {
            InitializeComponent();

            // Every binding set in InitializeComponent resolves against this view model once it is
            // assigned.
            BindingContext = new LeagueChatViewModel();

			switch (Device.RuntimePlatform)
			{
				case Device.iOS:
					this.Padding = new Thickness(0, 50, 0, 0);
					break;

				default:
					this.Padding = new Thickness(0, 0, 0, 0);
					break;
			}
		}

        private static T GetResource<T>(string key)
        {
            // Reads the app-wide resources rather than the page's own Resources, and a missing key
            // throws.
            return (T)Application.Current.Resources[key];
        }

        private void InitializeComponent()
        {
            GuillotineLeagueChatPage = this;

            Resources = new ResourceDictionary
            {
                { "ItemTappedEventArgsConverter", new ItemTappedEventArgsConverter() }
            };

            BackgroundColor = new Color(0, 0, 0, 0.800000011920929);
            Shell.SetNavBarIsVisible(this, false);
            Shell.SetTabBarIsVisible(this, false);
            Shell.SetFlyoutBehavior(this, FlyoutBehavior.Disabled);

            Appearing += ScrollToBottomOfChatMessages;
            var appearingBehavior = new EventToCommandBehavior { EventName = "Appearing" };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageAppearingCommand");
            Behaviors.Add(appearingBehavior);

            var disappearingBehavior = new EventToCommandBehavior { EventName = "Disappearing" };
            disappearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageDisappearingCommand");
            Behaviors.Add(disappearingBehavior);

            // Page layout
            var rootGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = 40 });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = 47 });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = 4 });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = 100 });

            // Header
            var headerGrid = new Grid { Padding = new Thickness(10, 0, 10, 0) };
            Grid.SetRow(headerGrid, 0);
            Grid.SetColumn(headerGrid, 0);
            headerGrid.SetOnAppTheme(VisualElement.BackgroundColorProperty, GetResource<Color>("BackgroundColorLight"), GetResource<Color>("BackgroundColorDark"));
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = 40 });

            var closeButton = new ImageButton
            {
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 12, 0, 10),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(closeButton, 0);
            Grid.SetRow(closeButton, 0);
            closeButton.SetBinding(ImageButton.CommandProperty, "CloseCommand");
            closeButton.SetOnAppTheme<ImageSource>(ImageButton.SourceProperty, "fl_icon_ArrowLeft_Light.png", "fl_icon_ArrowLeft_Dark.png");
            headerGrid.Children.Add(closeButton);

            var titleLabel = new Label
            {
                Text = "MESSAGES",
                Style = GetResource<Style>("HeaderTitle"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 1);
            headerGrid.Children.Add(titleLabel);

            rootGrid.Children.Add(headerGrid);

            // Background
            var backgroundBrush = new LinearGradientBrush
            {
                StartPoint = new Point(0, 0),
                EndPoint = new Point(0, 1)
            };
            var topStop = new GradientStop { Offset = 0.4f };
            topStop.SetOnAppTheme(GradientStop.ColorProperty, GetResource<Color>("SystemGray6Light"), GetResource<Color>("SystemGray6Dark"));
            backgroundBrush.GradientStops.Add(topStop);
            var bottomStop = new GradientStop { Offset = 1f };
            bottomStop.SetOnAppTheme(GradientStop.ColorProperty, GetResource<Color>("SystemGray5Light"), GetResource<Color>("SystemGray5Dark"));
            backgroundBrush.GradientStops.Add(bottomStop);

            var backgroundFrame = new Frame
            {
                Margin = new Thickness(0, -1, 0, 0),
                Padding = new Thickness(0, 10, 0, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Background = backgroundBrush
            };
            Grid.SetRow(backgroundFrame, 1);
            Grid.SetRowSpan(backgroundFrame, 4);
            rootGrid.Children.Add(backgroundFrame);

            // Menu
            var menuGrid = new Grid
            {
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(menuGrid, 1);
            Grid.SetColumn(menuGrid, 0);
            menuGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 10 });
            menuGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            menuGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 10 });
            menuGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            menuGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 10 });
            menuGrid.RowDefinitions.Add(new RowDefinition { Height = 30 });
            menuGrid.RowDefinitions.Add(new RowDefinition { Height = 3 });
            menuGrid.RowDefinitions.Add(new RowDefinition { Height = 1 });

            var leagueChatButton = new Button
            {
                Text = "LEAGUE CHAT",
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(leagueChatButton, 1);
            Grid.SetRow(leagueChatButton, 0);
            leagueChatButton.SetBinding(Button.CommandProperty, "ShowLeagueChatMessagesCommand");
            leagueChatButton.SetBinding(VisualElement.StyleProperty, "LeagueChatMenuButtonStyle");
            menuGrid.Children.Add(leagueChatButton);

            var directMessagesButton = new Button
            {
                Text = "DIRECT MESSAGES",
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(directMessagesButton, 3);
            Grid.SetRow(directMessagesButton, 0);
            directMessagesButton.SetBinding(Button.CommandProperty, "ShowDirectMessagesCommand");
            directMessagesButton.SetBinding(VisualElement.StyleProperty, "DirectMessagesMenuButtonStyle");
            menuGrid.Children.Add(directMessagesButton);

            var leagueChatUnderline = new Frame();
            Grid.SetColumn(leagueChatUnderline, 1);
            Grid.SetRow(leagueChatUnderline, 1);
            leagueChatUnderline.SetBinding(VisualElement.StyleProperty, "LeagueChatMenuUnderlineStyle");
            menuGrid.Children.Add(leagueChatUnderline);

            var directMessagesUnderline = new Frame();
            Grid.SetColumn(directMessagesUnderline, 3);
            Grid.SetRow(directMessagesUnderline, 1);
            directMessagesUnderline.SetBinding(VisualElement.StyleProperty, "DirectMessagesMenuUnderlineStyle");
            menuGrid.Children.Add(directMessagesUnderline);

            var menuSeparator = new BoxView
            {
                Margin = new Thickness(0, -3, 0, 3),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(menuSeparator, 2);
            Grid.SetColumnSpan(menuSeparator, 5);
            menuSeparator.SetOnAppTheme(VisualElement.BackgroundColorProperty, GetResource<Color>("SystemGray4Light"), GetResource<Color>("SystemGray4Dark"));
            menuGrid.Children.Add(menuSeparator);

            rootGrid.Children.Add(menuGrid);

            // League chat messages
            sflvLeagueChatMessages = new SfListView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 10, 0, 0),
                Padding = new Thickness(10, 10, 10, 5),
                AutoFitMode = AutoFitMode.DynamicHeight,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                ListViewCachingStrategy = Syncfusion.ListView.XForms.ListViewCachingStrategy.CreateNewTemplate,
                ItemTemplate = new DataTemplate(CreateChatMessageView)
            };
            Grid.SetRow(sflvLeagueChatMessages, 2);
            sflvLeagueChatMessages.SetBinding(VisualElement.IsVisibleProperty, "ShowLeagueChatMessages");
            sflvLeagueChatMessages.SetBinding(SfListView.ItemsSourceProperty, "LeagueChatMessages");
            rootGrid.Children.Add(sflvLeagueChatMessages);

            // Direct messages
            sflvDirectMessages = new SfListView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 10, 0, 0),
                Padding = new Thickness(10, 10, 10, 5),
                AutoFitMode = AutoFitMode.DynamicHeight,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                ListViewCachingStrategy = Syncfusion.ListView.XForms.ListViewCachingStrategy.CreateNewTemplate,
                ItemTemplate = new DataTemplate(LoadDirectMessageTemplate)
            };
            Grid.SetRow(sflvDirectMessages, 2);
            Grid.SetRowSpan(sflvDirectMessages, 3);
            sflvDirectMessages.SetBinding(VisualElement.IsVisibleProperty, "ShowDirectMessages");
            sflvDirectMessages.SetBinding(SfListView.ItemsSourceProperty, "DirectMessages");
            var itemTappedBehavior = new EventToCommandBehavior { EventName = "ItemTapped" };
            itemTappedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "ShowDirectMessageThreadCommand");
            sflvDirectMessages.Behaviors.Add(itemTappedBehavior);
            rootGrid.Children.Add(sflvDirectMessages);

            // Separator above the message entry
            var entrySeparator = new BoxView
            {
                Margin = new Thickness(-5, 3, -5, 0),
                HeightRequest = 1
            };
            Grid.SetRow(entrySeparator, 3);
            entrySeparator.SetBinding(VisualElement.IsVisibleProperty, "ShowLeagueChatMessages");
            entrySeparator.SetOnAppTheme(VisualElement.BackgroundColorProperty, GetResource<Color>("SystemGray4Light"), GetResource<Color>("SystemGray4Dark"));
            rootGrid.Children.Add(entrySeparator);

            // Message entry
            var entryGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0, 0, 0, 25),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(entryGrid, 4);
            entryGrid.SetBinding(VisualElement.IsVisibleProperty, "ShowLeagueChatMessages");
            entryGrid.RowDefinitions.Add(new RowDefinition { Height = 3 });
            entryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            entryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var spacerFrame = new Frame { Margin = new Thickness(0, 0, 0, 2) };
            Grid.SetRow(spacerFrame, 0);
            entryGrid.Children.Add(spacerFrame);

            var inputFrame = new Frame
            {
                CornerRadius = 5,
                Margin = new Thickness(5, 12, 5, 16),
                Padding = new Thickness(3, 3, 3, 3)
            };
            Grid.SetRow(inputFrame, 1);
            Grid.SetColumn(inputFrame, 0);
            inputFrame.SetOnAppTheme(Frame.BorderColorProperty, GetResource<Color>("SystemGray4Light"), GetResource<Color>("SystemGray4Dark"));

            var inputGrid = new Grid
            {
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            inputGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            inputGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });

            var messageEntry = new Entry
            {
                FontSize = 14,
                Placeholder = "Enter message",
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(messageEntry, 0);
            messageEntry.SetBinding(Entry.TextProperty, "Message");
            messageEntry.SetOnAppTheme(Entry.PlaceholderColorProperty, GetResource<Color>("SystemGray4Light"), GetResource<Color>("SystemGray4Dark"));
            inputGrid.Children.Add(messageEntry);

            var sendFrame = new Frame
            {
                BackgroundColor = Color.Transparent,
                BorderColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true
            };
            Grid.SetColumn(sendFrame, 1);
            var sendTapGesture = new TapGestureRecognizer();
            sendTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "AddLeagueChatMessageCommand");
            sendFrame.GestureRecognizers.Add(sendTapGesture);
            inputGrid.Children.Add(sendFrame);

            var sendButton = new ImageButton
            {
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(10, 0, 5, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            sendButton.SetBinding(ImageButton.CommandProperty, "AddLeagueChatMessageCommand");
            sendButton.SetOnAppTheme<ImageSource>(ImageButton.SourceProperty, "fl_icon_SendMessage_Light.png", "fl_icon_SendMessage_Dark.png");
            Grid.SetColumn(sendButton, 1);
            inputGrid.Children.Add(sendButton);

            inputFrame.Content = inputGrid;
            entryGrid.Children.Add(inputFrame);
            rootGrid.Children.Add(entryGrid);

            Content = rootGrid;
        }
    }
}
