// Stand-in for Xamarin.Essentials.PhoneDialer: dials nothing; records "dialer: <number>" in DeviceRequests.Log.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            // The real one refuses an empty number with ArgumentNullException (callers catch it).
            if (string.IsNullOrWhiteSpace(number)) throw new ArgumentNullException(nameof(number));
            DeviceRequests.Record("dialer: " + number);
        }
    }
}
