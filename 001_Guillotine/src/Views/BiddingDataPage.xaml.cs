/*
 * Builds a bidding data screen in code: a back button, position filter buttons, a search tile that
 * shows a search bar, four stats period tabs with underlines, a sortable header row and a report
 * list. Every control binds by property path to the supplied view model. The bindings are created
 * first and resolve once BindingContext is assigned.
 */
using Guillotine.ViewModels;
using Syncfusion.ListView.XForms;
using Xamarin.CommunityToolkit.Core;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BiddingDataPage : ContentPage
    {
        public BiddingDataPage() : this(new BiddingDataViewModel()) { }

        /// <summary>
        /// The binding paths are BiddingDataViewModel member names, so any other view model passed
        /// here needs matching properties or those bindings have nothing to resolve to.
        /// </summary>
        public BiddingDataPage(MvvmHelpers.BaseViewModel viewModel)
        {
            InitializeComponent ();

            this.BindingContext = viewModel;
        }

        private void InitializeComponent()
        {
            var backButton = new Button { Text = "Back", HorizontalOptions = LayoutOptions.Start };
            backButton.SetBinding(Button.CommandProperty, nameof(BiddingDataViewModel.BackCommand));

            var searchFrame = new Frame
            {
                Padding = new Thickness(8),
                Content = new Label { Text = "Search", HorizontalTextAlignment = TextAlignment.Center }
            };
            searchFrame.SetBinding(Frame.StyleProperty, nameof(BiddingDataViewModel.SearchFrameStyle));
            var searchTap = new TapGestureRecognizer();
            searchTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(BiddingDataViewModel.FilterBySearchCommand));
            searchFrame.GestureRecognizers.Add(searchTap);

            var filterBar = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 6,
                Children =
                {
                    searchFrame,
                    CreateFilterButton("QB", nameof(BiddingDataViewModel.FilterByQBCommand), nameof(BiddingDataViewModel.QBButtonStyle)),
                    CreateFilterButton("RB", nameof(BiddingDataViewModel.FilterByRBCommand), nameof(BiddingDataViewModel.RBButtonStyle)),
                    CreateFilterButton("WR", nameof(BiddingDataViewModel.FilterByWRCommand), nameof(BiddingDataViewModel.WRButtonStyle)),
                    CreateFilterButton("TE", nameof(BiddingDataViewModel.FilterByTECommand), nameof(BiddingDataViewModel.TEButtonStyle))
                }
            };

            var searchPanel = new StackLayout();
            searchPanel.SetBinding(StackLayout.IsVisibleProperty, nameof(BiddingDataViewModel.ShowSearchPanel));
            var playerSearchBar = new SearchBar { Placeholder = "Search players" };
            playerSearchBar.SetBinding(SearchBar.TextProperty, nameof(BiddingDataViewModel.PlayerSearchText), BindingMode.TwoWay);
            playerSearchBar.SetBinding(SearchBar.SearchCommandProperty, nameof(BiddingDataViewModel.SearchPlayersCommand));
            searchPanel.Children.Add(playerSearchBar);

            var statsTabs = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 2,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(3) }
                }
            };
            for (int i = 0; i < 4; i++)
                statsTabs.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            statsTabs.Children.Add(CreateStatsLabel("Last Week", nameof(BiddingDataViewModel.LastWeekStatsLabelStyle), nameof(BiddingDataViewModel.ShowLastWeekStatsCommand)), 0, 0);
            statsTabs.Children.Add(CreateStatsLabel("Last 3 Weeks", nameof(BiddingDataViewModel.Last3WeekStatsLabelStyle), nameof(BiddingDataViewModel.ShowLast3WeekStatsCommand)), 1, 0);
            statsTabs.Children.Add(CreateStatsLabel("Last 6 Weeks", nameof(BiddingDataViewModel.Last6WeekStatsLabelStyle), nameof(BiddingDataViewModel.ShowLast6WeekStatsCommand)), 2, 0);
            statsTabs.Children.Add(CreateStatsLabel("Season", nameof(BiddingDataViewModel.SeasonStatsLabelStyle), nameof(BiddingDataViewModel.ShowSeasonStatsCommand)), 3, 0);

            statsTabs.Children.Add(CreateUnderline(nameof(BiddingDataViewModel.LastWeekStatsUnderlineStyle)), 0, 1);
            statsTabs.Children.Add(CreateUnderline(nameof(BiddingDataViewModel.Last3WeekStatsUnderlineStyle)), 1, 1);
            statsTabs.Children.Add(CreateUnderline(nameof(BiddingDataViewModel.Last6WeekStatsUnderlineStyle)), 2, 1);
            statsTabs.Children.Add(CreateUnderline(nameof(BiddingDataViewModel.SeasonStatsUnderlineStyle)), 3, 1);

            var reportList = new SfListView { VerticalOptions = LayoutOptions.FillAndExpand };
            reportList.SetBinding(SfListView.ItemsSourceProperty, nameof(BiddingDataViewModel.FilteredReportItems));

            var sortHeader = new Grid { ColumnSpacing = 2 };
            string[] headerTexts = { "Player", "Team", "Bids", "Min", "Avg", "Max" };
            string[] sortColumns = { "Player", "Team", "Bids", "MinBid", "AvgBid", "MaxBid" };
            for (int i = 0; i < headerTexts.Length; i++)
            {
                sortHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = i == 0 ? new GridLength(2, GridUnitType.Star) : GridLength.Star });
                sortHeader.Children.Add(CreateSortHeader(headerTexts[i], sortColumns[i]), i, 0);
            }

            Content = new StackLayout
            {
                Padding = new Thickness(10),
                Spacing = 8,
                Children =
                {
                    backButton,
                    filterBar,
                    searchPanel,
                    statsTabs,
                    sortHeader,
                    reportList
                }
            };
        }

        private static Button CreateFilterButton(string text, string commandPath, string stylePath)
        {
            var button = new Button { Text = text };
            button.SetBinding(Button.CommandProperty, commandPath);
            button.SetBinding(Button.StyleProperty, stylePath);
            return button;
        }

        private static Label CreateStatsLabel(string text, string stylePath, string commandPath)
        {
            var label = new Label { Text = text, HorizontalTextAlignment = TextAlignment.Center };
            label.SetBinding(Label.StyleProperty, stylePath);
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            label.GestureRecognizers.Add(tap);
            return label;
        }

        private static BoxView CreateUnderline(string stylePath)
        {
            var underline = new BoxView();
            underline.SetBinding(BoxView.StyleProperty, stylePath);
            return underline;
        }

        private static Label CreateSortHeader(string text, string column)
        {
            var label = new Label { Text = text, FontAttributes = FontAttributes.Bold };
            // The parameter is the sort key, not the visible text; for example, tapping "Min"
            // sends "MinBid".
            var tap = new TapGestureRecognizer { CommandParameter = column };
            tap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(BiddingDataViewModel.SortByColumnCommand));
            label.GestureRecognizers.Add(tap);
            return label;
        }
    }
}
