/*
 * Builds the voucher list page and gives its carousel an item template for banners.
 */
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
            // This must come after InitializeComponent, which is where the XAML-named TheCarousel
            // field gets assigned.
            TheCarousel.ItemTemplate = CreateBannerTemplate();
        }
    }
}
