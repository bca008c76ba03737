/*
 * Builds the cell that shows one week's chop entry in the graveyard popup, with every visible
 * value bound to properties of the item the cell displays. LoadWeeklyChopTemplate lays out a
 * three-column grid of six rows: a week header, a team line with points and an expand button, and
 * then starters and bench sections that each have a caption and a roster list. Styles and colors
 * come through FindResource, which checks the page's resources before the application's. The item
 * decides, through bindings, whether the four section rows are shown and how tall they are.
 */
namespace Guillotine.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Views\\GraveyardPopup.xaml")]
    public partial class GraveyardPopup : global::Rg.Plugins.Popup.Pages.PopupPage {
        
        /// <summary>
        /// Page resources win over application resources that share a key. Callers cast the result
        /// to Style or Color, so a key must map to a value of that type.
        /// </summary>
        private object FindResource(string key) {
            object value;
            // The Resources null check keeps TryGetValue from being called on a page that has no
            // dictionary of its own.
            if (this.Resources != null && this.Resources.TryGetValue(key, out value)) {
                return value;
            }
            return Application.Current.Resources[key];
        }
        
        /// <summary>
        /// The grid's first two rows have fixed heights. The other four take their heights from the
        /// bound item, so the item sets the size of each expanded section.
        /// </summary>
        private ViewCell LoadWeeklyChopTemplate() {
            ViewCell cell = new ViewCell();
            Grid grid = new Grid {
                Padding = new Thickness(0, 5, 0, 0),
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent
            };
            // The star column takes whatever width is left, so a long team name uses the space the
            // points and button don't need.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // The fixed 26-unit column is sized for the expand button in row 1.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(26) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            // Rows 2 to 5 hold, in order, the starters caption, the starters list, the bench
            // caption and the bench list, matching the Grid.SetRow calls below.
            RowDefinition startersLabelRow = new RowDefinition();
            startersLabelRow.SetBinding(RowDefinition.HeightProperty, "StartersLabelHeight");
            grid.RowDefinitions.Add(startersLabelRow);
            RowDefinition startersListRow = new RowDefinition();
            startersListRow.SetBinding(RowDefinition.HeightProperty, "StartersListViewHeight");
            grid.RowDefinitions.Add(startersListRow);
            RowDefinition benchLabelRow = new RowDefinition();
            benchLabelRow.SetBinding(RowDefinition.HeightProperty, "BenchLabelHeight");
            grid.RowDefinitions.Add(benchLabelRow);
            RowDefinition benchListRow = new RowDefinition();
            benchListRow.SetBinding(RowDefinition.HeightProperty, "BenchListViewHeight");
            grid.RowDefinitions.Add(benchListRow);
            
            Label chopWeekLabel = new Label();
            // The week header spans all three columns of row 0.
            Grid.SetRow(chopWeekLabel, 0);
            Grid.SetColumn(chopWeekLabel, 0);
            Grid.SetColumnSpan(chopWeekLabel, 3);
            chopWeekLabel.SetBinding(Label.TextProperty, "WeekLabel");
            chopWeekLabel.Style = (Style)FindResource("GraveyardWeek");
            grid.Children.Add(chopWeekLabel);
            
            Label teamNameLabel = new Label();
            Grid.SetRow(teamNameLabel, 1);
            Grid.SetColumn(teamNameLabel, 0);
            teamNameLabel.SetBinding(Label.TextProperty, "ChopTeamName");
            teamNameLabel.Style = (Style)FindResource("GraveyardTeam");
            teamNameLabel.Margin = new Thickness(5, 0, 0, 0);
            grid.Children.Add(teamNameLabel);
            
            Label teamPointsLabel = new Label();
            Grid.SetRow(teamPointsLabel, 1);
            Grid.SetColumn(teamPointsLabel, 1);
            teamPointsLabel.SetBinding(Label.TextProperty, "ChopTeamPointsLabel");
            teamPointsLabel.Style = (Style)FindResource("GraveyardTeamPoints");
            grid.Children.Add(teamPointsLabel);
            
            ImageButton expandButton = new ImageButton();
            // Tapping runs the item's own command, and the icon is bound too, so the item can
            // change it to match its state.
            expandButton.SetBinding(ImageButton.CommandProperty, "ExpandCollapseCommand");
            Grid.SetRow(expandButton, 1);
            Grid.SetColumn(expandButton, 2);
            expandButton.SetBinding(ImageButton.SourceProperty, "ExpandCollapseButtonImageSource");
            expandButton.VerticalOptions = LayoutOptions.Center;
            expandButton.HorizontalOptions = LayoutOptions.End;
            expandButton.BackgroundColor = Color.Transparent;
            expandButton.Margin = new Thickness(0, 0, 5, 0);
            grid.Children.Add(expandButton);
            
            Label startersLabel = new Label();
            // Visibility follows Expanded, but row heights are bound on their own, so hiding the
            // label does not by itself shrink its row.
            startersLabel.SetBinding(VisualElement.IsVisibleProperty, "Expanded");
            Grid.SetRow(startersLabel, 2);
            Grid.SetColumn(startersLabel, 0);
            // Spanning two columns leaves column 2 free, the same column the expand button uses in
            // row 1.
            Grid.SetColumnSpan(startersLabel, 2);
            startersLabel.Text = "Starters";
            startersLabel.FontSize = 16;
            startersLabel.TextColor = (Color)FindResource("Silver1");
            startersLabel.Padding = new Thickness(5, 0, 5, 0);
            grid.Children.Add(startersLabel);
            
            // RecycleElement reuses cells as rows scroll, so each row's content must come from its
            // bindings and not from state kept in the cell.
            ListView startersList = new ListView(ListViewCachingStrategy.RecycleElement);
            startersList.SetBinding(VisualElement.IsVisibleProperty, "Expanded");
            // The binding is TwoWay, so a new ItemsSource assigned to the list is written back to
            // the item's property.
            startersList.SetBinding(ListView.ItemsSourceProperty, new Binding("ChopTeamRosterStarters", BindingMode.TwoWay));
            Grid.SetRow(startersList, 3);
            Grid.SetColumn(startersList, 0);
            Grid.SetColumnSpan(startersList, 3);
            startersList.SelectionMode = ListViewSelectionMode.None;
            startersList.HasUnevenRows = true;
            startersList.VerticalOptions = LayoutOptions.FillAndExpand;
            startersList.HorizontalOptions = LayoutOptions.FillAndExpand;
            // The list asks for the same height as its row, so the list and row 3 stay the same
            // size when StartersListViewHeight changes.
            startersList.SetBinding(VisualElement.HeightRequestProperty, "StartersListViewHeight");
            startersList.Margin = new Thickness(0);
            startersList.ItemTemplate = CreateRosteredPlayerTemplate();
            grid.Children.Add(startersList);
            
            Label benchLabel = new Label();
            benchLabel.SetBinding(VisualElement.IsVisibleProperty, "Expanded");
            // Row 4 is the bench caption and row 5 the bench list, mirroring rows 2 and 3 for
            // starters.
            Grid.SetRow(benchLabel, 4);
            Grid.SetColumn(benchLabel, 0);
            Grid.SetColumnSpan(benchLabel, 2);
            benchLabel.Text = "Bench";
            benchLabel.FontSize = 16;
            benchLabel.Padding = new Thickness(5, 0, 5, 0);
            grid.Children.Add(benchLabel);
            
            ListView benchList = new ListView(ListViewCachingStrategy.RecycleElement);
            benchList.SetBinding(VisualElement.IsVisibleProperty, "Expanded");
            benchList.SetBinding(ListView.ItemsSourceProperty, new Binding("ChopTeamRosterBench", BindingMode.TwoWay));
            Grid.SetRow(benchList, 5);
            Grid.SetColumn(benchList, 0);
            Grid.SetColumnSpan(benchList, 3);
            benchList.SelectionMode = ListViewSelectionMode.None;
            benchList.HasUnevenRows = true;
            benchList.VerticalOptions = LayoutOptions.FillAndExpand;
            benchList.HorizontalOptions = LayoutOptions.FillAndExpand;
            // As with starters, the height request follows the same value as row 5's height.
            benchList.SetBinding(VisualElement.HeightRequestProperty, "BenchListViewHeight");
            benchList.Margin = new Thickness(0);
            benchList.ItemTemplate = new DataTemplate(LoadDataTemplate);
            grid.Children.Add(benchList);
            
            // The whole grid becomes the cell's content, so it gets its binding context from the
            // cell's item.
            cell.View = grid;
            return cell;
        }
    }
}
