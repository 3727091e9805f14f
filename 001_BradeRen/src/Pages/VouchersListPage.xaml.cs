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
        bool _viewLodgedOnly;
        List<VouchersLisingModel> _vouchersListModel;

        private StackLayout StackLayoutNavigation;
        private Grid GridMenu;
        private Label LblNavigationTitle;
        private TapGestureRecognizer TapMenuNotifications;
        private Frame FrmMenuNotification;
        private TapGestureRecognizer TapFrmMenuNotifications;
        private Label LblMenuNotifications;
        private TapGestureRecognizer TapMenuHome;
        private Grid GridLoginPage;
        private ColumnDefinition gridColumn0;
        private ColumnDefinition gridColumn1;
        private ColumnDefinition gridColumn2;
        private CarouselView TheCarousel;
        private IndicatorView indicatorView;
        private Label LblCardNo;
        private Label LblCardExpiry;
        private ListView LvVouchersList;
        private TapGestureRecognizer TapFooterUrl;
        private Image ImgFooterBanner;

        public VouchersListPage()
        {
            InitializeComponent();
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
                var VouchersListItem = e.SelectedItem as VouchersLisingModel;
                MessagingCenter.Send<object, string>(this, "sendVoucherID", VouchersListItem.VoucherID.ToString());
                await Navigation.PushModalAsync(new VoucherDetailsPage());
            }
            catch { }
        }

        private async Task TapFooterUrl_Tapped(object sender, EventArgs e)
        {
            await Launcher.OpenAsync(Constants.FooterUrl);
        }

        private static T Resource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        private void InitializeComponent()
        {
            double navigationHeight = Device.RuntimePlatform == Device.Android ? 35 : 45;
            bool isTablet = Device.Idiom == TargetIdiom.Tablet;

            Visual = VisualMarker.Default;
            BackgroundColor = Resource<Color>("PageBackgroundColor");

            // Navigation bar: title, notifications, home
            LblNavigationTitle = new Label
            {
                Text = "",
                FontSize = 18,
                FontAttributes = FontAttributes.None,
                TextColor = Resource<Color>("NavigationBarLabelColor"),
                Margin = new Thickness(0, 5, 0, 0),
                HorizontalTextAlignment = TextAlignment.Start
            };
            var titleStack = new StackLayout
            {
                Margin = 0,
                Padding = 1,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(titleStack, 0);
            titleStack.Children.Add(LblNavigationTitle);

            TapMenuNotifications = new TapGestureRecognizer();
            TapMenuNotifications.Tapped += TapMenuNotifications_Tapped;
            var notificationsStack = new StackLayout
            {
                Padding = 3,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(notificationsStack, 1);
            notificationsStack.GestureRecognizers.Add(TapMenuNotifications);
            notificationsStack.Children.Add(new Label
            {
                Text = "\uEEA3",
                TextColor = Resource<Color>("NavigationBarLabelColor"),
                FontSize = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                FontFamily = Resource<string>("IcoFont")
            });

            LblMenuNotifications = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "",
                HeightRequest = 20,
                WidthRequest = 20,
                TextColor = Color.Black
            };
            TapFrmMenuNotifications = new TapGestureRecognizer();
            TapFrmMenuNotifications.Tapped += TapMenuNotifications_Tapped;
            FrmMenuNotification = new Frame
            {
                IsVisible = false,
                Padding = 0,
                CornerRadius = 12,
                HeightRequest = 25,
                WidthRequest = 25,
                HasShadow = false,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
                BackgroundColor = Resource<Color>("BadgeIconColor"),
                Content = LblMenuNotifications
            };
            Grid.SetColumn(FrmMenuNotification, 1);
            FrmMenuNotification.GestureRecognizers.Add(TapFrmMenuNotifications);

            TapMenuHome = new TapGestureRecognizer();
            TapMenuHome.Tapped += TapMenuHome_Tapped;
            var homeStack = new StackLayout
            {
                Padding = 3,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(homeStack, 2);
            homeStack.GestureRecognizers.Add(TapMenuHome);
            homeStack.Children.Add(new Label
            {
                Text = "\uEF47",
                TextColor = Resource<Color>("NavigationBarLabelColor"),
                FontSize = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = Resource<string>("IcoFont")
            });

            GridMenu = new Grid
            {
                ColumnSpacing = 0,
                Padding = 0,
                Margin = 0,
                BackgroundColor = Resource<Color>("NavigationBarColor")
            };
            GridMenu.RowDefinitions.Add(new RowDefinition { Height = new GridLength(navigationHeight) });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
            GridMenu.Children.Add(titleStack);
            GridMenu.Children.Add(notificationsStack);
            GridMenu.Children.Add(FrmMenuNotification);
            GridMenu.Children.Add(homeStack);

            StackLayoutNavigation = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 0, 0, 0),
                Padding = 0,
                HeightRequest = navigationHeight
            };
            StackLayoutNavigation.Children.Add(GridMenu);
            NavigationPage.SetTitleView(this, StackLayoutNavigation);

            // Membership cards
            indicatorView = new IndicatorView
            {
                IndicatorColor = Color.White,
                SelectedIndicatorColor = Resource<Color>("NavigationBarColor"),
                HorizontalOptions = LayoutOptions.Center,
                Margin = 0,
                Padding = 15,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(indicatorView, 0);

            TheCarousel = new CarouselView
            {
                Margin = 0,
                IndicatorView = indicatorView,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                ItemTemplate = new DataTemplate(LoadCardTemplate)
            };
            Grid.SetRow(TheCarousel, 0);

            // Membership bar
            var membershipLabel = new Label
            {
                Text = "MEMBERSHIP :",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Resource<Color>("CardNumberTextColor"),
                FontSize = 16,
                HeightRequest = 30
            };
            Grid.SetColumn(membershipLabel, 0);

            LblCardNo = new Label
            {
                Text = "",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Resource<Color>("CardNumberTextColor"),
                FontSize = 18,
                HeightRequest = 30
            };
            Grid.SetColumn(LblCardNo, 1);

            var validTillLabel = new Label
            {
                Text = "VALID TILL",
                TextColor = Resource<Color>("CardNumberTextColor"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 10,
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                HeightRequest = 30,
                WidthRequest = 30
            };
            Grid.SetColumn(validTillLabel, 2);

            LblCardExpiry = new Label
            {
                Text = "",
                TextColor = Resource<Color>("CardNumberTextColor"),
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 18,
                HeightRequest = 30,
                WidthRequest = 85
            };
            Grid.SetColumn(LblCardExpiry, 3);

            var membershipGrid = new Grid
            {
                RowSpacing = 0,
                Margin = 0,
                Padding = new Thickness(10, 0, 10, 0),
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Resource<Color>("NavigationBarColor"),
                HeightRequest = 35
            };
            Grid.SetRow(membershipGrid, 1);
            membershipGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });
            membershipGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(112) });
            membershipGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.50, GridUnitType.Star) });
            membershipGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.18, GridUnitType.Star) });
            membershipGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.32, GridUnitType.Star) });
            membershipGrid.Children.Add(membershipLabel);
            membershipGrid.Children.Add(LblCardNo);
            membershipGrid.Children.Add(validTillLabel);
            membershipGrid.Children.Add(LblCardExpiry);

            // Vouchers list
            LvVouchersList = new ListView
            {
                SeparatorVisibility = SeparatorVisibility.None,
                RowHeight = isTablet ? 150 : 130,
                Margin = 0,
                ItemTemplate = new DataTemplate(LoadVoucherTemplate)
            };
            LvVouchersList.ItemSelected += LvVouchersList_ItemSelected;

            var listStack = new StackLayout
            {
                Margin = 0,
                Padding = 0,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(listStack, 2);
            listStack.Children.Add(LvVouchersList);

            var contentGrid = new Grid
            {
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(isTablet ? 250 : 150) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            contentGrid.Children.Add(TheCarousel);
            contentGrid.Children.Add(indicatorView);
            contentGrid.Children.Add(membershipGrid);
            contentGrid.Children.Add(listStack);

            var scrollView = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = 0,
                Padding = 0,
                Content = contentGrid
            };

            var bodyStack = new StackLayout
            {
                Margin = 0,
                Padding = 0,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(bodyStack, 0);
            bodyStack.Children.Add(scrollView);

            // Footer banner
            ImgFooterBanner = new Image
            {
                IsAnimationPlaying = true,
                Style = Resource<Style>("DashboardImgFooterBanner")
            };
            var footerImageStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            footerImageStack.Children.Add(ImgFooterBanner);

            TapFooterUrl = new TapGestureRecognizer();
            var footerGrid = new Grid
            {
                Padding = 0,
                Margin = new Thickness(1, 0, 1, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Resource<Color>("PageFooterBarColor")
            };
            footerGrid.GestureRecognizers.Add(TapFooterUrl);
            footerGrid.Children.Add(footerImageStack);

            var footerStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(footerStack, 1);
            footerStack.Children.Add(footerGrid);

            var mainGrid = new Grid
            {
                RowSpacing = 1,
                Margin = 0,
                Padding = 0
            };
            Grid.SetColumn(mainGrid, 1);
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(isTablet ? 70 : 55) });
            mainGrid.Children.Add(bodyStack);
            mainGrid.Children.Add(footerStack);

            gridColumn0 = new ColumnDefinition { Width = new GridLength(0) };
            gridColumn1 = new ColumnDefinition { Width = GridLength.Star };
            gridColumn2 = new ColumnDefinition { Width = new GridLength(0) };

            GridLoginPage = new Grid
            {
                Padding = 0,
                Margin = 0,
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            GridLoginPage.ColumnDefinitions.Add(gridColumn0);
            GridLoginPage.ColumnDefinitions.Add(gridColumn1);
            GridLoginPage.ColumnDefinitions.Add(gridColumn2);
            GridLoginPage.Children.Add(mainGrid);

            Content = GridLoginPage;
        }
    }
}
