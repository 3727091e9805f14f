/*
 * Code-behind for a XAML page whose constructor builds its view from markup compiled at build
 * time.
 */
using System.Timers;
using PanCardView;
using PanCardView.Extensions;
using PanCardView.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurveyListPage : ContentPage
    {
        public SurveyListPage()
        {
            // Creates the elements declared in the XAML, so it must run before code touches any
            // named element.
            InitializeComponent();
        }
    }
}
