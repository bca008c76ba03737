// Stand-in for Xamarin.Forms (not served here): bindings (Binding, RelativeBindingSource, TypedBinding) and their live expressions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract partial class BindingBase
    {
        public BindingMode Mode { get; set; }
        public string StringFormat { get; set; }
        public object TargetNullValue { get; set; }
        public object FallbackValue { get; set; }

        internal abstract BindingExpression CreateExpression(BindableObject target, BindableProperty property, ValueLayer layer, object owner);

        internal BindingMode EffectiveMode(BindableProperty property) => Mode == BindingMode.Default ? property.DefaultBindingMode : Mode;
    }

    public enum RelativeBindingSourceMode
    {
        TemplatedParent,
        Self,
        FindAncestor,
        FindAncestorBindingContext
    }

    public sealed partial class RelativeBindingSource
    {
        /// <summary>
        /// Unlike Xamarin.Forms, which throws InvalidOperationException when FindAncestor or
        /// FindAncestorBindingContext is given no ancestorType, this stub accepts null here, and
        /// FindAncestor then matches the nearest parent element of any type.
        /// </summary>
        public RelativeBindingSource(RelativeBindingSourceMode mode, Type ancestorType = null, int ancestorLevel = 1)
        {
            Mode = mode;
            AncestorType = ancestorType;
            AncestorLevel = ancestorLevel;
        }

        public RelativeBindingSourceMode Mode { get; }
        public Type AncestorType { get; }
        public int AncestorLevel { get; }
        public static RelativeBindingSource Self { get; } = new RelativeBindingSource(RelativeBindingSourceMode.Self);
        public static RelativeBindingSource TemplatedParent { get; } = new RelativeBindingSource(RelativeBindingSourceMode.TemplatedParent);
    }

    public sealed partial class Binding : BindingBase
    {
        public const string SelfPath = ".";

        public Binding()
        {
        }

        public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null,
            string stringFormat = null, object source = null)
        {
            // Xamarin.Forms throws ArgumentNullException for a null path and ArgumentException for
            // a blank one, but this stub stores either, and Parse then gives no parts, so the
            // binding reads the source object itself as if the path were ".".
            Path = path;
            Mode = mode;
            Converter = converter;
            ConverterParameter = converterParameter;
            StringFormat = stringFormat;
            Source = source;
        }

        public string Path { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public object Source { get; set; }
        public string UpdateSourceEventName { get; set; }

        internal override BindingExpression CreateExpression(BindableObject target, BindableProperty property, ValueLayer layer, object owner)
            => new PathBindingExpression(this, target, property, layer, owner);
    }

    public abstract partial class TypedBindingBase : BindingBase
    {
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public object Source { get; set; }
        public string UpdateSourceEventName { get; set; }
    }

    // The live side of a binding applied to one target property.
    internal abstract class BindingExpression
    {
        protected BindingExpression(BindingBase binding, BindableObject target, BindableProperty property, ValueLayer layer, object owner)
        {
            Binding = binding;
            Target = target;
            Property = property;
            Layer = layer;
            Owner = owner;
            Mode = binding.EffectiveMode(property);
        }

        public BindingBase Binding { get; }
        public BindableObject Target { get; }
        public BindableProperty Property { get; }
        public ValueLayer Layer { get; }
        public object Owner { get; }
        public BindingMode Mode { get; }
        public abstract bool UsesContext { get; }
        public virtual bool IsRelative => false;
        protected bool Applying;
        protected bool Detached;

        public abstract void Apply(object context);
        public abstract void Unapply();
        public abstract void ApplyToSource(object targetValue);

        protected object ToTarget(object value, IValueConverter converter, object parameter, bool resolved)
        {
            if (!resolved)
                return Binding.FallbackValue ?? Property.GetDefaultValue(Target);
            if (converter != null)
                value = converter.Convert(value, Property.ReturnType, parameter, CultureInfo.CurrentUICulture);
            if (value == null && Binding.TargetNullValue != null)
                value = Binding.TargetNullValue;
            if (Binding.StringFormat != null && value != null)
                value = string.Format(CultureInfo.CurrentCulture, Binding.StringFormat, value);
            if (value == null && Property.ReturnType.IsValueType && Nullable.GetUnderlyingType(Property.ReturnType) == null)
                value = Property.GetDefaultValue(Target);
            return value;
        }

        protected void SetTarget(object value)
        {
            if (Detached)
                return;
            Applying = true;
            try
            {
                Target.SetValueFromBinding(Property, value, Layer, Owner);
            }
            finally
            {
                Applying = false;
            }
        }

        protected static object FindAncestor(BindableObject target, Type type, int level)
        {
            var element = (target as Element)?.Parent;
            var count = 0;
            while (element != null)
            {
                if (type == null || type.IsInstanceOfType(element))
                {
                    if (++count >= Math.Max(1, level))
                        return element;
                }
                element = element.Parent;
            }
            return null;
        }

        // Runs the work on the main thread, as XF does for property changes raised elsewhere.
        protected static void OnMainThread(Action action)
        {
            if (Internals.MainThreadDispatcher.IsRunning && !Internals.MainThreadDispatcher.IsMainThread)
                Internals.MainThreadDispatcher.Post(action);
            else
                action();
        }
    }

    internal sealed class PathBindingExpression : BindingExpression
    {
        sealed class Part
        {
            public string Name;
            public object[] Index;
            public string IndexText;
        }

        readonly Binding _binding;
        readonly Part[] _parts;
        readonly List<KeyValuePair<INotifyPropertyChanged, PropertyChangedEventHandler>> _subscriptions = new List<KeyValuePair<INotifyPropertyChanged, PropertyChangedEventHandler>>();
        readonly List<KeyValuePair<System.Collections.Specialized.INotifyCollectionChanged, System.Collections.Specialized.NotifyCollectionChangedEventHandler>> _collectionSubscriptions
            = new List<KeyValuePair<System.Collections.Specialized.INotifyCollectionChanged, System.Collections.Specialized.NotifyCollectionChangedEventHandler>>();
        object _context;
        object _source;
        bool _applied;

        public PathBindingExpression(Binding binding, BindableObject target, BindableProperty property, ValueLayer layer, object owner)
            : base(binding, target, property, layer, owner)
        {
            _binding = binding;
            _parts = Parse(binding.Path);
        }

        public override bool UsesContext => _binding.Source == null;
        public override bool IsRelative => _binding.Source is RelativeBindingSource;

        static Part[] Parse(string path)
        {
            var parts = new List<Part>();
            if (string.IsNullOrWhiteSpace(path) || path.Trim() == ".")
                return parts.ToArray();
            foreach (var raw in path.Trim().Split('.'))
            {
                var segment = raw.Trim();
                if (segment.Length == 0)
                    continue;
                var bracket = segment.IndexOf('[');
                if (bracket < 0)
                {
                    parts.Add(new Part { Name = segment });
                    continue;
                }
                if (bracket > 0)
                    parts.Add(new Part { Name = segment.Substring(0, bracket) });
                var rest = segment.Substring(bracket);
                while (rest.StartsWith("["))
                {
                    var end = rest.IndexOf(']');
                    var text = rest.Substring(1, end - 1);
                    parts.Add(new Part { IndexText = text });
                    rest = rest.Substring(end + 1);
                }
            }
            return parts.ToArray();
        }

        object ResolveSource(object context)
        {
            var source = _binding.Source;
            if (source == null)
                return context;
            if (source is RelativeBindingSource relative)
            {
                switch (relative.Mode)
                {
                    case RelativeBindingSourceMode.Self:
                        return Target;
                    case RelativeBindingSourceMode.FindAncestor:
                        return FindAncestor(Target, relative.AncestorType, relative.AncestorLevel);
                    case RelativeBindingSourceMode.FindAncestorBindingContext:
                        return FindAncestorWithContext(relative.AncestorType, relative.AncestorLevel);
                    // TemplatedParent lands here and resolves to a null source in this stub, so a
                    // binding with a path pushes FallbackValue or the property default;
                    // Xamarin.Forms instead resolves the control whose ControlTemplate contains
                    // the target.
                    default:
                        return null;
                }
            }
            return source;
        }

        object FindAncestorWithContext(Type type, int level)
        {
            var element = (Target as Element)?.Parent;
            var count = 0;
            while (element != null)
            {
                var bc = element.BindingContext;
                if (bc != null && (type == null || type.IsInstanceOfType(bc)))
                {
                    if (++count >= Math.Max(1, level))
                        return bc;
                }
                element = element.Parent;
            }
            return null;
        }

        public override void Apply(object context)
        {
            if (Detached)
                return;
            _context = context;
            _source = ResolveSource(context);
            Evaluate();
            if (!_applied && Mode == BindingMode.OneWayToSource)
                ApplyToSource(Target.GetValue(Property));
            _applied = true;
        }

        void Unsubscribe()
        {
            foreach (var s in _subscriptions)
                s.Key.PropertyChanged -= s.Value;
            _subscriptions.Clear();
            foreach (var s in _collectionSubscriptions)
                s.Key.CollectionChanged -= s.Value;
            _collectionSubscriptions.Clear();
        }

        void Evaluate()
        {
            Unsubscribe();
            var subscribe = Mode != BindingMode.OneTime || !_applied;
            if (Mode == BindingMode.OneWayToSource)
            {
                WalkAndSubscribe(out _, out _, _parts.Length - 1, true);
                return;
            }
            var ok = WalkAndSubscribe(out var value, out _, _parts.Length, Mode != BindingMode.OneTime);
            if (_source == null && _binding.Source == null)
                ok = false;
            SetTarget(ToTarget(value, _binding.Converter, _binding.ConverterParameter, ok));
        }

        // Walks the first `count` parts of the path from the source, listening to each object on the way.
        bool WalkAndSubscribe(out object value, out Part last, int count, bool subscribe)
        {
            value = _source;
            last = null;
            if (_source == null && count > 0)
                return false;
            for (var i = 0; i < count; i++)
            {
                var part = _parts[i];
                last = part;
                if (value == null)
                    return false;
                if (subscribe && value is INotifyPropertyChanged npc)
                {
                    var name = part.Name ?? "Item";
                    PropertyChangedEventHandler handler = (s, e) =>
                    {
                        if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name || (part.Name == null && e.PropertyName.StartsWith("Item")))
                            OnMainThread(Reevaluate);
                    };
                    npc.PropertyChanged += handler;
                    _subscriptions.Add(new KeyValuePair<INotifyPropertyChanged, PropertyChangedEventHandler>(npc, handler));
                }
                if (subscribe && part.Name == null && value is System.Collections.Specialized.INotifyCollectionChanged ncc)
                {
                    System.Collections.Specialized.NotifyCollectionChangedEventHandler handler = (s, e) => OnMainThread(Reevaluate);
                    ncc.CollectionChanged += handler;
                    _collectionSubscriptions.Add(new KeyValuePair<System.Collections.Specialized.INotifyCollectionChanged, System.Collections.Specialized.NotifyCollectionChangedEventHandler>(ncc, handler));
                }
                if (!TryGet(value, part, out value))
                    return false;
            }
            if (subscribe && count == _parts.Length && value is INotifyPropertyChanged && _parts.Length == 0)
            {
                // "." binds to the object itself: nothing more to listen to.
            }
            return true;
        }

        void Reevaluate()
        {
            if (Detached || Applying)
                return;
            Evaluate();
        }

        static bool TryGet(object obj, Part part, out object value)
        {
            value = null;
            var type = obj.GetType();
            if (part.Name != null)
            {
                var prop = FindProperty(type, part.Name);
                if (prop == null || prop.GetIndexParameters().Length > 0)
                {
                    var field = type.GetRuntimeFields().FirstOrDefault(f => f.Name == part.Name && f.IsPublic);
                    if (field == null)
                        return false;
                    value = field.GetValue(field.IsStatic ? null : obj);
                    return true;
                }
                try
                {
                    value = prop.GetValue(obj);
                }
                catch (TargetInvocationException)
                {
                    return false;
                }
                return true;
            }
            if (obj is IList list && int.TryParse(part.IndexText, NumberStyles.Integer, CultureInfo.InvariantCulture, out var index))
            {
                if (index < 0 || index >= list.Count)
                    return false;
                value = list[index];
                return true;
            }
            if (obj is IDictionary dict)
            {
                if (!dict.Contains(part.IndexText))
                    return false;
                value = dict[part.IndexText];
                return true;
            }
            var indexer = type.GetRuntimeProperties().FirstOrDefault(p => p.GetIndexParameters().Length == 1);
            if (indexer == null)
                return false;
            if (!Internals.ValueConversion.TryConvert(part.IndexText, indexer.GetIndexParameters()[0].ParameterType, out var key))
                return false;
            try
            {
                value = indexer.GetValue(obj, new[] { key });
                return true;
            }
            catch (TargetInvocationException)
            {
                return false;
            }
        }

        internal static PropertyInfo FindProperty(Type type, string name)
        {
            for (var t = type; t != null; t = t.GetTypeInfo().BaseType)
            {
                var prop = t.GetTypeInfo().GetDeclaredProperty(name);
                if (prop != null && prop.GetMethod != null && !prop.GetMethod.IsStatic)
                    return prop;
            }
            return type.GetRuntimeProperty(name);
        }

        public override void ApplyToSource(object targetValue)
        {
            if (Applying || Detached || !(Mode == BindingMode.TwoWay || Mode == BindingMode.OneWayToSource) || _parts.Length == 0)
                return;
            if (!WalkAndSubscribe(out var owner, out _, _parts.Length - 1, false) || owner == null)
                return;
            var part = _parts[_parts.Length - 1];
            var value = targetValue;
            Type type;
            PropertyInfo prop = null;
            if (part.Name != null)
            {
                prop = FindProperty(owner.GetType(), part.Name);
                if (prop == null || prop.SetMethod == null)
                    return;
                type = prop.PropertyType;
            }
            else
            {
                type = typeof(object);
            }
            if (_binding.Converter != null)
                value = _binding.Converter.ConvertBack(value, type, _binding.ConverterParameter, CultureInfo.CurrentUICulture);
            if (value != null && !type.IsInstanceOfType(value))
            {
                if (value is string s && s.Length == 0 && type.IsValueType)
                    return;
                if (!Internals.ValueConversion.TryConvert(value, type, out value))
                    return;
            }
            if (value == null && type.IsValueType && Nullable.GetUnderlyingType(type) == null)
                return;
            Applying = true;
            try
            {
                if (prop != null)
                    prop.SetValue(owner, value);
                else if (owner is IList list && int.TryParse(part.IndexText, out var i))
                    list[i] = value;
            }
            catch (TargetInvocationException)
            {
            }
            finally
            {
                Applying = false;
            }
        }

        public override void Unapply()
        {
            Detached = true;
            Unsubscribe();
        }
    }
}

namespace Xamarin.Forms.Internals
{
    public sealed partial class TypedBinding<TSource, TProperty> : TypedBindingBase
    {
        internal readonly Func<TSource, (TProperty value, bool success)> Getter;
        internal readonly Action<TSource, TProperty> Setter;
        internal readonly Tuple<Func<TSource, object>, string>[] Handlers;

        public TypedBinding(Func<TSource, (TProperty value, bool success)> getter, Action<TSource, TProperty> setter, Tuple<Func<TSource, object>, string>[] handlers)
        {
            Getter = getter ?? throw new ArgumentNullException(nameof(getter));
            Setter = setter;
            Handlers = handlers;
        }

        internal override BindingExpression CreateExpression(BindableObject target, BindableProperty property, ValueLayer layer, object owner)
            => new Expression(this, target, property, layer, owner);

        sealed class Expression : BindingExpression
        {
            readonly TypedBinding<TSource, TProperty> _binding;
            readonly List<KeyValuePair<INotifyPropertyChanged, PropertyChangedEventHandler>> _subscriptions = new List<KeyValuePair<INotifyPropertyChanged, PropertyChangedEventHandler>>();
            object _source;

            public Expression(TypedBinding<TSource, TProperty> binding, BindableObject target, BindableProperty property, ValueLayer layer, object owner)
                : base(binding, target, property, layer, owner)
            {
                _binding = binding;
            }

            public override bool UsesContext => _binding.Source == null;

            public override void Apply(object context)
            {
                if (Detached)
                    return;
                _source = _binding.Source ?? context;
                Evaluate();
            }

            void Evaluate()
            {
                Unsubscribe();
                if (!(_source is TSource source))
                {
                    SetTarget(ToTarget(null, _binding.Converter, _binding.ConverterParameter, false));
                    return;
                }
                if (Mode != BindingMode.OneTime && _binding.Handlers != null)
                {
                    foreach (var h in _binding.Handlers)
                    {
                        object part;
                        try
                        {
                            part = h.Item1(source);
                        }
                        catch (NullReferenceException)
                        {
                            continue;
                        }
                        if (part is INotifyPropertyChanged npc)
                        {
                            var name = h.Item2;
                            PropertyChangedEventHandler handler = (s, e) =>
                            {
                                if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                                    OnMainThread(() => { if (!Detached && !Applying) Evaluate(); });
                            };
                            npc.PropertyChanged += handler;
                            _subscriptions.Add(new KeyValuePair<INotifyPropertyChanged, PropertyChangedEventHandler>(npc, handler));
                        }
                    }
                }
                (TProperty value, bool success) result;
                try
                {
                    result = _binding.Getter(source);
                }
                catch (NullReferenceException)
                {
                    result = (default, false);
                }
                SetTarget(ToTarget(result.value, _binding.Converter, _binding.ConverterParameter, result.success));
            }

            void Unsubscribe()
            {
                foreach (var s in _subscriptions)
                    s.Key.PropertyChanged -= s.Value;
                _subscriptions.Clear();
            }

            public override void ApplyToSource(object targetValue)
            {
                if (Applying || Detached || _binding.Setter == null || !(Mode == BindingMode.TwoWay || Mode == BindingMode.OneWayToSource))
                    return;
                if (!(_source is TSource source))
                    return;
                var value = targetValue;
                if (_binding.Converter != null)
                    value = _binding.Converter.ConvertBack(value, typeof(TProperty), _binding.ConverterParameter, CultureInfo.CurrentUICulture);
                if (!(value is TProperty) && !ValueConversion.TryConvert(value, typeof(TProperty), out value))
                    return;
                Applying = true;
                try
                {
                    _binding.Setter(source, (TProperty)value);
                }
                finally
                {
                    Applying = false;
                }
            }

            public override void Unapply()
            {
                Detached = true;
                Unsubscribe();
            }
        }
    }
}
