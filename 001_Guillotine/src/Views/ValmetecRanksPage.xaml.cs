/*
 * Builds the rankings page in code, binding its title, position filters, visibility flags and
 * rankings list to a view model that also receives appearing and disappearing events.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Guillotine.ViewModels;
using Xamarin.CommunityToolkit.Behaviors;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ValmetecRanksPage : ContentPage
    {
        ValmetecRanksViewModel ViewModel { get; set; }
        public ValmetecRanksPage()
        {
			InitializeComponent();

            // Replaces the context set in InitializeComponent, so bindings resolve against the
            // instance kept in ViewModel.
            BindingContext = ViewModel = new ValmetecRanksViewModel();
        }

        private void InitializeComponent()
        {
            Shell.SetPresentationMode(this, PresentationMode.NotAnimated);
            BackgroundColor = (Color)Application.Current.Resources["BlueBackground"];
            Shell.SetNavBarIsVisible(this, false);
            Shell.SetTabBarIsVisible(this, false);
            Shell.SetFlyoutBehavior(this, FlyoutBehavior.Disabled);
            Title = "Valmetec Ranks";
            BindingContext = new ValmetecRanksViewModel();

            var appearingBehavior = new EventToCommandBehavior { EventName = "Appearing" };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageAppearingCommand");
            Behaviors.Add(appearingBehavior);

            var disappearingBehavior = new EventToCommandBehavior { EventName = "Disappearing" };
            disappearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageDisappearingCommand");
            Behaviors.Add(disappearingBehavior);

            Padding = Device.RuntimePlatform == Device.iOS
                ? new Thickness(0, 50, 0, 0)
                : new Thickness(0, 0, 0, 0);

            var rootGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                BackgroundColor = (Color)Application.Current.Resources["BlueBackground"],
                Padding = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(66) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(106) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Header
            var headerGrid = new Grid
            {
                Padding = new Thickness(5, 3, 5, 3),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(headerGrid, 0);
            Grid.SetColumn(headerGrid, 0);
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45) });

            var backButton = new ImageButton
            {
                IsVisible = false,
                Source = "icon_back.png",
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0, 8, 0, 2),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(backButton, 0);
            Grid.SetRow(backButton, 0);
            headerGrid.Children.Add(backButton);

            var titleLabel = new Label
            {
                Style = (Style)Application.Current.Resources["HeaderTitle"],
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 1);
            titleLabel.SetBinding(Label.TextProperty, "RankingsWeekLabel");
            headerGrid.Children.Add(titleLabel);

            rootGrid.Children.Add(headerGrid);

            // Banner
            var bannerImage = new Image
            {
                Source = "charchranks_banner.png",
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 5, 0, 15),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFill
            };
            Grid.SetRow(bannerImage, 1);
            rootGrid.Children.Add(bannerImage);

            // Rankings
            var contentStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(contentStack, 2);
            Grid.SetColumn(contentStack, 0);

            var filterGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 0, 5, 0)
            };
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            filterGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(34) });

            var qbButton = new Button { Text = "QB" };
            Grid.SetColumn(qbButton, 0);
            qbButton.SetBinding(Button.CommandProperty, "FilterByQBCommand");
            qbButton.SetBinding(VisualElement.StyleProperty, "QBButtonStyle");
            filterGrid.Children.Add(qbButton);

            var rbButton = new Button { Text = "RB" };
            Grid.SetColumn(rbButton, 1);
            rbButton.SetBinding(Button.CommandProperty, "FilterByRBCommand");
            rbButton.SetBinding(VisualElement.StyleProperty, "RBButtonStyle");
            filterGrid.Children.Add(rbButton);

            var wrButton = new Button { Text = "WR" };
            Grid.SetColumn(wrButton, 2);
            wrButton.SetBinding(Button.CommandProperty, "FilterByWRCommand");
            wrButton.SetBinding(VisualElement.StyleProperty, "WRButtonStyle");
            filterGrid.Children.Add(wrButton);

            var teButton = new Button { Text = "TE" };
            Grid.SetColumn(teButton, 3);
            teButton.SetBinding(Button.CommandProperty, "FilterByTECommand");
            teButton.SetBinding(VisualElement.StyleProperty, "TEButtonStyle");
            filterGrid.Children.Add(teButton);

            contentStack.Children.Add(filterGrid);

            var tableHeaderGrid = new Grid
            {
                Padding = new Thickness(0, 0, 5, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            tableHeaderGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            tableHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            tableHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            tableHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            tableHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            tableHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });

            var rankHeader = new Label
            {
                Text = "RANK",
                Style = (Style)Application.Current.Resources["TableHeader"],
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(rankHeader, 0);
            Grid.SetColumn(rankHeader, 0);
            tableHeaderGrid.Children.Add(rankHeader);

            var playerHeader = new Label
            {
                Text = "PLAYER",
                Style = (Style)Application.Current.Resources["TableHeader"],
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(playerHeader, 0);
            Grid.SetColumn(playerHeader, 1);
            tableHeaderGrid.Children.Add(playerHeader);

            var opponentHeader = new Label
            {
                Text = "OPP",
                Style = (Style)Application.Current.Resources["TableHeader"],
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(opponentHeader, 0);
            Grid.SetColumn(opponentHeader, 2);
            tableHeaderGrid.Children.Add(opponentHeader);

            var ratingHeader = new Label
            {
                Text = "RATING",
                Style = (Style)Application.Current.Resources["TableHeader"],
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(ratingHeader, 0);
            Grid.SetColumn(ratingHeader, 3);
            tableHeaderGrid.Children.Add(ratingHeader);

            var projectionHeader = new Label
            {
                Text = "PROJ",
                Style = (Style)Application.Current.Resources["TableHeader"]
            };
            Grid.SetRow(projectionHeader, 0);
            Grid.SetColumn(projectionHeader, 4);
            tableHeaderGrid.Children.Add(projectionHeader);

            contentStack.Children.Add(tableHeaderGrid);

            var fillerLabel = new Label { Text = "This week's rankings are not yet published" };
            fillerLabel.SetBinding(VisualElement.IsVisibleProperty, "ValmetecFillerText");
            contentStack.Children.Add(fillerLabel);

            var rankingsScroll = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rankingsScroll.SetBinding(VisualElement.IsVisibleProperty, "ValmetecRank");

            var rankingsList = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rankingsList.SetBinding(BindableLayout.ItemsSourceProperty, "Rankings");
            BindableLayout.SetItemTemplate(rankingsList, LoadDataTemplate());

            rankingsScroll.Content = rankingsList;
            contentStack.Children.Add(rankingsScroll);

            rootGrid.Children.Add(contentStack);

            // League menu
            var menuButton = new ImageButton
            {
                Source = "icon_menu.png",
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 0, 5, 0)
            };
            Grid.SetRow(menuButton, 2);
            menuButton.SetBinding(ImageButton.CommandProperty, "ShowLeagueMenuCommand");
            rootGrid.Children.Add(menuButton);

            Content = rootGrid;
        }
    }
}
