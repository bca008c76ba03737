// Stand-in for Xamarin.CommunityToolkit (not served here): the shadow, touch and border effects; the text phone draws no shadows or borders, so those only hold their values, and a touch command (or, with none, a long-press command: the phone has no press and hold) makes the element tappable.
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Effects
{
    public static class ShadowEffect
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.CreateAttached("Color", typeof(Color), typeof(ShadowEffect), default(Color));

        public static readonly BindableProperty OpacityProperty =
            BindableProperty.CreateAttached("Opacity", typeof(double), typeof(ShadowEffect), 1.0);

        public static readonly BindableProperty RadiusProperty =
            BindableProperty.CreateAttached("Radius", typeof(double), typeof(ShadowEffect), 0.0);

        public static readonly BindableProperty OffsetXProperty =
            BindableProperty.CreateAttached("OffsetX", typeof(double), typeof(ShadowEffect), 0.0);

        public static readonly BindableProperty OffsetYProperty =
            BindableProperty.CreateAttached("OffsetY", typeof(double), typeof(ShadowEffect), 0.0);
    }

    public static class TouchEffect
    {
        // A touch command turns the element into a tappable one: a tap gesture that runs the command is added to it.
        public static readonly BindableProperty CommandProperty =
            BindableProperty.CreateAttached("Command", typeof(ICommand), typeof(TouchEffect), null,
                propertyChanged: (bindable, oldValue, newValue) => UpdateTap(bindable));

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.CreateAttached("CommandParameter", typeof(object), typeof(TouchEffect), null,
                propertyChanged: (bindable, oldValue, newValue) => UpdateTap(bindable));

        /// <summary>
        /// AnimationDuration and PressedScale are only stored. Unlike the toolkit's touch effect,
        /// no press animation runs here.
        /// </summary>
        public static readonly BindableProperty AnimationDurationProperty =
            BindableProperty.CreateAttached("AnimationDuration", typeof(int), typeof(TouchEffect), 0);

        public static readonly BindableProperty PressedScaleProperty =
            BindableProperty.CreateAttached("PressedScale", typeof(double), typeof(TouchEffect), 1.0);

        public static readonly BindableProperty LongPressCommandProperty =
            BindableProperty.CreateAttached("LongPressCommand", typeof(ICommand), typeof(TouchEffect), null,
                propertyChanged: (bindable, oldValue, newValue) => UpdateTap(bindable));

        public static readonly BindableProperty LongPressCommandParameterProperty =
            BindableProperty.CreateAttached("LongPressCommandParameter", typeof(object), typeof(TouchEffect), null,
                propertyChanged: (bindable, oldValue, newValue) => UpdateTap(bindable));

        public static readonly BindableProperty LongPressDurationProperty =
            BindableProperty.CreateAttached("LongPressDuration", typeof(int), typeof(TouchEffect), 500);

        static readonly BindableProperty TapProperty =
            BindableProperty.CreateAttached("Tap", typeof(TapGestureRecognizer), typeof(TouchEffect), null);

        /// <summary>
        /// The toolkit's TouchEffect works through a platform effect. This stub instead adds a
        /// TapGestureRecognizer to the view's own GestureRecognizers, keeps it in a hidden attached
        /// property so it can be reused and later removed, and does nothing for an element that is
        /// not a View.
        /// </summary>
        static void UpdateTap(BindableObject bindable)
        {
            if (!(bindable is View view))
            {
                return;
            }
            var tap = (TapGestureRecognizer)view.GetValue(TapProperty);
            var longPress = view.GetValue(CommandProperty) == null;
            var command = (ICommand)view.GetValue(longPress ? LongPressCommandProperty : CommandProperty);
            if (command == null)
            {
                if (tap != null)
                {
                    view.GestureRecognizers.Remove(tap);
                    view.ClearValue(TapProperty);
                }
                return;
            }
            if (tap == null)
            {
                tap = new TapGestureRecognizer();
                view.GestureRecognizers.Add(tap);
                view.SetValue(TapProperty, tap);
            }
            tap.Command = command;
            tap.CommandParameter = view.GetValue(longPress ? LongPressCommandParameterProperty : CommandParameterProperty);
        }
    }

    public class RemoveBorderEffect : RoutingEffect
    {
        public RemoveBorderEffect()
            : base("CommunityToolkit.RemoveBorderEffect")
        {
        }
    }
}
