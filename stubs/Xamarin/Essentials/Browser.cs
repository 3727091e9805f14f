// Stand-in for Xamarin.Essentials.Browser: opens nothing; records "browser: <uri>" in DeviceRequests.Log.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The real enum also has External.
    /// </summary>
    public enum BrowserLaunchMode
    {
        SystemPreferred = 0,
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri) => OpenAsync(uri, BrowserLaunchMode.SystemPreferred);

        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            if (string.IsNullOrWhiteSpace(uri)) throw new ArgumentNullException(nameof(uri));
            return OpenAsync(new Uri(uri, UriKind.Absolute), launchMode);
        }

        public static Task<bool> OpenAsync(Uri uri, BrowserLaunchMode launchMode)
        {
            if (uri == null) throw new ArgumentNullException(nameof(uri));
            DeviceRequests.Record("browser: " + uri.OriginalString);
            return Task.FromResult(true);
        }
    }
}
