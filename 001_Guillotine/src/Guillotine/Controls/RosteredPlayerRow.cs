/*
 * Builds a two-column grid: the star-sized left cell stacks the details block and the "Empty"
 * label in one spot, and the auto-sized right cell holds the projection. The base Update switches
 * details against Empty, and the override here swaps next game for bye week and shows points only
 * for a filled row. DraftRoomView shares the base OnRowChanged callback, so a change to it, Player
 * or Filled re-runs the whole Update.
 */
using Guillotine.Shared.Models;
using Xamarin.Forms;

namespace Guillotine.Controls
{
    // Roster row of the lineup, roster-popup and draft-room templates.
    // Shows the player's name (a tap runs ShowPlayerCardCommand with the player), team and position, injury, the next game
    // (the bye week in the draft room) and the projection; "Empty" when the slot is not filled. A tap on the row runs
    // TapRowCommand with LineupRowIdentifier.
    public class RosteredPlayerRow : RosteredPlayerRowBase
    {
        /// <summary>
        /// A change goes through the shared Update, so the next-game and bye-week labels swap as
        /// soon as the flag is set.
        /// </summary>
        public static readonly BindableProperty DraftRoomViewProperty =
            BindableProperty.Create(nameof(DraftRoomView), typeof(bool), typeof(RosteredPlayerRow), false, propertyChanged: OnRowChanged);

        readonly StackLayout nextGame;
        readonly Label byeWeek;
        readonly Label points;

        public RosteredPlayerRow()
        {
            var name = CreateNameLabel(15);

            var injury = new Label { FontSize = 12, TextColor = Color.Red };
            injury.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.InjuryStatus));

            var team = new Label { FontSize = 12 };
            team.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.NFLTeamAndPositionLabel));

            var opponent = new Label { FontSize = 12 };
            opponent.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.NextGameOpponent));
            var kickoff = new Label { FontSize = 12 };
            kickoff.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.NextGameKickoff));
            // Opponent and kickoff are grouped so that one IsVisible flag hides both in the draft
            // room.
            nextGame = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 4, Children = { opponent, kickoff } };

            byeWeek = new Label { FontSize = 12 };
            // StringFormat inserts the bound value: a ByeWeek of 9 shows "BYE 9".
            byeWeek.SetBinding(Label.TextProperty, new Binding(nameof(RosteredPlayerViewModel.ByeWeek), stringFormat: "BYE {0}"));

            points = new Label { FontSize = 15, HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Center };
            points.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.ProjectedFantasyPointsLabel));

            var details = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 4, Children = { name, injury } },
                    new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 6, Children = { team, nextGame, byeWeek } }
                }
            };
            var empty = CreateEmptyLabel(15);

            var grid = new Grid { Padding = new Thickness(10, 5), ColumnSpacing = 5 };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // details and empty share cell (0, 0), and Update keeps exactly one of them visible.
            grid.Children.Add(details, 0, 0);
            grid.Children.Add(empty, 0, 0);
            grid.Children.Add(points, 1, 0);

            // SetRow calls Update, which reads nextGame, byeWeek and points. Those fields must be
            // assigned before this call, so it has to stay last.
            SetRow(grid, details, empty);
        }

        public bool DraftRoomView
        {
            get => (bool)GetValue(DraftRoomViewProperty);
            set => SetValue(DraftRoomViewProperty, value);
        }

        protected override void Update()
        {
            base.Update();
            nextGame.IsVisible = !DraftRoomView;
            byeWeek.IsVisible = DraftRoomView;
            // points is not inside details, so it does not get the context the base Update sets
            // there. It is given the player directly here.
            points.BindingContext = Player;
            // Uses IsFilled rather than Filled, so a row marked filled but with no Player hides
            // the projection too.
            points.IsVisible = IsFilled;
        }
    }
}
