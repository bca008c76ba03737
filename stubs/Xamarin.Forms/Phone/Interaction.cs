// Stand-in for Xamarin.Forms (not served here): what a user's tap, typing, pick, toggle and swipe do to the elements.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Xamarin.Forms.Platform.Phone
{
    public sealed partial class Phone
    {
        // Other stand-ins (touch effects, their own lists...) may handle a tap on an element: return true when handled.
        public static readonly List<Func<Element, bool>> TapHandlers = new List<Func<Element, bool>>();
    }

    internal static class Interaction
    {
        static string Describe(ScreenEntry entry) => entry.MatchText ?? entry.Names.FirstOrDefault() ?? entry.Element.GetType().Name;

        static bool IsEnabled(Element element)
        {
            for (var e = element; e != null; e = e.Parent)
            {
                if (e is VisualElement v && (!v.IsEnabled || v.InputTransparent && e == element))
                    return false;
            }
            return true;
        }

        public static void Tap(ScreenEntry entry)
        {
            switch (entry.Kind)
            {
                case EntryKind.Tab:
                    ((Shell)Application.Current.MainPage).SelectTab(entry.MatchText);
                    return;
                case EntryKind.ToolbarItem:
                    ((MenuItem)entry.Element).SendClicked();
                    return;
            }
            var element = entry.Element;
            if (!IsEnabled(element))
                throw new PhoneException(Describe(entry) + " is disabled");
            switch (element)
            {
                case Button button:
                    button.SendClicked();
                    return;
                case ImageButton imageButton:
                    imageButton.SendClicked();
                    return;
                case Switch _:
                case CheckBox _:
                    Toggle(element);
                    return;
                case RadioButton radio:
                    // The tap recognizers of a radio button see the tap, then it is checked.
                    foreach (var tap in radio.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                        tap.SendTapped(radio);
                    Toggle(element);
                    return;
                case InputView input:
                    input.Focus();
                    return;
                case Picker _:
                case DatePicker _:
                case TimePicker _:
                    throw new PhoneException("use pick to choose in " + Describe(entry));
            }
            if (element is Label label && label.FormattedText != null)
            {
                var span = label.FormattedText.Spans.FirstOrDefault(s => s.GestureRecognizers.Count > 0 && string.Equals(s.Text?.Trim(), entry.MatchText, StringComparison.OrdinalIgnoreCase))
                    ?? label.FormattedText.Spans.FirstOrDefault(s => s.GestureRecognizers.Count > 0);
                if (span != null)
                {
                    foreach (var tap in span.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                        tap.SendTapped(label);
                    return;
                }
            }
            // The innermost element with a tap recognizer (or a handler) takes the tap; else the list item is tapped.
            for (var e = element; e != null; e = e.Parent)
            {
                if (e is View view)
                {
                    var taps = view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                    if (taps.Count > 0)
                    {
                        foreach (var tap in taps)
                            tap.SendTapped(view);
                        return;
                    }
                }
                foreach (var handler in Phone.TapHandlers.ToList())
                {
                    if (handler(e))
                        return;
                }
                if (e == entry.ItemRoot && entry.Host != null)
                {
                    entry.Host.TapItem(entry.Item);
                    return;
                }
                if (e is Page)
                    break;
            }
            throw new PhoneException(Describe(entry) + " does nothing when tapped");
        }

        public static void Type(InputView input, string text)
        {
            if (!IsEnabled(input) || input.IsReadOnly)
                throw new PhoneException("the text field is disabled");
            input.Focus();
            if (text != null && input.MaxLength >= 0 && text.Length > input.MaxLength)
                text = text.Substring(0, input.MaxLength);
            input.Text = text;
            switch (input)
            {
                case Entry entry:
                    entry.SendCompleted();
                    break;
                case SearchBar search:
                    search.OnSearchButtonPressed();
                    break;
            }
            input.Unfocus();
        }

        public static void Toggle(Element element)
        {
            if (!IsEnabled(element))
                throw new PhoneException("the control is disabled");
            switch (element)
            {
                case Switch sw:
                    sw.IsToggled = !sw.IsToggled;
                    break;
                case CheckBox check:
                    check.IsChecked = !check.IsChecked;
                    break;
                case RadioButton radio:
                    radio.IsChecked = true;
                    break;
                default:
                    throw new PhoneException("only switches, check boxes and radio buttons toggle");
            }
        }

        public static void Swipe(ScreenEntry entry, SwipeDirection direction)
        {
            for (var e = entry.Element; e != null; e = e.Parent)
            {
                if (e is View view)
                {
                    var swipes = view.GestureRecognizers.OfType<SwipeGestureRecognizer>().Where(s => (s.Direction & direction) != 0).ToList();
                    if (swipes.Count > 0)
                    {
                        foreach (var swipe in swipes)
                            swipe.SendSwiped(view, direction);
                        return;
                    }
                }
                if (e is CarouselView carousel && (direction == SwipeDirection.Left || direction == SwipeDirection.Right))
                {
                    carousel.Swipe(direction == SwipeDirection.Left);
                    return;
                }
            }
            throw new PhoneException(Describe(entry) + " does not react to a swipe " + direction.ToString().ToLowerInvariant());
        }

        public static void Pick(ScreenRenderer renderer, string arg)
        {
            arg = (arg ?? "").Trim();
            var pickers = renderer.Entries.Where(e => e.Shown && (e.Element is Picker || e.Element is DatePicker || e.Element is TimePicker)).ToList();
            var lists = renderer.Entries.Where(e => e.Host != null && e.Shown).GroupBy(e => e.Host).ToList();
            // An item's text, in any picker or list on screen.
            foreach (var p in pickers.Where(p => p.Element is Picker))
            {
                var picker = (Picker)p.Element;
                var index = picker.Items.ToList().FindIndex(i => string.Equals(i?.Trim(), arg, StringComparison.OrdinalIgnoreCase));
                if (index >= 0)
                {
                    Select(picker, index);
                    return;
                }
            }
            foreach (var list in lists)
            {
                var match = list.FirstOrDefault(e => string.Equals(e.MatchText?.Trim(), arg, StringComparison.OrdinalIgnoreCase))
                    ?? list.FirstOrDefault(e => e.MatchText != null && e.MatchText.IndexOf(arg, StringComparison.OrdinalIgnoreCase) >= 0);
                if (match != null)
                {
                    list.Key.TapItem(match.Item);
                    return;
                }
            }
            // A number, when there is one picker or list.
            if (int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number) && pickers.Count + lists.Count == 1)
            {
                if (pickers.Count == 1 && pickers[0].Element is Picker only)
                {
                    if (number < 1 || number > only.Items.Count)
                        throw new PhoneException($"the picker has {only.Items.Count} items");
                    Select(only, number - 1);
                    return;
                }
                if (lists.Count == 1)
                {
                    var items = lists[0].Key.RealizedItems;
                    if (number < 1 || number > items.Count)
                        throw new PhoneException($"the list has {items.Count} items");
                    lists[0].Key.TapItem(items[number - 1].Item);
                    return;
                }
            }
            // "<picker> <item>": the first words name the picker (by x:Name or title).
            var words = arg.Split(' ');
            for (var n = words.Length - 1; n >= 1; n--)
            {
                var target = string.Join(" ", words.Take(n));
                var value = string.Join(" ", words.Skip(n));
                var entry = renderer.TryFind(target, e => e.Element is Picker || e.Element is DatePicker || e.Element is TimePicker);
                if (entry == null)
                    continue;
                switch (entry.Element)
                {
                    case Picker picker:
                        var index = picker.Items.ToList().FindIndex(i => string.Equals(i?.Trim(), value, StringComparison.OrdinalIgnoreCase));
                        if (index < 0 && int.TryParse(value, out var k) && k >= 1 && k <= picker.Items.Count)
                            index = k - 1;
                        if (index < 0)
                            throw new PhoneException($"{target} has no item \"{value}\"; it has: {string.Join(", ", picker.Items)}");
                        Select(picker, index);
                        return;
                    case DatePicker date:
                        if (!DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out var day))
                            throw new PhoneException("not a date: " + value);
                        if (!IsEnabled(date))
                            throw new PhoneException(target + " is disabled");
                        date.Date = day.Date;
                        return;
                    case TimePicker time:
                        if (!DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out var at))
                            throw new PhoneException("not a time: " + value);
                        if (!IsEnabled(time))
                            throw new PhoneException(target + " is disabled");
                        time.Time = at.TimeOfDay;
                        return;
                }
            }
            throw new PhoneException("nothing to pick matches \"" + arg + "\"");
        }

        static void Select(Picker picker, int index)
        {
            if (!IsEnabled(picker))
                throw new PhoneException("the picker is disabled");
            picker.Focus();
            picker.SelectedIndex = index;
            picker.Unfocus();
        }
    }
}
