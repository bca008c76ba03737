// Stand-in for Xamarin.Forms (not served here): BindableProperty and BindableObject, a layered value store with bindings.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    public enum BindingMode
    {
        Default,
        TwoWay,
        OneWay,
        OneWayToSource,
        OneTime
    }

    public sealed partial class BindableProperty
    {
        public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);
        public delegate void BindingPropertyChangingDelegate(BindableObject bindable, object oldValue, object newValue);
        public delegate object CoerceValueDelegate(BindableObject bindable, object value);
        public delegate bool ValidateValueDelegate(BindableObject bindable, object value);
        public delegate object CreateDefaultValueDelegate(BindableObject bindable);

        BindableProperty(string propertyName, Type returnType, Type declaringType, object defaultValue, BindingMode defaultBindingMode,
            ValidateValueDelegate validateValue, BindingPropertyChangedDelegate propertyChanged, BindingPropertyChangingDelegate propertyChanging,
            CoerceValueDelegate coerceValue, CreateDefaultValueDelegate defaultValueCreator, bool isReadOnly, bool isAttached)
        {
            if (propertyName == null)
                throw new ArgumentNullException(nameof(propertyName));
            PropertyName = propertyName;
            ReturnType = returnType ?? throw new ArgumentNullException(nameof(returnType));
            DeclaringType = declaringType;
            // Here a default of the wrong type is converted where possible, and otherwise kept as
            // given. Xamarin.Forms instead rejects any default that is not an instance of the
            // return type with ArgumentException.
            if (defaultValue == null && returnType.IsValueType && Nullable.GetUnderlyingType(returnType) == null)
                defaultValue = Activator.CreateInstance(returnType);
            else if (defaultValue != null && !returnType.IsInstanceOfType(defaultValue) && Internals.ValueConversion.TryConvert(defaultValue, returnType, out var converted))
                defaultValue = converted;
            DefaultValue = defaultValue;
            DefaultBindingMode = defaultBindingMode == BindingMode.Default ? BindingMode.OneWay : defaultBindingMode;
            ValidateValue = validateValue;
            PropertyChanged = propertyChanged;
            PropertyChanging = propertyChanging;
            CoerceValue = coerceValue;
            DefaultValueCreator = defaultValueCreator;
            IsReadOnly = isReadOnly;
            IsAttached = isAttached;
        }

        public string PropertyName { get; }
        public Type ReturnType { get; }
        public Type DeclaringType { get; }
        public object DefaultValue { get; }
        public BindingMode DefaultBindingMode { get; }
        public bool IsReadOnly { get; }
        internal bool IsAttached { get; }
        internal ValidateValueDelegate ValidateValue { get; }
        internal BindingPropertyChangedDelegate PropertyChanged { get; }
        internal BindingPropertyChangingDelegate PropertyChanging { get; }
        internal CoerceValueDelegate CoerceValue { get; }
        internal CreateDefaultValueDelegate DefaultValueCreator { get; }

        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
        {
            return new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue,
                propertyChanged, propertyChanging, coerceValue, defaultValueCreator, false, false);
        }

        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue,
            BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
        {
            return new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue,
                propertyChanged, propertyChanging, coerceValue, defaultValueCreator, false, true);
        }

        public static BindablePropertyKey CreateReadOnly(string propertyName, Type returnType, Type declaringType, object defaultValue,
            BindingMode defaultBindingMode = BindingMode.OneWayToSource, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
        {
            return new BindablePropertyKey(new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode,
                validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator, true, false));
        }

        internal object GetDefaultValue(BindableObject bindable) => DefaultValueCreator != null ? DefaultValueCreator(bindable) : DefaultValue;

        internal bool TryConvert(ref object value)
        {
            if (value == null)
                return !ReturnType.IsValueType || Nullable.GetUnderlyingType(ReturnType) != null;
            if (ReturnType.IsInstanceOfType(value))
                return true;
            if (Internals.ValueConversion.TryConvert(value, ReturnType, out var converted))
            {
                value = converted;
                return true;
            }
            return false;
        }

        public override string ToString() => DeclaringType?.Name + "." + PropertyName;
    }

    public sealed partial class BindablePropertyKey
    {
        internal BindablePropertyKey(BindableProperty property)
        {
            BindableProperty = property;
        }

        public BindableProperty BindableProperty { get; }
    }

    // Where a value comes from; a higher layer wins.
    internal enum ValueLayer
    {
        Inherited = 1,
        Style = 2,
        Local = 3,
        Trigger = 4
    }

    public abstract partial class BindableObject : INotifyPropertyChanged
    {
        public static readonly BindableProperty BindingContextProperty = BindableProperty.Create(nameof(BindingContext), typeof(object),
            typeof(BindableObject), null, propertyChanged: (b, o, n) => b.BindingContextChangedCore());

        sealed class Slot
        {
            public object Value;
            public object Default;
            public bool HasLocal, HasStyle, HasInherited;
            public object Local, Style, Inherited;
            public BindingExpression LocalBinding, StyleBinding;
            public List<KeyValuePair<object, object>> Triggers;
            public string DynamicKey;
            public ValueLayer DynamicLayer;
        }

        readonly Dictionary<BindableProperty, Slot> _slots = new Dictionary<BindableProperty, Slot>();

        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;
        public event EventHandler BindingContextChanged;

        public object BindingContext
        {
            get => GetValue(BindingContextProperty);
            set => SetValue(BindingContextProperty, value);
        }

        Slot GetSlot(BindableProperty property, bool create)
        {
            if (_slots.TryGetValue(property, out var slot) || !create)
                return slot;
            var defaultValue = property.GetDefaultValue(this);
            slot = new Slot { Value = defaultValue, Default = defaultValue };
            _slots[property] = slot;
            return slot;
        }

        public object GetValue(BindableProperty property)
        {
            if (property == null)
                throw new ArgumentNullException(nameof(property));
            var slot = GetSlot(property, false);
            if (slot != null)
                return slot.Value;
            if (property.DefaultValueCreator != null)
                return GetSlot(property, true).Value;
            return property.DefaultValue;
        }

        public void SetValue(BindableProperty property, object value)
        {
            if (property == null)
                throw new ArgumentNullException(nameof(property));
            if (property.IsReadOnly)
                throw new InvalidOperationException($"The BindableProperty \"{property.PropertyName}\" is readonly.");
            SetLocal(property, value, false);
        }

        public void SetValue(BindablePropertyKey propertyKey, object value)
        {
            // A null key fails here with NullReferenceException, rather than the
            // ArgumentNullException Xamarin.Forms throws.
            SetLocal(propertyKey.BindableProperty, value, false);
        }

        /// <summary>
        /// A read-only property is cleared here without complaint. Xamarin.Forms throws
        /// InvalidOperationException for it unless the BindablePropertyKey overload is used.
        /// </summary>
        public void ClearValue(BindableProperty property)
        {
            var slot = GetSlot(property, false);
            if (slot == null)
                return;
            slot.HasLocal = false;
            slot.Local = null;
            Recompute(property, slot, true);
        }

        public void ClearValue(BindablePropertyKey propertyKey) => ClearValue(propertyKey.BindableProperty);

        public bool IsSet(BindableProperty property)
        {
            var slot = GetSlot(property, false);
            return slot != null && (slot.HasLocal || slot.HasStyle || slot.Triggers?.Count > 0);
        }

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            if (targetProperty == null)
                throw new ArgumentNullException(nameof(targetProperty));
            if (binding == null)
                throw new ArgumentNullException(nameof(binding));
            SetBindingCore(targetProperty, binding, ValueLayer.Local, null);
        }

        public static void SetInheritedBindingContext(BindableObject bindable, object value)
        {
            if (bindable == null)
                return;
            var slot = bindable.GetSlot(BindingContextProperty, true);
            slot.HasInherited = true;
            slot.Inherited = value;
            if (slot.HasLocal || slot.LocalBinding != null)
            {
                // A binding on BindingContext itself reads the inherited context.
                slot.LocalBinding?.Apply(value);
                return;
            }
            bindable.Recompute(BindingContextProperty, slot, true);
        }

        protected void ApplyBindings() => ApplyContextBindings();

        protected virtual void OnBindingContextChanged()
        {
            BindingContextChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanging([CallerMemberName] string propertyName = null)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }

        void BindingContextChangedCore()
        {
            ApplyContextBindings();
            OnBindingContextChanged();
        }

        void ApplyContextBindings()
        {
            var context = BindingContext;
            foreach (var pair in _slots.ToArray())
            {
                if (pair.Key == BindingContextProperty)
                    continue;
                if (pair.Value.LocalBinding != null && pair.Value.LocalBinding.UsesContext)
                    pair.Value.LocalBinding.Apply(context);
                if (pair.Value.StyleBinding != null && pair.Value.StyleBinding.UsesContext)
                    pair.Value.StyleBinding.Apply(context);
            }
            _triggerBindings?.ForEach(b => { if (b.UsesContext) b.Apply(context); });
        }

        // Bindings whose source is found by walking ancestors are applied again when the tree changes.
        internal void ReapplyRelativeBindings()
        {
            var context = BindingContext;
            foreach (var pair in _slots.ToArray())
            {
                if (pair.Value.LocalBinding != null && pair.Value.LocalBinding.IsRelative)
                    pair.Value.LocalBinding.Apply(context);
                if (pair.Value.StyleBinding != null && pair.Value.StyleBinding.IsRelative)
                    pair.Value.StyleBinding.Apply(context);
            }
        }

        List<BindingExpression> _triggerBindings;

        internal void SetBindingCore(BindableProperty property, BindingBase binding, ValueLayer layer, object owner)
        {
            var slot = GetSlot(property, true);
            var expression = binding.CreateExpression(this, property, layer, owner);
            if (layer == ValueLayer.Local)
            {
                slot.LocalBinding?.Unapply();
                slot.LocalBinding = expression;
            }
            else if (layer == ValueLayer.Style)
            {
                slot.StyleBinding?.Unapply();
                slot.StyleBinding = expression;
            }
            else
            {
                (_triggerBindings ?? (_triggerBindings = new List<BindingExpression>())).Add(expression);
            }
            var context = property == BindingContextProperty ? (slot.HasInherited ? slot.Inherited : null) : BindingContext;
            expression.Apply(context);
        }

        internal void RemoveTriggerBindings(object owner, BindableProperty property)
        {
            if (_triggerBindings == null)
                return;
            foreach (var b in _triggerBindings.Where(b => b.Owner == owner && b.Property == property).ToList())
            {
                b.Unapply();
                _triggerBindings.Remove(b);
            }
        }

        // Called by a binding when its source value changes.
        internal void SetValueFromBinding(BindableProperty property, object value, ValueLayer layer, object owner)
        {
            if (!property.TryConvert(ref value))
                return;
            var slot = GetSlot(property, true);
            switch (layer)
            {
                case ValueLayer.Local:
                    value = Coerce(property, value);
                    slot.HasLocal = true;
                    slot.Local = value;
                    break;
                case ValueLayer.Style:
                    slot.HasStyle = true;
                    slot.Style = value;
                    break;
                case ValueLayer.Trigger:
                    SetTriggerEntry(slot, owner, value);
                    break;
            }
            Recompute(property, slot, true);
        }

        object Coerce(BindableProperty property, object value)
        {
            if (property.ValidateValue != null && !property.ValidateValue(this, value))
                throw new ArgumentException($"Value is an invalid value for {property.PropertyName}", nameof(value));
            return property.CoerceValue != null ? property.CoerceValue(this, value) : value;
        }

        void SetLocal(BindableProperty property, object value, bool fromBinding)
        {
            if (!property.TryConvert(ref value))
                return;
            value = Coerce(property, value);
            var slot = GetSlot(property, true);
            var binding = slot.LocalBinding;
            if (binding != null && !fromBinding && (binding.Mode == BindingMode.OneWay || binding.Mode == BindingMode.OneTime))
            {
                binding.Unapply();
                slot.LocalBinding = null;
            }
            if (slot.DynamicKey != null && slot.DynamicLayer == ValueLayer.Local && !fromBinding)
                slot.DynamicKey = null;
            slot.HasLocal = true;
            slot.Local = value;
            Recompute(property, slot, fromBinding);
        }

        // Style and trigger setters, inherited contexts and dynamic resources write into their own layer.
        internal void SetValueInLayer(BindableProperty property, object value, ValueLayer layer, object owner = null)
        {
            if (layer == ValueLayer.Local)
            {
                SetLocal(property, value, true);
                return;
            }
            // Style and trigger values skip ValidateValue and CoerceValue here, while only the
            // local layer goes through Coerce. Xamarin.Forms validates and coerces values from
            // style and trigger setters as well.
            if (!property.TryConvert(ref value))
                return;
            var slot = GetSlot(property, true);
            if (layer == ValueLayer.Style)
            {
                slot.HasStyle = true;
                slot.Style = value;
            }
            else if (layer == ValueLayer.Trigger)
            {
                SetTriggerEntry(slot, owner, value);
            }
            Recompute(property, slot, true);
        }

        internal void ClearValueInLayer(BindableProperty property, ValueLayer layer, object owner = null)
        {
            var slot = GetSlot(property, false);
            if (slot == null)
                return;
            if (layer == ValueLayer.Style)
            {
                slot.HasStyle = false;
                slot.Style = null;
                slot.StyleBinding?.Unapply();
                slot.StyleBinding = null;
                if (slot.DynamicLayer == ValueLayer.Style)
                    slot.DynamicKey = null;
            }
            else if (layer == ValueLayer.Trigger)
            {
                slot.Triggers?.RemoveAll(t => t.Key == owner);
                RemoveTriggerBindings(owner, property);
            }
            else if (layer == ValueLayer.Local)
            {
                slot.HasLocal = false;
                slot.Local = null;
            }
            Recompute(property, slot, true);
        }

        static void SetTriggerEntry(Slot slot, object owner, object value)
        {
            if (slot.Triggers == null)
                slot.Triggers = new List<KeyValuePair<object, object>>();
            var index = slot.Triggers.FindIndex(t => t.Key == owner);
            if (index >= 0)
                slot.Triggers[index] = new KeyValuePair<object, object>(owner, value);
            else
                slot.Triggers.Add(new KeyValuePair<object, object>(owner, value));
        }

        void Recompute(BindableProperty property, Slot slot, bool fromBinding)
        {
            object value;
            if (slot.Triggers != null && slot.Triggers.Count > 0)
                value = slot.Triggers[slot.Triggers.Count - 1].Value;
            else if (slot.HasLocal)
                value = slot.Local;
            else if (slot.HasStyle)
                value = slot.Style;
            else if (slot.HasInherited)
                value = slot.Inherited;
            else
                value = slot.Default;
            var old = slot.Value;
            if (Equals(old, value))
            {
                if (!fromBinding)
                    slot.LocalBinding?.ApplyToSource(value);
                return;
            }
            property.PropertyChanging?.Invoke(this, old, value);
            OnPropertyChanging(property.PropertyName);
            slot.Value = value;
            if (!fromBinding)
                slot.LocalBinding?.ApplyToSource(value);
            OnPropertyChanged(property.PropertyName);
            property.PropertyChanged?.Invoke(this, old, value);
        }

        public void SetDynamicResource(BindableProperty property, string key) => SetDynamicResourceCore(property, key, ValueLayer.Local);

        // Dynamic resources: the key is looked up through the element's resources whenever the tree or resources change.
        internal void SetDynamicResourceCore(BindableProperty property, string key, ValueLayer layer)
        {
            var slot = GetSlot(property, true);
            slot.DynamicKey = key;
            slot.DynamicLayer = layer;
            ResolveDynamic(property, slot);
        }

        void ResolveDynamic(BindableProperty property, Slot slot)
        {
            if (slot.DynamicKey == null)
                return;
            if (!TryFindResource(slot.DynamicKey, out var value))
                return;
            var key = slot.DynamicKey;
            var layer = slot.DynamicLayer;
            if (!property.TryConvert(ref value))
                return;
            if (layer == ValueLayer.Style)
            {
                slot.HasStyle = true;
                slot.Style = value;
            }
            else
            {
                slot.HasLocal = true;
                slot.Local = value;
            }
            Recompute(property, slot, true);
            slot.DynamicKey = key;
        }

        internal void ResolveDynamicResources()
        {
            foreach (var pair in _slots.ToArray())
            {
                if (pair.Value.DynamicKey != null)
                    ResolveDynamic(pair.Key, pair.Value);
            }
        }

        internal virtual bool TryFindResource(string key, out object value)
        {
            return Internals.ResourceLookup.TryGetApplicationResource(key, out value);
        }
    }
}
