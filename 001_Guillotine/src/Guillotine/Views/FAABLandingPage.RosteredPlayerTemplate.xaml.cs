/*
 * A page constructor that loads the XAML layout, plus a factory for the rostered-player row
 * template. Each row is a horizontal stack of name, position badge and team logo, bound to
 * RosteredPlayerViewModel properties. XamlFilePath links this partial class to its XAML file.
 */
using Guillotine.Shared.Models;
using Guillotine.Shared.Models.APIs;
using Guillotine.Shared.Utils;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlFilePath("Views\\FAABLandingPage.xaml")]
    public partial class FAABLandingPage : ContentPage
    {
        public FAABLandingPage()
        {
            InitializeComponent();
        }

        // Row layout for a rostered player: name, position badge and team logo.
        private DataTemplate CreateRosteredPlayerTemplate()
        {
            // The lambda runs once per realized item, building fresh views for each row.
            return new DataTemplate(() =>
            {
                var nameLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                // nameof checks the property names at compile time, but the binding still resolves
                // them by string at runtime against whatever item is bound.
                nameLabel.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.FullName));

                var positionFrame = new Frame
                {
                    Padding = new Thickness(6, 2),
                    HasShadow = false,
                    VerticalOptions = LayoutOptions.Center
                };
                positionFrame.SetBinding(VisualElement.BackgroundColorProperty, nameof(RosteredPlayerViewModel.PositionColor));

                var positionLabel = new Label
                {
                    TextColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                positionLabel.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.Position));
                positionFrame.Content = positionLabel;

                // The logo is fixed at 32 by 32 so that every row lines up regardless of image
                // size.
                var teamLogo = new Image
                {
                    WidthRequest = 32,
                    HeightRequest = 32,
                    VerticalOptions = LayoutOptions.Center
                };
                teamLogo.SetBinding(Image.SourceProperty, nameof(RosteredPlayerViewModel.NFLTeamLogoSourceFilename));

                return new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(8, 4),
                    Children = { nameLabel, positionFrame, teamLogo }
                };
            });
        }
    }
}
