/*
 * Builds one row view in code for a list of contests. Grid column 0 stacks the bound Name and
 * TeamName labels. Column 1 stacks a bound TeamsSold label over a fixed draft note. A thin themed
 * separator spans both columns in a second row. The finished Grid is returned as the row's root
 * view.
 */
namespace Guillotine.Views
{
    using Xamarin.Forms;

	public partial class MyTeamsPage : ContentPage
	{
        private sealed partial class ContestItemTemplate
        {
            /// <summary>
            /// Each call builds a new, independent element tree with its own labels and bindings,
            /// so no views are shared between rows.
            /// </summary>
            internal object LoadDataTemplate()
            {
                Grid grid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // The right column is fixed at 110 units and the star column takes the rest, so on
                // a 400-unit-wide row the names column gets 290.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(110) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The 5-unit second row holds only the separator; with its bottom margin of 4, the
                // separator shows about 1 unit tall.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5) });

                // Left column: contest and team names
                StackLayout namesStack = new StackLayout
                {
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(namesStack, 0);

                Label nameLabel = new Label
                {
                    FontSize = 12,
                    FontFamily = "InterRegular",
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Margin = new Thickness(10, 10, 10, 0)
                };
                // The binding path resolves against whatever binding context the row inherits, so
                // the label stays empty until a context with a Name property is present.
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                // The style is looked up dynamically and follows a replaced resource entry; the
                // font size and family set locally above take precedence over matching style
                // setters.
                nameLabel.SetDynamicResource(VisualElement.StyleProperty, "UnchoppedTeam");
                namesStack.Children.Add(nameLabel);

                Label teamNameLabel = new Label
                {
                    FontSize = 14,
                    FontFamily = "InterSemiBold",
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Margin = new Thickness(10, 0, 10, 10)
                };
                teamNameLabel.SetBinding(Label.TextProperty, new Binding("TeamName"));
                namesStack.Children.Add(teamNameLabel);
                grid.Children.Add(namesStack);

                // Right column: teams sold and draft note
                StackLayout statusStack = new StackLayout
                {
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Padding = new Thickness(0, 0, 12, 0)
                };
                Grid.SetColumn(statusStack, 1);

                Label teamsSoldLabel = new Label
                {
                    FontSize = 12,
                    FontFamily = "InterRegular",
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(teamsSoldLabel, 1);
                // The binding is one-way, so the label only reflects the source value and never
                // writes back to it.
                teamsSoldLabel.SetBinding(Label.TextProperty, new Binding("TeamsSold", BindingMode.OneWay));
                statusStack.Children.Add(teamsSoldLabel);

                Label draftNoteLabel = new Label
                {
                    Text = "Draft Starts When Full",
                    FontSize = 12,
                    FontFamily = "InterRegular",
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(draftNoteLabel, 1);
                statusStack.Children.Add(draftNoteLabel);
                grid.Children.Add(statusStack);

                // Separator
                BoxView separator = new BoxView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 0, 0, 4)
                };
                Grid.SetRow(separator, 1);
                // Spanning both columns lets the separator run under the names and status stacks
                // alike.
                Grid.SetColumnSpan(separator, 2);
                // The color is looked up dynamically too, so it follows any runtime change to the
                // SeparatorNavy resource.
                separator.SetDynamicResource(VisualElement.BackgroundColorProperty, "SeparatorNavy");
                grid.Children.Add(separator);

                return grid;
            }
        }
	}
}
