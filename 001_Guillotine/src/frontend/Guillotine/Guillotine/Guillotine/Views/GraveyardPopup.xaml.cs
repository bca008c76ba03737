/*
 * Builds, in code, a DataTemplate for one rostered player row: a four-column grid whose labels and
 * cached headshot image bind by name to properties of RosteredPlayerViewModel. Nothing is stored
 * on the page; the static method returns a fresh template each call.
 */
using FFImageLoading.Forms;
using Guillotine.Shared.Models;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class GraveyardPopup : PopupPage
    {
        private static DataTemplate CreateRosteredPlayerTemplate()
        {
            // Xamarin invokes this factory whenever it needs a new row, so each row gets its own
            // controls rather than sharing them.
            return new DataTemplate(() =>
            {
                var positionLabel = new Label { VerticalOptions = LayoutOptions.Center };
                // nameof keeps the binding path matched to the view-model property name; the path
                // resolves against each row's BindingContext at runtime.
                positionLabel.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.StartingPositionCategoryFormatted));

                var headshotImage = new CachedImage
                {
                    WidthRequest = 40,
                    HeightRequest = 40,
                    VerticalOptions = LayoutOptions.Center
                };
                headshotImage.SetBinding(CachedImage.SourceProperty, nameof(RosteredPlayerViewModel.HeadshotImageUrl));

                var nameLabel = new Label();
                nameLabel.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.FirstInitialAndLastName));

                var injuryStatusLabel = new Label();
                injuryStatusLabel.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.InjuryStatus));

                var teamAndPositionLabel = new Label();
                teamAndPositionLabel.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.NFLTeamAndPositionLabel));

                var pointsLabel = new Label { VerticalOptions = LayoutOptions.Center };
                pointsLabel.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.PointsWithText));

                // Puts the injury status directly after the player name on one line.
                var nameRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { nameLabel, injuryStatusLabel }
                };

                var details = new StackLayout
                {
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Center,
                    Children = { nameRow, teamAndPositionLabel }
                };

                // Columns hold, in order, position, headshot, details and points; only details is
                // Star, so it absorbs leftover width while points keep their natural width at the
                // right edge.
                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };
                // Arguments are view, column, row; every child sits in row 0.
                grid.Children.Add(positionLabel, 0, 0);
                grid.Children.Add(headshotImage, 1, 0);
                grid.Children.Add(details, 2, 0);
                grid.Children.Add(pointsLabel, 3, 0);

                return grid;
            });
        }
    }
}
