/*
 * Builds, in code, a two-row view for a swipe item: a rounded frame holding a centered image and
 * "ADD" label, with a thin separator underneath. Colors come from resource keys looked up on the
 * owning page first and then on the application. Taps on the image and label, and binding changes
 * on the image, are forwarded to handlers on root.
 */
using Xamarin.Forms;

namespace Guillotine.Views
{
    public partial class FAABLandingPage : ContentPage
    {
        private sealed partial class FreeAgentSwipeTemplateLoader
        {
            /// <summary>
            /// Each call builds a new element tree and returns its grid, so no element is shared
            /// between items.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The row heights are fixed: 54 for the frame and 3 for the separator.
                var grid = new Grid
                {
                    RowSpacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(54) },
                        new RowDefinition { Height = new GridLength(3) },
                    },
                };

                // The negative left and right margins stretch the frame past its cell edges by 5
                // and 2 units.
                var fcfsAvailablePlayersFrame = new Frame
                {
                    Margin = new Thickness(-5, 0, -2, 0),
                    Padding = new Thickness(5, 8, 13, 14),
                    CornerRadius = 5f,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                Grid.SetRow(fcfsAvailablePlayersFrame, 0);
                Grid.SetColumn(fcfsAvailablePlayersFrame, 0);
                // SetOnAppTheme takes the light-theme value first and the dark-theme value second,
                // so the frame uses the "BackgroundColorDark" resource under the light theme.
                fcfsAvailablePlayersFrame.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty,
                    FindResource("BackgroundColorDark"),
                    FindResource("BackgroundColorLight"));

                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                Grid.SetRow(stack, 0);

                // The recognizer sits on the stack alone, so it catches taps on the image and
                // label but not on the frame padding around them.
                var tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += root.AddAvailableFCFSPlayerLabel_Tapped;
                stack.GestureRecognizers.Add(tapGesture);

                var fcfsAvailablePlayersAddImage = new Image
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 9, 0, 5),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Aspect = Aspect.AspectFit,
                };
                Grid.SetRow(fcfsAvailablePlayersAddImage, 0);
                Grid.SetColumn(fcfsAvailablePlayersAddImage, 0);
                fcfsAvailablePlayersAddImage.SetOnAppTheme<ImageSource>(Image.SourceProperty,
                    "fl_icon_Draft_Light.png",
                    "fl_icon_Draft_Dark.png");
                // Raised when the image receives the item's binding context, letting root's
                // handler act on each bound item.
                fcfsAvailablePlayersAddImage.BindingContextChanged += root.fcfsAvailablePlayersAddImage_BindingContextChanged;
                stack.Children.Add(fcfsAvailablePlayersAddImage);

                var addLabel = new Label
                {
                    Text = "ADD",
                    FontSize = 15,
                    FontFamily = "SpaceGroteskBold",
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 2, 0, 0),
                };
                // As with the frame, the first resource applies under the light theme.
                addLabel.SetOnAppTheme<object>(Label.TextColorProperty,
                    FindResource("TextColorDark"),
                    FindResource("TextColorLight"));
                stack.Children.Add(addLabel);

                fcfsAvailablePlayersFrame.Content = stack;
                grid.Children.Add(fcfsAvailablePlayersFrame);

                // With a row height of 3 and a margin of 1 above and below, the visible separator
                // is 3 - 1 - 1 = 1 unit tall.
                var separator = new BoxView
                {
                    Margin = new Thickness(0, 1, 0, 1),
                };
                Grid.SetRow(separator, 1);
                separator.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty,
                    FindResource("SystemGray4Light"),
                    FindResource("SystemGray4Dark"));
                grid.Children.Add(separator);

                return grid;
            }

            /// <summary>
            /// Looks in root's own resources first, so a page-level key overrides an
            /// application-wide key of the same name.
            /// </summary>
            private object FindResource(string key)
            {
                if (root != null && root.Resources != null && root.Resources.TryGetValue(key, out var value))
                    return value;
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                    return value;
                // When neither dictionary has the key, null is passed to SetOnAppTheme as that
                // theme's value.
                return null;
            }
        }
    }
}
