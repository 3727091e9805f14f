// Stand-in for Xamarin.Essentials.Launcher: opens nothing; records "launcher: <uri>" in DeviceRequests.Log.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static Task OpenAsync(string uri) => OpenAsync(ToUri(uri));

        public static Task OpenAsync(Uri uri)
        {
            if (uri == null) throw new ArgumentNullException(nameof(uri));
            DeviceRequests.Record("launcher: " + uri.OriginalString);
            return Task.CompletedTask;
        }

        // Like the real Launcher, an empty or relative string is refused.
        static Uri ToUri(string uri)
        {
            if (string.IsNullOrWhiteSpace(uri)) throw new ArgumentNullException(nameof(uri));
            return new Uri(uri, UriKind.Absolute);
        }
    }
}
