/*
 * Recognizes swipes on a Xamarin.Forms element. A caller first passes the running pan totals to
 * SendSwipe, then asks DetectSwipe whether they pass Threshold in the requested directions. On
 * success, SendSwiped runs the bound Command and raises Swiped with the direction and a speed that
 * the caller supplies. The totals are kept between calls and are not reset after detection.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Guillotine.Shared.Controls
{
    public class SpeedSwipeGestureRecognizer : Element, IGestureRecognizer, System.ComponentModel.INotifyPropertyChanged, ISpeedSwipeGestureController
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SpeedSwipeGestureRecognizer), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(SpeedSwipeGestureRecognizer), null);
        public static readonly BindableProperty DirectionProperty = BindableProperty.Create(nameof(Direction), typeof(SwipeDirection), typeof(SpeedSwipeGestureRecognizer), default(SwipeDirection));
        /// <summary>
        /// Threshold defaults to DefaultSwipeThreshold, a pan distance of 100.
        /// </summary>
        public static readonly BindableProperty ThresholdProperty = BindableProperty.Create(nameof(Threshold), typeof(uint), typeof(SwipeGestureRecognizer), defaultValue: DefaultSwipeThreshold);

        /// <summary>
		/// Gets or sets the Command to invoke when the gesture is recognized.
		/// </summary>
		public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the CommandParameter to use when the gesture is recognized.
        /// </summary>
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// Gets or sets the direction of the swipe to recognize.
        /// </summary>
        public SwipeDirection Direction
        {
            get { return (SwipeDirection)GetValue(DirectionProperty); }
            set { SetValue(DirectionProperty, value); }
        }

        /// <summary>
        /// The minimum pan distance required before gesture is recognized
        /// </summary>
        public uint Threshold
        {
            get { return (uint)GetValue(ThresholdProperty); }
            set { SetValue(ThresholdProperty, value); }
        }

        const uint DefaultSwipeThreshold = 100;

        /// <summary>
        /// These hold the latest pan totals from SendSwipe, which DetectSwipe reads. The
        /// comparisons treat positive X as rightward and positive Y as downward.
        /// </summary>
        double _totalX;
        double _totalY;

        Point _startPoint;
        DateTime _swipeStartTime;
        DateTime _swipeEndTime;

        /// <summary>
		/// Invoked when the gesture is recognized.
		/// </summary>
		public event EventHandler<SpeedSwipedEventArgs> Swiped;

        /// <summary>
        /// Only records the totals; the sender is ignored and nothing is raised here.
        /// </summary>
        void ISpeedSwipeGestureController.SendSwipe(Element sender, double totalX, double totalY)
        {
            _totalX = totalX;
            _totalY = totalY;
        }

        /// <summary>
        /// Each direction flag set in direction is tested separately and the results are ORed, so a
        /// combined direction succeeds if any one axis passes. With Threshold 100 and _totalX at
        /// -150, Left is recognized; -100 exactly is not, because the test is strict.
        /// </summary>
        bool ISpeedSwipeGestureController.DetectSwipe(View sender, SwipeDirection direction, SwipeSpeed speed)
        {
            var recognized = false;

            // Negating the uint threshold promotes it to long in C#, so -threshold is a real
            // negative number rather than a wrapped value.
            var threshold = this.Threshold;

            if (direction.IsLeft())
                recognized |= _totalX < -threshold;

            if (direction.IsRight())
                recognized |= _totalX > threshold;

            if (direction.IsDown())
                recognized |= _totalY > threshold;

            if (direction.IsUp())
                recognized |= _totalY < -threshold;

            // speed is passed through unchanged; nothing here measures it.
            if (recognized)
                SendSwiped(sender, direction, speed);

            return recognized;
        }

        /// <summary>
        /// The command runs only when CanExecute allows it for CommandParameter, but Swiped is
        /// raised either way, after the command.
        /// </summary>
        public void SendSwiped(View sender, SwipeDirection direction, SwipeSpeed speed)
        {
            var command = Command;
            if (command != null && command.CanExecute(CommandParameter))
                command.Execute(CommandParameter);

            Swiped?.Invoke(sender, new SpeedSwipedEventArgs(CommandParameter, direction, speed));
        }
    }

    /// <summary>
    /// Each helper tests one bit of the flags enum SwipeDirection, so a combined value returns true
    /// for every direction it contains.
    /// </summary>
    static class SwipeDirectionExtensions
    {
        public static bool IsLeft(this SwipeDirection self)
        {
            return (self & SwipeDirection.Left) == SwipeDirection.Left;
        }

        public static bool IsRight(this SwipeDirection self)
        {
            return (self & SwipeDirection.Right) == SwipeDirection.Right;
        }

        public static bool IsUp(this SwipeDirection self)
        {
            return (self & SwipeDirection.Up) == SwipeDirection.Up;
        }

        public static bool IsDown(this SwipeDirection self)
        {
            return (self & SwipeDirection.Down) == SwipeDirection.Down;
        }
    }

    /// <summary>
    /// Values are set once in the constructor and are read-only to handlers.
    /// </summary>
    public class SpeedSwipedEventArgs : EventArgs
    {
        public object Parameter { get; private set; }

        public SwipeDirection Direction { get; private set; }
        public SwipeSpeed Speed { get; private set; }

        public SpeedSwipedEventArgs(object parameter, SwipeDirection direction, SwipeSpeed speed)
            :base()
        {
            Parameter = parameter;
            Direction = direction;
            Speed = speed;
        }
    }

    /// <summary>
    /// Splits recognition into feeding totals (SendSwipe) and testing them (DetectSwipe), which
    /// must be called in that order.
    /// </summary>
    public interface ISpeedSwipeGestureController
    {
        void SendSwipe(Element sender, double totalX, double totalY);

        bool DetectSwipe(View sender, SwipeDirection direction, SwipeSpeed speed);
    }

    /// <summary>
    /// Because this is a flags enum, Slow and Fast can combine into 3.
    /// </summary>
    [Flags]
    public enum SwipeSpeed
    {
        Slow = 1,
        Fast = 2
    }
}
