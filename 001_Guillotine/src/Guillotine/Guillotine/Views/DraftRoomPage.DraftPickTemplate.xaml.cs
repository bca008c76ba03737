/*
 * Builds, in code, the data template for one draft board pick cell. Each cell is a frame holding a
 * grid that stacks a position fill box, a round/pick label and a pick details stack, all bound by
 * property name to DraftRoomVMModelDraftPick. Taps on either name part run the page's
 * PlayerCardFromDraftBoardCommand and pass the pick item itself. The details stack shows only when
 * PickMade is true.
 */
using Guillotine.ViewModelModels;
using Xamarin.Forms;

namespace Guillotine.Views
{
    public partial class DraftRoomPage : ContentPage
    {
        /// <summary>
        /// Static factory; the lambda runs once per realized item, so every pick gets its own view
        /// tree.
        /// </summary>
        private static DataTemplate CreateDraftPickTemplate()
        {
            return new DataTemplate(() =>
            {
                var cellFrame = new Frame { Padding = 0, HasShadow = false };
                // The frame and the inner grid both bind CellBackgroundColor, so the whole cell
                // shows the pick's color.
                cellFrame.SetBinding(VisualElement.BackgroundColorProperty, nameof(DraftRoomVMModelDraftPick.CellBackgroundColor));

                var cellGrid = new Grid();
                cellGrid.SetBinding(VisualElement.BackgroundColorProperty, nameof(DraftRoomVMModelDraftPick.CellBackgroundColor));

                var positionFill = new BoxView();
                // The fill box and the counter frame below share PositionFillStyle, so the counter
                // badge matches the position's style.
                positionFill.SetBinding(VisualElement.StyleProperty, nameof(DraftRoomVMModelDraftPick.PositionFillStyle));

                var roundPickLabel = new Label();
                roundPickLabel.SetBinding(Label.TextProperty, nameof(DraftRoomVMModelDraftPick.RoundPickLabel));

                var firstNameLabel = new Label();
                firstNameLabel.SetBinding(Label.TextProperty, nameof(DraftRoomVMModelDraftPick.FirstName));
                var firstNameTap = new TapGestureRecognizer();
                // The cell's BindingContext is the pick, not the page view model, so the command
                // is found by walking up to the enclosing DraftRoomPage and reading its
                // BindingContext.
                firstNameTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PlayerCardFromDraftBoardCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(DraftRoomPage))));
                // "." passes the pick object itself as the command parameter.
                firstNameTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                firstNameLabel.GestureRecognizers.Add(firstNameTap);

                var lastNameLabel = new Label();
                lastNameLabel.SetBinding(Label.TextProperty, nameof(DraftRoomVMModelDraftPick.LastName));
                var lastNameTap = new TapGestureRecognizer();
                lastNameTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PlayerCardFromDraftBoardCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(DraftRoomPage))));
                lastNameTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                lastNameLabel.GestureRecognizers.Add(lastNameTap);

                var teamLogo = new Image();
                teamLogo.SetBinding(Image.SourceProperty, nameof(DraftRoomVMModelDraftPick.TeamLogoSourceFilename));

                var pickDetails = new StackLayout();
                // Hides names, logo and counter until a pick is made; the round/pick label stays
                // visible in every state.
                pickDetails.SetBinding(VisualElement.IsVisibleProperty, nameof(DraftRoomVMModelDraftPick.PickMade));

                var counterFill = new Frame { Padding = 0, HasShadow = false };
                counterFill.SetBinding(VisualElement.StyleProperty, nameof(DraftRoomVMModelDraftPick.PositionFillStyle));

                var positionCounterLabel = new Label();
                positionCounterLabel.SetBinding(Label.TextProperty, nameof(DraftRoomVMModelDraftPick.PostionCounterLabel));

                counterFill.Content = positionCounterLabel;
                pickDetails.Children.Add(firstNameLabel);
                pickDetails.Children.Add(lastNameLabel);
                pickDetails.Children.Add(teamLogo);
                pickDetails.Children.Add(counterFill);

                // The grid has no row or column definitions, so all three children share one cell
                // and overlap, drawn in add order with the fill at the back.
                cellGrid.Children.Add(positionFill);
                cellGrid.Children.Add(roundPickLabel);
                cellGrid.Children.Add(pickDetails);
                cellFrame.Content = cellGrid;

                return cellFrame;
            });
        }
    }
}
