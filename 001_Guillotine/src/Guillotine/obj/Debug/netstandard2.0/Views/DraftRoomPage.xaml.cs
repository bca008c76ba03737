/*
 * Builds in code the view for one draft-position cell: a grid 75 units high whose background
 * follows the bound position, holding an optional team header (logo, uppercase name, divider line)
 * and a thin vertical separator at its right edge. Every binding names a property of
 * DraftRoomVMModelDraftPosition, so each new view takes its values from the BindingContext it is
 * given. The separator and divider colors are read from application resources each time a cell is
 * built.
 */
#pragma warning disable 1591

namespace Guillotine.Views {
    using Guillotine.ViewModelModels;
    using Xamarin.Forms;
    
    
    public partial class DraftRoomPage {
        
        private sealed partial class DraftPositionCellTemplate {
            
            /// <summary>
            /// Returns a new Grid on each call, so no view is shared between cells; the return type
            /// is object.
            /// </summary>
            internal object LoadDataTemplate() {
                var cell = new Grid {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(5, 0, 0, 5),
                    Margin = new Thickness(0, 0, 0, 0),
                    RowSpacing = 0D,
                    ColumnSpacing = 0D,
                    HeightRequest = 75D,
                };
                // nameof keeps this binding path in step with the property name if it is renamed;
                // the value is resolved against the cell's BindingContext.
                cell.SetBinding(VisualElement.BackgroundColorProperty, nameof(DraftRoomVMModelDraftPosition.CellBackgroundColor));
                // Column 0 takes all the remaining width and column 1 is a fixed 6-unit strip
                // reserved for the separator.
                cell.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                cell.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6) });
                // Row 1 is a fixed 6-unit strip under the content; only the separator spans into
                // it.
                cell.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                cell.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6) });

                var outerStack = new StackLayout {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 0, 0, 0),
                    Spacing = 0D,
                };
                Grid.SetColumn(outerStack, 0);
                Grid.SetRow(outerStack, 0);

                var headerStack = new StackLayout {
                    Spacing = 0D,
                    Margin = new Thickness(0, 0, 0, 0),
                    Padding = new Thickness(0, 2, 0, 2),
                    BackgroundColor = Color.Transparent,
                };
                // The whole header, including logo, name and divider, is shown only when
                // TeamHeader is set. Otherwise the stack collapses and the cell shows just its
                // background and separator.
                headerStack.SetBinding(VisualElement.IsVisibleProperty, nameof(DraftRoomVMModelDraftPosition.TeamHeader));

                var headerGrid = new Grid {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 0D,
                };
                // Header rows are 32 for the logo, 36 for the name and 1 for the divider, so 69
                // units of the 75-unit cell.
                headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(32) });
                headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(36) });
                headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

                var teamLogo = new Image {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 7, 0, 7),
                };
                Grid.SetRow(teamLogo, 0);
                // The logo is loaded from the bound URL; its 7-unit top and bottom margins leave
                // it 18 units of height in its 32-unit row.
                teamLogo.SetBinding(Image.SourceProperty, nameof(DraftRoomVMModelDraftPosition.TeamLogoUrl));
                headerGrid.Children.Add(teamLogo);

                var teamName = new Label {
                    TextTransform = TextTransform.Uppercase,
                    FontSize = 14D,
                    FontFamily = "SpaceGroteskBold",
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                };
                Grid.SetRow(teamName, 1);
                teamName.SetBinding(Label.TextProperty, nameof(DraftRoomVMModelDraftPosition.TeamName));
                headerGrid.Children.Add(teamName);

                var headerDivider = new BoxView {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                Grid.SetRow(headerDivider, 2);
                // These resource keys must exist in Application.Current.Resources and hold Color
                // values, since the cast happens here when the cell is built.
                headerDivider.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                    (Color)Application.Current.Resources["SystemGray5Light"],
                    (Color)Application.Current.Resources["SystemGray5Dark"]);
                headerGrid.Children.Add(headerDivider);

                headerStack.Children.Add(headerGrid);
                outerStack.Children.Add(headerStack);
                cell.Children.Add(outerStack);

                // Column 1 is 6 wide, and the 5-unit left margin leaves a 1-unit vertical line.
                // The -5 bottom margin pushes the line down into the cell's 5-unit bottom padding.
                var separator = new BoxView {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(5, 0, 0, -5),
                };
                Grid.SetColumn(separator, 1);
                // Spanning both rows draws the line down the full height of the cell.
                Grid.SetRowSpan(separator, 2);
                separator.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                    (Color)Application.Current.Resources["SystemGray5Light"],
                    (Color)Application.Current.Resources["SystemGray5Dark"]);
                cell.Children.Add(separator);

                return cell;
            }
        }
    }
}
