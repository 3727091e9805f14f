/*
 * Builds the view template for banner items: each item becomes a centred stack holding one cached
 * image, whose source binds to the item's TopBannerURL and which shows a local file while loading.
 */
using BradeRen.Classes;
using BradeRen.CustomClasses;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BradeRen.Pages;
using BradeRen.Classes.GetActivation;
using FFImageLoading.Forms;
using BradeRen.Classes.ProcessReservation;
using BradeRen.Classes.LoginReservation;


namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReservationOptionsPage : ContentPage
    {
        private DataTemplate CreateBannerItemTemplate()
        {
            // The factory lambda runs once for each item view the template is used to create, so
            // every item gets its own image and layout.
            return new DataTemplate(() =>
            {
                // The height is 250 on tablets and 150 otherwise; DownsampleToViewSize decodes the
                // image at that view size.
                var bannerImage = new CachedImage
                {
                    LoadingPlaceholder = ImageSource.FromFile("Banner.jpg"),
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0),
                    DownsampleToViewSize = true,
                    HeightRequest = Device.Idiom == TargetIdiom.Tablet ? 250 : 150
                };
                // The path is resolved against each item's binding context, so items must expose a
                // TopBannerURL property.
                bannerImage.SetBinding(CachedImage.SourceProperty, "TopBannerURL");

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
