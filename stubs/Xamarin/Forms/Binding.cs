// Stand-in for Xamarin.Forms (written for this project; no renderer): data bindings.
// A Binding is the description (Path, Mode, Converter, StringFormat, Source); each SetBinding makes a
// BindingExpression that reads the dotted path from the source (BindingContext unless Source is set),
// listens to INotifyPropertyChanged on every object along the path, and writes back for TwoWay.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using INotifyPropertyChanged = System.ComponentModel.INotifyPropertyChanged;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;
using PropertyChangedEventHandler = System.ComponentModel.PropertyChangedEventHandler;

namespace Xamarin.Forms
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    /// <summary>
    /// Forms' BindingBase also has EnableCollectionSynchronization, which this stub lacks.
    /// </summary>
    public abstract class BindingBase
    {
        public BindingMode Mode { get; set; }
        public string StringFormat { get; set; }
        public object TargetNullValue { get; set; }
        public object FallbackValue { get; set; }
    }

    /// <summary>
    /// Unlike Forms, setting these properties after the binding is applied does not throw.
    /// </summary>
    public sealed class Binding : BindingBase
    {
        public const string SelfPath = ".";

        public Binding() { }

        /// <summary>
        /// Forms throws for a null or blank path here, but this stub accepts it, and such a path
        /// then binds to the source itself.
        /// </summary>
        public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null,
            object converterParameter = null, string stringFormat = null, object source = null)
        {
            Path = path;
            Mode = mode;
            Converter = converter;
            ConverterParameter = converterParameter;
            StringFormat = stringFormat;
            Source = source;
        }

        public string Path { get; set; } = SelfPath;
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public object Source { get; set; }
        public string UpdateSourceEventName { get; set; }
    }

    public static class BindableObjectExtensions
    {
        public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path,
            BindingMode mode = BindingMode.Default, IValueConverter converter = null, string stringFormat = null) =>
            self.SetBinding(targetProperty, new Binding(path, mode, converter, stringFormat: stringFormat));
    }

    /// <summary>One applied binding: a target property of one object bound to a path of a source.</summary>
    internal sealed class BindingExpression
    {
        readonly List<(INotifyPropertyChanged obj, PropertyChangedEventHandler handler)> _subscriptions =
            new List<(INotifyPropertyChanged, PropertyChangedEventHandler)>();
        readonly BindableObject _target;
        readonly BindableProperty _property;
        object _context;
        bool _updatingSource;

        public BindingExpression(BindingBase binding, BindableObject target, BindableProperty property)
        {
            Binding = binding;
            _target = target;
            _property = property;
            Mode = binding.Mode == BindingMode.Default ? property.DefaultBindingMode : binding.Mode;
        }

        public BindingBase Binding { get; }
        public BindingMode Mode { get; }

        Binding B => Binding as Binding;
        object Source => B?.Source ?? _context;

        public void Apply(object context)
        {
            _context = context;
            if (Mode == BindingMode.OneWayToSource)
            {
                UpdateSource(_target.GetValue(_property));
                return;
            }
            UpdateTarget();
        }

        public void Detach() => Unsubscribe();

        void Unsubscribe()
        {
            foreach (var (obj, handler) in _subscriptions) obj.PropertyChanged -= handler;
            _subscriptions.Clear();
        }

        void UpdateTarget()
        {
            Unsubscribe();
            object value;
            bool ok = TryEvaluate(Source, B?.Path, subscribe: Mode != BindingMode.OneTime, out value);
            if (!ok)
            {
                value = Binding.FallbackValue ?? _property.DefaultValue;
            }
            else
            {
                if (B?.Converter != null)
                    value = B.Converter.Convert(value, _property.ReturnType, B.ConverterParameter, CultureInfo.CurrentUICulture);
                if (value == null && Binding.TargetNullValue != null)
                    value = Binding.TargetNullValue;
                if (Binding.StringFormat != null && value != BindableProperty.UnsetValue)
                    value = string.Format(CultureInfo.CurrentCulture, Binding.StringFormat, value);
            }
            if (value == BindableProperty.UnsetValue) return;
            try
            {
                value = ValueConverter.ConvertTo(value, _property.ReturnType);
            }
            catch (Exception)
            {
                value = Binding.FallbackValue ?? _property.DefaultValue;
            }
            _target.SetValueCore(_property, value, BindableObject.ValueSource.Binding);
        }

        public void UpdateSource(object value)
        {
            if (_updatingSource) return;
            var path = B?.Path;
            if (string.IsNullOrEmpty(path) || path == Xamarin.Forms.Binding.SelfPath) return;
            var parts = SplitPath(path);
            object obj = Source;
            for (int i = 0; i < parts.Count - 1 && obj != null; i++)
                if (!TryGetPart(obj, parts[i], out obj)) return;
            if (obj == null) return;
            var last = parts[parts.Count - 1];
            var prop = obj.GetType().GetRuntimeProperty(last);
            if (prop == null || !prop.CanWrite) return;
            if (B.Converter != null)
                value = B.Converter.ConvertBack(value, prop.PropertyType, B.ConverterParameter, CultureInfo.CurrentUICulture);
            try
            {
                _updatingSource = true;
                prop.SetValue(obj, ValueConverter.ConvertTo(value, prop.PropertyType));
            }
            catch (Exception) { /* a value the source cannot take is dropped, as Forms does */ }
            finally { _updatingSource = false; }
        }

        bool TryEvaluate(object source, string path, bool subscribe, out object value)
        {
            value = source;
            if (string.IsNullOrWhiteSpace(path) || path.Trim() == Xamarin.Forms.Binding.SelfPath)
                return source != null || Binding is Binding;
            if (source == null) { value = null; return false; }
            foreach (var part in SplitPath(path))
            {
                if (value == null) return false;
                if (subscribe && value is INotifyPropertyChanged npc)
                {
                    var name = part.Contains("[") ? part.Substring(0, part.IndexOf('[')) : part;
                    PropertyChangedEventHandler h = (s, e) =>
                    {
                        if (_updatingSource) return;
                        if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name ||
                            (name.Length == 0 && e.PropertyName == "Item[]"))
                            UpdateTarget();
                    };
                    npc.PropertyChanged += h;
                    _subscriptions.Add((npc, h));
                }
                if (!TryGetPart(value, part, out value)) return false;
            }
            return true;
        }

        static List<string> SplitPath(string path)
        {
            var parts = new List<string>();
            foreach (var p in path.Split('.'))
            {
                var s = p.Trim();
                if (s.Length > 0) parts.Add(s);
            }
            return parts;
        }

        /// <summary>Reads "Name", "Name[3]", "[key]" from obj.</summary>
        static bool TryGetPart(object obj, string part, out object value)
        {
            value = null;
            string index = null;
            int b = part.IndexOf('[');
            if (b >= 0)
            {
                index = part.Substring(b + 1, part.LastIndexOf(']') - b - 1);
                part = part.Substring(0, b);
            }
            if (part.Length > 0)
            {
                var prop = obj.GetType().GetRuntimeProperty(part);
                if (prop != null && prop.GetIndexParameters().Length == 0) value = prop.GetValue(obj);
                else
                {
                    var field = obj.GetType().GetRuntimeField(part);
                    if (field == null) return false;
                    value = field.GetValue(obj);
                }
            }
            else value = obj;
            if (index == null) return true;
            if (value == null) return false;
            if (value is IList list && int.TryParse(index, out var i)) { value = i >= 0 && i < list.Count ? list[i] : null; return true; }
            if (value is IDictionary dict) { value = dict.Contains(index) ? dict[index] : null; return true; }
            var indexer = value.GetType().GetRuntimeProperty("Item");
            if (indexer == null) return false;
            var ptype = indexer.GetIndexParameters()[0].ParameterType;
            value = indexer.GetValue(value, new[] { ValueConverter.ConvertTo(index, ptype) });
            return true;
        }

        /// <summary>Evaluates a binding's path against one object (Picker.ItemDisplayBinding and the like).</summary>
        internal static object Evaluate(BindingBase binding, object source)
        {
            if (binding is Binding b)
            {
                var e = new BindingExpression(b, null, BindableObject.BindingContextProperty);
                if (!e.TryEvaluate(b.Source ?? source, b.Path, false, out var v)) return b.FallbackValue;
                if (b.Converter != null) v = b.Converter.Convert(v, typeof(object), b.ConverterParameter, CultureInfo.CurrentUICulture);
                if (b.StringFormat != null) v = string.Format(CultureInfo.CurrentCulture, b.StringFormat, v);
                return v;
            }
            return source;
        }
    }
}
