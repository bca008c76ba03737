/*
 * Builds the drop-player page in code: a header, a count of players to drop, a tappable roster
 * list, and a submit button bound to view-model commands.
 */
using Guillotine.Controls;
using Guillotine.ViewModels;
using System;
using System.Linq;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class TradeDropPlayerPage : ContentPage
    {
        /// <summary>
        /// Row templates bind commands with source set to the page, so they run on the page's view
        /// model and receive the tapped row's item as parameter.
        /// </summary>
        private void InitializeComponent()
        {
            ResourceDictionary appResources = Application.Current.Resources;

            GuillotineTradeDropPlayerPage = this;
            SetValue(Shell.PresentationModeProperty, PresentationMode.NotAnimated);
            SetValue(Shell.NavBarIsVisibleProperty, false);
            SetValue(Shell.TabBarIsVisibleProperty, false);
            this.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, appResources["BackgroundColorLight"], appResources["BackgroundColorDark"]);
            SetValue(Shell.FlyoutBehaviorProperty, FlyoutBehavior.Disabled);
            SetValue(BindableObject.BindingContextProperty, new TradeDropPlayerViewModel());

            EventToCommandBehavior appearingBehavior = new EventToCommandBehavior();
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("PageAppearingCommand"));
            appearingBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "Appearing");
            Behaviors.Add(appearingBehavior);

            OnPlatform<Thickness> pagePadding = new OnPlatform<Thickness>();
            pagePadding.iOS = new Thickness(0.0, 50.0, 0.0, 0.0);
            pagePadding.Default = new Thickness(0.0, 0.0, 0.0, 0.0);
            Padding = pagePadding;

            Grid rootGrid = new Grid();
            rootGrid.RowSpacing = 0.0;
            rootGrid.ColumnSpacing = 0.0;
            rootGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            rootGrid.VerticalOptions = LayoutOptions.FillAndExpand;
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            Grid headerGrid = new Grid();
            Grid.SetRow(headerGrid, 0);
            Grid.SetColumn(headerGrid, 0);
            headerGrid.Padding = new Thickness(10.0, 0.0, 10.0, 0.0);
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

            ImageButton backButton = new ImageButton();
            Grid.SetColumn(backButton, 0);
            Grid.SetRow(backButton, 0);
            backButton.SetBinding(ImageButton.CommandProperty, new Binding("BackCommand"));
            backButton.SetOnAppTheme<ImageSource>(ImageButton.SourceProperty, "fl_icon_ArrowLeft_Light.png", "fl_icon_ArrowLeft_Dark.png");
            backButton.BackgroundColor = Color.Transparent;
            backButton.Margin = new Thickness(0.0, 12.0, 0.0, 10.0);
            backButton.HorizontalOptions = LayoutOptions.Start;
            backButton.VerticalOptions = LayoutOptions.FillAndExpand;
            headerGrid.Children.Add(backButton);

            Label titleLabel = new Label();
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 1);
            titleLabel.Text = "DROP PLAYER";
            titleLabel.Style = (Style)appResources["HeaderTitle"];
            titleLabel.VerticalOptions = LayoutOptions.Center;
            headerGrid.Children.Add(titleLabel);
            rootGrid.Children.Add(headerGrid);

            Frame containerFrame = new Frame();
            Grid.SetRow(containerFrame, 1);
            containerFrame.Style = (Style)appResources["ContainerFrame"];
            containerFrame.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
            containerFrame.Padding = new Thickness(0.0, 25.0, 0.0, 0.0);

            StackLayout frameStack = new StackLayout();
            frameStack.VerticalOptions = LayoutOptions.FillAndExpand;
            frameStack.HorizontalOptions = LayoutOptions.FillAndExpand;

            ScrollView outerScrollView = new ScrollView();
            outerScrollView.Padding = new Thickness(5.0, 0.0, 5.0, 0.0);
            outerScrollView.HorizontalOptions = LayoutOptions.FillAndExpand;
            outerScrollView.VerticalOptions = LayoutOptions.FillAndExpand;

            Grid contentGrid = new Grid();
            contentGrid.Padding = new Thickness(0.0, 0.0, 0.0, 10.0);
            contentGrid.RowSpacing = 0.0;
            contentGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            contentGrid.VerticalOptions = LayoutOptions.FillAndExpand;
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

            StackLayout contentStack = new StackLayout();
            contentStack.Spacing = 2.0;
            Grid.SetRow(contentStack, 0);
            Grid.SetColumn(contentStack, 0);
            contentStack.HorizontalOptions = LayoutOptions.FillAndExpand;
            contentStack.VerticalOptions = LayoutOptions.FillAndExpand;

            Label instructionLabel = new Label();
            instructionLabel.FontSize = 14;
            instructionLabel.Padding = new Thickness(5.0, 5.0, 5.0, 0.0);
            Span introSpan = new Span();
            introSpan.Text = "To allow this trade to go through you must select ";
            Span countSpan = new Span();
            countSpan.SetBinding(Span.TextProperty, new Binding("DropPlayerPageVM.NumPlayersToDrop"));
            countSpan.FontAttributes = FontAttributes.Bold;
            countSpan.FontSize = 18;
            countSpan.TextColor = (Color)appResources["Red1"];
            Span outroSpan = new Span();
            outroSpan.Text = " player(s) to drop from your roster.";
            FormattedString instructionText = new FormattedString();
            instructionText.Spans.Add(introSpan);
            instructionText.Spans.Add(countSpan);
            instructionText.Spans.Add(outroSpan);
            instructionLabel.FormattedText = instructionText;
            contentStack.Children.Add(instructionLabel);

            BoxView separator = new BoxView();
            separator.Margin = new Thickness(-10.0, 3.0, -10.0, 3.0);
            separator.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, appResources["SystemGray4Light"], appResources["SystemGray4Dark"]);
            separator.HeightRequest = 1.0;
            contentStack.Children.Add(separator);

            ScrollView rosterScrollView = new ScrollView();
            rosterScrollView.Orientation = ScrollOrientation.Horizontal;
            rosterScrollView.Margin = new Thickness(0.0, 5.0, 0.0, 0.0);
            rosterScrollView.HorizontalOptions = LayoutOptions.FillAndExpand;
            rosterScrollView.VerticalOptions = LayoutOptions.FillAndExpand;

            StackLayout rosterContainer = new StackLayout();
            rosterContainer.Spacing = 5.0;
            rosterContainer.Padding = new Thickness(5.0, 5.0, 5.0, 0.0);
            rosterContainer.VerticalOptions = LayoutOptions.FillAndExpand;
            rosterContainer.HorizontalOptions = LayoutOptions.FillAndExpand;

            StackLayout rosterList = new StackLayout();
            rosterList.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Roster"));
            rosterList.Spacing = 1.0;
            rosterList.HorizontalOptions = LayoutOptions.FillAndExpand;
            rosterList.Padding = new Thickness(0.0, 0.0, 0.0, 60.0);

            DataTemplate rosterItemTemplate = new DataTemplate(() =>
            {
                Label playerInfoLabel = new Label();
                playerInfoLabel.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, appResources["SystemGray4Light"], appResources["SystemGray4Dark"]);
                playerInfoLabel.Padding = new Thickness(4.0, 8.0, 4.0, 8.0);
                playerInfoLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                playerInfoLabel.VerticalOptions = LayoutOptions.FillAndExpand;
                playerInfoLabel.SetBinding(Label.TextProperty, "FullName");

                CircularProgressBar progressBar = new CircularProgressBar();
                progressBar.SetValue(CircularProgressBar.StartAngleProperty, 270);
                progressBar.SetValue(CircularProgressBar.ProgressColorProperty, appResources["White1"]);
                progressBar.SetValue(CircularProgressBar.ProgressProperty, 0);
                progressBar.SetValue(CircularProgressBar.ProgressBackgroundColorProperty, appResources["ProgressBarGray"]);
                progressBar.SetValue(CircularProgressBar.TextColorProperty, appResources["BlackWhite"]);
                progressBar.SetBinding(CircularProgressBar.HiddenProperty, "HideProgressBar");
                progressBar.SetBinding(CircularProgressBar.TextProperty, "ProgressValues");
                progressBar.SetBinding(CircularProgressBar.ProgressProperty, "ProgressValue");
                progressBar.SetBinding(CircularProgressBar.ProgressColorProperty, "ProgressBarColor");

                EventToCommandBehavior progressTappedBehavior = new EventToCommandBehavior();
                progressTappedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("BindingContext.ProgressBarModalCommand", source: this));
                progressTappedBehavior.SetBinding(EventToCommandBehavior.CommandParameterProperty, new Binding("."));
                progressTappedBehavior.EventName = "Tapped";
                progressBar.Behaviors.Add(progressTappedBehavior);

                TapGestureRecognizer selectPlayerTap = new TapGestureRecognizer();
                selectPlayerTap.NumberOfTapsRequired = 1;
                selectPlayerTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.AddPlayerToTradeOfferDropListCommand", source: this));
                selectPlayerTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                StackLayout itemLayout = new StackLayout
                {
                    Padding = new Thickness(5.0, 3.0, 5.0, 3.0),
                    Spacing = 0.0,
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    BackgroundColor = Color.Transparent
                };
                itemLayout.GestureRecognizers.Add(selectPlayerTap);
                itemLayout.Children.Add(playerInfoLabel);
                itemLayout.Children.Add(progressBar);
                return itemLayout;
            });
            BindableLayout.SetItemTemplate(rosterList, rosterItemTemplate);

            rosterContainer.Children.Add(rosterList);
            rosterScrollView.Content = rosterContainer;
            contentStack.Children.Add(rosterScrollView);
            contentGrid.Children.Add(contentStack);
            outerScrollView.Content = contentGrid;
            frameStack.Children.Add(outerScrollView);

            Button setDropPlayersButton = new Button();
            Grid.SetRow(setDropPlayersButton, 1);
            setDropPlayersButton.SetBinding(Button.CommandProperty, new Binding("SetDropPlayersCommand"));
            setDropPlayersButton.Text = "SET DROP PLAYERS";
            setDropPlayersButton.Margin = new Thickness(10.0, 0.0, 10.0, 40.0);
            setDropPlayersButton.HorizontalOptions = LayoutOptions.FillAndExpand;
            setDropPlayersButton.VerticalOptions = LayoutOptions.End;
            setDropPlayersButton.Style = (Style)appResources["BlueButton"];
            frameStack.Children.Add(setDropPlayersButton);

            containerFrame.Content = frameStack;
            rootGrid.Children.Add(containerFrame);
            Content = rootGrid;
        }
    }
}
