/*
 * Builds the view for one free-agent row: a theme-colored card holding a vertical stack of name,
 * injury status and a grid with a position badge and team logo, each bound by property name to the
 * row item. The card's light and dark colors come from FindColor, which searches the resources of
 * elements in parentValues in order, then the application's resources, and falls back to
 * Color.Default.
 */
using Xamarin.Forms;

namespace Guillotine.Views
{
    public partial class FAABLandingPage : ContentPage
    {
        private sealed partial class FreeAgentListTemplate
        {
            internal sealed partial class FreeAgentRowLoader
            {
                /// <summary>
                /// Returns the card itself, not a DataTemplate; each call builds a new view tree.
                /// </summary>
                internal object LoadDataTemplate()
                {
                    var card = new Frame
                    {
                        Padding = new Thickness(5, 4, 6, 4),
                        Margin = new Thickness(0, 0, 0, 6),
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand
                    };
                    // Column 0 applies only when a Grid hosts the card.
                    Grid.SetColumn(card, 0);
                    // The two colors are resolved once here; SetAppThemeColor then switches
                    // between them when the system theme changes.
                    card.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                        FindColor("SystemGray5Light"),
                        FindColor("SystemGray5Dark"));

                    var mainStack = new StackLayout
                    {
                        Spacing = 0,
                        Orientation = StackOrientation.Vertical,
                        Margin = new Thickness(0, 0, 0, 0),
                        Padding = new Thickness(5, 0, 0, 0)
                    };

                    var nameLabel = new Label
                    {
                        FontSize = 14
                    };
                    nameLabel.SetBinding(Label.TextProperty, "FullName");
                    mainStack.Children.Add(nameLabel);

                    var questionableLabel = new Label
                    {
                        TextColor = Color.Red,
                        FontSize = 12,
                        Margin = new Thickness(2, 0, 0, 4)
                    };
                    questionableLabel.SetBinding(Label.TextProperty, "InjuryStatus");
                    mainStack.Children.Add(questionableLabel);

                    var infoGrid = new Grid
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        ColumnSpacing = 5,
                        Margin = new Thickness(5, 0, 0, 0)
                    };
                    // Badge column is 32 wide and logo column 30, in a single row 22 high.
                    infoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32) });
                    infoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
                    infoGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(22) });

                    var positionFrame = new Frame
                    {
                        Margin = new Thickness(0, 2, 0, 2),
                        Padding = new Thickness(3, 0, 3, 0)
                    };
                    // The badge frame has no content; the position label below is also added to
                    // column 0, so it is drawn on top of the frame in the same cell.
                    Grid.SetColumn(positionFrame, 0);
                    positionFrame.SetBinding(VisualElement.BackgroundColorProperty, "PositionColor");
                    infoGrid.Children.Add(positionFrame);

                    var positionLabel = new Label
                    {
                        TextColor = Color.White,
                        FontSize = 12,
                        FontFamily = "SpaceGroteskBold",
                        HorizontalOptions = LayoutOptions.Center,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalOptions = LayoutOptions.Center
                    };
                    positionLabel.SetBinding(Label.TextProperty, "Position");
                    infoGrid.Children.Add(positionLabel);

                    var teamLogo = new Image
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Margin = new Thickness(0, 0, 0, -4)
                    };
                    // The logo sits in column 1; the -4 bottom margin lets it extend 4 units below
                    // its cell.
                    Grid.SetColumn(teamLogo, 1);
                    teamLogo.SetBinding(Image.SourceProperty, "NFLTeamLogoSourceFilename");
                    infoGrid.Children.Add(teamLogo);

                    mainStack.Children.Add(infoGrid);
                    card.Content = mainStack;
                    return card;
                }

                /// <summary>
                /// The first element in parentValues whose resources contain the key decides the
                /// result. If that value is not a Color, the method returns Color.Default without
                /// checking the application resources. Example: a parent holding "SystemGray5Light"
                /// as a string yields Color.Default.
                /// </summary>
                private Color FindColor(string key)
                {
                    if (parentValues != null)
                    {
                        foreach (object parent in parentValues)
                        {
                            if (parent is VisualElement element
                                && element.Resources != null
                                && element.Resources.TryGetValue(key, out object value))
                            {
                                return value is Color color ? color : Color.Default;
                            }
                        }
                    }

                    // This is reached only when no parent has the key (or parentValues is null); a
                    // missing key here also gives Color.Default.
                    if (Application.Current != null
                        && Application.Current.Resources != null
                        && Application.Current.Resources.TryGetValue(key, out object appValue))
                    {
                        return appValue is Color appColor ? appColor : Color.Default;
                    }

                    return Color.Default;
                }
            }
        }
    }
}
