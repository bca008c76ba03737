/*
 * Builds, in code rather than XAML, the item template for a chat message list in a popup page. The
 * template's factory lambda returns a ViewCell whose three stacked rows are a message from another
 * team, a message from the user's own team, and a thin divider. Each row and the avatar parts bind
 * to properties of GuillotineChatMessage, so the message's own flags decide which rows are
 * visible. All bindings are relative to the cell's BindingContext, so a message must be assigned
 * as that context.
 */
using Guillotine.Models;
using Guillotine.Services;
using Guillotine.Shared.Models;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class LeagueChatDirectMessagePopup : PopupPage
    {
        /// <summary>
        /// Intended to be used as a list's ItemTemplate. The bindings use property names produced
        /// by nameof, so renaming a GuillotineChatMessage property keeps the bindings in step with
        /// the model.
        /// </summary>
        private DataTemplate CreateChatMessageTemplate()
        {
            // The lambda runs once for each cell the list creates. Each cell therefore gets its
            // own view instances, and no element is shared between rows.
            return new DataTemplate(() =>
            {
                var root = new StackLayout { Spacing = 4 };

                // The Auto column takes the avatar's 36-unit width. The Star column gives the name
                // and body whatever width is left.
                var otherTeamLayout = new Grid { ColumnSpacing = 8 };
                otherTeamLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                otherTeamLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                // Visibility is bound separately from usersTeamLayout's. If both flags are true,
                // both layouts render one above the other. If both are false, only the separator
                // can show.
                otherTeamLayout.SetBinding(VisualElement.IsVisibleProperty, nameof(GuillotineChatMessage.MessageFromOtherTeam));

                var teamLogo = new Image
                {
                    WidthRequest = 36,
                    HeightRequest = 36,
                    Aspect = Aspect.AspectFit,
                    VerticalOptions = LayoutOptions.Start
                };
                teamLogo.SetBinding(VisualElement.IsVisibleProperty, nameof(GuillotineChatMessage.ShowAuthorTeamLogo));
                teamLogo.SetBinding(Image.SourceProperty, nameof(GuillotineChatMessage.AuthorTeamLogoUrl));

                var initialsLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    FontAttributes = FontAttributes.Bold
                };
                initialsLabel.SetBinding(Label.TextProperty, nameof(GuillotineChatMessage.AuthorUserInitials));

                // A CornerRadius of 18 is half the 36-unit size, so the frame draws as a circle
                // around the initials.
                var initialsFrame = new Frame
                {
                    WidthRequest = 36,
                    HeightRequest = 36,
                    CornerRadius = 18,
                    Padding = 0,
                    HasShadow = false,
                    VerticalOptions = LayoutOptions.Start,
                    Content = initialsLabel
                };
                initialsFrame.SetBinding(VisualElement.IsVisibleProperty, nameof(GuillotineChatMessage.NoAuthorTeamLogo));

                // With no rows or columns defined, the logo and the initials frame share the same
                // cell and overlap. The two visibility bindings decide which one is seen.
                var avatarLayout = new Grid();
                avatarLayout.Children.Add(teamLogo);
                avatarLayout.Children.Add(initialsFrame);

                var teamNameLabel = new Label { FontAttributes = FontAttributes.Bold };
                teamNameLabel.SetBinding(Label.TextProperty, nameof(GuillotineChatMessage.AuthorTeamName));

                var otherSincePostedLabel = new Label { FontSize = 11 };
                otherSincePostedLabel.SetBinding(Label.TextProperty, nameof(GuillotineChatMessage.SincePosted));

                var otherHeader = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 6 };
                otherHeader.Children.Add(teamNameLabel);
                otherHeader.Children.Add(otherSincePostedLabel);

                var otherBodyLabel = new Label();
                otherBodyLabel.SetBinding(Label.TextProperty, nameof(GuillotineChatMessage.MessageBody));

                var otherContent = new StackLayout { Spacing = 2 };
                otherContent.Children.Add(otherHeader);
                otherContent.Children.Add(otherBodyLabel);

                // The arguments are column then row. This places the avatar in the Auto column 0
                // and the text in the Star column 1.
                otherTeamLayout.Children.Add(avatarLayout, 0, 0);
                otherTeamLayout.Children.Add(otherContent, 1, 0);

                // End alignment pushes the user's own messages to the right edge. This version has
                // no avatar or team name, unlike the other-team layout.
                var usersTeamLayout = new StackLayout
                {
                    Spacing = 2,
                    HorizontalOptions = LayoutOptions.End
                };
                usersTeamLayout.SetBinding(VisualElement.IsVisibleProperty, nameof(GuillotineChatMessage.MessageFromUsersTeam));

                var ownSincePostedLabel = new Label { FontSize = 11, HorizontalTextAlignment = TextAlignment.End };
                ownSincePostedLabel.SetBinding(Label.TextProperty, nameof(GuillotineChatMessage.SincePosted));

                var ownBodyLabel = new Label { HorizontalTextAlignment = TextAlignment.End };
                ownBodyLabel.SetBinding(Label.TextProperty, nameof(GuillotineChatMessage.MessageBody));

                usersTeamLayout.Children.Add(ownSincePostedLabel);
                usersTeamLayout.Children.Add(ownBodyLabel);

                // A 1-unit red rule across the full width. It is shown only where the message's
                // NewMessageSeparator flag is true.
                var newMessageSeparator = new BoxView
                {
                    HeightRequest = 1,
                    Color = Color.Red,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                newMessageSeparator.SetBinding(VisualElement.IsVisibleProperty, nameof(GuillotineChatMessage.NewMessageSeparator));

                root.Children.Add(otherTeamLayout);
                root.Children.Add(usersTeamLayout);
                root.Children.Add(newMessageSeparator);

                // Wrapping in a ViewCell lets a ListView use this DataTemplate for its items.
                return new ViewCell { View = root };
            });
        }
    }
}
