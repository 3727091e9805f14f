// Stand-in for Xamarin.Forms (written for this project; no renderer): Device and per-platform values.
// The stand-in device is an Android phone (Device.Idiom can be set to Tablet by a test). Main-thread
// work (BeginInvokeOnMainThread, StartTimer) goes to the single UI dispatcher
// in Dispatcher.cs (UiThread).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public static class Device
    {
        public const string iOS = "iOS";
        public const string Android = "Android";

        public static string RuntimePlatform => Android;

        /// <summary>Phone unless a host or test says otherwise.</summary>
        public static TargetIdiom Idiom { get; set; } = TargetIdiom.Phone;

        public static void BeginInvokeOnMainThread(Action action) => UiThread.Post(action);

        /// <summary>Runs callback on the UI thread every interval while it returns true.</summary>
        public static void StartTimer(TimeSpan interval, Func<bool> callback) => UiThread.StartTimer(interval, callback);

        /// <summary>Font sizes of an Android phone.</summary>
        public static double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return targetElementType == typeof(Button) ? 14 : 14;
            }
        }

        public static double GetNamedSize(NamedSize size, Type targetElementType) => GetNamedSize(size, targetElementType, false);
    }

    [ContentProperty(nameof(Value))]
    public class On
    {
        [TypeConverter(typeof(ListStringTypeConverter))]
        public IList<string> Platform { get; set; } = new List<string>();
        public object Value { get; set; }
    }

    /// <summary>A value per platform; converts to the Android value (or Default).</summary>
    [ContentProperty(nameof(Platforms))]
    public class OnPlatform<T> : IPlatformValue
    {
        bool _hasDefault;
        T _default;

        public IList<On> Platforms { get; } = new List<On>();

        public T Default { get => _default; set { _default = value; _hasDefault = true; } }

        [Obsolete] public T iOS { get; set; }
        [Obsolete] public T Android { get => _android; set { _android = value; _hasAndroid = true; } }
        T _android;
        bool _hasAndroid;

        public T Value
        {
            get
            {
                foreach (var on in Platforms)
                    if (on.Platform.Any(p => string.Equals(p?.Trim(), Device.RuntimePlatform, StringComparison.OrdinalIgnoreCase)))
                        return (T)ValueConverter.ConvertTo(on.Value, typeof(T));
                if (_hasAndroid) return _android;
                return _hasDefault ? _default : default(T);
            }
        }

        object IPlatformValue.GetValue(Type targetType) => Value;

        public static implicit operator T(OnPlatform<T> onPlatform) => onPlatform.Value;
    }

    /// <summary>A value per idiom; converts to the value of Device.Idiom.</summary>
    public class OnIdiom<T> : IPlatformValue
    {
        bool _phone, _tablet;
        T _phoneV, _tabletV;

        public T Phone { get => _phoneV; set { _phoneV = value; _phone = true; } }
        public T Tablet { get => _tabletV; set { _tabletV = value; _tablet = true; } }

        public T Value
        {
            get
            {
                switch (Device.Idiom)
                {
                    case TargetIdiom.Phone when _phone: return _phoneV;
                    case TargetIdiom.Tablet when _tablet: return _tabletV;
                }
                return default(T);
            }
        }

        object IPlatformValue.GetValue(Type targetType) => Value;

        public static implicit operator T(OnIdiom<T> onIdiom) => onIdiom.Value;
    }
}
