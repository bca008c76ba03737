// Stand-in for Xamarin.Forms (not served here): Style, Setter, triggers and their conditions, behaviors and effects.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    [ContentProperty(nameof(Setters))]
    public sealed partial class Style
    {
        internal const string StyleClassPrefix = "Xamarin.Forms.StyleClass.";

        readonly List<BindableObject> _targets = new List<BindableObject>();
        AttachedCollection<Behavior> _behaviors;
        AttachedCollection<TriggerBase> _triggers;

        public Style(Type targetType)
        {
            // A null targetType is simply stored in this stub, unlike Xamarin.Forms, which throws
            // ArgumentNullException.
            TargetType = targetType;
        }

        public Type TargetType { get; }
        public Style BasedOn { get; set; }
        public bool ApplyToDerivedTypes { get; set; }
        public string Class { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
        // Triggers and behaviors of a style attach to each styled element, not to the style.
        public IList<TriggerBase> Triggers => _triggers ?? (_triggers = new AttachedCollection<TriggerBase>(null));
        public IList<Behavior> Behaviors => _behaviors ?? (_behaviors = new AttachedCollection<Behavior>(null));

        IEnumerable<Style> Chain()
        {
            var chain = new List<Style>();
            for (var s = this; s != null && !chain.Contains(s); s = s.BasedOn)
                chain.Insert(0, s);
            return chain;
        }

        internal void Apply(BindableObject target)
        {
            // Styled elements are held here by strong references. Xamarin.Forms keeps its targets
            // as weak references, so a style there does not keep an element alive.
            _targets.Add(target);
            foreach (var style in Chain())
            {
                foreach (var setter in style.Setters)
                    setter.Apply(target, ValueLayer.Style, this);
            }
            foreach (var style in Chain())
            {
                foreach (var behavior in style._behaviors ?? Enumerable.Empty<Behavior>())
                    behavior.AttachTo(target);
                foreach (var trigger in style._triggers ?? Enumerable.Empty<TriggerBase>())
                    trigger.AttachTo(target);
            }
        }

        internal void UnApply(BindableObject target)
        {
            _targets.Remove(target);
            foreach (var style in Chain().Reverse())
            {
                foreach (var trigger in style._triggers ?? Enumerable.Empty<TriggerBase>())
                    trigger.DetachFrom(target);
                foreach (var behavior in style._behaviors ?? Enumerable.Empty<Behavior>())
                    behavior.DetachFrom(target);
                foreach (var setter in style.Setters)
                {
                    if (setter.Property != null)
                        target.ClearValueInLayer(setter.Property, ValueLayer.Style);
                }
            }
        }
    }

    [ContentProperty(nameof(Value))]
    public sealed partial class Setter
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }
        public string TargetName { get; set; }

        BindableObject Resolve(BindableObject target)
        {
            if (TargetName == null)
                return target;
            return (target as Element)?.FindByName(TargetName) as BindableObject;
        }

        internal void Apply(BindableObject target, ValueLayer layer, object owner)
        {
            target = Resolve(target);
            // A null target returns silently in this stub, including when TargetName finds
            // nothing. Xamarin.Forms throws ArgumentNullException for a null target.
            if (target == null || Property == null)
                return;
            switch (Value)
            {
                case BindingBase binding:
                    target.SetBindingCore(Property, binding, layer, owner);
                    break;
                case DynamicResource dynamic:
                    target.SetDynamicResourceCore(Property, dynamic.Key, layer);
                    break;
                default:
                    var value = Value;
                    if (value is string && ValueConversion.TryConvertForProperty(value, Property, out var converted))
                        value = converted;
                    target.SetValueInLayer(Property, value, layer, owner);
                    break;
            }
        }

        internal void UnApply(BindableObject target, ValueLayer layer, object owner)
        {
            target = Resolve(target);
            if (target == null || Property == null)
                return;
            target.ClearValueInLayer(Property, layer, owner);
        }
    }

    public abstract partial class TriggerBase : BindableObject, IAttachedObject
    {
        readonly List<BindableObject> _targets = new List<BindableObject>();
        readonly Dictionary<BindableObject, bool> _active = new Dictionary<BindableObject, bool>();

        internal TriggerBase(Type targetType)
        {
            TargetType = targetType;
        }

        public Type TargetType { get; }
        /// <summary>
        /// These action lists stay writable after IsSealed becomes true. In Xamarin.Forms they are
        /// sealed together with the trigger, and adding to them afterwards throws
        /// InvalidOperationException.
        /// </summary>
        public IList<TriggerAction> EnterActions { get; } = new List<TriggerAction>();
        public IList<TriggerAction> ExitActions { get; } = new List<TriggerAction>();
        public bool IsSealed { get; private set; }
        internal virtual IList<Setter> SetterList => null;
        internal abstract IEnumerable<Condition> ConditionList { get; }

        public void AttachTo(BindableObject bindable)
        {
            // A null bindable is silently ignored in this stub, while Xamarin.Forms throws
            // ArgumentNullException when attaching a trigger to null.
            if (bindable == null)
                return;
            IsSealed = true;
            _targets.Add(bindable);
            _active[bindable] = false;
            foreach (var condition in ConditionList)
                condition.Attach(bindable, () => Evaluate(bindable));
            OnAttached(bindable);
            Evaluate(bindable);
        }

        public void DetachFrom(BindableObject bindable)
        {
            if (!_targets.Remove(bindable))
                return;
            foreach (var condition in ConditionList)
                condition.Detach(bindable);
            OnDetached(bindable);
            if (_active.TryGetValue(bindable, out var active) && active)
                Leave(bindable);
            _active.Remove(bindable);
        }

        internal virtual void OnAttached(BindableObject bindable)
        {
        }

        internal virtual void OnDetached(BindableObject bindable)
        {
        }

        void Evaluate(BindableObject bindable)
        {
            if (!_targets.Contains(bindable))
                return;
            var conditions = ConditionList.ToList();
            if (conditions.Count == 0)
                return;
            var holds = conditions.All(c => c.Holds(bindable));
            _active.TryGetValue(bindable, out var was);
            if (holds == was)
                return;
            _active[bindable] = holds;
            if (holds)
                Enter(bindable);
            else
                Leave(bindable);
        }

        void Enter(BindableObject bindable)
        {
            foreach (var action in EnterActions)
                action.DoInvoke(bindable);
            foreach (var setter in SetterList ?? Enumerable.Empty<Setter>())
                setter.Apply(bindable, ValueLayer.Trigger, this);
        }

        void Leave(BindableObject bindable)
        {
            foreach (var setter in SetterList ?? Enumerable.Empty<Setter>())
                setter.UnApply(bindable, ValueLayer.Trigger, this);
            foreach (var action in ExitActions)
                action.DoInvoke(bindable);
        }
    }

    [ContentProperty(nameof(Setters))]
    public sealed partial class Trigger : TriggerBase
    {
        readonly PropertyCondition _condition = new PropertyCondition();

        public Trigger(Type targetType) : base(targetType)
        {
        }

        public BindableProperty Property
        {
            get => _condition.Property;
            set => _condition.Property = value;
        }

        public object Value
        {
            get => _condition.Value;
            set => _condition.Value = value;
        }

        public IList<Setter> Setters { get; } = new List<Setter>();
        internal override IList<Setter> SetterList => Setters;
        internal override IEnumerable<Condition> ConditionList => new[] { _condition };
    }

    [ContentProperty(nameof(Setters))]
    public sealed partial class DataTrigger : TriggerBase
    {
        readonly BindingCondition _condition = new BindingCondition();

        public DataTrigger(Type targetType) : base(targetType)
        {
        }

        public BindingBase Binding
        {
            get => _condition.Binding;
            set => _condition.Binding = value;
        }

        public object Value
        {
            get => _condition.Value;
            set => _condition.Value = value;
        }

        public IList<Setter> Setters { get; } = new List<Setter>();
        internal override IList<Setter> SetterList => Setters;
        internal override IEnumerable<Condition> ConditionList => new[] { _condition };
    }

    [ContentProperty(nameof(Setters))]
    public sealed partial class MultiTrigger : TriggerBase
    {
        public MultiTrigger(Type targetType) : base(targetType)
        {
        }

        public IList<Condition> Conditions { get; } = new List<Condition>();
        public IList<Setter> Setters { get; } = new List<Setter>();
        internal override IList<Setter> SetterList => Setters;
        internal override IEnumerable<Condition> ConditionList => Conditions;
    }

    [ContentProperty(nameof(Actions))]
    public sealed partial class EventTrigger : TriggerBase
    {
        readonly Dictionary<BindableObject, Delegate> _handlers = new Dictionary<BindableObject, Delegate>();

        public EventTrigger() : base(typeof(BindableObject))
        {
        }

        public string Event { get; set; }
        public IList<TriggerAction> Actions { get; } = new List<TriggerAction>();
        internal override IEnumerable<Condition> ConditionList => Enumerable.Empty<Condition>();

        internal override void OnAttached(BindableObject bindable)
        {
            var info = bindable.GetType().GetRuntimeEvent(Event);
            if (info == null)
                throw new InvalidOperationException($"No event named {Event} on type {bindable.GetType()}");
            var method = typeof(EventTrigger).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent));
            var handler = method.CreateDelegate(info.EventHandlerType, new Invoker(this, bindable));
            info.AddEventHandler(bindable, handler);
            _handlers[bindable] = handler;
        }

        internal override void OnDetached(BindableObject bindable)
        {
            if (!_handlers.TryGetValue(bindable, out var handler))
                return;
            bindable.GetType().GetRuntimeEvent(Event).RemoveEventHandler(bindable, handler);
            _handlers.Remove(bindable);
        }

        sealed class Invoker
        {
            public readonly EventTrigger Trigger;
            public readonly BindableObject Target;

            public Invoker(EventTrigger trigger, BindableObject target)
            {
                Trigger = trigger;
                Target = target;
            }
        }

        static void OnEvent(Invoker invoker, object sender, EventArgs e)
        {
            foreach (var action in invoker.Trigger.Actions)
                action.DoInvoke(invoker.Target);
        }
    }

    public abstract partial class Condition
    {
        internal abstract void Attach(BindableObject target, Action changed);
        internal abstract void Detach(BindableObject target);
        internal abstract bool Holds(BindableObject target);

        internal static bool EqualsToValue(object actual, object expected)
        {
            if (Equals(actual, expected))
                return true;
            if (actual == null || expected == null)
                return false;
            return ValueConversion.TryConvert(expected, actual.GetType(), out var converted) && Equals(actual, converted);
        }
    }

    public sealed partial class PropertyCondition : Condition
    {
        readonly Dictionary<BindableObject, System.ComponentModel.PropertyChangedEventHandler> _handlers = new Dictionary<BindableObject, System.ComponentModel.PropertyChangedEventHandler>();

        public BindableProperty Property { get; set; }
        public object Value { get; set; }

        internal override void Attach(BindableObject target, Action changed)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = (s, e) =>
            {
                if (e.PropertyName == Property?.PropertyName)
                    changed();
            };
            target.PropertyChanged += handler;
            _handlers[target] = handler;
        }

        internal override void Detach(BindableObject target)
        {
            if (_handlers.TryGetValue(target, out var handler))
                target.PropertyChanged -= handler;
            _handlers.Remove(target);
        }

        internal override bool Holds(BindableObject target)
        {
            if (Property == null)
                return false;
            var expected = Value;
            if (expected is string && ValueConversion.TryConvertForProperty(expected, Property, out var converted))
                expected = converted;
            return EqualsToValue(target.GetValue(Property), expected);
        }
    }

    public sealed partial class BindingCondition : Condition
    {
        static int _count;
        readonly BindableProperty _property;
        readonly Dictionary<BindableObject, Action> _callbacks = new Dictionary<BindableObject, Action>();

        public BindingCondition()
        {
            _property = BindableProperty.CreateAttached("BindingCondition" + System.Threading.Interlocked.Increment(ref _count), typeof(object), typeof(BindingCondition), null,
                propertyChanged: (b, o, n) =>
                {
                    if (_callbacks.TryGetValue(b, out var callback))
                        callback();
                });
        }

        public BindingBase Binding { get; set; }
        public object Value { get; set; }

        internal override void Attach(BindableObject target, Action changed)
        {
            _callbacks[target] = changed;
            if (Binding != null)
                target.SetBindingCore(_property, Binding, ValueLayer.Trigger, this);
        }

        internal override void Detach(BindableObject target)
        {
            _callbacks.Remove(target);
            target.ClearValueInLayer(_property, ValueLayer.Trigger, this);
        }

        internal override bool Holds(BindableObject target) => EqualsToValue(target.GetValue(_property), Value);
    }

    public abstract partial class TriggerAction
    {
        internal TriggerAction(Type associatedType)
        {
            AssociatedType = associatedType;
        }

        protected Type AssociatedType { get; }

        protected abstract void Invoke(object sender);

        internal void DoInvoke(object sender) => Invoke(sender);
    }

    public abstract partial class TriggerAction<T> : TriggerAction where T : BindableObject
    {
        protected TriggerAction() : base(typeof(T))
        {
        }

        protected override void Invoke(object sender) => Invoke((T)sender);

        protected abstract void Invoke(T sender);
    }

    public abstract partial class Behavior : BindableObject, IAttachedObject
    {
        internal Behavior(Type associatedType)
        {
            AssociatedType = associatedType;
        }

        protected Type AssociatedType { get; }

        void IAttachedObject.AttachTo(BindableObject bindable) => AttachTo(bindable);
        void IAttachedObject.DetachFrom(BindableObject bindable) => DetachFrom(bindable);

        internal void AttachTo(BindableObject bindable)
        {
            // This stub skips a null bindable and never checks AssociatedType. Xamarin.Forms
            // throws ArgumentNullException for null and InvalidOperationException when the
            // bindable is not an instance of AssociatedType.
            if (bindable != null)
                OnAttachedTo(bindable);
        }

        internal void DetachFrom(BindableObject bindable)
        {
            if (bindable != null)
                OnDetachingFrom(bindable);
        }

        protected virtual void OnAttachedTo(BindableObject bindable)
        {
        }

        protected virtual void OnDetachingFrom(BindableObject bindable)
        {
        }
    }

    public abstract partial class Behavior<T> : Behavior where T : BindableObject
    {
        protected Behavior() : base(typeof(T))
        {
        }

        protected override void OnAttachedTo(BindableObject bindable)
        {
            base.OnAttachedTo(bindable);
            OnAttachedTo((T)bindable);
        }

        protected override void OnDetachingFrom(BindableObject bindable)
        {
            OnDetachingFrom((T)bindable);
            base.OnDetachingFrom(bindable);
        }

        protected virtual void OnAttachedTo(T bindable)
        {
        }

        protected virtual void OnDetachingFrom(T bindable)
        {
        }
    }

    public abstract partial class Effect
    {
        internal Effect()
        {
        }

        public Element Element { get; private set; }
        public bool IsAttached { get; private set; }
        public string ResolveId { get; internal set; }

        internal void AttachTo(Element element)
        {
            Element = element;
            IsAttached = true;
            OnAttached();
        }

        internal void DetachFrom(Element element)
        {
            OnDetached();
            IsAttached = false;
            Element = null;
        }

        protected abstract void OnAttached();
        protected abstract void OnDetached();
    }

    public partial class RoutingEffect : Effect
    {
        protected RoutingEffect(string effectId)
        {
            // This stub only records the id, and the empty handlers below do nothing.
            // Xamarin.Forms resolves the platform effect registered under this id and forwards
            // attach and detach to it.
            ResolveId = effectId;
        }

        protected override void OnAttached()
        {
        }

        protected override void OnDetached()
        {
        }
    }
}

namespace Xamarin.Forms.Internals
{
    // A setter value that is looked up as a dynamic resource on each styled element.
    public partial class DynamicResource
    {
        public DynamicResource(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }
}
