using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BradeRen.Utilities;
using BradeRen.Utilities.ApiRequests.RedeemOfferList;
using Newtonsoft.Json;
using FFImageLoading;
using FFImageLoading.Forms;

namespace BradeRen.Pages
{
    public partial class RedemptionListPage : ContentPage
    {
        private DataTemplate CreateTopBannerTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                var image = new CachedImage
                {
                    LoadingPlaceholder = "Banner.jpg",
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0),
                    DownsampleToViewSize = true
                };
                image.SetBinding(CachedImage.SourceProperty, "TopBannerURL");

                if (Device.Idiom == TargetIdiom.Phone)
                {
                    image.HeightRequest = 150;
                }
                else if (Device.Idiom == TargetIdiom.Tablet)
                {
                    image.HeightRequest = 250;
                }

                layout.Children.Add(image);
                return layout;
            });
        }
    }
}
