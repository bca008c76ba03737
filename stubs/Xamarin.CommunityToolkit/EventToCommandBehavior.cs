// Stand-in for Xamarin.CommunityToolkit (not served here): runs a command when the named event of the element it is attached to fires.
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Behaviors")]
[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Converters")]
[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Effects")]
[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.UI.Views")]

namespace Xamarin.CommunityToolkit.Behaviors
{
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null,
                propertyChanged: (bindable, oldValue, newValue) => ((EventToCommandBehavior)bindable).Resubscribe());

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior), null);

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior), null);

        public static readonly BindableProperty EventArgsConverterProperty =
            BindableProperty.Create(nameof(EventArgsConverter), typeof(IValueConverter), typeof(EventToCommandBehavior), null);

        static readonly MethodInfo RaisedMethod =
            typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEventRaised));

        VisualElement associatedObject;
        EventInfo subscribedEvent;
        Delegate handler;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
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

        public IValueConverter EventArgsConverter
        {
            get => (IValueConverter)GetValue(EventArgsConverterProperty);
            set => SetValue(EventArgsConverterProperty, value);
        }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            associatedObject = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnAssociatedBindingContextChanged;
            Subscribe();
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            Unsubscribe();
            bindable.BindingContextChanged -= OnAssociatedBindingContextChanged;
            associatedObject = null;
            base.OnDetachingFrom(bindable);
        }

        // The behavior binds against the element's BindingContext and follows it.
        void OnAssociatedBindingContextChanged(object sender, EventArgs e) => BindingContext = associatedObject?.BindingContext;

        void Resubscribe()
        {
            Unsubscribe();
            Subscribe();
        }

        void Subscribe()
        {
            if (associatedObject == null || string.IsNullOrWhiteSpace(EventName))
            {
                return;
            }
            var eventInfo = associatedObject.GetType().GetRuntimeEvent(EventName);
            if (eventInfo == null)
            {
                throw new ArgumentException($"EventToCommandBehavior: {associatedObject.GetType().Name} has no event named '{EventName}'.");
            }
            handler = RaisedMethod.CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(associatedObject, handler);
            subscribedEvent = eventInfo;
        }

        void Unsubscribe()
        {
            if (subscribedEvent != null && associatedObject != null)
            {
                subscribedEvent.RemoveEventHandler(associatedObject, handler);
            }
            subscribedEvent = null;
            handler = null;
        }

        // The parameter is CommandParameter if set, else the event args (through EventArgsConverter when there is one).
        void OnEventRaised(object sender, object eventArgs)
        {
            var command = Command;
            if (command == null)
            {
                return;
            }
            var parameter = CommandParameter;
            if (parameter == null)
            {
                var converter = EventArgsConverter;
                // When EventArgsConverter returns null, the command gets null here. In the
                // toolkit, the chain CommandParameter ?? converted args ?? event args falls back
                // to the raw event args instead.
                parameter = converter != null
                    ? converter.Convert(eventArgs, typeof(object), null, null)
                    : eventArgs;
            }
            if (command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }
    }
}
