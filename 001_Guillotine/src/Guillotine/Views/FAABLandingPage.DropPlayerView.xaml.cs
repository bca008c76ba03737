/*
 * Builds in code the card that shows one player to be dropped: a themed Frame holding a horizontal
 * row of name, injury status and a two-column badge of position and team logo. Each label, the
 * badge colour and the image are bound by property name to BidGroupDropPlayer, so the card shows
 * data only once a matching BindingContext reaches it from its parent. FindResource supplies the
 * light and dark background colours from page or application resources.
 */
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class FAABLandingPage : ContentPage
    {
        /// <summary>
        /// Looks in the page's own Resources first, so a page key shadows an application key of the
        /// same name. It returns null when neither dictionary has the key or Application.Current is
        /// null.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        private View CreateDropPlayerView()
        {
            var card = new Frame
            {
                Padding = new Thickness(5, 4, 6, 4),
                Margin = new Thickness(0, 0, 0, 6),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Column 0 is an attached Grid property, so it only takes effect when the card's
            // parent is a Grid.
            Grid.SetColumn(card, 0);
            // The background follows the device theme between the two gray resources; if a key is
            // missing, null is passed as that theme's value.
            card.SetOnAppTheme(VisualElement.BackgroundColorProperty,
                FindResource("SystemGray5Light"),
                FindResource("SystemGray5Dark"));

            var row = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0),
                Padding = new Thickness(5, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center
            };

            var nameLabel = new Label
            {
                FontSize = 13,
                VerticalOptions = LayoutOptions.Center
            };
            // nameof keeps the path in step with a property rename, but the path is still resolved
            // only at run time against the inherited BindingContext.
            nameLabel.SetBinding(Label.TextProperty, nameof(BidGroupDropPlayer.FullName), BindingMode.OneWay);
            row.Children.Add(nameLabel);

            var injuryLabel = new Label
            {
                TextColor = Color.Red,
                FontSize = 12,
                Margin = new Thickness(2, 0, 0, 4),
                VerticalOptions = LayoutOptions.Center
            };
            injuryLabel.SetBinding(Label.TextProperty, nameof(BidGroupDropPlayer.InjuryStatus));
            row.Children.Add(injuryLabel);

            var badgeGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 5,
                Margin = new Thickness(5, 0, 0, 0)
            };
            // Fixed sizes keep every card's badge aligned: a 32-wide position box in column 0, a
            // 24-wide logo in column 1, both in one 22-high row.
            badgeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32) });
            badgeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(24) });
            badgeGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(22) });

            var positionFrame = new Frame
            {
                Margin = new Thickness(0, 2, 0, 2),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                CornerRadius = 0f
            };
            Grid.SetColumn(positionFrame, 0);
            // The position badge's fill comes from the player's PositionColor, with white text on
            // top.
            positionFrame.SetBinding(VisualElement.BackgroundColorProperty, nameof(BidGroupDropPlayer.PositionColor), BindingMode.OneWay);

            var positionLabel = new Label
            {
                TextColor = Color.White,
                FontSize = 11,
                FontFamily = "SpaceGroteskBold",
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center
            };
            positionLabel.SetBinding(Label.TextProperty, nameof(BidGroupDropPlayer.PositionCode));
            positionFrame.Content = positionLabel;
            badgeGrid.Children.Add(positionFrame);

            var teamLogo = new Image
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, -2)
            };
            Grid.SetColumn(teamLogo, 1);
            teamLogo.SetBinding(Image.SourceProperty, nameof(BidGroupDropPlayer.NFLTeamLogoSourceFilename), BindingMode.OneWay);
            badgeGrid.Children.Add(teamLogo);

            // Added last, so the badge follows the name and injury text in the horizontal row.
            row.Children.Add(badgeGrid);
            card.Content = row;
            return card;
        }
    }
}
