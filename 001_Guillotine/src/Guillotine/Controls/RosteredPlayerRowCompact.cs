using System.Windows.Input;
using Guillotine.Shared.Models;
using Xamarin.Forms;

namespace Guillotine.Controls
{
    // One-line roster row of the compact lineup/roster view (declared by no fragment; written from its callers in the
    // SetLineupPage and TeamRosterPopupFL templates): name (a tap runs ShowPlayerCardCommand with the player), team and
    // position, projection; "Empty" when the slot is not filled. A tap on the row runs TapRowCommand with LineupRowIdentifier.
    public class RosteredPlayerRowCompact : ContentView
    {
        public static readonly BindableProperty PlayerProperty =
            BindableProperty.Create(nameof(Player), typeof(RosteredPlayerViewModel), typeof(RosteredPlayerRowCompact), null, propertyChanged: OnRowChanged);

        public static readonly BindableProperty FilledProperty =
            BindableProperty.Create(nameof(Filled), typeof(bool), typeof(RosteredPlayerRowCompact), false, propertyChanged: OnRowChanged);

        public static readonly BindableProperty LineupRowIdentifierProperty =
            BindableProperty.Create(nameof(LineupRowIdentifier), typeof(string), typeof(RosteredPlayerRowCompact), null);

        public static readonly BindableProperty TapRowCommandProperty =
            BindableProperty.Create(nameof(TapRowCommand), typeof(ICommand), typeof(RosteredPlayerRowCompact), null);

        public static readonly BindableProperty ShowPlayerCardCommandProperty =
            BindableProperty.Create(nameof(ShowPlayerCardCommand), typeof(ICommand), typeof(RosteredPlayerRowCompact), null);

        readonly StackLayout details;
        readonly Label empty;

        public RosteredPlayerRowCompact()
        {
            var name = new Label { FontSize = 14, FontAttributes = FontAttributes.Bold, VerticalOptions = LayoutOptions.Center };
            name.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.FirstInitialAndLastName));
            var nameTap = new TapGestureRecognizer();
            nameTap.Tapped += (s, e) => Run(ShowPlayerCardCommand, Player);
            name.GestureRecognizers.Add(nameTap);

            var team = new Label { FontSize = 12, VerticalOptions = LayoutOptions.Center };
            team.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.NFLTeamAndPositionLabel));

            var points = new Label { FontSize = 14, HorizontalOptions = LayoutOptions.EndAndExpand, VerticalOptions = LayoutOptions.Center };
            points.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.ProjectedFantasyPointsLabel));

            details = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 6, Children = { name, team, points } };
            empty = new Label { Text = "Empty", FontSize = 14, FontAttributes = FontAttributes.Italic, VerticalOptions = LayoutOptions.Center };

            var grid = new Grid { Padding = new Thickness(10, 2) };
            grid.Children.Add(details);
            grid.Children.Add(empty);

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

        static void OnRowChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((RosteredPlayerRowCompact)bindable).Update();
        }

        void Update()
        {
            bool filled = Filled && Player != null;
            details.BindingContext = Player;
            details.IsVisible = filled;
            empty.IsVisible = !filled;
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
