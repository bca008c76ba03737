/*
 * Shows a date as bold centred label text and edits it through a standard DatePicker kept
 * invisible in the same grid cell. Tapping the label focuses the hidden picker. Both its
 * DateSelected and Unfocused events write the picker's date back into the two-way Date property,
 * which redraws the label. DateTime.MinValue, the default, and DateTime.MaxValue mean no date, so
 * the label shows Placeholder and the sentinel is never pushed into the picker.
 */
using System;
using Xamarin.Forms;

namespace Guillotine.Controls
{
    public class CustomDatePicker : ContentView
    {
        public static readonly BindableProperty DateProperty =
            BindableProperty.Create(
                propertyName: "Date",
                returnType: typeof(DateTime),
                declaringType: typeof(CustomDatePicker),
                defaultValue: DateTime.MinValue,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: OnDatePropertyChanged);

        public DateTime Date
        {
            get => (DateTime)GetValue(DateProperty);
            set => SetValue(DateProperty, value);
        }

        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(
                propertyName: "Placeholder",
                returnType: typeof(string),
                declaringType: typeof(CustomDatePicker),
                defaultValue: "-");

        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        /// <summary>
        /// Passed as-is to DateTime.ToString. As with Placeholder, a change here shows only after
        /// the next Date change, picker event or binding context change.
        /// </summary>
        public static readonly BindableProperty DateFormatProperty =
            BindableProperty.Create(
                propertyName: "DateFormat",
                returnType: typeof(string),
                declaringType: typeof(CustomDatePicker),
                defaultValue: "MM/dd/yyyy");

        public string DateFormat
        {
            get => (string)GetValue(DateFormatProperty);
            set => SetValue(DateFormatProperty, value);
        }

        private Label _displayLabel;
        private DatePicker _hiddenDatePicker;

        public CustomDatePicker()
        {
            this._displayLabel = new Label
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                BackgroundColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                TextColor = Color.Black
            };

            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += OnLabelTapped;
            this._displayLabel.GestureRecognizers.Add(tapGesture);

            this._hiddenDatePicker = new DatePicker
            {
                IsVisible = false,
                Date = DateTime.Today
            };
            this._hiddenDatePicker.DateSelected += OnDateSelected;
            this._hiddenDatePicker.Unfocused += OnPickerUnfocused;

            var grid = new Grid();
            grid.Children.Add(this._displayLabel);
            grid.Children.Add(this._hiddenDatePicker);

            this.Content = grid;

            UpdateDisplayText();
        }

        private static void OnDatePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is CustomDatePicker picker)
            {
                // Skipping the sentinels leaves the picker on its last real date, which is today
                // at first, so the dialog opens on that date.
                if (picker.Date != DateTime.MinValue && picker.Date != DateTime.MaxValue)
                {
                    picker._hiddenDatePicker.Date = picker.Date;
                }
                picker.UpdateDisplayText();
            }
        }

        /// <summary>
        /// Set focus to the DatePicker
        /// </summary>
        private void OnLabelTapped(Object sender, EventArgs e)
        {
            // Focusing the hidden picker is what brings up the platform's date dialog; there is no
            // Clickable check here, so every tap opens it.
            _hiddenDatePicker.Focus();
        }

        private void OnDateSelected(Object sender, DateChangedEventArgs e)
        {
            // DateSelected fires only when the chosen date differs from the old one, so
            // OnPickerUnfocused covers a dialog closed without a change.
            this.Date = e.NewDate;
            UpdateDisplayText();
        }

        private void OnPickerUnfocused(Object sender, FocusEventArgs e)
        {
            this.Date = _hiddenDatePicker.Date;
            UpdateDisplayText();
        }

        private void UpdateDisplayText()
        {
            if (this.Date == DateTime.MinValue || this.Date == DateTime.MaxValue)
            {
                this._displayLabel.Text = this.Placeholder;
            }
            else
            {
                this._displayLabel.Text = this.Date.ToString(this.DateFormat);
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            UpdateDisplayText();
        }
    }
}
