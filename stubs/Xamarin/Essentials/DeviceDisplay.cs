// Stand-in for Xamarin.Essentials.DeviceDisplay / DisplayInfo: the fixed phone's screen,
// 1080 x 1920 pixels at density 2.75, portrait, not rotated, 60 Hz.
using System;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The real enum also has Landscape.
    /// </summary>
    public enum DisplayOrientation
    {
        Unknown = 0,
        Portrait = 1,
    }

    /// <summary>
    /// The real enum also has Rotation90, Rotation180 and Rotation270.
    /// </summary>
    public enum DisplayRotation
    {
        Unknown = 0,
        Rotation0 = 1,
    }

    public readonly struct DisplayInfo : IEquatable<DisplayInfo>
    {
        public DisplayInfo(double width, double height, double density, DisplayOrientation orientation, DisplayRotation rotation, float rate)
        {
            Width = width;
            Height = height;
            Density = density;
            Orientation = orientation;
            Rotation = rotation;
            RefreshRate = rate;
        }

        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
        public DisplayOrientation Orientation { get; }
        public DisplayRotation Rotation { get; }
        public float RefreshRate { get; }

        public bool Equals(DisplayInfo other) =>
            Width.Equals(other.Width) && Height.Equals(other.Height) && Density.Equals(other.Density)
            && Orientation == other.Orientation && Rotation == other.Rotation && RefreshRate.Equals(other.RefreshRate);

        public override bool Equals(object obj) => obj is DisplayInfo other && Equals(other);
        public override int GetHashCode() => (Width, Height, Density, Orientation, Rotation, RefreshRate).GetHashCode();

        public override string ToString() =>
            $"Height: {Height}, Width: {Width}, Density: {Density}, Orientation: {Orientation}, Rotation: {Rotation}, RefreshRate: {RefreshRate}";
    }

    /// <summary>
    /// The real class also has KeepScreenOn and a MainDisplayInfoChanged event.
    /// </summary>
    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo { get; } =
            new DisplayInfo(1080, 1920, 2.75, DisplayOrientation.Portrait, DisplayRotation.Rotation0, 60f);
    }
}
