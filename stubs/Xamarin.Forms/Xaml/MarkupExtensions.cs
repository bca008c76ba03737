// Stand-in for Xamarin.Forms (not served here): the markup extensions the app's XAML uses ({Binding}, {StaticResource}, {x:Reference}, ...).
using System;
using System.Collections;
using System.Reflection;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Xaml
{
    [ContentProperty(nameof(Path))]
    public sealed class BindingExtension : IMarkupExtension<BindingBase>
    {
        public string Path { get; set; } = Binding.SelfPath;
        public BindingMode Mode { get; set; } = BindingMode.Default;
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public string StringFormat { get; set; }
        public object Source { get; set; }
        public object TargetNullValue { get; set; }
        public object FallbackValue { get; set; }

        BindingBase IMarkupExtension<BindingBase>.ProvideValue(IServiceProvider serviceProvider)
        {
            return new Binding(Path, Mode, Converter, ConverterParameter, StringFormat, Source)
            {
                TargetNullValue = TargetNullValue,
                FallbackValue = FallbackValue,
            };
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ((IMarkupExtension<BindingBase>)this).ProvideValue(serviceProvider);
    }

    [ContentProperty(nameof(Key))]
    public sealed class StaticResourceExtension : IMarkupExtension
    {
        public string Key { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Key == null)
            {
                throw new XamlParseException("StaticResource needs a Key");
            }
            object value;
            if (serviceProvider?.GetService(typeof(XamlServices)) is XamlServices services)
            {
                if (services.TryFindResource(Key, out value))
                {
                    return value;
                }
                throw services.Error("StaticResource not found for key " + Key);
            }
            var target = (serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget)?.TargetObject as Element;
            // With no service provider or no target element, this stub searches only the
            // application resources. Xamarin.Forms throws ArgumentNullException when
            // serviceProvider is null.
            bool found = target != null ? ResourceLookup.TryGetResource(target, Key, out value) : ResourceLookup.TryGetApplicationResource(Key, out value);
            if (found)
            {
                return value;
            }
            throw new XamlParseException("StaticResource not found for key " + Key);
        }
    }

    [ContentProperty(nameof(Key))]
    public sealed class DynamicResourceExtension : IMarkupExtension<DynamicResource>
    {
        public string Key { get; set; }

        public DynamicResource ProvideValue(IServiceProvider serviceProvider)
        {
            if (Key == null)
            {
                throw new XamlParseException("DynamicResource needs a Key");
            }
            return new DynamicResource(Key);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    [ContentProperty(nameof(Name))]
    public sealed class ReferenceExtension : IMarkupExtension
    {
        public string Name { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (string.IsNullOrEmpty(Name))
            {
                throw new XamlParseException("x:Reference needs a Name");
            }
            if (serviceProvider?.GetService(typeof(XamlServices)) is XamlServices services)
            {
                return services.FindName(Name);
            }
            var target = (serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget)?.TargetObject as Element;
            var found = target != null ? NameScopeExtensions.FindByName<object>(target, Name) : null;
            return found ?? throw new XamlParseException("x:Reference \"" + Name + "\" not found");
        }
    }

    [ContentProperty(nameof(Member))]
    public sealed class StaticExtension : IMarkupExtension
    {
        public string Member { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var resolver = serviceProvider?.GetService(typeof(IXamlTypeResolver)) as IXamlTypeResolver;
            int dot = Member?.LastIndexOf('.') ?? -1;
            if (resolver == null || dot <= 0)
            {
                throw new XamlParseException("x:Static needs Type.Member, got \"" + Member + "\"");
            }
            var type = resolver.Resolve(Member.Substring(0, dot), serviceProvider);
            var name = Member.Substring(dot + 1);
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;
            var field = type.GetField(name, flags);
            if (field != null)
            {
                return field.GetValue(null);
            }
            var property = type.GetProperty(name, flags);
            if (property != null)
            {
                return property.GetValue(null);
            }
            throw new XamlParseException("x:Static: no static member " + name + " on " + type.FullName);
        }
    }

    public sealed class NullExtension : IMarkupExtension
    {
        public object ProvideValue(IServiceProvider serviceProvider) => null;
    }

    [ContentProperty(nameof(TypeName))]
    public sealed class TypeExtension : IMarkupExtension<Type>
    {
        public string TypeName { get; set; }

        public Type ProvideValue(IServiceProvider serviceProvider)
        {
            var resolver = serviceProvider?.GetService(typeof(IXamlTypeResolver)) as IXamlTypeResolver;
            if (resolver == null || string.IsNullOrEmpty(TypeName))
            {
                throw new XamlParseException("x:Type needs a TypeName");
            }
            return resolver.Resolve(TypeName, serviceProvider);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    [ContentProperty(nameof(Items))]
    public sealed class ArrayExtension : IMarkupExtension<Array>
    {
        public Type Type { get; set; }
        public IList Items { get; } = new ArrayList();

        public Array ProvideValue(IServiceProvider serviceProvider)
        {
            if (Type == null)
            {
                throw new XamlParseException("x:Array needs a Type");
            }
            var array = Array.CreateInstance(Type, Items.Count);
            for (int i = 0; i < Items.Count; i++)
            {
                array.SetValue(XamlConverter.Convert(Items[i], Type), i);
            }
            return array;
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    // {DataTemplate local:SomePage}: a template that creates a new SomePage each time (ShellContent.ContentTemplate).
    [ContentProperty(nameof(TypeName))]
    public sealed class DataTemplateExtension : IMarkupExtension<DataTemplate>
    {
        public string TypeName { get; set; }

        public DataTemplate ProvideValue(IServiceProvider serviceProvider)
        {
            var resolver = serviceProvider?.GetService(typeof(IXamlTypeResolver)) as IXamlTypeResolver;
            if (resolver == null || string.IsNullOrEmpty(TypeName))
            {
                throw new XamlParseException("DataTemplate needs a TypeName");
            }
            var type = resolver.Resolve(TypeName, serviceProvider);
            return new DataTemplate(() => Activator.CreateInstance(type));
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    // The stand-in runs in the light theme unless the application says dark.
    public sealed class AppThemeBindingExtension : IMarkupExtension
    {
        public object Light { get; set; }
        public object Dark { get; set; }
        public object Default { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // The value is chosen once, from the theme at this moment. Xamarin.Forms returns an
            // AppThemeBinding whose value follows later theme changes.
            bool dark = Application.Current != null && Application.Current.RequestedTheme == OSAppTheme.Dark;
            return (dark ? Dark : Light) ?? Default;
        }
    }

    public sealed class OnPlatformExtension : IMarkupExtension
    {
        public object Default { get; set; }
        public object Android { get; set; }
        public object iOS { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // Only iOS and Android have their own values here, and every other platform gets
            // Default. Xamarin.Forms also offers UWP, macOS, Tizen and further platform
            // properties.
            var value = Device.RuntimePlatform == Device.iOS ? iOS : Device.RuntimePlatform == Device.Android ? Android : null;
            return value ?? Default ?? XamlServices.DefaultFor(serviceProvider);
        }
    }

    public sealed class OnIdiomExtension : IMarkupExtension
    {
        public object Default { get; set; }
        public object Phone { get; set; }
        public object Tablet { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // Only Phone and Tablet are told apart, so Desktop, TV, Watch and other idioms fall
            // back to Default. Xamarin.Forms has properties for those idioms too.
            var value = Device.Idiom == TargetIdiom.Phone ? Phone : Device.Idiom == TargetIdiom.Tablet ? Tablet : null;
            return value ?? Default ?? XamlServices.DefaultFor(serviceProvider);
        }
    }
}
