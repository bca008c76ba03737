// Stand-in for Xamarin.Forms (not served here): finds the CLR type an XAML element name stands for, through its xmlns.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms.Xaml
{
    internal static class XamlTypeMap
    {
        internal const string FormsUri = "http://xamarin.com/schemas/2014/forms";
        internal const string XamlUri = "http://schemas.microsoft.com/winfx/2009/xaml";

        static readonly object Gate = new object();
        static readonly HashSet<Assembly> Scanned = new HashSet<Assembly>();
        static readonly Dictionary<string, Type> TypesByName = new Dictionary<string, Type>();
        static readonly Dictionary<string, List<string>> UriNamespaces = new Dictionary<string, List<string>>();
        static readonly Dictionary<string, Type> Found = new Dictionary<string, Type>();
        static int _assemblyCount;

        static readonly Dictionary<string, Type> XamlPrimitives = new Dictionary<string, Type>
        {
            ["String"] = typeof(string),
            ["Object"] = typeof(object),
            ["Boolean"] = typeof(bool),
            ["Byte"] = typeof(byte),
            ["Int16"] = typeof(short),
            ["Int32"] = typeof(int),
            ["Int64"] = typeof(long),
            ["Single"] = typeof(float),
            ["Double"] = typeof(double),
            ["Decimal"] = typeof(decimal),
            ["Char"] = typeof(char),
            ["TimeSpan"] = typeof(TimeSpan),
            ["DateTime"] = typeof(DateTime),
            ["Uri"] = typeof(Uri),
        };

        // Loads the assemblies the app refers to (recursively), so clr-namespace types in them can be found.
        internal static void LoadReferences(Assembly assembly)
        {
            var pending = new Stack<Assembly>();
            pending.Push(assembly);
            var seen = new HashSet<string>();
            while (pending.Count > 0)
            {
                var a = pending.Pop();
                if (!seen.Add(a.FullName))
                {
                    continue;
                }
                foreach (var name in a.GetReferencedAssemblies())
                {
                    if (seen.Contains(name.FullName))
                    {
                        continue;
                    }
                    try
                    {
                        pending.Push(Assembly.Load(name));
                    }
                    catch (Exception)
                    {
                        // An assembly that can't be loaded holds no XAML types.
                    }
                }
            }
        }

        static void Refresh()
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (assemblies.Length == _assemblyCount)
            {
                return;
            }
            _assemblyCount = assemblies.Length;
            foreach (var assembly in assemblies)
            {
                if (assembly.IsDynamic || !Scanned.Add(assembly))
                {
                    continue;
                }
                Type[] types;
                try
                {
                    types = assembly.GetExportedTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null && t.IsPublic).ToArray();
                }
                catch (Exception)
                {
                    continue;
                }
                foreach (var type in types)
                {
                    if (type.FullName != null && !TypesByName.ContainsKey(type.FullName))
                    {
                        TypesByName[type.FullName] = type;
                    }
                }
                foreach (var def in assembly.GetCustomAttributes<XmlnsDefinitionAttribute>())
                {
                    if (!UriNamespaces.TryGetValue(def.XmlNamespace, out var list))
                    {
                        UriNamespaces[def.XmlNamespace] = list = new List<string>();
                    }
                    if (!list.Contains(def.ClrNamespace))
                    {
                        list.Add(def.ClrNamespace);
                    }
                }
            }
        }

        // True when elements and attributes of this xmlns are to be read (clr-namespace, the forms and x: namespaces, or a URI some assembly maps).
        internal static bool IsKnown(string uri)
        {
            if (string.IsNullOrEmpty(uri))
            {
                return true;
            }
            if (uri == FormsUri || uri == XamlUri || uri.StartsWith("clr-namespace:", StringComparison.Ordinal) || uri.StartsWith("using:", StringComparison.Ordinal))
            {
                return true;
            }
            lock (Gate)
            {
                Refresh();
                return UriNamespaces.ContainsKey(uri);
            }
        }

        internal static Type Primitive(string name)
        {
            return XamlPrimitives.TryGetValue(name, out var type) ? type : null;
        }

        // The type `name` (with `arity` type arguments) in the xmlns `uri`, or null.
        internal static Type Find(string uri, string name, int arity = 0)
        {
            if (uri == XamlUri && arity == 0)
            {
                var primitive = Primitive(name);
                if (primitive != null)
                {
                    return primitive;
                }
            }
            var clrName = arity > 0 ? name + "`" + arity : name;
            var key = uri + "|" + clrName;
            lock (Gate)
            {
                if (Found.TryGetValue(key, out var known))
                {
                    return known;
                }
                for (int pass = 0; pass < 2; pass++)
                {
                    // Assemblies may have loaded since the last look: scan them before giving up.
                    Refresh();
                    foreach (var ns in Namespaces(uri))
                    {
                        if (TypesByName.TryGetValue(ns + "." + clrName, out var type))
                        {
                            Found[key] = type;
                            return type;
                        }
                    }
                    if (pass == 0)
                    {
                        TryLoadNamedAssembly(uri);
                    }
                }
            }
            return null;
        }

        static IEnumerable<string> Namespaces(string uri)
        {
            if (uri.StartsWith("clr-namespace:", StringComparison.Ordinal) || uri.StartsWith("using:", StringComparison.Ordinal))
            {
                var ns = uri.Substring(uri.IndexOf(':') + 1);
                int semi = ns.IndexOf(';');
                yield return (semi >= 0 ? ns.Substring(0, semi) : ns).Trim();
                yield break;
            }
            if (UriNamespaces.TryGetValue(uri, out var list))
            {
                foreach (var ns in list)
                {
                    yield return ns;
                }
            }
        }

        static void TryLoadNamedAssembly(string uri)
        {
            int at = uri.IndexOf("assembly=", StringComparison.Ordinal);
            if (at < 0)
            {
                return;
            }
            var name = uri.Substring(at + "assembly=".Length).Trim();
            try
            {
                Assembly.Load(new AssemblyName(name));
            }
            catch (Exception)
            {
                // The stand-ins' assembly names may differ from the vendor's; the namespace search covers them.
            }
        }
    }
}
