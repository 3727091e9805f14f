// Stand-in for Xamarin.Forms.Xaml (written for this project): loads XAML text at run time.
//
// Extensions.LoadFromXaml(view, xaml) applies the root element's attributes and children to `view`.
// Element names resolve to types: the Forms namespace -> this stub assembly (Xamarin.Forms first), and
// clr-namespace:NS[;assembly=...] -> NS.Name in any loaded assembly (the root object's first).
// Supported: attributes converted to the property type (type converters, enums, numbers...), attached
// properties (Grid.Row, NavigationPage.HasNavigationBar, AbsoluteLayout.LayoutBounds), property elements,
// content properties, inner text, x:Name (the root's name scope, and Element.StyleId; a DataTemplate's
// content gets its own scope per CreateContent), x:Key, x:TypeArguments, x:Arguments/x:FactoryMethod, x:String & co, x:Null,
// x:Static, x:Type, x:Reference, x:Array, markup extensions {StaticResource}, {DynamicResource}, {Binding},
// {OnPlatform}, {OnIdiom}, {x:Static}, {x:Null}, {x:Type}, {x:Reference} and the app's own IMarkupExtension,
// OnPlatform/OnIdiom elements (Android / Phone value), an unkeyed ResourceDictionary inside a resource
// dictionary (merged), and event attributes bound to the root object's methods.
// A {StaticResource} looks in the resources of the objects being built (innermost first), then up the
// root's Parent chain and Application.Current.Resources (merged dictionaries included); a missing key
// throws a XamlParseException that names it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Xaml
{
    public static class Extensions
    {
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, string xaml)
        {
            XamlLoader.Load(view, xaml);
            return view;
        }
    }

    public class XamlParseException : Exception
    {
        public XamlParseException(string message) : base(message) { }
        public XamlParseException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// Only Compile is defined here; the Forms enum also has Skip.
    /// </summary>
    [Flags]
    public enum XamlCompilationOptions { Compile = 1 << 1 }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class, Inherited = false)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) { XamlCompilationOptions = xamlCompilationOptions; }
        public XamlCompilationOptions XamlCompilationOptions { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class XamlFilePathAttribute : Attribute
    {
        public XamlFilePathAttribute([CallerFilePath] string filePath = "") { FilePath = filePath; }
        public string FilePath { get; }
    }

    public interface IMarkupExtension
    {
        object ProvideValue(IServiceProvider serviceProvider);
    }

    internal sealed class XamlLoader
    {
        const string FormsNs = "http://xamarin.com/schemas/2014/forms";
        const string X2009 = "http://schemas.microsoft.com/winfx/2009/xaml";
        const string X2006 = "http://schemas.microsoft.com/winfx/2006/xaml";
        const string McNs = "http://schemas.openxmlformats.org/markup-compatibility/2006";

        static readonly object Unset = new object();
        static Dictionary<string, Type> _stubTypes;

        readonly object _root;
        readonly INameScope _scope;
        readonly INameScope _outerScope;
        readonly List<object> _parents;
        readonly HashSet<string> _ignorable;
        readonly List<Action> _deferred = new List<Action>();

        XamlLoader(object root, INameScope scope, INameScope outerScope, List<object> parents, HashSet<string> ignorable)
        {
            _root = root; _scope = scope; _outerScope = outerScope; _parents = parents; _ignorable = ignorable;
        }

        public static void Load(object view, string xaml)
        {
            var doc = new XmlDocument();
            try { doc.LoadXml(xaml); }
            catch (XmlException ex) { throw new XamlParseException($"XAML for {view.GetType().FullName} is not well-formed: {ex.Message}", ex); }
            var rootElement = doc.DocumentElement;
            var scope = new NameScope();
            if (view is BindableObject b) NameScope.SetNameScope(b, scope);
            var loader = new XamlLoader(view, scope, null, new List<object>(), IgnorableNamespaces(rootElement));
            try
            {
                var name = rootElement.GetAttribute("Name", X2009);
                if (!string.IsNullOrEmpty(name)) scope.RegisterName(name, view);
                loader.Apply(view, rootElement);
                loader.RunDeferred();
            }
            catch (XamlParseException) { throw; }
            catch (Exception ex)
            {
                throw new XamlParseException($"Loading the XAML of {view.GetType().FullName} failed: {ex.Message}", ex);
            }
        }

        static HashSet<string> IgnorableNamespaces(XmlElement root)
        {
            var set = new HashSet<string>();
            var ignorable = root.GetAttribute("Ignorable", McNs);
            foreach (var prefix in ignorable.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var ns = root.GetNamespaceOfPrefix(prefix);
                if (!string.IsNullOrEmpty(ns)) set.Add(ns);
            }
            return set;
        }

        void RunDeferred()
        {
            foreach (var action in _deferred) action();
            _deferred.Clear();
        }

        /// <summary>
        /// Messages name the element or attribute's owner element instead of the line and column
        /// position that Forms puts in its XamlParseException messages.
        /// </summary>
        static XamlParseException Error(XmlNode node, string message) =>
            new XamlParseException($"{message} (in <{(node as XmlElement)?.Name ?? (node as XmlAttribute)?.OwnerElement?.Name ?? node?.Name}>)");

        // ------------------------------------------------------------ elements

        /// <summary>Creates the object an element describes, with its properties and children; also returns its x:Key.</summary>
        object Create(XmlElement el, out string key)
        {
            key = el.HasAttribute("Key", X2009) ? el.GetAttribute("Key", X2009) : el.HasAttribute("Key", X2006) ? el.GetAttribute("Key", X2006) : null;
            object value;
            if (el.NamespaceURI == X2009 || el.NamespaceURI == X2006)
                value = CreateIntrinsic(el);
            else
            {
                var type = ResolveType(el.NamespaceURI, el.LocalName, el, el.GetAttribute("TypeArguments", X2009))
                    ?? throw Error(el, $"Type {el.Name} not found in xmlns {el.NamespaceURI}");
                if (type == typeof(DataTemplate))
                    value = CreateTemplate(el);
                else
                {
                    value = Instantiate(type, el);
                    Register(el, value);
                    if (!IsFromText(type, el)) Apply(value, el);
                    if (value is IPlatformValue pv) value = pv.GetValue(null);
                }
            }
            return value;
        }

        void Register(XmlElement el, object value)
        {
            var name = el.GetAttribute("Name", X2009);
            if (string.IsNullOrEmpty(name)) name = el.GetAttribute("Name", X2006);
            if (string.IsNullOrEmpty(name)) return;
            _scope.RegisterName(name, value);
            if (value is Element e && e.StyleId == null) e.StyleId = name;   // as Forms does: hosts read x:Name here
        }

        static bool HasChildElements(XmlElement el) => el.ChildNodes.OfType<XmlElement>().Any();

        static string InnerText(XmlElement el) =>
            HasChildElements(el) ? null : el.ChildNodes.OfType<XmlCharacterData>().Where(n => !(n is XmlComment)).Select(n => n.Value).FirstOrDefault(v => !string.IsNullOrWhiteSpace(v))?.Trim();

        /// <summary>A value element written as text: &lt;Color&gt;#fff&lt;/Color&gt;, &lt;x:Double&gt;3&lt;/x:Double&gt;, enums...</summary>
        static bool IsFromText(Type type, XmlElement el) =>
            InnerText(el) != null && type.GetCustomAttribute<ContentPropertyAttribute>(true) == null;

        object Instantiate(Type type, XmlElement el)
        {
            var argsElement = el.ChildNodes.OfType<XmlElement>().FirstOrDefault(c => c.LocalName == "Arguments" && (c.NamespaceURI == X2009 || c.NamespaceURI == X2006));
            var factory = el.GetAttribute("FactoryMethod", X2009);
            if (argsElement != null || !string.IsNullOrEmpty(factory))
            {
                var args = argsElement?.ChildNodes.OfType<XmlElement>().Select(c => Create(c, out _)).ToArray() ?? new object[0];
                var methods = !string.IsNullOrEmpty(factory)
                    ? type.GetMethods(BindingFlags.Public | BindingFlags.Static).Where(m => m.Name == factory).Cast<MethodBase>()
                    : type.GetConstructors().Cast<MethodBase>();
                foreach (var m in methods.Where(m => m.GetParameters().Length == args.Length))
                {
                    try
                    {
                        var converted = m.GetParameters().Select((p, i) => ValueConverter.ConvertTo(args[i], p.ParameterType)).ToArray();
                        return m is ConstructorInfo ci ? ci.Invoke(converted) : m.Invoke(null, converted);
                    }
                    catch (Exception) { /* try the next overload */ }
                }
                throw Error(el, $"No constructor or factory method of {type} takes these {args.Length} arguments");
            }
            if (type == typeof(Style))
            {
                var targetType = ResolveTypeName(el.GetAttribute("TargetType"), el) ?? throw Error(el, "Style needs a TargetType");
                return new Style(targetType);
            }
            var text = InnerText(el);
            if (text != null && type.GetCustomAttribute<ContentPropertyAttribute>(true) == null)
                return ValueConverter.FromString(text, type);
            if (type.IsAbstract || type.IsInterface) throw Error(el, $"Cannot create an instance of {type}");
            return Activator.CreateInstance(type);
        }

        object CreateIntrinsic(XmlElement el)
        {
            var text = InnerText(el) ?? "";
            switch (el.LocalName)
            {
                case "Null": return null;
                case "Object": return new object();
                case "Type": return ResolveTypeName(el.GetAttribute("TypeName"), el);
                case "Static": return EvaluateStatic(el.GetAttribute("Member"), el);
                case "Reference": return Lookup(el.GetAttribute("Name"));
                case "Array":
                {
                    var itemType = ResolveTypeName(el.GetAttribute("Type"), el) ?? typeof(object);
                    var items = el.ChildNodes.OfType<XmlElement>().Select(c => ValueConverter.ConvertTo(Create(c, out _), itemType)).ToArray();
                    var array = Array.CreateInstance(itemType, items.Length);
                    for (int i = 0; i < items.Length; i++) array.SetValue(items[i], i);
                    Register(el, array);
                    return array;
                }
            }
            var type = IntrinsicType(el.LocalName) ?? throw Error(el, $"Unknown XAML intrinsic x:{el.LocalName}");
            var value = type == typeof(string) ? (el.ChildNodes.OfType<XmlCharacterData>().FirstOrDefault()?.Value ?? "") : ValueConverter.FromString(text, type);
            Register(el, value);
            return value;
        }

        static Type IntrinsicType(string name)
        {
            switch (name)
            {
                case "String": return typeof(string);
                case "Double": return typeof(double);
                case "Single": return typeof(float);
                case "Int16": return typeof(short);
                case "Int32": return typeof(int);
                case "Int64": return typeof(long);
                case "Byte": return typeof(byte);
                case "Decimal": return typeof(decimal);
                case "Boolean": return typeof(bool);
                case "Char": return typeof(char);
                case "TimeSpan": return typeof(TimeSpan);
                case "DateTime": return typeof(DateTime);
                case "Uri": return typeof(Uri);
                case "Object": return typeof(object);
                default: return null;
            }
        }

        /// <summary>A DataTemplate: its content is loaded on every CreateContent, with a name scope of its own.</summary>
        DataTemplate CreateTemplate(XmlElement el)
        {
            var template = new DataTemplate();
            Register(el, template);
            var content = el.ChildNodes.OfType<XmlElement>().FirstOrDefault(c => !c.LocalName.Contains("."));
            var parents = new List<object>(_parents) { template };
            var outer = _scope;
            ((IDataTemplate)template).LoadTemplate = () =>
            {
                if (content == null) return null;
                var scope = new NameScope();
                var loader = new XamlLoader(_root, scope, outer, new List<object>(parents), _ignorable);
                var value = loader.Create(content, out _);
                if (value is BindableObject b) NameScope.SetNameScope(b, scope);
                loader.RunDeferred();
                return value;
            };
            return template;
        }

        /// <summary>Applies an element's attributes, property elements, content children and text to target.</summary>
        void Apply(object target, XmlElement el)
        {
            _parents.Add(target);
            try
            {
                foreach (XmlAttribute attr in el.Attributes) ApplyAttribute(target, el, attr);

                var contentValues = new List<(object value, string key, XmlElement el)>();
                foreach (XmlNode node in el.ChildNodes)
                {
                    if (!(node is XmlElement child)) continue;
                    if (_ignorable.Contains(child.NamespaceURI)) continue;
                    if (child.LocalName == "Arguments" && (child.NamespaceURI == X2009 || child.NamespaceURI == X2006)) continue;
                    if (child.LocalName.Contains("."))
                        ApplyPropertyElement(target, child);
                    else
                    {
                        var value = Create(child, out var key);
                        if (target is ResourceDictionary rd) AddToDictionary(rd, value, key, child);   // later entries may use earlier ones
                        else contentValues.Add((value, key, child));
                    }
                }
                if (contentValues.Count > 0) AddContent(target, el, contentValues);

                var text = InnerText(el);
                if (text != null && !HasChildElements(el))
                {
                    var cp = ContentPropertyOf(target.GetType()) ?? throw Error(el, $"{target.GetType().Name} has no content property for its text");
                    SetMember(target, cp, text, el);
                }
            }
            finally { _parents.RemoveAt(_parents.Count - 1); }
        }

        static string ContentPropertyOf(Type type) => type.GetCustomAttribute<ContentPropertyAttribute>(true)?.Name;

        void AddContent(object target, XmlElement el, List<(object value, string key, XmlElement el)> values)
        {
            if (target is ResourceDictionary rd)
            {
                foreach (var (v, k, e) in values) AddToDictionary(rd, v, k, e);
                return;
            }
            var cp = ContentPropertyOf(target.GetType());
            if (cp == null)
            {
                if (target is IList list) { foreach (var (v, _, _) in values) list.Add(v); return; }
                throw Error(el, $"{target.GetType().Name} has no content property");
            }
            AddToProperty(target, cp, values, el);
        }

        void ApplyPropertyElement(object target, XmlElement child)
        {
            int dot = child.LocalName.IndexOf('.');
            var ownerName = child.LocalName.Substring(0, dot);
            var propName = child.LocalName.Substring(dot + 1);
            var ownerType = ResolveType(child.NamespaceURI, ownerName, child, null)
                ?? throw Error(child, $"Type {ownerName} not found for property element {child.Name}");

            bool isOwnProperty = ownerType.IsInstanceOfType(target) ||
                FindProperty(target.GetType(), propName) != null && !(FindBindableProperty(ownerType, propName)?.IsAttached ?? false);
            var elements = child.ChildNodes.OfType<XmlElement>().ToList();
            var values = new List<(object, string, XmlElement)>();
            _parents.Add(target);
            try
            {
                // <X.Resources> with keyed entries: add each as it is made, so later entries can use earlier ones
                var dictionary = isOwnProperty ? FindProperty(target.GetType(), propName)?.GetValue(target) as ResourceDictionary : null;
                bool replacesDictionary = elements.Count == 1 && elements[0].LocalName == "ResourceDictionary" && !elements[0].HasAttribute("Key", X2009);
                foreach (var c in elements)
                {
                    var v = Create(c, out var k);
                    if (dictionary != null && !replacesDictionary) AddToDictionary(dictionary, v, k, c);
                    else values.Add((v, k, c));
                }
                if (dictionary != null && !replacesDictionary) return;
            }
            finally { _parents.RemoveAt(_parents.Count - 1); }

            if (isOwnProperty)
            {
                if (values.Count == 0)
                {
                    var text = InnerText(child);
                    if (text != null) SetMember(target, propName, text, child);
                    return;
                }
                AddToProperty(target, propName, values, child);
                return;
            }

            var bp = FindBindableProperty(ownerType, propName) ?? throw Error(child, $"No attached property {propName} on {ownerType.Name}");
            if (!(target is BindableObject bo)) throw Error(child, $"{target.GetType().Name} cannot take attached property {child.LocalName}");
            foreach (var (v, _, _) in values)
            {
                if (!bp.ReturnType.IsInstanceOfType(v) && bo.GetValue(bp) is IList list) list.Add(v);
                else bo.SetValue(bp, ValueConverter.ConvertTo(v, bp.ReturnType, bp));
            }
        }

        /// <summary>Sets a property from child elements, or adds them to it when it holds a collection or dictionary.</summary>
        void AddToProperty(object target, string propName, List<(object value, string key, XmlElement el)> values, XmlElement el)
        {
            var pi = FindProperty(target.GetType(), propName);
            var bp = FindBindableProperty(target.GetType(), propName);
            var propType = pi?.PropertyType ?? bp?.ReturnType ?? throw Error(el, $"No property {propName} on {target.GetType().Name}");
            object current = pi != null ? pi.GetValue(target) : ((BindableObject)target).GetValue(bp);
            bool settable = pi?.SetMethod?.IsPublic == true || (bp != null && !bp.IsReadOnly);

            if (current is ResourceDictionary rd && !(values.Count == 1 && values[0].value is ResourceDictionary && values[0].key == null && settable))
            {
                foreach (var (v, k, e) in values) AddToDictionary(rd, v, k, e);
                return;
            }

            bool isCollection = current != null && !(current is string) && FindAdd(current.GetType()) != null;
            if (isCollection && values.Any(v => !propType.IsInstanceOfType(v.value)))
            {
                var add = FindAdd(current.GetType());
                var itemType = add.GetParameters()[0].ParameterType;
                foreach (var (v, _, _) in values) add.Invoke(current, new[] { ValueConverter.ConvertTo(v, itemType) });
                return;
            }

            if (values.Count > 1) throw Error(el, $"Property {propName} of {target.GetType().Name} takes one value, not {values.Count}");
            SetValue(target, pi, bp, values[0].value, el);
        }

        static MethodInfo FindAdd(Type collectionType)
        {
            foreach (var i in new[] { collectionType }.Concat(collectionType.GetInterfaces()))
                if (i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ICollection<>))
                    return i.GetMethod("Add");
            return typeof(IList).IsAssignableFrom(collectionType) ? typeof(IList).GetMethod("Add") : null;
        }

        void AddToDictionary(ResourceDictionary rd, object value, string key, XmlElement el)
        {
            if (key != null) rd.Add(key, value);
            else if (value is ResourceDictionary merged) rd.MergedDictionaries.Add(merged);
            else if (value is Style style) rd.Add(style);
            else throw Error(el, "Resources in a ResourceDictionary need an x:Key");
        }

        // ------------------------------------------------------------ attributes

        void ApplyAttribute(object target, XmlElement el, XmlAttribute attr)
        {
            if (attr.Prefix == "xmlns" || attr.Name == "xmlns" || attr.Prefix == "xml") return;
            var ns = attr.NamespaceURI;
            if (ns == X2009 || ns == X2006 || ns == McNs || _ignorable.Contains(ns)) return;
            if (target is Style && attr.LocalName == "TargetType") return;

            var name = attr.LocalName;
            if (name.Contains("."))
            {
                int dot = name.IndexOf('.');
                var owner = ResolveType(string.IsNullOrEmpty(ns) ? el.GetNamespaceOfPrefix("") : ns, name.Substring(0, dot), el, null)
                    ?? throw Error(attr, $"Type {name.Substring(0, dot)} not found for attribute {attr.Name}");
                var propName = name.Substring(dot + 1);
                if (owner.IsInstanceOfType(target) && FindProperty(target.GetType(), propName) != null)
                {
                    SetMember(target, propName, attr.Value, el);
                    return;
                }
                var bp = FindBindableProperty(owner, propName) ?? throw Error(attr, $"No attached property {name}");
                SetBindable(target, bp, attr.Value, el);
                return;
            }

            var ev = target.GetType().GetEvent(name, BindingFlags.Public | BindingFlags.Instance);
            if (ev != null)
            {
                ev.AddEventHandler(target, MakeHandler(ev, attr.Value, attr));
                return;
            }
            SetMember(target, name, attr.Value, el);
        }

        Delegate MakeHandler(EventInfo ev, string methodName, XmlNode node)
        {
            for (var t = _root.GetType(); t != null; t = t.BaseType)
            {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == methodName);
                if (m == null) continue;
                try { return Delegate.CreateDelegate(ev.EventHandlerType, _root, m); }
                catch (ArgumentException) { throw Error(node, $"Method {methodName} on {_root.GetType().Name} does not fit event {ev.Name}"); }
            }
            throw Error(node, $"No method {methodName} found on type {_root.GetType().FullName} for event {ev.Name}");
        }

        void SetBindable(object target, BindableProperty bp, string raw, XmlElement el)
        {
            if (!(target is BindableObject bo)) throw Error(el, $"{target.GetType().Name} is not bindable and cannot take {bp.PropertyName}");
            var value = IsMarkup(raw) ? Evaluate(raw, el) : Unescape(raw);
            if (value == Unset) return;
            if (value is BindingBase binding) { bo.SetBinding(bp, binding); return; }
            if (value is DynamicResourceValue dr) { SetDynamic(bo, bp, dr.Key, el); return; }
            bo.SetValue(bp, Convert(value, bp.ReturnType, ValueConverter.ConverterFor(bp), el));
        }

        void SetDynamic(BindableObject bo, BindableProperty bp, string key, XmlElement el)
        {
            if (bo is Element e) { e.SetDynamicResource(bp, key); return; }
            bo.SetValue(bp, Convert(FindResource(key, el), bp.ReturnType, ValueConverter.ConverterFor(bp), el));
        }

        /// <summary>Sets property `name` of target from an attribute's text (markup extension or literal).</summary>
        void SetMember(object target, string name, string raw, XmlElement el)
        {
            if (target is Setter setter && name == "Property")
            {
                setter.Property = ResolveSetterProperty(raw, el);
                return;
            }

            var value = IsMarkup(raw) ? Evaluate(raw, el) : Unescape(raw);
            if (value == Unset) return;
            var pi = FindProperty(target.GetType(), name);
            var bp = FindBindableProperty(target.GetType(), name);

            if (target is Setter s && name == "Value")
            {
                s.Value = value is string str && s.Property != null && !(value is BindingBase)
                    ? Convert(str, s.Property.ReturnType, ValueConverter.ConverterFor(s.Property), el)
                    : value;
                return;
            }
            if (value is BindingBase binding && !(pi != null && pi.PropertyType.IsInstanceOfType(binding)))
            {
                if (bp == null || !(target is BindableObject b)) throw Error(el, $"{name} on {target.GetType().Name} is not a bindable property");
                b.SetBinding(bp, binding);
                return;
            }
            if (value is DynamicResourceValue dr)
            {
                if (bp == null || !(target is BindableObject b)) throw Error(el, $"{name} on {target.GetType().Name} is not a bindable property");
                SetDynamic(b, bp, dr.Key, el);
                return;
            }
            if (pi == null && bp == null)
                throw Error(el, $"No property, bindable property, or event found for '{name}' on {target.GetType().Name}");

            var type = pi?.PropertyType ?? bp.ReturnType;
            var converter = ConverterOf(pi) ?? (bp != null ? ValueConverter.ConverterFor(bp) : null);
            if (value is string text && IsReference(type, converter))
            {
                _deferred.Add(() => SetValue(target, pi, bp, Lookup(text) ?? throw Error(el, $"No element named '{text}' for {name}"), el));
                return;
            }
            if (value is string typeName && type == typeof(Type)) value = ResolveTypeName(typeName, el);
            SetValue(target, pi, bp, Convert(value, type, converter, el), el);
        }

        static bool IsReference(Type type, TypeConverter converter) =>
            converter is ReferenceTypeConverter ||
            (converter == null && typeof(Element).IsAssignableFrom(type) && ValueConverter.ConverterFor(type) == null);

        static TypeConverter ConverterOf(PropertyInfo pi)
        {
            var attr = pi?.GetCustomAttribute<TypeConverterAttribute>();
            return attr?.ConverterType != null ? (TypeConverter)Activator.CreateInstance(attr.ConverterType) : null;
        }

        static object Convert(object value, Type type, TypeConverter converter, XmlElement el)
        {
            try { return ValueConverter.ConvertTo(value, type, converter); }
            catch (Exception ex) { throw Error(el, $"Cannot convert \"{value}\" to {type.Name}: {ex.Message}"); }
        }

        void SetValue(object target, PropertyInfo pi, BindableProperty bp, object value, XmlElement el)
        {
            var type = pi?.PropertyType ?? bp.ReturnType;
            value = Convert(value, type, null, el);
            if (pi != null && pi.SetMethod != null && pi.SetMethod.IsPublic) pi.SetValue(target, value);
            else if (bp != null && target is BindableObject b) b.SetValue(bp, value);
            else throw Error(el, $"Property {pi?.Name ?? bp?.PropertyName} of {target.GetType().Name} cannot be set");
        }

        BindableProperty ResolveSetterProperty(string raw, XmlElement el)
        {
            Type owner;
            var name = raw.Trim();
            int dot = name.LastIndexOf('.');
            if (dot > 0)
            {
                owner = ResolveTypeName(name.Substring(0, dot), el);
                name = name.Substring(dot + 1);
            }
            else
                owner = _parents.OfType<Style>().LastOrDefault()?.TargetType ?? throw Error(el, "A Setter needs a Style with a TargetType");
            return FindBindableProperty(owner, name) ?? throw Error(el, $"No bindable property {name} on {owner?.Name}");
        }

        static PropertyInfo FindProperty(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var pi = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (pi != null && pi.GetIndexParameters().Length == 0) return pi;
            }
            return null;
        }

        static BindableProperty FindBindableProperty(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var f = t.GetField(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
                if (f != null && f.FieldType == typeof(BindableProperty)) return (BindableProperty)f.GetValue(null);
            }
            return null;
        }

        // ------------------------------------------------------------ markup extensions

        static bool IsMarkup(string raw) => raw != null && raw.StartsWith("{") && !raw.StartsWith("{}");
        static string Unescape(string raw) => raw != null && raw.StartsWith("{}") ? raw.Substring(2) : raw;

        sealed class Markup
        {
            public string Name;
            public List<string> Positional = new List<string>();
            public Dictionary<string, string> Named = new Dictionary<string, string>(StringComparer.Ordinal);
            public string Get(string key) => Named.TryGetValue(key, out var v) ? v : null;
        }

        static Markup ParseMarkup(string raw)
        {
            var s = raw.Trim();
            if (!s.StartsWith("{") || !s.EndsWith("}")) throw new XamlParseException($"Bad markup extension {raw}");
            s = s.Substring(1, s.Length - 2).Trim();
            int sp = 0;
            while (sp < s.Length && !char.IsWhiteSpace(s[sp]) && s[sp] != ',') sp++;
            var m = new Markup { Name = s.Substring(0, sp) };
            foreach (var piece in SplitArguments(s.Substring(sp)))
            {
                int eq = IndexOutside(piece, '=');
                if (eq > 0) m.Named[piece.Substring(0, eq).Trim()] = Unquote(piece.Substring(eq + 1).Trim());
                else m.Positional.Add(Unquote(piece.Trim()));
            }
            return m;
        }

        static IEnumerable<string> SplitArguments(string s)
        {
            int depth = 0, start = 0;
            bool quoted = false;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\'' ) quoted = !quoted;
                else if (quoted) continue;
                else if (c == '{') depth++;
                else if (c == '}') depth--;
                else if (c == ',' && depth == 0)
                {
                    var part = s.Substring(start, i - start);
                    if (!string.IsNullOrWhiteSpace(part)) yield return part;
                    start = i + 1;
                }
            }
            var last = s.Substring(start);
            if (!string.IsNullOrWhiteSpace(last)) yield return last;
        }

        static int IndexOutside(string s, char target)
        {
            int depth = 0;
            bool quoted = false;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\'') quoted = !quoted;
                else if (quoted) continue;
                else if (c == '{') depth++;
                else if (c == '}') depth--;
                else if (c == target && depth == 0) return i;
            }
            return -1;
        }

        static string Unquote(string s) =>
            s.Length >= 2 && s[0] == '\'' && s[s.Length - 1] == '\'' ? s.Substring(1, s.Length - 2) : s;

        /// <summary>A markup-extension argument: a nested extension is evaluated, text is kept.</summary>
        object Arg(string raw, XmlElement el) => raw == null ? null : IsMarkup(raw) ? Evaluate(raw, el) : Unescape(raw);

        object Evaluate(string raw, XmlElement el)
        {
            var m = ParseMarkup(raw);
            string name = m.Name, prefix = "";
            int colon = name.IndexOf(':');
            if (colon >= 0) { prefix = name.Substring(0, colon); name = name.Substring(colon + 1); }
            var ns = el.GetNamespaceOfPrefix(prefix);
            bool isX = ns == X2009 || ns == X2006;
            string first = m.Positional.FirstOrDefault();

            if (isX)
            {
                switch (name)
                {
                    case "Null": return null;
                    case "Static": return EvaluateStatic(first ?? m.Get("Member"), el);
                    case "Type": return ResolveTypeName(first ?? m.Get("TypeName"), el);
                    case "Reference": return Lookup(first ?? m.Get("Name"));
                }
                throw Error(el, $"Unknown markup extension {{x:{name}}}");
            }

            switch (name)
            {
                case "StaticResource":
                    return FindResource(first ?? m.Get("Key"), el);
                case "DynamicResource":
                    return new DynamicResourceValue(first ?? m.Get("Key"));
                case "Binding":
                // TemplateBinding becomes an ordinary Binding here with no templated-parent
                // source, unlike Forms, where it binds to the templated parent of a
                // ControlTemplate.
                case "TemplateBinding":
                {
                    var b = new Binding(first ?? m.Get("Path") ?? Binding.SelfPath);
                    if (m.Get("Mode") != null) b.Mode = (BindingMode)Enum.Parse(typeof(BindingMode), m.Get("Mode"), true);
                    if (m.Get("StringFormat") != null) b.StringFormat = Unescape(m.Get("StringFormat"));
                    if (m.Get("Converter") != null) b.Converter = (IValueConverter)Arg(m.Get("Converter"), el);
                    if (m.Get("ConverterParameter") != null) b.ConverterParameter = Arg(m.Get("ConverterParameter"), el);
                    if (m.Get("Source") != null) b.Source = Arg(m.Get("Source"), el);
                    if (m.Get("FallbackValue") != null) b.FallbackValue = Arg(m.Get("FallbackValue"), el);
                    if (m.Get("TargetNullValue") != null) b.TargetNullValue = Arg(m.Get("TargetNullValue"), el);
                    if (m.Get("UpdateSourceEventName") != null) b.UpdateSourceEventName = m.Get("UpdateSourceEventName");
                    return b;
                }
                case "OnPlatform":
                {
                    var v = m.Get(Device.RuntimePlatform) ?? m.Get("Default");
                    return v == null ? Unset : Arg(v, el);
                }
                case "OnIdiom":
                {
                    var v = m.Get(Device.Idiom.ToString()) ?? m.Get("Default");
                    return v == null ? Unset : Arg(v, el);
                }
                // Always takes the Light value (else Default), once, at load time. Forms'
                // AppThemeBinding follows the app's current theme and updates when the theme
                // changes.
                case "AppThemeBinding":
                {
                    var v = m.Get("Light") ?? m.Get("Default");
                    return v == null ? Unset : Arg(v, el);
                }
            }

            // the app's own markup extensions
            var type = ResolveType(ns, name + "Extension", el, null) ?? ResolveType(ns, name, el, null);
            if (type == null || !typeof(IMarkupExtension).IsAssignableFrom(type)) throw Error(el, $"Unknown markup extension {raw}");
            var ext = Activator.CreateInstance(type);
            if (first != null)
            {
                var cp = ContentPropertyOf(type) ?? throw Error(el, $"{type.Name} takes no positional argument");
                SetMember(ext, cp, first, el);
            }
            foreach (var kv in m.Named) SetMember(ext, kv.Key, kv.Value, el);
            // ProvideValue gets null as its service provider here. Forms passes one that offers
            // services such as IProvideValueTarget and IXamlTypeResolver, so an extension that
            // calls GetService on it fails in this stub.
            return ((IMarkupExtension)ext).ProvideValue(null);
        }

        object EvaluateStatic(string member, XmlElement el)
        {
            int dot = member.LastIndexOf('.');
            if (dot < 0) throw Error(el, $"x:Static needs Type.Member, not {member}");
            var type = ResolveTypeName(member.Substring(0, dot), el) ?? throw Error(el, $"Type not found for x:Static {member}");
            var name = member.Substring(dot + 1);
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;
            var f = type.GetField(name, flags);
            if (f != null) return f.GetValue(null);
            var p = type.GetProperty(name, flags);
            if (p != null) return p.GetValue(null);
            throw Error(el, $"No static member {member}");
        }

        object Lookup(string name)
        {
            var v = _scope.FindByName(name);
            if (v == null && _outerScope != null) v = _outerScope.FindByName(name);
            return v;
        }

        object FindResource(string key, XmlElement el)
        {
            if (key == null) throw Error(el, "StaticResource needs a key");
            for (int i = _parents.Count - 1; i >= 0; i--)
            {
                ResourceDictionary rd = null;
                switch (_parents[i])
                {
                    case ResourceDictionary d: rd = d; break;
                    case Element e: rd = e.OwnResources; break;
                }
                if (rd != null && rd.TryGetValue(key, out var value)) return value;
            }
            if (_root is Element rootElement && rootElement.TryFindResource(key, out var found)) return found;
            if (!(_root is Element) && Application.Current != null && Application.Current.Resources.TryGetValue(key, out found)) return found;
            throw new XamlParseException($"StaticResource not found for key {key} (in <{el.Name}> of the XAML of {_root.GetType().FullName})");
        }

        // ------------------------------------------------------------ types

        static Dictionary<string, Type> StubTypes
        {
            get
            {
                if (_stubTypes != null) return _stubTypes;
                var dict = new Dictionary<string, Type>();
                var types = typeof(Element).Assembly.GetExportedTypes().Where(t => !t.IsNested);
                foreach (var t in types.OrderBy(t => t.Namespace == "Xamarin.Forms" ? 0 : 1))
                    if (!dict.ContainsKey(t.Name)) dict[t.Name] = t;
                return _stubTypes = dict;
            }
        }

        Type ResolveType(string ns, string name, XmlElement context, string typeArguments)
        {
            Type[] args = null;
            if (!string.IsNullOrEmpty(typeArguments))
            {
                args = typeArguments.Split(',').Select(a => ResolveTypeName(a.Trim(), context)
                    ?? throw Error(context, $"Type argument {a} not found")).ToArray();
                name += "`" + args.Length;
            }
            var type = FindType(ns, name);
            if (type != null && args != null) type = type.MakeGenericType(args);
            return type;
        }

        Type FindType(string ns, string name)
        {
            if (ns == FormsNs || string.IsNullOrEmpty(ns))
                return StubTypes.TryGetValue(name, out var t) ? t : null;
            if (ns == X2009 || ns == X2006)
                return IntrinsicType(name);
            string clrNs = null;
            if (ns.StartsWith("clr-namespace:")) clrNs = ns.Substring(14).Split(';')[0];
            else if (ns.StartsWith("using:")) clrNs = ns.Substring(6);
            if (clrNs == null) return null;
            var fullName = clrNs + "." + name;
            var assemblies = new[] { _root.GetType().Assembly, typeof(Element).Assembly }
                .Concat(AppDomain.CurrentDomain.GetAssemblies()).Distinct();
            foreach (var asm in assemblies)
            {
                var t = asm.GetType(fullName);
                if (t != null) return t;
            }
            return null;
        }

        /// <summary>"Label", "local:MyView", "x:String" as written in an attribute, resolved against el's namespaces.</summary>
        Type ResolveTypeName(string qualified, XmlElement el)
        {
            if (string.IsNullOrEmpty(qualified)) return null;
            string prefix = "", name = qualified.Trim();
            int colon = name.IndexOf(':');
            if (colon >= 0) { prefix = name.Substring(0, colon); name = name.Substring(colon + 1); }
            var ns = el.GetNamespaceOfPrefix(prefix);
            if (string.IsNullOrEmpty(ns)) ns = FormsNs;
            return FindType(ns, name);
        }
    }
}
