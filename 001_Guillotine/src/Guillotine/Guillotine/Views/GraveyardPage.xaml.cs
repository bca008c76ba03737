/*
 * Builds a XAML-compiled page that leaves back navigation to the default behaviour. It can also
 * build, in code, a row template for a rostered player, showing the starting slot, headshot, name
 * with injury status, team and position, and points. Each part is bound by property name to the
 * row's view model.
 */
using Guillotine.Shared.Models;
using MvvmHelpers;
using Plugin.FirebasePushNotification;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.ListView.XForms;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views.Options;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms.Control;

namespace Guillotine.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class GraveyardPage : ContentPage
{
    #region back nav
    /// <summary>
    /// Returning false tells Xamarin.Forms the press was not handled, so the default back behaviour
    /// still runs; returning true would cancel it.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        return false;
    }
    #endregion

    #region player template
    private static DataTemplate CreateRosteredPlayerTemplate()
    {
        // The factory runs once for each row it creates, so every row gets its own controls. The
        // bindings resolve against that row's BindingContext, which is expected to be a
        // RosteredPlayerViewModel, and nameof keeps each path in step if a property is renamed.
        return new DataTemplate(() =>
        {
            var startingPosition = new Label { VerticalOptions = LayoutOptions.Center };
            startingPosition.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.StartingPositionCategoryFormatted));

            var headshot = new Image { WidthRequest = 40, HeightRequest = 40, VerticalOptions = LayoutOptions.Center };
            headshot.SetBinding(Image.SourceProperty, nameof(RosteredPlayerViewModel.HeadshotImageUrl));

            var name = new Label { FontAttributes = FontAttributes.Bold };
            name.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.FirstInitialAndLastName));

            var injuryStatus = new Label();
            injuryStatus.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.InjuryStatus));

            var teamAndPosition = new Label();
            teamAndPosition.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.NFLTeamAndPositionLabel));

            var points = new Label { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.End };
            points.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.PointsWithText));

            // Injury status sits beside the name, and that pair stacks above team and position
            // with no spacing between them.
            var nameLine = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { name, injuryStatus }
            };

            var details = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.Center,
                Children = { nameLine, teamAndPosition }
            };

            // Only the third column is star-sized, so the details take the leftover width and push
            // the points to the right edge.
            var grid = new Grid
            {
                Padding = new Thickness(8, 4),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            // Children.Add(view, column, row) places every part in row 0, so each column index
            // must match the definitions above.
            grid.Children.Add(startingPosition, 0, 0);
            grid.Children.Add(headshot, 1, 0);
            grid.Children.Add(details, 2, 0);
            grid.Children.Add(points, 3, 0);

            return grid;
        });
    }
    #endregion

}
