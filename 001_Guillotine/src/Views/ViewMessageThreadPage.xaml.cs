/*
 * Builds the message thread page in code: header, scrolling opening post with bound replies, and a
 * reply entry whose Submit runs SubmitReplyCommand.
 */
using Guillotine.Models;
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Syncfusion.DataSource.Extensions;
using System;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class ViewMessageThreadPage : ContentPage
    {
        /// <summary>
        /// Binds to a new ViewMessageThreadViewModel; iOS adds 40 top and 90 bottom padding, and on
        /// Android the main grid is 15 shorter than the page.
        /// </summary>
        private void InitializeComponent()
        {
            GuillotineViewMessageThreadPage = this;

            Shell.SetFlyoutBehavior(this, FlyoutBehavior.Disabled);
            Shell.SetNavBarIsVisible(this, false);
            Shell.SetTabBarIsVisible(this, true);
            BindingContext = new ViewMessageThreadViewModel();

            var appearingBehavior = new EventToCommandBehavior { EventName = "Appearing" };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("PageAppearingCommand"));
            Behaviors.Add(appearingBehavior);

            Padding = Device.RuntimePlatform == Device.iOS
                ? new Thickness(0, 40, 0, 90)
                : new Thickness(0, 0, 0, 0);

            var rootLayout = new RelativeLayout();

            var backgroundImage = new Image { Aspect = Aspect.AspectFill };
            backgroundImage.SetBinding(Image.SourceProperty, new Binding("BackgroundImageSourceFile"));
            rootLayout.Children.Add(backgroundImage,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));

            var mainGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(5, 0, 5, 0)
            };
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(66) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(4) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(90) });

            // Header
            var headerGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
            Grid.SetRow(headerGrid, 0);
            Grid.SetColumn(headerGrid, 0);

            var headerInnerGrid = new Grid();
            headerInnerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(42) });
            headerInnerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerInnerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(42) });

            var backButton = new ImageButton
            {
                Source = ImageSource.FromFile("icon_back.png"),
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0, 10, 0, 10),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(backButton, 0);
            Grid.SetRow(backButton, 0);
            backButton.SetBinding(ImageButton.CommandProperty, new Binding("BackCommand"));
            headerInnerGrid.Children.Add(backButton);

            var titleLabel = new Label
            {
                Text = "League Messages",
                Style = (Style)Application.Current.Resources["HeaderTitle"]
            };
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 1);
            headerInnerGrid.Children.Add(titleLabel);

            headerGrid.Children.Add(headerInnerGrid);
            mainGrid.Children.Add(headerGrid);

            // Thread
            var messageFrame = new Frame
            {
                CornerRadius = 10f,
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, 10, 0, -5),
                Padding = new Thickness(5, 3, 5, 15)
            };
            Grid.SetRow(messageFrame, 1);
            Grid.SetColumn(messageFrame, 0);

            var scrollView = new ScrollView { Orientation = ScrollOrientation.Vertical };
            var contentLayout = new StackLayout();

            var boardTitleLabel = new Label
            {
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                IsVisible = true
            };
            boardTitleLabel.SetBinding(Label.TextProperty, new Binding("LeagueMessageThreadPageVM.MessageBoardTitle"));
            boardTitleLabel.SetBinding(Label.TextColorProperty, new Binding("LeagueMessageThreadPageVM.MessageBoardTextColor"));
            contentLayout.Children.Add(boardTitleLabel);

            var tableHeaderGrid = new Grid
            {
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(5, 5, 5, 0),
                RowSpacing = 2
            };
            tableHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
            tableHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var dateHeaderLabel = new Label
            {
                Text = "DATE",
                Style = (Style)Application.Current.Resources["TableHeader"],
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(dateHeaderLabel, 0);
            tableHeaderGrid.Children.Add(dateHeaderLabel);

            var messageHeaderLabel = new Label
            {
                Text = "MESSAGE",
                Style = (Style)Application.Current.Resources["TableHeader"],
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(messageHeaderLabel, 1);
            tableHeaderGrid.Children.Add(messageHeaderLabel);

            contentLayout.Children.Add(tableHeaderGrid);

            var openingMessageGrid = new Grid
            {
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(5, 5, 5, 0),
                RowSpacing = 2
            };
            openingMessageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80) });
            openingMessageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var dateLayout = new StackLayout { Spacing = 0 };
            Grid.SetColumn(dateLayout, 0);

            var messageDateLabel = new Label { Style = (Style)Application.Current.Resources["MessageDate"] };
            messageDateLabel.SetBinding(Label.TextProperty, new Binding("OpeningMessage.MessageDate", stringFormat: "{0:M/dd/yyyy}"));
            dateLayout.Children.Add(messageDateLabel);

            var messageTimeLabel = new Label { Style = (Style)Application.Current.Resources["MessageDate"] };
            messageTimeLabel.SetBinding(Label.TextProperty, new Binding("OpeningMessage.MessageDate", stringFormat: "{0:h:mm tt}"));
            dateLayout.Children.Add(messageTimeLabel);

            openingMessageGrid.Children.Add(dateLayout);

            var postLabel = new Label { Style = (Style)Application.Current.Resources["MessagePost"] };
            Grid.SetColumn(postLabel, 1);

            var postText = new FormattedString();

            var teamNameSpan = new Span
            {
                FontAttributes = FontAttributes.Italic,
                TextColor = (Color)Application.Current.Resources["Gray3"],
                FontSize = 14
            };
            teamNameSpan.SetBinding(Span.TextProperty, new Binding("OpeningMessage.TeamNameLabel"));
            postText.Spans.Add(teamNameSpan);

            var messageBodySpan = new Span
            {
                FontAttributes = FontAttributes.None,
                TextColor = (Color)Application.Current.Resources["Gray3"],
                FontSize = 14
            };
            messageBodySpan.SetBinding(Span.TextProperty, new Binding("OpeningMessage.MessageBody"));
            postText.Spans.Add(messageBodySpan);

            postLabel.FormattedText = postText;
            openingMessageGrid.Children.Add(postLabel);

            contentLayout.Children.Add(openingMessageGrid);

            var openingSeparator = new BoxView
            {
                Margin = new Thickness(0, 3, 0, 3),
                BackgroundColor = (Color)Application.Current.Resources["Gray7"],
                HeightRequest = 1
            };
            contentLayout.Children.Add(openingSeparator);

            // Replies
            var repliesLayout = new StackLayout();
            repliesLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Replies"));

            var replyTemplateLoader = new ReplyTemplateLoader();
            var replyTemplate = new DataTemplate(replyTemplateLoader.LoadDataTemplate);
            replyTemplateLoader.parentValues = new object[] { replyTemplate, repliesLayout, contentLayout, scrollView, messageFrame, mainGrid, rootLayout, this };
            replyTemplateLoader.root = this;
            BindableLayout.SetItemTemplate(repliesLayout, replyTemplate);

            var repliesSeparator = new BoxView
            {
                Margin = new Thickness(0, 3, 0, 3),
                BackgroundColor = (Color)Application.Current.Resources["Gray7"],
                HeightRequest = 1
            };
            repliesLayout.Children.Add(repliesSeparator);
            contentLayout.Children.Add(repliesLayout);

            scrollView.Content = contentLayout;
            messageFrame.Content = scrollView;
            mainGrid.Children.Add(messageFrame);

            var footerSeparator = new BoxView
            {
                Margin = new Thickness(-5, 3, -5, 0),
                BackgroundColor = (Color)Application.Current.Resources["Gray3"],
                HeightRequest = 1
            };
            Grid.SetRow(footerSeparator, 2);
            mainGrid.Children.Add(footerSeparator);

            // New reply
            var replyFrame = new Frame
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(-10, 0, -10, 0),
                Padding = new Thickness(15, 8, 15, 4)
            };
            Grid.SetRow(replyFrame, 3);

            var replyGrid = new Grid
            {
                Padding = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            replyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(22) });
            replyGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            replyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            replyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80) });

            var newPostLabel = new Label
            {
                Text = "Add New Post",
                TextColor = Color.Navy,
                FontSize = 18,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetRow(newPostLabel, 0);
            Grid.SetColumnSpan(newPostLabel, 2);
            replyGrid.Children.Add(newPostLabel);

            var replyEntry = new Entry
            {
                FontSize = 16,
                Placeholder = "Enter reply",
                PlaceholderColor = Color.FromHex("#AFAFAF"),
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(replyEntry, 1);
            Grid.SetColumn(replyEntry, 0);
            replyEntry.SetBinding(Entry.TextProperty, new Binding("MessageBody"));
            replyGrid.Children.Add(replyEntry);

            var submitButton = new Button
            {
                Text = "Submit",
                Style = (Style)Application.Current.Resources["ActionButton"],
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(8, 4, 8, 4),
                Padding = new Thickness(8, 6, 8, 6),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(submitButton, 1);
            Grid.SetColumn(submitButton, 1);
            submitButton.SetBinding(Button.CommandProperty, new Binding("SubmitReplyCommand"));
            replyGrid.Children.Add(submitButton);

            replyFrame.Content = replyGrid;
            mainGrid.Children.Add(replyFrame);

            rootLayout.Children.Add(mainGrid,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent =>
                    parent.Height + (Device.RuntimePlatform == Device.Android ? -15 : 0)));

            Content = rootLayout;
        }
    }
}
