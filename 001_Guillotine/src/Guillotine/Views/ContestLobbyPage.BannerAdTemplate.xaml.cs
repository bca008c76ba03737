/*
 * Builds, in code, a banner card for one contest item: a full-width image button above a
 * two-button bar. Every control binds to the item set as its binding context, passing that item as
 * the command parameter. The commands themselves are bound to ContestLobbyViewModel instances
 * created inline rather than to the item. Colours and styles come from application-level resources
 * looked up through FindResource.
 */
using Guillotine.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class ContestLobbyPage : ContentPage
    {
        private sealed class BannerAdTemplate
        {
            /// <summary>
            /// Each call builds and returns a new, independent view tree, so no controls are shared
            /// between items.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var layout = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Three rows: a fixed 31-unit top strip, a star row taking the remaining height,
                // and a fixed 48-unit bottom row for the buttons.
                layout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(31) });
                layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                layout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });

                var bannerImage = new ImageButton
                {
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(bannerImage, 0);
                // Spanning rows 0 and 1 lets the image fill the 31-unit strip plus the star row,
                // leaving only the bottom 48 units for the buttons.
                Grid.SetRowSpan(bannerImage, 2);
                // Each command binding constructs its own ContestLobbyViewModel as its source, so
                // the command comes from that instance, not from the item's binding context.
                bannerImage.SetBinding(ImageButton.CommandProperty, new Binding("MoreInfoCommand", source: new ContestLobbyViewModel()));
                // The "." path binds to the binding context itself, handing the whole contest item
                // to the command.
                bannerImage.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
                bannerImage.SetBinding(ImageButton.SourceProperty, new Binding("ImageUrl"));
                layout.Children.Add(bannerImage);

                var buttonBar = new Grid
                {
                    IsClippedToBounds = true,
                    ColumnSpacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(buttonBar, 2);
                // Picks the dark or light background resource according to the current app theme.
                buttonBar.SetOnAppTheme(VisualElement.BackgroundColorProperty, FindResource("BackgroundColorDark"), FindResource("BackgroundColorLight"));
                buttonBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                buttonBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var moreInfoButton = new Button
                {
                    Text = "MORE INFO",
                    Style = (Style)FindResource("NeutralButton"),
                    Margin = new Thickness(6, 6, 3, 6)
                };
                Grid.SetColumn(moreInfoButton, 0);
                moreInfoButton.SetBinding(Button.CommandProperty, new Binding("MoreInfoCommand", source: new ContestLobbyViewModel()));
                moreInfoButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
                buttonBar.Children.Add(moreInfoButton);

                var optInButton = new Button
                {
                    Text = "OPT IN",
                    Style = (Style)FindResource("BlueButton"),
                    Margin = new Thickness(3, 6, 6, 6)
                };
                Grid.SetColumn(optInButton, 1);
                optInButton.SetBinding(Button.CommandProperty, new Binding("OptInCommand", source: new ContestLobbyViewModel()));
                optInButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
                buttonBar.Children.Add(optInButton);

                layout.Children.Add(buttonBar);
                return layout;
            }

            private static object FindResource(string key)
            {
                // Returns null when there is no running application or the key is absent, since
                // TryGetValue leaves the out value null on a miss.
                object value = null;
                if (Application.Current != null)
                {
                    Application.Current.Resources.TryGetValue(key, out value);
                }
                return value;
            }
        }
    }
}
