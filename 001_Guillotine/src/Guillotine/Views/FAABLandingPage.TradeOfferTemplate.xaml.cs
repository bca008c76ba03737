/*
 * Builds the item template for trade offers: each item becomes a Frame stacking labels and layouts
 * bound to TradeOffer properties, from the other team's name through each side's players and FAAB
 * dollars to the sent and expiry dates.
 */
using Guillotine.Helpers;
using Guillotine.Interfaces;
using Guillotine.Shared.Constants;
using Guillotine.Shared.Models;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace Guillotine.Views
{
    public partial class FAABLandingPage : ContentPage
    {
		DataTemplate CreateTradeOfferTemplate()
		{
			// The factory runs once per item, so each item gets fresh controls whose bindings
			// resolve against that item's TradeOffer.
			return new DataTemplate(() =>
			{
				var otherTeamLabel = new Label { FontAttributes = FontAttributes.Bold };
				otherTeamLabel.SetBinding(Label.TextProperty, nameof(TradeOffer.OtherTeamName));

				var offeringPlayers = new StackLayout();
				offeringPlayers.SetBinding(BindableLayout.ItemsSourceProperty, nameof(TradeOffer.PlayersTradedAwayByOfferingTeam));

				var offeringDollarsLabel = new Label();
				offeringDollarsLabel.SetBinding(IsVisibleProperty, nameof(TradeOffer.ShowFAABDollarsByOfferingTeam));
				// The format prefixes the amount, so 25 shows as "$25"; the separate IsVisible
				// binding hides the label when its flag is false.
				offeringDollarsLabel.SetBinding(Label.TextProperty, nameof(TradeOffer.FAABDollarsTradedAwayByOfferingTeam), stringFormat: "${0}");

				var otherPlayers = new StackLayout();
				otherPlayers.SetBinding(BindableLayout.ItemsSourceProperty, nameof(TradeOffer.PlayersTradedAwayByOtherTeam));

				var otherDollarsLabel = new Label();
				otherDollarsLabel.SetBinding(IsVisibleProperty, nameof(TradeOffer.ShowFAABDollarsByOtherTeam));
				otherDollarsLabel.SetBinding(Label.TextProperty, nameof(TradeOffer.FAABDollarsTradedAwayByOtherTeam), stringFormat: "${0}");

				var dateSentLabel = new Label();
				dateSentLabel.SetBinding(Label.TextProperty, nameof(TradeOffer.DateSentLabel));

				var expiryDateLabel = new Label();
				expiryDateLabel.SetBinding(Label.TextProperty, nameof(TradeOffer.ExpiryDateLabel));

				var tapGesture = new TapGestureRecognizer();
				// The path "." passes the whole bound TradeOffer as the command parameter.
				tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

				var frame = new Frame
				{
					Content = new StackLayout
					{
						Children =
						{
							otherTeamLabel,
							offeringPlayers,
							offeringDollarsLabel,
							otherPlayers,
							otherDollarsLabel,
							dateSentLabel,
							expiryDateLabel
						}
					}
				};
				// Attaching the gesture to the frame makes a tap anywhere on the card fire it.
				frame.GestureRecognizers.Add(tapGesture);

				return frame;
			});
		}
    }
}
