/*
 * Builds, in code, the row template for the contest lobby list: each row shows a swipe-right hint,
 * made of an arrow tile, a bold instruction line and a smaller prompt, above a thin divider,
 * layered over a shadowed backing frame. LoadDataTemplate only creates the DataTemplate, and its
 * factory lambda builds a fresh view tree each time the list asks for a cell. Colors and the arrow
 * image follow the app theme through SetOnAppTheme, reading keys from
 * Application.Current.Resources, so those keys must be present whenever a cell is built.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Effects;
using Guillotine.ViewModels;
using Guillotine.Models;
using Guillotine.Shared.Models;

namespace Guillotine.Views
{
    public partial class ContestLobbyPage : ContentPage
    {

        /// <summary>
        /// Builds no views itself; it only wraps the factory below, so calling it is cheap and the
        /// returned template can be assigned to a list as its item template.
        /// </summary>
        public new DataTemplate LoadDataTemplate()
        {
            
            // The factory runs once per cell the list creates and returns a ViewCell, so no view
            // is shared between rows.
            return new DataTemplate(() =>
            {
                StackLayout container = new StackLayout()
                {
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Vertical,
                    Margin = new Thickness(0, 0, 0, 0)
                };

                Grid grid = new Grid()
                {
                    Margin = new Thickness(0,0,0,0),
                    Padding = new Thickness(0,0,0,0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                
                // The outer grid has one star row. Both children added below span all three
                // columns, so they overlay each other across the full width, and the fixed 68-unit
                // middle column never separates them.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(68) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });


                // It is added to the grid before innerGrid, so the inner content is drawn on top
                // of it and mainly its shadow shows.
                Frame borderShadow = new Frame()
                {
                    HasShadow = true,
                    Padding = new Thickness(0),
                    Margin = new Thickness(0, 0, 0, 0),
                    HeightRequest = 5
                };
                Grid.SetRow(borderShadow, 0);
                Grid.SetColumnSpan(borderShadow, 3);
                borderShadow.SetOnAppTheme(VisualElement.BackgroundColorProperty, Application.Current.Resources["SystemGray6Light"], Application.Current.Resources["SystemGray6Dark"]);
                borderShadow.SetOnAppTheme(ShadowEffect.ColorProperty, Application.Current.Resources["SystemGray4Light"], Application.Current.Resources["SystemGray4Dark"]);
                // Shifts the shadow 4 units downward with a blur radius of 2, which gives the row
                // a lifted edge along its bottom.
                borderShadow.SetValue(ShadowEffect.OffsetYProperty, 4d);
                borderShadow.SetValue(ShadowEffect.RadiusProperty, 2d);
                grid.Children.Add(borderShadow);

                Grid innerGrid = new Grid()
                {
                    RowSpacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 0, 0, 0),
                    Padding = new Thickness(0, 0, 0, 0)
                };
                Grid.SetRow(innerGrid, 0);
                Grid.SetColumnSpan(innerGrid, 3);
                // The inner grid is 56 units tall: a 54-unit content row and a 2-unit divider row.
                // It is split into a 32-unit column for the arrow tile and a star column for the
                // text.
                innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(54) });
                innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2) });
                innerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32) });
                innerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });


                // The negative left margin pushes the tile 5 units past the column's left edge,
                // making it 37 units wide in a 32-unit column.
                Frame innerBorder = new Frame
                {
                    CornerRadius = 5,
                    Margin = new Thickness(-5, 0, 0, 0),
                    Padding = new Thickness(0, 0, 0, 0),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(innerBorder, 0);
                Grid.SetColumn(innerBorder, 0);
                // The light value is BackgroundColorDark and the dark value is
                // BackgroundColorLight, so the tile takes the opposite theme's background.
                innerBorder.SetOnAppTheme(VisualElement.BackgroundColorProperty, Application.Current.Resources["BackgroundColorDark"], Application.Current.Resources["BackgroundColorLight"]);

                Image dragArrow = new Image()
                {
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(3, 3, 3, 3)
                };
                Grid.SetRow(dragArrow, 0);
                Grid.SetColumn(dragArrow, 0);
                // The string file names convert to ImageSource, and the light or dark arrow is
                // picked to match the current theme.
                dragArrow.SetOnAppTheme<ImageSource>(Image.SourceProperty, "fl_icon_SwipeRight_Light.png", "fl_icon_SwipeRight_Dark.png");
                innerBorder.Content = dragArrow;
                innerGrid.Children.Add(innerBorder);

                StackLayout stack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 1,
                    Padding = new Thickness(8, 0, 0, 0)
                };
                Grid.SetRow(stack, 0);
                Grid.SetColumn(stack, 1);
                // The text is fixed and not bound to the item, so every row built from this
                // template reads the same whatever item it shows.
                var label = new Label()
                {
                    Text = "Swipe right to instantly join a league",
                    FontSize = 15,
                    VerticalOptions = LayoutOptions.Center,
                    FontAttributes = FontAttributes.Bold
                };
                label.SetOnAppTheme(Label.TextColorProperty, Application.Current.Resources["TextColorLight"], Application.Current.Resources["TextColorDark"]);
                stack.Children.Add(label);
                
                var endLabel = new Label()
                {
                    Text = "Swipe me away to try it out",
                    FontSize = 12,
                    VerticalOptions = LayoutOptions.Center
                };
                endLabel.SetOnAppTheme(Label.TextColorProperty, Application.Current.Resources["SystemBlueLight"], Application.Current.Resources["SystemBlueDark"]);
                stack.Children.Add(endLabel);
                innerGrid.Children.Add(stack);
                
                // The 1-unit bottom margin inside the 2-unit row leaves a divider about 1 unit
                // thick across both columns.
                BoxView line = new BoxView
                {
                    Margin = new Thickness(0, 0, 0, 1)
                };
                Grid.SetRow(line, 1);
                Grid.SetColumnSpan(line, 2);
                line.SetOnAppTheme(VisualElement.BackgroundColorProperty, Application.Current.Resources["SystemGray4Light"], Application.Current.Resources["SystemGray4Dark"]);
                innerGrid.Children.Add(line);

                
                grid.Children.Add(innerGrid);
                container.Children.Add(grid);

                // Wrapping the view in a ViewCell is what the template factory has to return so
                // that a list can host it as a row.
                ViewCell viewCell = new ViewCell();
                viewCell.View = container;
                return viewCell;
            });
            
        } 
    }
}
