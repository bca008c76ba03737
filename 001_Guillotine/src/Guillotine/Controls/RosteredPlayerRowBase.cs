/*
 * Subclass constructors build their own grid and then call SetRow, which hands over the details
 * view and the Empty label and runs Update once. After that, any change to Player or Filled calls
 * OnRowChanged, which re-runs the virtual Update so the subclass can add its own switches. Both
 * taps go through Run, and the command and parameter are read only at tap time.
 */
using System.Windows.Input;
using Guillotine.Shared.Models;
using Xamarin.Forms;

namespace Guillotine.Controls
{
    // What RosteredPlayerRow and RosteredPlayerRowCompact share:
    // the bindable properties, the player's name whose tap runs ShowPlayerCardCommand with the player, the row whose tap
    // runs TapRowCommand with LineupRowIdentifier, and the player's details or "Empty" when the slot is not filled.
    public abstract class RosteredPlayerRowBase : ContentView
    {
        public static readonly BindableProperty PlayerProperty =
            BindableProperty.Create(nameof(Player), typeof(RosteredPlayerViewModel), typeof(RosteredPlayerRowBase), null, propertyChanged: OnRowChanged);

        public static readonly BindableProperty FilledProperty =
            BindableProperty.Create(nameof(Filled), typeof(bool), typeof(RosteredPlayerRowBase), false, propertyChanged: OnRowChanged);

        public static readonly BindableProperty LineupRowIdentifierProperty =
            BindableProperty.Create(nameof(LineupRowIdentifier), typeof(string), typeof(RosteredPlayerRowBase), null);

        public static readonly BindableProperty TapRowCommandProperty =
            BindableProperty.Create(nameof(TapRowCommand), typeof(ICommand), typeof(RosteredPlayerRowBase), null);

        public static readonly BindableProperty ShowPlayerCardCommandProperty =
            BindableProperty.Create(nameof(ShowPlayerCardCommand), typeof(ICommand), typeof(RosteredPlayerRowBase), null);

        /// <summary>
        /// These are set by SetRow and read by Update, so they stay null until a subclass
        /// constructor has called SetRow.
        /// </summary>
        View details;
        Label empty;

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

        /// <summary>
        /// Both conditions must hold. Filled true with a null Player shows Empty, and so does a
        /// Player with Filled false.
        /// </summary>
        protected bool IsFilled => Filled && Player != null;

        protected Label CreateNameLabel(double fontSize)
        {
            var name = new Label { FontSize = fontSize, FontAttributes = FontAttributes.Bold };
            name.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.FirstInitialAndLastName));
            var nameTap = new TapGestureRecognizer();
            // ShowPlayerCardCommand and Player are read when the tap happens, so later changes to
            // either are picked up without rewiring the recognizer.
            nameTap.Tapped += (s, e) => Run(ShowPlayerCardCommand, Player);
            name.GestureRecognizers.Add(nameTap);
            return name;
        }

        protected Label CreateEmptyLabel(double fontSize)
        {
            return new Label { Text = "Empty", FontSize = fontSize, FontAttributes = FontAttributes.Italic, VerticalOptions = LayoutOptions.Center };
        }

        // Makes grid the row's content: details (bound to the player) or empty show, and a tap on the grid runs TapRowCommand.
        protected void SetRow(Grid grid, View details, Label empty)
        {
            this.details = details;
            this.empty = empty;

            var rowTap = new TapGestureRecognizer();
            // The command and LineupRowIdentifier are also read at tap time, so a late-bound
            // identifier still reaches the command.
            rowTap.Tapped += (s, e) => Run(TapRowCommand, LineupRowIdentifier);
            grid.GestureRecognizers.Add(rowTap);

            Content = grid;
            // Applies the current Player and Filled at once, because their callbacks fire only on
            // later changes.
            Update();
        }

        protected static void OnRowChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((RosteredPlayerRowBase)bindable).Update();
        }

        protected virtual void Update()
        {
            // The details are rebound even when they are hidden, so they always point at the
            // current Player, or at null.
            details.BindingContext = Player;
            details.IsVisible = IsFilled;
            empty.IsVisible = !IsFilled;
        }

        static void Run(ICommand command, object parameter)
        {
            // A null command, or one whose CanExecute rejects the parameter, makes the tap do
            // nothing and raises no error.
            if (command != null && command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }
    }
}
