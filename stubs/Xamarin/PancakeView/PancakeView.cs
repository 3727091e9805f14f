// Stand-in for Xamarin.Forms.PancakeView.PancakeView (package Xamarin.Forms.PancakeView): a ContentView
// drawn with rounded corners. Nothing is drawn here; it keeps its Content.
namespace Xamarin.Forms.PancakeView
{
    public class PancakeView : ContentView
    {
    }
}
