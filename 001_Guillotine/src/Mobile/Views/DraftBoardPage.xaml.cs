/*
 * Builds the draft board page in code, binding its header, busy indicator and scrolling board to a
 * new DraftBoardViewModel.
 */
using System;

using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Guillotine.ViewModels;

namespace Guillotine.Views
{
    public partial class DraftBoardPage : ContentPage
    {
        private void InitializeComponent()
        {
            var draftOrderTemplate = new DataTemplate(new DraftOrderTeamTemplateLoader().LoadDataTemplate);
            Resources = new ResourceDictionary
            {
                { "DraftOrderTemplate", draftOrderTemplate }
            };

            Shell.SetFlyoutBehavior(this, FlyoutBehavior.Disabled);
            Shell.SetNavBarIsVisible(this, false);
            Shell.SetTabBarIsVisible(this, true);
            BindingContext = new DraftBoardViewModel();

            var appearingBehavior = new EventToCommandBehavior { EventName = "Appearing" };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("PageAppearingCommand"));
            Behaviors.Add(appearingBehavior);

            var disappearingBehavior = new EventToCommandBehavior { EventName = "Disappearing" };
            disappearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("PageDisappearingCommand"));
            Behaviors.Add(disappearingBehavior);

            Padding = Device.RuntimePlatform == Device.iOS
                ? new Thickness(0, 50, 0, 0)
                : new Thickness(0, 0, 0, 0);

            var mainGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(68) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(46) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(58) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(12) });

            // Header
            var headerGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
            Grid.SetRow(headerGrid, 0);
            Grid.SetColumn(headerGrid, 0);
            Grid.SetColumnSpan(headerGrid, 3);

            var titleGrid = new Grid();
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

            var backButton = new ImageButton
            {
                Margin = new Thickness(10, 10, 0, 10),
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(10, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(backButton, 0);
            Grid.SetRow(backButton, 0);
            backButton.SetBinding(ImageButton.CommandProperty, "BackCommand");
            backButton.SetOnAppTheme<ImageSource>(ImageButton.SourceProperty, "fl_icon_ArrowLeft_Light.png", "fl_icon_ArrowLeft_Dark.png");
            titleGrid.Children.Add(backButton);

            var titleLabel = new Label
            {
                Text = "DRAFT BOARD",
                Style = (Style)GetStaticResource("HeaderTitle")
            };
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 1);
            titleGrid.Children.Add(titleLabel);

            headerGrid.Children.Add(titleGrid);
            mainGrid.Children.Add(headerGrid);

            // Container
            var containerFrame = new Frame { Style = (Style)GetStaticResource("ContainerFrame") };
            Grid.SetRow(containerFrame, 1);
            Grid.SetRowSpan(containerFrame, 3);
            Grid.SetColumnSpan(containerFrame, 3);
            mainGrid.Children.Add(containerFrame);

            // League name
            var leagueFrame = new Frame
            {
                CornerRadius = 6,
                Margin = new Thickness(20, 15, 20, 10),
                Padding = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasShadow = true
            };
            Grid.SetRow(leagueFrame, 1);
            Grid.SetColumnSpan(leagueFrame, 3);
            Grid.SetColumn(leagueFrame, 0);
            leagueFrame.SetOnAppTheme(VisualElement.BackgroundColorProperty, GetStaticResource("BackgroundColorLight"), GetStaticResource("BackgroundColorDark"));

            var leagueNameLabel = new Label
            {
                FontFamily = "SpaceGroteskBold",
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                Margin = new Thickness(10, 0, 6, 0),
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center
            };
            leagueNameLabel.SetBinding(Label.TextProperty, "DraftRoomVM.LeagueName");
            leagueFrame.Content = leagueNameLabel;
            mainGrid.Children.Add(leagueFrame);

            // Busy indicator
            var busyGrid = new Grid
            {
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0, 15, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(busyGrid, 2);
            Grid.SetColumnSpan(busyGrid, 3);
            busyGrid.SetBinding(VisualElement.IsVisibleProperty, "BusyGridIsVisible");

            var busyStack = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
            busyStack.Children.Add(new Label
            {
                Text = "Setting up draft board. Please wait.",
                HorizontalOptions = LayoutOptions.Center
            });

            var activityIndicator = new Xamarin.Forms.ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 60,
                WidthRequest = 60
            };
            activityIndicator.SetBinding(Xamarin.Forms.ActivityIndicator.IsRunningProperty, "IsBusy", BindingMode.TwoWay);
            activityIndicator.SetOnAppTheme(Xamarin.Forms.ActivityIndicator.ColorProperty, GetStaticResource("SystemGray4Light"), GetStaticResource("SystemGray4Dark"));
            activityIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy", BindingMode.TwoWay);
            busyStack.Children.Add(activityIndicator);

            busyGrid.Children.Add(busyStack);
            mainGrid.Children.Add(busyGrid);

            // Draft board
            var boardScrollView = new ScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(boardScrollView, 2);
            Grid.SetColumnSpan(boardScrollView, 3);
            boardScrollView.SetBinding(VisualElement.IsVisibleProperty, "DraftBoardGridIsVisible");

            var draftBoardGrid = new Grid
            {
                Padding = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            draftBoardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(75) });
            draftBoardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            draftBoardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var draftOrderLayout = new FlexLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Wrap = FlexWrap.NoWrap,
                Direction = FlexDirection.Row,
                AlignItems = FlexAlignItems.Start
            };
            Grid.SetRow(draftOrderLayout, 0);
            draftOrderLayout.SetBinding(BindableLayout.ItemsSourceProperty, "DraftOrder");
            BindableLayout.SetItemTemplate(draftOrderLayout, draftOrderTemplate);
            draftBoardGrid.Children.Add(draftOrderLayout);

            var separator = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 0)
            };
            Grid.SetRow(separator, 1);
            separator.SetOnAppTheme(VisualElement.BackgroundColorProperty, GetStaticResource("SystemGray5Light"), GetStaticResource("SystemGray5Dark"));
            draftBoardGrid.Children.Add(separator);

            var itemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 1 };
            var draftBoardCollectionView = new CollectionView
            {
                BackgroundColor = Color.Transparent,
                SelectionMode = SelectionMode.None,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemsLayout = itemsLayout,
                ItemTemplate = CreateDraftPickCellTemplate()
            };
            Grid.SetRow(draftBoardCollectionView, 2);
            draftBoardCollectionView.SetBinding(ItemsView.ItemsSourceProperty, "DraftBoard");
            draftBoardGrid.Children.Add(draftBoardCollectionView);

            boardScrollView.Content = draftBoardGrid;
            mainGrid.Children.Add(boardScrollView);

            // Bottom
            var bottomFrame = new Frame
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 54,
                Margin = new Thickness(0, 0, 0, -50),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(bottomFrame, 3);
            Grid.SetColumn(bottomFrame, 1);
            bottomFrame.SetOnAppTheme(VisualElement.BackgroundColorProperty, GetStaticResource("BackgroundColorLight"), GetStaticResource("BackgroundColorDark"));
            mainGrid.Children.Add(bottomFrame);

            GuillotineDraftBoardPage = this;
            ActivityIndicator = activityIndicator;
            DraftBoardGrid = draftBoardGrid;
            DraftBoardCollectionView = draftBoardCollectionView;
            gridItemsLayout = itemsLayout;

            Content = mainGrid;
        }

        /// <summary>
        /// Reads application-wide resources, not the page's own dictionary, which holds only the
        /// draft order template.
        /// </summary>
        private static object GetStaticResource(string key)
        {
            return Application.Current.Resources[key];
        }
	}
}
