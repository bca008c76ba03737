/*
 * Builds, in code, the list item template for the teams flyout popup. Each row is a grid with the
 * league name, up to three highlighted player headshots, a waivers image and a favorite image.
 * Taps on the row, the player stack, each player frame and each headshot run the popup's
 * TeamTappedCommand, while the favorite image runs SetTeamFavoriteStateCommand. Every tap passes
 * the team item as parameter.
 */
using Xamarin.Forms;

namespace Guillotine.Views
{
    public partial class MyTeamsFlyoutPopup : global::Rg.Plugins.Popup.Pages.PopupPage
    {
        private DataTemplate CreateTeamItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var row = new Grid();
                // CreateTeamTap returns a fresh recognizer on each call, so each element gets its
                // own instance.
                row.GestureRecognizers.Add(CreateTeamTap());

                var leagueLabel = new Label();
                leagueLabel.SetBinding(Label.TextProperty, "LeagueName");
                // Children.Add(view, column, row): league name at (0,0), players at (0,1), waivers
                // at (1,0) and favorite at (2,0).
                row.Children.Add(leagueLabel, 0, 0);

                var players = new StackLayout { Orientation = StackOrientation.Horizontal };
                players.GestureRecognizers.Add(CreateTeamTap());
                AddHighlightedPlayer(players, "ShowHighlightedPlayer1", "HighlightedPlayer1HeadshotSource");
                AddHighlightedPlayer(players, "ShowHighlightedPlayer2", "HighlightedPlayer2HeadshotSource");
                AddHighlightedPlayer(players, "ShowHighlightedPlayer3", "HighlightedPlayer3HeadshotSource");
                row.Children.Add(players, 0, 1);

                var waiversImage = new Image();
                waiversImage.SetBinding(Image.SourceProperty, "WaiversImageSource");
                row.Children.Add(waiversImage, 1, 0);

                var favoriteImage = new Image();
                favoriteImage.SetBinding(Image.SourceProperty, "FavoriteImageSource");
                // Overrides the default path, so this image runs SetTeamFavoriteStateCommand
                // instead of the team tap command.
                favoriteImage.GestureRecognizers.Add(CreateTeamTap("BindingContext.SetTeamFavoriteStateCommand"));
                row.Children.Add(favoriteImage, 2, 0);

                return new ViewCell { View = row };
            });
        }

        /// <summary>
        /// The frame and its headshot bind the same show flag, so both hide together when that
        /// player slot is off.
        /// </summary>
        private static void AddHighlightedPlayer(StackLayout players, string showPath, string headshotPath)
        {
            var frame = new Frame();
            frame.SetBinding(VisualElement.IsVisibleProperty, showPath);
            frame.GestureRecognizers.Add(CreateTeamTap());

            var headshot = new Image();
            headshot.SetBinding(VisualElement.IsVisibleProperty, showPath);
            headshot.GestureRecognizers.Add(CreateTeamTap());
            headshot.SetBinding(Image.SourceProperty, headshotPath);

            frame.Content = headshot;
            players.Children.Add(frame);
        }

        /// <summary>
        /// The relative source finds the enclosing MyTeamsFlyoutPopup, so the path reads the
        /// popup's BindingContext rather than the item; "." passes the item.
        /// </summary>
        private static TapGestureRecognizer CreateTeamTap(string commandPath = "BindingContext.TeamTappedCommand")
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(MyTeamsFlyoutPopup))));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            return tap;
        }
    }
}
