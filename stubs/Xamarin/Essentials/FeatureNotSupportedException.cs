// Stand-in for Xamarin.Essentials.FeatureNotSupportedException: what Essentials throws when the device
// lacks a feature. The fixed phone here has every feature the app uses, so nothing throws it; the app catches it.
using System;

namespace Xamarin.Essentials
{
    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException() { }
    }
}
