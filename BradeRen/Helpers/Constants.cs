using Xamarin.Essentials;

namespace BradeRen
{
    public static class Constants
    {
        //Preferences key: set once the server url has been entered on the first start
        public const string AppInstalled = "AppInstalled";

        //Server url the ApiService posts to (ends with "/"), kept in Preferences for the next start
        public static string BaseIPURL
        {
            // Returns this default until a url is set. The setter stores any string as given.
            get { return Preferences.Get("BaseIPURL", "https://loyaltyapi.example/"); }
            set { Preferences.Set("BaseIPURL", value); }
        }
    }
}
