/*
 * Builds a page whose four position lists (QBs, RBs, WRs, TEs) share one row template. Each row is
 * a single-row grid holding an ADD button, a framed headshot, a tappable name with injury text,
 * and stat labels bound to that row's player item. The buttons and taps bind to commands on the
 * page's BindingContext rather than on the item. Styles are looked up by key, first in the page's
 * resources and then in the application's.
 */
using Xamarin.Forms;
using Guillotine.ViewModels;

using Guillotine.Shared.Models;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PancakeView;
using Xamarin.Essentials;
using FFImageLoading.Forms;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FCFSAddPlayerTopThreePage : ContentPage
    {
        public FCFSAddPlayerTopThreePage()
        {
            InitializeComponent();
            // The chained assignment gives all four lists the same DataTemplate instance, built
            // from CreateFreeAgentCell.
            lvQBs.ItemTemplate = lvRBs.ItemTemplate = lvWRs.ItemTemplate = lvTEs.ItemTemplate = new DataTemplate(CreateFreeAgentCell);
        }

        // Row layout for a single free agent in the pickup list.
        DataTemplate CreateFreeAgentTemplate()
        {
            // The factory lambda runs for each cell the list creates, so every row gets its own
            // set of controls.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Padding = new Thickness(5, 5, 5, 0)
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(44) });
                // Each array position is a column index. The widths total 574 units: 70 + 44 + 100
                // + 80 + 7 × 40.
                foreach (var width in new[] { 70, 44, 100, 80, 40, 40, 40, 40, 40, 40, 40 })
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width) });

                var addButton = new Button { Text = "ADD", Style = FindStyle("SetLineupMoveButton") };
                Grid.SetColumn(addButton, 0);
                // Setting source to the page resolves the command on the page's BindingContext,
                // because the row's own context is the player item.
                addButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.AddPlayerCommand", source: this));
                // The "." path passes the row's player item to the command.
                addButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
                grid.Children.Add(addButton);

                // ErrorPlaceholder supplies the local image when the headshot URL fails to load.
                var headshot = new CachedImage
                {
                    Margin = new Thickness(-1),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 40,
                    ErrorPlaceholder = ImageSource.FromFile("anonymous3.png")
                };
                headshot.SetBinding(CachedImage.SourceProperty, "HeadshotImageUrl");

                var imageCircle = new Frame { Style = FindStyle("PlayerImageCircleFrame"), Content = headshot };
                // The headshot sits inside the circle frame, which sits inside the border frame.
                // Only the outer frame is placed in the grid.
                var imageBorder = new Frame { Style = FindStyle("PlayerImageBorderFrame"), Content = imageCircle };
                Grid.SetColumn(imageBorder, 1);
                grid.Children.Add(imageBorder);

                var nameStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    Margin = new Thickness(0),
                    Padding = new Thickness(0)
                };
                Grid.SetColumn(nameStack, 2);

                var nameLabel = new Label { Style = FindStyle("PlayerCardLink") };
                nameLabel.SetBinding(Label.TextProperty, "FirstInitialAndLastName");
                var playerCardTap = new TapGestureRecognizer();
                // The name tap uses the same pattern as the ADD button: the command comes from the
                // page and the parameter is the row item.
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

                // Each call adds a label to one column, bound to a path on the row item and styled
                // by the given key.
                AddDataLabel(grid, 2, "NFLTeamAndPositionLabel", "PlayerTeam");
                AddDataLabel(grid, 3, "NextGameOpponent", "PlayerOpp");
                AddDataLabel(grid, 3, "NextGameKickoff", "PlayerGameTime");
                AddDataLabel(grid, 4, "ByeWeek", "TableData");
                AddDataLabel(grid, 5, "ProjectedFantasyPointsLabel", "TableData");
                AddDataLabel(grid, 6, "PositionRank", "TableData");
                AddDataLabel(grid, 7, "OpponentPositionRank", "TableData");
                AddDataLabel(grid, 8, "StartingPercentage", "TableData");
                AddDataLabel(grid, 9, "OwnedPercentage", "TableData");
                AddDataLabel(grid, 10, "AvgFP", "TableData");
                AddDataLabel(grid, 11, "LastWeekFP", "TableData");

                return new ViewCell { View = grid };
            });
        }

        void AddDataLabel(Grid grid, int column, string path, string styleKey)
        {
            // The style can be null when FindStyle finds no match, which leaves the label with
            // default styling.
            var label = new Label();
            Grid.SetColumn(label, column);
            label.SetBinding(Label.TextProperty, path);
            label.Style = FindStyle(styleKey);
            grid.Children.Add(label);
        }

        /// <summary>
        /// For example, a key defined only in App resources misses on the page and is then found on
        /// Application.Current. A missing key, or a value that is not a Style, gives null.
        /// </summary>
        Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as Style;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            return null;
        }
    }
}
