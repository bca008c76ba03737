/*
 * Builds the row template for the draft-room chat popup's message list, bound to
 * GuillotineChatMessage items. Each row holds a left-aligned block showing author team, age and
 * body for messages from other teams, and a right-aligned block with age and body only for the
 * user's own team. Flags on the message decide which blocks and whether a thin new-message line
 * appear.
 */
using Guillotine.Shared.Models;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Guillotine.Views
{
    public partial class DraftRoomChatPopup : PopupPage
    {
        private static DataTemplate CreateChatMessageTemplate()
        {
            // The factory runs once per created row, so each row gets its own controls, whose
            // bindings resolve against that row's message.
            return new DataTemplate(() =>
            {
                var otherTeamAuthor = new Label { FontAttributes = FontAttributes.Bold };
                otherTeamAuthor.SetBinding(Label.TextProperty, nameof(GuillotineChatMessage.AuthorTeamName));

                var otherTeamSincePosted = new Label { FontSize = 10 };
                otherTeamSincePosted.SetBinding(Label.TextProperty, nameof(GuillotineChatMessage.SincePosted));

                var otherTeamBody = new Label();
                otherTeamBody.SetBinding(Label.TextProperty, nameof(GuillotineChatMessage.MessageBody));

                var otherTeamMessage = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Start,
                    Children = { otherTeamAuthor, otherTeamSincePosted, otherTeamBody }
                };
                // Shown only while MessageFromOtherTeam is true; the user's block uses its own
                // flag, so both flags are independent.
                otherTeamMessage.SetBinding(VisualElement.IsVisibleProperty, nameof(GuillotineChatMessage.MessageFromOtherTeam));

                var usersTeamSincePosted = new Label { FontSize = 10, HorizontalTextAlignment = TextAlignment.End };
                usersTeamSincePosted.SetBinding(Label.TextProperty, nameof(GuillotineChatMessage.SincePosted));

                var usersTeamBody = new Label { HorizontalTextAlignment = TextAlignment.End };
                usersTeamBody.SetBinding(Label.TextProperty, nameof(GuillotineChatMessage.MessageBody));

                var usersTeamMessage = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.End,
                    Children = { usersTeamSincePosted, usersTeamBody }
                };
                usersTeamMessage.SetBinding(VisualElement.IsVisibleProperty, nameof(GuillotineChatMessage.MessageFromUsersTeam));

                var newMessageSeparator = new BoxView { HeightRequest = 1, HorizontalOptions = LayoutOptions.FillAndExpand };
                // A one-unit-high full-width line, visible only when the message's
                // NewMessageSeparator flag is true.
                newMessageSeparator.SetBinding(VisualElement.IsVisibleProperty, nameof(GuillotineChatMessage.NewMessageSeparator));

                // Hidden children take no space in the stack, so a row collapses to whichever
                // blocks are visible.
                return new StackLayout
                {
                    Children = { otherTeamMessage, usersTeamMessage, newMessageSeparator }
                };
            });
        }
    }
}
