// Stand-in for Xamarin.Forms' XAML build step (not served here): a source generator that gives each XAML class its InitializeComponent and x:Name fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.Text;

namespace Xamarin.Forms.Build
{
    [Generator]
    public sealed class XamlGenerator : IIncrementalGenerator
    {
        const string FormsUri = "http://xamarin.com/schemas/2014/forms";
        const string XamlUri = "http://schemas.microsoft.com/winfx/2009/xaml";

        static readonly DiagnosticDescriptor Unreadable = new DiagnosticDescriptor(
            "XFB001", "XAML file not read", "{0}: no InitializeComponent generated ({1})",
            "Xamarin.Forms.Build", DiagnosticSeverity.Warning, true);

        public void Initialize(IncrementalGeneratorInitializationContext context)
        {
            var files = context.AdditionalTextsProvider
                .Where(f => f.Path.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase))
                .Select((f, ct) => Read(f.Path, f.GetText(ct)?.ToString()));
            context.RegisterSourceOutput(files.Combine(context.CompilationProvider), (spc, pair) =>
            {
                var file = pair.Left;
                if (file.Error != null)
                {
                    spc.ReportDiagnostic(Diagnostic.Create(Unreadable, Location.None, file.Path, file.Error));
                    return;
                }
                if (file.ClassName == null)
                {
                    return;
                }
                string code;
                try
                {
                    code = Emit(file, pair.Right);
                }
                catch (Exception e)
                {
                    spc.ReportDiagnostic(Diagnostic.Create(Unreadable, Location.None, file.Path, e.Message));
                    return;
                }
                if (code != null)
                {
                    spc.AddSource(file.ClassName + "." + Hash(file.Path) + ".xaml.g.cs", SourceText.From(code, Encoding.UTF8));
                }
            });
        }

        sealed class XamlFile
        {
            public string Path;
            public string Error;
            public string ClassName;
            public List<NamedElement> Names = new List<NamedElement>();
        }

        sealed class NamedElement
        {
            public string Name;
            public string NamespaceUri;
            public string TypeName;
            public string Modifier;
        }

        static XamlFile Read(string path, string text)
        {
            var file = new XamlFile { Path = path };
            try
            {
                if (text == null)
                {
                    file.Error = "file could not be read";
                    return file;
                }
                var root = XDocument.Parse(text).Root;
                var cls = root?.Attribute(XName.Get("Class", XamlUri))?.Value;
                if (string.IsNullOrWhiteSpace(cls))
                {
                    return file;
                }
                file.ClassName = cls.Trim();
                Collect(root, file);
            }
            catch (Exception e)
            {
                file.Error = e.Message;
                file.ClassName = null;
            }
            return file;
        }

        static void Collect(XElement element, XamlFile file)
        {
            var name = element.Attribute(XName.Get("Name", XamlUri))?.Value;
            if (!string.IsNullOrWhiteSpace(name) && file.Names.All(n => n.Name != name.Trim()))
            {
                file.Names.Add(new NamedElement
                {
                    Name = name.Trim(),
                    NamespaceUri = element.Name.NamespaceName,
                    TypeName = element.Name.LocalName,
                    Modifier = element.Attribute(XName.Get("FieldModifier", XamlUri))?.Value,
                });
            }
            // Names inside a template belong to each instance of the template, not to the class.
            if (element.Name.NamespaceName == FormsUri && (element.Name.LocalName == "DataTemplate" || element.Name.LocalName == "ControlTemplate"))
            {
                return;
            }
            foreach (var child in element.Elements())
            {
                Collect(child, file);
            }
        }

        static string Emit(XamlFile file, Compilation compilation)
        {
            var type = compilation.Assembly.GetTypeByMetadataName(file.ClassName);
            if (type == null || type.ContainingType != null)
            {
                return null;
            }
            var namespaces = XmlnsDefinitions(compilation);
            var fields = new StringBuilder();
            var assigns = new StringBuilder();
            foreach (var named in file.Names)
            {
                if (!SyntaxFacts.IsValidIdentifier(named.Name))
                {
                    continue;
                }
                var id = SyntaxFacts.GetKeywordKind(named.Name) != SyntaxKind.None ? "@" + named.Name : named.Name;
                string typeName;
                var existing = type.GetMembers(named.Name).FirstOrDefault();
                if (existing == null)
                {
                    typeName = Resolve(named, compilation, namespaces, type);
                    var modifier = FieldModifier(named.Modifier);
                    fields.AppendLine("        " + modifier + " " + typeName + " " + id + ";");
                }
                else if (existing is IFieldSymbol field && !field.IsReadOnly && !field.IsConst && !field.IsStatic)
                {
                    typeName = field.Type.ToDisplayString(SymbolDisplayFormat.FullyQualifiedFormat);
                }
                else if (existing is IPropertySymbol property && property.SetMethod != null && !property.IsStatic)
                {
                    typeName = property.Type.ToDisplayString(SymbolDisplayFormat.FullyQualifiedFormat);
                }
                else
                {
                    continue;
                }
                assigns.AppendLine("            this." + id + " = global::Xamarin.Forms.NameScopeExtensions.FindByName<" + typeName + ">(this, \"" + named.Name + "\");");
            }
            bool hasInit = type.GetMembers("InitializeComponent").Any(m => m is IMethodSymbol);
            if (hasInit && fields.Length == 0)
            {
                return null;
            }
            var sb = new StringBuilder();
            sb.AppendLine("// <auto-generated/>");
            sb.AppendLine("// Generated by the Xamarin.Forms.Build stand-in from " + System.IO.Path.GetFileName(file.Path) + ".");
            sb.AppendLine("#pragma warning disable");
            var ns = type.ContainingNamespace;
            bool hasNs = ns != null && !ns.IsGlobalNamespace;
            if (hasNs)
            {
                sb.AppendLine("namespace " + ns.ToDisplayString());
                sb.AppendLine("{");
            }
            sb.AppendLine("    partial class " + type.Name);
            sb.AppendLine("    {");
            sb.Append(fields);
            if (!hasInit)
            {
                if (fields.Length > 0)
                {
                    sb.AppendLine();
                }
                sb.AppendLine("        private void InitializeComponent()");
                sb.AppendLine("        {");
                sb.AppendLine("            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::" + file.ClassName + "));");
                sb.Append(assigns);
                sb.AppendLine("        }");
            }
            sb.AppendLine("    }");
            if (hasNs)
            {
                sb.AppendLine("}");
            }
            return sb.ToString();
        }

        static string FieldModifier(string modifier)
        {
            switch ((modifier ?? "").Trim().ToLowerInvariant())
            {
                case "public": return "public";
                case "internal": case "assembly": case "notpublic": return "internal";
                case "protected": case "family": return "protected";
                default: return "private";
            }
        }

        static string Resolve(NamedElement named, Compilation compilation, Dictionary<string, List<string>> namespaces, INamedTypeSymbol owner)
        {
            var candidates = new List<string>();
            var uri = named.NamespaceUri ?? "";
            if (uri.StartsWith("clr-namespace:", StringComparison.Ordinal) || uri.StartsWith("using:", StringComparison.Ordinal))
            {
                var ns = uri.Substring(uri.IndexOf(':') + 1);
                int semi = ns.IndexOf(';');
                candidates.Add((semi >= 0 ? ns.Substring(0, semi) : ns).Trim());
            }
            else
            {
                if (namespaces.TryGetValue(uri, out var list))
                {
                    candidates.AddRange(list);
                }
                if (uri == FormsUri && !candidates.Contains("Xamarin.Forms"))
                {
                    candidates.Insert(0, "Xamarin.Forms");
                }
            }
            foreach (var ns in candidates)
            {
                var t = compilation.GetTypeByMetadataName(ns + "." + named.TypeName);
                if (t != null && compilation.IsSymbolAccessibleWithin(t, owner))
                {
                    return t.ToDisplayString(SymbolDisplayFormat.FullyQualifiedFormat);
                }
            }
            return "object";
        }

        // xmlns URI -> CLR namespaces, from [assembly: XmlnsDefinition(uri, clrNamespace)] in the referenced assemblies.
        static Dictionary<string, List<string>> XmlnsDefinitions(Compilation compilation)
        {
            var map = new Dictionary<string, List<string>>();
            var assemblies = new List<IAssemblySymbol> { compilation.Assembly };
            assemblies.AddRange(compilation.SourceModule.ReferencedAssemblySymbols);
            foreach (var assembly in assemblies)
            {
                foreach (var attr in assembly.GetAttributes())
                {
                    if (attr.AttributeClass?.Name != "XmlnsDefinitionAttribute" || attr.ConstructorArguments.Length < 2)
                    {
                        continue;
                    }
                    var uri = attr.ConstructorArguments[0].Value as string;
                    var ns = attr.ConstructorArguments[1].Value as string;
                    if (uri == null || ns == null)
                    {
                        continue;
                    }
                    if (!map.TryGetValue(uri, out var list))
                    {
                        map[uri] = list = new List<string>();
                    }
                    if (!list.Contains(ns))
                    {
                        list.Add(ns);
                    }
                }
            }
            return map;
        }

        static string Hash(string text)
        {
            uint h = 2166136261;
            foreach (char c in text ?? "")
            {
                h = (h ^ c) * 16777619;
            }
            return h.ToString("x8");
        }
    }
}
