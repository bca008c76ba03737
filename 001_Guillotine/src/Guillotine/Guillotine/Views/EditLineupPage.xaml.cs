/*
 * Builds, in code, one row of the lineup-editing list: a single-row Grid whose cells bind to a
 * lineup slot item, showing its slot label, move or "HERE" button, circular headshot, player name
 * with injury status, and a run of stat labels. Values such as SlotFilled, ShowMoveButton and the
 * Player.* paths come from the row's own binding context. The commands are instead taken from the
 * page's BindingContext through a named element, so every row calls one shared page-level view
 * model. AddSlotDetailLabel adds each stat cell with the same visibility, row and styling rules.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace Guillotine.Views
{
    public partial class EditLineupPage : ContentPage
    {
        /// <summary>
        /// Returns the row's root Grid as object, the return type of the Func&lt;object&gt; factory
        /// a Xamarin.Forms DataTemplate can take; each call yields a fresh, independent set of
        /// views.
        /// </summary>
        private object LoadDataTemplate()
        {
            // Row views bind to the slot item, so command bindings need this named page element as
            // an explicit source to reach the page's BindingContext.
            var lineupPage = this.FindByName<Element>("GuillotineEditLineupPage");

            // Five fixed columns plus seven of 40 give 30+76+44+100+80+280 = 610, and 5 of padding
            // per side makes the row 620 units wide before any scrolling container.
            var grid = new Grid
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                RowSpacing = 0d,
                Padding = new Thickness(5d, 3d, 5d, 3d)
            };
            // Binding the grid itself hides the whole row at once when the slot's ShowStartingSlot
            // is false.
            grid.SetBinding(VisualElement.IsVisibleProperty, "ShowStartingSlot");

            // The fixed 44-unit row leaves room for the 40-unit headshot below.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(44) });

            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(76) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(44) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

            // Column 0 holds the slot name in bold, over the TableData style.
            var slotLabel = new Label();
            Grid.SetRow(slotLabel, 0);
            Grid.SetColumn(slotLabel, 0);
            slotLabel.SetBinding(Label.TextProperty, "SlotLabelForApp");
            slotLabel.SetDynamicResource(VisualElement.StyleProperty, "TableData");
            slotLabel.FontAttributes = FontAttributes.Bold;
            grid.Children.Add(slotLabel);

            // The move button and the HERE button below both sit in column 1; which one appears
            // depends on the item's ShowMoveButton and ShowHereButton flags.
            var moveButton = new Button();
            Grid.SetRow(moveButton, 0);
            Grid.SetColumn(moveButton, 1);
            moveButton.SetBinding(VisualElement.IsVisibleProperty, "ShowMoveButton");
            moveButton.SetBinding(Button.TextProperty, "Player.MoveButtonLabel");
            moveButton.SetDynamicResource(VisualElement.StyleProperty, "SetLineupMoveButton");
            // Passes the row's Player to the page command, so the page knows which player the user
            // picked up.
            moveButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.MovePlayerCommand", source: lineupPage));
            moveButton.SetBinding(Button.CommandParameterProperty, "Player");
            grid.Children.Add(moveButton);

            var hereButton = new Button();
            Grid.SetRow(hereButton, 0);
            Grid.SetColumn(hereButton, 1);
            hereButton.SetBinding(VisualElement.IsVisibleProperty, "ShowHereButton");
            hereButton.Text = "HERE";
            hereButton.SetDynamicResource(VisualElement.StyleProperty, "SetLineupMoveButtonActive");
            // HERE sends the row's LineupRowIdentifier rather than a player, naming the target
            // slot for the move in progress.
            hereButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.MoveHereCommand", source: lineupPage));
            hereButton.SetBinding(Button.CommandParameterProperty, "LineupRowIdentifier");
            grid.Children.Add(hereButton);

            // Border frame, then circle frame, then image: the two frame styles give the ring and
            // the round clip; the whole headshot hides when SlotFilled is false.
            var imageBorderFrame = new Frame();
            Grid.SetRow(imageBorderFrame, 0);
            Grid.SetColumn(imageBorderFrame, 2);
            imageBorderFrame.SetBinding(VisualElement.IsVisibleProperty, "SlotFilled");
            imageBorderFrame.SetDynamicResource(VisualElement.StyleProperty, "PlayerImageBorderFrame");

            var imageCircleFrame = new Frame();
            imageCircleFrame.SetDynamicResource(VisualElement.StyleProperty, "PlayerImageCircleFrame");

            // The -1 margin on every side pushes the image slightly past the circle frame's edge.
            var headshotImage = new CachedImage
            {
                Margin = new Thickness(-1d, -1d, -1d, -1d),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Aspect = Aspect.AspectFill
            };
            headshotImage.SetBinding(CachedImage.SourceProperty, "Player.HeadshotImageUrl");
            headshotImage.HeightRequest = 40d;
            // FFImageLoading shows this local image when the headshot URL fails to load.
            headshotImage.ErrorPlaceholder = "anonymous3.png";

            imageCircleFrame.Content = headshotImage;
            imageBorderFrame.Content = imageCircleFrame;
            grid.Children.Add(imageBorderFrame);

            // Name and injury tag sit side by side in column 3 with no spacing, so the tag follows
            // right after the name.
            var playerNameStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0d,
                Margin = new Thickness(0d, 0d, 0d, 0d),
                Padding = new Thickness(0d, 0d, 0d, 0d)
            };
            Grid.SetRow(playerNameStack, 0);
            Grid.SetColumn(playerNameStack, 3);

            var playerNameLabel = new Label();
            playerNameLabel.SetBinding(Label.TextProperty, "PlayerName");
            // Unlike the other cells, the style comes straight from the item, so each row can pick
            // its own name style.
            playerNameLabel.SetBinding(VisualElement.StyleProperty, "PlayerNameStyle");
            playerNameLabel.SetBinding(Label.FontAttributesProperty, "PlayerNameFontAttributes");

            var playerCardTap = new TapGestureRecognizer();
            // Tapping the name opens the player card through the page's command, passing the row's
            // Player.
            playerCardTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PlayerCardCommand", source: lineupPage));
            playerCardTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Player");
            playerNameLabel.GestureRecognizers.Add(playerCardTap);
            playerNameStack.Children.Add(playerNameLabel);

            // Red 12-point text with a small left margin and a 4-unit bottom margin sets the
            // status apart from the name.
            var injuryLabel = new Label();
            injuryLabel.SetBinding(VisualElement.IsVisibleProperty, "SlotFilled");
            injuryLabel.SetBinding(Label.TextProperty, "Player.InjuryStatus");
            injuryLabel.TextColor = Color.Red;
            injuryLabel.FontSize = 12d;
            injuryLabel.Margin = new Thickness(2d, 0d, 0d, 4d);
            playerNameStack.Children.Add(injuryLabel);

            grid.Children.Add(playerNameStack);

            // The team label shares column 3 with the name stack, and opponent and kickoff both go
            // in column 4, so those cells overlay within the single row.
            AddSlotDetailLabel(grid, 3, "Player.NFLTeamAndPositionLabel", "PlayerTeam");
            AddSlotDetailLabel(grid, 4, "Player.NextGameOpponent", "PlayerOpp");
            AddSlotDetailLabel(grid, 4, "Player.NextGameKickoff", "PlayerGameTime");
            AddSlotDetailLabel(grid, 5, "Player.ByeWeek", "TableData");
            AddSlotDetailLabel(grid, 6, "Player.ProjectedFantasyPointsLabel", "TableData");
            AddSlotDetailLabel(grid, 7, "Player.PositionRank", "TableData");
            AddSlotDetailLabel(grid, 8, "Player.OpponentPositionRank", "TableData");
            AddSlotDetailLabel(grid, 9, "Player.StartingPercentage", "TableData");
            AddSlotDetailLabel(grid, 10, "Player.OwnedPercentage", "TableData");
            AddSlotDetailLabel(grid, 11, "Player.AvgFP", "TableData");
            AddSlotDetailLabel(grid, 12, "Player.LastWeekFP", "TableData");

            return grid;
        }

        /// <summary>
        /// Adds one stat label to row 0 at the given column, with its text bound to textPath and
        /// its style looked up by styleKey.
        /// </summary>
        private static void AddSlotDetailLabel(Grid grid, int column, string textPath, string styleKey)
        {
            var label = new Label();
            Grid.SetRow(label, 0);
            Grid.SetColumn(label, column);
            // Every stat cell hides when SlotFilled is false, so an empty slot shows only its slot
            // label and buttons.
            label.SetBinding(VisualElement.IsVisibleProperty, "SlotFilled");
            label.SetBinding(Label.TextProperty, textPath);
            // A dynamic resource rather than a static one means the label takes up later changes
            // to the styleKey entry.
            label.SetDynamicResource(VisualElement.StyleProperty, styleKey);
            grid.Children.Add(label);
        }
    }
}
