/*
 * Builds the dashboard's top banner template: each item becomes a centered stack with one cached
 * image bound to the item's TopBannerURL, and the image height depends on the device type.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace BradeRen.Pages
{
    public partial class CardDashbordPage : ContentPage
    {
        private DataTemplate CreateTopBannerTemplate()
        {
            // The factory runs once per rendered item, so each banner gets its own layout and
            // image.
            return new DataTemplate(() =>
            {
                var bannerLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                var bannerImage = new CachedImage
                {
                    LoadingPlaceholder = ImageSource.FromFile("Banner.jpg"),
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0),
                    DownsampleToViewSize = true
                };
                // Binds against each item's binding context; Banner.jpg shows while the URL loads.
                bannerImage.SetBinding(CachedImage.SourceProperty, "TopBannerURL");

                // Only phones (150) and tablets (250) get a height; other idioms leave
                // HeightRequest unset.
                if (Device.Idiom == TargetIdiom.Phone)
                {
                    bannerImage.HeightRequest = 150;
                }
                else if (Device.Idiom == TargetIdiom.Tablet)
                {
                    bannerImage.HeightRequest = 250;
                }

                bannerLayout.Children.Add(bannerImage);
                return bannerLayout;
            });
        }
    }
}
