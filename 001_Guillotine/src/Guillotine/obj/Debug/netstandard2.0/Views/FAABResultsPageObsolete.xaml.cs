/*
 * Builds in code the view for one bid result row: a three-column Grid holding a player headshot,
 * stacked player detail text and a right-aligned bid summary, with a one-unit separator below it.
 * All changing text, images and visibility come from bindings, so each row takes its data from
 * whatever BindingContext the list gives it. Styles and colors are looked up through FindResource,
 * which checks the page's own resources before the application's. The tap on the player name gets
 * its command from the element that FindByName returns for "GuillotineFAABResultsPage" at the
 * moment the row is built, not from the row's own item.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace Guillotine.Views
{
    public partial class FAABResultsPage
    {
        /// <summary>
        /// Returns a new view tree on each call, so rows share no controls. Only the looked-up
        /// resources and the page element used as the command source are common to every row.
        /// </summary>
        private View CreateBidResultItemView()
        {
            var itemRoot = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // The bottom padding is 0 so the row sits directly on the separator added after it.
            var listItem = new Grid
            {
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(5, 5, 5, 0),
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // One fixed 54-unit row. The first column is a fixed 54 units for the headshot, the
            // second is Auto and sizes to the player text, and the third is Star and takes
            // whatever width is left for the bid details.
            listItem.RowDefinitions.Add(new RowDefinition { Height = new GridLength(54) });
            listItem.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(54) });
            listItem.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            listItem.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // HeightRequest 58 is taller than the 54-unit row. The negative margins of -6 above
            // and below let the image extend past the cell edges instead of being squeezed, and
            // AspectFill crops the image to fill that box.
            var playerHeadshot = new CachedImage
            {
                Margin = new Thickness(-1, -6, -1, -6),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Aspect = Aspect.AspectFill,
                HeightRequest = 58
            };
            Grid.SetColumn(playerHeadshot, 0);
            playerHeadshot.SetBinding(CachedImage.SourceProperty, "RequestedPlayerHeadshotImageUrl");
            // This file image is shown when the bound URL fails to load.
            playerHeadshot.ErrorPlaceholder = ImageSource.FromFile("anonymous3.png");
            listItem.Children.Add(playerHeadshot);

            var playerDetails = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 1,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            // Row 0 is set explicitly here, while the headshot relies on the default row, which is
            // also 0.
            Grid.SetRow(playerDetails, 0);
            Grid.SetColumn(playerDetails, 1);

            var playerHeader = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };

            var lblPlayerCardLink = new Label();
            lblPlayerCardLink.SetBinding(Label.TextProperty, "RequestedFirstInitialAndLastName");
            lblPlayerCardLink.Style = (Style)FindResource("PlayerCardLink");
            var playerCardTap = new TapGestureRecognizer();
            // The path goes through BindingContext on the named page element, so the command comes
            // from the page's binding context and not from the row item.
            playerCardTap.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.PlayerCardCommand", source: this.FindByName<Element>("GuillotineFAABResultsPage")));
            // The "." path passes the row's own data item as the parameter, which tells the
            // command which player card to open.
            playerCardTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            lblPlayerCardLink.GestureRecognizers.Add(playerCardTap);
            playerHeader.Children.Add(lblPlayerCardLink);

            var lblPlayerInjuryStatus = new Label
            {
                TextColor = Color.Red,
                FontSize = 12,
                Margin = new Thickness(2, 0, 0, 4)
            };
            lblPlayerInjuryStatus.SetBinding(Label.TextProperty, "RequestedPlayerInjuryStatus");
            playerHeader.Children.Add(lblPlayerInjuryStatus);

            var lblPlayerPositionLabel = new Label
            {
                Style = (Style)FindResource("PlayerTeam"),
                Margin = new Thickness(3, 1, 0, 0)
            };
            lblPlayerPositionLabel.SetBinding(Label.TextProperty, "RequestedPlayerPositionLabel");
            playerHeader.Children.Add(lblPlayerPositionLabel);

            var lblPlayerDash = new Label
            {
                Text = " - ",
                Style = (Style)FindResource("PlayerTeam"),
                Margin = new Thickness(3, 1, 0, 0)
            };
            playerHeader.Children.Add(lblPlayerDash);

            var lblPlayerNFLTeam = new Label
            {
                Style = (Style)FindResource("PlayerTeam"),
                Margin = new Thickness(3, 1, 0, 0)
            };
            lblPlayerNFLTeam.SetBinding(Label.TextProperty, "RequestedPlayerNFLTeamLabel");
            playerHeader.Children.Add(lblPlayerNFLTeam);

            // The icon's visibility is bound below, so it appears only when the bound
            // RequestedPlayerRecentNews value resolves to true.
            var imgbtnPlayerRecentNews = new ImageButton
            {
                Source = ImageSource.FromFile("icon_more.png"),
                HeightRequest = 16,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(3, 1, 0, 0)
            };
            imgbtnPlayerRecentNews.SetBinding(VisualElement.IsVisibleProperty, "RequestedPlayerRecentNews");
            playerHeader.Children.Add(imgbtnPlayerRecentNews);

            playerDetails.Children.Add(playerHeader);

            var nextGameDetails = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };

            var lblPlayerOpp = new Label
            {
                Style = (Style)FindResource("PlayerOpp")
            };
            lblPlayerOpp.SetBinding(Label.TextProperty, "RequestedPlayerNextGameOpponent");
            nextGameDetails.Children.Add(lblPlayerOpp);

            var lblPlayerGameTime = new Label
            {
                Style = (Style)FindResource("PlayerGameTime")
            };
            lblPlayerGameTime.SetBinding(Label.TextProperty, "RequestedPlayerNextGameKickoff");
            nextGameDetails.Children.Add(lblPlayerGameTime);

            playerDetails.Children.Add(nextGameDetails);

            var byeWeekDetails = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };

            // A fixed caption sits beside the bound bye week value. Both use size 10 text in the
            // Silver1 color, and the value is set off by a 3-unit left margin.
            var lblByeWeekCaption = new Label
            {
                Text = "Bye Week",
                FontSize = 10,
                TextColor = (Color)FindResource("Silver1")
            };
            byeWeekDetails.Children.Add(lblByeWeekCaption);

            var lblPlayerByeWeek = new Label
            {
                FontSize = 10,
                TextColor = (Color)FindResource("Silver1"),
                Margin = new Thickness(3, 0, 0, 0)
            };
            lblPlayerByeWeek.SetBinding(Label.TextProperty, "RequestedPlayerByeWeek");
            byeWeekDetails.Children.Add(lblPlayerByeWeek);

            playerDetails.Children.Add(byeWeekDetails);

            listItem.Children.Add(playerDetails);

            var bidDetails = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(bidDetails, 2);

            var bidHeader = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetColumn(bidHeader, 2);

            // With TailTruncation, a long team name is cut short with an ellipsis instead of
            // wrapping and pushing the bid amount onto another line.
            var lblFantasyTeamName = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 2, 0, 0)
            };
            lblFantasyTeamName.SetBinding(Label.TextProperty, "FantasyTeamName");
            bidHeader.Children.Add(lblFantasyTeamName);

            var lblBidAmount = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                Margin = new Thickness(0, 2, 0, 0),
                VerticalOptions = LayoutOptions.Start
            };
            // C0 formats the value as currency with no decimals using the current culture; under
            // en-US, a BidAmount of 12 shows as "$12".
            lblBidAmount.SetBinding(Label.TextProperty, "BidAmount", stringFormat: "{0:C0}");
            bidHeader.Children.Add(lblBidAmount);

            bidDetails.Children.Add(bidHeader);

            var lblNextHighestBidInfo = new Label
            {
                FontSize = 14,
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                FontAttributes = FontAttributes.Italic
            };
            // The text is always bound, but the label is shown only when the item's
            // ShowNextHighestBid is true.
            lblNextHighestBidInfo.SetBinding(Label.TextProperty, "NextHighestBidInfo");
            lblNextHighestBidInfo.SetBinding(VisualElement.IsVisibleProperty, "ShowNextHighestBid");
            bidDetails.Children.Add(lblNextHighestBidInfo);

            listItem.Children.Add(bidDetails);

            itemRoot.Children.Add(listItem);

            // The one-unit line in the SeparatorNavy color divides this row from the next.
            var seperator = new BoxView
            {
                Margin = new Thickness(0),
                BackgroundColor = (Color)FindResource("SeparatorNavy"),
                HeightRequest = 1
            };
            itemRoot.Children.Add(seperator);

            return itemRoot;
        }

        /// <summary>
        /// The page's Resources is checked first, so a key defined there overrides one with the
        /// same key in the application. Any other key goes to Application.Current.Resources, whose
        /// indexer throws when the key is absent. Callers cast the result to Style or Color, so a
        /// resource of a different type fails at that cast.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
