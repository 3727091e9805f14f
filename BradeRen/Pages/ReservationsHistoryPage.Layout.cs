/*
 * Builds the reservation history page in code. It creates a title bar with tap targets for
 * notifications and home, a scrolling body with a carousel, a membership card strip and a
 * reservations list, and a footer banner. Item views are built when needed by loader objects that
 * receive their chain of parent views.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BradeRen.Pages {
    
    
    public partial class ReservationsHistoryPage : ContentPage {

        private StackLayout StackLayoutNavigation;
        private Grid GridMenu;
        private Label LblNavigationTitle;
        private TapGestureRecognizer TapMenuNotifications;
        private Frame FrmMenuNotification;
        private Label LblMenuNotifications;
        private TapGestureRecognizer TapMenuHome;
        private Grid GridLoginPage;
        /// <summary>
        /// Side columns start at zero width, so only the middle star column shows.
        /// </summary>
        private ColumnDefinition gridColumn0;
        private ColumnDefinition gridColumn1;
        private ColumnDefinition gridColumn2;
        private CarouselView TheCarousel;
        private IndicatorView indicatorView;
        private Label LblCardNo;
        private Label LblCardExpiry;
        private ListView LvReservationsList;
        private TapGestureRecognizer TapFooterUrl;
        private Image ImgFooterBanner;

        private static T Resource<T>(string key) {
            // A missing key or a resource of the wrong type throws here.
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// The title bar height is 35 on Android and 45 on other platforms.
        /// </summary>
        private void InitializeComponent() {
            Visual = VisualMarker.Default;
            BackgroundColor = Resource<Color>("PageBackgroundColor");

            double navigationHeight = Device.RuntimePlatform == Device.Android ? 35d : 45d;

            // Title bar
            StackLayoutNavigation = new StackLayout {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                HeightRequest = navigationHeight
            };

            GridMenu = new Grid {
                ColumnSpacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                BackgroundColor = Resource<Color>("NavigationBarColor")
            };
            GridMenu.RowDefinitions.Add(new RowDefinition { Height = new GridLength(navigationHeight) });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

            var titleLayout = new StackLayout {
                Margin = new Thickness(0),
                Padding = new Thickness(3),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(titleLayout, 0);
            LblNavigationTitle = new Label {
                Text = "",
                FontSize = 18d,
                FontAttributes = FontAttributes.None,
                TextColor = Resource<Color>("NavigationBarLabelColor"),
                Margin = new Thickness(0, 5, 0, 0),
                HorizontalTextAlignment = TextAlignment.Start
            };
            titleLayout.Children.Add(LblNavigationTitle);
            GridMenu.Children.Add(titleLayout);

            var notificationsLayout = new StackLayout {
                Padding = new Thickness(3),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(notificationsLayout, 1);
            TapMenuNotifications = new TapGestureRecognizer();
            TapMenuNotifications.Tapped += TapMenuNotifications_Tapped;
            notificationsLayout.GestureRecognizers.Add(TapMenuNotifications);
            notificationsLayout.Children.Add(new Label {
                Text = "\uEEA3",
                TextColor = Resource<Color>("NavigationBarLabelColor"),
                FontSize = 25d,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                FontFamily = Resource<string>("IcoFont")
            });
            GridMenu.Children.Add(notificationsLayout);

            FrmMenuNotification = new Frame {
                IsVisible = false,
                Padding = new Thickness(0),
                CornerRadius = 12f,
                HeightRequest = 25d,
                WidthRequest = 25d,
                HasShadow = false,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
                BackgroundColor = Resource<Color>("BadgeIconColor")
            };
            Grid.SetColumn(FrmMenuNotification, 1);
            LblMenuNotifications = new Label {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "",
                HeightRequest = 20d,
                WidthRequest = 20d,
                TextColor = Color.Black
            };
            FrmMenuNotification.Content = LblMenuNotifications;
            GridMenu.Children.Add(FrmMenuNotification);

            var homeLayout = new StackLayout {
                Padding = new Thickness(3),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(homeLayout, 2);
            TapMenuHome = new TapGestureRecognizer();
            TapMenuHome.Tapped += TapMenuHome_Tapped;
            homeLayout.GestureRecognizers.Add(TapMenuHome);
            homeLayout.Children.Add(new Label {
                Text = "\uEF47",
                TextColor = Resource<Color>("NavigationBarLabelColor"),
                FontSize = 25d,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = Resource<string>("IcoFont")
            });
            GridMenu.Children.Add(homeLayout);

            StackLayoutNavigation.Children.Add(GridMenu);
            NavigationPage.SetTitleView(this, StackLayoutNavigation);

            // Page content
            GridLoginPage = new Grid {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            gridColumn0 = new ColumnDefinition { Width = new GridLength(0) };
            gridColumn1 = new ColumnDefinition { Width = GridLength.Star };
            gridColumn2 = new ColumnDefinition { Width = new GridLength(0) };
            GridLoginPage.ColumnDefinitions.Add(gridColumn0);
            GridLoginPage.ColumnDefinitions.Add(gridColumn1);
            GridLoginPage.ColumnDefinitions.Add(gridColumn2);

            var mainGrid = new Grid {
                RowSpacing = 1,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            Grid.SetColumn(mainGrid, 1);
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition {
                Height = Device.Idiom == TargetIdiom.Tablet ? new GridLength(70)
                    : Device.Idiom == TargetIdiom.Phone ? new GridLength(55)
                    : GridLength.Star
            });

            var bodyLayout = new StackLayout {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(bodyLayout, 0);

            var bodyScroll = new ScrollView {
                Orientation = ScrollOrientation.Vertical,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };

            var bodyGrid = new Grid {
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            bodyGrid.RowDefinitions.Add(new RowDefinition {
                Height = Device.Idiom == TargetIdiom.Tablet ? new GridLength(250)
                    : Device.Idiom == TargetIdiom.Phone ? new GridLength(150)
                    : GridLength.Star
            });
            bodyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            bodyGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            indicatorView = new IndicatorView {
                IndicatorColor = Color.White,
                SelectedIndicatorColor = Resource<Color>("NavigationBarColor"),
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0),
                Padding = new Thickness(15),
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(indicatorView, 0);

            TheCarousel = new CarouselView {
                Margin = new Thickness(0),
                IndicatorView = indicatorView,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(TheCarousel, 0);
            var carouselItemTemplate = new DataTemplate();
            var carouselItemLoader = new CarouselItemTemplate {
                parentValues = new object[] { carouselItemTemplate, TheCarousel, bodyGrid, bodyScroll, bodyLayout, mainGrid, GridLoginPage, this },
                root = this
            };
            ((IDataTemplate)carouselItemTemplate).LoadTemplate = carouselItemLoader.LoadDataTemplate;
            TheCarousel.ItemTemplate = carouselItemTemplate;
            bodyGrid.Children.Add(TheCarousel);
            bodyGrid.Children.Add(indicatorView);

            var cardGrid = new Grid {
                RowSpacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(10, 0, 10, 0),
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Resource<Color>("NavigationBarColor"),
                HeightRequest = 35d
            };
            Grid.SetRow(cardGrid, 1);
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(112) });
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.50, GridUnitType.Star) });
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.18, GridUnitType.Star) });
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.32, GridUnitType.Star) });

            var membershipLabel = new Label {
                Text = "MEMBERSHIP :",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Resource<Color>("CardNumberTextColor"),
                FontSize = 16d,
                HeightRequest = 30d
            };
            Grid.SetColumn(membershipLabel, 0);
            cardGrid.Children.Add(membershipLabel);

            LblCardNo = new Label {
                Text = "",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Resource<Color>("CardNumberTextColor"),
                FontSize = 18d,
                HeightRequest = 30d
            };
            Grid.SetColumn(LblCardNo, 1);
            cardGrid.Children.Add(LblCardNo);

            var validTillLabel = new Label {
                Text = "VALID TILL",
                TextColor = Resource<Color>("CardNumberTextColor"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 10d,
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                HeightRequest = 30d,
                WidthRequest = 30d
            };
            Grid.SetColumn(validTillLabel, 2);
            cardGrid.Children.Add(validTillLabel);

            LblCardExpiry = new Label {
                Text = "",
                TextColor = Resource<Color>("CardNumberTextColor"),
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 18d,
                HeightRequest = 30d,
                WidthRequest = 85d
            };
            Grid.SetColumn(LblCardExpiry, 3);
            cardGrid.Children.Add(LblCardExpiry);

            bodyGrid.Children.Add(cardGrid);

            var reservationsLayout = new StackLayout {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(reservationsLayout, 2);

            LvReservationsList = new ListView {
                SeparatorVisibility = SeparatorVisibility.None,
                RowHeight = 340,
                Margin = new Thickness(0)
            };
            var reservationItemTemplate = new DataTemplate();
            var reservationItemLoader = new ReservationItemTemplate {
                parentValues = new object[] { reservationItemTemplate, LvReservationsList, reservationsLayout, bodyGrid, bodyScroll, bodyLayout, mainGrid, GridLoginPage, this },
                root = this
            };
            ((IDataTemplate)reservationItemTemplate).LoadTemplate = reservationItemLoader.LoadDataTemplate;
            LvReservationsList.ItemTemplate = reservationItemTemplate;
            reservationsLayout.Children.Add(LvReservationsList);
            bodyGrid.Children.Add(reservationsLayout);

            bodyScroll.Content = bodyGrid;
            bodyLayout.Children.Add(bodyScroll);
            mainGrid.Children.Add(bodyLayout);

            // Footer
            var footerLayout = new StackLayout {
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(footerLayout, 1);

            var footerGrid = new Grid {
                Padding = new Thickness(0),
                Margin = new Thickness(1, 0, 1, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Resource<Color>("PageFooterBarColor")
            };
            TapFooterUrl = new TapGestureRecognizer();
            footerGrid.GestureRecognizers.Add(TapFooterUrl);

            var bannerLayout = new StackLayout {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            ImgFooterBanner = new Image {
                IsAnimationPlaying = true,
                Style = Resource<Style>("DashboardImgFooterBanner")
            };
            bannerLayout.Children.Add(ImgFooterBanner);
            footerGrid.Children.Add(bannerLayout);
            footerLayout.Children.Add(footerGrid);
            mainGrid.Children.Add(footerLayout);

            GridLoginPage.Children.Add(mainGrid);
            Content = GridLoginPage;
        }
    }
}
