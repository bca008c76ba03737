/*
 * Builds a dimmed, bottom-animated popup in code, binding its close controls, appearing and
 * disappearing events and weekly-chops list to the view model's commands and data.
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
    public partial class GraveyardPopup : PopupPage
    {
        public GraveyardPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The 46-unit top row overlays a transparent tap area and a close button, both bound to
        /// CloseCommand.
        /// </summary>
        private void InitializeComponent()
        {
            if (StyleId == null)
            {
                StyleId = "GuillotineGraveyardPopup";
            }
            GuillotineGraveyardPopup = this;

            BackgroundColor = new Color(0, 0, 0, 0.8f);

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

            BindingContext = new GraveyardPopupViewModel();

            var appearingBehavior = new EventToCommandBehavior { EventName = "Appearing" };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("PageAppearingCommand"));
            Behaviors.Add(appearingBehavior);

            var disappearingBehavior = new EventToCommandBehavior { EventName = "Disappearing" };
            disappearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("PageDisappearingCommand"));
            Behaviors.Add(disappearingBehavior);

            Padding = Device.RuntimePlatform == Device.iOS
                ? new Thickness(0, 20, 0, 0)
                : new Thickness(0, 0, 0, 0);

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

            var closeArea = new Frame
            {
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(closeArea, 0);
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("CloseCommand"));
            closeArea.GestureRecognizers.Add(closeTap);
            rootGrid.Children.Add(closeArea);

            var closeButton = new ImageButton
            {
                Source = "fl_icon_ClosePopup_Light.png",
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 0, 10),
                WidthRequest = 60,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(closeButton, 0);
            closeButton.SetBinding(ImageButton.CommandProperty, new Binding("CloseCommand"));
            rootGrid.Children.Add(closeButton);

            var contentFrame = new Frame
            {
                Padding = new Thickness(0),
                CornerRadius = 20,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(contentFrame, 1);

            var contentGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var headerGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(headerGrid, 0);

            var headerColumns = new Grid();
            headerColumns.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
            headerColumns.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerColumns.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

            var titleStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 7,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(titleStack, 0);
            Grid.SetColumn(titleStack, 1);

            titleStack.Children.Add(new Image
            {
                Source = "icon_graveyard_green.png",
                VerticalOptions = LayoutOptions.Center
            });

            titleStack.Children.Add(new Label
            {
                Text = "Graveyard",
                Style = (Style)Application.Current.Resources["HeaderTitle"],
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 3)
            });

            headerColumns.Children.Add(titleStack);
            headerGrid.Children.Add(headerColumns);
            contentGrid.Children.Add(headerGrid);

            var weeklyChopsList = new ListView
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true
            };
            Grid.SetRow(weeklyChopsList, 1);
            weeklyChopsList.SetBinding(ListView.ItemsSourceProperty, new Binding("GraveyardPageVM.WeeklyChops", BindingMode.TwoWay));
            weeklyChopsList.ItemTemplate = new DataTemplate(LoadWeeklyChopTemplate);
            contentGrid.Children.Add(weeklyChopsList);

            contentFrame.Content = contentGrid;
            rootGrid.Children.Add(contentFrame);

            Content = rootGrid;
        }
    }
}
