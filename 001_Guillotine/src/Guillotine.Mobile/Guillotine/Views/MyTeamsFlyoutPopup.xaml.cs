/*
 * Builds, in code, the row layout for a popup that lists teams: each row shows a league name, up
 * to three overlapping player headshots, a waivers image and a favorite button. CreateTeamCell
 * assembles the row and calls CreateHeadshotFrame once per headshot slot, which uses GetResource
 * to pick theme colors. Most bindings resolve against the row's own item. The tap and favorite
 * commands instead bind through the page's BindingContext and pass the row item as their
 * parameter, so the page's context must expose both commands.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;

namespace Guillotine.Views
{
    public partial class MyTeamsFlyoutPopup : PopupPage
    {
        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Returns a new ViewCell on each call, so every row gets its own controls and bindings.
        /// </summary>
        private ViewCell CreateTeamCell()
        {
            var teamGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            teamGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // The star column takes whatever width the fixed 60-unit column on the right, which
            // holds the icons, leaves over; the single row is 34 high.
            teamGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
            teamGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(34) });

            var leagueGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(leagueGrid, 0);
            // The Auto column sizes to the league name, the three 28-wide columns take headshot
            // slots 1 to 3, and the trailing star column absorbs leftover width so the headshots
            // sit right after the text.
            leagueGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            leagueGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(28) });
            leagueGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(28) });
            leagueGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(28) });
            leagueGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var leagueLabel = new Label
            {
                FontSize = 12,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(leagueLabel, 0);
            leagueLabel.SetBinding(Label.TextProperty, "LeagueName");
            var teamTapped = new TapGestureRecognizer();
            // Because the source is the page, the path goes through its BindingContext to reach
            // the command, not through the row's item.
            teamTapped.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.TeamTappedCommand", source: this));
            // The "." path passes the row's own binding context, the team item, as the command
            // parameter.
            teamTapped.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            leagueLabel.GestureRecognizers.Add(teamTapped);
            leagueGrid.Children.Add(leagueLabel);

            leagueGrid.Children.Add(CreateHeadshotFrame(1, "ShowHighlightedPlayer1", "HighlightedPlayer1HeadshotSource", new Thickness(1, 5, 1, 5)));
            // Slot 2's horizontal margins sum to 2, as slot 1's do, so it keeps about the same
            // space but is pulled 10 units left to overlap slot 1. Slot 3's sum to 3 and pull it
            // 20 left.
            leagueGrid.Children.Add(CreateHeadshotFrame(2, "ShowHighlightedPlayer2", "HighlightedPlayer2HeadshotSource", new Thickness(-10, 5, 12, 5)));
            leagueGrid.Children.Add(CreateHeadshotFrame(3, "ShowHighlightedPlayer3", "HighlightedPlayer3HeadshotSource", new Thickness(-20, 5, 23, 5)));
            teamGrid.Children.Add(leagueGrid);

            var iconStack = new StackLayout
            {
                Spacing = 5,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 5, 0, 5)
            };
            Grid.SetColumn(iconStack, 1);

            var waiversImage = new Image
            {
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.End,
                Aspect = Aspect.AspectFit
            };
            waiversImage.SetBinding(Image.SourceProperty, "WaiversImageSource");
            iconStack.Children.Add(waiversImage);

            var favoriteButton = new ImageButton
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.End,
                Aspect = Aspect.AspectFit
            };
            favoriteButton.SetBinding(ImageButton.SourceProperty, "FavoriteImageSource");
            // Uses the same page-level binding as the tap command, so tapping the favorite button
            // sends the row's team item to the page's command.
            favoriteButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.SetTeamFavoriteStateCommand", source: this));
            favoriteButton.SetBinding(ImageButton.CommandParameterProperty, ".");
            iconStack.Children.Add(favoriteButton);
            teamGrid.Children.Add(iconStack);

            return new ViewCell { View = teamGrid };
        }

        private Frame CreateHeadshotFrame(int column, string visiblePath, string headshotPath, Thickness margin)
        {
            var frame = new Frame
            {
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 12,
                WidthRequest = 24,
                Margin = margin
            };
            Grid.SetColumn(frame, column);
            // Visibility is bound on both the frame and its image, so a hidden slot shows neither
            // border nor picture.
            frame.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
            // Each color is resolved when the cell is built, and SetOnAppTheme then switches
            // between the light and dark values as the app theme changes.
            frame.SetOnAppTheme(VisualElement.BackgroundColorProperty, GetResource("SystemGray4Light"), GetResource("SystemGray4Dark"));
            frame.SetOnAppTheme(Frame.BorderColorProperty, GetResource("SystemGray6Light"), GetResource("SystemGray6Dark"));

            var headshot = new Image
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFit
            };
            headshot.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
            headshot.SetBinding(Image.SourceProperty, headshotPath);
            frame.Content = headshot;

            return frame;
        }

        /// <summary>
        /// Looks in the page's own Resources first and falls back to the application dictionary.
        /// That fallback is read without checking whether the key exists.
        /// </summary>
        private object GetResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
