// Stand-in for Xamarin.Forms (not served here): the element tree (Element, NavigableElement, VisualElement, View),
// ResourceDictionary and the extension methods on bindable objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public abstract partial class Element : BindableObject
    {
        Element _parent;
        IList<Effect> _effects;

        public Guid Id { get; } = Guid.NewGuid();
        public string StyleId { get; set; }

        public Element Parent
        {
            get => _parent;
            set
            {
                if (_parent == value)
                    return;
                OnPropertyChanging(nameof(Parent));
                _parent = value;
                OnParentSet();
                OnPropertyChanged(nameof(Parent));
            }
        }

        public IList<Effect> Effects
        {
            get
            {
                if (_effects == null)
                {
                    var list = new ObservableCollection<Effect>();
                    list.CollectionChanged += (s, e) =>
                    {
                        foreach (Effect effect in e.OldItems ?? new Effect[0])
                            effect.DetachFrom(this);
                        foreach (Effect effect in e.NewItems ?? new Effect[0])
                            effect.AttachTo(this);
                    };
                    _effects = list;
                }
                return _effects;
            }
        }

        public IReadOnlyList<Element> LogicalChildren => ChildElements.ToList();

        // Every element held by this one: layout children, content, gesture recognizers, spans, realised list items...
        internal virtual IEnumerable<Element> ChildElements => Enumerable.Empty<Element>();

        public event EventHandler<ElementEventArgs> ChildAdded;
        public event EventHandler<ElementEventArgs> ChildRemoved;

        protected virtual void OnParentSet()
        {
            if (_parent != null)
                SetInheritedBindingContext(this, _parent.BindingContext);
            EnvironmentChanged();
        }

        protected virtual void OnChildAdded(Element child)
        {
            child.Parent = this;
            ChildAdded?.Invoke(this, new ElementEventArgs(child));
        }

        protected virtual void OnChildRemoved(Element child)
        {
            if (child.Parent == this)
                child.Parent = null;
            ChildRemoved?.Invoke(this, new ElementEventArgs(child));
        }

        internal void AddChild(Element child)
        {
            if (child != null)
                OnChildAdded(child);
        }

        internal void RemoveChild(Element child)
        {
            if (child != null)
                OnChildRemoved(child);
        }

        // A list whose items that are elements become this element's children (gesture recognizers).
        internal ObservableCollection<T> AdoptingCollection<T>()
        {
            var list = new ObservableCollection<T>();
            list.CollectionChanged += (s, e) =>
            {
                foreach (var old in (e.OldItems ?? new object[0]).OfType<Element>())
                    RemoveChild(old);
                foreach (var added in (e.NewItems ?? new object[0]).OfType<Element>())
                    AddChild(added);
            };
            return list;
        }

        protected override void OnBindingContextChanged()
        {
            var context = BindingContext;
            foreach (var child in ChildElements.ToList())
            {
                if (child != null)
                    SetInheritedBindingContext(child, context);
            }
            base.OnBindingContextChanged();
        }

        // The tree or the resources around this element changed: look up dynamic resources, implicit styles and
        // ancestor-relative bindings again, here and below.
        internal void EnvironmentChanged()
        {
            ResolveDynamicResources();
            OnEnvironmentChanged();
            ReapplyRelativeBindings();
            foreach (var child in ChildElements.ToList())
                child?.EnvironmentChanged();
        }

        internal virtual void OnEnvironmentChanged()
        {
        }

        internal override bool TryFindResource(string key, out object value) => ResourceLookup.TryGetResource(this, key, out value);

        public object FindByName(string name)
        {
            var scope = GetNameScope();
            if (scope == null)
                throw new InvalidOperationException("this element is not in a namescope");
            return scope.FindByName(name);
        }

        internal INameScope GetNameScope()
        {
            for (var e = this; e != null; e = e.Parent)
            {
                var scope = NameScope.GetNameScope(e);
                if (scope != null)
                    return scope;
            }
            return null;
        }

        internal IEnumerable<Element> Ancestors()
        {
            for (var e = Parent; e != null; e = e.Parent)
                yield return e;
        }

        internal IEnumerable<Element> Descendants()
        {
            foreach (var child in ChildElements.ToList())
            {
                if (child == null)
                    continue;
                yield return child;
                foreach (var d in child.Descendants())
                    yield return d;
            }
        }
    }

    public partial class ElementEventArgs : EventArgs
    {
        public ElementEventArgs(Element element)
        {
            Element = element;
        }

        public Element Element { get; }
    }

    // Elements that take styles and navigation: visual elements and the Shell's items.
    public abstract partial class NavigableElement : Element
    {
        public static readonly BindableProperty StyleProperty = BindableProperty.Create(nameof(Style), typeof(Style), typeof(NavigableElement), null,
            propertyChanged: (b, o, n) => ((NavigableElement)b).RefreshStyles());

        static readonly BindableProperty NavigationProperty = BindableProperty.Create(nameof(Navigation), typeof(INavigation), typeof(NavigableElement), null);

        IList<string> _styleClass;
        List<Style> _appliedStyles = new List<Style>();

        public Style Style
        {
            get => (Style)GetValue(StyleProperty);
            set => SetValue(StyleProperty, value);
        }

        [TypeConverter(typeof(ListStringTypeConverter))]
        public IList<string> StyleClass
        {
            get => _styleClass ?? (_styleClass = new List<string>());
            set
            {
                _styleClass = value;
                RefreshStyles();
            }
        }

        [TypeConverter(typeof(ListStringTypeConverter))]
        public IList<string> @class
        {
            get => StyleClass;
            set => StyleClass = value;
        }

        public INavigation Navigation
        {
            get
            {
                var own = (INavigation)GetValue(NavigationProperty);
                if (own != null)
                    return own;
                for (var e = Parent; e != null; e = e.Parent)
                {
                    if (e is NavigableElement n && n.GetValue(NavigationProperty) is INavigation found)
                        return found;
                }
                return Application.Current?.NavigationProxy ?? NavigationProxy.Detached;
            }
        }

        internal void SetNavigation(INavigation navigation) => SetValue(NavigationProperty, navigation);

        internal override void OnEnvironmentChanged()
        {
            base.OnEnvironmentChanged();
            RefreshStyles();
        }

        internal void RefreshStyles()
        {
            var wanted = new List<Style>();
            var explicitStyle = Style;
            if (explicitStyle == null && ResourceDictionary.ImplicitStyleCount > 0)
            {
                var implicitStyle = FindImplicitStyle();
                if (implicitStyle != null)
                    wanted.Add(implicitStyle);
            }
            if (_styleClass != null && _styleClass.Count > 0)
            {
                foreach (var name in _styleClass)
                {
                    if (TryFindResource(Style.StyleClassPrefix + name, out var found) && found is IEnumerable<Style> classStyles)
                        wanted.AddRange(classStyles.Where(s => s.TargetType == null || s.TargetType.IsInstanceOfType(this)));
                }
            }
            if (explicitStyle != null)
                wanted.Add(explicitStyle);
            if (wanted.SequenceEqual(_appliedStyles))
                return;
            foreach (var style in Enumerable.Reverse(_appliedStyles))
                style.UnApply(this);
            _appliedStyles = wanted;
            foreach (var style in wanted)
                style.Apply(this);
        }

        Style FindImplicitStyle()
        {
            for (var type = GetType(); type != null && type != typeof(BindableObject); type = type.BaseType)
            {
                if (TryFindResource(type.FullName, out var found) && found is Style style)
                {
                    if (type == GetType() || style.ApplyToDerivedTypes)
                        return style;
                }
            }
            return null;
        }
    }

    public partial class VisualElement : NavigableElement, IResourcesProvider
    {
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(VisualElement), Color.Default);
        public static readonly BindableProperty BackgroundProperty = BindableProperty.Create(nameof(Background), typeof(Brush), typeof(VisualElement), null);
        public static readonly BindableProperty OpacityProperty = BindableProperty.Create(nameof(Opacity), typeof(double), typeof(VisualElement), 1.0);
        public static readonly BindableProperty WidthRequestProperty = BindableProperty.Create(nameof(WidthRequest), typeof(double), typeof(VisualElement), -1.0);
        public static readonly BindableProperty HeightRequestProperty = BindableProperty.Create(nameof(HeightRequest), typeof(double), typeof(VisualElement), -1.0);
        public static readonly BindableProperty MinimumWidthRequestProperty = BindableProperty.Create(nameof(MinimumWidthRequest), typeof(double), typeof(VisualElement), -1.0);
        public static readonly BindableProperty MinimumHeightRequestProperty = BindableProperty.Create(nameof(MinimumHeightRequest), typeof(double), typeof(VisualElement), -1.0);
        public static readonly BindableProperty TranslationXProperty = BindableProperty.Create(nameof(TranslationX), typeof(double), typeof(VisualElement), 0.0);
        public static readonly BindableProperty TranslationYProperty = BindableProperty.Create(nameof(TranslationY), typeof(double), typeof(VisualElement), 0.0);
        public static readonly BindableProperty ScaleProperty = BindableProperty.Create(nameof(Scale), typeof(double), typeof(VisualElement), 1.0);
        public static readonly BindableProperty RotationProperty = BindableProperty.Create(nameof(Rotation), typeof(double), typeof(VisualElement), 0.0);
        public static readonly BindableProperty InputTransparentProperty = BindableProperty.Create(nameof(InputTransparent), typeof(bool), typeof(VisualElement), false);
        public static readonly BindableProperty FlowDirectionProperty = BindableProperty.Create(nameof(FlowDirection), typeof(FlowDirection), typeof(VisualElement), FlowDirection.MatchParent);
        public static readonly BindableProperty IsFocusedProperty = BindableProperty.Create(nameof(IsFocused), typeof(bool), typeof(VisualElement), false);

        ResourceDictionary _resources;
        AttachedCollection<Behavior> _behaviors;
        AttachedCollection<TriggerBase> _triggers;

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }

        public bool IsEnabled
        {
            get => (bool)GetValue(IsEnabledProperty);
            set => SetValue(IsEnabledProperty, value);
        }

        public Color BackgroundColor
        {
            get => (Color)GetValue(BackgroundColorProperty);
            set => SetValue(BackgroundColorProperty, value);
        }

        public Brush Background
        {
            get => (Brush)GetValue(BackgroundProperty);
            set => SetValue(BackgroundProperty, value);
        }

        public double Opacity
        {
            get => (double)GetValue(OpacityProperty);
            set => SetValue(OpacityProperty, value);
        }

        public double WidthRequest
        {
            get => (double)GetValue(WidthRequestProperty);
            set => SetValue(WidthRequestProperty, value);
        }

        public double HeightRequest
        {
            get => (double)GetValue(HeightRequestProperty);
            set => SetValue(HeightRequestProperty, value);
        }

        public double MinimumWidthRequest
        {
            get => (double)GetValue(MinimumWidthRequestProperty);
            set => SetValue(MinimumWidthRequestProperty, value);
        }

        public double MinimumHeightRequest
        {
            get => (double)GetValue(MinimumHeightRequestProperty);
            set => SetValue(MinimumHeightRequestProperty, value);
        }

        public double TranslationX
        {
            get => (double)GetValue(TranslationXProperty);
            set => SetValue(TranslationXProperty, value);
        }

        public double TranslationY
        {
            get => (double)GetValue(TranslationYProperty);
            set => SetValue(TranslationYProperty, value);
        }

        public double Scale
        {
            get => (double)GetValue(ScaleProperty);
            set => SetValue(ScaleProperty, value);
        }

        public double Rotation
        {
            get => (double)GetValue(RotationProperty);
            set => SetValue(RotationProperty, value);
        }

        public bool InputTransparent
        {
            get => (bool)GetValue(InputTransparentProperty);
            set => SetValue(InputTransparentProperty, value);
        }

        public FlowDirection FlowDirection
        {
            get => (FlowDirection)GetValue(FlowDirectionProperty);
            set => SetValue(FlowDirectionProperty, value);
        }

        public bool IsFocused => (bool)GetValue(IsFocusedProperty);

        // The stand-in does no layout: sizes stay unset, as before a first layout pass.
        public double Width { get; private set; } = -1;
        public double Height { get; private set; } = -1;
        public double X => 0;
        public double Y => 0;

        public event EventHandler<FocusEventArgs> Focused;
        public event EventHandler<FocusEventArgs> Unfocused;

        /// <summary>
        /// Focus here always returns true and marks the element focused at once, while in
        /// Xamarin.Forms the request goes to the platform and the result says whether focus was
        /// taken.
        /// </summary>
        public bool Focus()
        {
            if (IsFocused)
                return true;
            SetValue(IsFocusedProperty, true);
            Focused?.Invoke(this, new FocusEventArgs(this, true));
            return true;
        }

        public void Unfocus()
        {
            if (!IsFocused)
                return;
            SetValue(IsFocusedProperty, false);
            Unfocused?.Invoke(this, new FocusEventArgs(this, false));
        }

        public ResourceDictionary Resources
        {
            get
            {
                if (_resources == null)
                {
                    _resources = new ResourceDictionary();
                    _resources.ValuesChanged += OnResourcesChanged;
                }
                return _resources;
            }
            set
            {
                if (_resources == value)
                    return;
                if (_resources != null)
                    _resources.ValuesChanged -= OnResourcesChanged;
                _resources = value;
                if (_resources != null)
                    _resources.ValuesChanged += OnResourcesChanged;
                OnResourcesChanged(this, EventArgs.Empty);
            }
        }

        bool IResourcesProvider.IsResourcesCreated => _resources != null;

        void OnResourcesChanged(object sender, EventArgs e) => EnvironmentChanged();

        public IList<Behavior> Behaviors => _behaviors ?? (_behaviors = new AttachedCollection<Behavior>(this));

        public IList<TriggerBase> Triggers => _triggers ?? (_triggers = new AttachedCollection<TriggerBase>(this));
    }

    public partial class FocusEventArgs : EventArgs
    {
        public FocusEventArgs(VisualElement visualElement, bool isFocused)
        {
            VisualElement = visualElement;
            IsFocused = isFocused;
        }

        public VisualElement VisualElement { get; }
        public bool IsFocused { get; }
    }

    public partial class View : VisualElement
    {
        public static readonly BindableProperty HorizontalOptionsProperty = BindableProperty.Create(nameof(HorizontalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
        public static readonly BindableProperty VerticalOptionsProperty = BindableProperty.Create(nameof(VerticalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
        public static readonly BindableProperty MarginProperty = BindableProperty.Create(nameof(Margin), typeof(Thickness), typeof(View), default(Thickness));

        ObservableCollection<IGestureRecognizer> _gestures;

        public LayoutOptions HorizontalOptions
        {
            get => (LayoutOptions)GetValue(HorizontalOptionsProperty);
            set => SetValue(HorizontalOptionsProperty, value);
        }

        public LayoutOptions VerticalOptions
        {
            get => (LayoutOptions)GetValue(VerticalOptionsProperty);
            set => SetValue(VerticalOptionsProperty, value);
        }

        public Thickness Margin
        {
            get => (Thickness)GetValue(MarginProperty);
            set => SetValue(MarginProperty, value);
        }

        public IList<IGestureRecognizer> GestureRecognizers => _gestures ?? (_gestures = AdoptingCollection<IGestureRecognizer>());

        internal override IEnumerable<Element> ChildElements
            => _gestures == null ? base.ChildElements : base.ChildElements.Concat(_gestures.OfType<Element>());
    }

    // A collection that attaches behaviors and triggers to their owner.
    internal sealed class AttachedCollection<T> : ObservableCollection<T> where T : BindableObject, IAttachedObject
    {
        readonly BindableObject _owner;

        public AttachedCollection(BindableObject owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            if (_owner != null)
                item.AttachTo(_owner);
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            if (_owner != null)
                item.DetachFrom(_owner);
        }

        protected override void ClearItems()
        {
            var items = this.ToList();
            base.ClearItems();
            foreach (var item in items.Where(i => _owner != null))
                item.DetachFrom(_owner);
        }

        protected override void SetItem(int index, T item)
        {
            var old = this[index];
            base.SetItem(index, item);
            if (_owner == null)
                return;
            old.DetachFrom(_owner);
            item.AttachTo(_owner);
        }
    }

    public interface IAttachedObject
    {
        void AttachTo(BindableObject bindable);
        void DetachFrom(BindableObject bindable);
    }

    public partial class ResourceDictionary : IDictionary<string, object>, IResourceDictionary
    {
        internal static int ImplicitStyleCount;

        readonly Dictionary<string, object> _inner = new Dictionary<string, object>();
        ObservableCollection<ResourceDictionary> _merged;

        internal event EventHandler ValuesChanged;

        public ICollection<ResourceDictionary> MergedDictionaries
        {
            get
            {
                if (_merged == null)
                {
                    _merged = new ObservableCollection<ResourceDictionary>();
                    _merged.CollectionChanged += (s, e) =>
                    {
                        foreach (ResourceDictionary d in e.OldItems ?? new object[0])
                            d.ValuesChanged -= OnMergedChanged;
                        foreach (ResourceDictionary d in e.NewItems ?? new object[0])
                            d.ValuesChanged += OnMergedChanged;
                        OnValuesChanged();
                    };
                }
                return _merged;
            }
        }

        /// <summary>
        /// This is a plain property in this stub, so setting it loads nothing, while in
        /// Xamarin.Forms setting Source loads the referenced dictionary.
        /// </summary>
        public Uri Source { get; set; }

        void OnMergedChanged(object sender, EventArgs e) => OnValuesChanged();

        void OnValuesChanged() => ValuesChanged?.Invoke(this, EventArgs.Empty);

        public object this[string key]
        {
            get
            {
                if (TryGetValue(key, out var value))
                    return value;
                throw new KeyNotFoundException($"The resource '{key}' is not present in the dictionary.");
            }
            set
            {
                Track(value, _inner.TryGetValue(key, out var old) ? old : null);
                _inner[key] = value;
                OnValuesChanged();
            }
        }

        static void Track(object added, object removed)
        {
            if (added is Style || added is IList<Style>)
                ImplicitStyleCount++;
            if (removed is Style || removed is IList<Style>)
                ImplicitStyleCount--;
        }

        public void Add(string key, object value)
        {
            if (_inner.ContainsKey(key))
                throw new ArgumentException($"A resource with the key '{key}' is already present in the ResourceDictionary.");
            Track(value, null);
            _inner.Add(key, value);
            OnValuesChanged();
        }

        // An implicit style (no key) is stored under its target type's full name; a class style under its class.
        public void Add(Style style)
        {
            if (!string.IsNullOrEmpty(style.Class))
            {
                var key = Style.StyleClassPrefix + style.Class;
                if (!_inner.TryGetValue(key, out var existing) || !(existing is List<Style> list))
                {
                    list = new List<Style>();
                    Track(list, null);
                    _inner[key] = list;
                }
                list.Add(style);
                OnValuesChanged();
                return;
            }
            if (style.TargetType == null)
                throw new ArgumentException("Style has no TargetType");
            this[style.TargetType.FullName] = style;
        }

        public void Add(ResourceDictionary mergedResourceDictionary) => MergedDictionaries.Add(mergedResourceDictionary);

        public bool TryGetValue(string key, out object value)
        {
            if (_inner.TryGetValue(key, out value))
                return true;
            if (_merged != null)
            {
                for (var i = _merged.Count - 1; i >= 0; i--)
                {
                    if (_merged[i].TryGetValue(key, out value))
                        return true;
                }
            }
            value = null;
            return false;
        }

        public bool ContainsKey(string key) => TryGetValue(key, out _);

        public bool Remove(string key)
        {
            if (_inner.TryGetValue(key, out var old))
                Track(null, old);
            var removed = _inner.Remove(key);
            if (removed)
                OnValuesChanged();
            return removed;
        }

        public void Clear()
        {
            foreach (var v in _inner.Values)
                Track(null, v);
            _inner.Clear();
            OnValuesChanged();
        }

        public ICollection<string> Keys => _inner.Keys;
        public ICollection<object> Values => _inner.Values;
        int ICollection<KeyValuePair<string, object>>.Count => _inner.Count;
        public int Count => _inner.Count;
        public bool IsReadOnly => false;
        void ICollection<KeyValuePair<string, object>>.Add(KeyValuePair<string, object> item) => Add(item.Key, item.Value);
        bool ICollection<KeyValuePair<string, object>>.Contains(KeyValuePair<string, object> item) => ((ICollection<KeyValuePair<string, object>>)_inner).Contains(item);
        void ICollection<KeyValuePair<string, object>>.CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) => ((ICollection<KeyValuePair<string, object>>)_inner).CopyTo(array, arrayIndex);
        bool ICollection<KeyValuePair<string, object>>.Remove(KeyValuePair<string, object> item) => Remove(item.Key);
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _inner.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public interface IResourceDictionary : IEnumerable<KeyValuePair<string, object>>
    {
        bool TryGetValue(string key, out object value);
    }

    public static partial class BindableObjectExtensions
    {
        public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path, BindingMode mode = BindingMode.Default,
            IValueConverter converter = null, string stringFormat = null)
        {
            self.SetBinding(targetProperty, new Binding(path, mode, converter, stringFormat: stringFormat));
        }

        // The stand-in runs in the light theme (Application.RequestedTheme), so the light value applies.
        public static void SetOnAppTheme<T>(this BindableObject self, BindableProperty targetProperty, T light, T dark)
        {
            self.SetValue(targetProperty, Application.Current?.RequestedTheme == OSAppTheme.Dark ? dark : light);
        }

        public static void SetAppThemeColor(this BindableObject self, BindableProperty targetProperty, Color light, Color dark)
            => self.SetOnAppTheme(targetProperty, light, dark);
    }

    public static partial class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name) => (T)element.FindByName(name);
    }
}
