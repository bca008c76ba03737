/*
 * Builds in code a popup that lists winning waiver bids for the picked date, binding to a
 * FAABResultsPopupViewModel it creates itself.
 */
using Guillotine.ViewModels;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FAABResultsPopup : PopupPage
    {
        private void InitializeComponent()
        {
            StyleId = "GuillotineFAABResultsPopup";
            BackgroundColor = new Color(0d, 0d, 0d, 0.8d);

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

            BindingContext = new FAABResultsPopupViewModel();

            var appearingBehavior = new EventToCommandBehavior { EventName = "Appearing" };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageAppearingCommand");
            Behaviors.Add(appearingBehavior);
            var disappearingBehavior = new EventToCommandBehavior { EventName = "Disappearing" };
            disappearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageDisappearingCommand");
            Behaviors.Add(disappearingBehavior);

            Padding = Device.RuntimePlatform == Device.iOS
                ? new Thickness(0d, 20d, 0d, 0d)
                : new Thickness(0d, 0d, 0d, 0d);

            // Page root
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

            // Tapping the area above the panel closes the popup
            var closeArea = new Frame
            {
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0d),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, "CloseCommand");
            closeArea.GestureRecognizers.Add(closeTap);
            Grid.SetRow(closeArea, 0);
            rootGrid.Children.Add(closeArea);

            var closeButton = new ImageButton
            {
                Source = "fl_icon_ClosePopup_Light.png",
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(0d, 0d, 0d, 10d),
                WidthRequest = 60d,
                HorizontalOptions = LayoutOptions.Center
            };
            closeButton.SetBinding(ImageButton.CommandProperty, "CloseCommand");
            Grid.SetRow(closeButton, 0);
            rootGrid.Children.Add(closeButton);

            // Panel
            var containerFrame = new Frame
            {
                Padding = new Thickness(0d),
                Style = (Style)Application.Current.Resources["ContainerFrame"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(containerFrame, 1);

            var panelGrid = new Grid
            {
                RowSpacing = 0d,
                ColumnSpacing = 0d,
                Padding = new Thickness(5d, 0d, 5d, 0d),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            panelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            panelGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(66d) });
            panelGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Header
            var headerGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(5d, 10d, 5d, 0d)
            };
            Grid.SetRow(headerGrid, 0);
            Grid.SetColumn(headerGrid, 0);

            var headerInnerGrid = new Grid();
            headerInnerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var headerStack = new StackLayout
            {
                Spacing = 7d,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            var headerTitle = new Label
            {
                Text = "Waiver Bid Results",
                Style = (Style)Application.Current.Resources["HeaderTitle"]
            };
            headerStack.Children.Add(headerTitle);
            headerInnerGrid.Children.Add(headerStack);
            headerGrid.Children.Add(headerInnerGrid);
            panelGrid.Children.Add(headerGrid);

            // Body
            var bodyGrid = new Grid
            {
                Padding = new Thickness(0d),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(bodyGrid, 1);
            Grid.SetColumn(bodyGrid, 0);
            bodyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(38d) });
            bodyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25d) });
            bodyGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            bodyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Date selection
            var dateGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(dateGrid, 0);
            Grid.SetColumn(dateGrid, 0);
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2d, GridUnitType.Star) });

            var dateLabel = new Label
            {
                Padding = new Thickness(6d, 0d, 0d, 0d),
                Text = "FAAB Date:",
                FontSize = 16d,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetRow(dateLabel, 0);
            Grid.SetColumn(dateLabel, 0);
            dateGrid.Children.Add(dateLabel);

            var pickerFrame = new Frame
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 6f
            };
            Grid.SetRow(pickerFrame, 0);
            Grid.SetColumn(pickerFrame, 1);
            dateGrid.Children.Add(pickerFrame);

            var pickerGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(pickerGrid, 0);
            Grid.SetColumn(pickerGrid, 1);
            pickerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var datePicker = new Picker
            {
                WidthRequest = 240d,
                ItemDisplayBinding = new Binding("FAABProcessingDateFormatted"),
                Title = "FAAB Date",
                Style = (Style)Application.Current.Resources["FullPicker"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0d, 0d, 20d, 0d)
            };
            datePicker.SetBinding(Picker.ItemsSourceProperty, "FAABRunDates");
            datePicker.SetBinding(Picker.SelectedItemProperty, "FAABRunDate");
            pickerGrid.Children.Add(datePicker);

            var dropDownArrow = new ImageButton
            {
                Source = "arrow_down_blue_dropdown.png",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                BackgroundColor = Color.Transparent,
                Margin = Device.RuntimePlatform == Device.iOS
                    ? new Thickness(0d, 12d, 8d, 12d)
                    : new Thickness(0d, 16d, 6d, 16d)
            };
            pickerGrid.Children.Add(dropDownArrow);
            dateGrid.Children.Add(pickerGrid);
            bodyGrid.Children.Add(dateGrid);

            // Table header
            var tableHeaderGrid = new Grid
            {
                Padding = new Thickness(5d, 5d, 5d, 0d),
                RowSpacing = 2d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(tableHeaderGrid, 1);
            Grid.SetColumn(tableHeaderGrid, 0);
            tableHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(44d) });
            tableHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            tableHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            tableHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50d) });

            var playerHeader = new Label
            {
                Text = "PLAYER",
                Style = (Style)Application.Current.Resources["TableHeader"],
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(playerHeader, 0);
            Grid.SetColumn(playerHeader, 0);
            Grid.SetColumnSpan(playerHeader, 2);
            tableHeaderGrid.Children.Add(playerHeader);

            var winningTeamHeader = new Label
            {
                Text = "WINNING TEAM",
                Style = (Style)Application.Current.Resources["TableHeader"],
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(winningTeamHeader, 0);
            Grid.SetColumn(winningTeamHeader, 2);
            tableHeaderGrid.Children.Add(winningTeamHeader);

            var bidHeader = new Label
            {
                Text = "BID",
                Style = (Style)Application.Current.Resources["TableHeader"],
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End
            };
            Grid.SetRow(bidHeader, 0);
            Grid.SetColumn(bidHeader, 3);
            tableHeaderGrid.Children.Add(bidHeader);
            bodyGrid.Children.Add(tableHeaderGrid);

            // Winning bids
            var bidsScrollView = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                Padding = new Thickness(0d),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(bidsScrollView, 2);
            Grid.SetColumn(bidsScrollView, 0);

            var bidsStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 1d
            };
            bidsStack.SetBinding(BindableLayout.ItemsSourceProperty, "WinningBids");
            BindableLayout.SetItemTemplate(bidsStack, new DataTemplate(LoadResultItemTemplate));

            bidsScrollView.Content = bidsStack;
            bodyGrid.Children.Add(bidsScrollView);
            panelGrid.Children.Add(bodyGrid);

            containerFrame.Content = panelGrid;
            rootGrid.Children.Add(containerFrame);

            Content = rootGrid;
        }
    }
}
