/*
 * Builds the transactions popup in code: a dimmed, bottom-sliding page with a close strip, a team
 * picker and a transaction list whose rows come from a template loader.
 */
using System.Runtime.CompilerServices;

using Guillotine.ViewModels;

using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class LeagueTransactionsPopup : PopupPage
    {
        /// <summary>
        /// Creates its own view model as BindingContext, so every string binding below, such as
        /// CloseCommand, LeagueTeams and Transactions, resolves against that instance.
        /// </summary>
        private void InitializeComponent()
        {
            var viewModel = new LeagueTransactionsPopupViewModel();

            GuillotineLeagueTransactionsPopup = this;

            BackgroundColor = new Color(0d, 0d, 0d, 0.800000011920929);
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
            BindingContext = viewModel;

            var appearingBehavior = new EventToCommandBehavior
            {
                EventName = "Appearing"
            };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageAppearingCommand");
            Behaviors.Add(appearingBehavior);

            Padding = Device.RuntimePlatform == Device.iOS
                ? new Thickness(0d, 20d, 0d, 0d)
                : new Thickness(0d, 0d, 0d, 0d);

            var rootGrid = new Grid
            {
                RowSpacing = 0d,
                ColumnSpacing = 0d,
                Padding = new Thickness(0d, 0d, 0d, 0d),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(46d) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var closeArea = new Frame
            {
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0d, 0d, 0d, 0d),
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
            closeButton.SetBinding(ImageButton.CommandProperty, "CloseCommand");
            closeButton.SetOnAppTheme<ImageSource>(ImageButton.SourceProperty, "fl_icon_ClosePopup_Light.png", "fl_icon_ClosePopup_Light.png");
            rootGrid.Children.Add(closeButton);

            var containerFrame = new Frame
            {
                Padding = new Thickness(0d, 0d, 0d, 0d),
                Style = (Style)Application.Current.Resources["ContainerFrame"]
            };
            Grid.SetRow(containerFrame, 1);

            var contentGrid = new Grid
            {
                RowSpacing = 0d,
                ColumnSpacing = 0d,
                Padding = new Thickness(5d, 0d, 5d, 0d),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(contentGrid, 1);
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(66d) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var headerGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0d, 10d, 0d, 10d)
            };
            Grid.SetRow(headerGrid, 0);
            Grid.SetColumn(headerGrid, 0);
            var headerInnerGrid = new Grid();
            var titleLayout = new StackLayout
            {
                Spacing = 7d,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            var titleLabel = new Label
            {
                Text = "Transactions",
                Style = (Style)Application.Current.Resources["HeaderTitle"]
            };
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 1);
            titleLayout.Children.Add(titleLabel);
            headerInnerGrid.Children.Add(titleLayout);
            headerGrid.Children.Add(headerInnerGrid);
            contentGrid.Children.Add(headerGrid);

            var bodyLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(bodyLayout, 1);

            var pickerGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10d, 0d, 0d, 0d)
            };
            pickerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            pickerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30d) });
            pickerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(38d) });

            var pickerFrame = new Frame
            {
                CornerRadius = 6f
            };
            Grid.SetColumnSpan(pickerFrame, 2);
            pickerGrid.Children.Add(pickerFrame);

            var teamsPicker = new Picker
            {
                Style = (Style)Application.Current.Resources["FullPicker"],
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(0d, 0d, 0d, 0d),
                ItemDisplayBinding = new Binding("TeamName")
            };
            Grid.SetRow(teamsPicker, 0);
            Grid.SetColumn(teamsPicker, 0);
            teamsPicker.SetBinding(Picker.ItemsSourceProperty, "LeagueTeams");
            teamsPicker.SetBinding(Picker.SelectedItemProperty, "ViewingTeam");
            TeamsPicker = teamsPicker;
            pickerGrid.Children.Add(teamsPicker);

            var dropDownButton = new ImageButton
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Source = "arrow_down_blue_dropdown.png",
                Margin = new Thickness(0d, 8d, 8d, 8d),
                BackgroundColor = Color.Transparent
            };
            Grid.SetColumn(dropDownButton, 1);
            dropDownButton.Clicked += ImageButton_Clicked;
            pickerGrid.Children.Add(dropDownButton);
            bodyLayout.Children.Add(pickerGrid);

            var historyLabel = new Label
            {
                Text = "Transaction History",
                FontSize = 18d,
                FontFamily = "InterTightBold",
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(10d, 15d, 0d, 0d)
            };
            bodyLayout.Children.Add(historyLabel);

            var separator = new BoxView
            {
                Margin = new Thickness(0d, 20d, 0d, 0d),
                HeightRequest = 1d
            };
            separator.SetOnAppTheme(VisualElement.BackgroundColorProperty,
                (Color)Application.Current.Resources["SystemGray4Light"],
                (Color)Application.Current.Resources["SystemGray4Dark"]);
            bodyLayout.Children.Add(separator);

            var tableHeaderGrid = new Grid
            {
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(5d, 5d, 5d, 0d),
                RowSpacing = 2d
            };
            tableHeaderGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20d) });
            tableHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(86d) });
            tableHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120d) });
            tableHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var dateHeader = new Label
            {
                Text = "DATE",
                Style = (Style)Application.Current.Resources["TableHeader"],
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(dateHeader, 0);
            Grid.SetColumn(dateHeader, 0);
            tableHeaderGrid.Children.Add(dateHeader);

            var teamHeader = new Label
            {
                Text = "TEAM",
                Style = (Style)Application.Current.Resources["TableHeader"],
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(teamHeader, 0);
            Grid.SetColumn(teamHeader, 1);
            tableHeaderGrid.Children.Add(teamHeader);

            var descriptionHeader = new Label
            {
                Text = "DESCRIPTION",
                Style = (Style)Application.Current.Resources["TableHeader"],
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(descriptionHeader, 0);
            Grid.SetColumn(descriptionHeader, 2);
            tableHeaderGrid.Children.Add(descriptionHeader);
            bodyLayout.Children.Add(tableHeaderGrid);

            var transactionsList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                SelectionMode = ListViewSelectionMode.None,
                HasUnevenRows = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            transactionsList.SetBinding(ListView.ItemsSourceProperty, "Transactions", BindingMode.TwoWay);

            var transactionTemplate = new DataTemplate();
            var templateLoader = new TransactionRowLoader();
            templateLoader.parentValues = new object[]
            {
                transactionTemplate,
                transactionsList,
                bodyLayout,
                contentGrid,
                containerFrame,
                rootGrid,
                this
            };
            templateLoader.root = this;
            ((IDataTemplate)transactionTemplate).LoadTemplate = templateLoader.LoadDataTemplate;
            transactionsList.ItemTemplate = transactionTemplate;
            bodyLayout.Children.Add(transactionsList);

            contentGrid.Children.Add(bodyLayout);
            containerFrame.Content = contentGrid;
            rootGrid.Children.Add(containerFrame);
            Content = rootGrid;
        }
    }
}
