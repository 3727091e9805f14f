// Stand-in for Xamarin.Essentials.MainThread: the work goes to the Forms stand-in's single UI dispatcher
// through Xamarin.Forms.Device.BeginInvokeOnMainThread.
using System;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action) =>
            Xamarin.Forms.Device.BeginInvokeOnMainThread(action);
    }
}
