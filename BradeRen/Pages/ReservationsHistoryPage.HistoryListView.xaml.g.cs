#pragma warning disable 1591

namespace BradeRen.Pages {
    using Xamarin.Forms;

    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute(@"Pages\ReservationsHistoryPage.xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ReservationsHistoryPage : global::Xamarin.Forms.ContentPage {
        global::Xamarin.Forms.Label GetNoDataLabel;
        
        global::Xamarin.Forms.ListView ReservationsHistoryListView;
        
        private void InitializeComponent() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(ReservationsHistoryPage));
            GetNoDataLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "GetNoDataLabel");
            ReservationsHistoryListView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ListView>(this, "ReservationsHistoryListView");
            ReservationsHistoryListView.ItemTemplate = CreateReservationTemplate();
        }
    }
}
#pragma warning restore 1591
