/*
 * Builds in code the visual row for one contingency player in a bid list: a dollar sign, a numeric
 * bid entry drawn inside a bordered frame, the player's name, and up, down and remove image
 * buttons. LoadDataTemplate assembles a grid and returns it wrapped in a StackLayout that carries
 * its own name scope. Colors come from FindResource, which searches parentValues before the
 * application's resources. The buttons bind their commands to the BindingContext of the element
 * named by PageName, found through FindByName, and each passes the row's own item as the command
 * parameter.
 */
using Guillotine.Controls;
using Guillotine.ViewModels;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class FAABAddPlayerPage : ContentPage
    {
        private sealed partial class ContingencyPlayerRowLoader
        {
            /// <summary>
            /// Name that FindByName looks up in the parent name scopes; the row's command bindings
            /// use it as their source.
            /// </summary>
            private const string PageName = "GuillotineFAABAddPlayerPage";

            /// <summary>
            /// Returns the row's outer StackLayout, so the caller gets the layout that owns the
            /// name scope rather than the grid inside it.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var rowGrid = new Grid
                {
                    BackgroundColor = Color.White,
                    Padding = new Thickness(5d, 3d, 5d, 3d)
                };
                var rowLayout = new StackLayout();

                var entryFrame = new Frame();
                var bidEntry = new BorderlessEntry();

                // The scope is attached to the outer layout, so "EntryFrame" and "TextBox" resolve
                // only within this row.
                var nameScope = new NameScope();
                NameScope.SetNameScope(rowLayout, nameScope);
                ((INameScope)nameScope).RegisterName("EntryFrame", entryFrame);
                // An existing StyleId is kept; it is only filled with the registered name when
                // none was set.
                if (entryFrame.StyleId == null)
                {
                    entryFrame.StyleId = "EntryFrame";
                }
                ((INameScope)nameScope).RegisterName("TextBox", bidEntry);
                if (bidEntry.StyleId == null)
                {
                    bidEntry.StyleId = "TextBox";
                }

                // One 32-unit row; the columns hold, in order, the "$" (10), the bid (50), the
                // name (star, taking whatever width is left) and three 40-unit button slots.
                rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(32) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

                // FindResource must return a Color for the key, or the cast fails.
                var dollarLabel = new Label
                {
                    Text = "$",
                    TextColor = (Color)FindResource("Gray3"),
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(dollarLabel, 0);
                rowGrid.Children.Add(dollarLabel);

                Grid.SetColumn(entryFrame, 1);
                entryFrame.HasShadow = false;
                entryFrame.BorderColor = (Color)FindResource("Gray6");
                if (Device.RuntimePlatform == Device.Android)
                {
                    entryFrame.CornerRadius = 3f;
                }
                // Android gets 1-unit side padding and iOS 8; any other platform falls back to the
                // Layout padding default.
                entryFrame.Padding = Device.RuntimePlatform == Device.Android
                    ? new Thickness(1, 0, 1, 0)
                    : Device.RuntimePlatform == Device.iOS
                        ? new Thickness(8, 0, 8, 0)
                        : (Thickness)Layout.PaddingProperty.DefaultValue;
                entryFrame.Margin = new Thickness(0);
                rowGrid.Children.Add(entryFrame);

                // The entry shares column 1 with the frame and is added after it, so it sits on
                // top and the frame shows as its border.
                Grid.SetColumn(bidEntry, 1);
                if (Device.RuntimePlatform == Device.iOS)
                {
                    bidEntry.HeightRequest = 30d;
                }
                bidEntry.VerticalOptions = LayoutOptions.FillAndExpand;
                bidEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
                // F0 shows the bid with no decimals, so a BidAmount of 12.6 appears as "13".
                bidEntry.SetBinding(Entry.TextProperty, new Binding("BidAmount", stringFormat: "{0:F0}"));
                // The negative bottom margin on Android only pulls the entry down by 6 units
                // inside its frame.
                bidEntry.Margin = Device.RuntimePlatform == Device.Android
                    ? new Thickness(0, 0, 0, -6)
                    : new Thickness(0);
                bidEntry.FontSize = 15d;
                bidEntry.Keyboard = Keyboard.Numeric;
                bidEntry.HorizontalTextAlignment = TextAlignment.Center;
                rowGrid.Children.Add(bidEntry);

                var nameLabel = new Label
                {
                    FontSize = 15d,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(nameLabel, 2);
                nameLabel.SetBinding(Label.TextProperty, new Binding("FirstInitialAndLastName"));
                rowGrid.Children.Add(nameLabel);

                // Looked up once and shared by all three buttons as their binding source.
                object page = FindByName(PageName);

                ImageButton upButton = CreateRowButton(3, "arrow_up_circle_gray.png", "BindingContext.MovePlayerUpCommand", page);
                // Visibility follows the row item's ShowUpButton, while the command comes from the
                // page.
                upButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowUpButton"));
                rowGrid.Children.Add(upButton);

                ImageButton downButton = CreateRowButton(4, "arrow_down_circle_gray.png", "BindingContext.MovePlayerDownCommand", page);
                downButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowDownButton"));
                rowGrid.Children.Add(downButton);

                ImageButton removeButton = CreateRowButton(5, "delete_circle.png", "BindingContext.RemovePlayerCommand", page);
                rowGrid.Children.Add(removeButton);

                rowLayout.Children.Add(rowGrid);
                return rowLayout;
            }

            /// <summary>
            /// Places the button in the given column and binds its command through commandPath on
            /// page, so one command instance serves every row.
            /// </summary>
            private static ImageButton CreateRowButton(int column, string image, string commandPath, object page)
            {
                var button = new ImageButton
                {
                    Source = image,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End,
                    BackgroundColor = Color.Transparent
                };
                Grid.SetColumn(button, column);
                button.SetBinding(ImageButton.CommandProperty, new Binding(commandPath, source: page));
                // "." binds to the row's own BindingContext, so the command receives the player
                // item it should act on.
                button.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
                return button;
            }

            /// <summary>
            /// Returns the first non-null match from any parent in parentValues that has a name
            /// scope, checking them in their stored order; returns null if none has the name.
            /// </summary>
            private object FindByName(string name)
            {
                foreach (object parent in parentValues)
                {
                    if (parent is BindableObject bindable && NameScope.GetNameScope(bindable) is INameScope scope)
                    {
                        object found = scope.FindByName(name);
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }
                return null;
            }

            /// <summary>
            /// The first parent whose local resources contain the key wins, so a closer override
            /// hides the application value.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (object parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
                    {
                        return value;
                    }
                }
                // Only reached when no parent has the key; the application dictionary's indexer
                // throws if it is absent there too.
                return Application.Current.Resources[key];
            }
        }
    }
}
