/*
 * Builds the item template for player cards on the trade launch page. Each card is a vertical
 * stack of labels and images bound to one RosteredPlayerViewModel. Tapping a card runs the
 * PlayerCardCommand of the page's own binding context and passes the tapped player as the
 * parameter. The file also declares a delegate type that takes a rostered player.
 */
using Guillotine.Models;
using Guillotine.Shared.Models;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Views\\TradeLaunchPage.xaml")]
    public partial class TradeLaunchPage : ContentPage
    {
		#region public delegates

		public delegate void onPlayerDetailsPageOpen(RosteredPlayerViewModel rosteredPlayer);

        #endregion

        #region player card layout

        private DataTemplate CreatePlayerCardTemplate()
        {
            // The factory lambda runs once for each templated item, so every card gets its own
            // fresh set of views and gesture recognizer, and no view is shared between items.
            return new DataTemplate(() =>
            {
                var playerCard = new StackLayout();
                // The card's context is the current item, so each child binding below resolves
                // against that item's RosteredPlayerViewModel properties.
                playerCard.SetBinding(BindableObject.BindingContextProperty, ".");

                var playerDetailsTap = new TapGestureRecognizer();
                // The source is the page, not the item, so the command is looked up on the page's
                // BindingContext. Without this, it would be searched for on the player item.
                playerDetailsTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PlayerCardCommand", source: this));
                // The "." path passes the card's own item, the tapped player, to the command as
                // its parameter.
                playerDetailsTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                playerCard.GestureRecognizers.Add(playerDetailsTap);

                var fullNameLabel = new Label();
                fullNameLabel.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.FullName));

                var positionLabel = new Label();
                positionLabel.SetBinding(Label.TextColorProperty, nameof(RosteredPlayerViewModel.PositionColor));
                positionLabel.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.Position), BindingMode.TwoWay);

                var teamLogoImage = new Image();
                // The bound string filename becomes the image source through the Image source type
                // conversion.
                teamLogoImage.SetBinding(Image.SourceProperty, nameof(RosteredPlayerViewModel.NFLTeamLogoSourceFilename));

                var homeAwayLabel = new Label();
                homeAwayLabel.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.HomeAwayIndicator));

                var opponentTeamLogoImage = new Image();
                opponentTeamLogoImage.SetBinding(Image.SourceProperty, nameof(RosteredPlayerViewModel.OpponentNFLTeamLogoSourceFilename));

                var healthStatusImage = new Image();
                healthStatusImage.SetBinding(Image.SourceProperty, nameof(RosteredPlayerViewModel.HealthStatusImageSourceFilename));

                var playerNewsImage = new Image();
                playerNewsImage.SetBinding(Image.SourceProperty, nameof(RosteredPlayerViewModel.PlayerNewsImageSource));

                var lastWeekFPLabel = new Label();
                lastWeekFPLabel.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.LastWeekFP), BindingMode.TwoWay);

                var avgFPLabel = new Label();
                avgFPLabel.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.AvgFP), BindingMode.TwoWay);

                var projectedFantasyPointsLabel = new Label();
                projectedFantasyPointsLabel.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.ProjectedFantasyPointsLabel));

                // The order of the children is the top-to-bottom display order of the card.
                playerCard.Children.Add(fullNameLabel);
                playerCard.Children.Add(positionLabel);
                playerCard.Children.Add(teamLogoImage);
                playerCard.Children.Add(homeAwayLabel);
                playerCard.Children.Add(opponentTeamLogoImage);
                playerCard.Children.Add(healthStatusImage);
                playerCard.Children.Add(playerNewsImage);
                playerCard.Children.Add(lastWeekFPLabel);
                playerCard.Children.Add(avgFPLabel);
                playerCard.Children.Add(projectedFantasyPointsLabel);

                return playerCard;
            });
        }

        #endregion
    }
}
