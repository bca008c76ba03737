/*
 * Builds a compiled XAML content page for editing a lineup, plus code that describes one
 * starting-lineup slot without XAML. A static factory returns a DataTemplate whose cells bind
 * every control to a StartingLineupSlotViewModel item. The slot's buttons and player-name tap pass
 * values through CommandParameter. A helper appends one player-detail label per binding path, so a
 * detail row is added in a single line.
 */
using Guillotine.Shared;
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Xamarin.Forms.PancakeView;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditLineupPage : ContentPage
    {
        public EditLineupPage()
        {
            // Loads the controls declared in the page's XAML, so it must run before any of them is
            // used.
            InitializeComponent();
        }

        /// <summary>
        /// The factory lambda runs once per displayed item, so each slot gets its own fresh
        /// controls whose binding context is that item's view model.
        /// </summary>
        private static DataTemplate CreateStartingLineupSlotTemplate()
        {
            return new DataTemplate(() =>
            {
                var startingSlot = new StackLayout();
                // When ShowStartingSlot is false the whole stack, with every child, is hidden.
                startingSlot.SetBinding(VisualElement.IsVisibleProperty, nameof(StartingLineupSlotViewModel.ShowStartingSlot));

                var slotLabel = new Label();
                slotLabel.SetBinding(Label.TextProperty, nameof(StartingLineupSlotViewModel.SlotLabelForApp));
                startingSlot.Children.Add(slotLabel);

                var moveButton = new Button();
                moveButton.SetBinding(VisualElement.IsVisibleProperty, nameof(StartingLineupSlotViewModel.ShowMoveButton));
                // Dotted paths such as this one bind through the item's nested Player object
                // rather than the slot view model itself.
                moveButton.SetBinding(Button.TextProperty, "Player.MoveButtonLabel");
                // The move button hands over the Player object, while the here button below hands
                // over the row identifier, so each passes a different kind of value.
                moveButton.SetBinding(Button.CommandParameterProperty, nameof(StartingLineupSlotViewModel.Player));
                startingSlot.Children.Add(moveButton);

                var hereButton = new Button();
                hereButton.SetBinding(VisualElement.IsVisibleProperty, nameof(StartingLineupSlotViewModel.ShowHereButton));
                hereButton.SetBinding(Button.CommandParameterProperty, nameof(StartingLineupSlotViewModel.LineupRowIdentifier));
                startingSlot.Children.Add(hereButton);

                var headshot = new Image();
                headshot.SetBinding(VisualElement.IsVisibleProperty, nameof(StartingLineupSlotViewModel.SlotFilled));
                headshot.SetBinding(Image.SourceProperty, "Player.HeadshotImageUrl");
                startingSlot.Children.Add(headshot);

                var playerName = new Label();
                playerName.SetBinding(Label.TextProperty, nameof(StartingLineupSlotViewModel.PlayerName));
                // Style and font attributes come from the view model, so each slot can render the
                // name differently.
                playerName.SetBinding(Label.StyleProperty, nameof(StartingLineupSlotViewModel.PlayerNameStyle));
                playerName.SetBinding(Label.FontAttributesProperty, nameof(StartingLineupSlotViewModel.PlayerNameFontAttributes));
                var playerTap = new TapGestureRecognizer();
                playerTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, nameof(StartingLineupSlotViewModel.Player));
                playerName.GestureRecognizers.Add(playerTap);
                startingSlot.Children.Add(playerName);

                // These eleven detail labels stack in call order below the name, each hidden while
                // the slot is empty.
                AddPlayerDetail(startingSlot, "Player.InjuryStatus");
                AddPlayerDetail(startingSlot, "Player.NFLTeamAndPositionLabel");
                AddPlayerDetail(startingSlot, "Player.NextGameOpponent");
                AddPlayerDetail(startingSlot, "Player.NextGameKickoff");
                AddPlayerDetail(startingSlot, "Player.ByeWeek");
                AddPlayerDetail(startingSlot, "Player.ProjectedFantasyPointsLabel");
                AddPlayerDetail(startingSlot, "Player.PositionRank");
                AddPlayerDetail(startingSlot, "Player.OpponentPositionRank");
                AddPlayerDetail(startingSlot, "Player.StartingPercentage");
                AddPlayerDetail(startingSlot, "Player.OwnedPercentage");
                AddPlayerDetail(startingSlot, "Player.AvgFP");

                return new ViewCell { View = startingSlot };
            });
        }

        /// <summary>
        /// Creates one label whose text follows the given path and whose visibility follows
        /// SlotFilled, appending it to the end of the container.
        /// </summary>
        private static void AddPlayerDetail(StackLayout container, string path)
        {
            var detail = new Label();
            detail.SetBinding(VisualElement.IsVisibleProperty, nameof(StartingLineupSlotViewModel.SlotFilled));
            detail.SetBinding(Label.TextProperty, path);
            container.Children.Add(detail);
        }
    }
}
