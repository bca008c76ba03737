// Stand-in for Xamarin.Forms (not served here): the phone's renderer: the current page as text, one line per visible element.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Phone
{
    // Custom controls (of other stand-ins) may tell the phone what to show for them.
    public interface IPhoneRenderable
    {
        // The line shown for the element (null: none); its children are still shown.
        string PhoneText { get; }
    }

    internal enum EntryKind
    {
        Element,
        Tab,
        ToolbarItem,
        DialogButton
    }

    internal sealed class ScreenEntry
    {
        public Element Element;
        public EntryKind Kind;
        public string Line;
        public string MatchText;
        public int Depth;
        public bool Shown = true;
        public IItemsHost Host;
        public object Item;
        public Element ItemRoot;
        public readonly List<string> Names = new List<string>();
    }

    internal sealed class ScreenRenderer
    {
        readonly Phone _phone;
        readonly List<ScreenEntry> _entries = new List<ScreenEntry>();
        readonly Dictionary<object, List<string>> _names = new Dictionary<object, List<string>>();
        Page _page;

        public ScreenRenderer(Phone phone)
        {
            _phone = phone;
            Build();
        }

        public IReadOnlyList<ScreenEntry> Entries => _entries;

        void Build()
        {
            _page = _phone.ScreenRoot();
            if (_page == null)
                return;
            CollectNames(_page);
            foreach (var item in _page.ToolbarItems)
                Add(new ScreenEntry { Element = item, Kind = EntryKind.ToolbarItem, Line = "[" + item.Text + "]", MatchText = item.Text });
            var titleView = Shell.GetTitleView(_page) ?? NavigationPage.GetTitleView(_page);
            if (titleView != null)
                Walk(titleView, 0, null, null, null);
            Walk(_page, 0, null, null, null);
            // Popups above it that let input through (e.g. notifications) show over it, each with a header line.
            var popups = PopupHost.Stack.ToList();
            foreach (var overlay in popups.Skip(popups.IndexOf(_page) + 1))
            {
                CollectNames(overlay);
                var header = Add(new ScreenEntry { Element = overlay, Line = "-- popup: " + (string.IsNullOrWhiteSpace(overlay.Title) ? overlay.GetType().Name : overlay.Title) + " --" });
                var start = _entries.Count;
                Walk(overlay, 0, null, null, null);
                header.Shown = _entries.Skip(start).Any(x => x.Shown);
            }
            var shell = _phone.App.MainPage as Shell;
            if (shell != null && _page == shell.CurrentPage && PopupHost.TopOpaque == null && _phone.App.ModalStack.Count == 0 && Shell.GetEffectiveValue<bool>(_page, Shell.TabBarIsVisibleProperty))
            {
                var item = shell.CurrentItem;
                var tabs = item?.Items.SelectMany(s => s.Items.Count > 1 ? s.Items.Select(c => (BaseShellItem)c) : new BaseShellItem[] { s }).ToList();
                if (tabs != null && tabs.Count > 1)
                {
                    foreach (var tab in tabs)
                    {
                        var current = tab == item.CurrentItem || tab == item.CurrentItem?.CurrentItem && item.CurrentItem.Items.Count > 1;
                        Add(new ScreenEntry { Element = tab, Kind = EntryKind.Tab, Line = current ? "*" + tab.Title + "*" : tab.Title, MatchText = tab.Title, Shown = false });
                    }
                }
            }
        }

        void CollectNames(Element root)
        {
            foreach (var e in new[] { root }.Concat(root.Descendants()))
            {
                if (NameScope.GetNameScope(e) is NameScope scope)
                {
                    foreach (var pair in scope.Names)
                    {
                        if (pair.Value == null)
                            continue;
                        if (!_names.TryGetValue(pair.Value, out var list))
                            _names[pair.Value] = list = new List<string>();
                        if (!list.Contains(pair.Key))
                            list.Add(pair.Key);
                    }
                }
            }
        }

        ScreenEntry Add(ScreenEntry entry)
        {
            if (_names.TryGetValue(entry.Element, out var names))
                entry.Names.AddRange(names);
            if (!string.IsNullOrEmpty(entry.Element.StyleId) && !entry.Names.Contains(entry.Element.StyleId))
                entry.Names.Add(entry.Element.StyleId);
            _entries.Add(entry);
            return entry;
        }

        ScreenEntry AddElement(Element e, string line, string match, int depth, IItemsHost host, object item, Element itemRoot, bool shown = true)
            => Add(new ScreenEntry { Element = e, Line = line, MatchText = match, Depth = depth, Host = host, Item = item, ItemRoot = itemRoot, Shown = shown && line != null });

        static string Transform(string text, TextTransform transform)
        {
            if (text == null)
                return null;
            switch (transform)
            {
                case TextTransform.Uppercase: return text.ToUpper(CultureInfo.CurrentCulture);
                case TextTransform.Lowercase: return text.ToLower(CultureInfo.CurrentCulture);
                default: return text;
            }
        }

        string NameOf(Element e)
        {
            if (_names.TryGetValue(e, out var names) && names.Count > 0)
                return names[0];
            return string.IsNullOrEmpty(e.StyleId) ? null : e.StyleId;
        }

        internal static string SourceName(object source)
        {
            var text = source?.ToString();
            if (string.IsNullOrEmpty(text))
                return null;
            var slash = text.LastIndexOfAny(new[] { '/', '\\' });
            if (slash >= 0)
                text = text.Substring(slash + 1);
            var dot = text.LastIndexOf('.');
            return dot > 0 ? text.Substring(0, dot) : text.Length > 0 ? text : null;
        }

        // The text of the label just before an unnamed switch or check box in the same layout (what a user reads as its name).
        string NeighbourText(Element e)
        {
            var label = _entries.LastOrDefault(x => x.Shown && x.Element is Label && x.Element.Parent == e.Parent);
            return label?.MatchText;
        }

        static bool HasTap(Element e) => (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().Any() == true;

        static string OneLine(string text) => text?.Replace("\r\n", " / ").Replace('\n', ' ').Replace('\r', ' ').Trim();

        void Walk(Element e, int depth, IItemsHost host, object item, Element itemRoot)
        {
            if (e == null)
                return;
            // Opacity 0 hides the element here just as IsVisible false does. In Xamarin.Forms a
            // fully transparent view still takes its place in the layout.
            if (e is VisualElement v && (!v.IsVisible || v.Opacity <= 0))
                return;
            var before = _entries.Count;
            var name = NameOf(e);
            switch (e)
            {
                case Label label:
                    var raw = label.FormattedText?.ToString() ?? label.Text;
                    // HTML text is flattened here: each tag becomes a space and entities are
                    // decoded, so no formatting or line breaks from the markup survive.
                    // Xamarin.Forms instead hands the markup to the platform to render.
                    if (label.TextType == TextType.Html && raw != null)
                        raw = System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(raw, "<[^>]+>", " "));
                    var text = Transform(OneLine(raw), label.TextTransform);
                    var show = !string.IsNullOrWhiteSpace(text);
                    AddElement(e, show ? (HasTap(e) || label.FormattedText?.Spans.Any(s => s.GestureRecognizers.Count > 0) == true ? "[" + text + "]" : text) : null, text, depth, host, item, itemRoot);
                    return;
                case Button button:
                    var caption = Transform(OneLine(button.Text), button.TextTransform) ?? name ?? SourceName(button.ImageSource) ?? "button";
                    AddElement(e, "[" + caption + "]" + (button.IsEnabled ? "" : " (disabled)"), caption, depth, host, item, itemRoot);
                    return;
                case ImageButton imageButton:
                    var label2 = name ?? SourceName(imageButton.Source) ?? "image button";
                    AddElement(e, "[" + label2 + "]" + (imageButton.IsEnabled ? "" : " (disabled)"), SourceName(imageButton.Source) ?? label2, depth, host, item, itemRoot);
                    return;
                case Image image:
                    var source = SourceName(image.Source);
                    AddElement(e, HasTap(e) ? "[" + (name ?? source ?? "image") + "]" : null, source, depth, host, item, itemRoot);
                    return;
                case Entry entry:
                    // A field with neither placeholder nor name is known by the text it shows.
                    AddElement(e, $"[entry {entry.Placeholder ?? name}: {(entry.IsPassword && !string.IsNullOrEmpty(entry.Text) ? new string('*', entry.Text.Length) : entry.Text)}]",
                        string.IsNullOrEmpty(entry.Placeholder) && name == null && !entry.IsPassword ? entry.Text : entry.Placeholder, depth, host, item, itemRoot);
                    return;
                case SearchBar search:
                    // A search field with neither placeholder nor name is known by the word it is printed with.
                    AddElement(e, $"[search {search.Placeholder ?? name}: {search.Text}]", search.Placeholder ?? (name == null ? "search" : null), depth, host, item, itemRoot);
                    return;
                case Switch sw:
                    var switchName = name ?? NeighbourText(e);
                    AddElement(e, $"[switch {switchName}: {(sw.IsToggled ? "on" : "off")}]", switchName, depth, host, item, itemRoot);
                    return;
                case CheckBox check:
                    var checkName = name ?? NeighbourText(e);
                    AddElement(e, $"[{(check.IsChecked ? "x" : " ")}] {checkName}", checkName, depth, host, item, itemRoot);
                    return;
                case RadioButton radio:
                    var content = radio.Content is View ? null : radio.Content?.ToString();
                    AddElement(e, $"({(radio.IsChecked ? "o" : " ")}) {content ?? name}", content, depth, host, item, itemRoot);
                    if (radio.Content is View radioView)
                        Walk(radioView, depth, host, item, itemRoot);
                    return;
                case Picker picker:
                    var selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "";
                    AddElement(e, $"[picker {picker.Title ?? name}: {selected}]", picker.Title, depth, host, item, itemRoot);
                    return;
                case DatePicker date:
                    // An unnamed date or time picker is known as "date" / "time".
                    AddElement(e, $"[date {name}: {date.Date.ToString(date.Format, CultureInfo.CurrentCulture)}]", name ?? "date", depth, host, item, itemRoot);
                    return;
                case TimePicker time:
                    AddElement(e, $"[time {name}: {DateTime.Today.Add(time.Time).ToString(time.Format, CultureInfo.CurrentCulture)}]", name ?? "time", depth, host, item, itemRoot);
                    return;
                case ActivityIndicator busy:
                    AddElement(e, busy.IsRunning ? "(busy)" : null, name, depth, host, item, itemRoot);
                    return;
                case ProgressBar progress:
                    AddElement(e, $"(progress {progress.Progress:P0})", name, depth, host, item, itemRoot);
                    return;
                case WebView web:
                    // Only a URL source is shown. An HtmlWebViewSource gives an empty address and
                    // its markup is not rendered, unlike Xamarin.Forms, which displays that HTML.
                    var url = (web.Source as UrlWebViewSource)?.Url;
                    AddElement(e, $"(web: {url})", name, depth, host, item, itemRoot);
                    return;
                case CarouselView carousel:
                    var items = carousel.RealizedItems;
                    AddElement(e, items.Count > 0 ? $"(carousel {carousel.Position + 1}/{items.Count})" : null, name, depth, host, item, itemRoot);
                    if (carousel.Position >= 0 && carousel.Position < items.Count)
                        WalkItem(carousel, items[carousel.Position], depth + 1);
                    else if (items.Count == 0)
                        WalkEmpty(carousel.EmptyView, depth, host, item, itemRoot);
                    return;
                case ItemsView itemsView:
                    AddElement(e, null, name, depth, host, item, itemRoot);
                    var structured = itemsView as StructuredItemsView;
                    WalkEmpty(structured?.Header, depth, host, item, itemRoot);
                    foreach (var realized in itemsView.RealizedItems)
                        WalkItem(itemsView, realized, depth + 1);
                    if (itemsView.RealizedItems.Count == 0)
                        WalkEmpty(itemsView.EmptyView, depth, host, item, itemRoot);
                    WalkEmpty(structured?.Footer, depth, host, item, itemRoot);
                    return;
                case ListView list:
                    AddElement(e, null, name, depth, host, item, itemRoot);
                    WalkEmpty(list.Header, depth, host, item, itemRoot);
                    foreach (var realized in list.RealizedItems)
                        WalkItem(list, realized, depth + 1);
                    WalkEmpty(list.Footer, depth, host, item, itemRoot);
                    return;
            }
            if (e is IPhoneRenderable renderable)
                AddElement(e, renderable.PhoneText, renderable.PhoneText, depth, host, item, itemRoot);
            else
                AddElement(e, null, name, depth, host, item, itemRoot, false);
            if (e is IItemsHost otherHost)
            {
                foreach (var realized in otherHost.RealizedItems)
                    WalkItem(otherHost, realized, depth + 1);
                return;
            }
            IEnumerable<Element> children = e.ChildElements;
            if (e is Grid)
                children = children.OfType<View>().OrderBy(Grid.GetRow).ThenBy(Grid.GetColumn).ToList();
            foreach (var child in children)
            {
                if (child is View || child is Cell)
                    Walk(child, depth, host, item, itemRoot);
            }
            // A tappable container with nothing to read inside shows as a button of its own, and is tapped by what it shows.
            if (HasTap(e) && !_entries.Skip(before).Any(x => x.Shown))
            {
                _entries[before].Line = "[" + (name ?? "tap") + "]";
                _entries[before].MatchText = name ?? "tap";
            }
            _entries[before].Shown = _entries[before].Line != null;
        }

        void WalkEmpty(object content, int depth, IItemsHost host, object item, Element itemRoot)
        {
            if (content is View view)
                Walk(view, depth, host, item, itemRoot);
            else if (content is string text && !string.IsNullOrWhiteSpace(text))
                _entries.Add(new ScreenEntry { Element = _page, Line = text, MatchText = text, Depth = depth });
        }

        void WalkItem(IItemsHost host, RealizedItem realized, int depth)
        {
            var start = _entries.Count;
            var view = realized.View;
            if (view is ViewCell cell)
                Walk(cell.View, depth, host, realized.Item, cell);
            else
                Walk(view, depth, host, realized.Item, view);
            var firstShown = _entries.Skip(start).FirstOrDefault(x => x.Shown);
            // A row whose template hides its parts (or the whole row) takes no line.
            var rowView = (view as ViewCell)?.View ?? view;
            if (firstShown == null && rowView != null && new[] { rowView }.Concat(rowView.Descendants()).OfType<VisualElement>().Any(e => !e.IsVisible))
                return;
            if (firstShown == null)
            {
                var text = OneLine(realized.Item?.ToString());
                AddElement(view, text, text, depth, host, realized.Item, view);
                firstShown = _entries.Last();
            }
            firstShown.Line = "- " + firstShown.Line;
        }

        public string Render(bool takeNotices)
        {
            var sb = new StringBuilder();
            foreach (var notice in takeNotices ? Phone.TakeNotices() : new List<string>())
                sb.AppendLine("(" + notice + ")");
            if (_page == null)
            {
                sb.AppendLine("== (no page) ==");
            }
            else
            {
                var popup = PopupHost.Stack.Contains(_page);
                var modal = _phone.App.ModalStack.Count > 0 && !popup;
                var title = string.IsNullOrWhiteSpace(_page.Title) ? _page.GetType().Name : _page.Title;
                sb.AppendLine("== " + (popup ? "popup: " : modal ? "modal: " : "") + title + (_page.IsBusy ? " (busy)" : "") + " ==");
                var toolbar = _entries.Where(x => x.Kind == EntryKind.ToolbarItem).ToList();
                if (toolbar.Count > 0)
                    sb.AppendLine("toolbar: " + string.Join(" ", toolbar.Select(x => x.Line)));
                foreach (var entry in _entries.Where(x => x.Shown && x.Kind == EntryKind.Element))
                    sb.AppendLine(new string(' ', entry.Depth * 2) + entry.Line);
                var tabs = _entries.Where(x => x.Kind == EntryKind.Tab).ToList();
                if (tabs.Count > 0)
                    sb.AppendLine("tabs: " + string.Join(" | ", tabs.Select(x => x.Line)));
            }
            var dialog = PhoneDialog.Current;
            if (dialog != null)
            {
                var kind = dialog.Kind == PhoneDialogKind.Alert ? "alert" : dialog.Kind == PhoneDialogKind.ActionSheet ? "action sheet" : "prompt";
                sb.AppendLine("-- " + kind + (string.IsNullOrEmpty(dialog.Title) ? "" : ": " + OneLine(dialog.Title)) + " --");
                if (!string.IsNullOrEmpty(dialog.Message))
                    sb.AppendLine(dialog.Message.Trim());
                if (dialog.Kind == PhoneDialogKind.Prompt)
                    sb.AppendLine($"[text {dialog.Placeholder}: {dialog.InitialValue}] (answer <text>, or answer {dialog.Cancel})");
                sb.AppendLine(string.Join(" ", dialog.Choices.Select(c => "[" + c + "]")));
            }
            return sb.ToString().TrimEnd();
        }

        public ScreenEntry TryFind(string target, Func<ScreenEntry, bool> filter)
        {
            target = (target ?? "").Trim();
            var nth = 1;
            var hash = target.LastIndexOf(" #", StringComparison.Ordinal);
            if (hash > 0 && int.TryParse(target.Substring(hash + 2), out var n) && n > 0)
            {
                nth = n;
                target = target.Substring(0, hash).Trim();
            }
            if (target.Length == 0)
                return null;
            var candidates = _entries.Where(x => filter(x)).ToList();
            bool Eq(string a) => a != null && string.Equals(a.Trim(), target, StringComparison.OrdinalIgnoreCase);
            var ranks = new Func<ScreenEntry, bool>[]
            {
                x => x.Names.Any(Eq),
                x => Eq(x.MatchText) && (x.Shown || x.Kind == EntryKind.Tab),
                x => Eq(x.MatchText),
                x => x.Shown && x.MatchText != null && x.MatchText.IndexOf(target, StringComparison.OrdinalIgnoreCase) >= 0
            };
            foreach (var rank in ranks)
            {
                var matches = candidates.Where(rank).ToList();
                if (matches.Count >= nth)
                    return matches[nth - 1];
            }
            return null;
        }

        public ScreenEntry Find(string target, Func<ScreenEntry, bool> filter)
            => TryFind(target, filter) ?? throw new PhoneException("nothing on screen matches \"" + target + "\"");
    }
}
