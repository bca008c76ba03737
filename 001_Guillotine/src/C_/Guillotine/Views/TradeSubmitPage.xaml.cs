/*
 * Provides a Xamarin.Forms page that takes a TradeSubmitViewModel as its BindingContext, reserves
 * bottom padding whenever it appears, and refreshes the Syncfusion list named TradeSubmitView
 * while it scrolls. The nested RosteredPlayerTemplate builds one player row in code: a name that
 * can be tapped, a position badge, a team logo, a matchup box with a health icon, a news button,
 * and three point columns. Each control in the row binds to properties of its own item, except the
 * name tap, which finds its command on the enclosing page's BindingContext. Theme colours and
 * styles come from keys in Application.Current.Resources; a missing key yields null.
 */
using Guillotine.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TradeSubmitPage : ContentPage
    {
        /// <summary>
        /// Builds the XAML tree only and assigns no BindingContext here, so bindings on the page
        /// resolve only if one is set elsewhere.
        /// </summary>
        public TradeSubmitPage()
        {
            InitializeComponent ();
            
        }
        /// <summary>
        /// Builds the XAML tree, then assigns the view model, so the controls made by
        /// InitializeComponent inherit it as their binding source.
        /// </summary>
        public TradeSubmitPage(TradeSubmitViewModel viewModel)
        {
            
            InitializeComponent();
            BindingContext = viewModel;

        }

        /// <summary>
        /// Runs every time the page is shown, so the bottom padding is reset to
        /// Constants.FooterHeightMinimum each time, which keeps content clear of that much space at
        /// the bottom of the page.
        /// </summary>
        protected override void OnAppearing()
        {
            Padding = new Thickness(0, 0, 0, Constants.FooterHeightMinimum);
            base.OnAppearing();
        }

        /// <summary>
        /// Handles every scroll event from the Syncfusion list, so the write, the header change and
        /// both refreshes all repeat many times during a single scroll gesture.
        /// </summary>
        private void CollectionView_Scrolled(object sender, Syncfusion.ListView.XForms.ItemScrolledEventArgs e)
        {
            Console.WriteLine("scrolling");

            // Sets the header height back to 45 on each event, and RefreshView then lays the list
            // out again with that height.
            TradeSubmitView.HeaderHeightRequest = 45;
            TradeSubmitView.RefreshView();
            
            TradeSubmitView.RefreshList();
        }

        private sealed partial class RosteredPlayerTemplate
        {
            /// <summary>
            /// Returns the finished row as object, a type that fits the Func&lt;object&gt; factory
            /// a Xamarin.Forms DataTemplate accepts. A new tree of controls is built on each call.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var root = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };

                // The outer grid has a 54-unit content row and a 3-unit row for the divider;
                // column 0 (star) takes the player details and column 1 takes the fixed-width
                // points block.
                var rowGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(5, 0, 5, 0),
                    RowSpacing = 0
                };
                rowGrid.RowDefinitions.Add(new RowDefinition { Height = 54 });
                rowGrid.RowDefinitions.Add(new RowDefinition { Height = 3 });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                // 150 equals the three 50-unit stat columns added to statsGrid below.
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 150 });

                // Player name and details
                var playerGrid = new Grid
                {
                    RowSpacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // The star row gets the name, and the 30-unit row below it gets the detail strip.
                Grid.SetColumn(playerGrid, 0);
                playerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                playerGrid.RowDefinitions.Add(new RowDefinition { Height = 30 });

                var nameLabel = new Label { Padding = new Thickness(5, 0, 0, 0) };
                Grid.SetRow(nameLabel, 0);
                nameLabel.SetBinding(Label.TextProperty, "FullName");
                // The cast to Style takes null when the key is missing, and the label then keeps
                // its default look.
                nameLabel.Style = (Style)GetResource("PlayerCardLink");
                var nameTap = new TapGestureRecognizer();
                // The row's BindingContext is the player item, so the command is read from the
                // BindingContext of the nearest ancestor TradeSubmitPage.
                nameTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.PlayerCardCommand",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(TradeSubmitPage))));
                // Binding the parameter to "." passes the whole player item, not one of its
                // properties, to PlayerCardCommand.
                nameTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                nameLabel.GestureRecognizers.Add(nameTap);
                playerGrid.Children.Add(nameLabel);

                var detailGrid = new Grid
                {
                    Padding = new Thickness(5, 3, 0, 5),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 0,
                    ColumnSpacing = 5
                };
                Grid.SetRow(detailGrid, 1);
                // Three detail columns: 30 for the position badge, 24 for the team logo, and Auto
                // for the matchup and news strip.
                detailGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 30 });
                detailGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 24 });
                detailGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                detailGrid.RowDefinitions.Add(new RowDefinition { Height = 18 });

                // A square frame with no padding, so the bound PositionColor fills the whole
                // 30-by-18 badge cell behind the white position text.
                var positionFrame = new Frame
                {
                    CornerRadius = 0,
                    Padding = new Thickness(0, 0, 0, 0)
                };
                Grid.SetColumn(positionFrame, 0);
                positionFrame.SetBinding(VisualElement.BackgroundColorProperty, "PositionColor");
                var positionLabel = new Label
                {
                    TextColor = Color.White,
                    FontSize = 11,
                    FontFamily = "SpaceGroteskBold",
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                positionLabel.SetBinding(Label.TextProperty, "Position");
                positionFrame.Content = positionLabel;
                detailGrid.Children.Add(positionFrame);

                var teamLogo = new Image
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                Grid.SetColumn(teamLogo, 1);
                teamLogo.SetBinding(Image.SourceProperty, "NFLTeamLogoSourceFilename");
                detailGrid.Children.Add(teamLogo);

                var infoStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 3
                };
                Grid.SetColumn(infoStack, 2);

                var matchupFrame = new Frame
                {
                    Padding = new Thickness(0, 1, 0, 1),
                    Margin = new Thickness(0, 0, 0, 0),
                    CornerRadius = 5,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.Start
                };
                // SetOnAppTheme switches between the light and dark resource values whenever the
                // app theme changes, so no code has to re-run on a theme change.
                matchupFrame.SetOnAppTheme(VisualElement.BackgroundColorProperty,
                    GetResource("SystemGray5Light"), GetResource("SystemGray5Dark"));

                var matchupGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ColumnSpacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                matchupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                matchupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var opponentStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 1,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(2, 0, 2, 0)
                };
                Grid.SetColumn(opponentStack, 0);
                // Shows the bound HomeAwayIndicator text just before the opponent's logo.
                var homeAwayLabel = new Label
                {
                    Margin = new Thickness(1, 0, 0, 0),
                    FontSize = 11,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                homeAwayLabel.SetBinding(Label.TextProperty, "HomeAwayIndicator");
                opponentStack.Children.Add(homeAwayLabel);
                var opponentLogo = new Image
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    Aspect = Aspect.AspectFit,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                opponentLogo.SetBinding(Image.SourceProperty, "OpponentNFLTeamLogoSourceFilename");
                opponentStack.Children.Add(opponentLogo);
                matchupGrid.Children.Add(opponentStack);

                // The negative top and bottom margins stretch this frame one unit past the matchup
                // grid's edges, and its colour is taken from the background resources.
                var separatorFrame = new Frame
                {
                    Margin = new Thickness(0, -1, 0, -1),
                    Padding = new Thickness(0, 0, 0, 0)
                };
                Grid.SetColumn(separatorFrame, 1);
                separatorFrame.SetOnAppTheme(VisualElement.BackgroundColorProperty,
                    GetResource("BackgroundColorLight"), GetResource("BackgroundColorDark"));
                matchupGrid.Children.Add(separatorFrame);

                var healthStack = new StackLayout
                {
                    Margin = new Thickness(6, 0, 6, 0),
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 4,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(healthStack, 2);
                var healthImage = new Image
                {
                    Aspect = Aspect.AspectFit,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 12,
                    Margin = new Thickness(0, 1, 0, 0),
                    HorizontalOptions = LayoutOptions.Center
                };
                healthImage.SetBinding(Image.SourceProperty, "HealthStatusImageSourceFilename");
                healthStack.Children.Add(healthImage);
                matchupGrid.Children.Add(healthStack);

                matchupFrame.Content = matchupGrid;
                infoStack.Children.Add(matchupFrame);

                // A transparent background leaves only the bound PlayerNewsImageSource image
                // visible; no command is set on the button here.
                var newsButton = new ImageButton
                {
                    BackgroundColor = Color.Transparent,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                newsButton.SetBinding(ImageButton.SourceProperty, "PlayerNewsImageSource");
                infoStack.Children.Add(newsButton);

                detailGrid.Children.Add(infoStack);
                playerGrid.Children.Add(detailGrid);
                rowGrid.Children.Add(playerGrid);

                // Points columns
                var statsGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    ColumnSpacing = 0
                };
                // Aligned to the end of column 1, so the three 50-unit columns sit at the right
                // edge of the row.
                Grid.SetColumn(statsGrid, 1);
                statsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 50 });
                statsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 50 });
                statsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 50 });
                // Each call gives a fixed caption and a binding path, so caption "PPG" shows above
                // the item's AvgFP value in column 1.
                statsGrid.Children.Add(CreateStatColumn(0, "LW PTS", "LastWeekFP"));
                statsGrid.Children.Add(CreateStatColumn(1, "PPG", "AvgFP"));
                statsGrid.Children.Add(CreateStatColumn(2, "PROJ", "ProjectedFantasyPointsLabel"));
                rowGrid.Children.Add(statsGrid);

                // A 1-unit line with 1-unit margins above and below fills the 3-unit second row (1
                // + 1 + 1).
                var divider = new BoxView
                {
                    HeightRequest = 1,
                    Margin = new Thickness(0, 1, 0, 1)
                };
                Grid.SetRow(divider, 1);
                Grid.SetColumnSpan(divider, 3);
                divider.SetOnAppTheme(VisualElement.BackgroundColorProperty,
                    GetResource("SystemGray4Light"), GetResource("SystemGray4Dark"));
                rowGrid.Children.Add(divider);

                root.Children.Add(rowGrid);
                // The outer StackLayout wraps the row grid and is returned as the template's root.
                return root;
            }

            /// <summary>
            /// Builds one caption-over-value stack in the given column. The caption is fixed text
            /// and the value is bound to valuePath on the row item, with theme-aware colours for
            /// both.
            /// </summary>
            private static StackLayout CreateStatColumn(int column, string caption, string valuePath)
            {
                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 3,
                    Margin = new Thickness(0, 0, 5, 0),
                    Padding = new Thickness(0, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(stack, column);

                var captionLabel = new Label
                {
                    Text = caption,
                    FontSize = 11
                };
                captionLabel.SetOnAppTheme(Label.TextColorProperty,
                    GetResource("SystemGrayLight"), GetResource("SystemGrayDark"));
                stack.Children.Add(captionLabel);

                var valueLabel = new Label { FontSize = 13 };
                // Only the value label is bound, so the caption stays the same for every item.
                valueLabel.SetBinding(Label.TextProperty, valuePath);
                valueLabel.SetOnAppTheme(Label.TextColorProperty,
                    GetResource("TextColorLight"), GetResource("TextColorDark"));
                stack.Children.Add(valueLabel);

                return stack;
            }

            /// <summary>
            /// Looks the key up in the application-wide resource dictionary and returns null, not
            /// an exception, when the key is absent.
            /// </summary>
            private static object GetResource(string key)
            {
                return Application.Current.Resources.TryGetValue(key, out var value) ? value : null;
            }
        }
    }
}
