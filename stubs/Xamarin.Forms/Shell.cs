// Stand-in for Xamarin.Forms (not served here): Shell (items, sections, contents, tabs), Routing, query properties and
// GoToAsync with "//abs", "route", "..", "../route" and "?k=v" query parameters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public enum FlyoutBehavior
    {
        Disabled,
        Flyout,
        Locked
    }

    [Flags]
    public enum PresentationMode
    {
        NotAnimated = 1,
        Animated = 1 << 1,
        Modal = 1 << 2,
        ModalAnimated = Animated | Modal,
        ModalNotAnimated = NotAnimated | Modal
    }

    public enum ShellNavigationSource
    {
        Unknown,
        Push,
        Pop,
        PopToRoot,
        Insert,
        Remove,
        ShellItemChanged,
        ShellSectionChanged,
        ShellContentChanged
    }

    public partial class ShellNavigationState
    {
        public ShellNavigationState()
        {
        }

        public ShellNavigationState(string location)
        {
            Location = new Uri(location ?? "", UriKind.RelativeOrAbsolute);
        }

        public ShellNavigationState(Uri location)
        {
            Location = location;
        }

        public Uri Location { get; }

        public static implicit operator ShellNavigationState(string value) => new ShellNavigationState(value);
        public static implicit operator ShellNavigationState(Uri uri) => new ShellNavigationState(uri);

        public override string ToString() => Location?.OriginalString;
    }

    public partial class ShellNavigatingEventArgs : EventArgs
    {
        public ShellNavigatingEventArgs(ShellNavigationState current, ShellNavigationState target, ShellNavigationSource source, bool canCancel)
        {
            Current = current;
            Target = target;
            Source = source;
            CanCancel = canCancel;
        }

        public ShellNavigationState Current { get; }
        public ShellNavigationState Target { get; }
        public ShellNavigationSource Source { get; }
        public bool CanCancel { get; }
        public bool Cancelled { get; private set; }

        public bool Cancel()
        {
            if (!CanCancel)
                return false;
            Cancelled = true;
            return true;
        }
    }

    public partial class ShellNavigatedEventArgs : EventArgs
    {
        public ShellNavigatedEventArgs(ShellNavigationState previous, ShellNavigationState current, ShellNavigationSource source)
        {
            Previous = previous;
            Current = current;
            Source = source;
        }

        public ShellNavigationState Previous { get; }
        public ShellNavigationState Current { get; }
        public ShellNavigationSource Source { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public partial class QueryPropertyAttribute : Attribute
    {
        public QueryPropertyAttribute(string name, string queryId)
        {
            Name = name;
            QueryId = queryId;
        }

        public string Name { get; }
        public string QueryId { get; }
    }

    public delegate Element RouteFactory();

    public static partial class Routing
    {
        public static readonly BindableProperty RouteProperty = BindableProperty.CreateAttached("Route", typeof(string), typeof(Routing), null);

        static readonly Dictionary<string, Func<Element>> Routes = new Dictionary<string, Func<Element>>();
        static int _implicit;

        public static void RegisterRoute(string route, Type type)
        {
            if (string.IsNullOrWhiteSpace(route))
                throw new ArgumentNullException(nameof(route));
            if (type == null)
                throw new ArgumentNullException(nameof(type));
            lock (Routes)
                Routes[route] = () => (Element)Activator.CreateInstance(type);
        }

        public static void RegisterRoute(string route, RouteFactory factory)
        {
            lock (Routes)
                Routes[route] = () => factory();
        }

        public static string GetRoute(BindableObject obj) => (string)obj.GetValue(RouteProperty);
        public static void SetRoute(Element obj, string value) => obj.SetValue(RouteProperty, value);

        internal static bool IsRegistered(string route)
        {
            lock (Routes)
                return Routes.ContainsKey(route);
        }

        internal static Element Create(string route)
        {
            Func<Element> factory;
            lock (Routes)
            {
                if (!Routes.TryGetValue(route, out factory))
                    return null;
            }
            var element = factory();
            if (element != null && GetRoute(element) == null)
                element.SetValue(RouteProperty, route);
            return element;
        }

        internal static string ImplicitRoute(object owner) => "D_FAULT_" + owner.GetType().Name + System.Threading.Interlocked.Increment(ref _implicit);

        internal static void Reset()
        {
            lock (Routes)
                Routes.Clear();
        }
    }

    public partial class BackButtonBehavior : BindableObject
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(BackButtonBehavior), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(BackButtonBehavior), null);
        public static readonly BindableProperty IconOverrideProperty = BindableProperty.Create(nameof(IconOverride), typeof(ImageSource), typeof(BackButtonBehavior), null);
        public static readonly BindableProperty TextOverrideProperty = BindableProperty.Create(nameof(TextOverride), typeof(string), typeof(BackButtonBehavior), null);
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(BackButtonBehavior), true);

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public ImageSource IconOverride
        {
            get => (ImageSource)GetValue(IconOverrideProperty);
            set => SetValue(IconOverrideProperty, value);
        }

        public string TextOverride
        {
            get => (string)GetValue(TextOverrideProperty);
            set => SetValue(TextOverrideProperty, value);
        }

        public bool IsEnabled
        {
            get => (bool)GetValue(IsEnabledProperty);
            set => SetValue(IsEnabledProperty, value);
        }
    }

    public partial class BaseShellItem : NavigableElement
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(BaseShellItem), null);
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(ImageSource), typeof(BaseShellItem), null);
        public static readonly BindableProperty FlyoutIconProperty = BindableProperty.Create(nameof(FlyoutIcon), typeof(ImageSource), typeof(BaseShellItem), null);
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(BaseShellItem), true);
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(BaseShellItem), true);
        public static readonly BindableProperty FlyoutItemIsVisibleProperty = BindableProperty.Create(nameof(FlyoutItemIsVisible), typeof(bool), typeof(BaseShellItem), true);

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public ImageSource Icon
        {
            get => (ImageSource)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public ImageSource FlyoutIcon
        {
            get => (ImageSource)GetValue(FlyoutIconProperty);
            set => SetValue(FlyoutIconProperty, value);
        }

        public bool IsEnabled
        {
            get => (bool)GetValue(IsEnabledProperty);
            set => SetValue(IsEnabledProperty, value);
        }

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }

        public bool FlyoutItemIsVisible
        {
            get => (bool)GetValue(FlyoutItemIsVisibleProperty);
            set => SetValue(FlyoutItemIsVisibleProperty, value);
        }

        string _implicitRoute;

        public string Route
        {
            get => Routing.GetRoute(this) ?? (_implicitRoute ?? (_implicitRoute = Routing.ImplicitRoute(this)));
            set => Routing.SetRoute(this, value);
        }

        internal bool HasExplicitRoute => Routing.GetRoute(this) != null;

        internal Shell Shell => Ancestors().OfType<Shell>().FirstOrDefault();
    }

    public partial class ShellGroupItem : BaseShellItem
    {
    }

    // Items of a Shell, ShellItem or ShellSection: adding a child element of a lower level wraps it as the level needs.
    public sealed partial class ShellElementCollection<T> : IList<T>, IList, INotifyCollectionChanged where T : BaseShellItem
    {
        readonly ObservableCollection<T> _inner = new ObservableCollection<T>();
        readonly Element _owner;
        readonly Func<object, T> _wrap;

        internal ShellElementCollection(Element owner, Func<object, T> wrap)
        {
            _owner = owner;
            _wrap = wrap;
            _inner.CollectionChanged += (s, e) =>
            {
                foreach (T item in e.OldItems ?? new T[0])
                    _owner.RemoveChild(item);
                foreach (T item in e.NewItems ?? new T[0])
                    _owner.AddChild(item);
                CollectionChanged?.Invoke(this, e);
            };
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public T this[int index]
        {
            get => _inner[index];
            set => _inner[index] = value;
        }

        object IList.this[int index]
        {
            get => _inner[index];
            set => _inner[index] = _wrap(value);
        }

        public int Count => _inner.Count;
        public bool IsReadOnly => false;
        bool IList.IsFixedSize => false;
        bool ICollection.IsSynchronized => false;
        object ICollection.SyncRoot => this;
        public void Add(T item) => _inner.Add(item);
        int IList.Add(object value)
        {
            _inner.Add(_wrap(value));
            return _inner.Count - 1;
        }

        public void Clear() => _inner.Clear();
        public bool Contains(T item) => _inner.Contains(item);
        bool IList.Contains(object value) => value is T t && _inner.Contains(t);
        public void CopyTo(T[] array, int arrayIndex) => _inner.CopyTo(array, arrayIndex);
        void ICollection.CopyTo(Array array, int index) => ((ICollection)_inner).CopyTo(array, index);
        public IEnumerator<T> GetEnumerator() => _inner.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => _inner.GetEnumerator();
        public int IndexOf(T item) => _inner.IndexOf(item);
        int IList.IndexOf(object value) => value is T t ? _inner.IndexOf(t) : -1;
        public void Insert(int index, T item) => _inner.Insert(index, item);
        void IList.Insert(int index, object value) => _inner.Insert(index, _wrap(value));
        public bool Remove(T item) => _inner.Remove(item);
        void IList.Remove(object value)
        {
            if (value is T t)
                _inner.Remove(t);
        }

        public void RemoveAt(int index) => _inner.RemoveAt(index);
    }

    [ContentProperty(nameof(Items))]
    public partial class ShellItem : ShellGroupItem
    {
        public static readonly BindableProperty CurrentItemProperty = BindableProperty.Create(nameof(CurrentItem), typeof(ShellSection), typeof(ShellItem), null,
            propertyChanged: (b, o, n) => ((ShellItem)b).Shell?.OnCurrentChanged());

        public ShellItem()
        {
            Items = new ShellElementCollection<ShellSection>(this, ShellSection.Wrap);
            Items.CollectionChanged += (s, e) =>
            {
                if (CurrentItem == null || !Items.Contains(CurrentItem))
                    CurrentItem = Items.FirstOrDefault();
            };
        }

        public ShellElementCollection<ShellSection> Items { get; }

        public ShellSection CurrentItem
        {
            get => (ShellSection)GetValue(CurrentItemProperty);
            set => SetValue(CurrentItemProperty, value);
        }

        internal static ShellItem Wrap(object value)
        {
            switch (value)
            {
                case ShellItem item: return item;
                case ShellSection section: return Wrap(section, section.Title);
                case ShellContent content: return Wrap(ShellSection.Wrap(content), content.Title);
                case TemplatedPage page: return Wrap(ShellSection.Wrap(page), page.Title);
                default: throw new ArgumentException("Cannot add " + value?.GetType() + " to a Shell");
            }
        }

        static ShellItem Wrap(ShellSection section, string title)
        {
            var item = new ShellItem { Title = title };
            item.Items.Add(section);
            return item;
        }

        public static implicit operator ShellItem(ShellSection shellSection) => Wrap(shellSection);
        public static implicit operator ShellItem(ShellContent shellContent) => Wrap(shellContent);
        public static implicit operator ShellItem(TemplatedPage page) => Wrap(page);

        internal override IEnumerable<Element> ChildElements => base.ChildElements.Concat(Items);
    }

    public partial class TabBar : ShellItem
    {
    }

    public partial class FlyoutItem : ShellItem
    {
    }

    [ContentProperty(nameof(Items))]
    public partial class ShellSection : ShellGroupItem, INavigationHost
    {
        public static readonly BindableProperty CurrentItemProperty = BindableProperty.Create(nameof(CurrentItem), typeof(ShellContent), typeof(ShellSection), null,
            propertyChanged: (b, o, n) => ((ShellSection)b).Shell?.OnCurrentChanged());

        readonly List<Page> _stack = new List<Page> { null };

        public ShellSection()
        {
            Proxy = new NavigationProxy(this);
            SetNavigation(Proxy);
            Items = new ShellElementCollection<ShellContent>(this, ShellContent.Wrap);
            Items.CollectionChanged += (s, e) =>
            {
                if (CurrentItem == null || !Items.Contains(CurrentItem))
                    CurrentItem = Items.FirstOrDefault();
            };
        }

        internal NavigationProxy Proxy { get; }

        public ShellElementCollection<ShellContent> Items { get; }

        public ShellContent CurrentItem
        {
            get => (ShellContent)GetValue(CurrentItemProperty);
            set => SetValue(CurrentItemProperty, value);
        }

        // As in XF, the section's root (its content) is the null at index 0; pushed pages follow.
        public IReadOnlyList<Page> Stack => _stack.ToList();

        // The page shown for this section: the top pushed page, else the current content's page.
        internal Page CurrentPage => _stack.Count > 1 ? _stack[_stack.Count - 1] : CurrentItem?.GetOrCreatePage();

        internal static ShellSection Wrap(object value)
        {
            switch (value)
            {
                case ShellSection section: return section;
                case ShellContent content:
                    var wrapped = new ShellSection { Title = content.Title, Icon = content.Icon };
                    wrapped.Items.Add(content);
                    return wrapped;
                case TemplatedPage page: return Wrap(ShellContent.Wrap(page));
                default: throw new ArgumentException("Cannot add " + value?.GetType() + " to a ShellItem");
            }
        }

        public static implicit operator ShellSection(ShellContent shellContent) => Wrap(shellContent);
        public static implicit operator ShellSection(TemplatedPage page) => Wrap(page);

        IReadOnlyList<Page> INavigationHost.Pages
        {
            get
            {
                var pages = new List<Page>();
                var root = CurrentItem?.GetOrCreatePage();
                if (root != null)
                    pages.Add(root);
                pages.AddRange(_stack.Skip(1));
                return pages;
            }
        }

        Task INavigationHost.Push(Page page) => Shell != null ? Shell.PushOnSection(this, page) : PushCore(page);

        Task<Page> INavigationHost.Pop() => Shell != null ? Shell.PopFromSection(this) : Task.FromResult(PopCore());

        Task INavigationHost.PopToRoot() => Shell != null ? Shell.PopSectionToRoot(this) : Task.CompletedTask;

        void INavigationHost.Insert(Page page, Page before)
        {
            var index = _stack.IndexOf(before);
            if (index < 1)
                throw new ArgumentException("before must be in the navigation stack", nameof(before));
            _stack.Insert(index, page);
            page.SetNavigation(Proxy);
            AddChild(page);
        }

        void INavigationHost.Remove(Page page)
        {
            if (_stack.Count > 1 && _stack[_stack.Count - 1] == page)
            {
                ((INavigationHost)this).Pop();
                return;
            }
            if (_stack.IndexOf(page) > 0 && _stack.Remove(page))
                RemoveChild(page);
        }

        internal Task PushCore(Page page)
        {
            _stack.Add(page);
            page.SetNavigation(Proxy);
            AddChild(page);
            return Task.CompletedTask;
        }

        internal Page PopCore()
        {
            if (_stack.Count <= 1)
                return null;
            var page = _stack[_stack.Count - 1];
            _stack.RemoveAt(_stack.Count - 1);
            return page;
        }

        internal List<Page> PopAllCore()
        {
            var removed = _stack.Skip(1).ToList();
            _stack.RemoveRange(1, _stack.Count - 1);
            return removed;
        }

        internal override IEnumerable<Element> ChildElements => base.ChildElements.Concat(Items).Concat(_stack.Skip(1));
    }

    public partial class Tab : ShellSection
    {
    }

    [ContentProperty(nameof(Content))]
    public partial class ShellContent : BaseShellItem
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(object), typeof(ShellContent), null);
        public static readonly BindableProperty ContentTemplateProperty = BindableProperty.Create(nameof(ContentTemplate), typeof(DataTemplate), typeof(ShellContent), null);

        Page _page;

        public object Content
        {
            get => GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public DataTemplate ContentTemplate
        {
            get => (DataTemplate)GetValue(ContentTemplateProperty);
            set => SetValue(ContentTemplateProperty, value);
        }

        // The page is made from the template the first time it is shown.
        internal Page GetOrCreatePage()
        {
            if (_page != null)
                return _page;
            _page = Content as Page ?? ContentTemplate?.CreateContent() as Page;
            if (_page == null)
                return null;
            if (_page.Parent == null)
                AddChild(_page);
            var section = Parent as ShellSection;
            if (section != null)
                _page.SetNavigation(section.Proxy);
            return _page;
        }

        internal static ShellContent Wrap(object value)
        {
            switch (value)
            {
                case ShellContent content: return content;
                case TemplatedPage page: return new ShellContent { Content = page, Title = page.Title };
                default: throw new ArgumentException("Cannot add " + value?.GetType() + " to a ShellSection");
            }
        }

        public static implicit operator ShellContent(TemplatedPage page) => Wrap(page);

        internal override IEnumerable<Element> ChildElements => _page == null ? base.ChildElements : base.ChildElements.Concat(new[] { _page });
    }

    [ContentProperty(nameof(Items))]
    public partial class Shell : Page, IPageContainer<Page>
    {
        public static readonly BindableProperty CurrentItemProperty = BindableProperty.Create(nameof(CurrentItem), typeof(ShellItem), typeof(Shell), null,
            propertyChanged: (b, o, n) => ((Shell)b).OnCurrentChanged());
        public static readonly BindableProperty FlyoutBehaviorProperty = BindableProperty.CreateAttached("FlyoutBehavior", typeof(FlyoutBehavior), typeof(Shell), FlyoutBehavior.Flyout);
        public static readonly BindableProperty FlyoutIsPresentedProperty = BindableProperty.Create(nameof(FlyoutIsPresented), typeof(bool), typeof(Shell), false, BindingMode.TwoWay);
        public static readonly BindableProperty FlyoutWidthProperty = BindableProperty.Create(nameof(FlyoutWidth), typeof(double), typeof(Shell), -1.0);
        public static readonly BindableProperty FlyoutHeightProperty = BindableProperty.Create(nameof(FlyoutHeight), typeof(double), typeof(Shell), -1.0);
        public static readonly BindableProperty FlyoutBackgroundColorProperty = BindableProperty.Create(nameof(FlyoutBackgroundColor), typeof(Color), typeof(Shell), Color.Default);
        public static readonly BindableProperty FlyoutHeaderProperty = BindableProperty.Create(nameof(FlyoutHeader), typeof(object), typeof(Shell), null);
        public static readonly BindableProperty NavBarIsVisibleProperty = BindableProperty.CreateAttached("NavBarIsVisible", typeof(bool), typeof(Shell), true);
        public static readonly BindableProperty NavBarHasShadowProperty = BindableProperty.CreateAttached("NavBarHasShadow", typeof(bool), typeof(Shell), true);
        public static readonly BindableProperty TabBarIsVisibleProperty = BindableProperty.CreateAttached("TabBarIsVisible", typeof(bool), typeof(Shell), true);
        public static readonly BindableProperty PresentationModeProperty = BindableProperty.CreateAttached("PresentationMode", typeof(PresentationMode), typeof(Shell), PresentationMode.Animated);
        public static readonly BindableProperty TitleViewProperty = BindableProperty.CreateAttached("TitleView", typeof(View), typeof(Shell), null);
        public static readonly BindableProperty BackButtonBehaviorProperty = BindableProperty.CreateAttached("BackButtonBehavior", typeof(BackButtonBehavior), typeof(Shell), null,
            propertyChanged: OnBackButtonBehaviorChanged);
        public static new readonly BindableProperty BackgroundColorProperty = BindableProperty.CreateAttached("BackgroundColor", typeof(Color), typeof(Shell), Color.Default);
        public static readonly BindableProperty ForegroundColorProperty = BindableProperty.CreateAttached("ForegroundColor", typeof(Color), typeof(Shell), Color.Default);
        public static readonly BindableProperty TitleColorProperty = BindableProperty.CreateAttached("TitleColor", typeof(Color), typeof(Shell), Color.Default);
        public static readonly BindableProperty DisabledColorProperty = BindableProperty.CreateAttached("DisabledColor", typeof(Color), typeof(Shell), Color.Default);
        public static readonly BindableProperty UnselectedColorProperty = BindableProperty.CreateAttached("UnselectedColor", typeof(Color), typeof(Shell), Color.Default);
        public static readonly BindableProperty TabBarBackgroundColorProperty = BindableProperty.CreateAttached("TabBarBackgroundColor", typeof(Color), typeof(Shell), Color.Default);
        public static readonly BindableProperty TabBarForegroundColorProperty = BindableProperty.CreateAttached("TabBarForegroundColor", typeof(Color), typeof(Shell), Color.Default);
        public static readonly BindableProperty TabBarUnselectedColorProperty = BindableProperty.CreateAttached("TabBarUnselectedColor", typeof(Color), typeof(Shell), Color.Default);
        public static readonly BindableProperty TabBarTitleColorProperty = BindableProperty.CreateAttached("TabBarTitleColor", typeof(Color), typeof(Shell), Color.Default);
        public static readonly BindableProperty TabBarDisabledColorProperty = BindableProperty.CreateAttached("TabBarDisabledColor", typeof(Color), typeof(Shell), Color.Default);

        readonly List<Page> _modalPages = new List<Page>();
        ShellNavigationState _state = new ShellNavigationState("");

        public Shell()
        {
            Items = new ShellElementCollection<ShellItem>(this, ShellItem.Wrap);
            Items.CollectionChanged += (s, e) =>
            {
                if (CurrentItem == null || !Items.Contains(CurrentItem))
                    CurrentItem = Items.FirstOrDefault(i => i.IsEnabled && i.IsVisible);
            };
            SetNavigation(new NavigationProxy(() => CurrentItem?.CurrentItem));
        }

        public static Shell Current => Application.Current?.MainPage as Shell;

        public ShellElementCollection<ShellItem> Items { get; }

        public ShellItem CurrentItem
        {
            get => (ShellItem)GetValue(CurrentItemProperty);
            set => SetValue(CurrentItemProperty, value);
        }

        public Page CurrentPage => CurrentItem?.CurrentItem?.CurrentPage;

        Page IPageContainer<Page>.CurrentPage => CurrentPage;

        public ShellNavigationState CurrentState => _state;

        public FlyoutBehavior FlyoutBehavior
        {
            get => (FlyoutBehavior)GetValue(FlyoutBehaviorProperty);
            set => SetValue(FlyoutBehaviorProperty, value);
        }

        public bool FlyoutIsPresented
        {
            get => (bool)GetValue(FlyoutIsPresentedProperty);
            set => SetValue(FlyoutIsPresentedProperty, value);
        }

        public double FlyoutWidth
        {
            get => (double)GetValue(FlyoutWidthProperty);
            set => SetValue(FlyoutWidthProperty, value);
        }

        public double FlyoutHeight
        {
            get => (double)GetValue(FlyoutHeightProperty);
            set => SetValue(FlyoutHeightProperty, value);
        }

        public Color FlyoutBackgroundColor
        {
            get => (Color)GetValue(FlyoutBackgroundColorProperty);
            set => SetValue(FlyoutBackgroundColorProperty, value);
        }

        public object FlyoutHeader
        {
            get => GetValue(FlyoutHeaderProperty);
            set => SetValue(FlyoutHeaderProperty, value);
        }

        public event EventHandler<ShellNavigatingEventArgs> Navigating;
        public event EventHandler<ShellNavigatedEventArgs> Navigated;

        public static bool GetNavBarIsVisible(BindableObject obj) => (bool)obj.GetValue(NavBarIsVisibleProperty);
        public static void SetNavBarIsVisible(BindableObject obj, bool value) => obj.SetValue(NavBarIsVisibleProperty, value);
        public static bool GetNavBarHasShadow(BindableObject obj) => (bool)obj.GetValue(NavBarHasShadowProperty);
        public static void SetNavBarHasShadow(BindableObject obj, bool value) => obj.SetValue(NavBarHasShadowProperty, value);
        public static bool GetTabBarIsVisible(BindableObject obj) => (bool)obj.GetValue(TabBarIsVisibleProperty);
        public static void SetTabBarIsVisible(BindableObject obj, bool value) => obj.SetValue(TabBarIsVisibleProperty, value);
        public static FlyoutBehavior GetFlyoutBehavior(BindableObject obj) => (FlyoutBehavior)obj.GetValue(FlyoutBehaviorProperty);
        public static void SetFlyoutBehavior(BindableObject obj, FlyoutBehavior value) => obj.SetValue(FlyoutBehaviorProperty, value);
        public static PresentationMode GetPresentationMode(BindableObject obj) => (PresentationMode)obj.GetValue(PresentationModeProperty);
        public static void SetPresentationMode(BindableObject obj, PresentationMode value) => obj.SetValue(PresentationModeProperty, value);
        public static View GetTitleView(BindableObject obj) => (View)obj.GetValue(TitleViewProperty);
        public static void SetTitleView(BindableObject obj, View value) => obj.SetValue(TitleViewProperty, value);
        public static BackButtonBehavior GetBackButtonBehavior(BindableObject obj) => (BackButtonBehavior)obj.GetValue(BackButtonBehaviorProperty);
        public static void SetBackButtonBehavior(BindableObject obj, BackButtonBehavior behavior) => obj.SetValue(BackButtonBehaviorProperty, behavior);
        public static Color GetBackgroundColor(BindableObject obj) => (Color)obj.GetValue(BackgroundColorProperty);
        public static void SetBackgroundColor(BindableObject obj, Color value) => obj.SetValue(BackgroundColorProperty, value);
        public static Color GetForegroundColor(BindableObject obj) => (Color)obj.GetValue(ForegroundColorProperty);
        public static void SetForegroundColor(BindableObject obj, Color value) => obj.SetValue(ForegroundColorProperty, value);
        public static Color GetTitleColor(BindableObject obj) => (Color)obj.GetValue(TitleColorProperty);
        public static void SetTitleColor(BindableObject obj, Color value) => obj.SetValue(TitleColorProperty, value);
        public static Color GetDisabledColor(BindableObject obj) => (Color)obj.GetValue(DisabledColorProperty);
        public static void SetDisabledColor(BindableObject obj, Color value) => obj.SetValue(DisabledColorProperty, value);
        public static Color GetUnselectedColor(BindableObject obj) => (Color)obj.GetValue(UnselectedColorProperty);
        public static void SetUnselectedColor(BindableObject obj, Color value) => obj.SetValue(UnselectedColorProperty, value);
        public static Color GetTabBarBackgroundColor(BindableObject obj) => (Color)obj.GetValue(TabBarBackgroundColorProperty);
        public static void SetTabBarBackgroundColor(BindableObject obj, Color value) => obj.SetValue(TabBarBackgroundColorProperty, value);
        public static Color GetTabBarForegroundColor(BindableObject obj) => (Color)obj.GetValue(TabBarForegroundColorProperty);
        public static void SetTabBarForegroundColor(BindableObject obj, Color value) => obj.SetValue(TabBarForegroundColorProperty, value);
        public static Color GetTabBarUnselectedColor(BindableObject obj) => (Color)obj.GetValue(TabBarUnselectedColorProperty);
        public static void SetTabBarUnselectedColor(BindableObject obj, Color value) => obj.SetValue(TabBarUnselectedColorProperty, value);
        public static Color GetTabBarTitleColor(BindableObject obj) => (Color)obj.GetValue(TabBarTitleColorProperty);
        public static void SetTabBarTitleColor(BindableObject obj, Color value) => obj.SetValue(TabBarTitleColorProperty, value);
        public static Color GetTabBarDisabledColor(BindableObject obj) => (Color)obj.GetValue(TabBarDisabledColorProperty);
        public static void SetTabBarDisabledColor(BindableObject obj, Color value) => obj.SetValue(TabBarDisabledColorProperty, value);

        // A Shell attached value as the Shell reads it: from the page, else from its nearest parent that sets it.
        internal static T GetEffectiveValue<T>(Element element, BindableProperty property)
        {
            for (var e = element; e != null; e = e.Parent)
            {
                if (e.IsSet(property))
                    return (T)e.GetValue(property);
            }
            return (T)property.DefaultValue;
        }

        // The behavior binds against its page's BindingContext.
        static void OnBackButtonBehaviorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is BackButtonBehavior behavior)
            {
                SetInheritedBindingContext(behavior, bindable.BindingContext);
                bindable.BindingContextChanged += (s, e) =>
                {
                    if (GetBackButtonBehavior(bindable) == behavior)
                        SetInheritedBindingContext(behavior, bindable.BindingContext);
                };
            }
        }

        protected virtual void OnNavigating(ShellNavigatingEventArgs args)
        {
        }

        protected virtual void OnNavigated(ShellNavigatedEventArgs args)
        {
        }

        internal void OnCurrentChanged()
        {
            UpdateState();
            Application.Current?.UpdateVisiblePages();
        }

        void UpdateState()
        {
            var parts = new List<string>();
            var item = CurrentItem;
            if (item != null)
            {
                parts.Add(item.Route);
                var section = item.CurrentItem;
                if (section != null)
                {
                    parts.Add(section.Route);
                    if (section.CurrentItem != null)
                        parts.Add(section.CurrentItem.Route);
                    parts.AddRange(section.Stack.Skip(1).Select(p => Routing.GetRoute(p) ?? p.GetType().Name));
                }
            }
            _state = new ShellNavigationState("//" + string.Join("/", parts));
        }

        bool RaiseNavigating(ShellNavigationState target, ShellNavigationSource source)
        {
            var args = new ShellNavigatingEventArgs(CurrentState, target, source, true);
            OnNavigating(args);
            Navigating?.Invoke(this, args);
            return !args.Cancelled;
        }

        void RaiseNavigated(ShellNavigationState previous, ShellNavigationSource source)
        {
            UpdateState();
            var args = new ShellNavigatedEventArgs(previous, CurrentState, source);
            OnNavigated(args);
            Navigated?.Invoke(this, args);
        }

        public Task GoToAsync(ShellNavigationState state) => GoToAsync(state, true);

        /// <summary>
        /// The animate argument is ignored, and the whole navigation runs before this returns, so
        /// the task is already completed or faulted. Xamarin.Forms animates the change when asked
        /// and may complete the task later.
        /// </summary>
        public Task GoToAsync(ShellNavigationState state, bool animate)
        {
            try
            {
                GoTo(state);
                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                return Task.FromException(e);
            }
        }

        void GoTo(ShellNavigationState state)
        {
            var location = state?.Location?.OriginalString ?? throw new ArgumentNullException(nameof(state));
            var query = new Dictionary<string, string>();
            var q = location.IndexOf('?');
            if (q >= 0)
            {
                foreach (var pair in location.Substring(q + 1).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var eq = pair.IndexOf('=');
                    var key = Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq));
                    var value = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
                    query[key] = value;
                }
                location = location.Substring(0, q);
            }
            var previous = CurrentState;
            var absolute = location.StartsWith("//") || location.StartsWith("///");
            var segments = location.TrimStart('/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (!absolute && segments.Count > 0 && segments.All(s => s != "..") && !Routing.IsRegistered(segments[0]) && FindShellPath(segments[0]) != null)
                absolute = true;
            var source = absolute ? ShellNavigationSource.ShellItemChanged : segments.FirstOrDefault() == ".." ? ShellNavigationSource.Pop : ShellNavigationSource.Push;
            if (absolute)
            {
                var path = segments.Count > 0 ? FindShellPath(segments[0]) : null;
                if (path != null && path.Item1 == CurrentItem)
                    source = path.Item2 == CurrentItem.CurrentItem ? ShellNavigationSource.ShellContentChanged : ShellNavigationSource.ShellSectionChanged;
            }
            if (!RaiseNavigating(state, source))
                return;

            Page target = null;
            if (absolute)
            {
                if (segments.Count == 0)
                    throw new ArgumentException("Invalid route: " + state);
                var consumed = 0;
                var path = FindShellPath(segments[0]);
                if (path == null)
                    throw new ArgumentException($"unable to figure out route for: {state.Location.OriginalString}", nameof(state));
                consumed = 1;
                // Further segments may name the section and content below an item.
                if (consumed < segments.Count)
                {
                    var deeper = path.Item1.Items.SelectMany(s => s.Items.Select(c => Tuple.Create(s, c)))
                        .FirstOrDefault(t => t.Item1.HasExplicitRoute && t.Item1.Route == segments[consumed] || t.Item2.HasExplicitRoute && t.Item2.Route == segments[consumed]);
                    if (deeper != null)
                    {
                        path = Tuple.Create(path.Item1, deeper.Item1, deeper.Item2);
                        consumed++;
                    }
                }
                while (_modalPages.Count > 0)
                    PopShellModal();
                foreach (var removed in path.Item2.PopAllCore())
                    path.Item2.RemoveChild(removed);
                path.Item2.CurrentItem = path.Item3;
                path.Item1.CurrentItem = path.Item2;
                CurrentItem = path.Item1;
                target = path.Item3.GetOrCreatePage();
                foreach (var route in segments.Skip(consumed))
                    target = PushRoute(route);
            }
            else
            {
                foreach (var segment in segments)
                {
                    if (segment == "..")
                    {
                        if (_modalPages.Count > 0)
                            PopShellModal();
                        else if (CurrentItem?.CurrentItem is ShellSection section)
                        {
                            var page = section.PopCore();
                            if (page != null)
                                section.RemoveChild(page);
                        }
                        target = _modalPages.LastOrDefault() ?? CurrentPage;
                    }
                    else
                        target = PushRoute(segment);
                }
            }
            if (target != null && query.Count > 0)
                ApplyQuery(target, query);
            UpdateState();
            Application.Current?.UpdateVisiblePages();
            RaiseNavigated(previous, source);
        }

        // The item, section and content that a route names (an item's route leads to its current section and content).
        Tuple<ShellItem, ShellSection, ShellContent> FindShellPath(string route)
        {
            foreach (var item in Items)
            {
                if (item.HasExplicitRoute && item.Route == route || item.Route == route)
                {
                    var section = item.CurrentItem ?? item.Items.FirstOrDefault();
                    var content = section?.CurrentItem ?? section?.Items.FirstOrDefault();
                    if (content != null)
                        return Tuple.Create(item, section, content);
                }
                foreach (var section in item.Items)
                {
                    if (section.Route == route)
                    {
                        var content = section.CurrentItem ?? section.Items.FirstOrDefault();
                        if (content != null)
                            return Tuple.Create(item, section, content);
                    }
                    foreach (var content in section.Items)
                    {
                        if (content.Route == route)
                            return Tuple.Create(item, section, content);
                    }
                }
            }
            return null;
        }

        Page PushRoute(string route)
        {
            var element = Routing.Create(route);
            if (!(element is Page page))
                throw new ArgumentException($"unable to figure out route for: {route}", nameof(route));
            if (GetPresentationMode(page).HasFlag(PresentationMode.Modal))
            {
                _modalPages.Add(page);
                Application.Current?.PushModal(page);
            }
            else if (CurrentItem?.CurrentItem is ShellSection section)
                section.PushCore(page);
            return page;
        }

        void PopShellModal()
        {
            var page = _modalPages[_modalPages.Count - 1];
            _modalPages.RemoveAt(_modalPages.Count - 1);
            if (Application.Current?.ModalStack.LastOrDefault() == page)
                Application.Current.PopModal();
        }

        // Query parameters go to [QueryProperty] properties of the page and of its BindingContext.
        static void ApplyQuery(Page page, IDictionary<string, string> query)
        {
            foreach (var target in new object[] { page, page.BindingContext }.Where(t => t != null).Distinct())
            {
                foreach (var attribute in target.GetType().GetTypeInfo().GetCustomAttributes<QueryPropertyAttribute>(true))
                {
                    if (!query.TryGetValue(attribute.QueryId, out var value))
                        continue;
                    var property = target.GetType().GetRuntimeProperty(attribute.Name);
                    if (property?.SetMethod == null)
                        continue;
                    if (property.PropertyType == typeof(string))
                        property.SetValue(target, value);
                    else if (ValueConversion.TryConvertFromString(value, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType, out var converted))
                        property.SetValue(target, converted);
                }
            }
        }

        internal async Task PushOnSection(ShellSection section, Page page)
        {
            var previous = CurrentState;
            if (!RaiseNavigating(new ShellNavigationState(previous.Location.OriginalString + "/" + page.GetType().Name), ShellNavigationSource.Push))
                return;
            await section.PushCore(page);
            UpdateState();
            Application.Current?.UpdateVisiblePages();
            RaiseNavigated(previous, ShellNavigationSource.Push);
        }

        internal Task<Page> PopFromSection(ShellSection section)
        {
            var previous = CurrentState;
            if (section.Stack.Count <= 1 || !RaiseNavigating(new ShellNavigationState(".."), ShellNavigationSource.Pop))
                return Task.FromResult<Page>(null);
            var page = section.PopCore();
            UpdateState();
            Application.Current?.UpdateVisiblePages();
            section.RemoveChild(page);
            RaiseNavigated(previous, ShellNavigationSource.Pop);
            return Task.FromResult(page);
        }

        internal Task PopSectionToRoot(ShellSection section)
        {
            var previous = CurrentState;
            if (section.Stack.Count <= 1 || !RaiseNavigating(new ShellNavigationState("//" + section.Route), ShellNavigationSource.PopToRoot))
                return Task.CompletedTask;
            var removed = section.PopAllCore();
            UpdateState();
            Application.Current?.UpdateVisiblePages();
            foreach (var page in removed)
                section.RemoveChild(page);
            RaiseNavigated(previous, ShellNavigationSource.PopToRoot);
            return Task.CompletedTask;
        }

        // The user selects a tab (or a flyout item) by its title.
        public bool SelectTab(string title)
        {
            foreach (var item in Items)
            {
                foreach (var section in item.Items)
                {
                    var content = section.Items.FirstOrDefault(c => string.Equals(c.Title, title, StringComparison.OrdinalIgnoreCase));
                    if (content == null && !string.Equals(section.Title, title, StringComparison.OrdinalIgnoreCase))
                        continue;
                    content = content ?? section.CurrentItem;
                    var previous = CurrentState;
                    var source = item != CurrentItem ? ShellNavigationSource.ShellItemChanged
                        : section != item.CurrentItem ? ShellNavigationSource.ShellSectionChanged : ShellNavigationSource.ShellContentChanged;
                    if (!RaiseNavigating(new ShellNavigationState("//" + content.Route), source))
                        return true;
                    if (section == item.CurrentItem && content == section.CurrentItem && item == CurrentItem)
                    {
                        // Tapping the current tab again pops it to its root.
                        foreach (var removed in section.PopAllCore())
                            section.RemoveChild(removed);
                    }
                    section.CurrentItem = content;
                    item.CurrentItem = section;
                    CurrentItem = item;
                    UpdateState();
                    Application.Current?.UpdateVisiblePages();
                    RaiseNavigated(previous, source);
                    return true;
                }
            }
            return false;
        }

        // The system back button: the page's BackButtonBehavior command or OnBackButtonPressed, else pop.
        protected override bool OnBackButtonPressed()
        {
            var page = CurrentPage;
            var behavior = page != null ? GetBackButtonBehavior(page) : null;
            if (behavior?.Command != null)
            {
                if (behavior.IsEnabled && behavior.Command.CanExecute(behavior.CommandParameter))
                    behavior.Command.Execute(behavior.CommandParameter);
                return true;
            }
            if (page != null && page.SendBackButtonPressed())
                return true;
            var section = CurrentItem?.CurrentItem;
            if (section != null && section.Stack.Count > 1)
            {
                PopFromSection(section);
                return true;
            }
            return false;
        }

        internal override IEnumerable<Element> ChildElements => base.ChildElements.Concat(Items);
    }
}
