// Stand-in for Xamarin.Forms (written for this project; no renderer): the platform-specifics namespaces
// the app imports. Nothing is platform-specific here; the namespaces exist so `using` lines compile.
namespace Xamarin.Forms.PlatformConfiguration.AndroidSpecific
{
    public enum WindowSoftInputModeAdjust { Pan, Resize, Unspecified }
}
