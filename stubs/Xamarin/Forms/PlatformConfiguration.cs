// Stand-in for Xamarin.Forms (written for this project; no renderer): the platform-specifics namespaces
// the app imports. Nothing is platform-specific here; the namespaces exist so `using` lines compile.
namespace Xamarin.Forms.PlatformConfiguration
{
    public sealed class Android { }
    public sealed class iOS { }
}

namespace Xamarin.Forms.PlatformConfiguration.AndroidSpecific
{
    public enum WindowSoftInputModeAdjust { Pan, Resize, Unspecified }
    public enum ImeFlags { Default = 0, None = 1073741824, NoExtractUi = 268435456, NoPersonalizedLearning = 16777216 }
}

namespace Xamarin.Forms.Internals
{
    [System.AttributeUsage(System.AttributeTargets.All)]
    public sealed class PreserveAttribute : System.Attribute
    {
        public PreserveAttribute() { }
        public PreserveAttribute(bool allMembers, bool conditional) { AllMembers = allMembers; Conditional = conditional; }
        public bool AllMembers;
        public bool Conditional;
    }
}
