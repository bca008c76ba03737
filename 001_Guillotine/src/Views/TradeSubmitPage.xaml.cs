/*
 * Builds the trade review page in code and binds it to a new TradeSubmitViewModel. Player lists,
 * FAAB amounts, the drop list and the submit and cancel buttons all bind to that view model by
 * property path.
 */
using Guillotine.ViewModels;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TradeSubmitPage : ContentPage
    {
        public TradeSubmitPage()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            GuillotineTradeSubmitPage = this;

            Shell.SetPresentationMode(this, PresentationMode.NotAnimated);
            Shell.SetNavBarIsVisible(this, false);
            Shell.SetTabBarIsVisible(this, false);

            this.SetAppThemeColor(VisualElement.BackgroundColorProperty, Resource<Color>("BackgroundColorLight"), Resource<Color>("BackgroundColorDark"));

            Shell.SetFlyoutBehavior(this, FlyoutBehavior.Disabled);
            BindingContext = new TradeSubmitViewModel();

            var appearingBehavior = new EventToCommandBehavior();
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageAppearingCommand");
            appearingBehavior.EventName = "Appearing";
            Behaviors.Add(appearingBehavior);

            Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 50, 0, 0) : new Thickness(0, 0, 0, 0);

            var layoutGrid = new Grid
            {
                RowSpacing = 20,
                ColumnSpacing = 0,
                Padding = new Thickness(5, 0, 5, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            layoutGrid.RowDefinitions.Add(new RowDefinition { Height = 40 });
            layoutGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Header with back button and title
            var headerGrid = new Grid { Padding = new Thickness(10, 0, 10, 0) };
            Grid.SetRow(headerGrid, 0);
            Grid.SetColumn(headerGrid, 0);
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = 40 });

            var backButton = new ImageButton();
            Grid.SetColumn(backButton, 0);
            Grid.SetRow(backButton, 0);
            backButton.SetBinding(ImageButton.CommandProperty, "BackCommand");
            backButton.SetOnAppTheme<ImageSource>(ImageButton.SourceProperty, "fl_icon_ArrowLeft_Light.png", "fl_icon_ArrowLeft_Dark.png");
            backButton.BackgroundColor = Color.Transparent;
            backButton.Margin = new Thickness(0, 12, 0, 10);
            backButton.HorizontalOptions = LayoutOptions.Start;
            backButton.VerticalOptions = LayoutOptions.FillAndExpand;
            headerGrid.Children.Add(backButton);

            var titleLabel = new Label
            {
                Text = " REVIEW TRADE",
                Style = Resource<Style>("HeaderTitle"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 1);
            headerGrid.Children.Add(titleLabel);
            layoutGrid.Children.Add(headerGrid);

            // Trade details
            var containerFrame = new Frame
            {
                Style = Resource<Style>("ContainerFrame"),
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0, 25, 0, 0)
            };
            Grid.SetRow(containerFrame, 1);

            var frameStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var contentScroll = new ScrollView
            {
                Padding = new Thickness(5, 0, 5, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var contentGrid = new Grid
            {
                Padding = new Thickness(0, 0, 0, 50),
                RowSpacing = 20,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var content = new StackLayout
            {
                Spacing = 5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(content, 0);
            Grid.SetColumn(content, 0);

            var tradingWithLabel = new Label
            {
                Padding = new Thickness(5, 5, 5, 0),
                IsVisible = true,
                FontSize = 16,
                LineBreakMode = LineBreakMode.WordWrap
            };
            var otherTeamSpan = new Span();
            otherTeamSpan.SetBinding(Span.TextProperty, "CreateTradeOfferPageVM.OtherTeamName");
            otherTeamSpan.FontAttributes = FontAttributes.Bold;
            otherTeamSpan.FontSize = 16;
            var tradingWithText = new FormattedString();
            tradingWithText.Spans.Add(new Span { Text = "Trading With: " });
            tradingWithText.Spans.Add(otherTeamSpan);
            tradingWithLabel.FormattedText = tradingWithText;
            content.Children.Add(tradingWithLabel);

            content.Children.Add(CreateSeparator());

            // Players received
            var receivedScroll = new ScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var receivedStack = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var receivedHeaderGrid = new Grid
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            receivedHeaderGrid.RowDefinitions.Add(new RowDefinition { Height = 24 });
            receivedHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 44 });
            receivedHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            var receivingLabel = new Label
            {
                Text = "RECEIVING",
                Style = Resource<Style>("TableHeader"),
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(receivingLabel, 0);
            Grid.SetColumnSpan(receivingLabel, 2);
            receivedHeaderGrid.Children.Add(receivingLabel);
            receivedStack.Children.Add(receivedHeaderGrid);

            var receivedList = new StackLayout();
            receivedList.SetBinding(BindableLayout.ItemsSourceProperty, "PlayersReceivedByOfferingTeam");
            receivedList.Spacing = 1;
            receivedList.HorizontalOptions = LayoutOptions.FillAndExpand;
            var receivedTemplateLoader = new RosteredPlayerTemplate { root = this };
            var receivedTemplate = new DataTemplate(receivedTemplateLoader.LoadDataTemplate);
            receivedTemplateLoader.parentValues = new object[]
            {
                receivedTemplate, receivedList, receivedStack, receivedScroll, content,
                contentGrid, contentScroll, frameStack, containerFrame, layoutGrid, this
            };
            BindableLayout.SetItemTemplate(receivedList, receivedTemplate);
            receivedStack.Children.Add(receivedList);
            receivedScroll.Content = receivedStack;
            content.Children.Add(receivedScroll);

            var faabReceivedLabel = new Label
            {
                Padding = new Thickness(5, 5, 5, 0),
                IsVisible = true,
                FontSize = 16
            };
            var faabReceivedSpan = new Span();
            faabReceivedSpan.SetBinding(Span.TextProperty, new Binding("CurrentTradeOffer.FAABDollarsTradedAwayByOtherTeam", stringFormat: "{0:C0}"));
            faabReceivedSpan.FontAttributes = FontAttributes.Bold;
            faabReceivedSpan.FontSize = 16;
            var faabReceivedText = new FormattedString();
            faabReceivedText.Spans.Add(new Span { Text = "FAAB Dollars Received: " });
            faabReceivedText.Spans.Add(faabReceivedSpan);
            faabReceivedLabel.FormattedText = faabReceivedText;
            content.Children.Add(faabReceivedLabel);

            content.Children.Add(CreateSeparator());

            // Players sent away
            var sentScroll = new ScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var sentStack = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var sentHeaderGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
            sentHeaderGrid.RowDefinitions.Add(new RowDefinition { Height = 24 });
            sentHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 44 });
            sentHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            var sendingLabel = new Label
            {
                Text = "SENDING AWAY",
                Style = Resource<Style>("TableHeader"),
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(sendingLabel, 0);
            Grid.SetColumnSpan(sendingLabel, 2);
            sentHeaderGrid.Children.Add(sendingLabel);
            sentStack.Children.Add(sentHeaderGrid);

            var sentList = new StackLayout();
            sentList.SetBinding(BindableLayout.ItemsSourceProperty, "PlayersTradedAwayByOfferingTeam");
            sentList.Spacing = 1;
            sentList.HorizontalOptions = LayoutOptions.FillAndExpand;
            var sentTemplateLoader = new RosteredPlayerTemplate { root = this };
            var sentTemplate = new DataTemplate(sentTemplateLoader.LoadDataTemplate);
            sentTemplateLoader.parentValues = new object[]
            {
                sentTemplate, sentList, sentStack, sentScroll, content,
                contentGrid, contentScroll, frameStack, containerFrame, layoutGrid, this
            };
            BindableLayout.SetItemTemplate(sentList, sentTemplate);
            sentStack.Children.Add(sentList);
            sentScroll.Content = sentStack;
            content.Children.Add(sentScroll);

            // Drop list
            var dropGrid = new Grid();
            dropGrid.SetBinding(VisualElement.IsVisibleProperty, "CurrentTradeOffer.ShowDropList");
            dropGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            dropGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            dropGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });
            dropGrid.RowDefinitions.Add(new RowDefinition { Height = 40 });
            dropGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var dropLabel = new Label
            {
                Padding = new Thickness(5, 5, 5, 0),
                FontSize = 16
            };
            Grid.SetRowSpan(dropLabel, 2);
            Grid.SetColumn(dropLabel, 0);
            var dropListSpan = new Span();
            dropListSpan.SetBinding(Span.TextProperty, new Binding("CurrentTradeOffer.DropListLabel", stringFormat: "{0:C0}"));
            dropListSpan.FontAttributes = FontAttributes.Bold;
            dropListSpan.FontSize = 16;
            var dropText = new FormattedString();
            dropText.Spans.Add(new Span { Text = "Dropping: " });
            dropText.Spans.Add(dropListSpan);
            dropLabel.FormattedText = dropText;
            dropGrid.Children.Add(dropLabel);

            var editDropListFrame = new Frame
            {
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 40,
                WidthRequest = 40,
                Padding = new Thickness(12, 12, 12, 12),
                CornerRadius = 20
            };
            Grid.SetRow(editDropListFrame, 0);
            Grid.SetColumn(editDropListFrame, 1);
            var editDropListTap = new TapGestureRecognizer();
            editDropListTap.SetBinding(TapGestureRecognizer.CommandProperty, "EditDropListCommand");
            editDropListFrame.GestureRecognizers.Add(editDropListTap);

            var editDropListButton = new ImageButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Source = "icon_faab_edit.png",
                BackgroundColor = Color.Transparent
            };
            editDropListButton.SetBinding(ImageButton.CommandProperty, "EditDropListCommand");
            editDropListFrame.Content = editDropListButton;
            dropGrid.Children.Add(editDropListFrame);
            content.Children.Add(dropGrid);

            var faabSentLabel = new Label
            {
                Padding = new Thickness(5, 5, 5, 0),
                IsVisible = true,
                FontSize = 16
            };
            var faabSentSpan = new Span();
            faabSentSpan.SetBinding(Span.TextProperty, new Binding("CurrentTradeOffer.FAABDollarsTradedAwayByOfferingTeam", stringFormat: "{0:C0}"));
            faabSentSpan.FontAttributes = FontAttributes.Bold;
            faabSentSpan.FontSize = 16;
            var faabSentText = new FormattedString();
            faabSentText.Spans.Add(new Span { Text = "FAAB Dollars Trading Away: " });
            faabSentText.Spans.Add(faabSentSpan);
            faabSentLabel.FormattedText = faabSentText;
            content.Children.Add(faabSentLabel);

            content.Children.Add(CreateSeparator());

            // Actions
            var submitButton = new Button();
            submitButton.SetBinding(Button.CommandProperty, "SubmitCommand");
            submitButton.Text = "Submit Offer";
            submitButton.HorizontalOptions = LayoutOptions.FillAndExpand;
            submitButton.Style = Resource<Style>("BlueButton");
            submitButton.Margin = new Thickness(10, 10, 10, 10);
            content.Children.Add(submitButton);

            var cancelButton = new Button();
            cancelButton.SetBinding(Button.CommandProperty, "CancelTradeCommand");
            cancelButton.Text = "Cancel Trade";
            cancelButton.HorizontalOptions = LayoutOptions.FillAndExpand;
            cancelButton.Style = Resource<Style>("NeutralButton");
            cancelButton.Margin = new Thickness(10, 0, 10, 10);
            content.Children.Add(cancelButton);

            var noteLabel = new Label
            {
                FontSize = 15,
                Text = "NOTE: if this trade includes any players who are already locked then the trade won't be processed until Tuesday morning.",
                Margin = new Thickness(10, 0, 10, 20)
            };
            content.Children.Add(noteLabel);

            contentGrid.Children.Add(content);
            contentScroll.Content = contentGrid;
            frameStack.Children.Add(contentScroll);
            containerFrame.Content = frameStack;
            layoutGrid.Children.Add(containerFrame);
            Content = layoutGrid;
        }

        private static BoxView CreateSeparator()
        {
            var separator = new BoxView { Margin = new Thickness(-10, 3, -10, 3) };
            separator.SetAppThemeColor(VisualElement.BackgroundColorProperty, Resource<Color>("SystemGray4Light"), Resource<Color>("SystemGray4Dark"));
            separator.HeightRequest = 1;
            return separator;
        }

        private static T Resource<T>(string key)
        {
            // A missing key or a value of the wrong type throws here.
            return (T)Application.Current.Resources[key];
        }
    }
}
