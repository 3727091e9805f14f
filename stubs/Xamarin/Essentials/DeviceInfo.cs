// Stand-in for Xamarin.Essentials.DeviceInfo (+ DevicePlatform, DeviceIdiom, DeviceType): one fixed
// Android phone, a Samsung Galaxy S9 (SM-G960F) on Android 10.
using System;

namespace Xamarin.Essentials
{
    public enum DeviceType
    {
        Unknown = 0,
        Physical = 1,
        Virtual = 2,
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string name;

        DevicePlatform(string name) => this.name = name;

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");
        public static DevicePlatform UWP { get; } = new DevicePlatform("UWP");
        public static DevicePlatform Unknown { get; } = new DevicePlatform("Unknown");

        public static DevicePlatform Create(string devicePlatform) => new DevicePlatform(devicePlatform);

        public bool Equals(DevicePlatform other) => string.Equals(name, other.name, StringComparison.Ordinal);
        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);
        public override int GetHashCode() => name == null ? 0 : name.GetHashCode();
        public override string ToString() => name ?? string.Empty;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);
        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public readonly struct DeviceIdiom : IEquatable<DeviceIdiom>
    {
        readonly string name;

        DeviceIdiom(string name) => this.name = name;

        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");
        public static DeviceIdiom Tablet { get; } = new DeviceIdiom("Tablet");
        public static DeviceIdiom Desktop { get; } = new DeviceIdiom("Desktop");
        public static DeviceIdiom TV { get; } = new DeviceIdiom("TV");
        public static DeviceIdiom Watch { get; } = new DeviceIdiom("Watch");
        public static DeviceIdiom Unknown { get; } = new DeviceIdiom("Unknown");

        public static DeviceIdiom Create(string deviceIdiom) => new DeviceIdiom(deviceIdiom);

        public bool Equals(DeviceIdiom other) => string.Equals(name, other.name, StringComparison.Ordinal);
        public override bool Equals(object obj) => obj is DeviceIdiom other && Equals(other);
        public override int GetHashCode() => name == null ? 0 : name.GetHashCode();
        public override string ToString() => name ?? string.Empty;

        public static bool operator ==(DeviceIdiom left, DeviceIdiom right) => left.Equals(right);
        public static bool operator !=(DeviceIdiom left, DeviceIdiom right) => !left.Equals(right);
    }

    public static class DeviceInfo
    {
        public static string Model => "SM-G960F";
        public static string Manufacturer => "samsung";
        public static string Name => "Galaxy S9";
        public static string VersionString => "10";
        public static Version Version => new Version(10, 0);
        public static DevicePlatform Platform => DevicePlatform.Android;
        public static DeviceIdiom Idiom => DeviceIdiom.Phone;
        public static DeviceType DeviceType => DeviceType.Physical;
    }
}
