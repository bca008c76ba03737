// Stand-in for Xamarin.Forms (not served here): builds an object tree from XAML - elements, attributes, property elements,
// content properties, collections, resources, templates, markup extensions, x:Name and event handlers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Xaml
{
    internal sealed class XamlLoader
    {
        // Returned for an element of an xmlns nobody maps (the designer's d:, sharpnado, ...): it is left out.
        internal static readonly object Ignored = new object();

        static readonly XName NameAttr = XName.Get("Name", XamlTypeMap.XamlUri);
        static readonly XName KeyAttr = XName.Get("Key", XamlTypeMap.XamlUri);
        static readonly XName TypeArgumentsAttr = XName.Get("TypeArguments", XamlTypeMap.XamlUri);

        readonly string _file;
        readonly object _root;

        internal XamlLoader(string file, object root)
        {
            _file = file;
            _root = root;
        }

        internal string File => _file;
        internal object Root => _root;

        // The XAML ancestors of the object being built (for StaticResource and Setter lookups).
        internal sealed class Node
        {
            public readonly object Value;
            public readonly Node Parent;

            public Node(object value, Node parent)
            {
                Value = value;
                Parent = parent;
            }
        }

        // A name scope, chained to the scope around a template.
        internal sealed class Scope
        {
            public readonly INameScope Names;
            public readonly Scope Outer;

            public Scope(INameScope names, Scope outer)
            {
                Names = names;
                Outer = outer;
            }

            public object Find(string name)
            {
                for (var s = this; s != null; s = s.Outer)
                {
                    var found = s.Names.FindByName(name);
                    if (found != null)
                    {
                        return found;
                    }
                }
                return null;
            }
        }

        internal sealed class Context
        {
            public readonly Node Ancestors;
            public readonly Scope Scope;
            public readonly List<Action> Deferred;

            public Context(Node ancestors, Scope scope, List<Action> deferred)
            {
                Ancestors = ancestors;
                Scope = scope;
                Deferred = deferred;
            }

            public Context With(object value) => new Context(new Node(value, Ancestors), Scope, Deferred);
        }

        // Thrown by x:Reference when the name isn't registered yet: the attribute is applied again at the end.
        internal sealed class ForwardReferenceException : Exception
        {
            public ForwardReferenceException(string name) : base("x:Reference \"" + name + "\" not found")
            {
                Name = name;
            }

            public string Name { get; }
        }

        // What an attribute or property element names on an object.
        sealed class Member
        {
            public string Name;
            public Type Owner;
            public BindableProperty Property;
            public PropertyInfo Clr;
            public MethodInfo AttachedSetter;
            public MethodInfo AttachedGetter;
            public EventInfo Event;
            public Type Type;
            public MemberInfo ConverterSource;

            public object Target => (object)Property ?? Clr;
        }

        internal void Load(XElement rootElement)
        {
            var scope = new Scope(new NameScope(), null);
            if (_root is BindableObject bindable)
            {
                NameScope.SetNameScope(bindable, scope.Names);
            }
            var type = ResolveElementType(rootElement);
            if (type != null && !type.IsInstanceOfType(_root))
            {
                throw Error("The root element <" + rootElement.Name.LocalName + "> doesn't match " + _root.GetType().FullName, rootElement);
            }
            var context = new Context(null, scope, new List<Action>());
            Populate(_root, rootElement, context, null);
            RunDeferred(context);
        }

        void RunDeferred(Context context)
        {
            foreach (var action in context.Deferred.ToList())
            {
                action();
            }
        }

        internal XamlParseException Error(string message, XObject at, Exception inner = null)
        {
            // Nodes made in code carry no line: report the nearest enclosing element's.
            while (at != null && !((IXmlLineInfo)at).HasLineInfo())
            {
                at = at.Parent;
            }
            return new XamlParseException(_file + ": " + message, at, inner);
        }

        // ---- Elements ----

        internal object CreateValue(XElement element, Context context, object targetObject, object targetProperty)
        {
            var uri = element.Name.NamespaceName;
            if (!XamlTypeMap.IsKnown(uri))
            {
                // Any element in an xmlns the type map doesn't know is dropped here, whether or
                // not the document marks that prefix mc:Ignorable. Xamarin.Forms skips only
                // ignorable prefixes and reports other unresolved types as a XamlParseException.
                return Ignored;
            }
            if (uri == XamlTypeMap.XamlUri)
            {
                if (element.Name.LocalName == "Null")
                {
                    return null;
                }
                var primitive = XamlTypeMap.Primitive(element.Name.LocalName);
                if (primitive != null)
                {
                    var text = primitive == typeof(string) ? element.Value : element.Value.Trim();
                    return primitive == typeof(object) ? text : Convert(text, primitive, null, element, context);
                }
            }
            var type = ResolveElementType(element);
            if (type == typeof(DataTemplate))
            {
                return BuildTemplate(element, context);
            }
            if (!element.HasElements && element.Value.Trim().Length > 0 && !HasMemberAttributes(element) && ConvertsFromText(type))
            {
                return Convert(element.Value.Trim(), type, null, element, context);
            }
            var consumed = new HashSet<XName>();
            var instance = Instantiate(type, element, consumed, context);
            Populate(instance, element, context, consumed);
            if (instance is IMarkupExtension extension)
            {
                return ProvideValue(extension, context, element, targetObject, targetProperty);
            }
            return instance;
        }

        static bool HasMemberAttributes(XElement element)
        {
            return element.Attributes().Any(a => !a.IsNamespaceDeclaration && a.Name.NamespaceName != XamlTypeMap.XamlUri);
        }

        static bool ConvertsFromText(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || ValueConversion.FindTypeConverter(type) != null;
        }

        internal object ProvideValue(IMarkupExtension extension, Context context, XElement element, object targetObject, object targetProperty)
        {
            try
            {
                return extension.ProvideValue(new XamlServices(this, context, element, targetObject, targetProperty));
            }
            catch (Exception e) when (!(e is XamlParseException) && !(e is ForwardReferenceException))
            {
                throw Error(extension.GetType().Name + ": " + e.Message, element, e);
            }
        }

        object Instantiate(Type type, XElement element, HashSet<XName> consumed, Context context)
        {
            try
            {
                // A read-only property given as an attribute is a constructor argument: Style/Trigger TargetType, ListView CachingStrategy.
                foreach (var attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name.NamespaceName.Length == 0))
                {
                    var property = type.GetProperty(attribute.Name.LocalName, BindingFlags.Public | BindingFlags.Instance);
                    if (property == null || property.GetSetMethod() != null)
                    {
                        continue;
                    }
                    var ctor = type.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == 1 && c.GetParameters()[0].ParameterType == property.PropertyType);
                    if (ctor != null)
                    {
                        consumed.Add(attribute.Name);
                        var argument = Convert(attribute.Value, property.PropertyType, property, element, context, attribute);
                        return ctor.Invoke(new[] { argument });
                    }
                }
                if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    return Activator.CreateInstance(type, true);
                }
            }
            catch (TargetInvocationException e)
            {
                throw Error("Creating " + type.Name + " failed: " + e.InnerException?.Message, element, e.InnerException);
            }
            throw Error("Type " + type.FullName + " has no parameterless constructor", element);
        }

        void Populate(object obj, XElement element, Context context, HashSet<XName> consumed)
        {
            var name = element.Attribute(NameAttr)?.Value?.Trim();
            if (!string.IsNullOrEmpty(name))
            {
                try
                {
                    context.Scope.Names.RegisterName(name, obj);
                }
                catch (ArgumentException e)
                {
                    throw Error(e.Message, element);
                }
                // x:Name also names the element's StyleId when that is still empty.
                if (obj is Element named && string.IsNullOrEmpty(named.StyleId))
                    named.StyleId = name;
            }
            var inner = context.With(obj);
            var children = element.Elements().Where(e => XamlTypeMap.IsKnown(e.Name.NamespaceName)).ToList();
            // Resources first, so the element's own attributes can use them.
            foreach (var child in children.Where(c => IsPropertyElement(c) && c.Name.LocalName.EndsWith(".Resources", StringComparison.Ordinal)))
            {
                ApplyPropertyElement(obj, child, inner);
            }
            foreach (var attribute in element.Attributes())
            {
                if (attribute.IsNamespaceDeclaration || attribute.Name.NamespaceName == XamlTypeMap.XamlUri || (consumed != null && consumed.Contains(attribute.Name)))
                {
                    continue;
                }
                if (!XamlTypeMap.IsKnown(attribute.Name.NamespaceName))
                {
                    continue;
                }
                ApplyAttribute(obj, attribute, element, inner);
            }
            var content = new List<XNode>();
            foreach (var node in element.Nodes())
            {
                if (node is XElement child)
                {
                    if (!XamlTypeMap.IsKnown(child.Name.NamespaceName))
                    {
                        continue;
                    }
                    if (IsPropertyElement(child))
                    {
                        if (!child.Name.LocalName.EndsWith(".Resources", StringComparison.Ordinal))
                        {
                            ApplyPropertyElement(obj, child, inner);
                        }
                    }
                    else
                    {
                        content.Add(child);
                    }
                }
                else if (node is XText text && text.Value.Trim().Length > 0)
                {
                    content.Add(text);
                }
            }
            if (content.Count > 0)
            {
                ApplyContent(obj, content, element, inner);
            }
            ConvertSetterValue(obj, element, inner);
        }

        static bool IsPropertyElement(XElement element) => element.Name.LocalName.IndexOf('.') > 0;

        // Setter, Trigger and PropertyCondition: Value="..." becomes a value of the type of Property.
        void ConvertSetterValue(object obj, XElement element, Context context)
        {
            var type = obj.GetType();
            var property = type.GetProperty("Property", typeof(BindableProperty));
            var value = type.GetProperty("Value", typeof(object));
            if (property == null || value == null || !value.CanWrite)
            {
                return;
            }
            var bp = (BindableProperty)property.GetValue(obj);
            var current = value.GetValue(obj);
            if (bp == null || current == null || bp.ReturnType.IsInstanceOfType(current) || current is BindingBase || current is DynamicResource)
            {
                return;
            }
            value.SetValue(obj, Convert(current, bp.ReturnType, ConverterSourceOf(bp), element, context));
        }

        static MemberInfo ConverterSourceOf(BindableProperty bp)
        {
            var owner = bp.DeclaringType;
            if (owner == null)
            {
                return null;
            }
            return (MemberInfo)owner.GetProperty(bp.PropertyName, BindingFlags.Public | BindingFlags.Instance)
                ?? owner.GetMethod("Get" + bp.PropertyName, BindingFlags.Public | BindingFlags.Static);
        }

        // ---- Attributes ----

        void ApplyAttribute(object obj, XAttribute attribute, XElement element, Context context)
        {
            var local = attribute.Name.LocalName;
            Type owner = null;
            int dot = local.LastIndexOf('.');
            if (dot > 0)
            {
                var uri = attribute.Name.NamespaceName.Length > 0 ? attribute.Name.NamespaceName : element.GetDefaultNamespace().NamespaceName;
                owner = ResolveOwner(obj, uri, local.Substring(0, dot), attribute);
                local = local.Substring(dot + 1);
            }
            object value;
            try
            {
                value = MarkupParser.ParseAttribute(attribute.Value);
            }
            catch (FormatException e)
            {
                throw Error(e.Message, attribute);
            }
            try
            {
                SetMember(obj, owner, local, value, element, context, attribute);
            }
            catch (ForwardReferenceException)
            {
                // x:Reference to a name further down: apply once the whole tree is built.
                context.Deferred.Add(() =>
                {
                    try
                    {
                        SetMember(obj, owner, local, value, element, context, attribute);
                    }
                    catch (ForwardReferenceException e)
                    {
                        throw Error(e.Message, attribute);
                    }
                });
            }
        }

        void SetMember(object obj, Type owner, string name, object value, XElement element, Context context, XObject at)
        {
            var member = FindMember(obj, owner, name, at);
            if (value is MarkupNode markup)
            {
                value = EvaluateMarkup(markup, element, context, obj, member.Target, at);
            }
            Assign(obj, member, value, element, context, at);
        }

        Member FindMember(object obj, Type owner, string name, XObject at)
        {
            var type = obj.GetType();
            var member = new Member { Name = name, Owner = owner };
            bool attached = owner != null && !owner.IsAssignableFrom(type);
            var declaring = attached ? owner : type;
            member.Property = FindBindableProperty(declaring, name);
            if (attached)
            {
                member.AttachedSetter = owner.GetMethod("Set" + name, BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
                member.AttachedGetter = owner.GetMethod("Get" + name, BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
                if (member.AttachedSetter != null && member.AttachedSetter.GetParameters().Length != 2)
                {
                    member.AttachedSetter = null;
                }
                member.ConverterSource = (MemberInfo)member.AttachedGetter ?? member.AttachedSetter;
                if (member.Property == null && member.AttachedSetter == null)
                {
                    // Owner.Name written on an object not of type Owner: maybe a plain property after all.
                    var clr = FindClrProperty(type, name);
                    if (clr == null)
                    {
                        throw Error("No attached property " + owner.Name + "." + name + " found", at);
                    }
                    member.Clr = clr;
                    member.ConverterSource = clr;
                }
            }
            else
            {
                member.Clr = FindClrProperty(type, name);
                member.ConverterSource = member.Clr;
                if (member.Property == null && member.Clr == null)
                {
                    member.Event = type.GetEvent(name, BindingFlags.Public | BindingFlags.Instance);
                    if (member.Event == null)
                    {
                        throw Error("No property, bindable property, or event found for '" + name + "' on " + type.Name, at);
                    }
                }
            }
            member.Type = member.Property?.ReturnType ?? member.Clr?.PropertyType
                ?? member.AttachedSetter?.GetParameters()[1].ParameterType ?? member.Event?.EventHandlerType;
            return member;
        }

        static BindableProperty FindBindableProperty(Type type, string name)
        {
            var field = type.GetField(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            return field != null && typeof(BindableProperty).IsAssignableFrom(field.FieldType) ? field.GetValue(null) as BindableProperty : null;
        }

        // The most derived public instance property of that name (a subclass may hide its base's with `new`).
        static PropertyInfo FindClrProperty(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var p = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (p != null && p.GetIndexParameters().Length == 0)
                {
                    return p;
                }
            }
            return null;
        }

        void Assign(object obj, Member member, object value, XElement element, Context context, XObject at)
        {
            if (value == Ignored)
            {
                return;
            }
            if (member.Event != null)
            {
                HookEvent(obj, member.Event, value, at);
                return;
            }
            var bindable = obj as BindableObject;
            if (value is BindingBase binding && !typeof(BindingBase).IsAssignableFrom(member.Type) && member.Property != null)
            {
                if (bindable == null)
                {
                    throw Error("Can't bind " + member.Name + " on " + obj.GetType().Name, at);
                }
                bindable.SetBinding(member.Property, binding);
                return;
            }
            if (value is DynamicResource dynamic && member.Type != typeof(DynamicResource) && member.Property != null)
            {
                if (bindable == null)
                {
                    throw Error("Can't set a dynamic resource on " + obj.GetType().Name, at);
                }
                bindable.SetDynamicResource(member.Property, dynamic.Key);
                return;
            }
            var converted = Convert(value, member.Type, member.ConverterSource, element, context, at);
            try
            {
                if (member.Property != null && bindable != null)
                {
                    bindable.SetValue(member.Property, converted);
                }
                else if (member.Clr != null && member.Clr.GetSetMethod(true) != null)
                {
                    member.Clr.SetValue(obj, converted);
                }
                else if (member.AttachedSetter != null)
                {
                    member.AttachedSetter.Invoke(null, new[] { obj, converted });
                }
                else
                {
                    throw Error("Property " + member.Name + " of " + obj.GetType().Name + " can't be set", at);
                }
            }
            catch (TargetInvocationException e)
            {
                throw Error("Setting " + member.Name + " failed: " + e.InnerException?.Message, at, e.InnerException);
            }
            catch (Exception e) when (e is ArgumentException || e is InvalidOperationException || e is InvalidCastException)
            {
                throw Error("Setting " + member.Name + " failed: " + e.Message, at, e);
            }
        }

        // Clicked="OnClicked": a method of the root object (any access level) becomes the handler.
        void HookEvent(object obj, EventInfo evt, object value, XObject at)
        {
            var methodName = value as string;
            if (string.IsNullOrWhiteSpace(methodName))
            {
                throw Error("Event " + evt.Name + " needs a method name", at);
            }
            methodName = methodName.Trim();
            Delegate handler = null;
            for (var t = _root.GetType(); t != null && handler == null; t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != methodName)
                    {
                        continue;
                    }
                    handler = m.IsStatic
                        ? Delegate.CreateDelegate(evt.EventHandlerType, m, false)
                        : Delegate.CreateDelegate(evt.EventHandlerType, _root, m, false);
                    if (handler != null)
                    {
                        break;
                    }
                }
            }
            if (handler == null)
            {
                throw Error("No method " + methodName + " with the signature of " + evt.Name + " found on " + _root.GetType().Name, at);
            }
            evt.GetAddMethod(true).Invoke(obj, new object[] { handler });
        }

        // ---- Property elements and content ----

        void ApplyPropertyElement(object obj, XElement propertyElement, Context context)
        {
            var local = propertyElement.Name.LocalName;
            int dot = local.LastIndexOf('.');
            var owner = ResolveOwner(obj, propertyElement.Name.NamespaceName, local.Substring(0, dot), propertyElement);
            var name = local.Substring(dot + 1);
            var nodes = propertyElement.Nodes().Where(n => n is XElement || (n is XText t && t.Value.Trim().Length > 0)).ToList();
            ApplyValues(obj, owner, name, nodes, propertyElement, context);
        }

        void ApplyContent(object obj, List<XNode> nodes, XElement element, Context context)
        {
            var contentProperty = ContentPropertyName(obj.GetType());
            if (contentProperty != null)
            {
                ApplyValues(obj, null, contentProperty, nodes, element, context);
                return;
            }
            if (obj is ResourceDictionary || obj is IList || CollectionItemType(obj.GetType()) != null)
            {
                foreach (var node in nodes)
                {
                    if (!(node is XElement child))
                    {
                        throw Error(obj.GetType().Name + " can't hold text", node);
                    }
                    var value = CreateValue(child, context, obj, null);
                    if (value != Ignored)
                    {
                        AddToCollection(obj, value, child, context);
                    }
                }
                return;
            }
            throw Error(obj.GetType().Name + " has no content property for <" + ((nodes[0] as XElement)?.Name.LocalName ?? "text") + ">", nodes[0]);
        }

        internal static string ContentPropertyName(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var attr = t.GetCustomAttributes(typeof(ContentPropertyAttribute), false).OfType<ContentPropertyAttribute>().FirstOrDefault();
                if (attr != null)
                {
                    return attr.Name;
                }
            }
            return null;
        }

        // Values for one property: text is converted; one element is set (or added, when the property is a collection); several are added.
        void ApplyValues(object obj, Type owner, string name, List<XNode> nodes, XElement element, Context context)
        {
            var member = FindMember(obj, owner, name, element);
            var elements = nodes.OfType<XElement>().ToList();
            if (elements.Count == 0)
            {
                var text = string.Concat(nodes.OfType<XText>().Select(t => t.Value)).Trim();
                Assign(obj, member, text, element, context, element);
                return;
            }
            if (elements.Count != nodes.Count)
            {
                throw Error("Text mixed with elements in " + name, element);
            }
            if (elements.Count == 1)
            {
                var value = CreateValue(elements[0], context, obj, member.Target);
                if (value == Ignored)
                {
                    return;
                }
                if (Settable(obj, member, value))
                {
                    Assign(obj, member, value, element, context, elements[0]);
                }
                else
                {
                    AddToCollection(GetCollection(obj, member, element, context), value, elements[0], context);
                }
                return;
            }
            var collection = GetCollection(obj, member, element, context);
            foreach (var child in elements)
            {
                var value = CreateValue(child, context, obj, member.Target);
                if (value != Ignored)
                {
                    AddToCollection(collection, value, child, context);
                }
            }
        }

        static bool Settable(object obj, Member member, object value)
        {
            if (value == null || value is BindingBase || value is DynamicResource)
            {
                return true;
            }
            bool writable = member.Property != null ? !member.Property.IsReadOnly : member.Clr != null ? member.Clr.GetSetMethod(true) != null : member.AttachedSetter != null;
            if (member.Type.IsInstanceOfType(value))
            {
                return writable;
            }
            bool collection = typeof(ResourceDictionary).IsAssignableFrom(member.Type) || typeof(IList).IsAssignableFrom(member.Type) || CollectionItemType(member.Type) != null;
            return !collection;
        }

        object GetCollection(object obj, Member member, XElement at, Context context)
        {
            object current;
            if (member.Property != null && obj is BindableObject bindable)
            {
                current = bindable.GetValue(member.Property);
            }
            else if (member.Clr != null && member.Clr.GetGetMethod() != null)
            {
                current = member.Clr.GetValue(obj);
            }
            else if (member.AttachedGetter != null)
            {
                current = member.AttachedGetter.Invoke(null, new[] { obj });
            }
            else
            {
                current = null;
            }
            if (current == null)
            {
                var type = member.Type;
                if (type.IsAbstract || type.IsInterface || type.GetConstructor(Type.EmptyTypes) == null)
                {
                    throw Error(member.Name + " of " + obj.GetType().Name + " is not a collection that can be filled", at);
                }
                current = Activator.CreateInstance(type);
                Assign(obj, member, current, at, context, at);
            }
            return current;
        }

        void AddToCollection(object collection, object value, XElement child, Context context)
        {
            try
            {
                if (collection is ResourceDictionary resources)
                {
                    AddResource(resources, value, child);
                    return;
                }
                var itemType = CollectionItemType(collection.GetType());
                if (itemType != null)
                {
                    var converted = Convert(value, itemType, null, child, context);
                    typeof(ICollection<>).MakeGenericType(itemType).GetMethod("Add").Invoke(collection, new[] { converted });
                    return;
                }
                if (collection is IList list)
                {
                    list.Add(value);
                    return;
                }
            }
            catch (TargetInvocationException e)
            {
                throw Error("Adding " + value?.GetType().Name + " failed: " + e.InnerException?.Message, child, e.InnerException);
            }
            catch (Exception e) when (e is ArgumentException || e is InvalidOperationException || e is NotSupportedException)
            {
                throw Error("Adding " + value?.GetType().Name + " failed: " + e.Message, child, e);
            }
            throw Error(collection.GetType().Name + " is not a collection", child);
        }

        static Type CollectionItemType(Type type)
        {
            foreach (var i in type.IsInterface ? type.GetInterfaces().Concat(new[] { type }) : type.GetInterfaces())
            {
                if (i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ICollection<>))
                {
                    return i.GetGenericArguments()[0];
                }
            }
            return null;
        }

        void AddResource(ResourceDictionary resources, object value, XElement child)
        {
            var key = child.Attribute(KeyAttr)?.Value;
            if (key != null)
            {
                resources[key] = value;
            }
            else if (value is Style style)
            {
                resources.Add(style);
            }
            else if (value is ResourceDictionary merged)
            {
                resources.MergedDictionaries.Add(merged);
            }
            else
            {
                throw Error("A resource needs an x:Key", child);
            }
        }

        // ---- Templates ----

        object BuildTemplate(XElement element, Context context)
        {
            var content = element.Elements().Where(e => XamlTypeMap.IsKnown(e.Name.NamespaceName) && !IsPropertyElement(e)).ToList();
            if (content.Count == 0)
            {
                // As in Xamarin.Forms, an empty template loads; it fails only when something is made from it.
                return new DataTemplate();
            }
            if (content.Count != 1)
            {
                throw Error("A DataTemplate holds one element", element);
            }
            var child = content[0];
            var template = new DataTemplate(() =>
            {
                var scope = new Scope(new NameScope(), context.Scope);
                var inner = new Context(context.Ancestors, scope, new List<Action>());
                var value = CreateValue(child, inner, null, null);
                if (value is BindableObject bindable)
                {
                    NameScope.SetNameScope(bindable, scope.Names);
                }
                RunDeferred(inner);
                return value;
            });
            var name = element.Attribute(NameAttr)?.Value?.Trim();
            if (!string.IsNullOrEmpty(name))
            {
                context.Scope.Names.RegisterName(name, template);
            }
            return template;
        }

        // ---- Markup extensions ----

        internal object EvaluateMarkup(MarkupNode node, XElement element, Context context, object targetObject, object targetProperty, XObject at)
        {
            var type = ResolveMarkupType(node.TypeName, element, at);
            object instance;
            try
            {
                instance = Activator.CreateInstance(type, true);
            }
            catch (Exception e)
            {
                throw Error("Can't create " + type.Name + ": " + e.Message, at, e);
            }
            foreach (var argument in node.Arguments)
            {
                var name = argument.Key ?? ContentPropertyName(type);
                if (name == null)
                {
                    throw Error(type.Name + " takes no positional argument", at);
                }
                SetMember(instance, null, name, argument.Value, element, context, at);
            }
            if (instance is IMarkupExtension extension)
            {
                return ProvideValue(extension, context, element, targetObject, targetProperty);
            }
            return instance;
        }

        Type ResolveMarkupType(string qualified, XElement element, XObject at)
        {
            SplitPrefix(qualified, out var prefix, out var name);
            var uri = NamespaceOf(prefix, element, at);
            var type = XamlTypeMap.Find(uri, name + "Extension") ?? XamlTypeMap.Find(uri, name);
            if (type == null)
            {
                throw Error("Markup extension {" + qualified + "} not found", at);
            }
            return type;
        }

        // ---- Types ----

        Type ResolveElementType(XElement element)
        {
            var typeArguments = element.Attribute(TypeArgumentsAttr)?.Value;
            Type[] args = null;
            if (!string.IsNullOrWhiteSpace(typeArguments))
            {
                args = typeArguments.Split(',').Select(a => ResolveTypeName(a.Trim(), element)).ToArray();
            }
            var uri = element.Name.NamespaceName;
            var name = element.Name.LocalName;
            var type = ResolveType(uri, name, args?.Length ?? 0, element, false)
                ?? (args == null ? XamlTypeMap.Find(uri, name + "Extension") : null);
            if (type == null)
            {
                throw Error("Type " + name + " not found in xmlns " + uri, element);
            }
            return args != null ? type.MakeGenericType(args) : type;
        }

        Type ResolveType(string uri, string name, int arity, XObject at, bool required = true)
        {
            var type = XamlTypeMap.Find(uri, name, arity);
            if (type == null && required)
            {
                throw Error("Type " + name + " not found in xmlns " + uri, at);
            }
            return type;
        }

        // The Owner of Owner.Name: the object's own type or a base of it when the name matches (also for generic types
        // such as OnPlatform<T>), else the type of that name (an attached property's owner).
        Type ResolveOwner(object obj, string uri, string name, XObject at)
        {
            for (var t = obj.GetType(); t != null; t = t.BaseType)
            {
                var plain = t.Name;
                int tick = plain.IndexOf('`');
                if ((tick >= 0 ? plain.Substring(0, tick) : plain) == name)
                {
                    return t;
                }
            }
            return ResolveType(uri, name, 0, at);
        }

        // "Label", "local:MyView", "x:Double" or "{x:Type local:MyView}", read in the xmlns scope of the element.
        internal Type ResolveTypeName(string qualified, XElement element)
        {
            var text = qualified.Trim();
            if (text.StartsWith("{", StringComparison.Ordinal))
            {
                var node = MarkupParser.ParseAttribute(text) as MarkupNode;
                if (node != null && node.Arguments.Count == 1 && node.Arguments[0].Value is string inner)
                {
                    text = inner;
                }
            }
            SplitPrefix(text, out var prefix, out var name);
            var uri = NamespaceOf(prefix, element, element);
            return ResolveType(uri, name, 0, element);
        }

        static void SplitPrefix(string qualified, out string prefix, out string name)
        {
            int colon = qualified.IndexOf(':');
            prefix = colon > 0 ? qualified.Substring(0, colon) : "";
            name = colon > 0 ? qualified.Substring(colon + 1) : qualified;
        }

        string NamespaceOf(string prefix, XElement element, XObject at)
        {
            var ns = prefix.Length == 0 ? element.GetDefaultNamespace() : element.GetNamespaceOfPrefix(prefix);
            if (ns == null)
            {
                throw Error("Undeclared xmlns prefix '" + prefix + "'", at);
            }
            return ns.NamespaceName;
        }

        // "Name", "Owner.Name" or "prefix:Owner.Name" (Setter Property=...), read against the nearest enclosing TargetType.
        internal BindableProperty ResolveBindableProperty(string text, XElement element, Context context)
        {
            text = text.Trim();
            int dot = text.LastIndexOf('.');
            Type owner;
            string name;
            if (dot > 0)
            {
                owner = ResolveTypeName(text.Substring(0, dot), element);
                name = text.Substring(dot + 1);
            }
            else
            {
                owner = EnclosingTargetType(context);
                name = text;
                if (owner == null)
                {
                    throw Error("No TargetType to find property " + text + " on", element);
                }
            }
            var bp = FindBindableProperty(owner, name);
            if (bp == null)
            {
                throw Error("No bindable property " + name + " on " + owner.Name, element);
            }
            return bp;
        }

        static Type EnclosingTargetType(Context context)
        {
            for (var n = context?.Ancestors; n != null; n = n.Parent)
            {
                if (n.Value == null)
                {
                    continue;
                }
                var p = n.Value.GetType().GetProperty("TargetType", typeof(Type));
                if (p != null && p.GetValue(n.Value) is Type type)
                {
                    return type;
                }
            }
            return null;
        }

        // ---- Resources and names, for the markup extensions ----

        internal bool TryFindResource(Context context, string key, out object value)
        {
            for (var n = context.Ancestors; n != null; n = n.Parent)
            {
                if (n.Value is ResourceDictionary dictionary && dictionary.TryGetValue(key, out value))
                {
                    return true;
                }
                if (n.Value is IResourcesProvider provider && provider.IsResourcesCreated && provider.Resources.TryGetValue(key, out value))
                {
                    return true;
                }
            }
            if (_root is IResourcesProvider rootProvider && rootProvider.IsResourcesCreated && rootProvider.Resources.TryGetValue(key, out value))
            {
                return true;
            }
            return ResourceLookup.TryGetApplicationResource(key, out value);
        }

        // ---- Conversion ----

        object Convert(object value, Type type, MemberInfo converterSource, XElement element, Context context, XObject at = null)
        {
            try
            {
                return XamlConverter.Convert(value, type, converterSource,
                    s => ResolveTypeName(s, element),
                    s => ResolveBindableProperty(s, element, context));
            }
            catch (XamlParseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw Error(e.Message, at ?? element, e);
            }
        }
    }
}
