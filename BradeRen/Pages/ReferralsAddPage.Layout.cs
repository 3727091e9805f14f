/*
 * Builds the Add Referral page entirely in code. InitializeComponent creates a navigation bar set
 * as the title view and a four-row grid holding a banner carousel, a membership strip, three guest
 * entries with hidden error labels, and Cancel and Submit buttons, keeping those controls in
 * fields. Tap and click handlers are attached as the controls are made. Colors, styles and the
 * icon font are read from application resources, so those keys must exist before construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BradeRen.Models;
using BradeRen.Helpers;
using Newtonsoft.Json;
using System.Net.Http;
using PanCardView;
using Xamarin.Essentials;

namespace BradeRen.Pages
{
    public partial class ReferralsAddPage : ContentPage
    {
        private StackLayout StackLayoutNavigation;
        private Grid GridMenu;
        private Label LblNavigationTitle;
        private TapGestureRecognizer TapMenuNotifications;
        /// <summary>
        /// Starts hidden; taps on this badge and on the bell layout both raise the notifications
        /// handler.
        /// </summary>
        private Frame FrmMenuNotification;
        private TapGestureRecognizer TapFrmMenuNotifications;
        private Label LblMenuNotifications;
        private TapGestureRecognizer TapMenuHome;
        private Grid GridLoginPage;
        /// <summary>
        /// The outer columns start at width 0, so the middle star column takes the full width.
        /// </summary>
        private ColumnDefinition gridColumn0;
        private ColumnDefinition gridColumn1;
        private ColumnDefinition gridColumn2;
        private Xamarin.Forms.CarouselView TheCarousel;
        private IndicatorView indicatorView;
        private Label LblCardNo;
        private Label LblCardExpiry;
        private Entry EntGuestName;
        private Label LblEntGuestNameError;
        private Entry EntGuestMobile;
        private Label LblEntGuestMobileError;
        private Entry EntGuestAltMobile;
        private Label LblEntGuestAltMobileError;
        private Button BtnCancel;
        private Button BtnAddReferral;

        public ReferralsAddPage()
        {
            // Must run first: it creates TheCarousel, so the next line would throw on null
            // otherwise.
            InitializeComponent();
            TheCarousel.ItemTemplate = CreateBannerTemplate();
        }

        private DataTemplate CreateBannerTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                var banner = new Xamarin.Forms.Image
                {
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0)
                };
                // Each carousel item needs a TopBannerURL property for the image source.
                banner.SetBinding(Xamarin.Forms.Image.SourceProperty, "TopBannerURL");

                // On idioms other than tablet or phone, no height is requested and the image keeps
                // its natural size.
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    banner.HeightRequest = 250;
                }
                else if (Device.Idiom == TargetIdiom.Phone)
                {
                    banner.HeightRequest = 150;
                }

                layout.Children.Add(banner);
                return layout;
            });
        }

        private static T AppResource<T>(string key)
        {
            // Throws if the key is absent or the stored value is not a T.
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// The top grid row is 250 on tablet and 150 otherwise, matching the banner heights.
        /// </summary>
        private void InitializeComponent()
        {
            Visual = Device.RuntimePlatform == Device.Android ? VisualMarker.Material : VisualMarker.Default;
            BackgroundColor = AppResource<Color>("EntryPageBackgroundColor");

            double navigationHeight = Device.RuntimePlatform == Device.Android ? 35 : 45;

            #region Navigation bar

            GridMenu = new Grid
            {
                ColumnSpacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                BackgroundColor = AppResource<Color>("NavigationBarColor")
            };
            GridMenu.RowDefinitions.Add(new RowDefinition { Height = navigationHeight });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = 50 });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });

            StackLayout titleLayout = new StackLayout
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
                Text = "Add Referral",
                FontSize = 18,
                FontAttributes = FontAttributes.None,
                TextColor = AppResource<Color>("NavigationBarLabelColor"),
                Margin = new Thickness(0, 5, 0, 0),
                HorizontalTextAlignment = TextAlignment.Start
            };
            titleLayout.Children.Add(LblNavigationTitle);
            GridMenu.Children.Add(titleLayout);

            StackLayout notificationsLayout = new StackLayout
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
            notificationsLayout.Children.Add(new Label
            {
                Text = "\uEEA3",
                TextColor = AppResource<Color>("NavigationBarLabelColor"),
                FontSize = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                FontFamily = AppResource<string>("IcoFont")
            });
            GridMenu.Children.Add(notificationsLayout);

            LblMenuNotifications = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "",
                HeightRequest = 20,
                WidthRequest = 20,
                TextColor = Color.Black
            };
            FrmMenuNotification = new Frame
            {
                IsVisible = false,
                Padding = new Thickness(0),
                CornerRadius = 12,
                HeightRequest = 25,
                WidthRequest = 25,
                HasShadow = false,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
                BackgroundColor = AppResource<Color>("BadgeIconColor"),
                Content = LblMenuNotifications
            };
            Grid.SetColumn(FrmMenuNotification, 1);
            TapFrmMenuNotifications = new TapGestureRecognizer();
            TapFrmMenuNotifications.Tapped += TapMenuNotifications_Tapped;
            FrmMenuNotification.GestureRecognizers.Add(TapFrmMenuNotifications);
            GridMenu.Children.Add(FrmMenuNotification);

            StackLayout homeLayout = new StackLayout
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
            homeLayout.Children.Add(new Label
            {
                Text = "\uEF47",
                TextColor = AppResource<Color>("NavigationBarLabelColor"),
                FontSize = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = AppResource<string>("IcoFont")
            });
            GridMenu.Children.Add(homeLayout);

            StackLayoutNavigation = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0),
                HeightRequest = navigationHeight
            };
            StackLayoutNavigation.Children.Add(GridMenu);
            NavigationPage.SetTitleView(this, StackLayoutNavigation);

            #endregion

            #region Page content

            GridLoginPage = new Grid
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            gridColumn0 = new ColumnDefinition { Width = 0 };
            gridColumn1 = new ColumnDefinition { Width = GridLength.Star };
            gridColumn2 = new ColumnDefinition { Width = 0 };
            GridLoginPage.ColumnDefinitions.Add(gridColumn0);
            GridLoginPage.ColumnDefinitions.Add(gridColumn1);
            GridLoginPage.ColumnDefinitions.Add(gridColumn2);

            Grid mainGrid = new Grid
            {
                RowSpacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            Grid.SetColumn(mainGrid, 1);
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = Device.Idiom == TargetIdiom.Tablet ? 250 : 150 });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = 40 });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = 50 });

            indicatorView = new IndicatorView
            {
                IndicatorColor = Color.White,
                SelectedIndicatorColor = AppResource<Color>("NavigationBarColor"),
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0),
                Padding = new Thickness(15),
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(indicatorView, 0);

            TheCarousel = new Xamarin.Forms.CarouselView
            {
                Margin = new Thickness(0),
                IndicatorView = indicatorView,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                ItemTemplate = CreateBannerTemplate()
            };
            Grid.SetRow(TheCarousel, 0);
            mainGrid.Children.Add(TheCarousel);
            mainGrid.Children.Add(indicatorView);

            Grid membershipGrid = new Grid
            {
                RowSpacing = 0,
                Margin = new Thickness(0, 0, 0, 2),
                Padding = new Thickness(10, 0, 10, 0),
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = AppResource<Color>("NavigationBarColor"),
                HeightRequest = 35
            };
            Grid.SetRow(membershipGrid, 1);
            membershipGrid.RowDefinitions.Add(new RowDefinition { Height = 35 });
            membershipGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 112 });
            membershipGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.50, GridUnitType.Star) });
            membershipGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.18, GridUnitType.Star) });
            membershipGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.32, GridUnitType.Star) });

            Label membershipLabel = new Label
            {
                Text = "MEMBERSHIP :",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = AppResource<Color>("CardNumberTextColor"),
                FontSize = 16,
                HeightRequest = 30
            };
            Grid.SetColumn(membershipLabel, 0);
            membershipGrid.Children.Add(membershipLabel);

            LblCardNo = new Label
            {
                Text = "",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = AppResource<Color>("CardNumberTextColor"),
                FontSize = 18,
                HeightRequest = 30
            };
            Grid.SetColumn(LblCardNo, 1);
            membershipGrid.Children.Add(LblCardNo);

            Label validTillLabel = new Label
            {
                Text = "VALID TILL",
                TextColor = AppResource<Color>("CardNumberTextColor"),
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
            membershipGrid.Children.Add(validTillLabel);

            LblCardExpiry = new Label
            {
                Text = "",
                TextColor = AppResource<Color>("CardNumberTextColor"),
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 18,
                HeightRequest = 30,
                WidthRequest = 85
            };
            Grid.SetColumn(LblCardExpiry, 3);
            membershipGrid.Children.Add(LblCardExpiry);
            mainGrid.Children.Add(membershipGrid);

            StackLayout formLayout = new StackLayout
            {
                Margin = new Thickness(20, 10, 10, 0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Vertical
            };
            Grid.SetRow(formLayout, 2);

            formLayout.Children.Add(new Label
            {
                Text = "Enter the guest details to whom you want to refer this program",
                LineHeight = 1.25,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(20, 0, 20, 0),
                FontSize = 18,
                LineBreakMode = LineBreakMode.WordWrap
            });

            StackLayout guestNameLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            guestNameLayout.Children.Add(new Label
            {
                Text = "\uEC8E",
                FontSize = 22,
                Style = AppResource<Style>("LabelIcon"),
                FontFamily = AppResource<string>("IcoFont")
            });
            EntGuestName = new Entry
            {
                Placeholder = "Guest Name",
                Keyboard = Keyboard.Text,
                MaxLength = 30
            };
            guestNameLayout.Children.Add(EntGuestName);
            formLayout.Children.Add(guestNameLayout);

            LblEntGuestNameError = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                Padding = new Thickness(25, 0, 0, 0),
                IsVisible = false,
                Style = AppResource<Style>("LabelError")
            };
            formLayout.Children.Add(LblEntGuestNameError);

            StackLayout guestMobileLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            guestMobileLayout.Children.Add(new Label
            {
                Text = "\uEA3B",
                FontSize = 22,
                Style = AppResource<Style>("LabelIcon"),
                FontFamily = AppResource<string>("IcoFont")
            });
            EntGuestMobile = new Entry
            {
                Placeholder = "Guest Mobile Number",
                Keyboard = Keyboard.Numeric,
                MaxLength = 10
            };
            guestMobileLayout.Children.Add(EntGuestMobile);
            formLayout.Children.Add(guestMobileLayout);

            LblEntGuestMobileError = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                Padding = new Thickness(25, 0, 0, 0),
                IsVisible = false,
                Style = AppResource<Style>("LabelError")
            };
            formLayout.Children.Add(LblEntGuestMobileError);

            StackLayout guestAltMobileLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            guestAltMobileLayout.Children.Add(new Label
            {
                Text = "\uEA3B",
                FontSize = 22,
                Style = AppResource<Style>("LabelIcon"),
                FontFamily = AppResource<string>("IcoFont")
            });
            EntGuestAltMobile = new Entry
            {
                Placeholder = "Guest Alt. Mobile Number",
                Keyboard = Keyboard.Numeric,
                MaxLength = 10
            };
            guestAltMobileLayout.Children.Add(EntGuestAltMobile);
            formLayout.Children.Add(guestAltMobileLayout);

            LblEntGuestAltMobileError = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                Padding = new Thickness(25, 0, 0, 0),
                IsVisible = false,
                Style = AppResource<Style>("LabelError")
            };
            formLayout.Children.Add(LblEntGuestAltMobileError);
            mainGrid.Children.Add(formLayout);

            StackLayout footerLayout = new StackLayout { VerticalOptions = LayoutOptions.End };
            Grid.SetRow(footerLayout, 3);

            Grid buttonsGrid = new Grid
            {
                ColumnSpacing = 1,
                Padding = new Thickness(1),
                Margin = new Thickness(1)
            };
            buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            BtnCancel = new Button
            {
                CornerRadius = 0,
                Margin = new Thickness(10, 0, 10, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Fill,
                Text = "CANCEL",
                BackgroundColor = AppResource<Color>("PageFooterBarColor")
            };
            Grid.SetColumn(BtnCancel, 0);
            BtnCancel.Clicked += BtnCancel_Clicked;
            buttonsGrid.Children.Add(BtnCancel);

            BtnAddReferral = new Button
            {
                CornerRadius = 0,
                Margin = new Thickness(10, 0, 10, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Fill,
                Text = "SUBMIT",
                BackgroundColor = AppResource<Color>("PageFooterBarColor")
            };
            Grid.SetColumn(BtnAddReferral, 1);
            BtnAddReferral.Clicked += BtnAddReferral_Clicked;
            buttonsGrid.Children.Add(BtnAddReferral);

            Frame footerFrame = new Frame
            {
                CornerRadius = 0,
                Margin = new Thickness(0, 4, 0, 4),
                Padding = new Thickness(0),
                HasShadow = true,
                Content = buttonsGrid
            };
            footerLayout.Children.Add(footerFrame);
            mainGrid.Children.Add(footerLayout);

            GridLoginPage.Children.Add(mainGrid);
            Content = GridLoginPage;

            #endregion
        }
    }
}
