/*
 * Builds the visual tree for one list row that shows a chopped team. The row is a vertical stack
 * holding a one-row grid and then a thin separator line. The grid puts the bound team name in its
 * middle column, and a "WEEK CHOPPED" caption above the bound week number in its right column.
 * Colors come in light and dark pairs chosen by app theme, and each value is resolved through
 * LookupResource, which tries the parent elements' resources before the application's.
 */
namespace Guillotine.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class LeagueScoreboardPage : global::Xamarin.Forms.ContentPage
    {
        private sealed partial class ChoppedTeamRowLoader
        {
            /// <summary>
            /// Creates a new set of controls on every call, so rows never share elements.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var content = new global::Xamarin.Forms.StackLayout();
                // Gives the row its own name scope, so names registered inside one row stay
                // separate from the page and from other rows.
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(content, new global::Xamarin.Forms.Internals.NameScope());
                content.Spacing = 0;
                content.VerticalOptions = LayoutOptions.FillAndExpand;
                // The first value applies in the light theme and the second in the dark theme;
                // both are looked up once here, when the row is built.
                content.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, LookupResource("SystemGray6Light"), LookupResource("SystemGray6Dark"));

                var teamsStack = new global::Xamarin.Forms.Grid();
                teamsStack.VerticalOptions = LayoutOptions.Start;
                teamsStack.Padding = new global::Xamarin.Forms.Thickness(0.0, 0.0, 0.0, 0.0);
                teamsStack.HorizontalOptions = LayoutOptions.FillAndExpand;
                // The row is a fixed 46 units tall, and columns are 25 fixed, star, and 180 fixed;
                // column 0 holds no child and acts as a left indent.
                teamsStack.RowDefinitions.Add(new RowDefinition { Height = new GridLength(46) });
                teamsStack.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25) });
                // With the grid's default column spacing of 6, a 400-wide row leaves 400 - 25 -
                // 180 - 12 = 183 for the team name.
                teamsStack.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                teamsStack.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(180) });

                var teamName = new global::Xamarin.Forms.Label();
                Grid.SetColumn(teamName, 1);
                teamName.SetBinding(Label.TextProperty, nameof(global::Guillotine.Shared.Models.GuillotineChoppedTeamStandingsRecord.TeamName));
                teamName.SetOnAppTheme<object>(Label.TextColorProperty, LookupResource("SystemBlueLight"), LookupResource("SystemBlueDark"));
                teamName.VerticalOptions = LayoutOptions.Center;
                teamName.FontSize = 14;
                teamsStack.Children.Add(teamName);

                var separatorStack = new global::Xamarin.Forms.Grid();
                Grid.SetRow(separatorStack, 0);
                Grid.SetColumn(separatorStack, 2);
                separatorStack.HorizontalOptions = LayoutOptions.FillAndExpand;
                separatorStack.VerticalOptions = LayoutOptions.FillAndExpand;
                separatorStack.ColumnSpacing = 5;
                // The single star column spans the whole 180-wide cell, so the centered inner
                // stack sits in the middle of that cell.
                separatorStack.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var separatorSubStackContainer = new global::Xamarin.Forms.StackLayout();
                Grid.SetColumn(separatorSubStackContainer, 0);
                separatorSubStackContainer.Spacing = 0;
                separatorSubStackContainer.VerticalOptions = LayoutOptions.Center;
                separatorSubStackContainer.HorizontalOptions = LayoutOptions.Center;
                separatorSubStackContainer.Margin = new global::Xamarin.Forms.Thickness(0.0, 0.0, 0.0, 0.0);

                var weekNumDesc = new global::Xamarin.Forms.Label();
                weekNumDesc.Text = "WEEK CHOPPED";
                weekNumDesc.Style = (global::Xamarin.Forms.Style)LookupResource("TableData");
                weekNumDesc.LineBreakMode = LineBreakMode.WordWrap;
                // Font size and text color are set after the TableData style, and these local
                // values take precedence over the style's.
                weekNumDesc.FontSize = 11;
                weekNumDesc.SetOnAppTheme<object>(Label.TextColorProperty, LookupResource("SystemGrayLight"), LookupResource("SystemGrayDark"));
                separatorSubStackContainer.Children.Add(weekNumDesc);

                var weekNumNum = new global::Xamarin.Forms.Label();
                // LeagueWeek is displayed through the binding's default conversion to text.
                weekNumNum.SetBinding(Label.TextProperty, nameof(global::Guillotine.Shared.Models.GuillotineChoppedTeamStandingsRecord.LeagueWeek));
                weekNumNum.Style = (global::Xamarin.Forms.Style)LookupResource("TableData");
                weekNumNum.FontSize = 15;
                weekNumNum.SetOnAppTheme<object>(Label.TextColorProperty, LookupResource("TextColorLight"), LookupResource("TextColorDark"));
                separatorSubStackContainer.Children.Add(weekNumNum);

                separatorStack.Children.Add(separatorSubStackContainer);
                teamsStack.Children.Add(separatorStack);
                content.Children.Add(teamsStack);

                var separator = new global::Xamarin.Forms.BoxView();
                separator.Margin = new global::Xamarin.Forms.Thickness(0.0, 0.0, 0.0, 0.0);
                separator.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, LookupResource("SystemGray4Light"), LookupResource("SystemGray4Dark"));
                // A one-unit height turns the full-width BoxView into a horizontal rule under the
                // row.
                separator.HeightRequest = 1;
                content.Children.Add(separator);

                return content;
            }

            private object LookupResource(string key)
            {
                // Searches parentValues in order and returns the first match; entries that are not
                // a VisualElement, or that have no Resources, are skipped.
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        {
                            return value;
                        }
                    }
                }

                // Used when parentValues is null or no parent holds the key.
                return global::Xamarin.Forms.Application.Current.Resources[key];
            }
        }
    }
}
