/*
 * Builds the league menu page in code. The page is translucent with the shell's nav bar, tab bar
 * and flyout hidden, and it is bound to a new LeagueMenuViewModel whose PageAppearingCommand runs
 * on Appearing. Under a 40-unit header row sits a five-row grid of tiles, plus a bottom button
 * bound to ShowLeagueMenuCommand. Commands are bound by path name only, so a renamed view-model
 * command leaves its tile inert.
 */
using Guillotine.Models;
using Guillotine.ViewModels;
using Guillotine.Views;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class LeagueMenuPage : ContentPage
    {
        private void InitializeComponent()
        {
            var viewModel = new LeagueMenuViewModel();

            GuillotineLeagueMenuPage = this;
            Shell.SetPresentationMode(this, PresentationMode.NotAnimated);
            Shell.SetNavBarIsVisible(this, false);
            Shell.SetTabBarIsVisible(this, false);
            BackgroundColor = new Color(0, 0, 0, 0.8);
            Shell.SetFlyoutBehavior(this, FlyoutBehavior.Disabled);
            BindingContext = viewModel;

            var appearingBehavior = new EventToCommandBehavior { EventName = "Appearing" };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageAppearingCommand");
            Behaviors.Add(appearingBehavior);

            Padding = new Thickness(0);

            var rootGrid = new Grid
            {
                BackgroundColor = GetResource<Color>("BlueBackground"),
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 50, 0, 0) : new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var headerGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(headerGrid, 0);
            Grid.SetColumn(headerGrid, 0);

            var headerLabel = new Label
            {
                Text = "League Menu",
                Style = GetResource<Style>("HeaderTitle")
            };
            Grid.SetRow(headerLabel, 0);
            Grid.SetColumn(headerLabel, 0);
            headerGrid.Children.Add(headerLabel);
            rootGrid.Children.Add(headerGrid);

            var menuGrid = new Grid
            {
                RowSpacing = 10,
                ColumnSpacing = 10,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(25)
            };
            Grid.SetRow(menuGrid, 1);
            for (int i = 0; i < 5; i++)
            {
                menuGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(90) });
            }

            AddMenuTile(menuGrid, 0, 0, "StandingsCommand", "icon_standings_white.png", "Standings");
            AddMenuTile(menuGrid, 0, 1, "ChopDataCommand", "icon_chopdata_white.png", "Chop Data");
            AddMenuTile(menuGrid, 1, 0, "GraveyardCommand", "icon_graveyard_white.png", "Graveyard");
            AddMenuTile(menuGrid, 1, 1, "TransactionsCommand", "icon_transactions_white.png", "Transactions");
            AddMenuTile(menuGrid, 2, 0, "FAABReportCommand", "icon_faabreport_white.png", "FAAB Report");
            AddMenuTile(menuGrid, 2, 1, "DropPlayerCommand", "icon_dropplayer_white.png", "Drop Player");
            AddMenuTile(menuGrid, 3, 0, "TeamRostersCommand", "icon_rosters_white.png", "Team Rosters");
            AddMenuTile(menuGrid, 3, 1, "DraftBoardCommand", "icon_draftboard_white.png", "Draft Board");
            AddMenuTile(menuGrid, 4, 0, "LeagueSettingsCommand", "icon_leagueSettings_white.png", "League Settings");
            AddMenuTile(menuGrid, 4, 1, "MessagesCommand", "icon_messages_white.png", "Messages");

            rootGrid.Children.Add(menuGrid);

            var menuButton = new ImageButton
            {
                Source = "icon_menu.png",
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 0, 0, 20)
            };
            Grid.SetRow(menuButton, 1);
            menuButton.SetBinding(ImageButton.CommandProperty, "ShowLeagueMenuCommand");
            rootGrid.Children.Add(menuButton);

            Content = rootGrid;
        }

        /// <summary>
        /// Fills one grid cell with two siblings: a gradient frame holding the icon button, and a
        /// label that shares the same cell. Because the label is added afterwards, it draws over
        /// the frame. The frame, icon and label each bind commandPath, so tapping any part of the
        /// tile fires the same command. For example, (2, 1, "DropPlayerCommand") fills the third
        /// row's right cell.
        /// </summary>
        private static void AddMenuTile(Grid grid, int row, int column, string commandPath, string icon, string text)
        {
            var tileFrame = new Frame
            {
                BorderColor = Color.FromHex("#294367"),
                CornerRadius = 8,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Background = new LinearGradientBrush
                {
                    StartPoint = new Point(0, 1),
                    EndPoint = new Point(1, 0),
                    GradientStops =
                    {
                        new GradientStop(Color.FromHex("#182946"), 0.1f),
                        new GradientStop(Color.FromHex("#26395C"), 1f)
                    }
                }
            };
            Grid.SetRow(tileFrame, row);
            Grid.SetColumn(tileFrame, column);

            // The frame's own tap handles touches outside the small icon button.
            var frameTap = new TapGestureRecognizer();
            frameTap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            tileFrame.GestureRecognizers.Add(frameTap);

            var iconButton = new ImageButton
            {
                Source = icon,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(12, 12, 0, 0)
            };
            iconButton.SetBinding(ImageButton.CommandProperty, commandPath);
            tileFrame.Content = iconButton;
            grid.Children.Add(tileFrame);

            var tileLabel = new Label
            {
                Text = text,
                TextColor = GetResource<Color>("Silver2"),
                FontSize = 14,
                VerticalTextAlignment = TextAlignment.End,
                Margin = new Thickness(12, 0, 0, 12)
            };
            // End alignment plus the bottom margin pins the text to the tile's lower-left corner.
            Grid.SetRow(tileLabel, row);
            Grid.SetColumn(tileLabel, column);

            var labelTap = new TapGestureRecognizer();
            labelTap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            tileLabel.GestureRecognizers.Add(labelTap);
            grid.Children.Add(tileLabel);
        }

        private static T GetResource<T>(string key)
        {
            // A missing key or a resource of another type throws here rather than yielding a
            // default.
            return (T)Application.Current.Resources[key];
        }
    }
}
