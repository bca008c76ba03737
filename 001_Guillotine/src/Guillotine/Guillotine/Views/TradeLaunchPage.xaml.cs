/*
 * Builds parts of the trade launch page in code and binds every control to the view model through
 * string paths taken with nameof, so renaming a view-model member keeps the paths in step. The
 * page gets an appearing hook, a close button, a row of position filter frames, a search panel and
 * a sort header. Each builder returns a View for the caller to place. Styles, images, text colors,
 * visibility and commands all come from bindings rather than fixed values. Taps go through
 * CreateTap, which binds a fresh recognizer to a named command.
 */
using Guillotine.Controls;
using Guillotine.ViewModels;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;

namespace Guillotine.Views
{
    public partial class TradeLaunchPage
    {
        /// <summary>
        /// Kept as a field, unlike the other controls, so the search bar can still be reached after
        /// CreateSearchPanel returns; each call of that method replaces it.
        /// </summary>
        private SearchBarForDraftRoom srcBar;

        /// <summary>
        /// Runs PageAppearingCommand each time the page raises Appearing, by wrapping the event in
        /// a behavior attached to the page.
        /// </summary>
        private void AddAppearingBehavior()
        {
            var appearingBehavior = new EventToCommandBehavior { EventName = nameof(Appearing) };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(TradeLaunchViewModel.PageAppearingCommand));
            Behaviors.Add(appearingBehavior);
        }

        /// <summary>
        /// Sets no text or image here; the button only carries the binding to CloseCommand.
        /// </summary>
        private View CreateCloseButton()
        {
            var closeButton = new Button();
            closeButton.SetBinding(Button.CommandProperty, nameof(TradeLaunchViewModel.CloseCommand));
            return closeButton;
        }

        /// <summary>
        /// The search frame has no content; its look comes from SearchFrameStyle and a tap on it
        /// runs FilterBySearchCommand. The five position frames follow it in a horizontal row, in
        /// the order QB, RB, WR, TE, FLEX.
        /// </summary>
        private View CreateFilterBar()
        {
            var searchFrame = new Frame();
            searchFrame.SetBinding(StyleProperty, nameof(TradeLaunchViewModel.SearchFrameStyle));
            searchFrame.GestureRecognizers.Add(CreateTap(nameof(TradeLaunchViewModel.FilterBySearchCommand)));

            return new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    searchFrame,
                    CreateFilterFrame(nameof(TradeLaunchViewModel.QBFrameStyle), nameof(TradeLaunchViewModel.QBLabelStyle), nameof(TradeLaunchViewModel.FilterByQBCommand)),
                    CreateFilterFrame(nameof(TradeLaunchViewModel.RBFrameStyle), nameof(TradeLaunchViewModel.RBLabelStyle), nameof(TradeLaunchViewModel.FilterByRBCommand)),
                    CreateFilterFrame(nameof(TradeLaunchViewModel.WRFrameStyle), nameof(TradeLaunchViewModel.WRLabelStyle), nameof(TradeLaunchViewModel.FilterByWRCommand)),
                    CreateFilterFrame(nameof(TradeLaunchViewModel.TEFrameStyle), nameof(TradeLaunchViewModel.TELabelStyle), nameof(TradeLaunchViewModel.FilterByTECommand)),
                    CreateFilterFrame(nameof(TradeLaunchViewModel.FLEXFrameStyle), nameof(TradeLaunchViewModel.FLEXLabelStyle), nameof(TradeLaunchViewModel.FilterByFLEXCommand))
                }
            };
        }

        /// <summary>
        /// The label and the frame each get their own recognizer bound to the same command, so a
        /// tap on the text or on the frame around it runs the filter. Separate style paths let the
        /// view model restyle frame and label independently.
        /// </summary>
        private View CreateFilterFrame(string frameStylePath, string labelStylePath, string commandPath)
        {
            var label = new Label();
            label.SetBinding(StyleProperty, labelStylePath);
            label.GestureRecognizers.Add(CreateTap(commandPath));

            var frame = new Frame { Content = label };
            frame.SetBinding(StyleProperty, frameStylePath);
            frame.GestureRecognizers.Add(CreateTap(commandPath));
            return frame;
        }

        /// <summary>
        /// Text is bound to PlayerSearchText and SearchPlayersCommand fires when the user submits;
        /// the whole row shows or hides with ShowSearchPanel.
        /// </summary>
        private View CreateSearchPanel()
        {
            srcBar = new SearchBarForDraftRoom();
            srcBar.SetBinding(SearchBar.TextProperty, nameof(TradeLaunchViewModel.PlayerSearchText));
            srcBar.SetBinding(SearchBar.SearchCommandProperty, nameof(TradeLaunchViewModel.SearchPlayersCommand));

            var closeSearchButton = new Button();
            closeSearchButton.SetBinding(Button.CommandProperty, nameof(TradeLaunchViewModel.CloseSearchCommand));

            var searchPanel = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { srcBar, closeSearchButton }
            };
            searchPanel.SetBinding(IsVisibleProperty, nameof(TradeLaunchViewModel.ShowSearchPanel));
            return searchPanel;
        }

        /// <summary>
        /// The projected-points column is a lone image button passing the string "ProjFP" to
        /// SortByColumnCommand, while the other two columns pair a button with a label through
        /// CreateSortColumn.
        /// </summary>
        private View CreateSortHeader()
        {
            var sortByProjFPButton = new ImageButton { CommandParameter = "ProjFP" };
            sortByProjFPButton.SetBinding(ImageButton.SourceProperty, nameof(TradeLaunchViewModel.SortByProjFPButtonImageSourceFile));
            sortByProjFPButton.SetBinding(ImageButton.CommandProperty, nameof(TradeLaunchViewModel.SortByColumnCommand));

            return new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    CreateSortColumn(nameof(TradeLaunchViewModel.SortByLWPtsButtonImageSourceFile), nameof(TradeLaunchViewModel.SortByLWPtsLabelTextColor)),
                    CreateSortColumn(nameof(TradeLaunchViewModel.SortByAvgFPButtonImageSourceFile), nameof(TradeLaunchViewModel.SortByAvgFPLabelTextColor)),
                    sortByProjFPButton
                }
            };
        }

        /// <summary>
        /// Button image and label color are bound per column, while both the button and a tap on
        /// the label run the shared SortByColumnCommand.
        /// </summary>
        private View CreateSortColumn(string imageSourcePath, string textColorPath)
        {
            var sortButton = new ImageButton();
            sortButton.SetBinding(ImageButton.SourceProperty, imageSourcePath);
            sortButton.SetBinding(ImageButton.CommandProperty, nameof(TradeLaunchViewModel.SortByColumnCommand));

            var sortLabel = new Label();
            sortLabel.SetBinding(Label.TextColorProperty, textColorPath);
            sortLabel.GestureRecognizers.Add(CreateTap(nameof(TradeLaunchViewModel.SortByColumnCommand)));

            return new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { sortButton, sortLabel }
            };
        }

        /// <summary>
        /// Each call makes a new recognizer, so every view gets its own instance; the command path
        /// resolves against the binding context it inherits from the view it is added to.
        /// </summary>
        private static TapGestureRecognizer CreateTap(string commandPath)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            return tap;
        }
    }
}
