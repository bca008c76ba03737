/*
 * Builds, in code, the list row shown for each team in a popup page: a ViewCell whose left part
 * holds a league name and up to three overlapping player headshots, and whose right part holds a
 * waivers icon and a favorite button. Data bindings resolve against the row's own item. Command
 * bindings resolve against the popup's BindingContext, and each passes the row item as its
 * parameter. Tapping the team area raises TeamTappedCommand, and the favorite button raises
 * SetTeamFavoriteStateCommand. Theme colors are looked up in page resources first, then in
 * application resources.
 */
using Guillotine.ViewModels;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class MyTeamsFlyoutPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Element name looked up in the page's name scope to find the source for command bindings.
        /// </summary>
        private const string PopupReferenceName = "GuillotineMyTeamsFlyoutPopup";

        private ViewCell CreateTeamCell()
        {
            // If no element carries that name, the page itself becomes the binding source, so the
            // "BindingContext.…" paths still resolve to the page's view model.
            var popup = this.FindByName<object>(PopupReferenceName) ?? this;

            var outerGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // The right column is a fixed 60 units wide for the icons, and the single row is fixed
            // at 34 high.
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(34) });

            var teamGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(teamGrid, 0);
            // Column 0 sizes to the league label, columns 1–3 are 28 wide for one headshot each,
            // and column 4 absorbs the leftover width.
            teamGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            teamGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(28) });
            teamGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(28) });
            teamGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(28) });
            teamGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // The grid, the label and each frame get their own recognizer from
            // CreateTeamTapGesture, so a tap on any of them raises the same command.
            teamGrid.GestureRecognizers.Add(CreateTeamTapGesture(popup));

            var leagueLabel = new Label
            {
                FontSize = 12,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(leagueLabel, 0);
            leagueLabel.SetBinding(Label.TextProperty, "LeagueName");
            leagueLabel.GestureRecognizers.Add(CreateTeamTapGesture(popup));
            teamGrid.Children.Add(leagueLabel);

            // Negative left margins shift frames 2 and 3 left by 10 and 20 so the headshots
            // overlap. Each margin pair sums to 2 horizontally, as for frame 1 (1+1, −10+12,
            // −20+23), so every frame keeps the same width.
            teamGrid.Children.Add(CreateHighlightedPlayerFrame(popup, 1, "ShowHighlightedPlayer1", "HighlightedPlayer1HeadshotSource", new Thickness(1, 5, 1, 5)));
            teamGrid.Children.Add(CreateHighlightedPlayerFrame(popup, 2, "ShowHighlightedPlayer2", "HighlightedPlayer2HeadshotSource", new Thickness(-10, 5, 12, 5)));
            teamGrid.Children.Add(CreateHighlightedPlayerFrame(popup, 3, "ShowHighlightedPlayer3", "HighlightedPlayer3HeadshotSource", new Thickness(-20, 5, 23, 5)));

            outerGrid.Children.Add(teamGrid);

            var iconsLayout = new StackLayout
            {
                Spacing = 5,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 5, 0, 5)
            };
            Grid.SetColumn(iconsLayout, 1);

            var waiversImage = new Image
            {
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.End,
                Aspect = Aspect.AspectFit
            };
            waiversImage.SetBinding(Image.SourceProperty, "WaiversImageSource");
            iconsLayout.Children.Add(waiversImage);

            var favoriteButton = new ImageButton
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.End,
                Aspect = Aspect.AspectFit
            };
            favoriteButton.SetBinding(ImageButton.SourceProperty, "FavoriteImageSource");
            // The cell's BindingContext is the team item, so the command is reached through the
            // popup's BindingContext. The "." parameter hands the item itself to the command.
            favoriteButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.SetTeamFavoriteStateCommand", source: popup));
            favoriteButton.SetBinding(ImageButton.CommandParameterProperty, ".");
            iconsLayout.Children.Add(favoriteButton);

            outerGrid.Children.Add(iconsLayout);

            return new ViewCell { View = outerGrid };
        }

        /// <summary>
        /// Builds one rounded headshot frame in the given teamGrid column. It is shown only while
        /// showPath is true, and tapping either the frame or its image button raises
        /// TeamTappedCommand with the row item.
        /// </summary>
        private Frame CreateHighlightedPlayerFrame(object popup, int column, string showPath, string headshotPath, Thickness margin)
        {
            var frame = new Frame
            {
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 12f,
                WidthRequest = 24,
                Margin = margin
            };
            Grid.SetColumn(frame, column);
            frame.SetBinding(VisualElement.IsVisibleProperty, showPath);
            // SetOnAppTheme switches between the light and dark resource values with the app
            // theme. If a key is found nowhere, the value passed is null.
            frame.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, FindResource("SystemGray4Light"), FindResource("SystemGray4Dark"));
            frame.SetOnAppTheme<object>(Frame.BorderColorProperty, FindResource("SystemGray6Light"), FindResource("SystemGray6Dark"));
            frame.GestureRecognizers.Add(CreateTeamTapGesture(popup));

            var headshotButton = new ImageButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFit
            };
            headshotButton.SetBinding(VisualElement.IsVisibleProperty, showPath);
            headshotButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.TeamTappedCommand", source: popup));
            headshotButton.SetBinding(ImageButton.CommandParameterProperty, ".");
            headshotButton.SetBinding(ImageButton.SourceProperty, headshotPath);

            frame.Content = headshotButton;
            return frame;
        }

        /// <summary>
        /// Shared by every tappable part of the row, so the tap command and its parameter are bound
        /// in one place.
        /// </summary>
        private static TapGestureRecognizer CreateTeamTapGesture(object popup)
        {
            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.TeamTappedCommand", source: popup));
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            return tapGesture;
        }

        /// <summary>
        /// Page-level Resources take priority over Application.Current.Resources. The method
        /// returns null rather than throwing when neither holds the key.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
