using Xamarin.Forms;
using Newtonsoft.Json.Linq;
using Xamarin.Forms.Xaml;
using BradeRen.CoreApiService.Models;
using BradeRen.Contexts;
using BradeRen.Helpers;
using Xamarin.Forms.PancakeView;
using BradeRen.ViewModels;
using BradeRen.Control;

namespace BradeRen.Pages
{
    public partial class SurveyViewUpdatePage : ContentPage
    {
    }
}
