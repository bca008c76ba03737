/*
 * Shows a popup page of team scoring whose binding context is the shared view model in
 * Shared.Globals.Vm, and scales it down by device type. It also builds, in code, a row view for
 * one player's score. GetModal stores a static background-click handler, constructs the popup with
 * an optional swipe callback, asks the interstitial ad to show if its instance is not null, and
 * returns the page. The row built by CreatePlayerScoreTemplate takes its data from a per-player
 * PlayerScoreVM context, while its swipe and tap gestures bind through the popup's own
 * BindingContext to commands on the shared view model.
 */
using System;
using Guillotine.Shared.Models;
using Guillotine.Shared.Monetization;
using Guillotine.Shared.Utilities;
using Guillotine.Shared.ViewModels;
using Guillotine.ViewModels;
using Rg.Plugins.Popup.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamScoreboardPopup : PopupPage
    {
        /// <summary>
        /// Static, so one value is shared by every instance; each GetModal call overwrites it, with
        /// null when no handler is passed.
        /// </summary>
        static Action<PopupPage> BackgroundClickedHandler;
        /// <summary>
        /// onSwiped is optional and is kept as given, null included. The order of steps matters:
        /// the binding context and close behaviour are set before InitializeComponent, and the
        /// helper calls run after the XAML content exists.
        /// </summary>
        public TeamScoreboardPopup(Action<PopupPage, CommandEnum> onSwiped = null)
        {
            _onSwiped = onSwiped;
            // Assigned before InitializeComponent so bindings declared in XAML attach to the
            // shared view model as soon as they are created.
            BindingContext = Shared.Globals.Vm;
            // A tap on the dimmed background does not close the popup; GetModal leaves this false
            // as well.
            CloseWhenBackgroundIsClicked = false;
            InitializeComponent();

            AddPolicyLinks();
            CustomBackgroundClickAction();
            SetWidth();
            ToggleMonetizationVisibility();
        }

        /// <summary>
        /// Sets Scale on the whole page, not a width. Desktop and tablet get 0.35 and every other
        /// idiom gets 0.60, including phone, watch, TV and unknown. For example, content laid out
        /// 1000 units wide shows about 350 units wide on a tablet.
        /// </summary>
        private void SetWidth()
        {
            var idiom = DeviceInfo.Idiom;
            if (idiom == DeviceIdiom.Desktop || idiom == DeviceIdiom.Tablet)
            {
                this.Scale = .35f;
            }
            else
            {
                this.Scale = .60f;
            }
        }

        /// <summary>
        /// Both callbacks may be null. The background handler goes into the static field rather
        /// than onto the instance, so a later call replaces it for any popup still open.
        /// </summary>
        public static TeamScoreboardPopup GetModal(Action<PopupPage> backgroundClickedHandler = null, Action<PopupPage, CommandEnum> onSwiped = null)
        {
            BackgroundClickedHandler = backgroundClickedHandler;
            var modal = new TeamScoreboardPopup(onSwiped)
            {
                CloseWhenBackgroundIsClicked = true
            };
            // This assignment runs after the object initializer, so the returned popup ends with
            // CloseWhenBackgroundIsClicked false.
            modal.CloseWhenBackgroundIsClicked = false;
            // The null-conditional call skips the ad, with no exception, when InterstitialAd is
            // null. The show request is made before the popup is returned to the caller.
            CrossMTAdmob.Current.InterstitialAd?.Show();
            return modal;
        }

        async void AddPolicyLinks()
        {
        }

        static void CustomBackgroundClickAction()
        {
        }

        /// <summary>
        /// Looks in the page's own Resources first and falls back to the application-wide
        /// dictionary. A key defined in both therefore resolves to the page's value.
        /// </summary>
        object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Builds a row grid for one player. It has a slot badge spanning all rows on the left and
        /// a header row with the name, position, logo and scoring. Below that come a stats row with
        /// the points box and a 1-unit separator. Plain bindings use property names of the row's
        /// own binding context, which is expected to be a PlayerScoreVM.
        /// </summary>
        View CreatePlayerScoreTemplate()
        {
            var rowGrid = new Grid
            {
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                Padding = new Thickness(5, 0, 5, 0),
                Margin = new Thickness(0),
            };
            // Fixed row heights of 34, 41 and 1 give each player row a total height of 76 units.
            rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(34) });
            rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(41) });
            rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // The -10 left margin pulls the badge past the grid's 5-unit left padding to the row's
            // edge and beyond.
            var slotFrame = new Frame
            {
                Margin = new Thickness(-10, 0, 0, 0),
                CornerRadius = 5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            Grid.SetRow(slotFrame, 0);
            Grid.SetColumn(slotFrame, 0);
            // Spanning all three rows lets the badge cover the full 76-unit height beside the
            // header and stats.
            Grid.SetRowSpan(slotFrame, 3);
            slotFrame.SetBinding(VisualElement.BackgroundColorProperty, nameof(PlayerScoreVM.StartingSlotColor));
            rowGrid.Children.Add(slotFrame);

            var slotLabel = new Label
            {
                FontFamily = "SpaceGroteskBold",
                FontAttributes = FontAttributes.Bold,
                Margin = new Thickness(-5, 0, 0, 0),
                TextColor = Color.White,
                FontSize = 15,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
            };
            Grid.SetRow(slotLabel, 0);
            Grid.SetColumn(slotLabel, 0);
            Grid.SetRowSpan(slotLabel, 3);
            slotLabel.SetBinding(Label.TextProperty, nameof(PlayerScoreVM.StartingSlot));
            rowGrid.Children.Add(slotLabel);

            // Columns are sized to the name, 30 for the position badge, 24 for the logo, and star
            // for the scoring block.
            var headerGrid = new Grid
            {
                Padding = new Thickness(0, 5, 5, 5),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 5,
            };
            Grid.SetRow(headerGrid, 0);
            Grid.SetColumn(headerGrid, 1);
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(24) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var nameLabel = new Label
            {
                Style = (Style)FindResource("PlayerCardLink"),
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0),
            };
            nameLabel.SetBinding(Label.TextProperty, nameof(PlayerScoreVM.FirstInitialAndLastNameAndNFLTeam));

            // CommandParameter is the plain string "Right" or "Left", so the swipe command can
            // tell direction from its argument.
            var swipeRight = new SwipeGestureRecognizer { Direction = SwipeDirection.Right, CommandParameter = "Right" };
            // source: this makes the path resolve from the popup, not from the row's
            // PlayerScoreVM. The command therefore comes from the popup's BindingContext, the
            // shared view model.
            swipeRight.SetBinding(SwipeGestureRecognizer.CommandProperty, new Binding("BindingContext.SwipeCommand", source: this));
            nameLabel.GestureRecognizers.Add(swipeRight);

            var swipeLeft = new SwipeGestureRecognizer { Direction = SwipeDirection.Left, CommandParameter = "Left" };
            swipeLeft.SetBinding(SwipeGestureRecognizer.CommandProperty, new Binding("BindingContext.SwipeCommand", source: this));
            nameLabel.GestureRecognizers.Add(swipeLeft);

            var playerCardTap = new TapGestureRecognizer();
            playerCardTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PlayerCardCommand", source: this));
            // Unlike the command, this parameter binds to the row's context, so the tapped
            // player's PlayerID is passed to PlayerCardCommand.
            playerCardTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "PlayerID");
            nameLabel.GestureRecognizers.Add(playerCardTap);
            headerGrid.Children.Add(nameLabel);

            // Frame and label below share column 1 and the same margin, so the label's text sits
            // on top of the coloured frame.
            var positionFrame = new Frame
            {
                Margin = new Thickness(0, 5, 0, 2),
                VerticalOptions = LayoutOptions.Center,
            };
            Grid.SetColumn(positionFrame, 1);
            positionFrame.SetBinding(VisualElement.BackgroundColorProperty, nameof(PlayerScoreVM.PositionColor));
            headerGrid.Children.Add(positionFrame);

            var positionLabel = new Label
            {
                TextColor = Color.White,
                FontSize = 11,
                FontFamily = "SpaceGroteskBold",
                Margin = new Thickness(0, 5, 0, 2),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
            };
            Grid.SetColumn(positionLabel, 1);
            positionLabel.SetBinding(Label.TextProperty, nameof(PlayerScoreVM.Position));
            headerGrid.Children.Add(positionLabel);

            var teamLogo = new Image
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 3, 0, 0),
            };
            Grid.SetColumn(teamLogo, 2);
            teamLogo.SetBinding(Image.SourceProperty, nameof(PlayerScoreVM.TeamLogoSourceFilename));
            headerGrid.Children.Add(teamLogo);

            // Three fixed columns of 80, 2 and 66 make the scoring block 148 units wide.
            // EndAndExpand pushes it to the right of the star column.
            var scoringGrid = new Grid
            {
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            Grid.SetColumn(scoringGrid, 3);
            // Picks the light or dark resource by the current app theme. A resource that is not a
            // Color makes the cast throw InvalidCastException.
            scoringGrid.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                (Color)FindResource("SystemGray5Light"), (Color)FindResource("SystemGray5Dark"));
            scoringGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80) });
            scoringGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2) });
            scoringGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(66) });

            var scoringStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 3,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
            };
            Grid.SetColumn(scoringStack, 0);
            var scoringLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
            };
            scoringLabel.SetBinding(Label.FormattedTextProperty, nameof(PlayerScoreVM.FormattedPlayerScoring));
            scoringStack.Children.Add(scoringLabel);
            scoringGrid.Children.Add(scoringStack);

            var scoringDivider = new BoxView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            Grid.SetColumn(scoringDivider, 1);
            scoringDivider.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                (Color)FindResource("SystemGray6Light"), (Color)FindResource("SystemGray6Dark"));
            scoringGrid.Children.Add(scoringDivider);

            var additionalScoringStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 3,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
            };
            Grid.SetColumn(additionalScoringStack, 2);
            var additionalScoringLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
            };
            additionalScoringLabel.SetBinding(Label.FormattedTextProperty, nameof(PlayerScoreVM.FormattedAdditionalPlayerScoring));
            additionalScoringStack.Children.Add(additionalScoringLabel);
            scoringGrid.Children.Add(additionalScoringStack);

            headerGrid.Children.Add(scoringGrid);
            rowGrid.Children.Add(headerGrid);

            // Its second column is 66 wide, the same width as the additional-scoring column in the
            // header's scoring grid.
            var statsGrid = new Grid
            {
                ColumnSpacing = 5,
                Margin = new Thickness(0, 6, 5, 5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            Grid.SetRow(statsGrid, 1);
            Grid.SetColumn(statsGrid, 1);
            statsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            statsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(66) });

            var playerStatsPlaceholder = new ContentView
            {
                StyleId = "PlayerStatsPlaceholder",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            Grid.SetColumn(playerStatsPlaceholder, 0);
            // Content comes from the view model's GeneratePlayerStatsView property, so the view
            // model supplies a View object for this slot.
            playerStatsPlaceholder.SetBinding(ContentView.ContentProperty, nameof(PlayerScoreVM.GeneratePlayerStatsView));
            statsGrid.Children.Add(playerStatsPlaceholder);

            var pointsFrame = new Frame
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
            };
            Grid.SetColumn(pointsFrame, 1);
            pointsFrame.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                (Color)FindResource("SystemGray5Light"), (Color)FindResource("SystemGray5Dark"));

            var pointsLabel = new Label
            {
                FontSize = 17,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
            };
            // F2 always shows two decimals; a Points value of 12.5 displays as "12.50".
            pointsLabel.SetBinding(Label.TextProperty, new Binding(nameof(PlayerScoreVM.Points), stringFormat: "{0:F2}"));
            pointsFrame.Content = pointsLabel;
            statsGrid.Children.Add(pointsFrame);
            rowGrid.Children.Add(statsGrid);

            var rowSeparator = new BoxView
            {
                HeightRequest = 1,
                Margin = new Thickness(0),
            };
            Grid.SetRow(rowSeparator, 2);
            // Sits in the 1-unit third row and spans both columns, drawing a line under the badge
            // and the details.
            Grid.SetColumnSpan(rowSeparator, 2);
            rowSeparator.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                (Color)FindResource("SystemGray4Light"), (Color)FindResource("SystemGray4Dark"));
            rowGrid.Children.Add(rowSeparator);

            return rowGrid;
        }
    }
}
