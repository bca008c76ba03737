/*
 * Builds a dimmed overlay page without a nav bar, holding a close button and a scrolling card of
 * draft tools whose lifecycle events, buttons and toggle bind to commands on the binding context.
 */
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class EditLeagueSettingsPage : ContentPage
    {
        private void InitializeComponent()
        {
            Shell.SetNavBarIsVisible(this, false);
            BackgroundColor = new Color(0d, 0d, 0d, 0.8d);

            var appearingBehavior = new EventToCommandBehavior { EventName = "Appearing" };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageAppearingCommand");
            Behaviors.Add(appearingBehavior);

            var disappearingBehavior = new EventToCommandBehavior { EventName = "Disappearing" };
            disappearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageDisappearingCommand");
            Behaviors.Add(disappearingBehavior);

            var rootGrid = new Grid
            {
                RowSpacing = 20d,
                ColumnSpacing = 0d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(46d) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var closeShadowFrame = new Frame
            {
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(50d, 0d, 50d, 10d),
                WidthRequest = 60d,
                HasShadow = true
            };
            Grid.SetRow(closeShadowFrame, 0);
            closeShadowFrame.SetValue(ShadowEffect.ColorProperty, Color.White);
            closeShadowFrame.SetValue(ShadowEffect.OpacityProperty, 0.5d);
            closeShadowFrame.SetValue(ShadowEffect.RadiusProperty, 20d);
            closeShadowFrame.SetValue(ShadowEffect.OffsetXProperty, 10d);
            closeShadowFrame.SetValue(ShadowEffect.OffsetYProperty, 15d);
            rootGrid.Children.Add(closeShadowFrame);

            var closeButton = new ImageButton
            {
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(0d, 0d, 0d, 10d),
                WidthRequest = 60d,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(closeButton, 0);
            closeButton.SetOnAppTheme<ImageSource>(ImageButton.SourceProperty, "fl_icon_ClosePopup_Light.png", "fl_icon_ClosePopup_Light.png");
            closeButton.SetBinding(ImageButton.CommandProperty, "CloseCommand");
            closeButton.SetValue(ShadowEffect.ColorProperty, Color.White);
            closeButton.SetValue(ShadowEffect.OffsetXProperty, 15d);
            closeButton.SetValue(ShadowEffect.OffsetYProperty, 30d);
            closeButton.SetValue(ShadowEffect.RadiusProperty, 50d);
            rootGrid.Children.Add(closeButton);

            var containerFrame = new Frame
            {
                Style = GetResource<Style>("ContainerFrame"),
                CornerRadius = 18f,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0d),
                Padding = new Thickness(0d, 25d, 0d, 0d)
            };
            Grid.SetRow(containerFrame, 1);

            var scrollView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill
            };

            var contentStack = new StackLayout
            {
                Spacing = 0d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(10d, 0d, 10d, 10d)
            };

            var titleLabel = new Label
            {
                Text = "COMMISH TOOLS",
                Style = GetResource<Style>("HeaderTitle"),
                FontFamily = "SpaceGroteskBold",
                VerticalOptions = LayoutOptions.Center
            };
            SetThemeColor(titleLabel, Label.TextColorProperty, "SystemBlueLight", "SystemBlueDark");
            contentStack.Children.Add(titleLabel);

            contentStack.Children.Add(new Label
            {
                Margin = new Thickness(0d, 10d, 0d, 0d),
                Text = "Draft Room Tools",
                Style = GetResource<Style>("EditTextHeaderLabel")
            });

            contentStack.Children.Add(new Label
            {
                Style = GetResource<Style>("EditTextTermsLabel"),
                Text = "The draft must be paused in order to rewind picks.",
                FontSize = 15d,
                VerticalOptions = LayoutOptions.Center
            });

            var draftRoomButtonsGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 10d
            };
            var pauseDraftButton = new Button
            {
                Style = GetResource<Style>("BlueButton"),
                Margin = new Thickness(0d, 10d, 0d, 0d),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            pauseDraftButton.SetBinding(Button.TextProperty, "PauseDraftButtonText");
            Grid.SetColumn(pauseDraftButton, 0);
            draftRoomButtonsGrid.Children.Add(pauseDraftButton);
            var rewindPickButton = new Button
            {
                Text = "REWIND PICK",
                Style = GetResource<Style>("DisabledButton"),
                Margin = new Thickness(0d, 10d, 0d, 0d),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(rewindPickButton, 1);
            draftRoomButtonsGrid.Children.Add(rewindPickButton);
            contentStack.Children.Add(draftRoomButtonsGrid);

            var firstSeparator = new BoxView
            {
                Margin = new Thickness(0d, 15d, 0d, 15d),
                HeightRequest = 1d,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            SetThemeColor(firstSeparator, VisualElement.BackgroundColorProperty, "SystemGray4Light", "SystemGray4Dark");
            contentStack.Children.Add(firstSeparator);

            contentStack.Children.Add(new Label
            {
                Margin = new Thickness(0d),
                Text = "Draft Order",
                Style = GetResource<Style>("EditTextHeaderLabel")
            });

            var draftOrderTopLine = new BoxView
            {
                HeightRequest = 1d,
                Margin = new Thickness(0d)
            };
            SetThemeColor(draftOrderTopLine, VisualElement.BackgroundColorProperty, "SystemGray4Light", "SystemGray4Dark");
            contentStack.Children.Add(draftOrderTopLine);

            var draftOrderGrid = new Grid
            {
                ColumnSpacing = 0d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0d,
                Margin = new Thickness(-10d, 0d, -10d, 0d)
            };
            SetThemeColor(draftOrderGrid, VisualElement.BackgroundColorProperty, "BackgroundColorLight", "BackgroundColorDark");
            draftOrderGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(38d) });
            draftOrderGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1d) });
            draftOrderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(24d) });
            draftOrderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            draftOrderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d) });
            draftOrderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(34d) });

            var pickNumberFrame = new Frame
            {
                Margin = new Thickness(-10d, 0d, 0d, 0d),
                BackgroundColor = Color.Red,
                CornerRadius = 5f,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(pickNumberFrame, 0);
            Grid.SetColumn(pickNumberFrame, 0);
            draftOrderGrid.Children.Add(pickNumberFrame);

            var pickNumberLabel = new Label
            {
                Text = "2",
                TextColor = Color.White,
                FontSize = 14d,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(pickNumberLabel, 0);
            Grid.SetColumn(pickNumberLabel, 0);
            draftOrderGrid.Children.Add(pickNumberLabel);

            var teamNameLabel = new Label
            {
                Text = "TEAM NAME TEAM NAME.",
                FontSize = 14d,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(10d, 0d, 0d, 0d)
            };
            Grid.SetRow(teamNameLabel, 0);
            Grid.SetColumn(teamNameLabel, 1);
            draftOrderGrid.Children.Add(teamNameLabel);

            var dragHandleDivider = new BoxView
            {
                Margin = new Thickness(0d)
            };
            Grid.SetRow(dragHandleDivider, 0);
            Grid.SetColumn(dragHandleDivider, 2);
            SetThemeColor(dragHandleDivider, VisualElement.BackgroundColorProperty, "SystemGray4Light", "SystemGray4Dark");
            draftOrderGrid.Children.Add(dragHandleDivider);

            var dragHandleImage = new Image
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(7d, 6d, 3d, 6d),
                Aspect = Aspect.AspectFit
            };
            Grid.SetRow(dragHandleImage, 0);
            Grid.SetColumn(dragHandleImage, 3);
            dragHandleImage.SetOnAppTheme<ImageSource>(Image.SourceProperty, "fl_icon_DragHandle_Light.png", "fl_icon_DragHandle_Dark.png");
            draftOrderGrid.Children.Add(dragHandleImage);

            var draftOrderBottomLine = new BoxView
            {
                Margin = new Thickness(-10d, 0d, -10d, 0d)
            };
            Grid.SetRow(draftOrderBottomLine, 1);
            Grid.SetColumnSpan(draftOrderBottomLine, 4);
            SetThemeColor(draftOrderBottomLine, VisualElement.BackgroundColorProperty, "SystemGray4Light", "SystemGray4Dark");
            draftOrderGrid.Children.Add(draftOrderBottomLine);

            contentStack.Children.Add(draftOrderGrid);

            contentStack.Children.Add(new Button
            {
                Text = "SAVE DRAFT ORDER",
                Style = GetResource<Style>("NeutralButton"),
                Margin = new Thickness(0d, 10d, 0d, 0d),
                HorizontalOptions = LayoutOptions.FillAndExpand
            });

            var secondSeparator = new BoxView
            {
                Margin = new Thickness(0d, 15d, 0d, 15d),
                HeightRequest = 1d,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            SetThemeColor(secondSeparator, VisualElement.BackgroundColorProperty, "SystemGray4Light", "SystemGray4Dark");
            contentStack.Children.Add(secondSeparator);

            contentStack.Children.Add(new Label
            {
                Margin = new Thickness(0d),
                Text = "Draft Date & Time",
                Style = GetResource<Style>("EditTextHeaderLabel")
            });

            var draftTimeGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 12d
            };
            draftTimeGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(16d) });
            draftTimeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var dateLabel = new Label { Text = "Date", FontSize = 14d };
            Grid.SetRow(dateLabel, 0);
            Grid.SetColumn(dateLabel, 0);
            draftTimeGrid.Children.Add(dateLabel);

            var startTimeLabel = new Label { Text = "Start Time (ET)", FontSize = 14d };
            Grid.SetRow(startTimeLabel, 0);
            Grid.SetColumn(startTimeLabel, 1);
            draftTimeGrid.Children.Add(startTimeLabel);

            var dateEntry = new Entry
            {
                Style = GetResource<Style>("FullEntry"),
                Placeholder = "08-26"
            };
            Grid.SetRow(dateEntry, 1);
            Grid.SetColumn(dateEntry, 0);
            draftTimeGrid.Children.Add(dateEntry);

            var startTimeEntry = new Entry
            {
                Style = GetResource<Style>("FullEntry"),
                Placeholder = "7:30 PM"
            };
            Grid.SetRow(startTimeEntry, 1);
            Grid.SetColumn(startTimeEntry, 1);
            draftTimeGrid.Children.Add(startTimeEntry);

            contentStack.Children.Add(draftTimeGrid);

            contentStack.Children.Add(new Button
            {
                Margin = new Thickness(0d, 10d, 0d, 0d),
                Text = "SAVE DRAFT TIME",
                Style = GetResource<Style>("NeutralButton"),
                HorizontalOptions = LayoutOptions.FillAndExpand
            });

            var certifyGrid = new Grid();
            certifyGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            certifyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            certifyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(56d) });

            var certifyLabel = new Label
            {
                Margin = new Thickness(3d, 0d, 0d, 0d),
                Style = GetResource<Style>("EditTextTermsLabel"),
                Text = "I certify that all information provided is accurate and complete. I authorize PriroLin.example to perform and review necessary identity verification checks."
            };
            Grid.SetColumn(certifyLabel, 0);
            certifyGrid.Children.Add(certifyLabel);

            var optionGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(optionGrid, 1);
            optionGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25d) });

            var optionFrame = new Frame
            {
                Margin = new Thickness(0d, 0d, 10d, 0d),
                CornerRadius = 12f
            };
            optionFrame.SetBinding(VisualElement.StyleProperty, "AllInfoCorrectOptionFrameStyle");
            optionGrid.Children.Add(optionFrame);

            var optionToggleGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0d, 0d, 10d, 0d)
            };
            optionToggleGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(18d) });
            optionToggleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            optionToggleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var optionTap = new TapGestureRecognizer();
            optionTap.SetBinding(TapGestureRecognizer.CommandProperty, "AllInfoCorrectSettingChangedCommand");
            optionToggleGrid.GestureRecognizers.Add(optionTap);

            var inactiveOptionFrame = new Frame
            {
                Margin = new Thickness(3d, 0d, 0d, 0d),
                Style = GetResource<Style>("RadioButton")
            };
            Grid.SetColumn(inactiveOptionFrame, 0);
            inactiveOptionFrame.SetBinding(VisualElement.IsVisibleProperty, "AllInfoCorrectOptionInactive");
            optionToggleGrid.Children.Add(inactiveOptionFrame);

            var activeOptionFrame = new Frame
            {
                Margin = new Thickness(0d, 0d, 3d, 0d),
                Style = GetResource<Style>("RadioButton")
            };
            Grid.SetColumn(activeOptionFrame, 1);
            activeOptionFrame.SetBinding(VisualElement.IsVisibleProperty, "AllInfoCorrectOptionActive");
            optionToggleGrid.Children.Add(activeOptionFrame);

            optionGrid.Children.Add(optionToggleGrid);
            certifyGrid.Children.Add(optionGrid);
            contentStack.Children.Add(certifyGrid);

            scrollView.Content = contentStack;
            containerFrame.Content = scrollView;
            rootGrid.Children.Add(containerFrame);
            Content = rootGrid;
        }

        private static T GetResource<T>(string key)
        {
            // A missing key leaves value null, so a Style lookup returns null, while a Color
            // lookup fails when null is unboxed.
            Application.Current.Resources.TryGetValue(key, out object value);
            return (T)value;
        }

        private static void SetThemeColor(BindableObject target, BindableProperty property, string lightKey, string darkKey)
        {
            target.SetOnAppTheme(property, GetResource<Color>(lightKey), GetResource<Color>(darkKey));
        }
    }
}
