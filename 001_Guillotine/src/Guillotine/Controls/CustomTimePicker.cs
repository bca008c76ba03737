/*
 * Shows a time as bold centred label text and edits it through a Syncfusion SfTimePicker kept
 * hidden in the same grid cell, which opens as a dialog when the label is tapped. Setting the
 * two-way Time property copies the value into the hidden picker and redraws the label, and closing
 * the dialog copies the picker's time back into Time. TimeSpan.MinValue, the default, and
 * TimeSpan.MaxValue mean no time and show Placeholder instead.
 */
using System;
using Xamarin.Forms;
using Syncfusion.Licensing;
using Syncfusion.XForms.Pickers;

namespace Guillotine.Controls
{
	public class CustomTimePicker : ContentView
	{
		public static readonly BindableProperty TimeProperty =
			BindableProperty.Create(
				propertyName: "Time",
				returnType: typeof(TimeSpan),
				declaringType: typeof(CustomTimePicker),
				defaultValue: TimeSpan.MinValue,
				defaultBindingMode: BindingMode.TwoWay,
				propertyChanged: OnDatePropertyChanged);

		public TimeSpan Time
		{
			get => (TimeSpan)GetValue(TimeProperty);
			set => SetValue(TimeProperty, value);
		}

		/// <summary>
		/// When false, taps on the label are ignored and the dialog never opens, but the label
		/// still shows the time.
		/// </summary>
		public static readonly BindableProperty ClickableProperty =
			BindableProperty.Create(
				propertyName: "Clickable",
				returnType: typeof(Boolean),
				declaringType: typeof(CustomTimePicker),
				defaultValue: true);

		public bool Clickable
		{
			get => (bool)GetValue(ClickableProperty);
			set => SetValue(ClickableProperty, value);
		}

		public static readonly BindableProperty PlaceholderProperty =
			BindableProperty.Create(
				propertyName: "Placeholder",
				returnType: typeof(string),
				declaringType: typeof(CustomTimePicker),
				defaultValue: "-");

		public string Placeholder
		{
			get => (string)GetValue(PlaceholderProperty);
			set => SetValue(PlaceholderProperty, value);
		}

		/// <summary>
		/// Registered as "TimeFormat", which is the name bindings use. Changing it or Placeholder
		/// does not redraw the label; the new value shows only on the next Time change, dialog
		/// close or binding context change.
		/// </summary>
		public static readonly BindableProperty TimeFormatString =
			BindableProperty.Create(
				propertyName: "TimeFormat",
				returnType: typeof(string),
				declaringType: typeof(CustomTimePicker),
				defaultValue: "h:mm tt");

		public string TimeFormat
		{
			get => (string)GetValue(TimeFormatString);
			set => SetValue(TimeFormatString, value);
		}

		private Label _displayLabel;
		private SfTimePicker _hiddenTimePicker;

		public CustomTimePicker()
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

			this._hiddenTimePicker = new SfTimePicker()
			{
				IsVisible = false,
				Time = TimeSpan.MinValue,
				PickerMode = PickerMode.Dialog,
				PickerHeight = 300,
				PickerWidth = 300,
				MinuteInterval = 15,
				ShowFooter = true,
				EnableLooping = true,
				Format = Syncfusion.XForms.Pickers.TimeFormat.h_mm
			};
			this._hiddenTimePicker.Closed += _hiddenTimePicker_Closed;

			var grid = new Grid();
			grid.Children.Add(this._displayLabel);
			grid.Children.Add(this._hiddenTimePicker);

			this.Content = grid;

			UpdateDisplayText();
		}

		private void _hiddenTimePicker_Closed(object sender, EventArgs e)
		{
			Time = _hiddenTimePicker.Time;
			UpdateDisplayText();
		}

		private static void OnDatePropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (bindable is CustomTimePicker picker)
			{
				picker._hiddenTimePicker.Time = (TimeSpan)newValue;
				picker.UpdateDisplayText();
			}
		}

		private void OnLabelTapped(Object sender, EventArgs e)
		{
			if (Clickable)
			{
				// Sync the picker first so the dialog opens on the current Time rather than on the
				// value it last held; the dialog offers minutes in steps of 15.
				_hiddenTimePicker.Time = Time;
				_hiddenTimePicker.IsOpen = true;
			}
		}

		private void UpdateDisplayText()
		{
			try
			{
				if (this.Time == TimeSpan.MinValue || this.Time == TimeSpan.MaxValue)
				{
					this._displayLabel.Text = this.Placeholder;
				}
				else
				{
					// Adding the span to today's midnight gives a DateTime that custom formats
					// with tt can render, so 13:30 with "h:mm tt" becomes 1:30 PM in an English
					// culture.
					DateTime dtTime = DateTime.Today.Add(this.Time);

					this._displayLabel.Text = dtTime.ToString(this.TimeFormat);
				}
			}
			catch (Exception ex)
			{
				// A span that pushes the date out of range, or a bad format string, ends up here
				// and leaves the label's previous text in place.
				Console.WriteLine(ex.ToString());
			}
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			UpdateDisplayText();
		}
	}
}
