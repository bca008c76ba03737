/*
 * Builds, in code, the swipe-action view for an available player: a two-row grid whose top row is
 * a rounded, theme-colored frame holding a draft icon and a tappable "DRAFT" label, and whose
 * bottom row is a thin divider. Colors come from FindResource, which checks the page's resources
 * before the application's. The icon's binding-context change and the label's tap are handled on
 * root, so the grid relies on that page for both styling and behavior.
 */
namespace Guillotine.Views
{
    using Xamarin.Forms;

    public partial class DraftRoomPage : ContentPage
    {
        private sealed partial class AvailablePlayerSwipeTemplateLoader
        {
            internal object LoadDataTemplate()
            {
                var grid = new Grid
                {
                    RowSpacing = 0d,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Row 0 holds the 54-unit action frame and row 1 a 2-unit divider strip, so each
                // item is 56 units tall.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(54) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2) });

                // The negative left and right margins let the frame extend 5 units and 2 units
                // past the grid's edges.
                var frame = new Frame
                {
                    Margin = new Thickness(-5, 0, -2, 0),
                    Padding = new Thickness(5, 8, 13, 14),
                    CornerRadius = 5f,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(frame, 0);
                Grid.SetColumn(frame, 0);
                // The first color applies in the light theme and the second in the dark theme.
                // Both casts require the resources to be Color values.
                frame.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                    (Color)FindResource("BackgroundColorDark"),
                    (Color)FindResource("BackgroundColorLight"));

                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0d,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(stack, 0);

                var image = new Image
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 7, 0, 7),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Aspect = Aspect.AspectFit
                };
                Grid.SetRow(image, 0);
                Grid.SetColumn(image, 0);
                image.SetOnAppTheme<ImageSource>(Image.SourceProperty, "fl_icon_Draft_Light.png", "fl_icon_Draft_Dark.png");
                // The handler on root runs each time this image's binding context changes, such as
                // when the template is bound to an item.
                image.BindingContextChanged += root.availablePlayersDraftImage_BindingContextChanged;
                stack.Children.Add(image);

                var label = new Label
                {
                    Text = "DRAFT",
                    FontSize = 15d,
                    FontFamily = "SpaceGroteskBold",
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(label, 0);
                Grid.SetColumn(label, 0);
                label.SetAppThemeColor(Label.TextColorProperty,
                    (Color)FindResource("TextColorDark"),
                    (Color)FindResource("TextColorLight"));
                // Only the label has the tap recognizer, so tapping the icon or the frame's
                // padding does not reach DraftAvailablePlayerLabel_Tapped.
                var tap = new TapGestureRecognizer();
                tap.Tapped += root.DraftAvailablePlayerLabel_Tapped;
                label.GestureRecognizers.Add(tap);
                stack.Children.Add(label);

                frame.Content = stack;
                grid.Children.Add(frame);

                // The 1-unit bottom margin leaves a 1-unit visible line in the 2-unit row.
                var divider = new BoxView
                {
                    Margin = new Thickness(0, 0, 0, 1)
                };
                Grid.SetRow(divider, 1);
                divider.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                    (Color)FindResource("SystemGray4Light"),
                    (Color)FindResource("SystemGray4Dark"));
                grid.Children.Add(divider);

                return grid;
            }

            private object FindResource(string key)
            {
                // Page resources take precedence. The null check covers a page with no resource
                // dictionary, and a key that is not found falls through to the application
                // resources.
                if (root.Resources != null && root.Resources.TryGetValue(key, out var value))
                {
                    return value;
                }

                return Application.Current.Resources[key];
            }
        }
    }
}
