// Stand-in for Xamarin.Essentials.DeviceInfo (+ DevicePlatform, DeviceType): one fixed
// Android phone, a Samsung Galaxy S9 (SM-G960F) on Android 10.
using System;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The real enum also has Virtual.
    /// </summary>
    public enum DeviceType
    {
        Unknown = 0,
        Physical = 1,
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string name;

        DevicePlatform(string name) => this.name = name;

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        /// <summary>
        /// The real struct also has Unknown, UWP and other platforms, and a Create method.
        /// </summary>
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public bool Equals(DevicePlatform other) => string.Equals(name, other.name, StringComparison.Ordinal);
        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);
        public override int GetHashCode() => name == null ? 0 : name.GetHashCode();
        public override string ToString() => name ?? string.Empty;
    }

    public static class DeviceInfo
    {
        public static string Model => "SM-G960F";
        public static string Manufacturer => "samsung";
        public static string Name => "Galaxy S9";
        public static Version Version => new Version(10, 0);
        public static DevicePlatform Platform => DevicePlatform.Android;
        public static DeviceType DeviceType => DeviceType.Physical;
    }
}
