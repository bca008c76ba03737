// Stand-in for Xamarin.Forms (not served here): Device (platform, main thread, timers), Command, MessagingCenter,
// DependencyService and the view animations (which complete at once).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static partial class Device
    {
        public const string iOS = "iOS";
        public const string Android = "Android";
        public const string UWP = "UWP";
        public const string macOS = "macOS";

        static IReadOnlyList<string> _flags = new List<string>();

        // The stand-in phone is an Android phone.
        public static string RuntimePlatform => Android;
        /// <summary>
        /// The idiom is fixed to a phone here whatever runs the code, while Xamarin.Forms takes it
        /// from the device.
        /// </summary>
        public static TargetIdiom Idiom => TargetIdiom.Phone;
        public static IReadOnlyList<string> Flags => _flags;

        public static void SetFlags(IReadOnlyList<string> flags) => _flags = flags ?? new List<string>();

        public static void BeginInvokeOnMainThread(Action action) => MainThreadDispatcher.Post(action);

        public static Task InvokeOnMainThreadAsync(Action action)
            => InvokeOnMainThreadAsync(() =>
            {
                action();
                return true;
            });

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<T> func)
        {
            var tcs = new TaskCompletionSource<T>();
            MainThreadDispatcher.Post(() =>
            {
                try
                {
                    tcs.SetResult(func());
                }
                catch (Exception e)
                {
                    tcs.SetException(e);
                }
            });
            return tcs.Task;
        }

        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask) => InvokeOnMainThreadAsync(async () =>
        {
            await funcTask();
            return true;
        });

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask)
        {
            var tcs = new TaskCompletionSource<T>();
            MainThreadDispatcher.Post(async () =>
            {
                try
                {
                    tcs.SetResult(await funcTask());
                }
                catch (Exception e)
                {
                    tcs.SetException(e);
                }
            });
            return tcs.Task;
        }

        // Calls back on the main thread after each interval for as long as the callback returns true.
        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            // Unlike Xamarin.Forms, a tick is dropped and the timer stops for good once
            // MainThreadDispatcher.Generation differs from the value read here; otherwise each
            // tick posts the callback to the main thread and starts a fresh one-shot timer while
            // the callback returns true.
            var generation = MainThreadDispatcher.Generation;
            Timer timer = null;
            timer = new Timer(_ =>
            {
                timer.Dispose();
                if (generation != MainThreadDispatcher.Generation)
                    return;
                MainThreadDispatcher.PostTimer(() =>
                {
                    if (generation == MainThreadDispatcher.Generation && callback())
                        StartTimer(interval, callback);
                });
            }, null, (long)Math.Max(1, interval.TotalMilliseconds), Timeout.Infinite);
        }

        /// <summary>
        /// This only reports the URI through a notice, while Xamarin.Forms hands it to the platform
        /// to open.
        /// </summary>
        public static void OpenUri(Uri uri) => Platform.Phone.Phone.Notice("opened " + uri);

        /// <summary>
        /// These are fixed sizes and targetElementType is ignored, while Xamarin.Forms asks the
        /// platform, whose sizes can differ by platform and element type.
        /// </summary>
        public static double GetNamedSize(NamedSize size, Type targetElementType)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                default: return 14;
            }
        }

        public static double GetNamedSize(NamedSize size, Element targetElement) => GetNamedSize(size, targetElement?.GetType());
    }

    public partial class Command : ICommand
    {
        readonly Action<object> _execute;
        readonly Func<object, bool> _canExecute;

        public Command(Action<object> execute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public Command(Action execute) : this(o => execute())
        {
            if (execute == null)
                throw new ArgumentNullException(nameof(execute));
        }

        public Command(Action<object> execute, Func<object, bool> canExecute) : this(execute)
        {
            _canExecute = canExecute ?? throw new ArgumentNullException(nameof(canExecute));
        }

        public Command(Action execute, Func<bool> canExecute) : this(o => execute(), o => canExecute())
        {
            if (execute == null)
                throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute(parameter);

        public void Execute(object parameter) => _execute(parameter);
    }

    public sealed partial class Command<T> : Command
    {
        public Command(Action<T> execute) : base(o =>
        {
            if (IsValidParameter(o))
                execute((T)o);
        })
        {
            if (execute == null)
                throw new ArgumentNullException(nameof(execute));
        }

        public Command(Action<T> execute, Func<T, bool> canExecute) : base(o =>
        {
            if (IsValidParameter(o))
                execute((T)o);
        }, o => IsValidParameter(o) && canExecute((T)o))
        {
            if (execute == null)
                throw new ArgumentNullException(nameof(execute));
        }

        static bool IsValidParameter(object o)
        {
            if (o != null)
                return o is T;
            var t = typeof(T);
            return !t.GetTypeInfo().IsValueType || Nullable.GetUnderlyingType(t) != null;
        }
    }

    public interface IMessagingCenter
    {
        void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class;
        void Send<TSender>(TSender sender, string message) where TSender : class;
        void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class;
        void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class;
        void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class;
        void Unsubscribe<TSender>(object subscriber, string message) where TSender : class;
    }

    public partial class MessagingCenter : IMessagingCenter
    {
        sealed class Subscription
        {
            /// <summary>
            /// This stub holds subscribers through strong references, so a subscriber stays alive
            /// until it unsubscribes or the center is replaced; Xamarin.Forms keeps them through
            /// weak references.
            /// </summary>
            public object Subscriber;
            public object Source;
            public Action<object, object> Callback;
        }

        readonly Dictionary<(string, Type, Type), List<Subscription>> _subscriptions = new Dictionary<(string, Type, Type), List<Subscription>>();

        public static IMessagingCenter Instance { get; private set; } = new MessagingCenter();

        internal static void Reset() => Instance = new MessagingCenter();

        public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class
            => Instance.Send(sender, message, args);

        public static void Send<TSender>(TSender sender, string message) where TSender : class
            => Instance.Send(sender, message);

        public static void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class
            => Instance.Subscribe(subscriber, message, callback, source);

        public static void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class
            => Instance.Subscribe(subscriber, message, callback, source);

        public static void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class
            => Instance.Unsubscribe<TSender, TArgs>(subscriber, message);

        public static void Unsubscribe<TSender>(object subscriber, string message) where TSender : class
            => Instance.Unsubscribe<TSender>(subscriber, message);

        void IMessagingCenter.Send<TSender, TArgs>(TSender sender, string message, TArgs args)
            => InnerSend(message, typeof(TSender), typeof(TArgs), sender, args);

        void IMessagingCenter.Send<TSender>(TSender sender, string message)
            => InnerSend(message, typeof(TSender), null, sender, null);

        void IMessagingCenter.Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source)
            => InnerSubscribe(subscriber, message, typeof(TSender), typeof(TArgs), source, (s, a) => callback((TSender)s, (TArgs)a));

        void IMessagingCenter.Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source)
            => InnerSubscribe(subscriber, message, typeof(TSender), null, source, (s, a) => callback((TSender)s));

        void IMessagingCenter.Unsubscribe<TSender, TArgs>(object subscriber, string message)
            => InnerUnsubscribe(message, typeof(TSender), typeof(TArgs), subscriber);

        void IMessagingCenter.Unsubscribe<TSender>(object subscriber, string message)
            => InnerUnsubscribe(message, typeof(TSender), null, subscriber);

        void InnerSend(string message, Type senderType, Type argType, object sender, object args)
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));
            List<Subscription> list;
            lock (_subscriptions)
            {
                if (!_subscriptions.TryGetValue((message, senderType, argType), out list))
                    return;
                list = list.ToList();
            }
            foreach (var subscription in list)
            {
                if (subscription.Source == null || subscription.Source == sender)
                    subscription.Callback(sender, args);
            }
        }

        void InnerSubscribe(object subscriber, string message, Type senderType, Type argType, object source, Action<object, object> callback)
        {
            if (subscriber == null)
                throw new ArgumentNullException(nameof(subscriber));
            lock (_subscriptions)
            {
                var key = (message, senderType, argType);
                if (!_subscriptions.TryGetValue(key, out var list))
                    _subscriptions[key] = list = new List<Subscription>();
                list.Add(new Subscription { Subscriber = subscriber, Source = source, Callback = callback });
            }
        }

        void InnerUnsubscribe(string message, Type senderType, Type argType, object subscriber)
        {
            lock (_subscriptions)
            {
                if (_subscriptions.TryGetValue((message, senderType, argType), out var list))
                    list.RemoveAll(s => s.Subscriber == subscriber);
            }
        }
    }

    public enum DependencyFetchTarget
    {
        GlobalInstance,
        NewInstance
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public partial class DependencyAttribute : Attribute
    {
        public DependencyAttribute(Type implementorType)
        {
            Implementor = implementorType;
        }

        internal Type Implementor { get; }
    }

    public static partial class DependencyService
    {
        static readonly object Gate = new object();
        static readonly List<Type> Types = new List<Type>();
        static readonly Dictionary<Type, object> Globals = new Dictionary<Type, object>();
        static bool _scanned;

        public static void Register<T>() where T : class => Register(typeof(T));

        public static void Register<T, TImpl>() where T : class where TImpl : class, T
        {
            lock (Gate)
            {
                Types.Insert(0, typeof(TImpl));
                Globals.Remove(typeof(T));
            }
        }

        public static void RegisterSingleton<T>(T instance) where T : class
        {
            lock (Gate)
                Globals[typeof(T)] = instance;
        }

        static void Register(Type type)
        {
            lock (Gate)
            {
                Types.Insert(0, type);
                foreach (var key in Globals.Keys.Where(k => k.IsAssignableFrom(type)).ToList())
                    Globals.Remove(key);
            }
        }

        // An interface nothing implements gives null, as on a device.
        public static T Get<T>(DependencyFetchTarget fetchTarget = DependencyFetchTarget.GlobalInstance) where T : class
        {
            lock (Gate)
            {
                Scan();
                if (fetchTarget == DependencyFetchTarget.GlobalInstance && Globals.TryGetValue(typeof(T), out var global))
                    return (T)global;
                var type = Types.FirstOrDefault(t => typeof(T).IsAssignableFrom(t));
                if (type == null)
                    return null;
                var instance = (T)Activator.CreateInstance(type);
                if (fetchTarget == DependencyFetchTarget.GlobalInstance)
                    Globals[typeof(T)] = instance;
                return instance;
            }
        }

        static void Scan()
        {
            if (_scanned)
                return;
            _scanned = true;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (var attribute in assembly.GetCustomAttributes<DependencyAttribute>())
                    Types.Add(attribute.Implementor);
            }
        }
    }

    [TypeConverter(typeof(EasingTypeConverter))]
    public partial class Easing
    {
        readonly Func<double, double> _easingFunc;

        public static readonly Easing Linear = new Easing(x => x);
        public static readonly Easing SinIn = new Easing(x => 1 - Math.Cos(x * Math.PI / 2));
        public static readonly Easing SinOut = new Easing(x => Math.Sin(x * Math.PI / 2));
        public static readonly Easing SinInOut = new Easing(x => -Math.Cos(Math.PI * x) / 2 + 0.5);
        public static readonly Easing CubicIn = new Easing(x => x * x * x);
        public static readonly Easing CubicOut = new Easing(x => Math.Pow(x - 1, 3) + 1);
        public static readonly Easing CubicInOut = new Easing(x => x < 0.5 ? 4 * x * x * x : Math.Pow(2 * x - 2, 3) / 2 + 1);
        /// <summary>
        /// BounceOut and BounceIn are linear in this stub, unlike the bouncing curves of
        /// Xamarin.Forms.
        /// </summary>
        public static readonly Easing BounceOut = new Easing(x => x);
        public static readonly Easing BounceIn = new Easing(x => x);
        public static readonly Easing SpringIn = new Easing(x => x * x * (2.7 * x - 1.7));
        public static readonly Easing SpringOut = new Easing(x => (x - 1) * (x - 1) * (2.7 * (x - 1) + 1.7) + 1);

        public Easing(Func<double, double> easingFunc)
        {
            _easingFunc = easingFunc ?? throw new ArgumentNullException(nameof(easingFunc));
        }

        public double Ease(double v) => _easingFunc(v);

        public static implicit operator Easing(Func<double, double> func) => new Easing(func);
    }

    // Animations finish at once: the element takes its end state and the task completes (false = not cancelled).
    public static partial class ViewExtensions
    {
        static readonly Task<bool> Done = Task.FromResult(false);

        public static Task<bool> FadeTo(this VisualElement view, double opacity, uint length = 250, Easing easing = null)
        {
            view.Opacity = opacity;
            return Done;
        }

        public static Task<bool> ScaleTo(this VisualElement view, double scale, uint length = 250, Easing easing = null)
        {
            view.Scale = scale;
            return Done;
        }

        public static Task<bool> TranslateTo(this VisualElement view, double x, double y, uint length = 250, Easing easing = null)
        {
            view.TranslationX = x;
            view.TranslationY = y;
            return Done;
        }
    }
}
