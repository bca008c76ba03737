/*
 * Builds in code the item template for a list of weekly chopped teams. Each item is a grid with a
 * week header, the team's name and points, an arrow image button, and two stacks listing the
 * starters and the bench. Every value binds by property name to the item's binding context. Styles
 * and colours come from FindResource, which checks the page's resources first and then the
 * application's. Starter rows use CreateRosteredPlayerTemplate, and bench rows use a template
 * built on LoadDataTemplate.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Guillotine.Shared.Models;
using Guillotine.Services;
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Essentials;
using Syncfusion.ListView.XForms;
using MvvmHelpers;
using Xamarin.CommunityToolkit.UI.Views;

namespace Guillotine.Views
{
    public partial class GraveyardPage : ContentPage
    {
        /// <summary>
        /// the page view model
        /// </summary>
        public ViewModels.GraveyardViewModel viewModel;

        /// <summary>
        /// builds the item template for one week's chopped team with its starters and bench
        /// </summary>
        private DataTemplate CreateWeeklyChopTemplate()
        {
            // The factory runs once for every item the template creates, so each item gets its own
            // grid and controls rather than sharing one.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = new Thickness(0, 5, 0, 0),
                    RowSpacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Three columns: the team name takes the remaining width, the points column sizes
                // to its text, and the arrow has a fixed 26-unit column.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(26) });
                // Rows in order: 0 week, 1 team and points, 2 starters header, 3 starters stack
                // (star, so it takes the leftover height), 4 bench header, 5 bench stack (auto), 6
                // a 1-unit row with no child that closes the item.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

                var weekLabel = new Label();
                Grid.SetRow(weekLabel, 0);
                Grid.SetColumn(weekLabel, 0);
                // Spans all three columns, so the week text can run across the full item width.
                Grid.SetColumnSpan(weekLabel, 3);
                weekLabel.SetBinding(Label.TextProperty, "WeekLabel");
                // If neither resource dictionary has this key, FindResource returns null, so the
                // label is left without a style.
                weekLabel.Style = FindResource<Style>("GraveyardWeek");
                grid.Children.Add(weekLabel);

                var teamLabel = new Label();
                Grid.SetRow(teamLabel, 1);
                Grid.SetColumn(teamLabel, 0);
                teamLabel.SetBinding(Label.TextProperty, "ChopTeamName");
                teamLabel.Style = FindResource<Style>("GraveyardTeam");
                teamLabel.Margin = new Thickness(5, 0, 0, 0);
                grid.Children.Add(teamLabel);

                var pointsLabel = new Label();
                Grid.SetRow(pointsLabel, 1);
                Grid.SetColumn(pointsLabel, 1);
                pointsLabel.SetBinding(Label.TextProperty, "ChopTeamPointsLabel");
                pointsLabel.Style = FindResource<Style>("GraveyardTeamPoints");
                grid.Children.Add(pointsLabel);

                // No command or click handler is attached here, so the button only shows the arrow
                // image in the right-hand column.
                var expandButton = new ImageButton
                {
                    Source = "arrow_down_green.png",
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End,
                    BackgroundColor = Color.Transparent,
                    Margin = new Thickness(0, 0, 5, 0)
                };
                Grid.SetRow(expandButton, 1);
                Grid.SetColumn(expandButton, 2);
                grid.Children.Add(expandButton);

                var startersLabel = new Label
                {
                    Text = "Starters",
                    FontSize = 16,
                    TextColor = FindResource<Color>("Silver1"),
                    Padding = new Thickness(5, 0, 5, 0)
                };
                Grid.SetRow(startersLabel, 2);
                Grid.SetColumn(startersLabel, 0);
                // Spans only the first two columns, which leaves the arrow column clear.
                Grid.SetColumnSpan(startersLabel, 2);
                grid.Children.Add(startersLabel);

                var startersStack = new StackLayout
                {
                    BackgroundColor = Color.FromHex("#182946"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(5, 0, 5, 0)
                };
                // BindableLayout creates one child per element of the bound collection; an empty
                // collection leaves the stack with no rows.
                startersStack.SetBinding(BindableLayout.ItemsSourceProperty, "ChopTeamRosterStarters");
                Grid.SetRow(startersStack, 3);
                Grid.SetColumn(startersStack, 0);
                Grid.SetColumnSpan(startersStack, 3);
                // Starter rows are built by CreateRosteredPlayerTemplate, and this call runs again
                // for each new item grid.
                BindableLayout.SetItemTemplate(startersStack, CreateRosteredPlayerTemplate());
                grid.Children.Add(startersStack);

                var benchLabel = new Label
                {
                    Text = "Bench",
                    FontSize = 16,
                    TextColor = FindResource<Color>("Silver1"),
                    Padding = new Thickness(5, 0, 5, 0)
                };
                Grid.SetRow(benchLabel, 4);
                Grid.SetColumn(benchLabel, 0);
                Grid.SetColumnSpan(benchLabel, 2);
                grid.Children.Add(benchLabel);

                var benchStack = new StackLayout
                {
                    BackgroundColor = Color.FromHex("#182946"),
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 0, 0, 0),
                    Padding = new Thickness(5, 0, 5, 0)
                };
                // The bench stack uses VerticalOptions Start and an auto row, so its height
                // follows the number of bench players.
                benchStack.SetBinding(BindableLayout.ItemsSourceProperty, "ChopTeamRosterBench");
                Grid.SetRow(benchStack, 5);
                Grid.SetColumn(benchStack, 0);
                Grid.SetColumnSpan(benchStack, 3);
                // LoadDataTemplate is passed as the factory, so it is called once for each bench
                // entry.
                BindableLayout.SetItemTemplate(benchStack, new DataTemplate(LoadDataTemplate));
                grid.Children.Add(benchStack);

                return grid;
            });
        }

        /// <summary>
        /// looks a resource up on the page first, then on the application
        /// </summary>
        private T FindResource<T>(string key)
        {
            // The cast throws InvalidCastException if the stored value is not a T; a boxed value
            // type must match T exactly.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (T)value;
            // Reuses the same out variable for the application-level lookup, so a page-level entry
            // with the same key takes precedence.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return (T)value;
            // The result is null for reference types such as Style, and a zero-initialised struct
            // for value types such as Color.
            return default(T);
        }
    }
}
