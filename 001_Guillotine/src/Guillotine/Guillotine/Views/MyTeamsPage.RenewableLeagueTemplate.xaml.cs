/*
 * Builds the row template for renewable leagues: each row shows a league name and a Renew button
 * above a thin separator line. Styles and the separator colour are looked up by key, first in the
 * page's resources and then in the application's. The button runs the page view model's command
 * and passes it the tapped row's league.
 */
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Guillotine.ViewModelModels;
using MvvmHelpers;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class MyTeamsPage : ContentPage
    {
        private DataTemplate CreateRenewableLeagueTemplate()
        {
            // The factory runs once per displayed row, so each row gets its own grid and controls.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = new Thickness(10, 8, 10, 0)
                };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                // The name takes the remaining width and the button a fixed 80 units. The second
                // row is 1 unit high and holds only the separator.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

                var leagueNameLabel = new Label
                {
                    FontSize = 14,
                    FontAttributes = FontAttributes.Bold,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Style = (Style)FindStaticResource("UnchoppedTeam"),
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(leagueNameLabel, 0);
                leagueNameLabel.SetBinding(Label.TextProperty, new Binding(nameof(GuillotinePrivateLeagueForRollover.LeagueName)));
                grid.Children.Add(leagueNameLabel);

                var renewButton = new Button
                {
                    Text = "Renew",
                    Style = (Style)FindStaticResource("GreenOutlineButton"),
                    Padding = new Thickness(10, 6, 10, 6),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End
                };
                Grid.SetColumn(renewButton, 1);
                // The source is the page, not the row, because the row's binding context is the
                // league item, which has no such command.
                renewButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.RenewableLeagueTappedCommand", source: this));
                // Binding to "." passes the whole row item as the command parameter.
                renewButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
                grid.Children.Add(renewButton);

                var separator = new BoxView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                var separatorColor = FindStaticResource("SeparatorNavy");
                // A missing key returns null, and so does a non-Color value; either leaves the
                // default background.
                if (separatorColor is Color color)
                {
                    separator.BackgroundColor = color;
                }
                Grid.SetRow(separator, 1);
                Grid.SetColumnSpan(separator, 2);
                grid.Children.Add(separator);

                return grid;
            });
        }

        private object FindStaticResource(string key)
        {
            // Page resources win over application resources with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }
}
