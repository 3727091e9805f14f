// Stand-in for Xamarin.Forms (written for this project; no renderer): type converters.
// The XAML loader, bindings, styles and SetValue all go through ValueConverter.ConvertTo, which uses
// (in order) the value as is, implicit operators, a [TypeConverter] on the target type or property,
// enums/primitives/Uri/TimeSpan/DateTime, and named font sizes for double properties.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class TypeConverterAttribute : Attribute
    {
        public TypeConverterAttribute(Type type) { ConverterTypeName = type.AssemblyQualifiedName; ConverterType = type; }
        public string ConverterTypeName { get; }
        internal Type ConverterType { get; }
    }

    public abstract class TypeConverter
    {
        public virtual object ConvertFromInvariantString(string value) => value;
    }

    public class ColorTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            value = value?.Trim();
            if (string.IsNullOrEmpty(value)) return Color.Default;
            if (value.StartsWith("#")) return Color.FromHex(value);
            if (value.StartsWith("Color.")) value = value.Substring(6);
            if (value.StartsWith("rgb", StringComparison.OrdinalIgnoreCase))
            {
                // A trailing % is cut off and the number is still divided by 255, and hsl()/hsla()
                // text is not parsed here but falls to the named-colour lookup and throws;
                // Xamarin.Forms reads an rgb() percentage as a share of full intensity and also
                // parses hsl() and hsla().
                var nums = value.Substring(value.IndexOf('(') + 1).TrimEnd(')').Split(',')
                    .Select(s => double.Parse(s.Trim().TrimEnd('%'), CultureInfo.InvariantCulture)).ToArray();
                return Color.FromRgba(nums[0] / 255, nums[1] / 255, nums[2] / 255, nums.Length > 3 ? nums[3] : 1);
            }
            var field = typeof(Color).GetField(value, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (field != null && field.FieldType == typeof(Color)) return field.GetValue(null);
            throw new InvalidOperationException($"Cannot convert \"{value}\" into {typeof(Color)}");
        }
    }

    public class ThicknessTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var n = Numbers(value);
            switch (n.Length)
            {
                case 1: return new Thickness(n[0]);
                case 2: return new Thickness(n[0], n[1]);
                case 4: return new Thickness(n[0], n[1], n[2], n[3]);
                default: throw new InvalidOperationException($"Cannot convert \"{value}\" into {typeof(Thickness)}");
            }
        }

        internal static double[] Numbers(string value) =>
            value.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries)
                 .Select(s => double.Parse(s, NumberStyles.Number, CultureInfo.InvariantCulture)).ToArray();
    }

    public class GridLengthTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            value = value.Trim();
            if (value.Equals("auto", StringComparison.OrdinalIgnoreCase)) return GridLength.Auto;
            if (value == "*") return GridLength.Star;
            if (value.EndsWith("*"))
                return new GridLength(double.Parse(value.TrimEnd('*'), NumberStyles.Number, CultureInfo.InvariantCulture), GridUnitType.Star);
            return new GridLength(double.Parse(value, NumberStyles.Number, CultureInfo.InvariantCulture));
        }
    }

    public class RowDefinitionCollectionTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var c = new RowDefinitionCollection();
            foreach (var part in value.Split(','))
                c.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString(part) });
            return c;
        }
    }

    public class ColumnDefinitionCollectionTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var c = new ColumnDefinitionCollection();
            foreach (var part in value.Split(','))
                c.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString(part) });
            return c;
        }
    }

    public class LayoutOptionsConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            value = value.Trim();
            if (value.StartsWith("LayoutOptions.")) value = value.Substring(14);
            var field = typeof(LayoutOptions).GetField(value, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (field == null) throw new InvalidOperationException($"Cannot convert \"{value}\" into {typeof(LayoutOptions)}");
            return field.GetValue(null);
        }
    }

    public class KeyboardTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            value = value.Trim();
            if (value.StartsWith("Keyboard.")) value = value.Substring(9);
            var prop = typeof(Keyboard).GetProperty(value, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (prop == null) throw new InvalidOperationException($"Cannot convert \"{value}\" into {typeof(Keyboard)}");
            return prop.GetValue(null);
        }
    }

    public class FontSizeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (double.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var d)) return d;
            if (Enum.TryParse(value.Trim(), true, out NamedSize named)) return Device.GetNamedSize(named, typeof(Label));
            throw new InvalidOperationException($"Cannot convert \"{value}\" into a font size");
        }
    }

    public class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => (ImageSource)value;
    }

    public class WebViewSourceTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => new UrlWebViewSource { Url = value };
    }

    public class RectangleTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var n = ThicknessTypeConverter.Numbers(value);
            if (n.Length != 4) throw new InvalidOperationException($"Cannot convert \"{value}\" into {typeof(Rectangle)}");
            return new Rectangle(n[0], n[1], n[2], n[3]);
        }
    }

    public class BoundsTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var parts = value.Split(',').Select(s => s.Trim()).ToArray();
            double P(string s) => s.Equals("AutoSize", StringComparison.OrdinalIgnoreCase) ? AbsoluteLayout.AutoSize
                : double.Parse(s, NumberStyles.Number, CultureInfo.InvariantCulture);
            if (parts.Length == 2) return new Rectangle(P(parts[0]), P(parts[1]), AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize);
            if (parts.Length == 4) return new Rectangle(P(parts[0]), P(parts[1]), P(parts[2]), P(parts[3]));
            throw new InvalidOperationException($"Cannot convert \"{value}\" into {typeof(Rectangle)}");
        }
    }

    public class VisualTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            switch (value.Trim())
            {
                case "Material": return VisualMarker.Material;
                case "MatchParent": return VisualMarker.MatchParent;
                default: return VisualMarker.Default;
            }
        }
    }

    public class ListStringTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) =>
            value.Split(',').Select(s => s.Trim()).ToList();
    }

    /// <summary>A property whose value names another element of the XAML (x:Reference by name).</summary>
    public class ReferenceTypeConverter : TypeConverter { }

    /// <summary>The conversions used by XAML, bindings, styles and SetValue.</summary>
    internal static class ValueConverter
    {
        public static object ConvertTo(object value, Type targetType, BindableProperty property = null) =>
            ConvertTo(value, targetType, property != null ? ConverterFor(property) : null);

        public static object ConvertTo(object value, Type targetType, TypeConverter converter)
        {
            if (targetType == null || targetType == typeof(object)) return value;
            if (value == null)
                return targetType.IsValueType && Nullable.GetUnderlyingType(targetType) == null ? Activator.CreateInstance(targetType) : null;
            if (value is IPlatformValue pv) value = pv.GetValue(targetType);
            if (value == null) return ConvertTo(null, targetType, converter);
            if (targetType.IsInstanceOfType(value)) return value;
            var underlying = Nullable.GetUnderlyingType(targetType);
            if (underlying != null) return ConvertTo(value, underlying, converter);

            var op = FindImplicit(value.GetType(), targetType);
            if (op != null) return op.Invoke(null, new[] { value });

            if (value is string s) return FromString(s, targetType, converter);

            if (targetType == typeof(string)) return Convert.ToString(value, CultureInfo.CurrentCulture);
            if (targetType.IsEnum)
            {
                if (value is IConvertible) return Enum.ToObject(targetType, Convert.ChangeType(value, Enum.GetUnderlyingType(targetType), CultureInfo.InvariantCulture));
            }
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(targetType))
                return Convert.ChangeType(value, targetType, CultureInfo.InvariantCulture);
            // last resort: through the value's text
            return FromString(Convert.ToString(value, CultureInfo.InvariantCulture), targetType, converter);
        }

        public static object FromString(string s, Type targetType, TypeConverter converter = null)
        {
            if (targetType == typeof(string) || targetType == typeof(object)) return s;
            var underlying = Nullable.GetUnderlyingType(targetType);
            if (underlying != null) return string.IsNullOrEmpty(s) ? null : FromString(s, underlying, converter);
            converter = converter ?? ConverterFor(targetType);
            if (converter != null && !(converter is ReferenceTypeConverter)) return converter.ConvertFromInvariantString(s);
            if (targetType.IsEnum) return ParseEnum(s, targetType);
            if (targetType == typeof(bool)) return bool.Parse(s.Trim());
            if (targetType == typeof(double))
            {
                if (double.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var d)) return d;
                if (Enum.TryParse(s.Trim(), true, out NamedSize named)) return Device.GetNamedSize(named, typeof(Label));
            }
            if (targetType == typeof(Uri)) return new Uri(s, UriKind.RelativeOrAbsolute);
            if (targetType == typeof(TimeSpan)) return TimeSpan.Parse(s, CultureInfo.InvariantCulture);
            if (targetType == typeof(DateTime)) return DateTime.Parse(s, CultureInfo.InvariantCulture);
            if (targetType == typeof(Type)) return Type.GetType(s, true);
            if (targetType == typeof(char)) return s[0];
            if (typeof(IConvertible).IsAssignableFrom(targetType))
                return Convert.ChangeType(s, targetType, CultureInfo.InvariantCulture);
            var op = FindImplicit(typeof(string), targetType);
            if (op != null) return op.Invoke(null, new object[] { s });
            throw new InvalidOperationException($"Cannot convert \"{s}\" into {targetType}");
        }

        static object ParseEnum(string s, Type enumType)
        {
            s = s.Trim();
            if (s.StartsWith(enumType.Name + ".")) s = s.Substring(enumType.Name.Length + 1);
            if (s.Contains("|")) s = s.Replace('|', ',');
            return Enum.Parse(enumType, s, true);
        }

        static MethodInfo FindImplicit(Type from, Type to)
        {
            foreach (var t in new[] { to, from })
                foreach (var m in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                {
                    if (m.Name != "op_Implicit" || m.ReturnType != to) continue;
                    var p = m.GetParameters();
                    if (p.Length == 1 && p[0].ParameterType.IsAssignableFrom(from)) return m;
                }
            return null;
        }

        public static TypeConverter ConverterFor(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var attr = t.GetCustomAttribute<TypeConverterAttribute>(false);
                if (attr?.ConverterType != null) return (TypeConverter)Activator.CreateInstance(attr.ConverterType);
            }
            foreach (var i in type.GetInterfaces())
            {
                var attr = i.GetCustomAttribute<TypeConverterAttribute>(false);
                if (attr?.ConverterType != null) return (TypeConverter)Activator.CreateInstance(attr.ConverterType);
            }
            return null;
        }

        /// <summary>The [TypeConverter] of a property's CLR accessor (or attached Get method), if any.</summary>
        public static TypeConverter ConverterFor(BindableProperty property)
        {
            var owner = property.DeclaringType;
            if (owner == null) return null;
            MemberInfo member = owner.GetProperty(property.PropertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                ?? (MemberInfo)owner.GetMethod("Get" + property.PropertyName, BindingFlags.Public | BindingFlags.Static);
            var attr = member?.GetCustomAttribute<TypeConverterAttribute>();
            return attr?.ConverterType != null ? (TypeConverter)Activator.CreateInstance(attr.ConverterType) : null;
        }
    }

    /// <summary>OnPlatform/OnIdiom values: they give the value for this device.</summary>
    internal interface IPlatformValue
    {
        object GetValue(Type targetType);
    }
}
