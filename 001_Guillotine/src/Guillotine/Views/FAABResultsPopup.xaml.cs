/*
 * Builds, in code, the visual tree for one row of FAAB bid results inside a popup page. Each row
 * is a single-row, four-column grid holding the requested player's headshot, the player details,
 * the winning fantasy team and the bid amounts, with a one-unit separator line below it. Data
 * bindings resolve against the row's binding context. The two tap gestures instead bind their
 * commands through the page's own BindingContext, so the page's view model must expose
 * PlayerCardCommand and RosterCardCommand. Styles and colours come from GetResource, which looks
 * in the page's resources before the application's.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;
using Guillotine.ViewModels;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class FAABResultsPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Looks up a key first in this page's resource dictionary and then in the application's,
        /// and returns null when neither has it. Callers cast the result with "as Style", so a
        /// missing key leaves the style unset instead of throwing.
        /// </summary>
        private object GetResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // Reached only when the page lookup misses or the page has no resources; the same out
            // variable is reused for the second lookup.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        /// <summary>
        /// Each call builds a new tree from scratch and caches nothing, so no view instance is
        /// shared between rows. The root StackLayout stacks the grid above the separator.
        /// </summary>
        private object LoadResultItemTemplate()
        {
            var root = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var grid = new Grid
            {
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(5, 5, 5, 0),
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // There is one row fixed at 54 units. The columns are a 54-unit headshot cell (square
            // with the row), an auto-sized player column, a star column that takes the remaining
            // width for the team, and a fixed 44-unit bid column.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(54) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(54) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(44) });

            // Player headshot
            var headshotImage = new CachedImage
            {
                Margin = new Thickness(-1, -7, -1, -7),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Aspect = Aspect.AspectFit,
                ErrorPlaceholder = ImageSource.FromFile("anonymous3.png")
            };
            // The negative margin set above lets the image spill 1 unit sideways and 7 units
            // vertically beyond its 54-unit cell. EndAndExpand pins it to the bottom of the cell.
            Grid.SetColumn(headshotImage, 0);
            // When the URL is null or fails to load, FFImageLoading shows the anonymous3.png error
            // placeholder instead.
            headshotImage.SetBinding(CachedImage.SourceProperty, "RequestedPlayerHeadshotImageUrl");
            grid.Children.Add(headshotImage);

            // Player details
            var playerInfoLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Margin = new Thickness(0, 4, 0, 0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.Center
            };
            // Row 0 is the grid's only row; setting it here only makes that explicit.
            Grid.SetRow(playerInfoLayout, 0);
            Grid.SetColumn(playerInfoLayout, 1);

            var nameLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };

            var playerNameLabel = new Label();
            playerNameLabel.SetBinding(Label.TextProperty, "RequestedFirstInitialAndLastName");
            // If the PlayerCardLink key is missing, the cast yields null and the label falls back
            // to default styling. The explicit FontSize that follows is set after the style.
            playerNameLabel.Style = GetResource("PlayerCardLink") as Style;
            playerNameLabel.FontSize = 14;
            var playerCardTap = new TapGestureRecognizer();
            // The binding source is the page, not the row item, so the path reads the command from
            // the page's view model, which the row item does not carry.
            playerCardTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PlayerCardCommand", source: this));
            // The "." path passes the row item itself as the command parameter, so the handler
            // knows which result was tapped.
            playerCardTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            playerNameLabel.GestureRecognizers.Add(playerCardTap);
            nameLayout.Children.Add(playerNameLabel);

            // The injury status shows in red right after the name. Its 4-unit bottom margin sets
            // the height of the name line.
            var injuryStatusLabel = new Label
            {
                TextColor = Color.Red,
                FontSize = 12,
                Margin = new Thickness(1, 0, 0, 4)
            };
            injuryStatusLabel.SetBinding(Label.TextProperty, "RequestedPlayerInjuryStatus");
            nameLayout.Children.Add(injuryStatusLabel);

            var positionLabel = new Label();
            positionLabel.SetBinding(Label.TextProperty, "RequestedPlayerPositionLabel");
            positionLabel.Style = GetResource("PlayerTeam") as Style;
            positionLabel.Margin = new Thickness(2, 1, 0, 0);
            nameLayout.Children.Add(positionLabel);

            // The dash is a fixed literal between position and NFL team, so it appears even when
            // either bound value is empty.
            var separatorLabel = new Label { Text = " - " };
            separatorLabel.Style = GetResource("PlayerTeam") as Style;
            separatorLabel.Margin = new Thickness(0, 1, 0, 0);
            nameLayout.Children.Add(separatorLabel);

            var nflTeamLabel = new Label();
            nflTeamLabel.SetBinding(Label.TextProperty, "RequestedPlayerNFLTeamLabel");
            nflTeamLabel.Style = GetResource("PlayerTeam") as Style;
            nflTeamLabel.Margin = new Thickness(0, 1, 0, 0);
            nameLayout.Children.Add(nflTeamLabel);

            playerInfoLayout.Children.Add(nameLayout);

            var nextGameLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };

            var opponentLabel = new Label();
            opponentLabel.SetBinding(Label.TextProperty, "RequestedPlayerNextGameOpponent");
            opponentLabel.Style = GetResource("PlayerOpp") as Style;
            nextGameLayout.Children.Add(opponentLabel);

            var kickoffLabel = new Label();
            kickoffLabel.SetBinding(Label.TextProperty, "RequestedPlayerNextGameKickoff");
            kickoffLabel.Style = GetResource("PlayerGameTime") as Style;
            nextGameLayout.Children.Add(kickoffLabel);

            playerInfoLayout.Children.Add(nextGameLayout);

            var byeWeekLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };

            // The caption is static text; only the number next to it is bound.
            var byeWeekCaptionLabel = new Label
            {
                Text = "Bye Week",
                FontSize = 10
            };
            byeWeekLayout.Children.Add(byeWeekCaptionLabel);

            var byeWeekLabel = new Label
            {
                FontSize = 10,
                Margin = new Thickness(3, 0, 0, 0)
            };
            byeWeekLabel.SetBinding(Label.TextProperty, "RequestedPlayerByeWeek");
            byeWeekLayout.Children.Add(byeWeekLabel);

            playerInfoLayout.Children.Add(byeWeekLayout);

            grid.Children.Add(playerInfoLayout);

            // Winning fantasy team
            var teamLayout = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.End,
                Padding = new Thickness(5, 2, 0, 0)
            };
            Grid.SetColumn(teamLayout, 2);

            var teamNameLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(teamNameLayout, 2);

            // Tail truncation keeps a long team name on one line inside the star column rather
            // than wrapping and growing the 54-unit row.
            var fantasyTeamLabel = new Label
            {
                FontSize = 14,
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 2, 0, 0)
            };
            fantasyTeamLabel.SetBinding(Label.TextProperty, "FantasyTeamName");
            var rosterCardTap = new TapGestureRecognizer();
            // This follows the same page-sourced pattern as the player tap, but it targets
            // RosterCardCommand and again passes the row item.
            rosterCardTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.RosterCardCommand", source: this));
            rosterCardTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            fantasyTeamLabel.GestureRecognizers.Add(rosterCardTap);
            teamNameLayout.Children.Add(fantasyTeamLabel);

            teamLayout.Children.Add(teamNameLayout);

            var nextHighestCaptionLabel = new Label
            {
                Text = "Next highest:",
                FontSize = 13,
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                FontAttributes = FontAttributes.Italic
            };
            // This caption and the value label in the bid column share the ShowNextHighestBid
            // flag, so the caption and its amount appear or disappear together and the two columns
            // stay aligned line for line.
            nextHighestCaptionLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowNextHighestBid");
            teamLayout.Children.Add(nextHighestCaptionLabel);

            var usersBidCaptionLabel = new Label
            {
                Text = "Your bid:",
                FontSize = 13,
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                FontAttributes = FontAttributes.Italic
            };
            // This works like the next-highest pair but is driven by ShowUsersTeamHighestBid. Both
            // pairs can show at once, stacking under the team name.
            usersBidCaptionLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowUsersTeamHighestBid");
            teamLayout.Children.Add(usersBidCaptionLabel);

            grid.Children.Add(teamLayout);

            // Bid amounts
            var bidLayout = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.End,
                Padding = new Thickness(5, 2, 0, 0)
            };
            Grid.SetColumn(bidLayout, 3);

            var bidAmountLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                Spacing = 0
            };
            Grid.SetColumn(bidAmountLayout, 2);

            // The dollar sign is a separate label, so the bound amount stays numeric and only
            // needs a number format.
            var dollarLabel = new Label
            {
                Text = "$",
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                Margin = new Thickness(0, 2, 0, 0),
                VerticalOptions = LayoutOptions.Start
            };
            bidAmountLayout.Children.Add(dollarLabel);

            var bidAmountLabel = new Label
            {
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                Margin = new Thickness(0, 2, 0, 0),
                VerticalOptions = LayoutOptions.Start
            };
            // "F0" formats the bound number with no decimal places, so a BidAmount of 12.4
            // displays as "12" and, with the separate "$" label, reads "$12".
            bidAmountLabel.SetBinding(Label.TextProperty, "BidAmount", stringFormat: "{0:F0}");
            bidAmountLayout.Children.Add(bidAmountLabel);

            bidLayout.Children.Add(bidAmountLayout);

            var nextHighestBidLabel = new Label
            {
                FontSize = 13,
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                FontAttributes = FontAttributes.Italic
            };
            // This value is pre-formatted text from the row item rather than a formatted number,
            // so its wording is decided outside this view.
            nextHighestBidLabel.SetBinding(Label.TextProperty, "NextHighestBidInfo");
            nextHighestBidLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowNextHighestBid");
            bidLayout.Children.Add(nextHighestBidLabel);

            var usersBidLabel = new Label
            {
                FontSize = 13,
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                FontAttributes = FontAttributes.Italic
            };
            usersBidLabel.SetBinding(Label.TextProperty, "UsersTeamHighestBidInfo");
            // Visibility uses the same flag as the "Your bid:" caption in column 2, keeping the
            // caption and value paired.
            usersBidLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowUsersTeamHighestBid");
            bidLayout.Children.Add(usersBidLabel);

            grid.Children.Add(bidLayout);

            root.Children.Add(grid);

            // Row separator
            var separator = new BoxView
            {
                Margin = new Thickness(0),
                HeightRequest = 1
            };
            // SetOnAppTheme switches the line colour between the light and dark resource values as
            // the system theme changes. A missing key gives null from GetResource for that theme.
            separator.SetOnAppTheme(VisualElement.BackgroundColorProperty, GetResource("SystemGray4Light"), GetResource("SystemGray4Dark"));
            root.Children.Add(separator);

            // The caller receives the root StackLayout as an object, with the grid first and the
            // separator second.
            return root;
        }
    }
}
