using Xamarin.Forms;
using BradeRen.APIHelper;
using BradeRen.Models;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VouchersListPage : ContentPage
    {
        public VouchersListPage()
        {
            InitializeComponent();
            TheCarousel.ItemTemplate = CreateBannerTemplate();
        }

        private DataTemplate CreateBannerTemplate()
        {
            return new DataTemplate(() =>
            {
                var bannerImage = new CachedImage
                {
                    LoadingPlaceholder = "Banner.jpg",
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0),
                    DownsampleToViewSize = true
                };
                bannerImage.SetBinding(CachedImage.SourceProperty, "TopBannerURL");

                if (Device.Idiom == TargetIdiom.Phone)
                    bannerImage.HeightRequest = 150;
                else if (Device.Idiom == TargetIdiom.Tablet)
                    bannerImage.HeightRequest = 250;

                var bannerLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                bannerLayout.Children.Add(bannerImage);
                return bannerLayout;
            });
        }
    }
}
