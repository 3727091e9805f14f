/*
 * Builds the transactions page in code: a title bar with notification and home taps, then a
 * scrolling card carousel, membership bar and transaction list above a footer banner, styled from
 * application resource keys.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BradeRen.Pages
{
    public partial class TransactionsPage : ContentPage
    {
        private void InitializeComponent()
        {
            double navigationBarHeight = Device.RuntimePlatform == Device.Android ? 35d : 45d;

            SetValue(BackgroundColorProperty, GetStaticResource("PageBackgroundColor"));

            // Navigation bar
            StackLayoutNavigation = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0),
                HeightRequest = navigationBarHeight
            };

            GridMenu = new Grid
            {
                ColumnSpacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };
            GridMenu.SetValue(BackgroundColorProperty, GetStaticResource("NavigationBarColor"));
            GridMenu.RowDefinitions.Add(new RowDefinition { Height = new GridLength(navigationBarHeight) });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

            var titleLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(3),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(titleLayout, 0);

            LblNavigationTitle = new Label
            {
                Text = "",
                FontSize = 18,
                FontAttributes = FontAttributes.None,
                Margin = new Thickness(0, 5, 0, 0),
                HorizontalTextAlignment = TextAlignment.Start
            };
            LblNavigationTitle.SetValue(Label.TextColorProperty, GetStaticResource("NavigationBarLabelColor"));
            titleLayout.Children.Add(LblNavigationTitle);
            GridMenu.Children.Add(titleLayout);

            var notificationsLayout = new StackLayout
            {
                Padding = new Thickness(3),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(notificationsLayout, 1);

            TapMenuNotifications = new TapGestureRecognizer();
            TapMenuNotifications.Tapped += TapMenuNotifications_Tapped;
            notificationsLayout.GestureRecognizers.Add(TapMenuNotifications);

            var notificationsIcon = new Label
            {
                Text = "\uEEA3",
                FontSize = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start
            };
            notificationsIcon.SetValue(Label.TextColorProperty, GetStaticResource("NavigationBarLabelColor"));
            notificationsIcon.SetValue(Label.FontFamilyProperty, GetStaticResource("IcoFont"));
            notificationsLayout.Children.Add(notificationsIcon);
            GridMenu.Children.Add(notificationsLayout);

            FrmMenuNotification = new Frame
            {
                IsVisible = false,
                Padding = new Thickness(0),
                CornerRadius = 12,
                HeightRequest = 25,
                WidthRequest = 25,
                HasShadow = false,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(FrmMenuNotification, 1);
            FrmMenuNotification.SetValue(BackgroundColorProperty, GetStaticResource("BadgeIconColor"));

            TapFrmMenuNotifications = new TapGestureRecognizer();
            TapFrmMenuNotifications.Tapped += TapMenuNotifications_Tapped;
            FrmMenuNotification.GestureRecognizers.Add(TapFrmMenuNotifications);

            LblMenuNotifications = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "",
                HeightRequest = 20,
                WidthRequest = 20,
                TextColor = Color.Black
            };
            FrmMenuNotification.Content = LblMenuNotifications;
            GridMenu.Children.Add(FrmMenuNotification);

            var homeLayout = new StackLayout
            {
                Padding = new Thickness(3),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(homeLayout, 2);

            TapMenuHome = new TapGestureRecognizer();
            TapMenuHome.Tapped += TapMenuHome_Tapped;
            homeLayout.GestureRecognizers.Add(TapMenuHome);

            var homeIcon = new Label
            {
                Text = "\uEF47",
                FontSize = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            homeIcon.SetValue(Label.TextColorProperty, GetStaticResource("NavigationBarLabelColor"));
            homeIcon.SetValue(Label.FontFamilyProperty, GetStaticResource("IcoFont"));
            homeLayout.Children.Add(homeIcon);
            GridMenu.Children.Add(homeLayout);

            StackLayoutNavigation.Children.Add(GridMenu);
            NavigationPage.SetTitleView(this, StackLayoutNavigation);

            // Page content
            GridLoginPage = new Grid
            {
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

            var contentGrid = new Grid
            {
                RowSpacing = 1,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            Grid.SetColumn(contentGrid, 1);
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GetIdiomHeight(55, 70) });

            var scrollLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(scrollLayout, 0);

            var scrollView = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };

            var cardGrid = new Grid
            {
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = GetIdiomHeight(150, 250) });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Card carousel
            indicatorView = new IndicatorView();
            TheCarousel = new CarouselView
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(TheCarousel, 0);
            TheCarousel.IndicatorView = indicatorView;

            var carouselTemplate = new DataTemplate();
            var carouselTemplateLoader = new CarouselItemTemplate
            {
                parentValues = new object[] { carouselTemplate, TheCarousel, cardGrid, scrollView, scrollLayout, contentGrid, GridLoginPage, this },
                root = this
            };
            ((IDataTemplate)carouselTemplate).LoadTemplate = carouselTemplateLoader.LoadDataTemplate;
            TheCarousel.ItemTemplate = carouselTemplate;
            cardGrid.Children.Add(TheCarousel);

            indicatorView.IndicatorColor = Color.White;
            indicatorView.SetValue(IndicatorView.SelectedIndicatorColorProperty, GetStaticResource("NavigationBarColor"));
            indicatorView.HorizontalOptions = LayoutOptions.Center;
            Grid.SetRow(indicatorView, 0);
            indicatorView.Margin = new Thickness(0);
            indicatorView.Padding = new Thickness(15);
            indicatorView.VerticalOptions = LayoutOptions.End;
            cardGrid.Children.Add(indicatorView);

            // Membership details bar
            var cardInfoGrid = new Grid
            {
                RowSpacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(10, 0, 10, 0),
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 35
            };
            Grid.SetRow(cardInfoGrid, 1);
            cardInfoGrid.SetValue(BackgroundColorProperty, GetStaticResource("NavigationBarColor"));
            cardInfoGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });
            cardInfoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(112) });
            cardInfoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.50, GridUnitType.Star) });
            cardInfoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.18, GridUnitType.Star) });
            cardInfoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.32, GridUnitType.Star) });

            var membershipLabel = new Label
            {
                Text = "MEMBERSHIP :",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = 16,
                HeightRequest = 30
            };
            Grid.SetColumn(membershipLabel, 0);
            membershipLabel.SetValue(Label.TextColorProperty, GetStaticResource("CardNumberTextColor"));
            cardInfoGrid.Children.Add(membershipLabel);

            LblCardNo = new Label
            {
                Text = "",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = 18,
                HeightRequest = 30
            };
            Grid.SetColumn(LblCardNo, 1);
            LblCardNo.SetValue(Label.TextColorProperty, GetStaticResource("CardNumberTextColor"));
            cardInfoGrid.Children.Add(LblCardNo);

            var validTillLabel = new Label
            {
                Text = "VALID TILL",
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
            validTillLabel.SetValue(Label.TextColorProperty, GetStaticResource("CardNumberTextColor"));
            cardInfoGrid.Children.Add(validTillLabel);

            LblCardExpiry = new Label
            {
                Text = "",
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 18,
                HeightRequest = 30,
                WidthRequest = 85
            };
            Grid.SetColumn(LblCardExpiry, 3);
            LblCardExpiry.SetValue(Label.TextColorProperty, GetStaticResource("CardNumberTextColor"));
            cardInfoGrid.Children.Add(LblCardExpiry);

            cardGrid.Children.Add(cardInfoGrid);

            // Transactions list
            var listLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(listLayout, 2);

            LvTransactionsList = new ListView
            {
                SeparatorVisibility = SeparatorVisibility.None,
                RowHeight = 85,
                Margin = new Thickness(0)
            };

            var transactionTemplate = new DataTemplate();
            var transactionTemplateLoader = new TransactionItemTemplate
            {
                parentValues = new object[] { transactionTemplate, LvTransactionsList, listLayout, cardGrid, scrollView, scrollLayout, contentGrid, GridLoginPage, this },
                root = this
            };
            ((IDataTemplate)transactionTemplate).LoadTemplate = transactionTemplateLoader.LoadDataTemplate;
            LvTransactionsList.ItemTemplate = transactionTemplate;

            listLayout.Children.Add(LvTransactionsList);
            cardGrid.Children.Add(listLayout);
            scrollView.Content = cardGrid;
            scrollLayout.Children.Add(scrollView);
            contentGrid.Children.Add(scrollLayout);

            // Footer banner
            var footerLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(footerLayout, 1);

            var footerGrid = new Grid
            {
                Padding = new Thickness(0),
                Margin = new Thickness(1, 0, 1, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            footerGrid.SetValue(BackgroundColorProperty, GetStaticResource("PageFooterBarColor"));

            TapFooterUrl = new TapGestureRecognizer();
            footerGrid.GestureRecognizers.Add(TapFooterUrl);

            var bannerLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            ImgFooterBanner = new Image
            {
                IsAnimationPlaying = true
            };
            ImgFooterBanner.SetValue(StyleProperty, GetStaticResource("DashboardImgFooterBanner"));

            bannerLayout.Children.Add(ImgFooterBanner);
            footerGrid.Children.Add(bannerLayout);
            footerLayout.Children.Add(footerGrid);
            contentGrid.Children.Add(footerLayout);
            GridLoginPage.Children.Add(contentGrid);

            Content = GridLoginPage;
        }

        private static object GetStaticResource(string key)
        {
            // Needs Application.Current to exist before the page is built.
            return Application.Current.Resources[key];
        }

        private static GridLength GetIdiomHeight(double phone, double tablet)
        {
            switch (Device.Idiom)
            {
                case TargetIdiom.Phone:
                    return new GridLength(phone);
                case TargetIdiom.Tablet:
                    return new GridLength(tablet);
                default:
                    // Any idiom other than phone or tablet gets a star row that takes the
                    // remaining height.
                    return GridLength.Star;
            }
        }
    }
}
