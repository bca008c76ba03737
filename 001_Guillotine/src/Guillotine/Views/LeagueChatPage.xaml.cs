/*
 * Builds the visual content of one league chat row in code and chooses which of two templates a
 * chat list item uses. CreateChatMessageView returns a single vertical stack holding three
 * alternative sections: another team's message bubble, the user's own bubble, and a "New Messages"
 * divider. Each section's IsVisible is bound by property name to a flag on the row's
 * GuillotineChatMessage. Because every binding names only a property, all of them resolve against
 * whatever BindingContext the row receives. ChatMessageTemplateSelector routes items whose
 * NewMessageSeparator is true to its Separator template and every other item to Message.
 */
using Guillotine.ViewModels;
using System;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Guillotine.Shared.Models;
using FFImageLoading.Forms;
using Xamarin.Essentials;
using Syncfusion.ListView.XForms;

namespace Guillotine.Views
{
    public partial class LeagueChatPage : ContentPage
    {

        /// <summary>
        /// Looks the key up in the running application's resource dictionary, so
        /// Application.Current must already exist; a missing key throws from the dictionary indexer
        /// and a non-Color value throws on the cast.
        /// </summary>
        private static Color ResourceColor(string key)
        {
            return (Color)Application.Current.Resources[key];
        }

        /// <summary>
        /// Gives the fixed punctuation pieces the same 13-point size as the bound header labels, so
        /// the assembled header reads as one line of text.
        /// </summary>
        private static Label CreateHeaderLabel(string text)
        {
            return new Label { Text = text, FontSize = 13 };
        }

        /// <summary>
        /// If more than one visibility flag on the bound message is true, the visible sections
        /// stack with 5 units of spacing; if none is true, the row shows nothing. Hidden children
        /// of a StackLayout take no space, so only the visible section determines the row height.
        /// </summary>
        private static View CreateChatMessageView()
        {
            var root = new StackLayout
            {
                Spacing = 5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // Message posted by another team
            var otherGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Binds the whole other-team section to MessageFromOtherTeam, so the section collapses
            // when that flag is false.
            otherGrid.SetBinding(VisualElement.IsVisibleProperty, nameof(GuillotineChatMessage.MessageFromOtherTeam));
            otherGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            otherGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var otherStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 2
            };
            Grid.SetColumn(otherStack, 0);

            // Spacing 0 lets four separate labels join into one header, e.g. AuthorTeamName
            // "Hawks" and SincePosted "5m" render as "Hawks (5m)".
            var otherHeader = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(10, 0, 0, 0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start
            };
            var teamLabel = new Label { FontSize = 13 };
            teamLabel.SetBinding(Label.TextProperty, nameof(GuillotineChatMessage.AuthorTeamName));
            otherHeader.Children.Add(teamLabel);
            otherHeader.Children.Add(CreateHeaderLabel(" ("));
            var otherSinceLabel = new Label { FontSize = 13, Margin = new Thickness(0) };
            otherSinceLabel.SetBinding(Label.TextProperty, nameof(GuillotineChatMessage.SincePosted));
            otherHeader.Children.Add(otherSinceLabel);
            otherHeader.Children.Add(CreateHeaderLabel(")"));
            otherStack.Children.Add(otherHeader);

            var otherFrame = new Frame
            {
                CornerRadius = 5,
                Padding = new Thickness(12),
                Margin = new Thickness(10, 0, 0, 20),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The other-team bubble is only outlined, using a border that follows the light or
            // dark theme; unlike the user's own bubble, it gets no fill color.
            otherFrame.SetAppThemeColor(Frame.BorderColorProperty, ResourceColor("SystemGray4Light"), ResourceColor("SystemGray4Dark"));
            var otherBody = new StackLayout
            {
                Spacing = 5,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The body goes through a single-span FormattedString, and the span's text is bound to
            // MessageBody.
            var otherSpan = new Span { FontAttributes = FontAttributes.None };
            otherSpan.SetBinding(Span.TextProperty, nameof(GuillotineChatMessage.MessageBody));
            var otherText = new FormattedString();
            otherText.Spans.Add(otherSpan);
            otherBody.Children.Add(new Label { FontSize = 15, Padding = new Thickness(0), FormattedText = otherText });
            otherFrame.Content = otherBody;
            otherStack.Children.Add(otherFrame);
            otherGrid.Children.Add(otherStack);
            root.Children.Add(otherGrid);

            // Message posted by the user's own team
            var ownGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // EndAndExpand pushes the user's own messages to the trailing edge, opposite the
            // StartAndExpand other-team grid.
            ownGrid.SetBinding(VisualElement.IsVisibleProperty, nameof(GuillotineChatMessage.MessageFromUsersTeam));
            ownGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            ownGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var ownStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 2
            };
            Grid.SetColumn(ownStack, 0);

            // This header shows the literal "You" instead of a team name, so it reads e.g. "You
            // (5m)" when SincePosted is "5m".
            var ownHeader = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(ownHeader, 0);

            // Creates the "You" and " (" pieces with identical end-aligned, vertically centred
            // settings, so they line up with the bound time label that follows.
            foreach (var text in new[] { "You", " (" })
            {
                var label = CreateHeaderLabel(text);
                label.VerticalOptions = LayoutOptions.Center;
                label.HorizontalOptions = LayoutOptions.End;
                label.HorizontalTextAlignment = TextAlignment.End;
                Grid.SetRow(label, 0);
                Grid.SetColumn(label, 0);
                ownHeader.Children.Add(label);
            }

            var ownSinceLabel = new Label
            {
                FontSize = 13,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(ownSinceLabel, 0);
            Grid.SetColumn(ownSinceLabel, 1);
            ownSinceLabel.SetBinding(Label.TextProperty, nameof(GuillotineChatMessage.SincePosted));
            ownHeader.Children.Add(ownSinceLabel);

            // The closing parenthesis is added last because StackLayout orders its children by
            // insertion, completing "You (…)".
            var closeLabel = CreateHeaderLabel(")");
            closeLabel.VerticalOptions = LayoutOptions.Center;
            closeLabel.HorizontalOptions = LayoutOptions.End;
            closeLabel.HorizontalTextAlignment = TextAlignment.End;
            Grid.SetRow(closeLabel, 0);
            Grid.SetColumn(closeLabel, 0);
            ownHeader.Children.Add(closeLabel);
            ownStack.Children.Add(ownHeader);

            var ownFrame = new Frame
            {
                CornerRadius = 5,
                Padding = new Thickness(12),
                Margin = new Thickness(10, 0, 0, 20),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The user's own bubble is filled with the theme-dependent blue resource, which is why
            // the span below sets white text instead of the default color.
            ownFrame.SetAppThemeColor(VisualElement.BackgroundColorProperty, ResourceColor("SystemBlueLight"), ResourceColor("SystemBlueDark"));
            var ownBody = new StackLayout
            {
                Spacing = 5,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var ownSpan = new Span { FontAttributes = FontAttributes.None, TextColor = Color.White };
            ownSpan.SetBinding(Span.TextProperty, nameof(GuillotineChatMessage.MessageBody));
            var ownText = new FormattedString();
            ownText.Spans.Add(ownSpan);
            ownBody.Children.Add(new Label { FontSize = 15, Padding = new Thickness(0), FormattedText = ownText });
            ownFrame.Content = ownBody;
            ownStack.Children.Add(ownFrame);
            ownGrid.Children.Add(ownStack);
            root.Children.Add(ownGrid);

            // "New Messages" separator
            var separatorGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 5, 0, 5)
            };
            // The divider appears only for items whose NewMessageSeparator is true.
            separatorGrid.SetBinding(VisualElement.IsVisibleProperty, nameof(GuillotineChatMessage.NewMessageSeparator));
            separatorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // Star, Auto, Star columns give the label its natural width in the middle and split
            // the remaining width equally between the two side lines.
            separatorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            separatorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // A fixed 13-unit row makes each line's margins add up exactly: 7 above, 1 for the
            // line and 5 below total 13, so the line sits just below the row's vertical centre.
            separatorGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(13) });

            // Column 1 receives the "New Messages" label and then skips the line code through
            // continue; columns 0 and 2 each receive a one-unit-high theme-coloured BoxView.
            for (var column = 0; column <= 2; column++)
            {
                if (column == 1)
                {
                    var separatorLabel = new Label
                    {
                        Text = "New Messages",
                        FontSize = 12,
                        HorizontalTextAlignment = TextAlignment.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        Margin = new Thickness(5, 0, 5, 0)
                    };
                    Grid.SetColumn(separatorLabel, column);
                    separatorGrid.Children.Add(separatorLabel);
                    continue;
                }

                var line = new BoxView
                {
                    HeightRequest = 1,
                    Margin = new Thickness(0, 7, 0, 5),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetColumn(line, column);
                line.SetAppThemeColor(VisualElement.BackgroundColorProperty, ResourceColor("SystemGray4Light"), ResourceColor("SystemGray4Dark"));
                separatorGrid.Children.Add(line);
            }
            root.Children.Add(separatorGrid);

            return root;
        }

    }

    /// <summary>
    /// Callers set Message and Separator before the list asks for templates; a property left unset
    /// makes the selector return null for items that map to it.
    /// </summary>
    public class ChatMessageTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Message { get; set; }
        public DataTemplate Separator { get; set; }
        public ChatMessageTemplateSelector()
        {
        }

        
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Any item that is not a GuillotineChatMessage, null included, falls back to the
            // Message template.
            if (!(item is GuillotineChatMessage message)) return this.Message;

            // For example, a message with NewMessageSeparator true gets Separator, and one with
            // the flag false gets Message.
            return message.NewMessageSeparator ? this.Separator : this.Message;

        }
    }

}
