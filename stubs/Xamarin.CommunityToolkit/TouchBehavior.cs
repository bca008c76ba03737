// Stand-in for Xamarin.CommunityToolkit (not served here): the touch feedback behavior; the text phone shows no press feedback, so it holds its values.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Behaviors
{
    /// <summary>
    /// Never applied here; the toolkit animates these on press.
    /// </summary>
    public class TouchBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty PressedScaleProperty =
            BindableProperty.Create(nameof(PressedScale), typeof(double), typeof(TouchBehavior), 1.0);

        public static readonly BindableProperty PressedTextOpacityProperty =
            BindableProperty.Create(nameof(PressedTextOpacity), typeof(double), typeof(TouchBehavior), 1.0);

        public double PressedScale
        {
            get => (double)GetValue(PressedScaleProperty);
            set => SetValue(PressedScaleProperty, value);
        }

        public double PressedTextOpacity
        {
            get => (double)GetValue(PressedTextOpacityProperty);
            set => SetValue(PressedTextOpacityProperty, value);
        }
    }
}
