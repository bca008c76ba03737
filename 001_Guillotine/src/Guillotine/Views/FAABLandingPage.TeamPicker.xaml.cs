/*
 * Handles a team choice in the picker: it stores the team as ChosenTeam, swaps the tools message
 * for the team grid, loads the team's roster if none is loaded yet, and enables the position
 * picker. A static factory builds the row template that shows each rostered player.
 */
using Guillotine.Shared.Extensions;
using Guillotine.Shared.Models;
using Xamarin.Forms;

namespace Guillotine.Views
{
    public partial class FAABLandingPage : ContentPage
    {
        private void TeamPicker_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Stops early while the named TeamPicker field is still null, because the Focus call
            // below would throw without it.
            if (TeamPicker is null)
            {
                return;
            }
            var teamPicker = (Picker)sender;
            // A cleared selection (null item), or an item that is not an OwnerViewModel, leaves
            // all page state unchanged.
            if (!(teamPicker.SelectedItem is OwnerViewModel selectedTeam))
            {
                return;
            }
            ChosenTeam = selectedTeam;
            FAABToolsMessage.IsVisible = false;
            MyTeamGrid.IsVisible = true;
            _ = TeamPicker.Focus();

            // The roster is fetched, by the chosen team's website id, only while the collection is
            // null, so an existing collection is kept.
            if (ChosenTeamRostersCollection is null)
            {
                ChosenTeamRostersCollection = Ioc.DatabaseService.GetPlayersForOwner(ChosenTeam.OwnerChosenLeagueWebsiteTeamWebsiteId);
            }
            PositionPicker.IsEnabled = true;
        }

        private static DataTemplate CreateRosteredPlayerTemplate()
        {
            // The factory runs each time the list needs a new row, so every row gets its own grid
            // and controls.
            return new DataTemplate(() =>
            {
                // The name column takes the leftover width, and the badge and logo columns size to
                // their content.
                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };

                var nameLabel = new Label { VerticalOptions = LayoutOptions.Center };
                // Each binding path is taken from the view model by nameof, so a renamed property
                // changes the path with it.
                nameLabel.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.FullName));
                grid.Children.Add(nameLabel, 0, 0);

                var positionFrame = new Frame { Padding = 4, HasShadow = false, VerticalOptions = LayoutOptions.Center };
                positionFrame.SetBinding(VisualElement.BackgroundColorProperty, nameof(RosteredPlayerViewModel.PositionColor));
                var positionLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
                positionLabel.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.Position));
                positionFrame.Content = positionLabel;
                grid.Children.Add(positionFrame, 1, 0);

                var logo = new Image { HeightRequest = 30, WidthRequest = 30, VerticalOptions = LayoutOptions.Center };
                logo.SetBinding(Image.SourceProperty, nameof(RosteredPlayerViewModel.NFLTeamLogoSourceFilename));
                grid.Children.Add(logo, 2, 0);

                return grid;
            });
        }
    }
}
