/*
 * Builds the view tree for one queued-player swipe item in code: a grid whose 54-unit top row
 * holds a rounded frame with a draft icon and a "DRAFT" label, and whose 2-unit bottom row holds a
 * divider line. Every color comes from a resource key, resolved from root's resources first and
 * then from the application's, and is set separately for light and dark themes. The image's
 * binding-context change and the label's tap go to handlers on root, so this loader only creates
 * views and leaves behavior to root.
 */
using FFImageLoading.Forms;
using Guillotine.Views;
using Guillotine.Controls;
using Guillotine.Shared.Models;
using Guillotine.Shared.Controls;
using MvvmHelpers;
using Xamarin.Forms;
using ios = Xamarin.Forms.PlatformConfiguration.iOSSpecific;
namespace Guillotine.Views {
    public partial class DraftRoomPage : global::Xamarin.Forms.ContentPage {
        
        private sealed partial class QueuedPlayerSwipeTemplateLoader {
            
            /// <summary>
            /// Creates fresh views on every call, so each item gets its own tree and its own
            /// handler subscriptions.
            /// </summary>
            internal object LoadDataTemplate() {
                var headerRow = new RowDefinition { Height = new GridLength(54) };
                var dividerRow = new RowDefinition { Height = new GridLength(2) };

                var grid = new Grid {
                    RowSpacing = 0.0,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Rows are indexed in the order they are added: the header is row 0 and the
                // divider is row 1.
                grid.RowDefinitions.Add(headerRow);
                grid.RowDefinitions.Add(dividerRow);

                // The negative side margins push the frame 5 units past the left edge and 2 units
                // past the right edge of the grid.
                var frame = new Frame {
                    Margin = new Thickness(-5.0, 0.0, -2.0, 0.0),
                    Padding = new Thickness(5.0, 10.0, 13.0, 12.0)
                };
                Grid.SetRow(frame, 0);
                Grid.SetColumn(frame, 0);
                // The first color applies under the light theme and the second under the dark
                // theme.
                frame.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                    GetResourceColor("BackgroundColorDark"),
                    GetResourceColor("BackgroundColorLight"));
                frame.CornerRadius = 5f;
                frame.HorizontalOptions = LayoutOptions.FillAndExpand;
                frame.VerticalOptions = LayoutOptions.FillAndExpand;

                var stackLayout = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0.0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(stackLayout, 0);

                var draftImage = new Image();
                Grid.SetRow(draftImage, 0);
                Grid.SetColumn(draftImage, 0);
                // The light theme shows the "_Light" icon and the dark theme shows the "_Dark"
                // icon.
                draftImage.SetOnAppTheme<ImageSource>(Image.SourceProperty, "fl_icon_Draft_Light.png", "fl_icon_Draft_Dark.png");
                // Runs when the item's binding context is assigned or changes, which lets root act
                // on the image per queued player.
                draftImage.BindingContextChanged += root.queuedPlayersDraftImage_BindingContextChanged;
                draftImage.HorizontalOptions = LayoutOptions.FillAndExpand;
                draftImage.Margin = new Thickness(0.0, 7.0, 0.0, 7.0);
                draftImage.VerticalOptions = LayoutOptions.FillAndExpand;
                draftImage.Aspect = Aspect.AspectFit;
                stackLayout.Children.Add(draftImage);

                var draftLabel = new Label {
                    Text = "DRAFT",
                    FontSize = 15.0,
                    FontFamily = "SpaceGroteskBold"
                };
                draftLabel.SetAppThemeColor(Label.TextColorProperty,
                    GetResourceColor("TextColorDark"),
                    GetResourceColor("TextColorLight"));
                draftLabel.FontAttributes = FontAttributes.Bold;
                draftLabel.HorizontalOptions = LayoutOptions.Center;
                draftLabel.HorizontalTextAlignment = TextAlignment.Center;
                draftLabel.VerticalOptions = LayoutOptions.Center;

                // Only the label carries the tap recognizer, so tapping the icon does not trigger
                // the draft handler.
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += root.DraftQueudPlayerLabel_Tapped;
                draftLabel.GestureRecognizers.Add(tapGestureRecognizer);
                stackLayout.Children.Add(draftLabel);

                frame.Content = stackLayout;
                grid.Children.Add(frame);

                var divider = new BoxView();
                Grid.SetRow(divider, 1);
                divider.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                    GetResourceColor("SystemGray4Light"),
                    GetResourceColor("SystemGray4Dark"));
                divider.Margin = new Thickness(0.0, 0.0, 0.0, 1.0);
                grid.Children.Add(divider);

                return grid;
            }

            /// <summary>
            /// Page-level resources win over application resources. If the key is in neither, the
            /// application dictionary indexer throws, and a value that is not a Color fails the
            /// cast.
            /// </summary>
            private Color GetResourceColor(string key) {
                if (root.Resources != null && root.Resources.TryGetValue(key, out object value))
                    return (Color)value;
                return (Color)Application.Current.Resources[key];
            }
        }
    }
}
