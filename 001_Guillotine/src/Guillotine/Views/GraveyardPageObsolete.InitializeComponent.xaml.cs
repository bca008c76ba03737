/*
 * Builds the graveyard page in code: a back button above a framed, scrolling list of weekly chops.
 */
using Guillotine.ViewModels;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class GraveyardPage : ContentPage
    {
        /// <summary>
        /// Child bindings resolve against the GraveyardViewModel set here as BindingContext.
        /// </summary>
        private void InitializeComponent()
        {
            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("GuillotineGraveyardPage", this);
            if (StyleId == null)
                StyleId = "GuillotineGraveyardPage";
            GuillotineGraveyardPage = this;

            Shell.SetFlyoutBehavior(this, FlyoutBehavior.Disabled);
            BackgroundColor = new Color(0, 0, 0, 0.8);
            Shell.SetNavBarIsVisible(this, false);
            Shell.SetTabBarIsVisible(this, false);
            BindingContext = new GraveyardViewModel();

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
                Padding = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var backButton = new ImageButton
            {
                Source = "card_button.png",
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 0, 10),
                WidthRequest = 60,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(backButton, 0);
            backButton.SetBinding(ImageButton.CommandProperty, "BackCommand");
            rootGrid.Children.Add(backButton);

            var frame = new Frame
            {
                Padding = new Thickness(0, 0, 0, 0),
                CornerRadius = 20,
                BackgroundColor = (Color)Application.Current.Resources["BlueBackground"]
            };
            Grid.SetRow(frame, 1);

            var contentGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0, 0, 0, 0)
            };
            RelativeLayout.SetWidthConstraint(contentGrid, Constraint.RelativeToParent(parent => parent.Width));
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var headerGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(headerGrid, 0);

            var headerColumnsGrid = new Grid();
            headerColumnsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
            headerColumnsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerColumnsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

            var titleLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 7,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(titleLayout, 0);
            Grid.SetColumn(titleLayout, 1);

            titleLayout.Children.Add(new Image
            {
                Source = "icon_graveyard_green.png",
                VerticalOptions = LayoutOptions.Center
            });
            titleLayout.Children.Add(new Label
            {
                Text = "Graveyard",
                Style = (Style)Application.Current.Resources["HeaderTitle"],
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 3)
            });

            headerColumnsGrid.Children.Add(titleLayout);
            headerGrid.Children.Add(headerColumnsGrid);
            contentGrid.Children.Add(headerGrid);

            var scrollView = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 10, 0, -5),
                Padding = new Thickness(0, 3, 0, 15)
            };
            Grid.SetRow(scrollView, 1);

            var chopsLayout = new StackLayout
            {
                Spacing = 1,
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            chopsLayout.SetBinding(BindableLayout.ItemsSourceProperty, "GraveyardPageVM.WeeklyChops");

            var chopTemplateLoader = new WeeklyChopTemplateLoader();
            var chopTemplate = new DataTemplate(chopTemplateLoader.LoadDataTemplate);
            chopTemplateLoader.parentValues = new object[] { chopTemplate, chopsLayout, scrollView, contentGrid, frame, rootGrid, this };
            chopTemplateLoader.root = this;
            BindableLayout.SetItemTemplate(chopsLayout, chopTemplate);

            scrollView.Content = chopsLayout;
            contentGrid.Children.Add(scrollView);
            frame.Content = contentGrid;
            rootGrid.Children.Add(frame);
            Content = rootGrid;
        }
    }
}
