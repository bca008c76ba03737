// Stand-in for Xamarin.Forms (not served here): LoadFromXaml, which finds a class's embedded .xaml and builds it onto the instance.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    public static class Extensions
    {
        static readonly object Gate = new object();
        static readonly Dictionary<Assembly, Dictionary<string, string>> ResourcesByClass = new Dictionary<Assembly, Dictionary<string, string>>();
        static readonly Dictionary<string, XElement> Parsed = new Dictionary<string, XElement>();

        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            if (view == null)
            {
                throw new ArgumentNullException(nameof(view));
            }
            if (callingType == null)
            {
                throw new ArgumentNullException(nameof(callingType));
            }
            var resource = FindResource(callingType);
            if (resource == null)
            {
                throw new XamlParseException("No embedded .xaml resource with x:Class=\"" + callingType.FullName + "\" in assembly " + callingType.Assembly.GetName().Name);
            }
            XamlTypeMap.LoadReferences(callingType.Assembly);
            var root = Read(callingType.Assembly, resource);
            new XamlLoader(resource, view).Load(root);
            return view;
        }

        static string FindResource(Type callingType)
        {
            var assembly = callingType.Assembly;
            Dictionary<string, string> map;
            lock (Gate)
            {
                if (!ResourcesByClass.TryGetValue(assembly, out map))
                {
                    map = ScanResources(assembly);
                    ResourcesByClass[assembly] = map;
                }
            }
            return map.TryGetValue(callingType.FullName, out var name) ? name : null;
        }

        // x:Class -> manifest resource name, for every .xaml embedded in the assembly.
        static Dictionary<string, string> ScanResources(Assembly assembly)
        {
            var map = new Dictionary<string, string>();
            foreach (var name in assembly.GetManifestResourceNames())
            {
                if (!name.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                try
                {
                    using (var stream = assembly.GetManifestResourceStream(name))
                    using (var reader = XmlReader.Create(stream))
                    {
                        reader.MoveToContent();
                        var cls = reader.GetAttribute("Class", XamlTypeMap.XamlUri);
                        if (!string.IsNullOrWhiteSpace(cls) && !map.ContainsKey(cls.Trim()))
                        {
                            map[cls.Trim()] = name;
                        }
                    }
                }
                catch (XmlException)
                {
                    // A file that doesn't parse is reported when its class is loaded.
                }
            }
            return map;
        }

        static XElement Read(Assembly assembly, string resource)
        {
            var key = assembly.FullName + "|" + resource;
            lock (Gate)
            {
                if (Parsed.TryGetValue(key, out var cached))
                {
                    return cached;
                }
            }
            var root = Parse(assembly, resource);
            lock (Gate)
            {
                Parsed[key] = root;
            }
            return root;
        }

        static XElement Parse(Assembly assembly, string resource)
        {
            try
            {
                using (var stream = assembly.GetManifestResourceStream(resource))
                using (var reader = new StreamReader(stream))
                {
                    return XDocument.Parse(reader.ReadToEnd(), LoadOptions.SetLineInfo).Root;
                }
            }
            catch (XmlException e)
            {
                throw new XamlParseException(resource + ": " + e.Message, null, e);
            }
        }
    }
}
