/*
 * A bindable view whose only child is a centered Label. Property-changed callbacks copy Text and
 * TextColor into that label, Hidden drives IsVisible, and a gesture recognizer forwards taps to
 * the Tapped event. Progress, StartAngle and the two progress colors are only stored here, and
 * nothing in this class reads them.
 */
using System;
using Xamarin.Forms;

namespace Guillotine.Controls
{
    // Round progress indicator with a caption in its middle (used by the TradeDropPlayerPage row template). The ring itself is the renderer's business: here the caption is shown in
    // TextColor, the whole view is hidden while Hidden is set, and a tap raises Tapped (the template turns it into a command).
    public class CircularProgressBar : ContentView
    {
        /// <summary>
        /// Progress is stored as given, with no range check or clamping, and its default is 0.
        /// </summary>
        public static readonly BindableProperty ProgressProperty =
            BindableProperty.Create(nameof(Progress), typeof(double), typeof(CircularProgressBar), 0d);

        public static readonly BindableProperty StartAngleProperty =
            BindableProperty.Create(nameof(StartAngle), typeof(double), typeof(CircularProgressBar), 0d);

        public static readonly BindableProperty ProgressColorProperty =
            BindableProperty.Create(nameof(ProgressColor), typeof(Color), typeof(CircularProgressBar), Color.Default);

        public static readonly BindableProperty ProgressBackgroundColorProperty =
            BindableProperty.Create(nameof(ProgressBackgroundColor), typeof(Color), typeof(CircularProgressBar), Color.Default);

        /// <summary>
        /// The callback writes each new value into the caption. It fires only on a change, so the
        /// default null never reaches the label, which starts empty anyway.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(CircularProgressBar), null,
                propertyChanged: (b, o, n) => ((CircularProgressBar)b).caption.Text = (string)n);

        /// <summary>
        /// The new color goes straight to the caption's TextColor, so the caption follows any later
        /// binding update.
        /// </summary>
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(CircularProgressBar), Color.Default,
                propertyChanged: (b, o, n) => ((CircularProgressBar)b).caption.TextColor = (Color)n);

        /// <summary>
        /// The mapping is inverted: Hidden true sets IsVisible false. IsVisible set directly
        /// elsewhere is not tracked, so the two can disagree until Hidden changes again.
        /// </summary>
        public static readonly BindableProperty HiddenProperty =
            BindableProperty.Create(nameof(Hidden), typeof(bool), typeof(CircularProgressBar), false,
                propertyChanged: (b, o, n) => ((CircularProgressBar)b).IsVisible = !(bool)n);

        /// <summary>
        /// The caption is created in the constructor before any property can be set on the
        /// instance, which the Text and TextColor callbacks rely on when they write to it.
        /// </summary>
        readonly Label caption;

        public event EventHandler Tapped;

        public CircularProgressBar()
        {
            caption = new Label { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            var tap = new TapGestureRecognizer();
            // Tapped is raised with this control as sender and empty arguments, not the
            // recognizer's, so subscribers receive the progress bar itself.
            tap.Tapped += (s, e) => Tapped?.Invoke(this, EventArgs.Empty);
            GestureRecognizers.Add(tap);
            // The label is the entire content. The recognizer sits on the view itself, so a tap
            // anywhere in the view's bounds counts, not just on the text.
            Content = caption;
        }

        public double Progress
        {
            get => (double)GetValue(ProgressProperty);
            set => SetValue(ProgressProperty, value);
        }

        public double StartAngle
        {
            get => (double)GetValue(StartAngleProperty);
            set => SetValue(StartAngleProperty, value);
        }

        public Color ProgressColor
        {
            get => (Color)GetValue(ProgressColorProperty);
            set => SetValue(ProgressColorProperty, value);
        }

        public Color ProgressBackgroundColor
        {
            get => (Color)GetValue(ProgressBackgroundColorProperty);
            set => SetValue(ProgressBackgroundColorProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public bool Hidden
        {
            get => (bool)GetValue(HiddenProperty);
            set => SetValue(HiddenProperty, value);
        }
    }
}
