/*
 * Builds, in code, the view tree for one row of a team list. LoadDataTemplate makes a ViewCell
 * whose grid has a fixed 50-unit ranking column, a star-sized name column and a state column whose
 * width the row item supplies. Plain bindings resolve against the row item. Each tap recognizer
 * instead binds its command to a BindingContext path on the page that FindPageReference locates,
 * so the commands come from the page's binding context rather than from the item.
 * FindPageReference and FindResource both search the parentValues sequence in order, and
 * FindResource falls back to application resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Guillotine.ViewModels;
using Guillotine.ViewModelModels;

namespace Guillotine.Views
{
    public partial class MyTeamsPage : ContentPage
    {
        private sealed partial class LiveTeamRowLoader
        {
            /// <summary>
            /// Every call creates new view objects, so each row gets its own grid, labels and
            /// recognizers and no view instance is shared between rows.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();
                // Gives the cell its own empty name scope instead of leaving it without one.
                NameScope.SetNameScope(cell, new NameScope());
                // Looked up once per row and passed as the binding source to every tap recognizer
                // built below.
                var page = FindPageReference();

                // Row 0 is star-sized and holds all content; row 1 is a fixed 5 units tall and
                // holds only the separator. The 10-unit right padding keeps the state column away
                // from the row's edge.
                var grid = new Grid { Margin = new Thickness(0, 1, 0, 1), HorizontalOptions = LayoutOptions.FillAndExpand, Padding = new Thickness(0, 0, 10, 0) };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                var stateColumn = new ColumnDefinition();
                // The third column's width is read from the row item, so each item decides how
                // much room its state text gets.
                stateColumn.SetBinding(ColumnDefinition.WidthProperty, new Binding("TeamStateColWidth"));
                grid.ColumnDefinitions.Add(stateColumn);
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5) });
                // Passes the row item as the command parameter, so the shared page command can
                // tell which team was tapped.
                grid.GestureRecognizers.Add(CreateTapRecognizer(page, "BindingContext.LeagueOrTeamNameTappedCommand", true));

                var rankingFrame = new Frame
                {
                    CornerRadius = 8,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End,
                    Margin = new Thickness(10, 2, 0, 2)
                };
                // The frame and rankingLayout both occupy column 0; the frame is added first, so
                // the grid draws the labels over it.
                Grid.SetColumn(rankingFrame, 0);
                rankingFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowTeamRanking"));
                // Ranking taps pass no parameter, so ShowTeamRankingInfoCommand receives null
                // rather than the item.
                rankingFrame.GestureRecognizers.Add(CreateTapRecognizer(page, "BindingContext.ShowTeamRankingInfoCommand", false));
                grid.Children.Add(rankingFrame);

                var rankingLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0,
                    Margin = new Thickness(10, 0, 0, 0)
                };
                Grid.SetColumn(rankingLayout, 0);

                var placeLabel = new Label
                {
                    FontSize = 14,
                    FontFamily = "InterSemiBold",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(placeLabel, 0);
                // The place and its suffix come from two separate item properties and sit side by
                // side with zero spacing, so they read as a single piece of text.
                placeLabel.SetBinding(Label.TextProperty, new Binding("UsersTeamStandingsPlace"));
                // Each label repeats the frame's visibility binding and tap recognizer, so when
                // ShowTeamRanking is false the frame and both labels are hidden together.
                placeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowTeamRanking"));
                placeLabel.GestureRecognizers.Add(CreateTapRecognizer(page, "BindingContext.ShowTeamRankingInfoCommand", false));
                rankingLayout.Children.Add(placeLabel);

                var placeSuffixLabel = new Label
                {
                    FontSize = 14,
                    FontFamily = "InterSemiBold",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(placeSuffixLabel, 0);
                placeSuffixLabel.SetBinding(Label.TextProperty, new Binding("UsersTeamStandingsPlaceSuffix"));
                placeSuffixLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowTeamRanking"));
                placeSuffixLabel.GestureRecognizers.Add(CreateTapRecognizer(page, "BindingContext.ShowTeamRankingInfoCommand", false));
                rankingLayout.Children.Add(placeSuffixLabel);
                grid.Children.Add(rankingLayout);

                var namesLayout = new StackLayout
                {
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(namesLayout, 1);
                // The stack and each of its labels carry the same command with the item as
                // parameter, so a tap on either name or on the gap between them gives the same
                // result.
                namesLayout.GestureRecognizers.Add(CreateTapRecognizer(page, "BindingContext.LeagueOrTeamNameTappedCommand", true));

                var leagueNameLabel = new Label
                {
                    FontFamily = "InterRegular",
                    FontSize = 12,
                    VerticalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Margin = new Thickness(10, 10, 10, 0)
                };
                // TailTruncation keeps the league name on a single line and cuts it with an
                // ellipsis, so a long name cannot grow the row.
                leagueNameLabel.SetBinding(Label.TextProperty, new Binding("LeagueName"));
                leagueNameLabel.GestureRecognizers.Add(CreateTapRecognizer(page, "BindingContext.LeagueOrTeamNameTappedCommand", true));
                namesLayout.Children.Add(leagueNameLabel);

                var teamNameLabel = new Label
                {
                    FontSize = 14,
                    FontFamily = "InterSemiBold",
                    VerticalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                teamNameLabel.SetBinding(Label.TextProperty, new Binding("TeamName"));
                // Font size and family set locally on this label take precedence over matching
                // setters in the bound style.
                teamNameLabel.SetBinding(VisualElement.StyleProperty, new Binding("ChoppedStyle"));
                // Together with the league label's margin, this leaves 10 units above and 10 below
                // the name pair.
                teamNameLabel.Margin = new Thickness(10, 0, 10, 10);
                teamNameLabel.SetBinding(Label.TextDecorationsProperty, new Binding("ChoppedTeamTextDecorations"));
                teamNameLabel.GestureRecognizers.Add(CreateTapRecognizer(page, "BindingContext.LeagueOrTeamNameTappedCommand", true));
                namesLayout.Children.Add(teamNameLabel);
                grid.Children.Add(namesLayout);

                // Fills column 2 as a background; its visibility and style come from the item.
                // teamStateLayout is added later in the same column, so it is drawn on top.
                var draftScoreFrame = new Frame();
                Grid.SetColumn(draftScoreFrame, 2);
                draftScoreFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowTeamDraftScoreCellFrame"));
                draftScoreFrame.SetBinding(VisualElement.StyleProperty, new Binding("TeamDraftScoreCellStyle"));
                draftScoreFrame.HorizontalOptions = LayoutOptions.FillAndExpand;
                draftScoreFrame.VerticalOptions = LayoutOptions.FillAndExpand;
                draftScoreFrame.GestureRecognizers.Add(CreateTapRecognizer(page, "BindingContext.DraftScoreCellTappedCommand", true));
                grid.Children.Add(draftScoreFrame);

                var teamStateLayout = new StackLayout
                {
                    Spacing = 0,
                    Padding = new Thickness(8, 5, 8, 5),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(teamStateLayout, 2);
                teamStateLayout.GestureRecognizers.Add(CreateTapRecognizer(page, "BindingContext.DraftScoreCellTappedCommand", true));

                var draftStatusLabel = new Label();
                draftStatusLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("TeamStateDraftStatusLabelVisible"));
                draftStatusLabel.SetBinding(Label.TextProperty, new Binding("TeamStateDraftStatusLabel"));
                // Both state labels bind the same margin, horizontal alignment and font size, so
                // they line up. Only the second label also takes its color and font attributes
                // from the item.
                draftStatusLabel.SetBinding(View.MarginProperty, new Binding("TeamStateMargin"));
                draftStatusLabel.FontFamily = "InterRegular";
                draftStatusLabel.SetBinding(View.HorizontalOptionsProperty, new Binding("TeamHorizontal"));
                draftStatusLabel.SetBinding(Label.FontSizeProperty, new Binding("TeamStateFontSize"));
                draftStatusLabel.VerticalOptions = LayoutOptions.Center;
                // WordWrap lets a long status wrap inside the state column instead of widening it.
                draftStatusLabel.LineBreakMode = LineBreakMode.WordWrap;
                draftStatusLabel.Padding = new Thickness(0, 0, 0, 0);
                draftStatusLabel.GestureRecognizers.Add(CreateTapRecognizer(page, "BindingContext.DraftScoreCellTappedCommand", true));
                teamStateLayout.Children.Add(draftStatusLabel);

                var statusOrScoreLabel = new Label();
                statusOrScoreLabel.SetBinding(Label.TextProperty, new Binding("TeamStateDraftStatusOrScore"));
                statusOrScoreLabel.SetBinding(Label.TextColorProperty, new Binding("TeamStateColor"));
                statusOrScoreLabel.SetBinding(Label.FontSizeProperty, new Binding("TeamStateFontSize"));
                statusOrScoreLabel.SetBinding(View.MarginProperty, new Binding("TeamStateMargin"));
                statusOrScoreLabel.SetBinding(Label.FontAttributesProperty, new Binding("TeamStateFontAttributes"));
                statusOrScoreLabel.SetBinding(View.HorizontalOptionsProperty, new Binding("TeamHorizontal"));
                statusOrScoreLabel.VerticalOptions = LayoutOptions.Center;
                statusOrScoreLabel.Padding = new Thickness(0, 0, 0, 0);
                statusOrScoreLabel.GestureRecognizers.Add(CreateTapRecognizer(page, "BindingContext.DraftScoreCellTappedCommand", true));
                teamStateLayout.Children.Add(statusOrScoreLabel);
                grid.Children.Add(teamStateLayout);

                var separator = new BoxView();
                // Placing the separator in row 1 with a span of 3 draws it across all columns
                // beneath the row's content.
                Grid.SetRow(separator, 1);
                Grid.SetColumnSpan(separator, 3);
                // The key must resolve to a Color; if it is not found, FindResource returns null
                // and the unboxing cast throws.
                separator.BackgroundColor = (Color)FindResource("SeparatorNavy");
                separator.HorizontalOptions = LayoutOptions.FillAndExpand;
                separator.Margin = new Thickness(0, 0, 0, 4);
                grid.Children.Add(separator);

                cell.View = grid;
                return cell;
            }

            /// <summary>
            /// The command binding uses the page as its source, so the path is read from the page's
            /// binding context. The "." binding for the parameter resolves to the recognizer's own
            /// binding context, which it takes from the view it is attached to, that is, the row
            /// item.
            /// </summary>
            static TapGestureRecognizer CreateTapRecognizer(object page, string commandPath, bool passItem)
            {
                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: page));
                if (passItem)
                    tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                return tap;
            }

            object FindPageReference()
            {
                // Returns the first GuillotineMyTeamsPage match, searching in sequence order.
                // Parents that are not bindable, or that have no name scope, are skipped. If
                // nothing matches, the result is null.
                foreach (var parent in parentValues)
                {
                    if (parent is BindableObject bindable)
                    {
                        var scope = NameScope.GetNameScope(bindable);
                        var found = scope?.FindByName("GuillotineMyTeamsPage");
                        if (found != null)
                            return found;
                    }
                }
                return null;
            }

            object FindResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    // Only each visual element's own Resources dictionary is checked, and the
                    // first match in sequence order wins over application-level values.
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        return value;
                }
                object appValue = null;
                // appValue stays null when there is no current application, no resource
                // dictionary, or no entry for the key, because TryGetValue sets its out value to
                // null on a miss.
                Application.Current?.Resources?.TryGetValue(key, out appValue);
                return appValue;
            }
        }
    }
}
