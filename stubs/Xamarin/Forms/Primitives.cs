// Stand-in for Xamarin.Forms (written for this project; no renderer): value types and enums —
// Color, Thickness, GridLength, LayoutOptions, Rectangle/Point/Size, CornerRadius, Font, Keyboard,
// Easing, VisualMarker and the enums the app and its XAML use.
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
        public Color(double r, double g, double b) : this(r, g, b, 1) { }
        public Color(double value) : this(value, value, value, 1) { }

        public double R => _hasValue ? _r : -1;
        public double G => _hasValue ? _g : -1;
        public double B => _hasValue ? _b : -1;
        public double A => _hasValue ? _a : -1;
        public bool IsDefault => !_hasValue;

        public double Hue { get { ToHsl(out var h, out _, out _); return h; } }
        public double Saturation { get { ToHsl(out _, out var s, out _); return s; } }
        public double Luminosity { get { ToHsl(out _, out _, out var l); return l; } }

        static double Clamp(double v) => v < 0 ? 0 : v > 1 ? 1 : v;

        public static Color FromRgba(double r, double g, double b, double a) => new Color(r, g, b, a);
        public static Color FromRgb(double r, double g, double b) => new Color(r, g, b, 1);
        public static Color FromRgba(int r, int g, int b, int a) => new Color(r / 255.0, g / 255.0, b / 255.0, a / 255.0);
        public static Color FromRgb(int r, int g, int b) => FromRgba(r, g, b, 255);
        public static Color FromUint(uint argb) =>
            FromRgba((int)((argb >> 16) & 0xff), (int)((argb >> 8) & 0xff), (int)(argb & 0xff), (int)(argb >> 24));

        public static Color FromHsla(double h, double s, double l, double a = 1)
        {
            double r = l, g = l, b = l;
            if (s > 0)
            {
                double q = l < 0.5 ? l * (1 + s) : l + s - l * s, p = 2 * l - q;
                r = HueToRgb(p, q, h + 1 / 3.0); g = HueToRgb(p, q, h); b = HueToRgb(p, q, h - 1 / 3.0);
            }
            return new Color(r, g, b, a);
        }

        static double HueToRgb(double p, double q, double t)
        {
            if (t < 0) t += 1;
            if (t > 1) t -= 1;
            if (t < 1 / 6.0) return p + (q - p) * 6 * t;
            if (t < 1 / 2.0) return q;
            if (t < 2 / 3.0) return p + (q - p) * (2 / 3.0 - t) * 6;
            return p;
        }

        void ToHsl(out double h, out double s, out double l)
        {
            double max = Math.Max(R, Math.Max(G, B)), min = Math.Min(R, Math.Min(G, B));
            l = (max + min) / 2;
            if (max == min) { h = s = 0; return; }
            double d = max - min;
            s = l > 0.5 ? d / (2 - max - min) : d / (max + min);
            if (max == R) h = (G - B) / d + (G < B ? 6 : 0);
            else if (max == G) h = (B - R) / d + 2;
            else h = (R - G) / d + 4;
            h /= 6;
        }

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

        public Color MultiplyAlpha(double alpha) => new Color(R, G, B, A * alpha);
        public Color AddLuminosity(double delta) => FromHsla(Hue, Saturation, Clamp(Luminosity + delta), A);
        public Color WithHue(double hue) => FromHsla(hue, Saturation, Luminosity, A);
        public Color WithSaturation(double saturation) => FromHsla(Hue, saturation, Luminosity, A);
        public Color WithLuminosity(double luminosity) => FromHsla(Hue, Saturation, luminosity, A);

        public bool Equals(Color other) =>
            _hasValue == other._hasValue && R == other.R && G == other.G && B == other.B && A == other.A;
        public override bool Equals(object obj) => obj is Color c && Equals(c);
        public override int GetHashCode() => (R, G, B, A).GetHashCode();
        public static bool operator ==(Color a, Color b) => a.Equals(b);
        public static bool operator !=(Color a, Color b) => !a.Equals(b);
        public override string ToString() => IsDefault ? "[Color: Default]" : ToHex();

        public static implicit operator System.Drawing.Color(Color c) =>
            c.IsDefault ? System.Drawing.Color.Empty
                : System.Drawing.Color.FromArgb((int)(c.A * 255), (int)(c.R * 255), (int)(c.G * 255), (int)(c.B * 255));
        public static implicit operator Color(System.Drawing.Color c) =>
            c.IsEmpty ? Default : FromRgba(c.R, c.G, c.B, c.A);

        public static readonly Color Default = default(Color);
        public static readonly Color Accent = FromHex("#2196F3");
        public static readonly Color Transparent = new Color(1, 1, 1, 0);
        public static readonly Color AliceBlue = FromHex("#F0F8FF");
        public static readonly Color Aqua = FromHex("#00FFFF");
        public static readonly Color Beige = FromHex("#F5F5DC");
        public static readonly Color Black = FromHex("#000000");
        public static readonly Color Blue = FromHex("#0000FF");
        public static readonly Color Brown = FromHex("#A52A2A");
        public static readonly Color Coral = FromHex("#FF7F50");
        public static readonly Color Cyan = FromHex("#00FFFF");
        public static readonly Color DarkBlue = FromHex("#00008B");
        public static readonly Color DarkGray = FromHex("#A9A9A9");
        public static readonly Color DarkGreen = FromHex("#006400");
        public static readonly Color DarkRed = FromHex("#8B0000");
        public static readonly Color DimGray = FromHex("#696969");
        public static readonly Color Fuchsia = FromHex("#FF00FF");
        public static readonly Color Gold = FromHex("#FFD700");
        public static readonly Color Gray = FromHex("#808080");
        public static readonly Color Green = FromHex("#008000");
        public static readonly Color LightBlue = FromHex("#ADD8E6");
        public static readonly Color LightGray = FromHex("#D3D3D3");
        public static readonly Color LightGreen = FromHex("#90EE90");
        public static readonly Color Lime = FromHex("#00FF00");
        public static readonly Color Magenta = FromHex("#FF00FF");
        public static readonly Color Maroon = FromHex("#800000");
        public static readonly Color Navy = FromHex("#000080");
        public static readonly Color Olive = FromHex("#808000");
        public static readonly Color Orange = FromHex("#FFA500");
        public static readonly Color Pink = FromHex("#FFC0CB");
        public static readonly Color Purple = FromHex("#800080");
        public static readonly Color Red = FromHex("#FF0000");
        public static readonly Color Silver = FromHex("#C0C0C0");
        public static readonly Color SkyBlue = FromHex("#87CEEB");
        public static readonly Color Teal = FromHex("#008080");
        public static readonly Color Violet = FromHex("#EE82EE");
        public static readonly Color White = FromHex("#FFFFFF");
        public static readonly Color WhiteSmoke = FromHex("#F5F5F5");
        public static readonly Color Yellow = FromHex("#FFFF00");
        public static readonly Color YellowGreen = FromHex("#9ACD32");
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
        public double HorizontalThickness => Left + Right;
        public double VerticalThickness => Top + Bottom;
        public bool IsDefault => Left == 0 && Top == 0 && Right == 0 && Bottom == 0;

        public static implicit operator Thickness(double uniformSize) => new Thickness(uniformSize);
        public static implicit operator Thickness(Size size) => new Thickness(size.Width, size.Height);
        public bool Equals(Thickness o) => Left == o.Left && Top == o.Top && Right == o.Right && Bottom == o.Bottom;
        public override bool Equals(object obj) => obj is Thickness t && Equals(t);
        public override int GetHashCode() => (Left, Top, Right, Bottom).GetHashCode();
        public static bool operator ==(Thickness a, Thickness b) => a.Equals(b);
        public static bool operator !=(Thickness a, Thickness b) => !a.Equals(b);
        public override string ToString() => $"{Left},{Top},{Right},{Bottom}";
    }

    [TypeConverter(typeof(CornerRadiusTypeConverter))]
    public struct CornerRadius : IEquatable<CornerRadius>
    {
        public CornerRadius(double uniformRadius) : this(uniformRadius, uniformRadius, uniformRadius, uniformRadius) { }
        public CornerRadius(double topLeft, double topRight, double bottomLeft, double bottomRight)
        { TopLeft = topLeft; TopRight = topRight; BottomLeft = bottomLeft; BottomRight = bottomRight; }
        public double TopLeft { get; }
        public double TopRight { get; }
        public double BottomLeft { get; }
        public double BottomRight { get; }
        public static implicit operator CornerRadius(double uniformRadius) => new CornerRadius(uniformRadius);
        public bool Equals(CornerRadius o) => TopLeft == o.TopLeft && TopRight == o.TopRight && BottomLeft == o.BottomLeft && BottomRight == o.BottomRight;
        public override bool Equals(object obj) => obj is CornerRadius c && Equals(c);
        public override int GetHashCode() => (TopLeft, TopRight, BottomLeft, BottomRight).GetHashCode();
        public static bool operator ==(CornerRadius a, CornerRadius b) => a.Equals(b);
        public static bool operator !=(CornerRadius a, CornerRadius b) => !a.Equals(b);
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
        public bool IsAbsolute => GridUnitType == GridUnitType.Absolute;
        public bool IsAuto => GridUnitType == GridUnitType.Auto;
        public bool IsStar => GridUnitType == GridUnitType.Star;

        public static implicit operator GridLength(double absoluteValue) => new GridLength(absoluteValue);
        public bool Equals(GridLength o) => Value == o.Value && GridUnitType == o.GridUnitType;
        public override bool Equals(object obj) => obj is GridLength g && Equals(g);
        public override int GetHashCode() => (Value, GridUnitType).GetHashCode();
        public static bool operator ==(GridLength a, GridLength b) => a.Equals(b);
        public static bool operator !=(GridLength a, GridLength b) => !a.Equals(b);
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

    [TypeConverter(typeof(PointTypeConverter))]
    public struct Point : IEquatable<Point>
    {
        public static readonly Point Zero = new Point();
        public Point(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
        public bool IsEmpty => X == 0 && Y == 0;
        public Point Offset(double dx, double dy) => new Point(X + dx, Y + dy);
        public double Distance(Point other) => Math.Sqrt(Math.Pow(X - other.X, 2) + Math.Pow(Y - other.Y, 2));
        public bool Equals(Point o) => X == o.X && Y == o.Y;
        public override bool Equals(object obj) => obj is Point p && Equals(p);
        public override int GetHashCode() => (X, Y).GetHashCode();
        public static bool operator ==(Point a, Point b) => a.Equals(b);
        public static bool operator !=(Point a, Point b) => !a.Equals(b);
        public override string ToString() => $"{{X={X} Y={Y}}}";
    }

    public struct Size : IEquatable<Size>
    {
        public static readonly Size Zero = new Size();
        public Size(double width, double height) { Width = width; Height = height; }
        public double Width { get; set; }
        public double Height { get; set; }
        public bool IsZero => Width == 0 && Height == 0;
        public bool Equals(Size o) => Width == o.Width && Height == o.Height;
        public override bool Equals(object obj) => obj is Size s && Equals(s);
        public override int GetHashCode() => (Width, Height).GetHashCode();
        public static bool operator ==(Size a, Size b) => a.Equals(b);
        public static bool operator !=(Size a, Size b) => !a.Equals(b);
        public override string ToString() => $"{{Width={Width} Height={Height}}}";
    }

    public struct SizeRequest
    {
        public SizeRequest(Size request, Size minimum) { Request = request; Minimum = minimum; }
        public SizeRequest(Size request) : this(request, request) { }
        public Size Request { get; set; }
        public Size Minimum { get; set; }
    }

    [TypeConverter(typeof(RectangleTypeConverter))]
    public struct Rectangle : IEquatable<Rectangle>
    {
        public static readonly Rectangle Zero = new Rectangle();
        public Rectangle(double x, double y, double width, double height) { X = x; Y = y; Width = width; Height = height; }
        public Rectangle(Point loc, Size sz) : this(loc.X, loc.Y, sz.Width, sz.Height) { }
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double Left => X;
        public double Top => Y;
        public double Right => X + Width;
        public double Bottom => Y + Height;
        public Point Location => new Point(X, Y);
        public Size Size => new Size(Width, Height);
        public Point Center => new Point(X + Width / 2, Y + Height / 2);
        public bool IsEmpty => Width <= 0 || Height <= 0;
        public bool Contains(Point p) => p.X >= X && p.X <= Right && p.Y >= Y && p.Y <= Bottom;
        public bool Equals(Rectangle o) => X == o.X && Y == o.Y && Width == o.Width && Height == o.Height;
        public override bool Equals(object obj) => obj is Rectangle r && Equals(r);
        public override int GetHashCode() => (X, Y, Width, Height).GetHashCode();
        public static bool operator ==(Rectangle a, Rectangle b) => a.Equals(b);
        public static bool operator !=(Rectangle a, Rectangle b) => !a.Equals(b);
        public override string ToString() => $"{{X={X} Y={Y} Width={Width} Height={Height}}}";
    }

    [Flags]
    public enum FontAttributes { None = 0, Bold = 1, Italic = 2 }

    public enum NamedSize { Default = 0, Micro = 1, Small = 2, Medium = 3, Large = 4, Body = 5, Header = 6, Title = 7, Subtitle = 8, Caption = 9 }

    public struct Font : IEquatable<Font>
    {
        public string FontFamily { get; private set; }
        public double FontSize { get; private set; }
        public NamedSize NamedSize { get; private set; }
        public FontAttributes FontAttributes { get; private set; }
        public bool UseNamedSize => FontSize <= 0;
        public bool IsDefault => FontFamily == null && FontSize == 0 && NamedSize == NamedSize.Default && FontAttributes == FontAttributes.None;
        public static Font Default => default(Font);

        public static Font SystemFontOfSize(double size, FontAttributes attributes = FontAttributes.None) =>
            new Font { FontSize = size, FontAttributes = attributes };
        public static Font SystemFontOfSize(NamedSize size, FontAttributes attributes = FontAttributes.None) =>
            new Font { NamedSize = size, FontAttributes = attributes };
        public static Font OfSize(string name, double size) => new Font { FontFamily = name, FontSize = size };
        public static Font OfSize(string name, NamedSize size) => new Font { FontFamily = name, NamedSize = size };
        public Font WithSize(double size) => new Font { FontFamily = FontFamily, FontSize = size, FontAttributes = FontAttributes };
        public Font WithAttributes(FontAttributes attributes) => new Font { FontFamily = FontFamily, FontSize = FontSize, NamedSize = NamedSize, FontAttributes = attributes };

        public bool Equals(Font o) => FontFamily == o.FontFamily && FontSize == o.FontSize && NamedSize == o.NamedSize && FontAttributes == o.FontAttributes;
        public override bool Equals(object obj) => obj is Font f && Equals(f);
        public override int GetHashCode() => (FontFamily, FontSize, NamedSize, FontAttributes).GetHashCode();
    }

    [Flags]
    public enum KeyboardFlags { None = 0, CapitalizeSentence = 1, Spellcheck = 2, Suggestions = 4, CapitalizeWord = 8, CapitalizeCharacter = 16, CapitalizeNone = 32, All = -1 }

    [TypeConverter(typeof(KeyboardTypeConverter))]
    public class Keyboard
    {
        readonly string _name;
        Keyboard(string name) { _name = name; }

        public static Keyboard Default { get; } = new Keyboard("Default");
        public static Keyboard Plain { get; } = new Keyboard("Plain");
        public static Keyboard Chat { get; } = new Keyboard("Chat");
        public static Keyboard Email { get; } = new Keyboard("Email");
        public static Keyboard Numeric { get; } = new Keyboard("Numeric");
        public static Keyboard Telephone { get; } = new Keyboard("Telephone");
        public static Keyboard Text { get; } = new Keyboard("Text");
        public static Keyboard Url { get; } = new Keyboard("Url");

        public static Keyboard Create(KeyboardFlags flags) => new Keyboard("Custom:" + flags) { Flags = flags };
        public KeyboardFlags Flags { get; private set; }
        public override string ToString() => _name;
    }

    public enum TextAlignment { Start, Center, End }
    public enum LineBreakMode { NoWrap, WordWrap, CharacterWrap, HeadTruncation, TailTruncation, MiddleTruncation }
    [Flags] public enum TextDecorations { None = 0, Underline = 1, Strikethrough = 2 }
    public enum TextTransform { None, Default, Lowercase, Uppercase }
    public enum TextType { Text, Html }
    public enum Aspect { AspectFit, AspectFill, Fill }
    public enum StackOrientation { Vertical, Horizontal }
    public enum ScrollOrientation { Vertical, Horizontal, Both, Neither }
    public enum ScrollBarVisibility { Default, Always, Never }
    public enum ScrollToPosition { MakeVisible, Start, Center, End }
    public enum FlowDirection { MatchParent, LeftToRight, RightToLeft }
    public enum SeparatorVisibility { Default, None }
    public enum ListViewSelectionMode { None, Single }
    public enum ListViewCachingStrategy { RetainElement = 0, RecycleElement = 1, RecycleElementAndDataTemplate = 3 }
    public enum SelectionMode { None, Single, Multiple }
    public enum ItemsLayoutOrientation { Vertical, Horizontal }
    public enum ItemSizingStrategy { MeasureAllItems, MeasureFirstItem }
    public enum SnapPointsType { None, Mandatory, MandatorySingle }
    public enum SnapPointsAlignment { Start, Center, End }
    public enum ItemsUpdatingScrollMode { KeepItemsInView, KeepScrollOffset, KeepLastItemInView }
    public enum IndicatorShape { Circle, Square }
    public enum ClearButtonVisibility { Never, WhileEditing }
    public enum ReturnType { Default, Done, Go, Next, Search, Send }
    public enum EditorAutoSizeOption { Disabled, TextChanges }
    public enum MasterBehavior { Default, Popover, Split, SplitOnLandscape, SplitOnPortrait }
    public enum FlyoutLayoutBehavior { Default, Popover, Split, SplitOnLandscape, SplitOnPortrait }
    public enum ToolbarItemOrder { Default, Primary, Secondary }
    public enum TargetIdiom { Unsupported, Phone, Tablet, Desktop, TV, Watch }
    public enum TargetPlatform { Other, iOS, Android, WinPhone, UWP }
    public enum AbsoluteLayoutFlags { None = 0, XProportional = 1, YProportional = 2, WidthProportional = 4, HeightProportional = 8, PositionProportional = 3, SizeProportional = 12, All = -1 }
    public enum WebNavigationEvent { Back = 1, Forward = 2, NewPage = 3, Refresh = 4 }
    public enum WebNavigationResult { Success = 1, Cancel = 2, Timeout = 3, Failure = 4 }
    public enum DependencyFetchTarget { GlobalInstance, NewInstance }

    /// <summary>Animation timing curves; only the function is kept.</summary>
    public class Easing
    {
        readonly Func<double, double> _f;
        public Easing(Func<double, double> easingFunc) { _f = easingFunc; }
        public double Ease(double v) => _f(v);
        public static readonly Easing Linear = new Easing(x => x);
        public static readonly Easing SinOut = new Easing(x => Math.Sin(x * Math.PI * 0.5));
        public static readonly Easing SinIn = new Easing(x => 1.0 - Math.Cos(x * Math.PI * 0.5));
        public static readonly Easing SinInOut = new Easing(x => -Math.Cos(Math.PI * x) / 2.0 + 0.5);
        public static readonly Easing CubicIn = new Easing(x => x * x * x);
        public static readonly Easing CubicOut = new Easing(x => Math.Pow(x - 1.0, 3.0) + 1.0);
        public static readonly Easing CubicInOut = new Easing(x => x < 0.5 ? Math.Pow(x * 2.0, 3.0) / 2.0 : (Math.Pow((x - 1) * 2.0, 3.0) + 2.0) / 2.0);
        public static readonly Easing BounceOut = new Easing(x => x);
        public static readonly Easing BounceIn = new Easing(x => x);
        public static readonly Easing SpringIn = new Easing(x => x * x * (2.70158 * x - 1.70158));
        public static readonly Easing SpringOut = new Easing(x => (x - 1) * (x - 1) * (2.70158 * (x - 1) + 1.70158) + 1);
        public static implicit operator Easing(Func<double, double> func) => new Easing(func);
    }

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
