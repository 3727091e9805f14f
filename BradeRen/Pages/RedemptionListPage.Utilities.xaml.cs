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
    }
}
