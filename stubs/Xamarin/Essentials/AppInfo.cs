// Stand-in for Xamarin.Essentials.AppInfo: the BradeRen app as installed on the fixed phone.
using System;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        public static string Name => "BradeRen";
        public static string PackageName => "com.braderen.app";
        public static string VersionString => "1.0";
        public static string BuildString => "1";
    }
}
