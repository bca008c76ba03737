/*
 * Builds the direct-message popup in code: a tap-to-close strip above a rounded panel showing the
 * other team's header, a bound message list and a send box.
 */
using Guillotine.ViewModels;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Syncfusion.ListView.XForms;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class LeagueChatDirectMessagePopup : PopupPage
    {
        private LeagueChatDirectMessagePopup GuillotineLeagueChatDirectMessagePopupPage;
        private SfListView sflvMessages;

        /// <summary>
        /// BindingContext is set before any binding is made, so each string path, such as
        /// "CloseCommand", resolves against the new LeagueChatDirectMessagePopupViewModel.
        /// </summary>
        void InitializeComponent()
        {
            GuillotineLeagueChatDirectMessagePopupPage = this;

            BackgroundColor = new Color(0d, 0d, 0d, 0.8d);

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

            BindingContext = new LeagueChatDirectMessagePopupViewModel();

            var appearingBehavior = new EventToCommandBehavior { EventName = "Appearing" };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageAppearingCommand");
            Behaviors.Add(appearingBehavior);

            var disappearingBehavior = new EventToCommandBehavior { EventName = "Disappearing" };
            disappearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageDisappearingCommand");
            Behaviors.Add(disappearingBehavior);

            Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0d, 20d, 0d, 0d) : new Thickness(0d);

            var rootGrid = new Grid
            {
                RowSpacing = 0d,
                ColumnSpacing = 0d,
                Padding = new Thickness(0d),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(46d) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var closeArea = new Frame
            {
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0d),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(closeArea, 0);
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, "CloseCommand");
            closeArea.GestureRecognizers.Add(closeTap);
            rootGrid.Children.Add(closeArea);

            var closeButton = new ImageButton
            {
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(0d, 0d, 0d, 10d),
                WidthRequest = 60d,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(closeButton, 0);
            closeButton.SetOnAppTheme<ImageSource>(ImageButton.SourceProperty, "fl_icon_ClosePopup_Light.png", "fl_icon_ClosePopup_Light.png");
            closeButton.SetBinding(ImageButton.CommandProperty, "CloseCommand");
            rootGrid.Children.Add(closeButton);

            var contentFrame = new Frame
            {
                Padding = new Thickness(0d, 10d, 0d, 10d),
                CornerRadius = 20f
            };
            Grid.SetRow(contentFrame, 1);
            var backgroundBrush = new LinearGradientBrush
            {
                StartPoint = new Point(0d, 0d),
                EndPoint = new Point(0d, 1d)
            };
            var topStop = new GradientStop { Offset = 0.4f };
            topStop.SetOnAppTheme(GradientStop.ColorProperty, (Color)Application.Current.Resources["SystemGray6Light"], (Color)Application.Current.Resources["SystemGray6Dark"]);
            backgroundBrush.GradientStops.Add(topStop);
            var bottomStop = new GradientStop { Offset = 1f };
            bottomStop.SetOnAppTheme(GradientStop.ColorProperty, (Color)Application.Current.Resources["SystemGray5Light"], (Color)Application.Current.Resources["SystemGray5Dark"]);
            backgroundBrush.GradientStops.Add(bottomStop);
            contentFrame.Background = backgroundBrush;

            var contentGrid = new Grid
            {
                RowSpacing = 0d,
                ColumnSpacing = 0d,
                Padding = new Thickness(5d, 0d, 5d, 0d),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100d) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(4d) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(99d) });

            var headerStack = new StackLayout
            {
                Spacing = 0d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(headerStack, 0);
            Grid.SetRow(headerStack, 0);

            var logoFrame = new Frame
            {
                Padding = new Thickness(0d),
                CornerRadius = 5f,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                IsClippedToBounds = true
            };
            logoFrame.SetBinding(VisualElement.IsVisibleProperty, "DirectMessageThread.ShowOtherTeamLogo");
            Grid.SetColumn(logoFrame, 0);
            logoFrame.SetOnAppTheme(Frame.BorderColorProperty, (Color)Application.Current.Resources["SystemGrayLight"], (Color)Application.Current.Resources["SystemGrayDark"]);
            var logoImage = new Image
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            logoImage.SetBinding(Image.SourceProperty, "DirectMessageThread.OtherTeamLogoUrl");
            logoFrame.Content = logoImage;
            headerStack.Children.Add(logoFrame);

            var initialsFrame = new Frame
            {
                Padding = new Thickness(0d),
                CornerRadius = 5f,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            initialsFrame.SetBinding(VisualElement.IsVisibleProperty, "DirectMessageThread.NoOtherTeamLogo");
            Grid.SetColumn(initialsFrame, 0);
            initialsFrame.SetOnAppTheme(Frame.BorderColorProperty, (Color)Application.Current.Resources["SystemGrayLight"], (Color)Application.Current.Resources["SystemGrayDark"]);
            var initialsLabel = new Label
            {
                FontSize = 16d,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            initialsLabel.SetBinding(Label.TextProperty, "DirectMessageThread.OtherTeamOwnerUserInitials");
            initialsFrame.Content = initialsLabel;
            headerStack.Children.Add(initialsFrame);

            var teamNameLabel = new Label();
            Grid.SetRow(teamNameLabel, 0);
            Grid.SetColumn(teamNameLabel, 1);
            teamNameLabel.SetBinding(Label.TextProperty, "DirectMessageThread.OtherTeamName");
            teamNameLabel.Style = (Style)Application.Current.Resources["HeaderTitle"];
            teamNameLabel.FontSize = 17d;
            teamNameLabel.VerticalOptions = LayoutOptions.Center;
            headerStack.Children.Add(teamNameLabel);

            contentGrid.Children.Add(headerStack);

            sflvMessages = new SfListView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0d, 10d, 0d, 0d),
                Padding = new Thickness(10d, 10d, 10d, 5d),
                AutoFitMode = AutoFitMode.DynamicHeight
            };
            Grid.SetRow(sflvMessages, 1);
            sflvMessages.SetBinding(SfListView.ItemsSourceProperty, "ChatMessages");
            sflvMessages.SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple;
            sflvMessages.ListViewCachingStrategy = Syncfusion.ListView.XForms.ListViewCachingStrategy.CreateNewTemplate;
            sflvMessages.ItemTemplate = CreateChatMessageTemplate();
            contentGrid.Children.Add(sflvMessages);

            var separator = new BoxView
            {
                Margin = new Thickness(-5d, 3d, -5d, 0d),
                HeightRequest = 1d
            };
            Grid.SetRow(separator, 2);
            separator.SetOnAppTheme(VisualElement.BackgroundColorProperty, (Color)Application.Current.Resources["SystemGrayLight"], (Color)Application.Current.Resources["SystemGrayDark"]);
            contentGrid.Children.Add(separator);

            var inputArea = new Grid
            {
                RowSpacing = 0d,
                ColumnSpacing = 0d,
                Padding = new Thickness(0d, 0d, 0d, 25d),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(inputArea, 3);
            inputArea.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3d) });
            inputArea.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            inputArea.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var inputFrame = new Frame
            {
                CornerRadius = 5f,
                Margin = new Thickness(5d, 12d, 5d, 16d),
                Padding = new Thickness(3d)
            };
            Grid.SetRow(inputFrame, 1);
            Grid.SetColumn(inputFrame, 0);
            inputFrame.SetOnAppTheme(Frame.BorderColorProperty, (Color)Application.Current.Resources["SystemGrayLight"], (Color)Application.Current.Resources["SystemGrayDark"]);

            var inputGrid = new Grid
            {
                ColumnSpacing = 0d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            inputGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            inputGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40d) });

            var messageEntry = new Entry();
            Grid.SetColumn(messageEntry, 0);
            messageEntry.SetBinding(Entry.TextProperty, "Message");
            messageEntry.FontSize = 14d;
            messageEntry.Placeholder = "Enter message";
            messageEntry.SetOnAppTheme(Entry.TextColorProperty, Color.Black, Color.White);
            messageEntry.BackgroundColor = Color.Transparent;
            messageEntry.SetOnAppTheme(Entry.PlaceholderColorProperty, (Color)Application.Current.Resources["SystemGrayLight"], (Color)Application.Current.Resources["SystemGrayDark"]);
            messageEntry.VerticalOptions = LayoutOptions.Center;
            messageEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
            inputGrid.Children.Add(messageEntry);

            var sendArea = new Frame
            {
                BackgroundColor = Color.Transparent,
                BorderColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true
            };
            Grid.SetColumn(sendArea, 1);
            var sendTap = new TapGestureRecognizer();
            sendTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddMessageCommand");
            sendArea.GestureRecognizers.Add(sendTap);
            inputGrid.Children.Add(sendArea);

            var sendButton = new ImageButton();
            sendButton.SetBinding(ImageButton.CommandProperty, "AddMessageCommand");
            sendButton.SetOnAppTheme<ImageSource>(ImageButton.SourceProperty, "fl_icon_SendMessage_Light.png", "fl_icon_SendMessage_Dark.png");
            Grid.SetColumn(sendButton, 1);
            sendButton.BackgroundColor = Color.Transparent;
            sendButton.Margin = new Thickness(10d, 0d, 5d, 0d);
            sendButton.VerticalOptions = LayoutOptions.Center;
            sendButton.HorizontalOptions = LayoutOptions.End;
            inputGrid.Children.Add(sendButton);

            inputFrame.Content = inputGrid;
            inputArea.Children.Add(inputFrame);
            contentGrid.Children.Add(inputArea);

            contentFrame.Content = contentGrid;
            rootGrid.Children.Add(contentFrame);

            Content = rootGrid;
        }
    }
}
