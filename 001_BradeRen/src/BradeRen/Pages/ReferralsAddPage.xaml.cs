using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BradeRen.Models;
using BradeRen.Helpers;
using Newtonsoft.Json;
using System.Net.Http;
using System.Drawing;
using System.Drawing.Imaging;
using PanCardView;
using Xamarin.Essentials;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReferralsAddPage : ContentPage
    {
        public ReferralsAddPage()
        {
            InitializeComponent();
            TheCarousel.ItemTemplate = CreateBannerTemplate();
        }

        private DataTemplate CreateBannerTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                var banner = new Xamarin.Forms.Image
                {
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0)
                };
                banner.SetBinding(Xamarin.Forms.Image.SourceProperty, "TopBannerURL");

                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    banner.HeightRequest = 250;
                }
                else if (Device.Idiom == TargetIdiom.Phone)
                {
                    banner.HeightRequest = 150;
                }

                layout.Children.Add(banner);
                return layout;
            });
        }
    }
}
