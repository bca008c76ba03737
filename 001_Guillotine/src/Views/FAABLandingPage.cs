/*
 * Builds in code the item template that draws one trade offer as a vertical stack. The stack holds
 * the other team's name, the players and FAAB dollars each side gives up, the sent and expiry
 * dates, and accept and reject buttons. Most controls bind to TradeOffer properties on the item,
 * while both buttons take their commands from the page's own binding context.
 */
using Guillotine.Shared.Models;
using Xamarin.Forms;

namespace Guillotine.Views
{
    public partial class FAABLandingPage
    {
        private DataTemplate CreateTradeOfferTemplate()
        {
            // The factory runs once for each displayed item, so every offer gets fresh controls
            // whose bindings resolve against that item's TradeOffer.
            return new DataTemplate(() =>
            {
                var otherTeamNameLabel = new Label();
                otherTeamNameLabel.SetBinding(Label.TextProperty, nameof(TradeOffer.OtherTeamName));

                var playersFromOtherTeam = new StackLayout();
                playersFromOtherTeam.SetBinding(BindableLayout.ItemsSourceProperty, nameof(TradeOffer.PlayersTradedAwayByOtherTeam));
                // Each side's player stack gets its own template instance from the same builder.
                BindableLayout.SetItemTemplate(playersFromOtherTeam, CreateRosteredPlayerTemplate());

                var faabFromOtherTeamLabel = new Label();
                // The label is shown only while the offer's show flag is true; the text binding
                // still applies while it is hidden.
                faabFromOtherTeamLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(TradeOffer.ShowFAABDollarsByOtherTeam));
                faabFromOtherTeamLabel.SetBinding(Label.TextProperty, nameof(TradeOffer.FAABDollarsTradedAwayByOtherTeam));

                var playersFromOfferingTeam = new StackLayout();
                playersFromOfferingTeam.SetBinding(BindableLayout.ItemsSourceProperty, nameof(TradeOffer.PlayersTradedAwayByOfferingTeam));
                BindableLayout.SetItemTemplate(playersFromOfferingTeam, CreateRosteredPlayerTemplate());

                var faabFromOfferingTeamLabel = new Label();
                faabFromOfferingTeamLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(TradeOffer.ShowFAABDollarsByOfferingTeam));
                faabFromOfferingTeamLabel.SetBinding(Label.TextProperty, nameof(TradeOffer.FAABDollarsTradedAwayByOfferingTeam));

                var dateSentLabel = new Label();
                dateSentLabel.SetBinding(Label.TextProperty, nameof(TradeOffer.DateSentLabel));

                var expiryDateLabel = new Label();
                expiryDateLabel.SetBinding(Label.TextProperty, nameof(TradeOffer.ExpiryDateLabel));

                var firstOfferButton = new Button { Text = "ACCEPT" };
                firstOfferButton.SetBinding(VisualElement.IsVisibleProperty, nameof(TradeOffer.ShowAcceptButton));
                // Using the page as the binding source makes the path read the page's
                // BindingContext instead of the TradeOffer item.
                firstOfferButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.AcceptTradeCommand", source: this));
                // The "." path passes the whole TradeOffer as the parameter, so the command knows
                // which offer to act on.
                firstOfferButton.SetBinding(Button.CommandParameterProperty, ".");

                var secondOfferButton = new Button { Text = "REJECT" };
                secondOfferButton.SetBinding(VisualElement.IsVisibleProperty, nameof(TradeOffer.ShowRejectButton));
                secondOfferButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.RejectTradeCommand", source: this));
                secondOfferButton.SetBinding(Button.CommandParameterProperty, ".");

                // The order of these children sets the top-to-bottom order on screen.
                return new StackLayout
                {
                    Children =
                    {
                        otherTeamNameLabel,
                        playersFromOtherTeam,
                        faabFromOtherTeamLabel,
                        playersFromOfferingTeam,
                        faabFromOfferingTeamLabel,
                        dateSentLabel,
                        expiryDateLabel,
                        firstOfferButton,
                        secondOfferButton
                    }
                };
            });
        }
    }
}
