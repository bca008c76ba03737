using System.Windows.Input;
using Guillotine.Shared.Models;
using Xamarin.Forms;

namespace Guillotine.Controls
{
    // Roster row of the lineup, roster-popup and draft-room templates (declared by no fragment; written from those callers).
    // Shows the player's name (a tap runs ShowPlayerCardCommand with the player), team and position, injury, the next game
    // (the bye week in the draft room) and the projection; "Empty" when the slot is not filled. A tap on the row runs
    // TapRowCommand with LineupRowIdentifier.
    public class RosteredPlayerRow : ContentView
    {
        public static readonly BindableProperty PlayerProperty =
            BindableProperty.Create(nameof(Player), typeof(RosteredPlayerViewModel), typeof(RosteredPlayerRow), null, propertyChanged: OnRowChanged);

        public static readonly BindableProperty FilledProperty =
            BindableProperty.Create(nameof(Filled), typeof(bool), typeof(RosteredPlayerRow), false, propertyChanged: OnRowChanged);

        public static readonly BindableProperty LineupRowIdentifierProperty =
            BindableProperty.Create(nameof(LineupRowIdentifier), typeof(string), typeof(RosteredPlayerRow), null);

        public static readonly BindableProperty TapRowCommandProperty =
            BindableProperty.Create(nameof(TapRowCommand), typeof(ICommand), typeof(RosteredPlayerRow), null);

        public static readonly BindableProperty ShowPlayerCardCommandProperty =
            BindableProperty.Create(nameof(ShowPlayerCardCommand), typeof(ICommand), typeof(RosteredPlayerRow), null);

        public static readonly BindableProperty DraftRoomViewProperty =
            BindableProperty.Create(nameof(DraftRoomView), typeof(bool), typeof(RosteredPlayerRow), false, propertyChanged: OnRowChanged);

        readonly StackLayout details;
        readonly StackLayout nextGame;
        readonly Label byeWeek;
        readonly Label empty;
        readonly Label points;

        public RosteredPlayerRow()
        {
            var name = new Label { FontSize = 15, FontAttributes = FontAttributes.Bold };
            name.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.FirstInitialAndLastName));
            var nameTap = new TapGestureRecognizer();
            nameTap.Tapped += (s, e) => Run(ShowPlayerCardCommand, Player);
            name.GestureRecognizers.Add(nameTap);

            var injury = new Label { FontSize = 12, TextColor = Color.Red };
            injury.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.InjuryStatus));

            var team = new Label { FontSize = 12 };
            team.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.NFLTeamAndPositionLabel));

            var opponent = new Label { FontSize = 12 };
            opponent.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.NextGameOpponent));
            var kickoff = new Label { FontSize = 12 };
            kickoff.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.NextGameKickoff));
            nextGame = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 4, Children = { opponent, kickoff } };

            byeWeek = new Label { FontSize = 12 };
            byeWeek.SetBinding(Label.TextProperty, new Binding(nameof(RosteredPlayerViewModel.ByeWeek), stringFormat: "BYE {0}"));

            points = new Label { FontSize = 15, HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Center };
            points.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.ProjectedFantasyPointsLabel));

            details = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 4, Children = { name, injury } },
                    new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 6, Children = { team, nextGame, byeWeek } }
                }
            };
            empty = new Label { Text = "Empty", FontSize = 15, FontAttributes = FontAttributes.Italic, VerticalOptions = LayoutOptions.Center };

            var grid = new Grid { Padding = new Thickness(10, 5), ColumnSpacing = 5 };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.Children.Add(details, 0, 0);
            grid.Children.Add(empty, 0, 0);
            grid.Children.Add(points, 1, 0);

            var rowTap = new TapGestureRecognizer();
            rowTap.Tapped += (s, e) => Run(TapRowCommand, LineupRowIdentifier);
            grid.GestureRecognizers.Add(rowTap);

            Content = grid;
            Update();
        }

        public RosteredPlayerViewModel Player
        {
            get => (RosteredPlayerViewModel)GetValue(PlayerProperty);
            set => SetValue(PlayerProperty, value);
        }

        public bool Filled
        {
            get => (bool)GetValue(FilledProperty);
            set => SetValue(FilledProperty, value);
        }

        public string LineupRowIdentifier
        {
            get => (string)GetValue(LineupRowIdentifierProperty);
            set => SetValue(LineupRowIdentifierProperty, value);
        }

        public ICommand TapRowCommand
        {
            get => (ICommand)GetValue(TapRowCommandProperty);
            set => SetValue(TapRowCommandProperty, value);
        }

        public ICommand ShowPlayerCardCommand
        {
            get => (ICommand)GetValue(ShowPlayerCardCommandProperty);
            set => SetValue(ShowPlayerCardCommandProperty, value);
        }

        public bool DraftRoomView
        {
            get => (bool)GetValue(DraftRoomViewProperty);
            set => SetValue(DraftRoomViewProperty, value);
        }

        static void OnRowChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((RosteredPlayerRow)bindable).Update();
        }

        void Update()
        {
            bool filled = Filled && Player != null;
            details.BindingContext = Player;
            details.IsVisible = filled;
            empty.IsVisible = !filled;
            nextGame.IsVisible = !DraftRoomView;
            byeWeek.IsVisible = DraftRoomView;
            points.BindingContext = Player;
            points.IsVisible = filled;
        }

        static void Run(ICommand command, object parameter)
        {
            if (command != null && command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }
    }
}
