/*
 * Builds the drop-player page in code, binding header buttons, the drop-player stack and the
 * roster list to a new view model.
 */
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class FAABDropPlayerPage : ContentPage
    {
        /// <summary>
        /// Looks up an app-level resource by key; the cast throws if the stored value is not a T.
        /// </summary>
        private static T FindResource<T>(string key) => (T)Application.Current.Resources[key];

        private void InitializeComponent()
        {
            var viewModel = new FAABDropPlayerViewModelObsolete();

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("GuillotineFAABDropPlayerPage", this);

            Shell.SetPresentationMode(this, PresentationMode.NotAnimated);
            Shell.SetNavBarIsVisible(this, false);
            Shell.SetTabBarIsVisible(this, true);
            Shell.SetFlyoutBehavior(this, FlyoutBehavior.Disabled);
            BindingContext = viewModel;

            var appearingBehavior = new EventToCommandBehavior { EventName = "Appearing" };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageAppearingCommand");
            Behaviors.Add(appearingBehavior);

            Padding = Device.RuntimePlatform == Device.iOS
                ? new Thickness(0, 40, 0, 0)
                : new Thickness(0, 0, 0, 0);

            var relativeLayout = new RelativeLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = FindResource<Color>("BlueBackground"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var mainGrid = new Grid
            {
                RowSpacing = 20,
                ColumnSpacing = 0,
                Padding = new Thickness(0, 0, 0, 0)
            };
            RelativeLayout.SetWidthConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Width * 1 + 0));
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Header
            var headerGrid = new Grid();
            Grid.SetRow(headerGrid, 0);
            Grid.SetColumn(headerGrid, 0);
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var backStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(backStack, 0);
            Grid.SetRow(backStack, 0);

            var closeButton = new ImageButton
            {
                Source = ImageSource.FromFile("icon_close.png"),
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0, 13, 0, 7),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            closeButton.SetBinding(ImageButton.CommandProperty, "BackCommand");
            backStack.Children.Add(closeButton);

            var backButton = new Button
            {
                Text = "Back",
                Padding = new Thickness(2, 5, 0, 0),
                Style = FindResource<Style>("TransparentButton"),
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = 15,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            backButton.SetBinding(Button.CommandProperty, "BackCommand");
            backStack.Children.Add(backButton);
            headerGrid.Children.Add(backStack);

            var titleLabel = new Label
            {
                Text = "Drop Player",
                Style = FindResource<Style>("HeaderTitle"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 1);
            headerGrid.Children.Add(titleLabel);

            var saveButton = new Button
            {
                Text = "Save Bid",
                Style = FindResource<Style>("TransparentButton"),
                Padding = new Thickness(0, 5, 10, 0),
                HorizontalOptions = LayoutOptions.End,
                TextColor = FindResource<Color>("Yellow1"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 15,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(saveButton, 0);
            Grid.SetColumn(saveButton, 2);
            saveButton.SetBinding(Button.CommandProperty, "SaveBidGroupCommand");
            headerGrid.Children.Add(saveButton);
            mainGrid.Children.Add(headerGrid);

            // Content
            var contentGrid = new Grid
            {
                Padding = new Thickness(5, 0, 5, 50),
                RowSpacing = 20
            };
            Grid.SetRow(contentGrid, 1);
            Grid.SetColumn(contentGrid, 0);

            var innerGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0, 3, 0, 15)
            };
            Grid.SetRow(innerGrid, 0);
            Grid.SetColumn(innerGrid, 0);
            innerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(7) });
            innerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(7) });
            innerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var instructionsLabel = new Label
            {
                FontSize = 14,
                Text = "Choose the player you want to drop if your waiver bid is successful. If you have *multiple waiver bid groups*, you should choose additional players to drop in case your first player is dropped in a different waiver bid group.",
                Padding = new Thickness(5, 5, 5, 0),
                IsVisible = true
            };
            Grid.SetRow(instructionsLabel, 0);
            Grid.SetColumn(instructionsLabel, 0);
            innerGrid.Children.Add(instructionsLabel);

            var topDivider = new BoxView
            {
                Margin = new Thickness(-10, 3, -10, 3),
                BackgroundColor = FindResource<Color>("Gray6"),
                HeightRequest = 1
            };
            Grid.SetRow(topDivider, 1);
            Grid.SetColumn(topDivider, 0);
            innerGrid.Children.Add(topDivider);

            // Drop players
            var dropPlayersGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(dropPlayersGrid, 2);
            dropPlayersGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(26) });
            dropPlayersGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var dropPlayersHeaderFrame = new Frame
            {
                Style = FindResource<Style>("EditTextHeaderFrame"),
                Padding = new Thickness(3, 4, 0, 0),
                Content = new Label
                {
                    Text = "DROP PLAYERS",
                    Style = FindResource<Style>("EditTextHeaderLabel"),
                    FontSize = 13
                }
            };
            Grid.SetRow(dropPlayersHeaderFrame, 0);
            dropPlayersGrid.Children.Add(dropPlayersHeaderFrame);

            var dropPlayersStack = new StackLayout
            {
                Spacing = 1,
                BackgroundColor = FindResource<Color>("Gray6")
            };
            Grid.SetRow(dropPlayersStack, 1);
            dropPlayersStack.SetBinding(BindableLayout.ItemsSourceProperty, "CurrentBidGroup.BidGroupDropPlayers");
            BindableLayout.SetItemTemplate(dropPlayersStack, CreateDropPlayerTemplate());
            dropPlayersGrid.Children.Add(dropPlayersStack);
            innerGrid.Children.Add(dropPlayersGrid);

            var bottomDivider = new BoxView
            {
                Margin = new Thickness(-10, 3, -10, 3),
                BackgroundColor = FindResource<Color>("Gray6"),
                HeightRequest = 1
            };
            Grid.SetRow(bottomDivider, 3);
            Grid.SetColumn(bottomDivider, 0);
            innerGrid.Children.Add(bottomDivider);

            // Roster
            var rosterStack = new StackLayout
            {
                Spacing = 5,
                Padding = new Thickness(0, 5, 0, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(rosterStack, 4);

            var rosterList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                SelectionMode = ListViewSelectionMode.None,
                SeparatorVisibility = SeparatorVisibility.Default,
                HasUnevenRows = true,
                WidthRequest = 740
            };
            rosterList.SetBinding(ListView.ItemsSourceProperty, "Roster", BindingMode.TwoWay);

            var rosterHeaderGrid = new Grid
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            rosterHeaderGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            string[] headers = { "OWN%", "SRT%", "PROJ", "AVG", "LAST", "OPRK" };
            for (int column = 0; column < headers.Length; column++)
            {
                rosterHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }
            for (int column = 0; column < headers.Length; column++)
            {
                var headerLabel = new Label
                {
                    Text = headers[column],
                    Style = FindResource<Style>("TableHeader")
                };
                Grid.SetRow(headerLabel, 0);
                Grid.SetColumn(headerLabel, column);
                rosterHeaderGrid.Children.Add(headerLabel);
            }
            rosterList.Header = rosterHeaderGrid;
            rosterList.ItemTemplate = new DataTemplate(LoadRosterPlayerTemplate);

            rosterStack.Children.Add(rosterList);
            innerGrid.Children.Add(rosterStack);
            contentGrid.Children.Add(innerGrid);
            mainGrid.Children.Add(contentGrid);

            var addDropPlayersButton = new Button
            {
                Text = "Add Drop Player(s)",
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = FindResource<Style>("GreenOutlineButton"),
                BackgroundColor = FindResource<Color>("BlueBackground"),
                Margin = new Thickness(10, 0, 10, 15)
            };
            Grid.SetRow(addDropPlayersButton, 1);
            mainGrid.Children.Add(addDropPlayersButton);

            relativeLayout.Children.Add(mainGrid);
            Content = relativeLayout;
        }
    }
}
