/*
 * Builds the redemptions page from its XAML layout with a fixed title, and nests a Currency type
 * pairing a name with a background color.
 */
using Xamarin.Forms;
using BradeRen.Model;
using BradeRen.Service;
using Xamarin.Essentials;
using FFImageLoading.Forms;

namespace BradeRen.Pages
{
    public partial class RedemptionListPage : ContentPage
    {
        public RedemptionListPage()
        {

            // This must run before any element declared in the XAML is used.
            InitializeComponent();

            Title = "Redemptions";
        }

        public class Currency
        {

            public string Name { get; set; }

            
            public Color BackgroundColor { get; set; }

        }

    }
}
