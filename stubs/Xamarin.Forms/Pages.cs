// Stand-in for Xamarin.Forms (not served here): Application, Page, ContentPage, NavigationPage, INavigation,
// toolbar items and the page lifecycle (Appearing/Disappearing follow what the phone shows).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Phone;

namespace Xamarin.Forms
{
    public partial class Application : Element, IResourcesProvider
    {
        static Application _current;

        Page _mainPage;
        ResourceDictionary _resources;
        readonly List<Page> _modalStack = new List<Page>();
        List<Page> _visible = new List<Page>();
        bool _started;

        public Application()
        {
            UsePhoneLocale();
            Current = this;
            NavigationProxy = new NavigationProxy((INavigationHost)null);
        }

        // The stand-in phone's locale is US English (dates, numbers and currency in bindings' StringFormat).
        static void UsePhoneLocale()
        {
            if (System.Globalization.CultureInfo.DefaultThreadCurrentCulture != null)
                return;
            try
            {
                var us = System.Globalization.CultureInfo.GetCultureInfo("en-US");
                System.Globalization.CultureInfo.DefaultThreadCurrentCulture = us;
                System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = us;
            }
            catch (System.Globalization.CultureNotFoundException)
            {
            }
        }

        public static Application Current
        {
            get => _current;
            set => _current = value;
        }

        internal NavigationProxy NavigationProxy { get; }

        public Page MainPage
        {
            get => _mainPage;
            set
            {
                if (_mainPage == value)
                    return;
                OnPropertyChanging();
                var old = _mainPage;
                _mainPage = value;
                if (old != null)
                    RemoveChild(old);
                if (value != null)
                {
                    AddChild(value);
                    if (!(value is NavigationPage) && !(value is Shell))
                        value.SetNavigation(NavigationProxy);
                }
                OnPropertyChanged();
                UpdateVisiblePages();
            }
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
                if (_resources != null)
                    _resources.ValuesChanged -= OnResourcesChanged;
                _resources = value;
                if (_resources != null)
                    _resources.ValuesChanged += OnResourcesChanged;
                OnResourcesChanged(this, EventArgs.Empty);
            }
        }

        public bool IsResourcesCreated => _resources != null;

        void OnResourcesChanged(object sender, EventArgs e)
        {
            EnvironmentChanged();
            foreach (var page in _modalStack.Concat(PopupHost.Stack).ToList())
                page.EnvironmentChanged();
        }

        /// <summary>
        /// This dictionary is only kept in memory. In Xamarin.Forms, Properties are also saved to
        /// storage through SavePropertiesAsync and restored on the next launch.
        /// </summary>
        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();

        // The stand-in runs in the light theme.
        public OSAppTheme RequestedTheme => UserAppTheme == OSAppTheme.Unspecified ? OSAppTheme.Light : UserAppTheme;

        public OSAppTheme UserAppTheme { get; set; }

        /// <summary>
        /// This event is never raised here; in Xamarin.Forms it fires when the device theme or
        /// UserAppTheme changes.
        /// </summary>
        public event EventHandler<AppThemeChangedEventArgs> RequestedThemeChanged;

        public IReadOnlyList<Page> ModalStack => _modalStack;

        internal override IEnumerable<Element> ChildElements
            => _mainPage == null ? base.ChildElements : base.ChildElements.Concat(new[] { _mainPage });

        protected virtual void OnStart()
        {
        }

        protected virtual void OnSleep()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnAppLinkRequestReceived(Uri uri)
        {
        }

        // The platform (the phone) calls these as the OS would.
        public void SendStart()
        {
            OnStart();
            _started = true;
            UpdateVisiblePages();
        }

        public void SendAppLinkRequestReceived(Uri uri) => OnAppLinkRequestReceived(uri);

        internal Task PushModal(Page page)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));
            _modalStack.Add(page);
            page.Parent = this;
            if (!(page is NavigationPage) && !(page is Shell))
                page.SetNavigation(new NavigationProxy((INavigationHost)null));
            UpdateVisiblePages();
            return Task.CompletedTask;
        }

        internal Task<Page> PopModal()
        {
            if (_modalStack.Count == 0)
                throw new InvalidOperationException("PopModalAsync failed because the ModalStack is empty.");
            var page = _modalStack[_modalStack.Count - 1];
            _modalStack.RemoveAt(_modalStack.Count - 1);
            UpdateVisiblePages();
            page.Parent = null;
            return Task.FromResult(page);
        }

        // The page the phone shows (modal on top, else the main page), followed down to the innermost page.
        internal List<Page> VisiblePageChain()
        {
            var chain = new List<Page>();
            var page = _modalStack.Count > 0 ? _modalStack[_modalStack.Count - 1] : _mainPage;
            while (page != null && !chain.Contains(page))
            {
                chain.Add(page);
                page = (page as IPageContainer<Page>)?.CurrentPage;
            }
            return chain;
        }

        // Sends Disappearing to pages no longer shown and Appearing to pages now shown.
        internal void UpdateVisiblePages()
        {
            if (!_started)
                return;
            var now = VisiblePageChain();
            var before = _visible;
            _visible = now;
            foreach (var page in Enumerable.Reverse(before).Where(p => !now.Contains(p)))
                page.SendDisappearing();
            foreach (var page in now.Where(p => !before.Contains(p)))
                page.SendAppearing();
        }
    }

    public partial class AppThemeChangedEventArgs : EventArgs
    {
        public AppThemeChangedEventArgs(OSAppTheme appTheme)
        {
            RequestedTheme = appTheme;
        }

        public OSAppTheme RequestedTheme { get; }
    }

    public interface IPageContainer<out T> where T : Page
    {
        T CurrentPage { get; }
    }

    public interface INavigation
    {
        IReadOnlyList<Page> ModalStack { get; }
        IReadOnlyList<Page> NavigationStack { get; }
        void InsertPageBefore(Page page, Page before);
        Task<Page> PopAsync();
        Task<Page> PopAsync(bool animated);
        Task<Page> PopModalAsync();
        Task<Page> PopModalAsync(bool animated);
        Task PopToRootAsync();
        Task PopToRootAsync(bool animated);
        Task PushAsync(Page page);
        Task PushAsync(Page page, bool animated);
        Task PushModalAsync(Page page);
        Task PushModalAsync(Page page, bool animated);
        void RemovePage(Page page);
    }

    // What a navigation stack holder (a NavigationPage or a ShellSection) does.
    internal interface INavigationHost
    {
        IReadOnlyList<Page> Pages { get; }
        Task Push(Page page);
        Task<Page> Pop();
        Task PopToRoot();
        void Insert(Page page, Page before);
        void Remove(Page page);
    }

    internal sealed class NavigationProxy : INavigation
    {
        readonly Func<INavigationHost> _getHost;

        public NavigationProxy(INavigationHost host)
        {
            _getHost = () => host;
        }

        public NavigationProxy(Func<INavigationHost> getHost)
        {
            _getHost = getHost;
        }

        public static NavigationProxy Detached { get; } = new NavigationProxy((INavigationHost)null);

        INavigationHost _host => _getHost();

        INavigationHost Host => _host ?? throw new InvalidOperationException("PushAsync is not supported globally on Android, please use a NavigationPage.");

        static Application App => Application.Current ?? throw new InvalidOperationException("No Application");

        public IReadOnlyList<Page> ModalStack => Application.Current?.ModalStack ?? new List<Page>();
        public IReadOnlyList<Page> NavigationStack => _host?.Pages ?? new List<Page>();
        public void InsertPageBefore(Page page, Page before) => Host.Insert(page, before);
        public Task<Page> PopAsync() => Host.Pop();
        /// <summary>
        /// The animated flag is ignored. Pushes and pops take effect at once, and the returned task
        /// has already completed, unlike Xamarin.Forms, where the task completes after the platform
        /// transition.
        /// </summary>
        public Task<Page> PopAsync(bool animated) => Host.Pop();
        public Task<Page> PopModalAsync() => App.PopModal();
        public Task<Page> PopModalAsync(bool animated) => App.PopModal();
        public Task PopToRootAsync() => Host.PopToRoot();
        public Task PopToRootAsync(bool animated) => Host.PopToRoot();
        public Task PushAsync(Page page) => Host.Push(page);
        public Task PushAsync(Page page, bool animated) => Host.Push(page);
        public Task PushModalAsync(Page page) => App.PushModal(page);
        public Task PushModalAsync(Page page, bool animated) => App.PushModal(page);
        public void RemovePage(Page page) => Host.Remove(page);
    }

    public partial class Page : VisualElement
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Page), null);
        public static readonly BindableProperty IconImageSourceProperty = BindableProperty.Create(nameof(IconImageSource), typeof(ImageSource), typeof(Page), null);
        public static readonly BindableProperty BackgroundImageSourceProperty = BindableProperty.Create(nameof(BackgroundImageSource), typeof(ImageSource), typeof(Page), null);
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(Page), false);
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Page), default(Thickness));

        readonly ElementCollection<ToolbarItem> _toolbarItems;
        bool _hasAppeared;

        public Page()
        {
            _toolbarItems = new ElementCollection<ToolbarItem>(this);
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public ImageSource IconImageSource
        {
            get => (ImageSource)GetValue(IconImageSourceProperty);
            set => SetValue(IconImageSourceProperty, value);
        }

        public ImageSource BackgroundImageSource
        {
            get => (ImageSource)GetValue(BackgroundImageSourceProperty);
            set => SetValue(BackgroundImageSourceProperty, value);
        }

        public bool IsBusy
        {
            get => (bool)GetValue(IsBusyProperty);
            set => SetValue(IsBusyProperty, value);
        }

        public Thickness Padding
        {
            get => (Thickness)GetValue(PaddingProperty);
            set => SetValue(PaddingProperty, value);
        }

        public IList<ToolbarItem> ToolbarItems => _toolbarItems;

        public event EventHandler Appearing;
        public event EventHandler Disappearing;
        public event EventHandler LayoutChanged;

        protected virtual void OnAppearing()
        {
        }

        protected virtual void OnDisappearing()
        {
        }

        /// <summary>
        /// This always returns false here. In Xamarin.Forms, the base method pops the page when it
        /// is shown modally, and NavigationPage overrides it to pop its own stack. Here,
        /// NavigationPage has no override, so the back button pops nothing.
        /// </summary>
        protected virtual bool OnBackButtonPressed() => false;

        public void SendAppearing()
        {
            if (_hasAppeared)
                return;
            _hasAppeared = true;
            OnAppearing();
            Appearing?.Invoke(this, EventArgs.Empty);
        }

        public void SendDisappearing()
        {
            if (!_hasAppeared)
                return;
            _hasAppeared = false;
            OnDisappearing();
            Disappearing?.Invoke(this, EventArgs.Empty);
        }

        // True when the page handled the back button itself.
        public bool SendBackButtonPressed() => OnBackButtonPressed();

        public void ForceLayout() => LayoutChanged?.Invoke(this, EventArgs.Empty);

        public Task DisplayAlert(string title, string message, string cancel)
            => PhoneDialog.Show(PhoneDialogKind.Alert, title, message, cancel, null, null);

        public async Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            var answer = await PhoneDialog.Show(PhoneDialogKind.Alert, title, message, cancel, accept, null);
            return answer != null && answer == accept;
        }

        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
            => PhoneDialog.Show(PhoneDialogKind.ActionSheet, title, null, cancel, destruction, buttons);

        /// <summary>
        /// The keyboard argument is ignored, unlike Xamarin.Forms, which uses it for the prompt's
        /// entry field.
        /// </summary>
        public Task<string> DisplayPromptAsync(string title, string message, string accept = "OK", string cancel = "Cancel", string placeholder = null,
            int maxLength = -1, Keyboard keyboard = default, string initialValue = "")
            => PhoneDialog.Show(PhoneDialogKind.Prompt, title, message, cancel, accept, null, placeholder, initialValue, maxLength);

        internal override IEnumerable<Element> ChildElements => base.ChildElements.Concat(_toolbarItems);
    }

    public partial class TemplatedPage : Page
    {
    }

    [ContentProperty(nameof(Content))]
    public partial class ContentPage : TemplatedPage
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPage), null,
            propertyChanged: (b, o, n) => ((Element)b).SwapChild((Element)o, (Element)n));

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        internal override IEnumerable<Element> ChildElements => Content == null ? base.ChildElements : base.ChildElements.Concat(new[] { Content });
    }

    public partial class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(Page page)
        {
            Page = page;
        }

        public Page Page { get; }
    }

    public partial class NavigationPage : Page, IPageContainer<Page>, INavigationHost
    {
        public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.CreateAttached("HasNavigationBar", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty HasBackButtonProperty = BindableProperty.CreateAttached("HasBackButton", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty TitleViewProperty = BindableProperty.CreateAttached("TitleView", typeof(View), typeof(NavigationPage), null);
        public static readonly BindableProperty BackButtonTitleProperty = BindableProperty.CreateAttached("BackButtonTitle", typeof(string), typeof(NavigationPage), null);
        public static readonly BindableProperty BarBackgroundColorProperty = BindableProperty.Create(nameof(BarBackgroundColor), typeof(Color), typeof(NavigationPage), Color.Default);
        public static readonly BindableProperty BarTextColorProperty = BindableProperty.Create(nameof(BarTextColor), typeof(Color), typeof(NavigationPage), Color.Default);

        readonly List<Page> _stack = new List<Page>();
        readonly NavigationProxy _proxy;

        public NavigationPage()
        {
            _proxy = new NavigationProxy(this);
            SetNavigation(_proxy);
        }

        public NavigationPage(Page root) : this()
        {
            PushPage(root);
        }

        public static bool GetHasNavigationBar(BindableObject page) => (bool)page.GetValue(HasNavigationBarProperty);
        public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetValue(HasNavigationBarProperty, value);
        public static bool GetHasBackButton(Page page) => (bool)page.GetValue(HasBackButtonProperty);
        public static void SetHasBackButton(Page page, bool value) => page.SetValue(HasBackButtonProperty, value);
        public static View GetTitleView(BindableObject bindable) => (View)bindable.GetValue(TitleViewProperty);
        public static void SetTitleView(BindableObject bindable, View value) => bindable.SetValue(TitleViewProperty, value);
        public static string GetBackButtonTitle(BindableObject page) => (string)page.GetValue(BackButtonTitleProperty);
        public static void SetBackButtonTitle(BindableObject page, string value) => page.SetValue(BackButtonTitleProperty, value);

        public Color BarBackgroundColor
        {
            get => (Color)GetValue(BarBackgroundColorProperty);
            set => SetValue(BarBackgroundColorProperty, value);
        }

        public Color BarTextColor
        {
            get => (Color)GetValue(BarTextColorProperty);
            set => SetValue(BarTextColorProperty, value);
        }

        public Page CurrentPage => _stack.LastOrDefault();
        public Page RootPage => _stack.FirstOrDefault();

        public event EventHandler<NavigationEventArgs> Pushed;
        public event EventHandler<NavigationEventArgs> Popped;
        public event EventHandler<NavigationEventArgs> PoppedToRoot;

        IReadOnlyList<Page> INavigationHost.Pages => _stack.ToList();

        void PushPage(Page page)
        {
            _stack.Add(page);
            page.SetNavigation(_proxy);
            AddChild(page);
            OnPropertyChanged(nameof(CurrentPage));
        }

        public Task PushAsync(Page page) => ((INavigationHost)this).Push(page);

        public Task<Page> PopAsync() => ((INavigationHost)this).Pop();

        public Task PopToRootAsync() => ((INavigationHost)this).PopToRoot();

        Task INavigationHost.Push(Page page)
        {
            if (_stack.Contains(page))
                throw new InvalidOperationException("Page must not already have a parent.");
            PushPage(page);
            Application.Current?.UpdateVisiblePages();
            Pushed?.Invoke(this, new NavigationEventArgs(page));
            return Task.CompletedTask;
        }

        Task<Page> INavigationHost.Pop()
        {
            if (_stack.Count <= 1)
                return Task.FromResult<Page>(null);
            var page = _stack[_stack.Count - 1];
            _stack.RemoveAt(_stack.Count - 1);
            OnPropertyChanged(nameof(CurrentPage));
            Application.Current?.UpdateVisiblePages();
            RemoveChild(page);
            Popped?.Invoke(this, new NavigationEventArgs(page));
            return Task.FromResult(page);
        }

        Task INavigationHost.PopToRoot()
        {
            if (_stack.Count <= 1)
                return Task.CompletedTask;
            var removed = _stack.Skip(1).ToList();
            _stack.RemoveRange(1, _stack.Count - 1);
            OnPropertyChanged(nameof(CurrentPage));
            Application.Current?.UpdateVisiblePages();
            foreach (var page in removed)
                RemoveChild(page);
            PoppedToRoot?.Invoke(this, new NavigationEventArgs(RootPage));
            return Task.CompletedTask;
        }

        void INavigationHost.Insert(Page page, Page before)
        {
            var index = _stack.IndexOf(before);
            if (index < 0)
                throw new ArgumentException("before must be a child of the NavigationPage", nameof(before));
            _stack.Insert(index, page);
            page.SetNavigation(_proxy);
            AddChild(page);
        }

        void INavigationHost.Remove(Page page)
        {
            // When the current page is also the root, Pop returns null and nothing is removed.
            // Xamarin.Forms instead throws InvalidOperationException when asked to remove the root
            // page while it is the displayed page.
            if (page == CurrentPage)
            {
                ((INavigationHost)this).Pop();
                return;
            }
            if (_stack.Remove(page))
                RemoveChild(page);
        }

        internal override IEnumerable<Element> ChildElements => base.ChildElements.Concat(_stack);
    }

    public enum ToolbarItemOrder
    {
        Default,
        Primary,
        Secondary
    }

    public partial class BaseMenuItem : Element
    {
    }

    public partial class MenuItem : BaseMenuItem
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(MenuItem), null);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(MenuItem), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(MenuItem), null);
        public static readonly BindableProperty IconImageSourceProperty = BindableProperty.Create(nameof(IconImageSource), typeof(ImageSource), typeof(MenuItem), null);
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(MenuItem), true);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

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

        public ImageSource IconImageSource
        {
            get => (ImageSource)GetValue(IconImageSourceProperty);
            set => SetValue(IconImageSourceProperty, value);
        }

        public bool IsEnabled
        {
            get => (bool)GetValue(IsEnabledProperty);
            set => SetValue(IsEnabledProperty, value);
        }

        public event EventHandler Clicked;

        public void SendClicked()
        {
            if (!IsEnabled)
                return;
            if (Command?.CanExecute(CommandParameter) == true)
                Command.Execute(CommandParameter);
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }

    public partial class ToolbarItem : MenuItem
    {
        public ToolbarItemOrder Order { get; set; }
        public int Priority { get; set; }
    }
}
