// Stand-in for Xamarin.Forms.PancakeView.PancakeView (package Xamarin.Forms.PancakeView): a ContentView
// drawn with rounded corners. Nothing is drawn here; it keeps its Content and CornerRadius.
namespace Xamarin.Forms.PancakeView
{
    public class PancakeView : ContentView
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(PancakeView), default(CornerRadius));

        public CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }
    }
}
