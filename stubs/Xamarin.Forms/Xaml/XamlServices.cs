// Stand-in for Xamarin.Forms (not served here): the services a markup extension gets while XAML is loaded (target, root, types, names, resources).
using System;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    internal sealed class XamlServices : IServiceProvider, IProvideValueTarget, IRootObjectProvider, IXamlTypeResolver
    {
        readonly XamlLoader _loader;
        readonly XamlLoader.Context _context;
        readonly XElement _element;

        internal XamlServices(XamlLoader loader, XamlLoader.Context context, XElement element, object targetObject, object targetProperty)
        {
            _loader = loader;
            _context = context;
            _element = element;
            TargetObject = targetObject;
            TargetProperty = targetProperty;
        }

        public object TargetObject { get; }
        public object TargetProperty { get; }
        public object RootObject => _loader.Root;

        public object GetService(Type serviceType)
        {
            return serviceType.IsInstanceOfType(this) ? this : null;
        }

        public Type Resolve(string qualifiedTypeName, IServiceProvider serviceProvider = null)
        {
            return _loader.ResolveTypeName(qualifiedTypeName, _element);
        }

        public bool TryResolve(string qualifiedTypeName, out Type type)
        {
            try
            {
                type = Resolve(qualifiedTypeName);
                return true;
            }
            catch (XamlParseException)
            {
                type = null;
                return false;
            }
        }

        internal bool TryFindResource(string key, out object value) => _loader.TryFindResource(_context, key, out value);

        // An x:Name in this scope or the scopes around it; a name not registered yet is a forward reference.
        internal object FindName(string name)
        {
            var found = _context.Scope.Find(name);
            if (found == null)
            {
                throw new XamlLoader.ForwardReferenceException(name);
            }
            return found;
        }

        internal XamlParseException Error(string message) => _loader.Error(message, _element);

        // The value a property keeps when an OnPlatform/OnIdiom has no entry for this device.
        internal static object DefaultFor(IServiceProvider serviceProvider)
        {
            var target = (serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget)?.TargetProperty;
            if (target is BindableProperty bp)
            {
                return bp.DefaultValue;
            }
            var type = (target as System.Reflection.PropertyInfo)?.PropertyType;
            return type != null && type.IsValueType ? Activator.CreateInstance(type) : null;
        }
    }
}
