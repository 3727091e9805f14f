// Stand-in for Xamarin.Essentials.ColorConverters / ColorExtensions (System.Drawing.Color helpers).
// FromHex reads "#RGB", "#ARGB", "#RRGGBB" and "#AARRGGBB" (the '#' is optional); WithAlpha sets the alpha
// byte. Xamarin.Forms.Color converts implicitly from System.Drawing.Color.
using System;
using System.Drawing;
using System.Globalization;

namespace Xamarin.Essentials
{
    public static class ColorConverters
    {
        public static Color FromHex(string hex)
        {
            if (string.IsNullOrWhiteSpace(hex))
                return Color.Empty;

            var digits = hex.Trim().TrimStart('#');
            if (digits.Length == 3 || digits.Length == 4)
            {
                // #RGB / #ARGB: each digit doubled
                var expanded = new char[digits.Length * 2];
                for (int i = 0; i < digits.Length; i++)
                    expanded[2 * i] = expanded[2 * i + 1] = digits[i];
                digits = new string(expanded);
            }
            if (digits.Length == 6)
                digits = "FF" + digits;
            if (digits.Length != 8 || !uint.TryParse(digits, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var argb))
                return Color.Empty;

            return Color.FromArgb(unchecked((int)argb));
        }
    }

    public static class ColorExtensions
    {
        public static Color WithAlpha(this Color color, int alpha) => Color.FromArgb(alpha, color);
    }
}
