// Stand-in addition (no such type in Xamarin.Essentials): the record of what the app asked the device to
// open. Launcher, Browser, PhoneDialer and Email open nothing here; each call
// adds one line to DeviceRequests.Log ("launcher: https://...", "browser: https://...", "dialer: +91...",
// "email: to a@b; subject ...; body ...") and raises Requested,
// which the host prints and the tests read.
using System;
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    public static class DeviceRequests
    {
        static readonly object gate = new object();

        /// <summary>Every request so far, oldest first. Lock on it (or use Snapshot) when other threads may add.</summary>
        public static List<string> Log { get; } = new List<string>();

        /// <summary>Raised with the entry just recorded.</summary>
        public static event Action<string> Requested;

        public static IReadOnlyList<string> Snapshot()
        {
            lock (gate)
                return Log.ToArray();
        }

        public static void Clear()
        {
            lock (gate)
                Log.Clear();
        }

        public static void Record(string entry)
        {
            lock (gate)
                Log.Add(entry);
            Requested?.Invoke(entry);
        }
    }
}
