// Stand-in for Xamarin.Forms (not served here): Xamarin.Forms.Internals (NameScope, IDataTemplate, IResourcesProvider) and the
// stand-in's shared helpers: value conversion, resource lookup and the main-thread dispatcher.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace Xamarin.Forms.Internals
{
    public interface INameScope
    {
        object FindByName(string name);
        void RegisterName(string name, object scopedElement);
        void UnregisterName(string name);
    }

    public partial class NameScope : INameScope
    {
        public static readonly BindableProperty NameScopeProperty = BindableProperty.CreateAttached("NameScope", typeof(INameScope), typeof(NameScope), null);

        readonly Dictionary<string, object> _names = new Dictionary<string, object>();

        public static INameScope GetNameScope(BindableObject bindable) => (INameScope)bindable.GetValue(NameScopeProperty);

        public static void SetNameScope(BindableObject bindable, INameScope value)
        {
            if (bindable.GetValue(NameScopeProperty) == null)
                bindable.SetValue(NameScopeProperty, value);
        }

        public object FindByName(string name) => _names.TryGetValue(name, out var value) ? value : null;

        public void RegisterName(string name, object scopedElement)
        {
            if (_names.ContainsKey(name))
                throw new ArgumentException($"An element with the name \"{name}\" already exists in this NameScope");
            _names[name] = scopedElement;
        }

        public void UnregisterName(string name) => _names.Remove(name);

        internal IEnumerable<KeyValuePair<string, object>> Names => _names;
    }

    public interface IDataTemplate
    {
        Func<object> LoadTemplate { get; set; }
    }

    public interface IResourcesProvider
    {
        bool IsResourcesCreated { get; }
        ResourceDictionary Resources { get; set; }
    }

    public interface IDataTemplateController
    {
        string IdString { get; }
        int Id { get; }
    }

    // Resource lookup used by elements, dynamic resources and the XAML loader.
    public static partial class ResourceLookup
    {
        public static bool TryGetResource(Element element, string key, out object value)
        {
            for (var e = element; e != null; e = e.Parent)
            {
                if (e is IResourcesProvider provider && provider.IsResourcesCreated && provider.Resources.TryGetValue(key, out value))
                    return true;
            }
            return TryGetApplicationResource(key, out value);
        }

        public static bool TryGetApplicationResource(string key, out object value)
        {
            value = null;
            var app = Application.Current;
            return app != null && app.IsResourcesCreated && app.Resources.TryGetValue(key, out value);
        }
    }

    // Converts a value to a type as bindings, setters and XAML attribute values need it.
    public static partial class ValueConversion
    {
        public static bool TryConvert(object value, Type targetType, out object result)
        {
            result = value;
            if (targetType == null || targetType == typeof(object))
                return true;
            if (value == null)
                return !targetType.IsValueType || Nullable.GetUnderlyingType(targetType) != null;
            if (targetType.IsInstanceOfType(value))
                return true;
            var underlying = Nullable.GetUnderlyingType(targetType);
            if (underlying != null)
                return TryConvert(value, underlying, out result);
            try
            {
                var op = FindOperator(value.GetType(), targetType);
                if (op != null)
                {
                    result = op.Invoke(null, new[] { value });
                    return true;
                }
                if (targetType == typeof(string))
                {
                    result = value is IFormattable f ? f.ToString(null, CultureInfo.CurrentCulture) : value.ToString();
                    return true;
                }
                if (value is string s)
                    return TryConvertFromString(s, targetType, out result);
                if (targetType.IsEnum)
                {
                    if (value.GetType().IsPrimitive || value is Enum)
                    {
                        result = Enum.ToObject(targetType, System.Convert.ToInt64(value, CultureInfo.InvariantCulture));
                        return true;
                    }
                    return false;
                }
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(targetType))
                {
                    result = System.Convert.ChangeType(value, targetType, CultureInfo.InvariantCulture);
                    return true;
                }
                var converter = FindTypeConverter(targetType);
                if (converter != null && converter.CanConvertFrom(value.GetType()))
                {
                    result = converter.ConvertFrom(CultureInfo.InvariantCulture, value);
                    return true;
                }
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException || e is TargetInvocationException)
            {
            }
            result = null;
            return false;
        }

        // A string for a bindable property: the converter named on the property's CLR property (or attached Get method) comes first.
        public static bool TryConvertForProperty(object value, BindableProperty property, out object result)
        {
            if (value is string s && property.ReturnType != typeof(string) && property.ReturnType != typeof(object))
            {
                var declaring = property.DeclaringType;
                MemberInfo member = declaring?.GetRuntimeProperty(property.PropertyName);
                if (member == null || member.GetCustomAttribute<TypeConverterAttribute>() == null)
                    member = declaring?.GetRuntimeMethods().FirstOrDefault(m => m.IsStatic && m.Name == "Get" + property.PropertyName);
                var converter = FindTypeConverter(member);
                if (converter != null)
                {
                    result = converter.ConvertFromInvariantString(s);
                    return true;
                }
                return TryConvertFromString(s, Nullable.GetUnderlyingType(property.ReturnType) ?? property.ReturnType, out result);
            }
            return TryConvert(value, property.ReturnType, out result);
        }

        public static bool TryConvertFromString(string s, Type targetType, out object result)
        {
            result = null;
            var converter = FindTypeConverter(targetType);
            if (converter != null)
            {
                result = converter.ConvertFromInvariantString(s);
                return true;
            }
            var text = s.Trim();
            if (targetType.IsEnum)
            {
                text = text.Replace('|', ',');
                if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var n))
                {
                    result = Enum.ToObject(targetType, n);
                    return true;
                }
                try
                {
                    result = Enum.Parse(targetType, text, true);
                    return true;
                }
                catch (ArgumentException)
                {
                    return false;
                }
            }
            if (targetType == typeof(bool))
            {
                if (bool.TryParse(text, out var b))
                {
                    result = b;
                    return true;
                }
                return false;
            }
            if (targetType == typeof(TimeSpan))
            {
                if (TimeSpan.TryParse(text, CultureInfo.InvariantCulture, out var ts))
                {
                    result = ts;
                    return true;
                }
                return false;
            }
            if (targetType == typeof(DateTime))
            {
                if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var dt))
                {
                    result = dt;
                    return true;
                }
                return false;
            }
            if (targetType == typeof(Uri))
            {
                result = new Uri(text, UriKind.RelativeOrAbsolute);
                return true;
            }
            if (targetType == typeof(Guid))
            {
                if (Guid.TryParse(text, out var g))
                {
                    result = g;
                    return true;
                }
                return false;
            }
            if (targetType == typeof(char) && text.Length > 0)
            {
                result = s[0];
                return true;
            }
            if (typeof(IConvertible).IsAssignableFrom(targetType) && targetType.IsPrimitive || targetType == typeof(decimal))
            {
                try
                {
                    result = System.Convert.ChangeType(text, targetType, CultureInfo.InvariantCulture);
                    return true;
                }
                catch (FormatException)
                {
                    return false;
                }
                catch (OverflowException)
                {
                    return false;
                }
            }
            var op = FindOperator(typeof(string), targetType);
            if (op != null)
            {
                result = op.Invoke(null, new object[] { s });
                return true;
            }
            return false;
        }

        static MethodInfo FindOperator(Type from, Type to)
        {
            foreach (var type in new[] { to, from })
            {
                foreach (var m in type.GetRuntimeMethods())
                {
                    if (!m.IsStatic || (m.Name != "op_Implicit" && m.Name != "op_Explicit"))
                        continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(from) && to.IsAssignableFrom(m.ReturnType))
                        return m;
                }
            }
            return null;
        }

        static readonly Dictionary<Type, TypeConverter> Converters = new Dictionary<Type, TypeConverter>();

        public static TypeConverter FindTypeConverter(Type type)
        {
            lock (Converters)
            {
                if (Converters.TryGetValue(type, out var cached))
                    return cached;
                var attr = type.GetTypeInfo().GetCustomAttribute<TypeConverterAttribute>();
                var converter = CreateConverter(attr);
                Converters[type] = converter;
                return converter;
            }
        }

        public static TypeConverter FindTypeConverter(MemberInfo member)
        {
            var attr = member?.GetCustomAttribute<TypeConverterAttribute>();
            return CreateConverter(attr);
        }

        static TypeConverter CreateConverter(TypeConverterAttribute attr)
        {
            if (attr == null)
                return null;
            var converterType = Type.GetType(attr.ConverterTypeName);
            if (converterType == null || !typeof(TypeConverter).IsAssignableFrom(converterType))
                return null;
            return (TypeConverter)Activator.CreateInstance(converterType);
        }
    }

    // The app's one main thread: a dispatcher queue with a SynchronizationContext installed, so awaits come back to it.
    public static partial class MainThreadDispatcher
    {
        sealed class Context : SynchronizationContext
        {
            readonly Loop _loop;

            public Context(Loop loop)
            {
                _loop = loop;
            }

            // Work posted for a stopped run (e.g. a late HTTP continuation) is dropped.
            public override void Post(SendOrPostCallback d, object state)
            {
                if (_loop == MainThreadDispatcher._loop)
                    Enqueue(() => d(state), false);
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsMainThread)
                    d(state);
                else
                    Invoke(() => d(state));
            }

            public override SynchronizationContext CreateCopy() => this;
        }

        sealed class Loop
        {
            public readonly BlockingCollection<KeyValuePair<Action, bool>> Queue = new BlockingCollection<KeyValuePair<Action, bool>>();
            public Thread Thread;
            public volatile bool Busy;
            public long LastActivity = DateTime.UtcNow.Ticks;
        }

        static readonly object Gate = new object();
        static Loop _loop;

        public static bool IsRunning => _loop != null;

        // Bumped by Stop(): work scheduled by an earlier run (e.g. a timer) checks it and stops.
        public static int Generation { get; private set; }
        public static bool IsMainThread => _loop != null && Thread.CurrentThread == _loop.Thread;

        // Unhandled exceptions from work on the main thread are reported here (an app on a device would crash).
        public static event Action<Exception> UnhandledException;

        static Loop EnsureStarted()
        {
            var loop = _loop;
            if (loop != null)
                return loop;
            lock (Gate)
            {
                if (_loop != null)
                    return _loop;
                loop = new Loop();
                var thread = new Thread(() => Run(loop)) { IsBackground = true, Name = "Main thread" };
                loop.Thread = thread;
                _loop = loop;
                thread.Start();
                return loop;
            }
        }

        static void Run(Loop loop)
        {
            SynchronizationContext.SetSynchronizationContext(new Context(loop));
            foreach (var item in loop.Queue.GetConsumingEnumerable())
            {
                loop.Busy = true;
                try
                {
                    item.Key();
                }
                catch (Exception e)
                {
                    if (UnhandledException != null)
                        UnhandledException(e);
                    else
                        Console.Error.WriteLine("Unhandled exception on the main thread: " + e);
                }
                finally
                {
                    if (!item.Value)
                        Interlocked.Exchange(ref loop.LastActivity, DateTime.UtcNow.Ticks);
                    loop.Busy = false;
                }
            }
        }

        static void Enqueue(Action action, bool isTimer)
        {
            var loop = EnsureStarted();
            if (!isTimer)
                Interlocked.Exchange(ref loop.LastActivity, DateTime.UtcNow.Ticks);
            try
            {
                loop.Queue.Add(new KeyValuePair<Action, bool>(action, isTimer));
            }
            catch (InvalidOperationException)
            {
                // The loop was stopped.
            }
        }

        public static void Post(Action action) => Enqueue(action, false);

        // Work from a timer tick does not count as activity when waiting for the app to be idle.
        public static void PostTimer(Action action) => Enqueue(action, true);

        public static void Invoke(Action action)
        {
            Invoke<object>(() =>
            {
                action();
                return null;
            });
        }

        public static T Invoke<T>(Func<T> func)
        {
            if (IsMainThread)
                return func();
            EnsureStarted();
            T result = default;
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try
                    {
                        result = func();
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
            if (error != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            return result;
        }

        // Marks outside activity (e.g. an HTTP response) so idle waits start their quiet period again.
        public static void NoteActivity()
        {
            var loop = _loop;
            if (loop != null)
                Interlocked.Exchange(ref loop.LastActivity, DateTime.UtcNow.Ticks);
        }

        public static bool IsIdle(TimeSpan quietPeriod)
        {
            var loop = _loop;
            if (loop == null)
                return true;
            if (loop.Busy || loop.Queue.Count > 0)
                return false;
            return DateTime.UtcNow.Ticks - Interlocked.Read(ref loop.LastActivity) >= quietPeriod.Ticks;
        }

        public static void Stop()
        {
            Loop loop;
            lock (Gate)
            {
                loop = _loop;
                _loop = null;
                Generation++;
            }
            if (loop == null)
                return;
            loop.Queue.CompleteAdding();
            if (Thread.CurrentThread != loop.Thread)
                loop.Thread.Join(TimeSpan.FromSeconds(5));
        }
    }
}
