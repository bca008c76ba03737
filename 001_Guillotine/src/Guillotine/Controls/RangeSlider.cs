/*
 * Two numeric Entry fields stand in for the thumbs. Thumb builds each one: it writes parsed input
 * into the field's bindable property and rewrites the field's text whenever that property changes.
 * Coercion on LeftValue and RightValue keeps the pair ordered and in range, and the change
 * callbacks route through OnValueChanged, so every accepted change raises two events.
 */
using System;
using Xamarin.Forms;

namespace Guillotine.Controls
{
    // A slider with two thumbs: LeftValue and RightValue, kept between MinimumValue and MaximumValue,
    // LeftValue never above RightValue. Each change raises its ...ValueChanged event, then ValueChangeCompleted.
    // Each thumb shows as a number field ("From", "To"): entering a number moves that thumb.
    public class RangeSlider : ContentView
    {
        public RangeSlider()
        {
            // The thumbs are built here, so each field starts from its property default (0 and
            // 100). Later values reach the fields through the PropertyChanged handler that Thumb
            // attaches.
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { Thumb("From", LeftValueProperty), Thumb("To", RightValueProperty) } };
        }

        private Entry Thumb(string placeholder, BindableProperty property)
        {
            var entry = new Entry { Placeholder = placeholder, Keyboard = Keyboard.Numeric, Text = ((double)GetValue(property)).ToString("0") };
            entry.Completed += (sender, e) =>
            {
                // Text that does not parse leaves the value unchanged. In either case the next
                // line rewrites the field from the stored, possibly clamped value: typing 150 with
                // MaximumValue 100 shows 100.
                if (double.TryParse(entry.Text, out double value))
                    SetValue(property, value);
                entry.Text = ((double)GetValue(property)).ToString("0");
            };
            // One handler per thumb is attached to the control's own PropertyChanged. It filters
            // by property name, so the From field ignores RightValue changes.
            PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == property.PropertyName)
                    entry.Text = ((double)GetValue(property)).ToString("0");
            };
            return entry;
        }

        public static readonly BindableProperty MinimumValueProperty =
            BindableProperty.Create(nameof(MinimumValue), typeof(double), typeof(RangeSlider), 0d);

        public static readonly BindableProperty MaximumValueProperty =
            BindableProperty.Create(nameof(MaximumValue), typeof(double), typeof(RangeSlider), 100d);

        public static readonly BindableProperty LeftValueProperty =
            BindableProperty.Create(nameof(LeftValue), typeof(double), typeof(RangeSlider), 0d, BindingMode.TwoWay,
                coerceValue: (bindable, value) => ((RangeSlider)bindable).Clamp((double)value, ((RangeSlider)bindable).MinimumValue, ((RangeSlider)bindable).RightValue),
                propertyChanged: (bindable, oldValue, newValue) => ((RangeSlider)bindable).OnValueChanged(((RangeSlider)bindable).LeftValueChanged, (double)newValue));

        public static readonly BindableProperty RightValueProperty =
            BindableProperty.Create(nameof(RightValue), typeof(double), typeof(RangeSlider), 100d, BindingMode.TwoWay,
                coerceValue: (bindable, value) => ((RangeSlider)bindable).Clamp((double)value, ((RangeSlider)bindable).LeftValue, ((RangeSlider)bindable).MaximumValue),
                propertyChanged: (bindable, oldValue, newValue) => ((RangeSlider)bindable).OnValueChanged(((RangeSlider)bindable).RightValueChanged, (double)newValue));

        public double MinimumValue
        {
            get => (double)GetValue(MinimumValueProperty);
            set => SetValue(MinimumValueProperty, value);
        }

        public double MaximumValue
        {
            get => (double)GetValue(MaximumValueProperty);
            set => SetValue(MaximumValueProperty, value);
        }

        public double LeftValue
        {
            get => (double)GetValue(LeftValueProperty);
            set => SetValue(LeftValueProperty, value);
        }

        public double RightValue
        {
            get => (double)GetValue(RightValueProperty);
            set => SetValue(RightValueProperty, value);
        }

        public event EventHandler<EventArgs<double>> LeftValueChanged;
        public event EventHandler<EventArgs<double>> RightValueChanged;
        public event EventHandler ValueChangeCompleted;

        /// <summary>
        /// Math.Max is applied last, so when low exceeds high the result is low. For example,
        /// Clamp(5, 10, 8) gives Min(8, 5) = 5, then Max(10, 5) = 10.
        /// </summary>
        private double Clamp(double value, double low, double high)
        {
            return Math.Max(low, Math.Min(high, value));
        }

        /// <summary>
        /// This runs only when the coerced value differs from the old one, since propertyChanged
        /// does not fire otherwise. ValueChangeCompleted follows the thumb's own event, once per
        /// change.
        /// </summary>
        private void OnValueChanged(EventHandler<EventArgs<double>> handler, double value)
        {
            handler?.Invoke(this, new EventArgs<double>(value));
            ValueChangeCompleted?.Invoke(this, System.EventArgs.Empty);
        }
    }
}
