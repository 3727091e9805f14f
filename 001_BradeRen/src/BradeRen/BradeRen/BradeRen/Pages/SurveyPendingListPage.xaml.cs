using BradeRen.Helpers;
using BradeRen.Interfaces;
using BradeRen.Models;
using BradeRen.Services;
using BradeRen.Settings;
using BradeRen.Stores;
using BradeRen.ViewModels.Base;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurveyPendingListPage : ContentPage
    {
        public SurveyPendingListPage()
        {
            InitializeComponent();
        }
    }
}
