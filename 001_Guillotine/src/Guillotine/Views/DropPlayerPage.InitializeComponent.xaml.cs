/*
 * Builds the drop-player overlay in code: a dimmed page whose top strip and close button run
 * CloseCommand, above a card listing the bound Roster.
 */
using Guillotine.ViewModels;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DropPlayerPage : ContentPage
    {
        public DropPlayerPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The page sets its own DropPlayerViewModel as BindingContext, so the command and Roster
        /// bindings below resolve against it.
        /// </summary>
        private void InitializeComponent()
        {
            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("GuillotineDropPlayerPage", this);
            if (StyleId == null)
                StyleId = "GuillotineDropPlayerPage";

            SetValue(Shell.PresentationModeProperty, PresentationMode.NotAnimated);
            BackgroundColor = new Color(0, 0, 0, 0.8);
            Shell.SetNavBarIsVisible(this, false);
            Shell.SetTabBarIsVisible(this, false);
            Shell.SetFlyoutBehavior(this, FlyoutBehavior.Disabled);
            BindingContext = new DropPlayerViewModel();

            var appearingBehavior = new EventToCommandBehavior { EventName = "Appearing" };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageAppearingCommand");
            Behaviors.Add(appearingBehavior);

            Padding = Device.RuntimePlatform == Device.iOS
                ? new Thickness(0, 50, 0, 0)
                : new Thickness(0);

            var rootGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(46) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var dismissArea = new Frame
            {
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(dismissArea, 0);
            var closeTapGesture = new TapGestureRecognizer();
            closeTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "CloseCommand");
            dismissArea.GestureRecognizers.Add(closeTapGesture);
            rootGrid.Children.Add(dismissArea);

            var closeButton = new ImageButton
            {
                Source = "card_button.png",
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 0, 10),
                WidthRequest = 60,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(closeButton, 0);
            closeButton.SetBinding(ImageButton.CommandProperty, "CloseCommand");
            rootGrid.Children.Add(closeButton);

            var cardFrame = new Frame
            {
                Padding = new Thickness(0),
                CornerRadius = 20,
                BackgroundColor = (Color)Application.Current.Resources["BlueBackground"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(cardFrame, 1);

            var cardGrid = new Grid
            {
                RowSpacing = 20,
                ColumnSpacing = 0,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(66) });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var headerGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(5, 10, 5, 0)
            };
            Grid.SetRow(headerGrid, 0);
            Grid.SetColumn(headerGrid, 0);

            var headerColumns = new Grid();
            headerColumns.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
            headerColumns.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerColumns.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

            var titleStack = new StackLayout
            {
                Spacing = 7,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(titleStack, 1);
            titleStack.Children.Add(new Image
            {
                Source = "icon_dropplayer_green.png",
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 5, 0, 5)
            });
            var titleLabel = new Label
            {
                Text = "Drop Player",
                Style = (Style)Application.Current.Resources["HeaderTitle"]
            };
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 1);
            titleStack.Children.Add(titleLabel);
            headerColumns.Children.Add(titleStack);
            headerGrid.Children.Add(headerColumns);
            cardGrid.Children.Add(headerGrid);

            var scrollView = new ScrollView
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(scrollView, 1);
            Grid.SetColumn(scrollView, 0);

            var scrollGrid = new Grid
            {
                Padding = new Thickness(0, 0, 0, 50),
                RowSpacing = 20,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var contentGrid = new Grid();
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(7) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var instructionLabel = new Label
            {
                Text = "Click the 'Drop' button to designate a player to be dropped.",
                Padding = new Thickness(5, 5, 5, 0),
                IsVisible = true
            };
            Grid.SetRow(instructionLabel, 0);
            Grid.SetColumn(instructionLabel, 0);
            contentGrid.Children.Add(instructionLabel);

            var separator = new BoxView
            {
                Margin = new Thickness(-10, 3, -10, 3),
                BackgroundColor = Color.FromHex("#142948"),
                HeightRequest = 1
            };
            Grid.SetRow(separator, 1);
            Grid.SetColumn(separator, 0);
            contentGrid.Children.Add(separator);

            var rosterStack = new StackLayout
            {
                Spacing = 5,
                Padding = new Thickness(0, 5, 0, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(rosterStack, 2);

            var tableHeader = new Grid
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(5, 0, 5, 0)
            };
            tableHeader.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            for (var i = 0; i < 7; i++)
                tableHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var headerTexts = new[] { "BYE", "PRK", "OPRK", "SRT%", "OWN%", "AVG", "LAST" };
            for (var column = 0; column < headerTexts.Length; column++)
            {
                var headerLabel = new Label
                {
                    Text = headerTexts[column],
                    Style = (Style)Application.Current.Resources["TableHeader"]
                };
                Grid.SetRow(headerLabel, 0);
                Grid.SetColumn(headerLabel, column);
                tableHeader.Children.Add(headerLabel);
            }
            rosterStack.Children.Add(tableHeader);

            var rosterList = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rosterList.SetBinding(BindableLayout.ItemsSourceProperty, "Roster");
            BindableLayout.SetItemTemplate(rosterList, new DataTemplate(CreateRosteredPlayerView));
            rosterStack.Children.Add(rosterList);

            contentGrid.Children.Add(rosterStack);
            scrollGrid.Children.Add(contentGrid);
            scrollView.Content = scrollGrid;
            cardGrid.Children.Add(scrollView);
            cardFrame.Content = cardGrid;
            rootGrid.Children.Add(cardFrame);

            Content = rootGrid;
        }
    }
}
