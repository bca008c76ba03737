// Stand-in for Xamarin.Forms (not served here): the controls' behaviour: events, commands and the user actions
// (SendClicked, SendCompleted, ...) that the phone performs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public partial class GestureElement : Element
    {
        ObservableCollection<IGestureRecognizer> _gestures;

        public IList<IGestureRecognizer> GestureRecognizers => _gestures ?? (_gestures = AdoptingCollection<IGestureRecognizer>());

        internal override IEnumerable<Element> ChildElements
            => _gestures == null ? base.ChildElements : base.ChildElements.Concat(_gestures.OfType<Element>());
    }

    public partial class Label
    {
        void OnTextChanged(object oldValue, object newValue)
        {
            if (newValue != null && FormattedText != null)
                FormattedText = null;
        }

        void OnFormattedTextChanged(object oldValue, object newValue)
        {
            SwapChild((Element)oldValue, (Element)newValue);
        }

        internal override IEnumerable<Element> ChildElements
            => FormattedText == null ? base.ChildElements : base.ChildElements.Concat(new[] { FormattedText });
    }

    [ContentProperty(nameof(Spans))]
    public partial class FormattedString : Element
    {
        readonly ElementCollection<Span> _spans;

        public FormattedString()
        {
            _spans = new ElementCollection<Span>(this);
        }

        public IList<Span> Spans => _spans;

        public static implicit operator FormattedString(string text)
        {
            var formatted = new FormattedString();
            formatted.Spans.Add(new Span { Text = text });
            return formatted;
        }

        public static explicit operator string(FormattedString formatted) => formatted?.ToString();

        public override string ToString() => string.Concat(Spans.Select(s => s.Text));

        internal override IEnumerable<Element> ChildElements => base.ChildElements.Concat(_spans);
    }

    // Buttons and image buttons run their command and raise Clicked when the user taps them (a command that cannot run disables them).
    internal static class ButtonLogic
    {
        public static bool CanClick(VisualElement element, ICommand command, object parameter)
            => element.IsEnabled && (command == null || command.CanExecute(parameter));
    }

    public partial class Button
    {
        public event EventHandler Clicked;
        public event EventHandler Pressed;
        public event EventHandler Released;

        public void SendClicked()
        {
            if (!ButtonLogic.CanClick(this, Command, CommandParameter))
                return;
            // Unlike Xamarin.Forms, whose SendClicked only runs the command and raises Clicked,
            // this stub also raises Pressed and then Released first, so a tap fires all three
            // events in that order.
            Pressed?.Invoke(this, EventArgs.Empty);
            Released?.Invoke(this, EventArgs.Empty);
            Command?.Execute(CommandParameter);
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }

    public partial class ImageButton
    {
        public event EventHandler Clicked;
        public event EventHandler Pressed;
        public event EventHandler Released;

        public void SendClicked()
        {
            if (!ButtonLogic.CanClick(this, Command, CommandParameter))
                return;
            // As with Button here, this stub raises Pressed and Released before the command and
            // Clicked, which Xamarin.Forms' SendClicked does not do; it leaves those events to
            // separate press and release calls.
            Pressed?.Invoke(this, EventArgs.Empty);
            Released?.Invoke(this, EventArgs.Empty);
            Command?.Execute(CommandParameter);
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }

    [TypeConverter(typeof(ImageSourceConverter))]
    public abstract partial class ImageSource : Element
    {
        public virtual bool IsEmpty => false;

        public static ImageSource FromFile(string file) => new FileImageSource { File = file };

        public static ImageSource FromUri(Uri uri) => uri == null ? null : new UriImageSource { Uri = uri };

        public static ImageSource FromStream(Func<Stream> stream) => new StreamImageSource { Stream = t => Task.FromResult(stream()) };

        public static ImageSource FromResource(string resource, Assembly sourceAssembly = null)
            => new StreamImageSource { Stream = t => Task.FromResult((sourceAssembly ?? Assembly.GetCallingAssembly()).GetManifestResourceStream(resource)), Resource = resource };

        public static ImageSource FromResource(string resource, Type resolvingType) => FromResource(resource, resolvingType.GetTypeInfo().Assembly);

        public static implicit operator ImageSource(string source)
            => source == null ? null : (ImageSource)new ImageSourceConverter().ConvertFromInvariantString(source);

        public static implicit operator ImageSource(Uri uri) => FromUri(uri);

        public virtual Task<bool> Cancel() => Task.FromResult(false);
    }

    public sealed partial class FileImageSource : ImageSource
    {
        public static readonly BindableProperty FileProperty = BindableProperty.Create(nameof(File), typeof(string), typeof(FileImageSource), null);

        public override bool IsEmpty => string.IsNullOrEmpty(File);

        public string File
        {
            get => (string)GetValue(FileProperty);
            set => SetValue(FileProperty, value);
        }

        public static implicit operator FileImageSource(string file) => new FileImageSource { File = file };

        public static implicit operator string(FileImageSource file) => file?.File;

        public override string ToString() => File;
    }

    public sealed partial class UriImageSource : ImageSource
    {
        public static readonly BindableProperty UriProperty = BindableProperty.Create(nameof(Uri), typeof(Uri), typeof(UriImageSource), null);

        public override bool IsEmpty => Uri == null;

        [TypeConverter(typeof(UriTypeConverter))]
        public Uri Uri
        {
            get => (Uri)GetValue(UriProperty);
            set => SetValue(UriProperty, value);
        }

        public override string ToString() => Uri?.ToString();
    }

    public partial class StreamImageSource : ImageSource
    {
        public override bool IsEmpty => Stream == null;
        public Func<CancellationToken, Task<Stream>> Stream { get; set; }
        internal string Resource { get; set; }

        public override string ToString() => Resource ?? "stream";
    }

    public partial class FontImageSource : ImageSource
    {
        public static readonly BindableProperty GlyphProperty = BindableProperty.Create(nameof(Glyph), typeof(string), typeof(FontImageSource), null);
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(FontImageSource), Color.Default);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(FontImageSource), null);
        public static readonly BindableProperty SizeProperty = BindableProperty.Create(nameof(Size), typeof(double), typeof(FontImageSource), 30.0);

        public override bool IsEmpty => string.IsNullOrEmpty(Glyph);

        public string Glyph
        {
            get => (string)GetValue(GlyphProperty);
            set => SetValue(GlyphProperty, value);
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }

        [TypeConverter(typeof(FontSizeConverter))]
        public double Size
        {
            get => (double)GetValue(SizeProperty);
            set => SetValue(SizeProperty, value);
        }

        public override string ToString() => Glyph;
    }

    public partial class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string oldTextValue, string newTextValue)
        {
            OldTextValue = oldTextValue;
            NewTextValue = newTextValue;
        }

        public string OldTextValue { get; }
        public string NewTextValue { get; }
    }

    public partial class InputView
    {
        public event EventHandler<TextChangedEventArgs> TextChanged;

        void OnTextChanged(object oldValue, object newValue)
            => TextChanged?.Invoke(this, new TextChangedEventArgs((string)oldValue, (string)newValue));
    }

    public partial class Entry
    {
        public event EventHandler Completed;

        // The user pressed the return key.
        public void SendCompleted()
        {
            if (!IsEnabled)
                return;
            Completed?.Invoke(this, EventArgs.Empty);
            if (ReturnCommand?.CanExecute(ReturnCommandParameter) == true)
                ReturnCommand.Execute(ReturnCommandParameter);
        }
    }

    public partial class SearchBar
    {
        public event EventHandler SearchButtonPressed;

        public void OnSearchButtonPressed()
        {
            if (!IsEnabled)
                return;
            if (SearchCommand?.CanExecute(SearchCommandParameter) == false)
                return;
            SearchCommand?.Execute(SearchCommandParameter);
            SearchButtonPressed?.Invoke(this, EventArgs.Empty);
        }
    }

    public partial class ToggledEventArgs : EventArgs
    {
        public ToggledEventArgs(bool value)
        {
            Value = value;
        }

        public bool Value { get; }
    }

    public partial class Switch
    {
        public event EventHandler<ToggledEventArgs> Toggled;

        void OnToggledChanged(object oldValue, object newValue) => Toggled?.Invoke(this, new ToggledEventArgs((bool)newValue));
    }

    public partial class CheckedChangedEventArgs : EventArgs
    {
        public CheckedChangedEventArgs(bool value)
        {
            Value = value;
        }

        public bool Value { get; }
    }

    public partial class CheckBox
    {
        public event EventHandler<CheckedChangedEventArgs> CheckedChanged;

        void OnCheckedChanged(object oldValue, object newValue) => CheckedChanged?.Invoke(this, new CheckedChangedEventArgs((bool)newValue));
    }

    public partial class RadioButton
    {
        public event EventHandler<CheckedChangedEventArgs> CheckedChanged;

        void OnCheckedChanged(object oldValue, object newValue)
        {
            if ((bool)newValue && Parent != null)
            {
                // Checking one radio button unchecks the others of its group.
                var scope = GroupName != null ? Parent.Ancestors().LastOrDefault() ?? Parent : Parent;
                foreach (var other in scope.Descendants().OfType<RadioButton>().Where(r => r != this && r.GroupName == GroupName && r.IsChecked))
                {
                    if (GroupName != null || other.Parent == Parent)
                        other.IsChecked = false;
                }
            }
            CheckedChanged?.Invoke(this, new CheckedChangedEventArgs((bool)newValue));
        }

        internal override IEnumerable<Element> ChildElements
            => Content is Element e ? base.ChildElements.Concat(new[] { e }) : base.ChildElements;
    }

    public partial class ValueChangedEventArgs : EventArgs
    {
        public ValueChangedEventArgs(double oldValue, double newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public double OldValue { get; }
        public double NewValue { get; }
    }

    public partial class DateChangedEventArgs : EventArgs
    {
        public DateChangedEventArgs(DateTime oldDate, DateTime newDate)
        {
            OldDate = oldDate;
            NewDate = newDate;
        }

        public DateTime OldDate { get; }
        public DateTime NewDate { get; }
    }

    public partial class DatePicker
    {
        public event EventHandler<DateChangedEventArgs> DateSelected;

        void OnDateChanged(object oldValue, object newValue) => DateSelected?.Invoke(this, new DateChangedEventArgs((DateTime)oldValue, (DateTime)newValue));
    }

    public partial class TimePicker
    {
        void OnTimeChanged(object oldValue, object newValue)
        {
        }
    }

    public partial class Picker
    {
        readonly ObservableCollection<string> _items = new ObservableCollection<string>();
        BindingBase _itemDisplayBinding;
        bool _resetting;

        public Picker()
        {
            _items.CollectionChanged += (s, e) =>
            {
                if (_resetting || ItemsSource != null)
                    return;
                ClampSelectedIndex();
            };
        }

        public IList<string> Items => _items;

        public BindingBase ItemDisplayBinding
        {
            get => _itemDisplayBinding;
            set
            {
                _itemDisplayBinding = value;
                ResetItems();
            }
        }

        public event EventHandler SelectedIndexChanged;

        void OnItemsSourceChanged(object oldValue, object newValue)
        {
            if (oldValue is INotifyCollectionChanged oldIncc)
                oldIncc.CollectionChanged -= OnCollectionChanged;
            if (newValue is INotifyCollectionChanged incc)
                incc.CollectionChanged += OnCollectionChanged;
            ResetItems();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => ResetItems();

        void ResetItems()
        {
            if (ItemsSource == null)
                return;
            _resetting = true;
            _items.Clear();
            foreach (var item in ItemsSource)
                _items.Add(GetDisplayMember(item));
            _resetting = false;
            var selected = SelectedItem;
            if (selected != null && ItemsSource.Contains(selected))
                SelectedIndex = ItemsSource.IndexOf(selected);
            else
                ClampSelectedIndex();
        }

        void ClampSelectedIndex()
        {
            var count = ItemsSource?.Count ?? _items.Count;
            var index = SelectedIndex;
            if (index >= count)
                index = count - 1;
            if (index != SelectedIndex)
                SelectedIndex = index;
            else
                UpdateSelectedItem();
        }

        internal string GetDisplayMember(object item)
        {
            if (item == null)
                return null;
            if (_itemDisplayBinding is Binding binding && !string.IsNullOrEmpty(binding.Path))
            {
                object value = item;
                foreach (var part in binding.Path.Split('.'))
                {
                    if (value == null)
                        break;
                    value = PathBindingExpression.FindProperty(value.GetType(), part)?.GetValue(value);
                }
                if (binding.Converter != null)
                    value = binding.Converter.Convert(value, typeof(string), binding.ConverterParameter, System.Globalization.CultureInfo.CurrentUICulture);
                if (binding.StringFormat != null && value != null)
                    return string.Format(binding.StringFormat, value);
                return value?.ToString();
            }
            return item.ToString();
        }

        void OnSelectedIndexChanged(object oldValue, object newValue)
        {
            UpdateSelectedItem();
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
        }

        void UpdateSelectedItem()
        {
            var index = SelectedIndex;
            if (index < 0)
            {
                SelectedItem = null;
                return;
            }
            if (ItemsSource != null)
                SelectedItem = index < ItemsSource.Count ? ItemsSource[index] : null;
            else
                SelectedItem = index < _items.Count ? _items[index] : null;
        }

        void OnSelectedItemChanged(object oldValue, object newValue)
        {
            if (ItemsSource != null)
                SelectedIndex = newValue == null ? -1 : ItemsSource.IndexOf(newValue);
            else
                SelectedIndex = newValue == null ? -1 : _items.IndexOf(newValue as string);
        }
    }

    [TypeConverter(typeof(WebViewSourceTypeConverter))]
    public abstract partial class WebViewSource : BindableObject
    {
        public static implicit operator WebViewSource(string url) => new UrlWebViewSource { Url = url };
        public static implicit operator WebViewSource(Uri url) => new UrlWebViewSource { Url = url?.AbsoluteUri };
    }

    public partial class UrlWebViewSource : WebViewSource
    {
        public static readonly BindableProperty UrlProperty = BindableProperty.Create(nameof(Url), typeof(string), typeof(UrlWebViewSource), null);

        public string Url
        {
            get => (string)GetValue(UrlProperty);
            set => SetValue(UrlProperty, value);
        }
    }

    public enum WebNavigationEvent
    {
        Back = 1,
        Forward,
        NewPage,
        Refresh
    }

    public enum WebNavigationResult
    {
        Success = 1,
        Cancel,
        Timeout,
        Failure
    }

    public partial class WebNavigationEventArgs : EventArgs
    {
        protected WebNavigationEventArgs(WebNavigationEvent navigationEvent, WebViewSource source, string url)
        {
            NavigationEvent = navigationEvent;
            Source = source;
            Url = url;
        }

        public WebNavigationEvent NavigationEvent { get; }
        public WebViewSource Source { get; }
        public string Url { get; }
    }

    public partial class WebNavigatingEventArgs : WebNavigationEventArgs
    {
        public WebNavigatingEventArgs(WebNavigationEvent navigationEvent, WebViewSource source, string url) : base(navigationEvent, source, url)
        {
        }

        public bool Cancel { get; set; }
    }

    public partial class WebNavigatedEventArgs : WebNavigationEventArgs
    {
        public WebNavigatedEventArgs(WebNavigationEvent navigationEvent, WebViewSource source, string url, WebNavigationResult result) : base(navigationEvent, source, url)
        {
            Result = result;
        }

        public WebNavigationResult Result { get; }
    }

    public partial class WebView
    {
        public WebView()
        {
            PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(Source) && Source != null)
                    Internals.MainThreadDispatcher.Post(() => Load(Source, WebNavigationEvent.NewPage));
            };
        }

        public event EventHandler<WebNavigatingEventArgs> Navigating;
        public event EventHandler<WebNavigatedEventArgs> Navigated;
        public event EventHandler ReloadRequested;

        // The stand-in has no browser engine: a page "loads" at once, with the usual events.
        void Load(WebViewSource source, WebNavigationEvent kind)
        {
            var url = (source as UrlWebViewSource)?.Url;
            var navigating = new WebNavigatingEventArgs(kind, source, url);
            Navigating?.Invoke(this, navigating);
            Navigated?.Invoke(this, new WebNavigatedEventArgs(kind, source, url, navigating.Cancel ? WebNavigationResult.Cancel : WebNavigationResult.Success));
        }

        public void Reload()
        {
            ReloadRequested?.Invoke(this, EventArgs.Empty);
            if (Source != null)
                Load(Source, WebNavigationEvent.Refresh);
        }
    }
}
