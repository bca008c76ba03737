/*
 * Builds, in code, the item template that shows one rostered player as a themed card, and a static
 * handler that copies the StyleId of a tapped Label or Button to the clipboard. The template binds
 * to RosteredPlayerViewModel properties by name, so each card draws from the item it is bound to.
 * Colours are looked up in the page's resources first, then the application's.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Xamarin.Essentials;
using Guillotine.ViewModels;
using Guillotine.Shared.Models;

namespace Guillotine.Views
{
    public partial class FAABLandingPage : ContentPage
    {
        public static void CopyToClipboard(object sender, EventArgs e)
        {
            // A Label's StyleId is used when the sender is a Label; any other sender is treated as
            // a Button.
            var playerID = sender is Label lbl ? lbl.StyleId : (sender as Button).StyleId;
            Clipboard.SetTextAsync(playerID);
        }

        private DataTemplate CreateRosteredPlayerTemplate()
        {
            // Looks in the page's own dictionary first so page-level keys override
            // application-level ones; the fallback uses the application dictionary's indexer with
            // no existence check.
            object FindResource(string key)
            {
                if (Resources != null && Resources.TryGetValue(key, out var value))
                {
                    return value;
                }
                return Application.Current.Resources[key];
            }

            // The factory lambda runs for each item view the list creates, so every card gets its
            // own controls, and the bindings resolve against that item's binding context.
            return new DataTemplate(() =>
            {
                var card = new Frame
                {
                    Padding = new Thickness(5, 4, 6, 4),
                    Margin = new Thickness(0, 0, 0, 6),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // This attached value only takes effect if the card ends up inside a Grid.
                Grid.SetColumn(card, 0);
                // The light or dark colour is chosen from the current app theme; both resources
                // must hold Color values or the casts throw.
                card.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                    (Color)FindResource("SystemGray5Light"),
                    (Color)FindResource("SystemGray5Dark"));

                var stack = new StackLayout
                {
                    Spacing = 0,
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(0),
                    Padding = new Thickness(5, 0, 0, 0)
                };

                var nameLabel = new Label { FontSize = 14 };
                nameLabel.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.FullName));
                stack.Children.Add(nameLabel);

                var injuryLabel = new Label
                {
                    TextColor = Color.Red,
                    FontSize = 12,
                    Margin = new Thickness(2, 0, 0, 4)
                };
                injuryLabel.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.InjuryStatus));
                stack.Children.Add(injuryLabel);

                var badgeGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ColumnSpacing = 5,
                    Margin = new Thickness(5, 0, 0, 0)
                };
                // Two fixed columns of 32 and 30 units with 5 units of spacing make the badge area
                // 67 units wide and one 22-unit row high.
                badgeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32) });
                badgeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
                badgeGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(22) });

                var positionFrame = new Frame
                {
                    Margin = new Thickness(0, 2, 0, 2),
                    Padding = new Thickness(3, 0, 3, 0)
                };
                Grid.SetColumn(positionFrame, 0);
                positionFrame.SetBinding(VisualElement.BackgroundColorProperty, nameof(RosteredPlayerViewModel.PositionColor));
                badgeGrid.Children.Add(positionFrame);

                var positionLabel = new Label
                {
                    TextColor = Color.White,
                    FontSize = 12,
                    FontFamily = "SpaceGroteskBold",
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // The label has no column set, so it shares column 0 with the position frame;
                // being added after it, it draws on top of the coloured badge.
                positionLabel.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.Position));
                badgeGrid.Children.Add(positionLabel);

                // The negative bottom margin lets the logo reach 4 units below the 22-unit row.
                var teamLogo = new Image
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 0, 0, -4)
                };
                Grid.SetColumn(teamLogo, 1);
                teamLogo.SetBinding(Image.SourceProperty, nameof(RosteredPlayerViewModel.NFLTeamLogoSourceFilename));
                badgeGrid.Children.Add(teamLogo);

                stack.Children.Add(badgeGrid);
                card.Content = stack;
                return card;
            });
        }
    }
}
