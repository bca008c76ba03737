/*
 * Builds, in code, the row template for a list of players: each row shows a player's name and
 * three image buttons to move that player up, move them down or remove them. Each row's bindings
 * read from that row's item, while the buttons' commands come from the page's own binding context.
 * The view model behind the page therefore handles every tap and gets the tapped item as the
 * command parameter. The up and down buttons show or hide through flags on the item.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Guillotine.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Xamarin.CommunityToolkit.Extensions;
using Guillotine.Shared.Models;

namespace Guillotine.Views
{
    public partial class FAABDropPlayerPage : ContentPage
    {
        private DataTemplate CreateDropPlayerTemplate()
        {
            // The lambda runs once for each row the list creates, so every row gets its own grid,
            // label and buttons.
            return new DataTemplate(() =>
            {
                // One 30-unit row; the name column takes whatever width is left after the three
                // fixed 40-unit button columns.
                var grid = new Grid
                {
                    BackgroundColor = Color.White,
                    Padding = new Thickness(5, 3, 5, 3),
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(30) }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = new GridLength(40) },
                        new ColumnDefinition { Width = new GridLength(40) },
                        new ColumnDefinition { Width = new GridLength(40) }
                    }
                };

                var nameLabel = new Label
                {
                    FontSize = 15,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(nameLabel, 0);
                // The path resolves against the row's item, so that item must expose
                // FirstInitialAndLastName.
                nameLabel.SetBinding(Label.TextProperty, "FirstInitialAndLastName");
                grid.Children.Add(nameLabel);

                var upButton = new ImageButton
                {
                    Source = "arrow_up_circle_gray.png",
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End,
                    BackgroundColor = Color.Transparent
                };
                Grid.SetColumn(upButton, 1);
                // Setting source to the page makes the path resolve on the page's BindingContext
                // rather than on the row's item, which has no such command.
                upButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.MovePlayerUpCommand", source: this));
                // "." passes the row's item itself, so the command knows which player to move.
                upButton.SetBinding(ImageButton.CommandParameterProperty, ".");
                // Visibility follows the item's ShowUpButton value, so the item decides on which
                // rows this button appears.
                upButton.SetBinding(VisualElement.IsVisibleProperty, "ShowUpButton");
                grid.Children.Add(upButton);

                var downButton = new ImageButton
                {
                    Source = "arrow_down_circle_gray.png",
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End,
                    BackgroundColor = Color.Transparent
                };
                Grid.SetColumn(downButton, 2);
                downButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.MovePlayerDownCommand", source: this));
                downButton.SetBinding(ImageButton.CommandParameterProperty, ".");
                downButton.SetBinding(VisualElement.IsVisibleProperty, "ShowDownButton");
                grid.Children.Add(downButton);

                var removeButton = new ImageButton
                {
                    Source = "delete_circle.png",
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End,
                    BackgroundColor = Color.Transparent
                };
                Grid.SetColumn(removeButton, 3);
                removeButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.RemovePlayerCommand", source: this));
                removeButton.SetBinding(ImageButton.CommandParameterProperty, ".");
                // Unlike the arrows, this button has no visibility binding, so it shows on every
                // row.
                grid.Children.Add(removeButton);

                // The grid is wrapped in a StackLayout, and that layout is the view the template
                // returns for each row.
                var layout = new StackLayout();
                layout.Children.Add(grid);
                return layout;
            });
        }
    }
}
