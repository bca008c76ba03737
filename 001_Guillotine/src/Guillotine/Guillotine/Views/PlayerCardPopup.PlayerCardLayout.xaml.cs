/*
 * Builds the player card popup in code. A transparent full-size backdrop closes the popup when
 * tapped, and a centered framed column of player details and action controls sits over it. The
 * bindings set no source, so they resolve against the inherited binding context once one is
 * supplied. Card data comes through the nested PlayerCardVM path, while commands, visibility and
 * styles come from PlayerCardPopupViewModel members directly.
 */
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class PlayerCardPopup : PopupPage
    {
        private View BuildPlayerCardLayout()
        {
            // The backdrop is transparent but still receives taps, so tapping anywhere outside the
            // card runs CloseCommand.
            var background = new BoxView { Color = Color.Transparent };
            var backgroundTap = new TapGestureRecognizer();
            backgroundTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(PlayerCardPopupViewModel.CloseCommand));
            background.GestureRecognizers.Add(backgroundTap);

            // The "X" label gives a second way to close the popup through the same CloseCommand.
            var closeLabel = new Label { Text = "X", HorizontalOptions = LayoutOptions.End };
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(PlayerCardPopupViewModel.CloseCommand));
            closeLabel.GestureRecognizers.Add(closeTap);

            var teamLogoLarge = new Image { Aspect = Aspect.AspectFit };
            // The large and small team logos bind to different properties, TeamLogoFilenameLarge
            // and TeamLogoFilename, so each image can use its own file.
            teamLogoLarge.SetBinding(Image.SourceProperty, "PlayerCardVM.TeamLogoFilenameLarge");

            var headshot = new Image { Aspect = Aspect.AspectFit };
            headshot.SetBinding(Image.SourceProperty, "PlayerCardVM.HeadshotImageUrl");

            var firstName = new Label();
            firstName.SetBinding(Label.TextProperty, "PlayerCardVM.FirstName");

            var lastName = new Label { FontAttributes = FontAttributes.Bold };
            lastName.SetBinding(Label.TextProperty, "PlayerCardVM.LastName");

            var position = new Label();
            // Both the colour and the text of this label come from the bound player, so the
            // position text is drawn in its own colour.
            position.SetBinding(Label.TextColorProperty, "PlayerCardVM.PositionColor");
            position.SetBinding(Label.TextProperty, "PlayerCardVM.Position");

            var teamLogo = new Image { Aspect = Aspect.AspectFit };
            teamLogo.SetBinding(Image.SourceProperty, "PlayerCardVM.TeamLogoFilename");

            var ownedBy = new Label();
            ownedBy.SetBinding(Label.TextProperty, "PlayerCardVM.OwnedByFantasyTeamName");

            var positionRanking = new Label();
            positionRanking.SetBinding(Label.TextProperty, "PlayerCardVM.PositionRanking");

            var ytdAvg = new Label();
            ytdAvg.SetBinding(Label.TextProperty, "PlayerCardVM.YtdAvgFP");

            var projected = new Label();
            projected.SetBinding(Label.TextProperty, "PlayerCardVM.ProjectedFP");

            var ownedPercentage = new Label();
            ownedPercentage.SetBinding(Label.TextProperty, "PlayerCardVM.OwnedPercentageFormatted");

            var actionsLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            // When OpenedFromDraftRoom is false, the draft and queue controls are all hidden
            // together.
            actionsLayout.SetBinding(IsVisibleProperty, nameof(PlayerCardPopupViewModel.OpenedFromDraftRoom));

            var draftLayout = new StackLayout();
            // The draft frame sits inside this extra layout so that its enabled state follows
            // UsersTeamOnTheClock separately from its own visibility and style bindings.
            draftLayout.SetBinding(IsEnabledProperty, nameof(PlayerCardPopupViewModel.UsersTeamOnTheClock));

            var draftFrame = new Frame();
            draftFrame.SetBinding(IsVisibleProperty, nameof(PlayerCardPopupViewModel.ShowDraftButton));
            // The frame's style is bound rather than fixed, so the view model can change the draft
            // button's look at run time.
            draftFrame.SetBinding(StyleProperty, nameof(PlayerCardPopupViewModel.DraftButtonFrameStyle));
            var draftFrameTap = new TapGestureRecognizer();
            draftFrameTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(PlayerCardPopupViewModel.DraftPlayerCommand));
            draftFrame.GestureRecognizers.Add(draftFrameTap);

            var draftLabel = new Label { Text = "Draft" };
            draftLabel.SetBinding(StyleProperty, nameof(PlayerCardPopupViewModel.DraftButtonFrameLabelStyle));
            // The label carries its own tap recognizer bound to the same command as the frame, so
            // a tap on the text also drafts the player.
            var draftLabelTap = new TapGestureRecognizer();
            draftLabelTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(PlayerCardPopupViewModel.DraftPlayerCommand));
            draftLabel.GestureRecognizers.Add(draftLabelTap);
            draftFrame.Content = draftLabel;
            draftLayout.Children.Add(draftFrame);

            var queueFrame = new Frame();
            queueFrame.SetBinding(IsVisibleProperty, nameof(PlayerCardPopupViewModel.ShowQueueButton));
            var queueFrameTap = new TapGestureRecognizer();
            queueFrameTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(PlayerCardPopupViewModel.QueuePlayerCommand));
            queueFrame.GestureRecognizers.Add(queueFrameTap);

            var queueLabel = new Label();
            // Unlike the fixed "Draft" text, the queue label's text comes from QueueButtonLabel,
            // so one control can show different captions.
            queueLabel.SetBinding(Label.TextProperty, nameof(PlayerCardPopupViewModel.QueueButtonLabel));
            // This mirrors the draft label: the text and the frame both run QueuePlayerCommand.
            var queueLabelTap = new TapGestureRecognizer();
            queueLabelTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(PlayerCardPopupViewModel.QueuePlayerCommand));
            queueLabel.GestureRecognizers.Add(queueLabelTap);
            queueFrame.Content = queueLabel;

            actionsLayout.Children.Add(draftLayout);
            actionsLayout.Children.Add(queueFrame);

            var playerNewsButton = new Button { Text = "Player News" };
            playerNewsButton.SetBinding(Button.CommandProperty, nameof(PlayerCardPopupViewModel.ShowPlayerNewsCommand));
            playerNewsButton.SetBinding(StyleProperty, nameof(PlayerCardPopupViewModel.PlayerNewsButtonStyle));

            // A StackLayout stacks its children in the order listed, so this list sets the card's
            // top-to-bottom order.
            var card = new StackLayout
            {
                Children =
                {
                    closeLabel,
                    teamLogoLarge,
                    headshot,
                    firstName,
                    lastName,
                    position,
                    teamLogo,
                    ownedBy,
                    positionRanking,
                    ytdAvg,
                    projected,
                    ownedPercentage,
                    actionsLayout,
                    playerNewsButton
                }
            };

            // With no rows or columns defined, every child of this Grid shares the single cell and
            // overlaps. Children added later are drawn on top.
            var root = new Grid();
            // The backdrop is added first so it lies beneath the card, and taps on the card do not
            // reach it.
            root.Children.Add(background);
            // Centered vertically, the framed card floats in the middle while the backdrop fills
            // the rest of the popup.
            root.Children.Add(new Frame { Content = card, VerticalOptions = LayoutOptions.Center });
            return root;
        }
    }
}
