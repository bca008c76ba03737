// Stand-in for Syncfusion's pickers (not served here): SfPicker's item selection, and SfTimePicker, whose dialog the phone asks as a prompt.
using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace Syncfusion.SfPicker.XForms
{
    public class PickerSelectionChangedEventArgs : EventArgs
    {
        public PickerSelectionChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }

        public object NewValue { get; }
    }

    public class ValueChangedEventArgs : EventArgs
    {
        public ValueChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }

        public object NewValue { get; }
    }

    public class PickerBase : View
    {
        public PickerBase()
        {
            Licensing.SyncfusionLicenseProvider.ValidateLicense();
        }

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(PickerBase), null);

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(PickerBase), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((PickerBase)bindable).OnSelectedItemChanged(oldValue, newValue));

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public event EventHandler<PickerSelectionChangedEventArgs> SelectionChanged;

        void OnSelectedItemChanged(object oldValue, object newValue) =>
            SelectionChanged?.Invoke(this, new PickerSelectionChangedEventArgs(oldValue, newValue));
    }

    public class SfPicker : PickerBase
    {
    }
}

namespace Syncfusion.XForms.Pickers
{
    public enum PickerMode
    {
        Dialog
    }

    public enum TimeFormat
    {
        h_mm
    }

    public class SfTimePicker : View
    {
        public SfTimePicker()
        {
            Licensing.SyncfusionLicenseProvider.ValidateLicense();
        }

        public static readonly BindableProperty TimeProperty =
            BindableProperty.Create(nameof(Time), typeof(TimeSpan), typeof(SfTimePicker), TimeSpan.Zero, BindingMode.TwoWay);

        public static readonly BindableProperty IsOpenProperty =
            BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SfTimePicker), false,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    if ((bool)newValue)
                    {
                        ((SfTimePicker)bindable).AskTime();
                    }
                });

        public TimeSpan Time
        {
            get => (TimeSpan)GetValue(TimeProperty);
            set => SetValue(TimeProperty, value);
        }

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        /// <summary>
        /// PickerMode, PickerHeight, PickerWidth, ShowFooter and EnableLooping are only stored and
        /// never read here, while SfTimePicker uses them to size its dialog, loop its columns and
        /// show its footer.
        /// </summary>
        public PickerMode PickerMode { get; set; }

        public double PickerHeight { get; set; }

        public double PickerWidth { get; set; }

        public int MinuteInterval { get; set; } = 1;

        public bool ShowFooter { get; set; }

        public bool EnableLooping { get; set; }

        /// <summary>
        /// Format is never read: the prompt always shows the time as "h:mm tt", whereas
        /// SfTimePicker lays out its columns by Format.
        /// </summary>
        public TimeFormat Format { get; set; }

        public event EventHandler Closed;

        // The dialog is the phone's prompt: the user types a time such as "7:30 PM" or "19:30"; OK sets Time
        // (rounded down to MinuteInterval), Cancel keeps it; Closed follows either way.
        async void AskTime()
        {
            var page = FindPage();
            string answer = null;
            if (page != null)
            {
                answer = await page.DisplayPromptAsync("Time", "Pick a time (h:mm AM/PM)", initialValue: FormatTime(Time));
            }
            if (answer != null && TryParseTime(answer, out var time))
            {
                var interval = Math.Max(1, MinuteInterval);
                Time = new TimeSpan(time.Hours, time.Minutes - time.Minutes % interval, 0);
            }
            IsOpen = false;
            Closed?.Invoke(this, EventArgs.Empty);
        }

        Page FindPage()
        {
            for (Element element = this; element != null; element = element.Parent)
            {
                if (element is Page page)
                {
                    return page;
                }
            }
            return Application.Current?.MainPage;
        }

        static string FormatTime(TimeSpan time) =>
            time < TimeSpan.Zero || time >= TimeSpan.FromDays(1)
                ? string.Empty
                : DateTime.Today.Add(time).ToString("h:mm tt", CultureInfo.InvariantCulture);

        static bool TryParseTime(string text, out TimeSpan time)
        {
            var formats = new[] { "h:mm tt", "h:mmtt", "hh:mm tt", "H:mm", "HH:mm" };
            if (DateTime.TryParseExact(text.Trim(), formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsed))
            {
                time = parsed.TimeOfDay;
                return true;
            }
            time = TimeSpan.Zero;
            return false;
        }
    }
}
