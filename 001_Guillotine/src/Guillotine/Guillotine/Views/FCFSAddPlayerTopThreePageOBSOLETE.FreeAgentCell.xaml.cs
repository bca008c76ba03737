/*
 * Builds, in code, a free-agent row cell: a one-row grid of fixed-width columns holding an add
 * button, a framed headshot, name and injury text, and stat labels bound to the row item. The add
 * button and the name tap bind to commands on the page's BindingContext, with the row item as
 * parameter. Styles are looked up by key in the page's resources first and then in the
 * application's.
 */
using FFImageLoading.Forms;
using Guillotine.Shared.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class FCFSAddPlayerTopThreePage : Xamarin.Forms.ContentPage
    {
        private ViewCell CreateFreeAgentCell()
        {
            var grid = new Grid
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Padding = new Thickness(5, 5, 5, 0)
            };
            // Fixed sizes: one 44-unit row, then columns of 70, 44, 100 and 80, plus seven 40-unit
            // columns from the loop, for 11 columns and a total width of 574.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(44) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(44) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80) });
            for (int i = 0; i < 7; i++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
            }

            var addButton = new Button
            {
                Text = "ADD",
                Style = GetStyle("SetLineupMoveButton")
            };
            Grid.SetColumn(addButton, 0);
            // The binding source is the page, so the path reaches the page view model's command;
            // the cell's own context is the row item.
            addButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.AddPlayerCommand", source: this));
            // "." passes the row item as the command parameter.
            addButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            grid.Children.Add(addButton);

            // A -1 margin lets the image bleed slightly past its frame; ErrorPlaceholder is shown
            // when the headshot URL fails to load.
            var headshot = new CachedImage
            {
                Margin = new Thickness(-1),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Aspect = Aspect.AspectFill,
                HeightRequest = 40,
                ErrorPlaceholder = "anonymous3.png"
            };
            headshot.SetBinding(CachedImage.SourceProperty, new Binding("HeadshotImageUrl"));

            // The headshot is wrapped in two frames: the circle frame inside a border frame, each
            // styled by resource key.
            var circleFrame = new Frame
            {
                Style = GetStyle("PlayerImageCircleFrame"),
                Content = headshot
            };
            var borderFrame = new Frame
            {
                Style = GetStyle("PlayerImageBorderFrame"),
                Content = circleFrame
            };
            Grid.SetColumn(borderFrame, 1);
            grid.Children.Add(borderFrame);

            var nameStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            Grid.SetColumn(nameStack, 2);

            var nameLabel = new Label
            {
                Style = GetStyle("PlayerCardLink")
            };
            nameLabel.SetBinding(Label.TextProperty, new Binding("FirstInitialAndLastName"));
            var nameTap = new TapGestureRecognizer();
            // The name tap uses the same page-sourced pattern as the add button, passing the row
            // item to PlayerCardCommand.
            nameTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PlayerCardCommand", source: this));
            nameTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            nameLabel.GestureRecognizers.Add(nameTap);
            nameStack.Children.Add(nameLabel);

            var injuryLabel = new Label
            {
                TextColor = Color.Red,
                FontSize = 12,
                Margin = new Thickness(2, 0, 0, 4)
            };
            injuryLabel.SetBinding(Label.TextProperty, new Binding("InjuryStatus"));
            nameStack.Children.Add(injuryLabel);
            grid.Children.Add(nameStack);

            // The parent here is a StackLayout, so the column value is ignored; the team label
            // simply follows the injury label horizontally.
            AddStyledLabel(nameStack, 2, "NFLTeamAndPositionLabel", "PlayerTeam");
            // Opponent and kickoff are both placed in column 3 of the single row.
            AddStyledLabel(grid, 3, "NextGameOpponent", "PlayerOpp");
            AddStyledLabel(grid, 3, "NextGameKickoff", "PlayerGameTime");
            AddStyledLabel(grid, 4, "ByeWeek", "TableData");
            AddStyledLabel(grid, 5, "ProjectedFantasyPointsLabel", "TableData");
            AddStyledLabel(grid, 6, "PositionRank", "TableData");
            AddStyledLabel(grid, 7, "OpponentPositionRank", "TableData");
            AddStyledLabel(grid, 8, "StartingPercentage", "TableData");
            AddStyledLabel(grid, 9, "OwnedPercentage", "TableData");
            AddStyledLabel(grid, 10, "AvgFP", "TableData");
            AddStyledLabel(grid, 11, "LastWeekFP", "TableData");

            return new ViewCell { View = grid };
        }

        /// <summary>
        /// Creates a label with the given style, sets its Grid column, binds its Text to the given
        /// path and appends it to any layout; the column matters only when that layout is a Grid.
        /// </summary>
        private void AddStyledLabel(Layout<View> layout, int column, string path, string styleKey)
        {
            var label = new Label
            {
                Style = GetStyle(styleKey)
            };
            Grid.SetColumn(label, column);
            label.SetBinding(Label.TextProperty, new Binding(path));
            layout.Children.Add(label);
        }

        /// <summary>
        /// Resolution order is page Resources, then Application.Current.Resources. The app indexer
        /// throws when the key is in neither, and the cast throws if the value is not a Style.
        /// </summary>
        private Style GetStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return (Style)value;
            }
            return (Style)Application.Current.Resources[key];
        }
    }
}
