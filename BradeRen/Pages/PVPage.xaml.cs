/*
 * Code-behind for a page whose only logic is navigation. Both the back tap and the home tap make a
 * new HomePage the application's root.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PVPage : ContentPage
    {
        public PVPage()
        {
            InitializeComponent();
        }

        private void TapBack_Tapped(object sender, EventArgs e)
        {
            // Setting MainPage replaces the whole navigation stack instead of popping it, so no
            // earlier page stays reachable.
            Application.Current.MainPage = new NavigationPage(new HomePage());
        }

        private void TapMenuHome_Tapped(object sender, EventArgs e)
        {
            Application.Current.MainPage = new NavigationPage(new HomePage());
        }
    }
}
