/*
 * Builds the list-row layout used to show one pickable free agent, with an ADD button, a framed
 * headshot, a tappable name with injury status, and a line of stat labels. CreateFreeAgentTemplate
 * returns a DataTemplate whose factory builds a fresh Grid per cell. Commands resolve through the
 * page's BindingContext, while each row's own binding context supplies the player. FindStyle
 * resolves every named style, checking page resources before application resources.
 */
using Guillotine.ViewModels;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FCFSAddPlayerTopThreePage : ContentPage
    {
        /// <summary>
        /// InitializeComponent loads the compiled XAML, including any page-level resources that
        /// FindStyle searches first.
        /// </summary>
        public FCFSAddPlayerTopThreePage()
        {
            InitializeComponent();
        }

        // Row layout for a free agent that can be picked up.
        private DataTemplate CreateFreeAgentTemplate()
        {
            // The factory runs for each cell the list creates, so every row gets its own grid,
            // controls and bindings rather than sharing instances.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Padding = new Thickness(5, 5, 5, 0)
                };
                // Sizes are fixed: one 44-unit row and eleven columns whose widths sum to 574 (70
                // + 44 + 100 + 80 + 7 × 40).
                grid.RowDefinitions.Add(new RowDefinition { Height = 44 });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 70 });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 44 });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 100 });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 80 });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });

                var addButton = new Button
                {
                    Text = "ADD",
                    Style = FindStyle("SetLineupMoveButton")
                };
                Grid.SetColumn(addButton, 0);
                // The binding source is the page, so the path goes through the page's
                // BindingContext to find the command; the row's own BindingContext is the player
                // item, which the "." binding on the next line passes as the parameter.
                addButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.AddPlayerCommand", source: this));
                addButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
                grid.Children.Add(addButton);

                // If the headshot URL fails to load, the bundled anonymous image is shown instead.
                var headshot = new CachedImage
                {
                    Margin = new Thickness(-1, -1, -1, -1),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 40,
                    ErrorPlaceholder = ImageSource.FromFile("anonymous3.png")
                };
                headshot.SetBinding(CachedImage.SourceProperty, "HeadshotImageUrl");

                var circleFrame = new Frame
                {
                    Style = FindStyle("PlayerImageCircleFrame"),
                    Content = headshot
                };

                // The headshot is wrapped in two styled frames, circle inside border, and only the
                // outer frame is placed in column 1.
                var borderFrame = new Frame
                {
                    Style = FindStyle("PlayerImageBorderFrame"),
                    Content = circleFrame
                };
                Grid.SetColumn(borderFrame, 1);
                grid.Children.Add(borderFrame);

                var nameStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    Margin = new Thickness(0, 0, 0, 0),
                    Padding = new Thickness(0, 0, 0, 0)
                };
                Grid.SetColumn(nameStack, 2);

                var nameLabel = new Label
                {
                    Style = FindStyle("PlayerCardLink")
                };
                nameLabel.SetBinding(Label.TextProperty, "FirstInitialAndLastName");
                var playerCardTap = new TapGestureRecognizer();
                // Same split as the ADD button: the command comes from the page's context, and the
                // tapped row's player is the parameter.
                playerCardTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PlayerCardCommand", source: this));
                playerCardTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                nameLabel.GestureRecognizers.Add(playerCardTap);
                nameStack.Children.Add(nameLabel);

                var injuryLabel = new Label
                {
                    TextColor = Color.Red,
                    FontSize = 12,
                    Margin = new Thickness(2, 0, 0, 4)
                };
                injuryLabel.SetBinding(Label.TextProperty, "InjuryStatus");
                nameStack.Children.Add(injuryLabel);
                grid.Children.Add(nameStack);

                // This local function captures the grid, so each call creates one styled label,
                // places it in the given column, binds its Text to the given path and adds it to
                // the row.
                void AddDataLabel(string path, string styleKey, int column)
                {
                    var label = new Label
                    {
                        Style = FindStyle(styleKey)
                    };
                    Grid.SetColumn(label, column);
                    label.SetBinding(Label.TextProperty, path);
                    grid.Children.Add(label);
                }

                // This label shares column 2 with the name stack, and the next two labels share
                // column 3, so where they sit within those cells depends on the named styles.
                AddDataLabel("NFLTeamAndPositionLabel", "PlayerTeam", 2);
                AddDataLabel("NextGameOpponent", "PlayerOpp", 3);
                AddDataLabel("NextGameKickoff", "PlayerGameTime", 3);
                AddDataLabel("ByeWeek", "TableData", 4);
                AddDataLabel("ProjectedFantasyPointsLabel", "TableData", 5);
                AddDataLabel("PositionRank", "TableData", 6);
                AddDataLabel("OpponentPositionRank", "TableData", 7);
                AddDataLabel("StartingPercentage", "TableData", 8);
                AddDataLabel("OwnedPercentage", "TableData", 9);
                AddDataLabel("AvgFP", "TableData", 10);
                AddDataLabel("LastWeekFP", "TableData", 11);

                return new ViewCell { View = grid };
            });
        }

        /// <summary>
        /// Page resources take precedence over application resources for the same key; if neither
        /// has the key, the result is null and the caller's control gets a null Style.
        /// </summary>
        private Style FindStyle(string key)
        {
            // The "as Style" cast returns null when the key exists but holds a non-Style value,
            // and the lookup then stops without trying the application resources.
            if (Resources != null && Resources.TryGetValue(key, out var pageValue))
                return pageValue as Style;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                return appValue as Style;
            return null;
        }
    }
}
