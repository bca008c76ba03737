/*
 * Builds in code the free-agent control strip of the FAAB landing page and wires every control to
 * the view model by property name. CreateFreeAgentControls stacks four rows from top to bottom:
 * position filters, a search panel, a player-scope choice and sortable column headers. Each helper
 * returns one detached row and keeps no state of its own. The nameof paths resolve against
 * whatever BindingContext the returned views inherit once they are placed on the page, so a
 * renamed view model member breaks the binding silently rather than at compile time.
 */
using MvvmHelpers.Commands;
using Plugin.FirebasePushNotification;
using Guillotine.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class FAABLandingPage : ContentPage
    {
        private View CreateFreeAgentControls()
        {
            // One chip per position, laid side by side; each chip gets its own style pair and
            // filter command, so highlighting the active position is left entirely to the view
            // model.
            var positionFilters = new StackLayout { Orientation = StackOrientation.Horizontal };
            positionFilters.Children.Add(CreatePositionFilter("QB", nameof(FAABLandingViewModel.QBFrameStyle), nameof(FAABLandingViewModel.QBLabelStyle), nameof(FAABLandingViewModel.FilterByQBCommand)));
            positionFilters.Children.Add(CreatePositionFilter("RB", nameof(FAABLandingViewModel.RBFrameStyle), nameof(FAABLandingViewModel.RBLabelStyle), nameof(FAABLandingViewModel.FilterByRBCommand)));
            positionFilters.Children.Add(CreatePositionFilter("WR", nameof(FAABLandingViewModel.WRFrameStyle), nameof(FAABLandingViewModel.WRLabelStyle), nameof(FAABLandingViewModel.FilterByWRCommand)));
            positionFilters.Children.Add(CreatePositionFilter("TE", nameof(FAABLandingViewModel.TEFrameStyle), nameof(FAABLandingViewModel.TELabelStyle), nameof(FAABLandingViewModel.FilterByTECommand)));
            positionFilters.Children.Add(CreatePositionFilter("FLEX", nameof(FAABLandingViewModel.FLEXFrameStyle), nameof(FAABLandingViewModel.FLEXLabelStyle), nameof(FAABLandingViewModel.FilterByFLEXCommand)));

            // The display text and the column key differ, for example "Own %" is shown but
            // "OwnPerc" is what the sort command receives.
            var sortHeaders = new StackLayout { Orientation = StackOrientation.Horizontal };
            sortHeaders.Children.Add(CreateSortColumn("LW Pts", "LWPts", nameof(FAABLandingViewModel.SortByLWPtsButtonImageSourceFile), nameof(FAABLandingViewModel.SortByLWPtsLabelTextColor)));
            sortHeaders.Children.Add(CreateSortColumn("Avg FP", "AvgFP", nameof(FAABLandingViewModel.SortByAvgFPButtonImageSourceFile), nameof(FAABLandingViewModel.SortByAvgFPLabelTextColor)));
            sortHeaders.Children.Add(CreateSortColumn("Own %", "OwnPerc", nameof(FAABLandingViewModel.SortByOwnPercButtonImageSourceFile), nameof(FAABLandingViewModel.SortByOwnPercLabelTextColor)));

            // Children are added in display order, so reordering these calls reorders the rows on
            // screen.
            var layout = new StackLayout();
            layout.Children.Add(positionFilters);
            layout.Children.Add(CreateSearchPanel());
            layout.Children.Add(CreatePlayerScopeOptions());
            layout.Children.Add(sortHeaders);
            return layout;
        }

        /// <summary>
        /// Frame and label each get their own recognizer instance, both bound to the same command
        /// path, so a tap on the label text or on the frame around it runs the same filter.
        /// </summary>
        private View CreatePositionFilter(string text, string frameStylePath, string labelStylePath, string commandPath)
        {
            var frameTap = new TapGestureRecognizer();
            frameTap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);

            var labelTap = new TapGestureRecognizer();
            labelTap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);

            var label = new Label { Text = text };
            // The style is bound rather than set, so the chip's selected or unselected look
            // follows the view model's style property for this position.
            label.SetBinding(VisualElement.StyleProperty, labelStylePath);
            label.GestureRecognizers.Add(labelTap);

            var frame = new Frame { Content = label };
            frame.SetBinding(VisualElement.StyleProperty, frameStylePath);
            frame.GestureRecognizers.Add(frameTap);
            return frame;
        }

        /// <summary>
        /// Builds the search row, which shows only while the view model's search-panel flag is
        /// true.
        /// </summary>
        private View CreateSearchPanel()
        {
            var searchEntry = new Entry { Placeholder = "Search players" };
            // Entry.Text binds two-way by default, so typed text lands in the view model property
            // that the search command can then read.
            searchEntry.SetBinding(Entry.TextProperty, nameof(FAABLandingViewModel.PlayerSearchTextForFCFS));

            var searchButton = new Button { Text = "Search" };
            searchButton.SetBinding(Button.CommandProperty, nameof(FAABLandingViewModel.SearchPlayersCommand));

            var closeButton = new Button { Text = "Close" };
            closeButton.SetBinding(Button.CommandProperty, nameof(FAABLandingViewModel.CloseSearchCommand));

            var panel = new StackLayout { Orientation = StackOrientation.Horizontal };
            panel.SetBinding(VisualElement.IsVisibleProperty, nameof(FAABLandingViewModel.ShowSearchPanel));
            panel.Children.Add(searchEntry);
            panel.Children.Add(searchButton);
            panel.Children.Add(closeButton);
            return panel;
        }

        /// <summary>
        /// Builds two side-by-side columns, each holding a radio option above a thin indicator bar.
        /// </summary>
        private View CreatePlayerScopeOptions()
        {
            var freeAgentsOption = new RadioButton { Content = "Free agents only" };
            freeAgentsOption.SetBinding(RadioButton.IsCheckedProperty, nameof(FAABLandingViewModel.FCFSShowFreeAgentsOnly));

            var allPlayersOption = new RadioButton { Content = "All players" };
            allPlayersOption.SetBinding(RadioButton.IsCheckedProperty, nameof(FAABLandingViewModel.FCFSShowAllPlayers));

            var allPlayersTap = new TapGestureRecognizer();
            // This tap recognizer is added to the all-players option only, so tapping that option
            // also runs its command on top of the checked-state binding.
            allPlayersTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(FAABLandingViewModel.FCFSShowAllPlayersCommand));
            allPlayersOption.GestureRecognizers.Add(allPlayersTap);

            // The 2-unit bar shares its visibility binding with the option above it, so it
            // underlines whichever scope the view model marks as active.
            var freeAgentsIndicator = new BoxView { HeightRequest = 2 };
            freeAgentsIndicator.SetBinding(VisualElement.IsVisibleProperty, nameof(FAABLandingViewModel.FCFSShowFreeAgentsOnly));

            var allPlayersIndicator = new BoxView { HeightRequest = 2 };
            allPlayersIndicator.SetBinding(VisualElement.IsVisibleProperty, nameof(FAABLandingViewModel.FCFSShowAllPlayers));

            var freeAgentsColumn = new StackLayout();
            freeAgentsColumn.Children.Add(freeAgentsOption);
            freeAgentsColumn.Children.Add(freeAgentsIndicator);

            var allPlayersColumn = new StackLayout();
            allPlayersColumn.Children.Add(allPlayersOption);
            allPlayersColumn.Children.Add(allPlayersIndicator);

            var options = new StackLayout { Orientation = StackOrientation.Horizontal };
            options.Children.Add(freeAgentsColumn);
            options.Children.Add(allPlayersColumn);
            return options;
        }

        /// <summary>
        /// Sort button and label both run the single shared sort command with the same column key
        /// as parameter; tapping the "Own %" label, for instance, executes it with "OwnPerc".
        /// </summary>
        private View CreateSortColumn(string text, string column, string imageSourcePath, string textColorPath)
        {
            var sortButton = new ImageButton { CommandParameter = column };
            // The icon and the label color are bound per column, so the view model decides which
            // header looks active and which sort direction it shows.
            sortButton.SetBinding(ImageButton.SourceProperty, imageSourcePath);
            sortButton.SetBinding(ImageButton.CommandProperty, nameof(FAABLandingViewModel.SortByColumnForFCFSCommand));

            var labelTap = new TapGestureRecognizer { CommandParameter = column };
            labelTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(FAABLandingViewModel.SortByColumnForFCFSCommand));

            var label = new Label { Text = text };
            label.SetBinding(Label.TextColorProperty, textColorPath);
            label.GestureRecognizers.Add(labelTap);

            var header = new StackLayout { Orientation = StackOrientation.Horizontal };
            header.Children.Add(sortButton);
            header.Children.Add(label);
            return header;
        }
    }
}
