// Stand-in for Xamarin.Forms (written for this project; no renderer): value types and enums —
// Color, Thickness, GridLength, LayoutOptions, Rectangle/Point/Size, Keyboard,
// VisualMarker and the enums the app and its XAML use.
using System;
using System.Globalization;

namespace Xamarin.Forms
{
    [TypeConverter(typeof(ColorTypeConverter))]
    public readonly struct Color : IEquatable<Color>
    {
        // default(Color) is Color.Default, as in Xamarin.Forms
        readonly bool _hasValue;
        readonly double _r, _g, _b, _a;

        public Color(double r, double g, double b, double a)
        {
            _r = Clamp(r); _g = Clamp(g); _b = Clamp(b); _a = Clamp(a);
            _hasValue = true;
        }

        public double R => _hasValue ? _r : -1;
        public double G => _hasValue ? _g : -1;
        public double B => _hasValue ? _b : -1;
        public double A => _hasValue ? _a : -1;
        public bool IsDefault => !_hasValue;

        static double Clamp(double v) => v < 0 ? 0 : v > 1 ? 1 : v;

        public static Color FromRgba(double r, double g, double b, double a) => new Color(r, g, b, a);
        public static Color FromRgba(int r, int g, int b, int a) => new Color(r / 255.0, g / 255.0, b / 255.0, a / 255.0);
        public static Color FromRgb(int r, int g, int b) => FromRgba(r, g, b, 255);

        /// <summary>"#RGB", "#ARGB", "#RRGGBB" or "#AARRGGBB" (the '#' is optional).</summary>
        public static Color FromHex(string hex)
        {
            if (hex == null) return Default;
            hex = hex.Trim();
            if (hex.StartsWith("#")) hex = hex.Substring(1);
            int P(int i, int len) => int.Parse(hex.Substring(i, len), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            int D(int i) { var v = P(i, 1); return v * 17; }
            switch (hex.Length)
            {
                case 3: return FromRgb(D(0), D(1), D(2));
                case 4: return FromRgba(D(1), D(2), D(3), D(0));
                case 6: return FromRgb(P(0, 2), P(2, 2), P(4, 2));
                case 8: return FromRgba(P(2, 2), P(4, 2), P(6, 2), P(0, 2));
                default: return Default;
            }
        }

        public string ToHex() =>
            $"#{(int)Math.Round(A * 255):X2}{(int)Math.Round(R * 255):X2}{(int)Math.Round(G * 255):X2}{(int)Math.Round(B * 255):X2}";

        public bool Equals(Color other) =>
            _hasValue == other._hasValue && R == other.R && G == other.G && B == other.B && A == other.A;
        public override bool Equals(object obj) => obj is Color c && Equals(c);
        public override int GetHashCode() => (R, G, B, A).GetHashCode();
        public override string ToString() => IsDefault ? "[Color: Default]" : ToHex();

        public static implicit operator System.Drawing.Color(Color c) =>
            c.IsDefault ? System.Drawing.Color.Empty
                : System.Drawing.Color.FromArgb((int)(c.A * 255), (int)(c.R * 255), (int)(c.G * 255), (int)(c.B * 255));
        public static implicit operator Color(System.Drawing.Color c) =>
            c.IsEmpty ? Default : FromRgba(c.R, c.G, c.B, c.A);

        public static readonly Color Default = default(Color);
        public static readonly Color Transparent = new Color(1, 1, 1, 0);
        public static readonly Color Black = FromHex("#000000");
        public static readonly Color Red = FromHex("#FF0000");
        public static readonly Color White = FromHex("#FFFFFF");
    }

    [TypeConverter(typeof(ThicknessTypeConverter))]
    public struct Thickness : IEquatable<Thickness>
    {
        public Thickness(double uniformSize) : this(uniformSize, uniformSize, uniformSize, uniformSize) { }
        public Thickness(double horizontalSize, double verticalSize) : this(horizontalSize, verticalSize, horizontalSize, verticalSize) { }
        public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }

        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }

        public static implicit operator Thickness(double uniformSize) => new Thickness(uniformSize);
        public static implicit operator Thickness(Size size) => new Thickness(size.Width, size.Height);
        public bool Equals(Thickness o) => Left == o.Left && Top == o.Top && Right == o.Right && Bottom == o.Bottom;
        public override bool Equals(object obj) => obj is Thickness t && Equals(t);
        public override int GetHashCode() => (Left, Top, Right, Bottom).GetHashCode();
        public override string ToString() => $"{Left},{Top},{Right},{Bottom}";
    }

    public enum GridUnitType { Absolute, Star, Auto }

    [TypeConverter(typeof(GridLengthTypeConverter))]
    public struct GridLength : IEquatable<GridLength>
    {
        public static GridLength Auto => new GridLength(1, GridUnitType.Auto);
        public static GridLength Star => new GridLength(1, GridUnitType.Star);

        public GridLength(double value) : this(value, GridUnitType.Absolute) { }
        public GridLength(double value, GridUnitType type)
        {
            if (value < 0 || double.IsNaN(value)) throw new ArgumentException("value is less than 0 or is not a number", nameof(value));
            Value = value; GridUnitType = type;
        }

        public double Value { get; }
        public GridUnitType GridUnitType { get; }
        public bool IsAuto => GridUnitType == GridUnitType.Auto;
        public bool IsStar => GridUnitType == GridUnitType.Star;

        public static implicit operator GridLength(double absoluteValue) => new GridLength(absoluteValue);
        public bool Equals(GridLength o) => Value == o.Value && GridUnitType == o.GridUnitType;
        public override bool Equals(object obj) => obj is GridLength g && Equals(g);
        public override int GetHashCode() => (Value, GridUnitType).GetHashCode();
        public override string ToString() =>
            IsAuto ? "Auto" : IsStar ? Value.ToString(CultureInfo.InvariantCulture) + "*" : Value.ToString(CultureInfo.InvariantCulture);
    }

    public enum LayoutAlignment { Start = 0, Center = 1, End = 2, Fill = 3 }

    [TypeConverter(typeof(LayoutOptionsConverter))]
    public struct LayoutOptions : IEquatable<LayoutOptions>
    {
        public static readonly LayoutOptions Start = new LayoutOptions(LayoutAlignment.Start, false);
        public static readonly LayoutOptions Center = new LayoutOptions(LayoutAlignment.Center, false);
        public static readonly LayoutOptions End = new LayoutOptions(LayoutAlignment.End, false);
        public static readonly LayoutOptions Fill = new LayoutOptions(LayoutAlignment.Fill, false);
        public static readonly LayoutOptions StartAndExpand = new LayoutOptions(LayoutAlignment.Start, true);
        public static readonly LayoutOptions CenterAndExpand = new LayoutOptions(LayoutAlignment.Center, true);
        public static readonly LayoutOptions EndAndExpand = new LayoutOptions(LayoutAlignment.End, true);
        public static readonly LayoutOptions FillAndExpand = new LayoutOptions(LayoutAlignment.Fill, true);

        public LayoutOptions(LayoutAlignment alignment, bool expands) { Alignment = alignment; Expands = expands; }
        public LayoutAlignment Alignment { get; set; }
        public bool Expands { get; set; }

        public bool Equals(LayoutOptions o) => Alignment == o.Alignment && Expands == o.Expands;
        public override bool Equals(object obj) => obj is LayoutOptions l && Equals(l);
        public override int GetHashCode() => (Alignment, Expands).GetHashCode();
        public override string ToString() => Alignment + (Expands ? "AndExpand" : "");
    }

    /// <summary>
    /// This stub has only settable Width and Height, so a Size must be built with an object
    /// initializer. Xamarin.Forms' Size also has a Size(width, height) constructor.
    /// </summary>
    public struct Size : IEquatable<Size>
    {
        public double Width { get; set; }
        public double Height { get; set; }
        public bool Equals(Size o) => Width == o.Width && Height == o.Height;
        public override bool Equals(object obj) => obj is Size s && Equals(s);
        public override int GetHashCode() => (Width, Height).GetHashCode();
        public override string ToString() => $"{{Width={Width} Height={Height}}}";
    }

    [TypeConverter(typeof(RectangleTypeConverter))]
    public struct Rectangle : IEquatable<Rectangle>
    {
        public Rectangle(double x, double y, double width, double height) { X = x; Y = y; Width = width; Height = height; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public bool Equals(Rectangle o) => X == o.X && Y == o.Y && Width == o.Width && Height == o.Height;
        public override bool Equals(object obj) => obj is Rectangle r && Equals(r);
        public override int GetHashCode() => (X, Y, Width, Height).GetHashCode();
        public override string ToString() => $"{{X={X} Y={Y} Width={Width} Height={Height}}}";
    }

    [Flags]
    public enum FontAttributes { None = 0, Bold = 1, Italic = 2 }

    public enum NamedSize { Default = 0, Micro = 1, Small = 2, Medium = 3, Large = 4, Body = 5, Header = 6, Title = 7, Subtitle = 8, Caption = 9 }

    /// <summary>
    /// This stub offers only five fixed keyboards. Xamarin.Forms also has Chat, Url and Plain, as
    /// well as Keyboard.Create for flag-based keyboards.
    /// </summary>
    [TypeConverter(typeof(KeyboardTypeConverter))]
    public class Keyboard
    {
        readonly string _name;
        Keyboard(string name) { _name = name; }

        public static Keyboard Default { get; } = new Keyboard("Default");
        public static Keyboard Email { get; } = new Keyboard("Email");
        public static Keyboard Numeric { get; } = new Keyboard("Numeric");
        public static Keyboard Telephone { get; } = new Keyboard("Telephone");
        public static Keyboard Text { get; } = new Keyboard("Text");

        public override string ToString() => _name;
    }

    public enum TextAlignment { Start, Center, End }
    /// <summary>
    /// Only three members are defined here, so TailTruncation has the value 2. In Xamarin.Forms,
    /// CharacterWrap and HeadTruncation come before it, which gives TailTruncation the value 4.
    /// Casts to or from int therefore differ between the two.
    /// </summary>
    public enum LineBreakMode { NoWrap, WordWrap, TailTruncation }
    public enum Aspect { AspectFit, AspectFill, Fill }
    public enum StackOrientation { Vertical, Horizontal }
    /// <summary>
    /// Xamarin.Forms' ScrollOrientation also has a Both member, which this stub leaves out.
    /// </summary>
    public enum ScrollOrientation { Vertical, Horizontal }
    public enum SeparatorVisibility { Default, None }
    public enum ListViewSelectionMode { None, Single }
    public enum SelectionMode { None, Single, Multiple }
    public enum EditorAutoSizeOption { Disabled, TextChanges }
    /// <summary>
    /// Here Split has the value 1. In Xamarin.Forms, Toggle comes between Default and Split, so
    /// Split is 2, and more behaviors follow it.
    /// </summary>
    public enum MasterBehavior { Default, Split }
    public enum TargetIdiom { Unsupported, Phone, Tablet, Desktop }
    public enum AbsoluteLayoutFlags { None = 0, All = -1 }
    public enum WebNavigationEvent { NewPage = 3 }
    public enum WebNavigationResult { Success = 1, Cancel = 2 }
    public enum DependencyFetchTarget { GlobalInstance, NewInstance }

    [TypeConverter(typeof(VisualTypeConverter))]
    public interface IVisual { }

    public static class VisualMarker
    {
        public static IVisual MatchParent { get; } = new Marker("MatchParent");
        public static IVisual Default { get; } = new Marker("Default");
        public static IVisual Material { get; } = new Marker("Material");

        sealed class Marker : IVisual
        {
            readonly string _name;
            public Marker(string name) { _name = name; }
            public override string ToString() => _name;
        }
    }
}
