/*
 * Shows vouchers from APIMethods in a list beside a carousel of three fixed sample cards. The
 * constructor flag chooses whether OnAppearing loads all vouchers or only redeemed ones. Selecting
 * a voucher sends its ID through MessagingCenter under "sendVoucherID" before the details page is
 * created and pushed modally, so only subscribers that already exist get that ID.
 */
using Newtonsoft.Json;
using BradeRen.Model;
using BradeRen.Utilities;
using BradeRen.Utilities.SingletonConfig;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VouchersListPage : ContentPage
    {
        /// <summary>
        /// False unless set, so the parameterless constructor lists all vouchers and true lists
        /// redeemed ones only.
        /// </summary>
        bool _viewLodgedOnly;
        /// <summary>
        /// The last loaded list, the same object bound as the list's ItemsSource.
        /// </summary>
        List<VouchersLisingModel> _vouchersListModel;

        public VouchersListPage()
        {
            InitializeComponent();
            // The card data is built in code, not loaded. Both constructors build the same three
            // cards, and only the first card has an email.
            TheCarousel.ItemsSource = new PansCardModel[]
            {
                new PansCardModel
                {
                    Email  = "member@mail.example",
                    CardNo = "123 456 789",
                    Expiry = "28 Feb 2024",
                    Color = Color.Blue
                },
                 new PansCardModel
                {
                    CardNo  = "987 456 123",
                    Expiry = "31 Dec 2023",
                     Color = Color.Green
                },
                 new PansCardModel
                {
                    CardNo  = "654 381 704",
                    Expiry = "10 Jul 2023",
                     Color = Color.Purple

                }
            };
        }

        public VouchersListPage(bool ViewLodgedOnly)
        {
            InitializeComponent();
            _viewLodgedOnly = ViewLodgedOnly;
            TheCarousel.ItemsSource = new PansCardModel[]
            {
                new PansCardModel
                {
                    Email  = "member@mail.example",
                    CardNo = "123 456 789",
                    Expiry = "28 Feb 2024",
                    Color = Color.Blue
                },
                 new PansCardModel
                {
                    CardNo  = "987 456 123",
                    Expiry = "31 Dec 2023",
                     Color = Color.Green
                },
                 new PansCardModel
                {
                    CardNo  = "654 381 704",
                    Expiry = "10 Jul 2023",
                     Color = Color.Purple

                }
            };
        }
        /// <summary>
        /// This runs each time the page appears, so the vouchers are fetched and rebound every
        /// time.
        /// </summary>
        protected async override void OnAppearing()
        {
            if (_viewLodgedOnly == false)
            {
                _vouchersListModel = await APIMethods.GetAllVouchers();
                LvVouchersList.ItemsSource = _vouchersListModel;
            }
            else
            {
                _vouchersListModel = await APIMethods.GetRedeemedVouchers();
                LvVouchersList.ItemsSource = _vouchersListModel;
            }
            
        }

        /// <summary>
        /// Replaces the root page, which discards this page and its navigation stack.
        /// </summary>
        private void TapMenuNotifications_Tapped(object sender, EventArgs e)
        {
            Application.Current.MainPage = new NavigationPage(new NotificationsPage());
        }

        private void TapMenuHome_Tapped(object sender, EventArgs e)
        {
            Application.Current.MainPage = new NavigationPage(new HomePage());
        }

        private async void LvVouchersList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // The cast gives null when the selection is cleared or is another type. The
                // VoucherID access then throws, the empty catch swallows it, and nothing opens.
                var VouchersListItem = e.SelectedItem as VouchersLisingModel;
                // The ID is sent as a string, with this page as the sender.
                MessagingCenter.Send<object, string>(this, "sendVoucherID", VouchersListItem.VoucherID.ToString());
                await Navigation.PushModalAsync(new VoucherDetailsPage());
            }
            catch { }
        }

        /// <summary>
        /// Opens the footer URL outside the app through the platform launcher.
        /// </summary>
        private async Task TapFooterUrl_Tapped(object sender, EventArgs e)
        {
            await Launcher.OpenAsync(Constants.FooterUrl);
        }
    }
}
