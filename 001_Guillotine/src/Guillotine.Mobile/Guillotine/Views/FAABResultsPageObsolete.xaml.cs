/*
 * Builds, in code, the row view for each bid result: a headshot, a stack of player and team
 * details, and the bid amount, each bound by property name to a BidGroupReportItem. The template
 * lives in a static field and keeps no state of its own, so each created row draws its data only
 * from the BindingContext it is given. Tapping a row runs the page's PlayerCardCommand with that
 * row's item as the parameter.
 */
using Guillotine.Shared.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{ 
    public partial class FAABResultsPage : ContentPage
    {
        /// <summary>
        /// Holds only the factory method, so every call to create content builds a fresh set of
        /// views, and one instance can be shared across all rows.
        /// </summary>
        private static readonly DataTemplate BidResultTemplate = new DataTemplate(CreateBidResultView);

        private static View CreateBidResultView()
        {
            var headshot = new Image { HeightRequest = 48, WidthRequest = 48, Aspect = Aspect.AspectFit };
            headshot.SetBinding(Image.SourceProperty, nameof(BidGroupReportItem.RequestedPlayerHeadshotImageUrl));

            var playerName = new Label { FontAttributes = FontAttributes.Bold };
            playerName.SetBinding(Label.TextProperty, nameof(BidGroupReportItem.RequestedFirstInitialAndLastName));

            var injuryStatus = new Label { TextColor = Color.Red };
            injuryStatus.SetBinding(Label.TextProperty, nameof(BidGroupReportItem.RequestedPlayerInjuryStatus));

            var position = new Label();
            position.SetBinding(Label.TextProperty, nameof(BidGroupReportItem.RequestedPlayerPositionLabel));

            var nflTeam = new Label();
            nflTeam.SetBinding(Label.TextProperty, nameof(BidGroupReportItem.RequestedPlayerNFLTeamLabel));

            var recentNews = new Label { Text = "News" };
            // The label's text is fixed, so only its visibility follows the item's
            // RequestedPlayerRecentNews value.
            recentNews.SetBinding(VisualElement.IsVisibleProperty, nameof(BidGroupReportItem.RequestedPlayerRecentNews));

            var nextOpponent = new Label();
            nextOpponent.SetBinding(Label.TextProperty, nameof(BidGroupReportItem.RequestedPlayerNextGameOpponent));

            var kickoff = new Label();
            kickoff.SetBinding(Label.TextProperty, nameof(BidGroupReportItem.RequestedPlayerNextGameKickoff));

            var byeWeek = new Label();
            // The format wraps the bound value, so a bye week of 7 shows as "Bye 7".
            byeWeek.SetBinding(Label.TextProperty, nameof(BidGroupReportItem.RequestedPlayerByeWeek), stringFormat: "Bye {0}");

            var fantasyTeam = new Label();
            fantasyTeam.SetBinding(Label.TextProperty, nameof(BidGroupReportItem.FantasyTeamName));

            var bidAmount = new Label { FontAttributes = FontAttributes.Bold };
            // A bid of 12 is shown as "$12".
            bidAmount.SetBinding(Label.TextProperty, nameof(BidGroupReportItem.BidAmount), stringFormat: "${0}");

            var nextHighestBid = new Label();
            nextHighestBid.SetBinding(Label.TextProperty, nameof(BidGroupReportItem.NextHighestBidInfo));
            // Text and visibility bind separately, so the next-highest-bid line can be hidden
            // while it still has text.
            nextHighestBid.SetBinding(VisualElement.IsVisibleProperty, nameof(BidGroupReportItem.ShowNextHighestBid));

            var playerInfo = new StackLayout
            {
                Spacing = 2,
                Children =
                {
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { playerName, injuryStatus, recentNews } },
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { position, nflTeam, byeWeek } },
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { nextOpponent, kickoff } },
                    fantasyTeam,
                    nextHighestBid
                }
            };

            // The first and last columns size to the headshot and bid, and the star column gives
            // the player details all remaining width.
            var row = new Grid
            {
                Padding = new Thickness(8),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            row.Children.Add(headshot, 0, 0);
            row.Children.Add(playerInfo, 1, 0);
            row.Children.Add(bidAmount, 2, 0);

            var tap = new TapGestureRecognizer();
            // Inside a row, BindingContext is the item itself, so the command is found by walking
            // up to the enclosing FAABResultsPage and reading it from that page's BindingContext.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PlayerCardCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(FAABResultsPage))));
            // The path "." passes the whole bound item as the command parameter.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            row.GestureRecognizers.Add(tap);

            return row;
        }
    }
}
