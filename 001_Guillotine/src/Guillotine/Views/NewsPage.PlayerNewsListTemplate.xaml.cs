/*
 * Defines the row template for a list of player rankings: each item becomes a ViewCell wrapping a
 * four-column grid of name, team logo, position and site ranking. The template's factory lambda
 * runs for each cell the list creates. Every label and the image bind by property name to the
 * row's binding context, so each row shows whichever item the list assigns to it.
 */
using Guillotine.Shared.Models;
using Guillotine.Utilities;
using Guillotine.ViewModels;
using Syncfusion.ListView.XForms;
using Guillotine.Controls;
using Xamarin.Forms;

namespace Guillotine.Views
{
    public partial class NewsPage : ContentPage
    {
        /// <summary>
        /// One readonly template serves every row, yet cells share no controls, because each call
        /// to the lambda builds a fresh grid.
        /// </summary>
        private readonly DataTemplate _playerNewsListDataTemplate = new DataTemplate(() =>
        {
            var grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(5, 0, 5, 0),
                RowSpacing = 0
            };
            // The first two columns are fixed at 170 and 42 units and the two star columns split
            // what remains equally; for a 400-unit row with 10 units of padding, 390 − 212 = 178
            // leaves 89 for each.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(170) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(42) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var nameLabel = new Label
            {
                FontSize = 14,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.FromHex("#00A1FF")
            };
            nameLabel.SetBinding(Label.TextProperty, nameof(TortaFenPlayerRanking.fullName));
            Grid.SetColumn(nameLabel, 0);
            grid.Children.Add(nameLabel);

            var teamLogo = new Image
            {
                Margin = new Thickness(0, 5, 0, -4),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 25
            };
            teamLogo.SetBinding(Image.SourceProperty, nameof(TortaFenPlayerRanking.TeamLogoFilename));
            Grid.SetColumn(teamLogo, 1);
            grid.Children.Add(teamLogo);

            var positionLabel = new Label
            {
                FontSize = 13,
                FontFamily = "SpaceGroteskBold",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            positionLabel.SetBinding(Label.TextProperty, nameof(TortaFenPlayerRanking.pos));
            Grid.SetColumn(positionLabel, 2);
            grid.Children.Add(positionLabel);

            var rankingLabel = new Label
            {
                FontSize = 15,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            rankingLabel.SetBinding(Label.TextProperty, nameof(TortaFenPlayerRanking.SiteRanking));
            Grid.SetColumn(rankingLabel, 3);
            grid.Children.Add(rankingLabel);

            return new ViewCell { View = grid };
        });

    }
}
