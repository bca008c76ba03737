/*
 * Builds a dimmed popup in code: a tappable dismiss strip, a roster list and a submit button, all
 * bound to a view model it creates.
 */
using Guillotine.ViewModels;
using Guillotine.Shared.Models;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Guillotine.Controls;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FAABDropPlayerPopup : PopupPage
    {
        /// <summary>
        /// Appearing and Disappearing are forwarded to view-model commands, and a hidden label
        /// carries the serialized bid group from the binding.
        /// </summary>
        private void InitializeComponent()
        {
            GuillotineFAABDropPlayerPopupPage = this;

            BackgroundColor = new Color(0, 0, 0, 0.8);
            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Bottom,
                PositionOut = MoveAnimationOptions.Bottom,
                DurationIn = 300,
                DurationOut = 300,
                EasingIn = Easing.SinOut,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };
            BindingContext = new FAABDropPlayerPopupViewModel();

            var appearingBehavior = new EventToCommandBehavior { EventName = "Appearing" };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("PageAppearingCommand"));
            Behaviors.Add(appearingBehavior);

            var disappearingBehavior = new EventToCommandBehavior { EventName = "Disappearing" };
            disappearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("PageDisappearingCommand"));
            Behaviors.Add(disappearingBehavior);

            Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 10, 0, 0) : new Thickness(0);

            var rootGrid = new Grid
            {
                RowSpacing = 20,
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
            var dismissTap = new TapGestureRecognizer();
            dismissTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("CloseCommand"));
            dismissArea.GestureRecognizers.Add(dismissTap);
            rootGrid.Children.Add(dismissArea);

            var closeButton = new ImageButton
            {
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 0, 10),
                WidthRequest = 60,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(closeButton, 0);
            closeButton.SetOnAppTheme<ImageSource>(ImageButton.SourceProperty, "fl_icon_ClosePopup_Light.png", "fl_icon_ClosePopup_Light.png");
            closeButton.SetBinding(ImageButton.CommandProperty, new Binding("CloseCommand"));
            rootGrid.Children.Add(closeButton);

            var containerFrame = new Frame
            {
                Style = (Style)Application.Current.Resources["ContainerFrame"],
                Margin = new Thickness(0),
                Padding = new Thickness(0, 25, 0, 0)
            };
            Grid.SetRow(containerFrame, 1);

            var containerGrid = new Grid
            {
                Padding = new Thickness(5, 0, 5, 0),
                RowSpacing = 20
            };
            Grid.SetRow(containerGrid, 1);
            Grid.SetColumn(containerGrid, 0);

            var contentGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0),
                Padding = new Thickness(0, 3, 0, 15)
            };
            Grid.SetRow(contentGrid, 0);
            Grid.SetColumn(contentGrid, 0);
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var headerLayout = new StackLayout();
            Grid.SetRow(headerLayout, 0);
            var headerLabel = new Label
            {
                Text = "Drop Players",
                Style = (Style)Application.Current.Resources["HeaderTitle"],
                FontFamily = "SpaceGroteskBold",
                VerticalOptions = LayoutOptions.Center
            };
            headerLabel.SetAppThemeColor(Label.TextColorProperty,
                (Color)Application.Current.Resources["SystemBlueLight"],
                (Color)Application.Current.Resources["SystemBlueDark"]);
            headerLayout.Children.Add(headerLabel);
            contentGrid.Children.Add(headerLayout);

            var rosterLayout = new StackLayout
            {
                Spacing = 5,
                Padding = new Thickness(0, 0, 0, 50),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(rosterLayout, 1);

            var rosterList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                SelectionMode = ListViewSelectionMode.None,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                SeparatorVisibility = SeparatorVisibility.Default,
                HasUnevenRows = true,
                ItemTemplate = new DataTemplate(LoadRosterItemTemplate)
            };
            rosterList.SetBinding(ListView.ItemsSourceProperty, new Binding("Roster", BindingMode.OneWay));
            rosterLayout.Children.Add(rosterList);
            contentGrid.Children.Add(rosterLayout);

            containerGrid.Children.Add(contentGrid);
            containerFrame.Content = containerGrid;
            rootGrid.Children.Add(containerFrame);

            var submitButton = new Button
            {
                Text = "SUBMIT DROP PLAYER(S)",
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10, 0, 10, 15)
            };
            Grid.SetRow(submitButton, 1);
            submitButton.SetBinding(Button.CommandProperty, new Binding("SaveBidGroupChangesCommand"));
            submitButton.SetBinding(VisualElement.StyleProperty, new Binding("AddPlayersButtonStyle"));
            rootGrid.Children.Add(submitButton);

            lblBidGroupSerialized = new Label
            {
                IsVisible = false
            };
            lblBidGroupSerialized.SetBinding(Label.TextProperty, new Binding("BidGroupSerialized"));
            rootGrid.Children.Add(lblBidGroupSerialized);

            Content = rootGrid;
        }
    }
}
