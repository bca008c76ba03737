/*
 * Builds the team settings screen in code: a back button and title row above a scrolling form with
 * a team name entry, a logo upload button, three push notification toggles and a submit button.
 * Every control binds to the TeamSettingsViewModel set as the binding context, so input and
 * actions flow through bindings and commands rather than event handlers. Each toggle comes from
 * CreateNotificationOption, which forms its binding paths by adding fixed suffixes to a setting
 * name, so the view model must expose matching members. Styles and colors are looked up in
 * application resources through FindResource.
 */
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Guillotine.ViewModels;
using FFImageLoading.Forms;

namespace Guillotine.Views
{
    public partial class TeamSettingsPage : ContentPage
    {
        /// <summary>
        /// The binding context is assigned before any control is built, so each binding set below
        /// resolves against the view model; the appearing behavior runs PageAppearingCommand on
        /// every Appearing event.
        /// </summary>
        private void InitializeComponent()
        {
            GuillotineTeamSettingsPage = this;

            Shell.SetPresentationMode(this, PresentationMode.NotAnimated);
            Shell.SetNavBarIsVisible(this, false);
            Shell.SetTabBarIsVisible(this, true);
            Shell.SetFlyoutBehavior(this, FlyoutBehavior.Disabled);

            BindingContext = new TeamSettingsViewModel();

            var appearingBehavior = new EventToCommandBehavior { EventName = "Appearing" };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageAppearingCommand");
            Behaviors.Add(appearingBehavior);

            Padding = Device.RuntimePlatform == Device.iOS
                ? new Thickness(0, 40, 0, 0)
                : new Thickness(0, 0, 0, 0);

            var rootGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = 46 },
                    new RowDefinition { Height = GridLength.Star }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 60 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 60 }
                }
            };

            var backButton = new ImageButton
            {
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(5, 0, 0, 0),
                Padding = new Thickness(0, 15, 0, 15),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(backButton, 0);
            backButton.SetOnAppTheme<ImageSource>(ImageButton.SourceProperty, "fl_icon_ArrowLeft_Light.png", "fl_icon_ArrowLeft_Dark.png");
            backButton.SetBinding(ImageButton.CommandProperty, "BackCommand");
            rootGrid.Children.Add(backButton);

            var titleLabel = new Label
            {
                Style = FindResource<Style>("EditTextTitleLabel"),
                Text = "Team Settings"
            };
            Grid.SetColumn(titleLabel, 1);
            rootGrid.Children.Add(titleLabel);

            var formStack = new StackLayout
            {
                Spacing = 6,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(formStack, 0);
            Grid.SetColumnSpan(formStack, 3);

            formStack.Children.Add(new Label
            {
                Text = "TEAM NAME",
                Style = FindResource<Style>("EditTextHeaderLabel")
            });

            var teamNameEntry = new Entry
            {
                Placeholder = "Team Name",
                Style = FindResource<Style>("FullEntry")
            };
            teamNameEntry.SetBinding(Entry.TextProperty, "TeamSettingsVM.TeamName");
            teamNameEntry.Effects.Add(new RemoveBorderEffect());

            var teamNameStack = new StackLayout { Spacing = 0 };
            teamNameStack.Children.Add(teamNameEntry);

            formStack.Children.Add(new Frame
            {
                Style = FindResource<Style>("EditTextFrame"),
                Content = teamNameStack
            });

            // The team logo: the view model's UpdateTeamLogoCommand picks a photo and uploads it; nothing else offers it.
            formStack.Children.Add(new Label
            {
                Text = "TEAM LOGO",
                Style = FindResource<Style>("EditTextHeaderLabel")
            });
            var teamLogoLabel = new Label();
            teamLogoLabel.SetBinding(Label.TextProperty, "TeamSettingsVM.TeamLogo");
            formStack.Children.Add(teamLogoLabel);
            var teamLogoButton = new Button { Text = "UPLOAD LOGO" };
            teamLogoButton.SetBinding(Button.CommandProperty, "UpdateTeamLogoCommand");
            formStack.Children.Add(teamLogoButton);

            var headerSeparator = new BoxView
            {
                Margin = new Thickness(-10, 16, -10, 16),
                HeightRequest = 1
            };
            headerSeparator.SetOnAppTheme(VisualElement.BackgroundColorProperty,
                FindResource<Color>("SystemGray4Light"),
                FindResource<Color>("SystemGray4Dark"));
            formStack.Children.Add(headerSeparator);

            formStack.Children.Add(new Label
            {
                Margin = new Thickness(0, 16, 0, 0),
                Text = "Push Notification Settings",
                Style = FindResource<Style>("EditTextHeaderLabel")
            });

            formStack.Children.Add(CreateNotificationOption("Receive trade notifications.", "ReceiveTradeNotifications"));
            formStack.Children.Add(CreateOptionSeparator());
            formStack.Children.Add(CreateNotificationOption("Receive chat notifications.", "ReceiveMessageBoardPostsNotifications"));
            formStack.Children.Add(CreateOptionSeparator());
            formStack.Children.Add(CreateNotificationOption("Receive slow draft pick notifications.", "ReceiveSlowDraftPickNotifications"));

            var submitButton = new Button
            {
                Text = "SUBMIT",
                Style = FindResource<Style>("BlueButton"),
                Margin = new Thickness(0, 10, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            submitButton.SetBinding(Button.CommandProperty, "SubmitCommand");
            formStack.Children.Add(submitButton);

            var contentGrid = new Grid
            {
                BackgroundColor = Color.Transparent,
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = 12 }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 68 },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            contentGrid.Children.Add(formStack);

            var bottomFrame = new Frame
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 54f,
                Margin = new Thickness(0, 0, 0, -50),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(bottomFrame, 1);
            Grid.SetColumn(bottomFrame, 1);
            bottomFrame.SetOnAppTheme(VisualElement.BackgroundColorProperty,
                FindResource<Color>("BackgroundColorLight"),
                FindResource<Color>("BackgroundColorDark"));
            contentGrid.Children.Add(bottomFrame);

            var scrollView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = contentGrid
            };

            var containerFrame = new Frame
            {
                Style = FindResource<Style>("ContainerFrame"),
                Padding = new Thickness(20, 10, 20, 0),
                Content = scrollView
            };
            Grid.SetRow(containerFrame, 1);
            Grid.SetRowSpan(containerFrame, 2);
            Grid.SetColumnSpan(containerFrame, 3);
            rootGrid.Children.Add(containerFrame);

            Content = rootGrid;
        }

        /// <summary>
        /// Builds one toggle row from a label, a styled track and two knob frames. For
        /// "ReceiveTradeNotifications" it binds ReceiveTradeNotificationsOptionFrameStyle,
        /// ReceiveTradeNotificationsSettingChangedCommand, ReceiveTradeNotificationsOptionInactive
        /// and ReceiveTradeNotificationsOptionActive; a misspelled name leaves those bindings
        /// unresolved without throwing.
        /// </summary>
        private static Grid CreateNotificationOption(string text, string settingName)
        {
            var optionGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 60 }
                }
            };

            var textLabel = new Label
            {
                Style = FindResource<Style>("EditTextTermsLabel"),
                Text = text,
                FontSize = 15,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(textLabel, 0);
            optionGrid.Children.Add(textLabel);

            var switchGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                RowDefinitions =
                {
                    new RowDefinition { Height = 26 }
                }
            };
            Grid.SetColumn(switchGrid, 1);

            var trackFrame = new Frame
            {
                CornerRadius = 13f,
                Margin = new Thickness(0, 0, 10, 0)
            };
            // The track's style comes from the view model, so the on and off look is chosen there,
            // not here.
            trackFrame.SetBinding(VisualElement.StyleProperty, settingName + "OptionFrameStyle");
            switchGrid.Children.Add(trackFrame);

            var knobGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 10, 0),
                RowDefinitions =
                {
                    new RowDefinition { Height = 20 }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            knobGrid.StyleId = settingName;
            var tapGesture = new TapGestureRecognizer();
            // The gesture sits on the whole knob grid, so a tap on either half runs the setting's
            // command.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, settingName + "SettingChangedCommand");
            knobGrid.GestureRecognizers.Add(tapGesture);

            var inactiveKnob = new Frame
            {
                Margin = new Thickness(3, 0, 0, 0),
                Style = FindResource<Style>("RadioButton")
            };
            Grid.SetColumn(inactiveKnob, 0);
            // The inactive knob sits in the left column and the active one in the right; only one
            // shows when the two flags are opposite.
            inactiveKnob.SetBinding(VisualElement.IsVisibleProperty, settingName + "OptionInactive");
            knobGrid.Children.Add(inactiveKnob);

            var activeKnob = new Frame
            {
                Margin = new Thickness(0, 0, 3, 0),
                Style = FindResource<Style>("RadioButton")
            };
            Grid.SetColumn(activeKnob, 1);
            activeKnob.SetBinding(VisualElement.IsVisibleProperty, settingName + "OptionActive");
            knobGrid.Children.Add(activeKnob);

            switchGrid.Children.Add(knobGrid);
            optionGrid.Children.Add(switchGrid);

            return optionGrid;
        }

        /// <summary>
        /// Themed one-pixel line placed between notification rows.
        /// </summary>
        private static BoxView CreateOptionSeparator()
        {
            var separator = new BoxView
            {
                Margin = new Thickness(0, 6, 0, 6),
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            separator.SetOnAppTheme(VisualElement.BackgroundColorProperty,
                FindResource<Color>("SystemGray4Light"),
                FindResource<Color>("SystemGray4Dark"));
            return separator;
        }

        /// <summary>
        /// Casts with no fallback: a missing key throws KeyNotFoundException and a value of another
        /// type throws InvalidCastException, so errors show up while the page is built.
        /// </summary>
        private static T FindResource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }
    }
}
