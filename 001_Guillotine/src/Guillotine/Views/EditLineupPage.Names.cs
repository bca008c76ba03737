/*
 * Declares EditLineupPage's named fields and two nested row loaders whose LoadDataTemplate builds
 * one row for the starters list or the bench list. In each row, the visible data binds to the
 * row's own item. The commands bind to the page's BindingContext through root, so root has to be
 * set before the list asks for a row.
 */
using Xamarin.Forms;

namespace Guillotine.Views
{
    // What InitializeComponent (Guillotine/Views/EditLineupPage.xaml.cs) builds in code: the
    // page's named elements, and the two row-template loaders it hands to the starters and bench lists.
    public partial class EditLineupPage : ContentPage
    {
        private EditLineupPage GuillotineEditLineupPage;
        private Frame feConnection;

        // Starters: one starting slot, built by the page's LoadDataTemplate (Guillotine/Guillotine/Views/EditLineupPage.xaml.cs).
        private sealed class StarterRowLoader
        {
            internal EditLineupPage root;
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                // Starter rows are built by the page itself, so this loader only forwards the
                // call, and root must not be null when the list makes a row.
                return root.LoadDataTemplate();
            }
        }

        // Bench: one bench player (RosteredPlayerViewModel), laid out in the table columns of the starters
        // (as the bench rows of Views/EditLineupPage.xaml): slot, MOVE/HERE, name (taps open the player card), stats.
        private sealed class BenchRowLoader
        {
            internal EditLineupPage root;
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                var grid = CreateTableGrid(44, new Thickness(5, 3, 5, 3));
                grid.BackgroundColor = Color.White;

                // Every bench row shows the same BN marker in the slot column.
                grid.Children.Add(new Label { Text = "BN", FontAttributes = FontAttributes.Bold }, 0, 0);

                // MOVE and HERE share column 1, and the item's ShowMoveButton and ShowHereButton
                // decide which of them is seen.
                var moveButton = new Button();
                moveButton.SetBinding(VisualElement.IsVisibleProperty, "ShowMoveButton");
                moveButton.SetBinding(Button.TextProperty, "MoveButtonLabel");
                // The command is looked up on the page's view model through root, while the "."
                // parameter hands it the whole bench player.
                moveButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.MovePlayerCommand", source: root));
                moveButton.SetBinding(Button.CommandParameterProperty, ".");
                grid.Children.Add(moveButton, 1, 0);

                var hereButton = new Button { Text = "HERE" };
                hereButton.SetBinding(VisualElement.IsVisibleProperty, "ShowHereButton");
                hereButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.MoveHereCommand", source: root));
                // Unlike MOVE, HERE passes only the item's LineupRowIdentifier to MoveHereCommand.
                hereButton.SetBinding(Button.CommandParameterProperty, "LineupRowIdentifier");
                grid.Children.Add(hereButton, 1, 0);

                var nameLabel = new Label();
                nameLabel.SetBinding(Label.TextProperty, "FirstInitialAndLastName");
                var playerCardTap = new TapGestureRecognizer();
                // A tap on the name runs the page's PlayerCardCommand with the bench player as its
                // parameter.
                playerCardTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PlayerCardCommand", source: root));
                playerCardTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                nameLabel.GestureRecognizers.Add(playerCardTap);
                var injuryLabel = new Label { TextColor = Color.Red, FontSize = 12 };
                injuryLabel.SetBinding(Label.TextProperty, "InjuryStatus");
                var teamLabel = new Label { FontSize = 12 };
                teamLabel.SetBinding(Label.TextProperty, "NFLTeamAndPositionLabel");
                grid.Children.Add(new StackLayout { Spacing = 0, Children = { nameLabel, injuryLabel, teamLabel } }, 3, 0);

                // Each stat path gets its own label at column 4 + i, so NextGameOpponent (i = 0)
                // lands in column 4 and LastWeekFP (i = 8) in column 12. The nine paths fill
                // columns 4 through 12.
                string[] columns = { "NextGameOpponent", "ByeWeek", "ProjectedFantasyPointsLabel", "PositionRank", "OpponentPositionRank", "StartingPercentage", "OwnedPercentage", "AvgFP", "LastWeekFP" };
                for (int i = 0; i < columns.Length; i++)
                {
                    var label = new Label();
                    label.SetBinding(Label.TextProperty, columns[i]);
                    grid.Children.Add(label, 4 + i, 0);
                }

                return grid;
            }
        }
    }
}
