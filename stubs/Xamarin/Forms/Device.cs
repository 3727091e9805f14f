// Stand-in for Xamarin.Forms (written for this project; no renderer): Device and per-platform values.
// The stand-in device is an Android phone (Device.Idiom can be set to Tablet by a test). Main-thread
// work (BeginInvokeOnMainThread, StartTimer, InvokeOnMainThreadAsync) goes to the single UI dispatcher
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
        public const string UWP = "UWP";
        public const string macOS = "macOS";
        public const string GTK = "GTK";
        public const string Tizen = "Tizen";
        public const string WPF = "WPF";

        public static string RuntimePlatform => Android;

        /// <summary>Phone unless a host or test says otherwise.</summary>
        public static TargetIdiom Idiom { get; set; } = TargetIdiom.Phone;

        [Obsolete("Use RuntimePlatform")]
        public static TargetPlatform OS => TargetPlatform.Android;

        public static FlowDirection FlowDirection => FlowDirection.LeftToRight;

        public static IReadOnlyList<string> Flags { get; private set; } = new List<string>();
        public static void SetFlags(IReadOnlyList<string> flags) => Flags = flags;

        public static bool IsInvokeRequired => !UiThread.IsCurrent;

        public static void BeginInvokeOnMainThread(Action action) => UiThread.Post(action);

        public static Task InvokeOnMainThreadAsync(Action action) =>
            InvokeOnMainThreadAsync<object>(() => { action(); return null; });

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<T> func)
        {
            if (!IsInvokeRequired) return Task.FromResult(func());
            var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            UiThread.Post(() =>
            {
                try { tcs.SetResult(func()); }
                catch (Exception ex) { tcs.SetException(ex); }
            });
            return tcs.Task;
        }

        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask) =>
            InvokeOnMainThreadAsync<Task>(funcTask).Unwrap();

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask) =>
            InvokeOnMainThreadAsync<Task<T>>(funcTask).Unwrap();

        public static Task<SynchronizationContext> GetMainThreadSynchronizationContextAsync() =>
            Task.FromResult<SynchronizationContext>(UiThread.Context);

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
        public static double GetNamedSize(NamedSize size, Element targetElement) => GetNamedSize(size, targetElement?.GetType());

        /// <summary>What the app asked the device to open (Device.OpenUri), for hosts and tests.</summary>
        public static IList<Uri> OpenedUris { get; } = new List<Uri>();

        [Obsolete("Use Launcher.OpenAsync")]
        public static void OpenUri(Uri uri) => OpenedUris.Add(uri);

        [Obsolete("Use switch(RuntimePlatform) instead.")]
        public static void OnPlatform(Action iOS = null, Action Android = null, Action WinPhone = null, Action Default = null) =>
            (Android ?? Default)?.Invoke();

        [Obsolete("Use switch(RuntimePlatform) instead.")]
        public static T OnPlatform<T>(T iOS, T Android, T WinPhone) => Android;

        public static class Styles
        {
            public const string TitleStyleKey = "TitleStyle";
            public const string SubtitleStyleKey = "SubtitleStyle";
            public const string BodyStyleKey = "BodyStyle";
            public const string ListItemTextStyleKey = "ListItemTextStyle";
            public const string ListItemDetailTextStyleKey = "ListItemDetailTextStyle";
            public const string CaptionStyleKey = "CaptionStyle";
        }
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
        [Obsolete] public T WinPhone { get; set; }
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

    /// <summary>A value per idiom; converts to the value of Device.Idiom (or Default).</summary>
    public class OnIdiom<T> : IPlatformValue
    {
        bool _phone, _tablet, _desktop, _tv, _watch, _default;
        T _phoneV, _tabletV, _desktopV, _tvV, _watchV, _defaultV;

        public T Phone { get => _phoneV; set { _phoneV = value; _phone = true; } }
        public T Tablet { get => _tabletV; set { _tabletV = value; _tablet = true; } }
        public T Desktop { get => _desktopV; set { _desktopV = value; _desktop = true; } }
        public T TV { get => _tvV; set { _tvV = value; _tv = true; } }
        public T Watch { get => _watchV; set { _watchV = value; _watch = true; } }
        public T Default { get => _defaultV; set { _defaultV = value; _default = true; } }

        public T Value
        {
            get
            {
                switch (Device.Idiom)
                {
                    case TargetIdiom.Phone when _phone: return _phoneV;
                    case TargetIdiom.Tablet when _tablet: return _tabletV;
                    case TargetIdiom.Desktop when _desktop: return _desktopV;
                    case TargetIdiom.TV when _tv: return _tvV;
                    case TargetIdiom.Watch when _watch: return _watchV;
                }
                return _default ? _defaultV : default(T);
            }
        }

        object IPlatformValue.GetValue(Type targetType) => Value;

        public static implicit operator T(OnIdiom<T> onIdiom) => onIdiom.Value;
    }
}
