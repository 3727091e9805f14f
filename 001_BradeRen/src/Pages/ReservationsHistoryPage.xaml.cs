using Xamarin.Forms;  
using Xamarin.Essentials;  
using FFImageLoading.Forms;

namespace BradeRen.Pages
{
    public partial class ReservationsHistoryPage : ContentPage {  

        private DataTemplate CreateTopBannerTemplate()
        {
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
                bannerImage.SetBinding(CachedImage.SourceProperty, "TopBannerURL");

                switch (Device.Idiom)
                {
                    case TargetIdiom.Phone:
                        bannerImage.HeightRequest = 150;
                        break;
                    case TargetIdiom.Tablet:
                        bannerImage.HeightRequest = 250;
                        break;
                }

                bannerLayout.Children.Add(bannerImage);
                return bannerLayout;
            });
        }
    }
}
