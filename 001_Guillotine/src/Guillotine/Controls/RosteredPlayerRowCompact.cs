using Guillotine.Shared.Models;
using Xamarin.Forms;

namespace Guillotine.Controls
{
    // One-line roster row of the compact lineup/roster view (used by the
    // SetLineupPage and TeamRosterPopupFL templates): name (a tap runs ShowPlayerCardCommand with the player), team and
    // position, projection; "Empty" when the slot is not filled. A tap on the row runs TapRowCommand with LineupRowIdentifier.
    public class RosteredPlayerRowCompact : RosteredPlayerRowBase
    {
        public RosteredPlayerRowCompact()
        {
            var name = CreateNameLabel(14);
            name.VerticalOptions = LayoutOptions.Center;

            var team = new Label { FontSize = 12, VerticalOptions = LayoutOptions.Center };
            team.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.NFLTeamAndPositionLabel));

            var points = new Label { FontSize = 14, HorizontalOptions = LayoutOptions.EndAndExpand, VerticalOptions = LayoutOptions.Center };
            points.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.ProjectedFantasyPointsLabel));

            var details = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 6, Children = { name, team, points } };
            var empty = CreateEmptyLabel(14);

            var grid = new Grid { Padding = new Thickness(10, 2) };
            grid.Children.Add(details);
            grid.Children.Add(empty);

            SetRow(grid, details, empty);
        }
    }
}
