/*
 * Builds the first-come-first-served add-player screen in code as a vertical stack of controls.
 * Their text, styles, visibility and commands are bound by property-name path to
 * FCFSAddPlayerViewModel, so nothing responds until the page's BindingContext holds that view
 * model. CreateAddPlayerLayout assembles, top to bottom, a close button, a validation message, a
 * waivers button, a row of search and position filter tiles, a search panel and sort controls, and
 * returns the root view. It calls CreatePositionFilter once per position tile. It also hooks the
 * page's Appearing event to a view-model command and keeps the search bar in a field.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Guillotine.Controls;
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.UI.Views;

namespace Guillotine.Views
{
    public partial class FCFSAddPlayerPage : ContentPage
    {
        /// <summary>
        /// Assigned by CreateAddPlayerLayout so other members of the partial class can reach the
        /// search bar; it is null until that method runs.
        /// </summary>
        private SearchBarForDraftRoom srcBar;

        private View CreateAddPlayerLayout()
        {
            // The behavior is added to the page itself, so it shares the page's BindingContext and
            // runs PageAppearingCommand on each Appearing event; calling this method again would
            // add a second behavior.
            var appearingBehavior = new EventToCommandBehavior { EventName = nameof(Appearing) };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(FCFSAddPlayerViewModel.PageAppearingCommand));
            Behaviors.Add(appearingBehavior);

            var closeButton = new ImageButton();
            closeButton.SetBinding(ImageButton.CommandProperty, nameof(FCFSAddPlayerViewModel.CloseCommand));

            var validationLabel = new Label();
            // The dotted path reads through the nested view model, resolving to
            // "FreeAgentPickupPageVM.FAPickupValidationMessage"; while FreeAgentPickupPageVM is
            // null the label shows nothing.
            validationLabel.SetBinding(Label.TextProperty,
                nameof(FCFSAddPlayerViewModel.FreeAgentPickupPageVM) + "." + nameof(FreeAgentPickupViewModel.FAPickupValidationMessage));

            var waiversButton = new ImageButton();
            // The nested view model itself is the command parameter, so WaiversCommand receives
            // that object rather than the page's own context.
            waiversButton.SetBinding(ImageButton.CommandParameterProperty, nameof(FCFSAddPlayerViewModel.FreeAgentPickupPageVM));
            waiversButton.SetBinding(ImageButton.CommandProperty, nameof(FCFSAddPlayerViewModel.WaiversCommand));

            var searchFrame = new Frame();
            // The style is bound rather than set, so the view model can change this tile's look at
            // run time.
            searchFrame.SetBinding(VisualElement.StyleProperty, nameof(FCFSAddPlayerViewModel.SearchFrameStyle));
            var searchTap = new TapGestureRecognizer();
            searchTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(FCFSAddPlayerViewModel.FilterBySearchCommand));
            searchFrame.GestureRecognizers.Add(searchTap);

            // Tiles appear left to right in the order added: search, QB, RB, WR, TE, FLEX.
            var filterLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            filterLayout.Children.Add(searchFrame);
            filterLayout.Children.Add(CreatePositionFilter("QB",
                nameof(FCFSAddPlayerViewModel.QBFrameStyle), nameof(FCFSAddPlayerViewModel.QBLabelStyle), nameof(FCFSAddPlayerViewModel.FilterByQBCommand)));
            filterLayout.Children.Add(CreatePositionFilter("RB",
                nameof(FCFSAddPlayerViewModel.RBFrameStyle), nameof(FCFSAddPlayerViewModel.RBLabelStyle), nameof(FCFSAddPlayerViewModel.FilterByRBCommand)));
            filterLayout.Children.Add(CreatePositionFilter("WR",
                nameof(FCFSAddPlayerViewModel.WRFrameStyle), nameof(FCFSAddPlayerViewModel.WRLabelStyle), nameof(FCFSAddPlayerViewModel.FilterByWRCommand)));
            filterLayout.Children.Add(CreatePositionFilter("TE",
                nameof(FCFSAddPlayerViewModel.TEFrameStyle), nameof(FCFSAddPlayerViewModel.TELabelStyle), nameof(FCFSAddPlayerViewModel.FilterByTECommand)));
            filterLayout.Children.Add(CreatePositionFilter("FLEX",
                nameof(FCFSAddPlayerViewModel.FLEXFrameStyle), nameof(FCFSAddPlayerViewModel.FLEXLabelStyle), nameof(FCFSAddPlayerViewModel.FilterByFLEXCommand)));

            var searchPanel = new StackLayout { Orientation = StackOrientation.Horizontal };
            // The whole panel, search bar and its close button, shows or hides with
            // ShowSearchPanel.
            searchPanel.SetBinding(VisualElement.IsVisibleProperty, nameof(FCFSAddPlayerViewModel.ShowSearchPanel));
            srcBar = new SearchBarForDraftRoom { HorizontalOptions = LayoutOptions.FillAndExpand };
            srcBar.SetBinding(SearchBar.TextProperty, nameof(FCFSAddPlayerViewModel.PlayerSearchText));
            // Text tracks PlayerSearchText, and SearchPlayersCommand runs when a search is
            // submitted from the bar.
            srcBar.SetBinding(SearchBar.SearchCommandProperty, nameof(FCFSAddPlayerViewModel.SearchPlayersCommand));
            var closeSearchButton = new ImageButton();
            closeSearchButton.SetBinding(ImageButton.CommandProperty, nameof(FCFSAddPlayerViewModel.CloseSearchCommand));
            searchPanel.Children.Add(srcBar);
            searchPanel.Children.Add(closeSearchButton);

            // The fixed string "LWPts" is what SortByColumnCommand receives; the label tap below
            // sends the same string, so tapping the icon or the text sorts by the same column.
            var sortByLWPtsButton = new ImageButton { CommandParameter = "LWPts" };
            sortByLWPtsButton.SetBinding(ImageButton.SourceProperty, nameof(FCFSAddPlayerViewModel.SortByLWPtsButtonImageSourceFile));
            sortByLWPtsButton.SetBinding(ImageButton.CommandProperty, nameof(FCFSAddPlayerViewModel.SortByColumnCommand));

            var sortByLWPtsLabel = new Label { Text = "LW Pts" };
            sortByLWPtsLabel.SetBinding(Label.TextColorProperty, nameof(FCFSAddPlayerViewModel.SortByLWPtsLabelTextColor));
            var sortByLWPtsTap = new TapGestureRecognizer { CommandParameter = "LWPts" };
            sortByLWPtsTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(FCFSAddPlayerViewModel.SortByColumnCommand));
            sortByLWPtsLabel.GestureRecognizers.Add(sortByLWPtsTap);

            // Sends "AvgFP" to the same command; unlike LW Pts, this column has no label or tap of
            // its own here.
            var sortByAvgFPButton = new ImageButton { CommandParameter = "AvgFP" };
            sortByAvgFPButton.SetBinding(ImageButton.SourceProperty, nameof(FCFSAddPlayerViewModel.SortByAvgFPButtonImageSourceFile));
            sortByAvgFPButton.SetBinding(ImageButton.CommandProperty, nameof(FCFSAddPlayerViewModel.SortByColumnCommand));

            var sortLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            sortLayout.Children.Add(sortByLWPtsButton);
            sortLayout.Children.Add(sortByLWPtsLabel);
            sortLayout.Children.Add(sortByAvgFPButton);

            var layout = new StackLayout();
            layout.Children.Add(closeButton);
            layout.Children.Add(validationLabel);
            layout.Children.Add(waiversButton);
            layout.Children.Add(filterLayout);
            layout.Children.Add(searchPanel);
            layout.Children.Add(sortLayout);
            return layout;
        }

        /// <summary>
        /// The three path arguments are binding paths resolved against the inherited
        /// BindingContext, not values; a misspelled path leaves the property unset without raising
        /// an error.
        /// </summary>
        private static View CreatePositionFilter(string position, string frameStylePath, string labelStylePath, string commandPath)
        {
            var frame = new Frame();
            frame.SetBinding(VisualElement.StyleProperty, frameStylePath);
            var frameTap = new TapGestureRecognizer();
            // The frame and the label below each get their own recognizer bound to the same
            // command, so a tap on the tile's padding or on its text reaches the command.
            frameTap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            frame.GestureRecognizers.Add(frameTap);

            var label = new Label { Text = position };
            label.SetBinding(VisualElement.StyleProperty, labelStylePath);
            var labelTap = new TapGestureRecognizer();
            labelTap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            label.GestureRecognizers.Add(labelTap);

            // The label is the frame's only content, and the frame is returned as the finished
            // tile.
            frame.Content = label;
            return frame;
        }
    }
}
