/*
 * Builds the chat popup in code, binding every control to a new view model; appearing and
 * disappearing events forward to its commands, and theme colors come from application resources.
 */
using Guillotine.Shared;
using Guillotine.ViewModels;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Syncfusion.ListView.XForms;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class DraftRoomChatPopup : PopupPage
    {
        private DraftRoomChatPopup GuillotineDraftRoomChatPopup;
        private SfListView sflvLeagueChatMessages;

        private void InitializeComponent()
        {
            GuillotineDraftRoomChatPopup = this;
            StyleId = "GuillotineDraftRoomChatPopup";
            Padding = new Thickness(0);

            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Bottom,
                PositionOut = MoveAnimationOptions.Bottom,
                DurationIn = 500,
                DurationOut = 300,
                EasingIn = Easing.SinOut,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };

            BindingContext = new DraftRoomChatPopupViewModel();

            var appearingBehavior = new EventToCommandBehavior { EventName = "Appearing" };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageAppearingCommand");
            Behaviors.Add(appearingBehavior);

            var disappearingBehavior = new EventToCommandBehavior { EventName = "Disappearing" };
            disappearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageDisappearingCommand");
            Behaviors.Add(disappearingBehavior);

            var rootGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0),
                HeightRequest = 800,
                WidthRequest = 800,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(46) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(4) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100) });

            var closeArea = new Frame
            {
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0),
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
                Margin = new Thickness(0, 0, 0, 10),
                WidthRequest = 60,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(closeButton, 0);
            closeButton.SetBinding(ImageButton.CommandProperty, "CloseCommand");
            closeButton.SetOnAppTheme(ImageButton.SourceProperty,
                ImageSource.FromFile("fl_icon_ClosePopup_Light.png"),
                ImageSource.FromFile("fl_icon_ClosePopup_Light.png"));
            rootGrid.Children.Add(closeButton);

            var backgroundFrame = new Frame
            {
                Margin = new Thickness(0, -1, 0, 0),
                Padding = new Thickness(0, 10, 0, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(backgroundFrame, 1);
            Grid.SetRowSpan(backgroundFrame, 3);
            var backgroundBrush = new LinearGradientBrush
            {
                StartPoint = new Point(0, 0),
                EndPoint = new Point(0, 1)
            };
            var upperStop = new GradientStop { Offset = 0.4f };
            upperStop.SetOnAppTheme(GradientStop.ColorProperty, GetColor("SystemGray6Light"), GetColor("SystemGray6Dark"));
            backgroundBrush.GradientStops.Add(upperStop);
            var lowerStop = new GradientStop { Offset = 1f };
            lowerStop.SetOnAppTheme(GradientStop.ColorProperty, GetColor("SystemGray5Light"), GetColor("SystemGray5Dark"));
            backgroundBrush.GradientStops.Add(lowerStop);
            backgroundFrame.Background = backgroundBrush;
            rootGrid.Children.Add(backgroundFrame);

            sflvLeagueChatMessages = new SfListView
            {
                StyleId = "sflvLeagueChatMessages",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 10, 0, 0),
                AutoFitMode = AutoFitMode.DynamicHeight,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                ListViewCachingStrategy = Syncfusion.ListView.XForms.ListViewCachingStrategy.CreateNewTemplate,
                ItemTemplate = CreateChatMessageTemplate()
            };
            sflvLeagueChatMessages.SetValue(Layout.PaddingProperty, new Thickness(10, 10, 10, 5));
            Grid.SetRow(sflvLeagueChatMessages, 1);
            sflvLeagueChatMessages.SetBinding(SfListView.ItemsSourceProperty, "LeagueChatMessages");
            rootGrid.Children.Add(sflvLeagueChatMessages);

            var divider = new BoxView
            {
                Margin = new Thickness(-5, 3, -5, 0),
                HeightRequest = 1
            };
            Grid.SetRow(divider, 2);
            divider.SetOnAppTheme(VisualElement.BackgroundColorProperty, GetColor("SystemGray4Light"), GetColor("SystemGray4Dark"));
            rootGrid.Children.Add(divider);

            var inputGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0, 0, 0, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(inputGrid, 3);
            inputGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3) });
            inputGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            inputGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var spacerFrame = new Frame { Margin = new Thickness(0, 0, 0, 2) };
            Grid.SetRow(spacerFrame, 0);
            inputGrid.Children.Add(spacerFrame);

            var messageFrame = new Frame
            {
                CornerRadius = 5,
                Margin = new Thickness(5, 12, 5, 16),
                Padding = new Thickness(3)
            };
            Grid.SetRow(messageFrame, 1);
            Grid.SetColumn(messageFrame, 0);
            messageFrame.SetOnAppTheme(Frame.BorderColorProperty, GetColor("SystemGray4Light"), GetColor("SystemGray4Dark"));

            var messageGrid = new Grid
            {
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            messageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            messageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(38) });

            var messageEntry = new Entry
            {
                FontSize = 14,
                Placeholder = "Enter message",
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(messageEntry, 0);
            messageEntry.SetBinding(Entry.TextProperty, "ChatMessage");
            messageEntry.SetOnAppTheme(Entry.PlaceholderColorProperty, GetColor("SystemGray4Light"), GetColor("SystemGray4Dark"));
            messageGrid.Children.Add(messageEntry);

            var sendButton = new ImageButton
            {
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 0, 5, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(sendButton, 1);
            sendButton.SetBinding(ImageButton.CommandProperty, "InsertChatMessageCommand");
            sendButton.SetOnAppTheme(ImageButton.SourceProperty,
                ImageSource.FromFile("fl_icon_SendMessage_Light.png"),
                ImageSource.FromFile("fl_icon_SendMessage_Dark.png"));
            messageGrid.Children.Add(sendButton);

            messageFrame.Content = messageGrid;
            inputGrid.Children.Add(messageFrame);
            rootGrid.Children.Add(inputGrid);

            Content = rootGrid;
        }

        private static Color GetColor(string key)
        {
            // A missing key makes the resource indexer throw, and a non-Color value fails the
            // cast.
            return (Color)Application.Current.Resources[key];
        }
    }
}
