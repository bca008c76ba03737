/*
 * Builds, in code, the visual tree for one draft-order cell: a 2×2 grid whose main cell holds an
 * optional team header (logo, name, divider) and whose narrow second column holds a vertical
 * divider line. Every data value reaches the tree through string-path bindings
 * (CellBackgroundColor, TeamHeader, TeamLogoUrl, TeamName), resolved against whatever binding
 * context the cell receives. Divider colours come from app resources keyed by name, so those keys
 * must exist as Color values.
 */
using Guillotine.ViewModels;
using Guillotine.ViewModelModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class DraftBoardPage : ContentPage
    {
        private sealed partial class DraftOrderTeamTemplateLoader
        {
            /// <summary>
            /// Each call creates a fresh, unshared tree, so the result suits being called once per
            /// cell; no data is read here, only bindings are attached.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cellGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(5, 0, 0, 5),
                    Margin = new Thickness(0, 0, 0, 0),
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    HeightRequest = 75
                };
                // Binding paths are plain strings, so a renamed view-model property breaks the
                // binding without a compile error.
                cellGrid.SetBinding(VisualElement.BackgroundColorProperty, "CellBackgroundColor");
                // The star column and row take all remaining space for content, while the fixed
                // 6-unit column and row form right and bottom gutters.
                cellGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                cellGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6) });
                cellGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                cellGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6) });

                var contentStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 0, 0, 0),
                    Spacing = 0
                };
                Grid.SetColumn(contentStack, 0);
                Grid.SetRow(contentStack, 0);

                var headerStack = new StackLayout
                {
                    Spacing = 0,
                    Margin = new Thickness(0, 0, 0, 0),
                    BackgroundColor = Color.Transparent,
                    Padding = new Thickness(0, 2, 0, 2)
                };
                // When TeamHeader is false, the whole header is hidden and the content stack
                // renders empty.
                headerStack.SetBinding(VisualElement.IsVisibleProperty, "TeamHeader");

                var headerGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 0
                };
                // Header rows are fixed at 32 (logo), 36 (name) and 1 (divider line), 69 units in
                // total before the stack's 2+2 vertical padding.
                headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(32) });
                headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(36) });
                headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

                var teamLogoImage = new Image
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 7, 0, 7)
                };
                // With its 7-unit top and bottom margin, the logo gets 32 − 14 = 18 units of
                // height.
                Grid.SetRow(teamLogoImage, 0);
                teamLogoImage.SetBinding(Image.SourceProperty, "TeamLogoUrl");
                headerGrid.Children.Add(teamLogoImage);

                var teamNameLabel = new Label
                {
                    TextTransform = TextTransform.Uppercase,
                    FontSize = 14,
                    LineHeight = 0.8,
                    FontFamily = "SpaceGroteskBold",
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(teamNameLabel, 1);
                teamNameLabel.SetBinding(Label.TextProperty, "TeamName");
                headerGrid.Children.Add(teamNameLabel);

                var headerDivider = new BoxView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(headerDivider, 2);
                // The first colour applies in the light theme and the second in dark; the casts
                // throw if a key holds a non-Color value.
                headerDivider.SetAppThemeColor(
                    VisualElement.BackgroundColorProperty,
                    (Color)Application.Current.Resources["SystemRedLight"],
                    (Color)Application.Current.Resources["SystemGray5Dark"]);
                headerGrid.Children.Add(headerDivider);

                headerStack.Children.Add(headerGrid);
                contentStack.Children.Add(headerStack);
                cellGrid.Children.Add(contentStack);

                // Inside the 6-unit column, the 5-unit left margin leaves a 1-unit-wide line, and
                // the −5 bottom margin stretches it over the cell's 5-unit bottom padding.
                var columnDivider = new BoxView
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(5, 0, 0, -5)
                };
                Grid.SetColumn(columnDivider, 1);
                // Spanning both rows carries the line through the bottom gutter as well.
                Grid.SetRowSpan(columnDivider, 2);
                columnDivider.SetAppThemeColor(
                    VisualElement.BackgroundColorProperty,
                    (Color)Application.Current.Resources["SystemGray5Light"],
                    (Color)Application.Current.Resources["SystemGray5Dark"]);
                cellGrid.Children.Add(columnDivider);

                // Returned as object, so callers must cast or wrap it themselves.
                return cellGrid;
            }
        }
    }
}
