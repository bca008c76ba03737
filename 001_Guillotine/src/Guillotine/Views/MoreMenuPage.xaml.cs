/*
 * Builds the "More Menu" page entirely in code: it sets a new MoreMenuViewModel as the page's
 * BindingContext, forwards the page's Appearing and Disappearing events to that view model's
 * commands, and lays out a background, a profile header, a menu list and a connection banner. Each
 * menu row comes from CreateMenuItem, and CreateSeparator draws the dividers between rows. Styles
 * and colors come from the application's resources through GetResource, so those keys must exist
 * before the page is built.
 */
using Guillotine.ViewModels;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;

namespace Guillotine.Views
{
    public partial class MoreMenuPage : ContentPage
    {
        /// <summary>
        /// Every binding here names a view-model member by string, so it resolves only if the view
        /// model exposes a member of that exact name.
        /// </summary>
        void InitializeComponent()
        {
            var viewModel = new MoreMenuViewModel();

            GuillotineMoreMenuPage = this;
            if (StyleId == null)
                StyleId = "GuillotineMoreMenuPage";

            Shell.SetFlyoutBehavior(this, FlyoutBehavior.Disabled);
            Shell.SetNavBarIsVisible(this, false);
            Shell.SetTabBarIsVisible(this, true);
            Title = "More Menu";
            BindingContext = viewModel;

            var appearingBehavior = new EventToCommandBehavior();
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageAppearingCommand");
            appearingBehavior.EventName = "Appearing";
            Behaviors.Add(appearingBehavior);

            var disappearingBehavior = new EventToCommandBehavior();
            disappearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageDisappearingCommand");
            disappearingBehavior.EventName = "Disappearing";
            Behaviors.Add(disappearingBehavior);

            Padding = Device.RuntimePlatform == Device.iOS
                ? new Thickness(0, 40, 0, 90)
                : new Thickness(0, 0, 0, 0);

            var root = new RelativeLayout();

            var backgroundImage = new Image
            {
                Aspect = Aspect.AspectFill,
                Source = "guillotine_background_full.png"
            };
            RelativeLayout.SetWidthConstraint(backgroundImage, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(backgroundImage, Constraint.RelativeToParent(parent => parent.Height));
            root.Children.Add(backgroundImage);

            var mainGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(5, 0, 5, 0),
                RowDefinitions =
                {
                    new RowDefinition { Height = 30 },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            RelativeLayout.SetWidthConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Width * 1 + 0));

            var headerGrid = new Grid();
            Grid.SetRow(headerGrid, 0);
            Grid.SetColumn(headerGrid, 0);
            var headerLabel = new Label
            {
                Text = " ",
                Style = GetResource<Style>("HeaderTitle")
            };
            headerGrid.Children.Add(headerLabel);
            mainGrid.Children.Add(headerGrid);

            var scrollView = new ScrollView
            {
                Padding = new Thickness(5, 0, 5, 0)
            };
            Grid.SetRow(scrollView, 1);
            Grid.SetColumn(scrollView, 0);

            var contentGrid = new Grid
            {
                Padding = new Thickness(0, 0, 0, 0),
                RowDefinitions =
                {
                    new RowDefinition { Height = 60 },
                    new RowDefinition { Height = GridLength.Star }
                }
            };

            var profileGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = 48 },
                    new RowDefinition { Height = 1 },
                    new RowDefinition { Height = 31 }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 60 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 40 }
                }
            };
            Grid.SetRow(profileGrid, 0);
            Grid.SetColumn(profileGrid, 0);

            var profileImage = new Image
            {
                Source = "icon_profile.png",
                Style = GetResource<Style>("RosterTeamImage")
            };
            Grid.SetColumn(profileImage, 0);
            Grid.SetRowSpan(profileImage, 3);
            profileGrid.Children.Add(profileImage);

            var userNameLabel = new Label
            {
                Margin = new Thickness(5, 10, 0, 0),
                TextColor = Color.White,
                FontSize = 20,
                FontAttributes = FontAttributes.Bold,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            userNameLabel.SetBinding(Label.TextProperty, "UserDisplayName");
            Grid.SetRow(userNameLabel, 0);
            Grid.SetColumn(userNameLabel, 1);
            profileGrid.Children.Add(userNameLabel);

            var balanceCaptionLabel = new Label
            {
                Text = "Available Balance:",
                Margin = new Thickness(5, -5, 0, 0),
                TextColor = GetResource<Color>("Gray6"),
                FontSize = 15
            };
            Grid.SetRow(balanceCaptionLabel, 2);
            Grid.SetColumn(balanceCaptionLabel, 1);
            Grid.SetColumnSpan(balanceCaptionLabel, 2);
            profileGrid.Children.Add(balanceCaptionLabel);

            var balanceLabel = new Label
            {
                Margin = new Thickness(135, -5, 0, 0),
                TextColor = Color.White,
                FontSize = 15,
                FontAttributes = FontAttributes.Bold
            };
            balanceLabel.SetBinding(Label.TextProperty, "AccountBalance");
            Grid.SetRow(balanceLabel, 2);
            Grid.SetColumn(balanceLabel, 1);
            Grid.SetColumnSpan(balanceLabel, 2);
            profileGrid.Children.Add(balanceLabel);

            var settingsButton = new ImageButton
            {
                Source = "icon_settings.png",
                Margin = new Thickness(5, 0, 5, 0),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.Transparent
            };
            settingsButton.SetBinding(ImageButton.CommandProperty, "ShowMyAccountPageCommand");
            Grid.SetRow(settingsButton, 0);
            Grid.SetColumn(settingsButton, 2);
            profileGrid.Children.Add(settingsButton);

            contentGrid.Children.Add(profileGrid);

            var menuFrame = new Frame
            {
                CornerRadius = 10,
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, 20, 0, 0),
                Padding = new Thickness(0, 3, 0, 5)
            };
            Grid.SetRow(menuFrame, 1);
            Grid.SetColumn(menuFrame, 0);

            var menuStack = new StackLayout
            {
                Spacing = 3,
                Padding = new Thickness(5, 5, 5, 0)
            };

            menuStack.Children.Add(CreateMenuItem("About", "ShowAboutPageCommand"));
            menuStack.Children.Add(CreateSeparator());
            menuStack.Children.Add(CreateMenuItem("Terms and Conditions", "ShowTermsPageCommand", true));
            menuStack.Children.Add(CreateSeparator());
            menuStack.Children.Add(CreateMenuItem("Privacy", "ShowPrivacyPageCommand"));
            menuStack.Children.Add(CreateSeparator());
            menuStack.Children.Add(CreateMenuItem("Responsible Play", "ShowResponsiblePlayPageCommand"));
            menuStack.Children.Add(CreateSeparator());
            menuStack.Children.Add(CreateMenuItem("Support", "ShowSupportPageCommand"));
            menuStack.Children.Add(CreateSeparator());
            menuStack.Children.Add(CreateMenuItem("Log Out", "LogoutCommand"));

            menuFrame.Content = menuStack;
            contentGrid.Children.Add(menuFrame);
            scrollView.Content = contentGrid;
            mainGrid.Children.Add(scrollView);
            root.Children.Add(mainGrid);

            var connectionFrame = new Frame
            {
                BackgroundColor = Color.Black,
                CornerRadius = 8,
                HeightRequest = 66,
                Margin = new Thickness(5, 50, 5, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            connectionFrame.SetBinding(VisualElement.IsVisibleProperty, "NetworkConnectionNotFound");
            if (connectionFrame.StyleId == null)
                connectionFrame.StyleId = "feConnection";

            var connectionLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                Text = "Your internet connection is unstable. App functionality will return when a connection is reestablished.",
                TextColor = Color.White,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center
            };
            connectionFrame.Content = connectionLabel;
            root.Children.Add(connectionFrame);

            feConnection = connectionFrame;

            Content = root;
        }

        Grid CreateMenuItem(string text, string commandPath, bool fillWidth = false)
        {
            // Each row has a star-width column for the label and a fixed 30-wide column for the
            // arrow, in one 40-high row.
            var item = new Grid
            {
                Padding = new Thickness(10, 0, 10, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 30 }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = 40 }
                }
            };
            if (fillWidth)
                item.HorizontalOptions = LayoutOptions.FillAndExpand;

            // The row's tap and its button both bind to the same command path, so either one runs
            // the same command.
            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            item.GestureRecognizers.Add(tapGesture);

            var button = new Button();
            button.SetBinding(Button.CommandProperty, commandPath);
            button.Text = text;
            button.Style = GetResource<Style>("MenuButton");
            if (fillWidth)
                button.HorizontalOptions = LayoutOptions.StartAndExpand;
            Grid.SetRow(button, 0);
            Grid.SetColumn(button, 0);
            item.Children.Add(button);

            // The arrow gets no command binding of its own.
            var arrowButton = new ImageButton
            {
                Source = "arrow_right_green.png",
                Style = GetResource<Style>("MenuImageButton")
            };
            Grid.SetRow(arrowButton, 0);
            Grid.SetColumn(arrowButton, 1);
            item.Children.Add(arrowButton);

            return item;
        }

        static BoxView CreateSeparator()
        {
            // The -5 side margins cancel the menu stack's 5-unit horizontal padding, so the line
            // runs the full width of the frame.
            return new BoxView
            {
                Margin = new Thickness(-5, 0, -5, 0),
                HeightRequest = 1,
                BackgroundColor = GetResource<Color>("Gray6")
            };
        }

        static T GetResource<T>(string key)
        {
            // A missing key, or a value of another type, makes this throw instead of returning a
            // default.
            return (T)Application.Current.Resources[key];
        }
    }
}
