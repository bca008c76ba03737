/*
 * Supplies a data template that draws one rostered player as a horizontal row of team logo,
 * position, name and injury status, each bound to a RosteredPlayerViewModel property.
 */
using Guillotine.Controls;
using Guillotine.ViewModels;
using Guillotine.Extensions;
using Guillotine.Shared.Models;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Syncfusion.ListView.XForms;

namespace Guillotine.Views
{
    public partial class FAABLandingPage : ContentPage
    {
        static DataTemplate CreateRosteredPlayerTemplate()
        {
            // The factory lambda runs for each row the template creates, so every row gets its own
            // controls; nameof binding paths resolve against that row's BindingContext.
            return new DataTemplate(() =>
            {
                // The fixed 32x32 request gives the logo the same size in every row.
                var teamLogo = new SvgCachedImage { WidthRequest = 32, HeightRequest = 32 };
                teamLogo.SetBinding(SvgCachedImage.SourceProperty, nameof(RosteredPlayerViewModel.NFLTeamLogoSourceFilename));

                var positionLabel = new Label { VerticalTextAlignment = TextAlignment.Center };
                positionLabel.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.Position));
                // The position's colour follows the view model's PositionColor value.
                positionLabel.SetBinding(Label.TextColorProperty, nameof(RosteredPlayerViewModel.PositionColor));

                var nameLabel = new Label { VerticalTextAlignment = TextAlignment.Center };
                nameLabel.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.FullName));

                var injuryLabel = new Label { VerticalTextAlignment = TextAlignment.Center };
                injuryLabel.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.InjuryStatus));

                // Child order sets left-to-right order, so injury status is always rightmost.
                return new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { teamLogo, positionLabel, nameLabel, injuryLabel }
                };
            });
        }
    }
}
