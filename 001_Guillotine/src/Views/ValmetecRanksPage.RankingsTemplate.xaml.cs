/*
 * Builds in code the row template for a ranked player list. It is a DataTemplate whose factory
 * creates a fresh two-row grid for each item and binds the rank, headshot, name, injury status,
 * news flag, team and position, next opponent, rating and projected points to that item's
 * properties. Tapping the player name sends the item itself to a command found on the page's own
 * binding context, so the page's view model must expose PlayerCardCommand. Styles and colors are
 * looked up in the application resources by key each time a row is built, so keys such as
 * TableData, PlayerCardLink, PlayerTeam, Silver1 and SeparatorNavy must be present.
 */
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class ValmetecRanksPage : ContentPage
    {
        /// <summary>
        /// Returns a template rather than a view. The lambda runs for each row the list creates, so
        /// every row gets its own controls, and plain binding paths resolve against that row's
        /// item.
        /// </summary>
        DataTemplate LoadDataTemplate()
        {
            return new DataTemplate(() =>
            {
                // Row 0 is 54 units tall and holds the content, while row 1 is 3 units tall and
                // holds only the separator. The star column gets what is left after the fixed 244
                // units of columns (50+44+50+50+50), the 5-unit right padding and the default
                // column spacing.
                var rootGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 0,
                    Padding = new Thickness(0, 0, 5, 0),
                    Margin = new Thickness(0, 0, 0, 0),
                    RowDefinitions =
                        {
                            new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("54") },
                            new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("3") }
                        },
                    ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("50") },
                            new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("44") },
                            new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") },
                            new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("50") },
                            new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("50") },
                            new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("50") }
                        }
                };

                var rankingLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    Style = Application.Current.Resources["TableData"] as Style,
                };
                // Binds to the row item's Ranking property.
                rankingLabel.SetBinding(Label.TextProperty, "Ranking");
                // The frame's 7-unit top and bottom margins leave 54-14=40 units of height, and
                // its 5-unit side margins leave 50-10=40 units of width. With a corner radius of
                // 20, this draws a 40x40 circle around the rank.
                var rankingFrame = new Frame
                {
                    Padding = new Thickness(0, 0, 0, 0),
                    CornerRadius = 20,
                    BackgroundColor = Color.FromHex("#182946"),
                    BorderColor = Color.FromHex("#294367"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(5, 7, 5, 7),
                    Content = rankingLabel
                };
                Grid.SetColumn(rankingFrame, 0);
                Grid.SetRow(rankingFrame, 0);
                rootGrid.Children.Add(rankingFrame);

                // FFImageLoading's CachedImage shows anonymous3.png when the bound URL fails to
                // load. The negative margins let the picture extend 1 unit past each side of its
                // 44-unit column and 7 units below the cell, with the image bottom-aligned.
                var headshotImage = new FFImageLoading.Forms.CachedImage
                {
                    Margin = new Thickness(-1, 0, -1, -7),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    Aspect = Aspect.AspectFit,
                    ErrorPlaceholder = "anonymous3.png",
                };
                headshotImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "HeadshotImageUrl");
                Grid.SetRow(headshotImage, 0);
                Grid.SetColumn(headshotImage, 1);
                rootGrid.Children.Add(headshotImage);

                // This vertical stack fills column 2. It holds a horizontal line with the name,
                // injury text and news icon, and below that the team and position label.
                var playerInfoStack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 0,
                    Margin = new Thickness(0, 2, 0, 0),
                    Padding = new Thickness(0, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(playerInfoStack, 0);
                Grid.SetColumn(playerInfoStack, 2);
                var playerNameStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    Margin = new Thickness(0, 0, 0, 0),
                    Padding = new Thickness(0, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };

                var playerNameLabel = new Label
                {
                    Style = Application.Current.Resources["PlayerCardLink"] as Style,
                };
                Grid.SetRow(playerNameLabel, 0);
                Grid.SetColumn(playerNameLabel, 2);
                playerNameLabel.SetBinding(Label.TextProperty, "FirstInitialAndLastName");
                var playerCardTap = new TapGestureRecognizer();
                // The source is the page (this), not the row item, so the path
                // BindingContext.PlayerCardCommand reads the command from the page's view model.
                // The item does not need to carry the command.
                playerCardTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PlayerCardCommand", source: this));
                // The "." path makes the command parameter the row's whole item, so the command
                // receives the player object rather than a single field.
                playerCardTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                playerNameLabel.GestureRecognizers.Add(playerCardTap);
                playerNameStack.Children.Add(playerNameLabel);

                // A small red label placed right after the name. When InjuryStatus is null or
                // empty, it takes no visible text.
                var injuryLabel = new Label
                {
                    TextColor = Color.Red,
                    FontSize = 12,
                    Margin = new Thickness(2, 0, 0, 4),
                };
                injuryLabel.SetBinding(Label.TextProperty, "InjuryStatus");
                playerNameStack.Children.Add(injuryLabel);

                var newsButton = new ImageButton
                {
                    Source = "icon_news.png",
                    BackgroundColor = Color.Transparent,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 12,
                    WidthRequest = 12,
                    Aspect = Aspect.Fill,
                    Margin = new Thickness(4, 1, 0, 0)
                };
                // The icon's visibility follows the item's RecentNews value, so RecentNews needs
                // to be a bool or convertible to one for the binding to apply.
                newsButton.SetBinding(ImageButton.IsVisibleProperty, "RecentNews");
                playerNameStack.Children.Add(newsButton);
                playerInfoStack.Children.Add(playerNameStack);

                var teamLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["PlayerTeam"],
                    Margin = new Thickness(0, 0, 0, 0),
                };
                // Sits under the name line in the same column-2 stack.
                teamLabel.SetBinding(Label.TextProperty, "NFLTeamAndPositionLabel");
                playerInfoStack.Children.Add(teamLabel);

                rootGrid.Children.Add(playerInfoStack);

                var opponentLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["TableData"],
                    TextColor = (Color)Application.Current.Resources["Silver1"]
                };
                // Columns 3, 4 and 5 are the three fixed 50-unit stat columns: opponent here, then
                // rating and projected points.
                opponentLabel.SetBinding(Label.TextProperty, "NextOpponent");
                Grid.SetRow(opponentLabel, 0);
                Grid.SetColumn(opponentLabel, 3);
                rootGrid.Children.Add(opponentLabel);

                var ratingLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["TableData"],
                    TextColor = (Color)Application.Current.Resources["Silver1"],
                };
                ratingLabel.SetBinding(Label.TextProperty, "ValmetecRating");
                Grid.SetRow(ratingLabel, 0);
                Grid.SetColumn(ratingLabel, 4);
                rootGrid.Children.Add(ratingLabel);

                var projectedPointsLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["TableData"],
                    TextColor = (Color)Application.Current.Resources["Silver1"]
                };
                projectedPointsLabel.SetBinding(Label.TextProperty, "ProjectedFantasyPoints");
                Grid.SetRow(projectedPointsLabel, 0);
                Grid.SetColumn(projectedPointsLabel, 5);
                rootGrid.Children.Add(projectedPointsLabel);

                // Sits in the 3-unit row 1. Its column is left at the default 0, and the span of 6
                // stretches it across every column.
                var separator = new BoxView
                {
                    BackgroundColor = (Color)Application.Current.Resources["SeparatorNavy"],
                    Margin = new Thickness(0, 1, 0, 1)
                };
                Grid.SetRow(separator, 1);
                Grid.SetColumnSpan(separator, 6);
                rootGrid.Children.Add(separator);

                // The outer stack repeats the rank frame's background color so the whole row,
                // padding included, shares one fill behind the grid.
                return new StackLayout
                {
                    BackgroundColor = Color.FromHex("#182946"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0,
                    Margin = new Thickness(0, 0, 0, 0),
                    Padding = new Thickness(0, 0, 0, 0),
                    Children = { rootGrid }
                };
            });
        }
    }
}
