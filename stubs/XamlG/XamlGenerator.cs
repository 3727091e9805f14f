// Stand-in for Xamarin.Forms' XamlG build task (Xamarin.Forms.Build.Tasks): a Roslyn source generator.
// For every AdditionalFiles item ending in .xaml whose root carries x:Class it emits the partial class with
//   - one field per x:Name (outside DataTemplate/ControlTemplate) that the class does not already declare,
//   - InitializeComponent(), which loads the embedded XAML text at run time through
//     Xamarin.Forms.Xaml.Extensions.LoadFromXaml and assigns every named field/property with
//     Xamarin.Forms.NameScopeExtensions.FindByName<T> (unless the class already has an InitializeComponent).
#pragma warning disable RS2008 // no analyzer release tracking for this build-time stand-in
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.Text;

namespace XamlG
{
    [Generator(LanguageNames.CSharp)]
    public sealed class XamlGenerator : IIncrementalGenerator
    {
        const string FormsNs = "http://xamarin.com/schemas/2014/forms";
        const string X2009 = "http://schemas.microsoft.com/winfx/2009/xaml";
        const string X2006 = "http://schemas.microsoft.com/winfx/2006/xaml";

        static readonly DiagnosticDescriptor ParseError = new DiagnosticDescriptor(
            "XAMLG001", "XAML could not be read", "XAML file '{0}' could not be read: {1}",
            "XamlG", DiagnosticSeverity.Error, isEnabledByDefault: true);

        static readonly DiagnosticDescriptor BadName = new DiagnosticDescriptor(
            "XAMLG002", "x:Name is not a C# identifier", "x:Name '{0}' in '{1}' is not a valid C# identifier; no field is generated",
            "XamlG", DiagnosticSeverity.Warning, isEnabledByDefault: true);

        public void Initialize(IncrementalGeneratorInitializationContext context)
        {
            var xamlFiles = context.AdditionalTextsProvider
                .Where(t => t.Path.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase))
                .Select((t, ct) => ParseXaml(t, ct));

            var withCompilation = xamlFiles.Combine(context.CompilationProvider);
            context.RegisterSourceOutput(withCompilation, (spc, pair) => Emit(spc, pair.Left, pair.Right));
        }

        // ---- parsing (compilation independent) ----

        sealed class NamedElement
        {
            public string Name;
            public string TypeName;     // fully qualified with global::, or "object"
            public string Modifier;     // private, public, internal, protected
        }

        sealed class XamlInfo
        {
            public string Path;
            public string Text;
            public string Error;
            public string ClassNamespace;   // may be empty
            public string ClassName;
            public string RootTypeName;     // base type for a class the compilation doesn't declare
            public List<NamedElement> Names = new List<NamedElement>();
        }

        static XamlInfo ParseXaml(AdditionalText file, CancellationToken ct)
        {
            var info = new XamlInfo { Path = file.Path };
            var source = file.GetText(ct);
            if (source == null)
            {
                info.Error = "the file could not be read";
                return info;
            }
            var text = source.ToString();
            if (text.Length > 0 && text[0] == '\uFEFF')
                text = text.Substring(1);
            info.Text = text;

            XDocument doc;
            try
            {
                doc = XDocument.Parse(text, LoadOptions.None);
            }
            catch (XmlException ex)
            {
                info.Error = ex.Message;
                return info;
            }

            var root = doc.Root;
            var cls = root?.Attribute(XName.Get("Class", X2009)) ?? root?.Attribute(XName.Get("Class", X2006));
            if (cls == null || string.IsNullOrWhiteSpace(cls.Value))
                return info; // not a code-behind XAML (e.g. a plain ResourceDictionary): nothing to emit

            var full = cls.Value.Trim();
            var dot = full.LastIndexOf('.');
            info.ClassNamespace = dot < 0 ? "" : full.Substring(0, dot);
            info.ClassName = dot < 0 ? full : full.Substring(dot + 1);
            info.RootTypeName = ClrTypeOf(root);

            var seen = new HashSet<string>(StringComparer.Ordinal);
            Collect(root, info, seen);
            return info;
        }

        static void Collect(XElement element, XamlInfo info, HashSet<string> seen)
        {
            var nameAttr = element.Attribute(XName.Get("Name", X2009)) ?? element.Attribute(XName.Get("Name", X2006));
            if (nameAttr != null && !string.IsNullOrWhiteSpace(nameAttr.Value))
            {
                var name = nameAttr.Value.Trim();
                if (seen.Add(name))
                {
                    var modAttr = element.Attribute(XName.Get("FieldModifier", X2009)) ?? element.Attribute(XName.Get("FieldModifier", X2006));
                    info.Names.Add(new NamedElement
                    {
                        Name = name,
                        TypeName = ClrTypeOf(element),
                        Modifier = Modifier(modAttr?.Value),
                    });
                }
            }

            foreach (var child in element.Elements())
            {
                // Names inside templates live in the template's own name scope: no field for them.
                var local = child.Name.LocalName;
                if (local == "DataTemplate" || local == "ControlTemplate")
                    continue;
                Collect(child, info, seen);
            }
        }

        static string Modifier(string value)
        {
            switch ((value ?? "").Trim().ToLowerInvariant())
            {
                case "public": return "public";
                case "internal":
                case "notpublic": return "internal";
                case "protected": return "protected";
                default: return "private";
            }
        }

        static string ClrTypeOf(XElement element)
        {
            var localName = element.Name.LocalName;
            var ns = element.Name.NamespaceName ?? "";

            // Generic elements (OnPlatform<T>, OnIdiom<T>...): the field is typed object.
            if (element.Attribute(XName.Get("TypeArguments", X2009)) != null || element.Attribute(XName.Get("TypeArguments", X2006)) != null)
                return "object";
            if (localName.IndexOf('.') >= 0)
                return "object";

            if (ns == FormsNs)
                return "global::Xamarin.Forms." + localName;

            if (ns == X2009 || ns == X2006)
            {
                switch (localName)
                {
                    case "String": return "global::System.String";
                    case "Boolean": return "global::System.Boolean";
                    case "Int32": return "global::System.Int32";
                    case "Int64": return "global::System.Int64";
                    case "Double": return "global::System.Double";
                    case "Single": return "global::System.Single";
                    case "Decimal": return "global::System.Decimal";
                    case "DateTime": return "global::System.DateTime";
                    case "TimeSpan": return "global::System.TimeSpan";
                    default: return "object";
                }
            }

            string clrNs = null;
            if (ns.StartsWith("clr-namespace:", StringComparison.Ordinal))
            {
                clrNs = ns.Substring("clr-namespace:".Length);
                var semi = clrNs.IndexOf(';');
                if (semi >= 0) clrNs = clrNs.Substring(0, semi);
            }
            else if (ns.StartsWith("using:", StringComparison.Ordinal))
            {
                clrNs = ns.Substring("using:".Length);
            }
            if (!string.IsNullOrWhiteSpace(clrNs))
                return "global::" + clrNs.Trim() + "." + localName;

            return "object";
        }

        // ---- emitting (needs the compilation to see what the class already declares) ----

        static void Emit(SourceProductionContext spc, XamlInfo info, Compilation compilation)
        {
            if (info.Error != null)
            {
                spc.ReportDiagnostic(Diagnostic.Create(ParseError, Location.None, info.Path, info.Error));
                return;
            }
            if (info.ClassName == null)
                return;

            var metadataName = string.IsNullOrEmpty(info.ClassNamespace) ? info.ClassName : info.ClassNamespace + "." + info.ClassName;
            var type = compilation.GetTypeByMetadataName(metadataName);

            bool hasInitializeComponent = type != null && type.GetMembers("InitializeComponent").Length > 0;

            var fields = new List<NamedElement>();
            var assignments = new List<KeyValuePair<string, string>>(); // name, type used for FindByName
            foreach (var n in info.Names)
            {
                if (!SyntaxFacts.IsValidIdentifier(n.Name))
                {
                    spc.ReportDiagnostic(Diagnostic.Create(BadName, Location.None, n.Name, info.Path));
                    continue;
                }
                if (n.Name == info.ClassName)
                    continue; // a member can't carry its class's name

                var existing = type?.GetMembers(n.Name) ?? ImmutableArray<ISymbol>.Empty;
                if (existing.Length == 0)
                {
                    fields.Add(n);
                    assignments.Add(new KeyValuePair<string, string>(n.Name, n.TypeName));
                    continue;
                }

                // Already declared by hand: assign it (with its own declared type) if it can be assigned.
                var member = existing[0];
                ITypeSymbol memberType = null;
                if (member is IFieldSymbol f && !f.IsReadOnly && !f.IsConst && !f.IsStatic)
                    memberType = f.Type;
                else if (member is IPropertySymbol p && p.SetMethod != null && !p.IsStatic && !p.IsIndexer)
                    memberType = p.Type;
                if (memberType != null && memberType.TypeKind != TypeKind.Error)
                {
                    var typeName = memberType.SpecialType == SpecialType.System_Object
                        ? "object"
                        : memberType.ToDisplayString(SymbolDisplayFormat.FullyQualifiedFormat);
                    assignments.Add(new KeyValuePair<string, string>(n.Name, typeName));
                }
            }

            var sb = new StringBuilder();
            sb.AppendLine("// <auto-generated>");
            sb.AppendLine("//   Generated by XamlG (stubs/XamlG) from " + Path.GetFileName(info.Path));
            sb.AppendLine("// </auto-generated>");
            sb.AppendLine("#nullable disable");
            sb.AppendLine("#pragma warning disable");
            var indent = "";
            if (!string.IsNullOrEmpty(info.ClassNamespace))
            {
                sb.AppendLine("namespace " + info.ClassNamespace);
                sb.AppendLine("{");
                indent = "    ";
            }

            var baseClause = type == null && info.RootTypeName != "object" ? " : " + info.RootTypeName : "";
            sb.AppendLine(indent + "[global::System.CodeDom.Compiler.GeneratedCode(\"XamlG\", \"1.0\")]");
            sb.AppendLine(indent + "partial class " + info.ClassName + baseClause);
            sb.AppendLine(indent + "{");

            foreach (var n in fields)
                sb.AppendLine(indent + "    " + n.Modifier + " " + n.TypeName + " " + Escape(n.Name) + ";");

            if (!hasInitializeComponent)
            {
                if (fields.Count > 0) sb.AppendLine();
                sb.AppendLine(indent + "    private void InitializeComponent()");
                sb.AppendLine(indent + "    {");
                sb.AppendLine(indent + "        global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, @\"" + info.Text.Replace("\"", "\"\"") + "\");");
                foreach (var a in assignments)
                {
                    sb.AppendLine(indent + "        " + Escape(a.Key) + " = global::Xamarin.Forms.NameScopeExtensions.FindByName<" + a.Value + ">(this, \"" + a.Key + "\");");
                }
                sb.AppendLine(indent + "    }");
            }

            sb.AppendLine(indent + "}");
            if (!string.IsNullOrEmpty(info.ClassNamespace))
                sb.AppendLine("}");

            spc.AddSource(HintName(info.Path, compilation), SourceText.From(sb.ToString(), Encoding.UTF8));
        }

        static string Escape(string identifier)
        {
            return SyntaxFacts.GetKeywordKind(identifier) != SyntaxKind.None ? "@" + identifier : identifier;
        }

        // The generated file is named after the XAML's path relative to the project (the common folder
        // of the compiled sources), e.g. Pages/AddCardPage.xaml -> Pages_AddCardPage.xaml.g.cs.
        static string HintName(string xamlPath, Compilation compilation)
        {
            var path = xamlPath.Replace('\\', '/');
            var root = CommonDirectory(compilation.SyntaxTrees
                .Select(t => t.FilePath)
                .Where(p => !string.IsNullOrEmpty(p) && p.Replace('\\', '/').IndexOf("/obj/", StringComparison.Ordinal) < 0));
            if (root != null && path.StartsWith(root, StringComparison.Ordinal))
                path = path.Substring(root.Length);
            else
                path = System.IO.Path.GetFileName(path);

            var sb = new StringBuilder();
            foreach (var c in path.TrimStart('/'))
                sb.Append(char.IsLetterOrDigit(c) || c == '.' || c == '-' ? c : '_');
            return sb + ".g.cs";
        }

        static string CommonDirectory(IEnumerable<string> paths)
        {
            string common = null;
            foreach (var raw in paths)
            {
                var p = raw.Replace('\\', '/');
                var dir = p.Substring(0, p.LastIndexOf('/') + 1);
                if (common == null) { common = dir; continue; }
                int i = 0;
                while (i < common.Length && i < dir.Length && common[i] == dir[i]) i++;
                common = common.Substring(0, i);
                var slash = common.LastIndexOf('/');
                common = slash < 0 ? "" : common.Substring(0, slash + 1);
            }
            return string.IsNullOrEmpty(common) ? null : common;
        }
    }
}
