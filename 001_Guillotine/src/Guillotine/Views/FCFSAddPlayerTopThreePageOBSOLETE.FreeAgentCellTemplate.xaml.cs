/*
 * Builds, in code, the free-agent list cell for FCFSAddPlayerTopThreePage. The cell is a ViewCell
 * wrapping a one-row grid with fixed columns: an add button, a double-framed headshot, name,
 * injury and team text, a stacked opponent and kickoff pair, and stat labels. Commands bind
 * through a FindAncestor relative source to the page, so taps run the page view model's
 * AddPlayerCommand or PlayerCardCommand with the row item as parameter. Styles are applied as
 * dynamic resources, so they resolve by key at runtime and follow later changes to those
 * resources.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FCFSAddPlayerTopThreePage : ContentPage
    {
        private sealed partial class FreeAgentCellTemplate
        {
            /// <summary>
            /// Builds a new ViewCell on each call.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();

                var grid = new Grid
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Padding = new Thickness(5, 5, 5, 0)
                };
                // Numeric values convert implicitly to absolute GridLengths: a 44 row, then
                // columns of 70, 44, 100 and 80, followed by seven 40-unit columns, for 11 columns
                // in total.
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

                var addButton = new Button { Text = "ADD" };
                Grid.SetColumn(addButton, 0);
                // The page-sourced binding reaches the page view model's command, because the
                // cell's own context is the row item.
                addButton.SetBinding(Button.CommandProperty, CreatePageBinding("BindingContext.AddPlayerCommand"));
                addButton.SetBinding(Button.CommandParameterProperty, ".");
                // A dynamic resource keeps the button tracking the "SetLineupMoveButton" entry; if
                // the key is absent, the default style stays in place.
                addButton.SetDynamicResource(VisualElement.StyleProperty, "SetLineupMoveButton");
                grid.Children.Add(addButton);

                // The headshot nests inside a circle frame, which nests inside a border frame, and
                // each frame is styled by key.
                var borderFrame = new Frame();
                Grid.SetColumn(borderFrame, 1);
                borderFrame.SetDynamicResource(VisualElement.StyleProperty, "PlayerImageBorderFrame");
                var circleFrame = new Frame();
                circleFrame.SetDynamicResource(VisualElement.StyleProperty, "PlayerImageCircleFrame");
                var headshotImage = new CachedImage
                {
                    Margin = new Thickness(-1, -1, -1, -1),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 40
                };
                headshotImage.SetBinding(CachedImage.SourceProperty, "HeadshotImageUrl");
                // Converts the file name into an ImageSource that is shown when the headshot URL
                // fails to load.
                headshotImage.SetValue(CachedImage.ErrorPlaceholderProperty, new ImageSourceConverter().ConvertFromInvariantString("anonymous3.png"));
                circleFrame.Content = headshotImage;
                borderFrame.Content = circleFrame;
                grid.Children.Add(borderFrame);

                var nameStackLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    Margin = new Thickness(0, 0, 0, 0),
                    Padding = new Thickness(0, 0, 0, 0)
                };
                Grid.SetColumn(nameStackLayout, 2);

                var playerName = new Label();
                playerName.SetBinding(Label.TextProperty, "FirstInitialAndLastName");
                playerName.SetDynamicResource(VisualElement.StyleProperty, "PlayerCardLink");
                // The name tap follows the add button's pattern: PlayerCardCommand on the page
                // view model, with the row item as parameter.
                var openCardPageTapGestureRecognizer = new TapGestureRecognizer();
                openCardPageTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, CreatePageBinding("BindingContext.PlayerCardCommand"));
                openCardPageTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                playerName.GestureRecognizers.Add(openCardPageTapGestureRecognizer);
                nameStackLayout.Children.Add(playerName);

                var injuryStatusLabel = new Label
                {
                    TextColor = Color.Red,
                    FontSize = 12,
                    Margin = new Thickness(2, 0, 0, 4)
                };
                injuryStatusLabel.SetBinding(Label.TextProperty, "InjuryStatus");
                nameStackLayout.Children.Add(injuryStatusLabel);
                grid.Children.Add(nameStackLayout);

                // The parent is a StackLayout, so column 2 has no effect; the team label follows
                // the name and the injury status horizontally.
                nameStackLayout.Children.Add(CreateColumnLabel(2, "NFLTeamAndPositionLabel", "PlayerTeam"));
                // Opponent and kickoff stack vertically with no spacing inside column 3; their own
                // column values are ignored inside the stack.
                var gameStackLayout = new StackLayout { Spacing = 0 };
                Grid.SetColumn(gameStackLayout, 3);
                gameStackLayout.Children.Add(CreateColumnLabel(3, "NextGameOpponent", "PlayerOpp"));
                gameStackLayout.Children.Add(CreateColumnLabel(3, "NextGameKickoff", "PlayerGameTime"));
                grid.Children.Add(gameStackLayout);
                // Each remaining stat gets its own grid column from 4 onward and is styled with
                // "TableData".
                grid.Children.Add(CreateColumnLabel(4, "ByeWeek", "TableData"));
                grid.Children.Add(CreateColumnLabel(5, "ProjectedFantasyPointsLabel", "TableData"));
                grid.Children.Add(CreateColumnLabel(6, "PositionRank", "TableData"));
                grid.Children.Add(CreateColumnLabel(7, "OpponentPositionRank", "TableData"));
                grid.Children.Add(CreateColumnLabel(8, "StartingPercentage", "TableData"));
                grid.Children.Add(CreateColumnLabel(9, "OwnedPercentage", "TableData"));
                grid.Children.Add(CreateColumnLabel(10, "AvgFP", "TableData"));
                grid.Children.Add(CreateColumnLabel(11, "LastWeekFP", "TableData"));

                cell.View = grid;
                return cell;
            }

            /// <summary>
            /// Walks up the visual tree to the enclosing FCFSAddPlayerTopThreePage so the path can
            /// reach its BindingContext.
            /// </summary>
            private static Binding CreatePageBinding(string path)
            {
                return new Binding(path, source: new RelativeSource(RelativeSourceMode.FindAncestor, typeof(FCFSAddPlayerTopThreePage)));
            }

            /// <summary>
            /// Creates a label, sets its Grid column, binds Text to the path and applies the style
            /// dynamically by key; the column matters only when a Grid is the parent.
            /// </summary>
            private static Label CreateColumnLabel(int column, string path, string styleKey)
            {
                var label = new Label();
                Grid.SetColumn(label, column);
                label.SetBinding(Label.TextProperty, path);
                label.SetDynamicResource(VisualElement.StyleProperty, styleKey);
                return label;
            }
        }
    }
}
