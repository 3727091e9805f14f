/*
 * Builds the referrals page entirely in code: a title bar placed as the navigation title view, a
 * scrollable body, a footer banner, and a floating add button over an AbsoluteLayout. The body
 * holds a banner carousel, a membership card strip and the referrals list. Fields keep the
 * controls that other parts of the class fill in or react to, and the event handlers wired here
 * live there too. Carousel items come from the page's BuildBannerTemplate, and referral rows are
 * built as ViewCells whose labels bind to item properties.
 */
using Newtonsoft.Json;
using BradeRen.Models;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages
{
    public partial class ReferralsListPage : ContentPage
    {
        /// <summary>
        /// These fields stay null until InitializeComponent has run, so it must run before any code
        /// touches them.
        /// </summary>
        private StackLayout StackLayoutNavigation;
        private Grid GridMenu;
        private Label LblNavigationTitle;
        private TapGestureRecognizer TapMenuNotifications;
        private Frame FrmMenuNotification;
        private TapGestureRecognizer TapFrmMenuNotifications;
        private Label LblMenuNotifications;
        private TapGestureRecognizer TapMenuHome;
        private AbsoluteLayout PageAbsoluteLayout;
        private IndicatorView indicatorView;
        private CarouselView TheCarousel;
        private Label LblCardNo;
        private Label LblCardExpiry;
        private ListView LvReferralsList;
        private TapGestureRecognizer TapFooterUrl;
        private Image ImgFooterBanner;
        private Button BtnAddReferral;

        /// <summary>
        /// Sizes depend on the device. The bar is 35 on Android and 45 elsewhere. A phone gets a
        /// 150 carousel with 85 rows, and a tablet gets 250 with 125. Any other idiom keeps a star
        /// carousel and a RowHeight of -1.
        /// </summary>
        private void InitializeComponent()
        {
            Visual = VisualMarker.Default;
            SetDynamicResource(VisualElement.BackgroundColorProperty, "PageBackgroundColor");

            double navigationHeight = Device.RuntimePlatform == Device.Android ? 35 : 45;

            // Navigation bar
            StackLayoutNavigation = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0),
                HeightRequest = navigationHeight
            };

            GridMenu = new Grid
            {
                ColumnSpacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };
            GridMenu.SetDynamicResource(VisualElement.BackgroundColorProperty, "NavigationBarColor");
            GridMenu.RowDefinitions.Add(new RowDefinition { Height = new GridLength(navigationHeight) });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

            var titleStack = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(3),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(titleStack, 0);
            LblNavigationTitle = new Label
            {
                Text = "",
                FontSize = 18,
                FontAttributes = FontAttributes.None,
                Margin = new Thickness(0, 5, 0, 0),
                HorizontalTextAlignment = TextAlignment.Start
            };
            LblNavigationTitle.SetDynamicResource(Label.TextColorProperty, "NavigationBarLabelColor");
            titleStack.Children.Add(LblNavigationTitle);
            GridMenu.Children.Add(titleStack);

            var notificationStack = new StackLayout
            {
                Padding = new Thickness(3),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(notificationStack, 1);
            TapMenuNotifications = new TapGestureRecognizer();
            TapMenuNotifications.Tapped += TapMenuNotifications_Tapped;
            notificationStack.GestureRecognizers.Add(TapMenuNotifications);
            var notificationIcon = new Label
            {
                Text = "\uEEA3",
                FontSize = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start
            };
            notificationIcon.SetDynamicResource(Label.TextColorProperty, "NavigationBarLabelColor");
            notificationIcon.SetDynamicResource(Label.FontFamilyProperty, "IcoFont");
            notificationStack.Children.Add(notificationIcon);
            GridMenu.Children.Add(notificationStack);

            FrmMenuNotification = new Frame
            {
                IsVisible = false,
                Padding = new Thickness(0),
                CornerRadius = 12f,
                HeightRequest = 25,
                WidthRequest = 25,
                HasShadow = false,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(FrmMenuNotification, 1);
            FrmMenuNotification.SetDynamicResource(VisualElement.BackgroundColorProperty, "BadgeIconColor");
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

            var homeStack = new StackLayout
            {
                Padding = new Thickness(3),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(homeStack, 2);
            TapMenuHome = new TapGestureRecognizer();
            TapMenuHome.Tapped += TapMenuHome_Tapped;
            homeStack.GestureRecognizers.Add(TapMenuHome);
            var homeIcon = new Label
            {
                Text = "\uEF47",
                FontSize = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            homeIcon.SetDynamicResource(Label.TextColorProperty, "NavigationBarLabelColor");
            homeIcon.SetDynamicResource(Label.FontFamilyProperty, "IcoFont");
            homeStack.Children.Add(homeIcon);
            GridMenu.Children.Add(homeStack);

            StackLayoutNavigation.Children.Add(GridMenu);
            NavigationPage.SetTitleView(this, StackLayoutNavigation);

            // Page body
            PageAbsoluteLayout = new AbsoluteLayout
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var pageGrid = new Grid();
            AbsoluteLayout.SetLayoutBounds(pageGrid, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(pageGrid, AbsoluteLayoutFlags.All);
            pageGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            pageGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            var contentStack = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(contentStack, 0);

            var contentScroll = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };

            var contentGrid = new Grid
            {
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            GridLength carouselHeight = GridLength.Star;
            if (Device.Idiom == TargetIdiom.Phone)
                carouselHeight = new GridLength(150);
            else if (Device.Idiom == TargetIdiom.Tablet)
                carouselHeight = new GridLength(250);
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = carouselHeight });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            indicatorView = new IndicatorView
            {
                IndicatorColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0),
                Padding = new Thickness(15),
                VerticalOptions = LayoutOptions.End
            };
            indicatorView.SetDynamicResource(IndicatorView.SelectedIndicatorColorProperty, "NavigationBarColor");
            Grid.SetRow(indicatorView, 0);

            TheCarousel = new CarouselView
            {
                Margin = new Thickness(0),
                IndicatorView = indicatorView,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(TheCarousel, 0);
            var carouselTemplate = new DataTemplate();
            var carouselTemplateLoader = new CarouselItemTemplate
            {
                parentValues = new object[] { carouselTemplate, TheCarousel, contentGrid, contentScroll, contentStack, pageGrid, PageAbsoluteLayout, this },
                root = this
            };
            ((IDataTemplate)carouselTemplate).LoadTemplate = carouselTemplateLoader.LoadDataTemplate;
            TheCarousel.ItemTemplate = carouselTemplate;
            contentGrid.Children.Add(TheCarousel);
            contentGrid.Children.Add(indicatorView);

            // Membership card strip
            var cardGrid = new Grid
            {
                RowSpacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(10, 0, 10, 0),
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 35
            };
            Grid.SetRow(cardGrid, 1);
            cardGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "NavigationBarColor");
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(112) });
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.50, GridUnitType.Star) });
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.18, GridUnitType.Star) });
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.32, GridUnitType.Star) });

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
            membershipLabel.SetDynamicResource(Label.TextColorProperty, "CardNumberTextColor");
            cardGrid.Children.Add(membershipLabel);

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
            LblCardNo.SetDynamicResource(Label.TextColorProperty, "CardNumberTextColor");
            cardGrid.Children.Add(LblCardNo);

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
            validTillLabel.SetDynamicResource(Label.TextColorProperty, "CardNumberTextColor");
            cardGrid.Children.Add(validTillLabel);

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
            LblCardExpiry.SetDynamicResource(Label.TextColorProperty, "CardNumberTextColor");
            cardGrid.Children.Add(LblCardExpiry);

            contentGrid.Children.Add(cardGrid);

            // Referrals list
            var listStack = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(listStack, 2);

            int referralRowHeight = -1;
            if (Device.Idiom == TargetIdiom.Phone)
                referralRowHeight = 85;
            else if (Device.Idiom == TargetIdiom.Tablet)
                referralRowHeight = 125;

            LvReferralsList = new ListView
            {
                SeparatorVisibility = SeparatorVisibility.None,
                RowHeight = referralRowHeight,
                Margin = new Thickness(0)
            };
            LvReferralsList.ItemSelected += LvReferralsList_ItemSelected;
            var referralTemplate = new DataTemplate();
            var referralTemplateLoader = new ReferralItemTemplate
            {
                parentValues = new object[] { referralTemplate, LvReferralsList, listStack, contentGrid, contentScroll, contentStack, pageGrid, PageAbsoluteLayout, this },
                root = this
            };
            ((IDataTemplate)referralTemplate).LoadTemplate = referralTemplateLoader.LoadDataTemplate;
            LvReferralsList.ItemTemplate = referralTemplate;
            listStack.Children.Add(LvReferralsList);
            contentGrid.Children.Add(listStack);

            contentScroll.Content = contentGrid;
            contentStack.Children.Add(contentScroll);
            pageGrid.Children.Add(contentStack);

            // Footer banner
            var footerStack = new StackLayout
            {
                Padding = new Thickness(0)
            };
            Grid.SetRow(footerStack, 1);

            var footerGrid = new Grid
            {
                Padding = new Thickness(0),
                Margin = new Thickness(1, 0, 1, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            footerGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "PageFooterBarColor");
            TapFooterUrl = new TapGestureRecognizer();
            footerGrid.GestureRecognizers.Add(TapFooterUrl);

            var footerBannerStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            ImgFooterBanner = new Image
            {
                IsAnimationPlaying = true,
                Aspect = Aspect.AspectFill,
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0)
            };
            footerBannerStack.Children.Add(ImgFooterBanner);
            footerGrid.Children.Add(footerBannerStack);
            footerStack.Children.Add(footerGrid);
            pageGrid.Children.Add(footerStack);

            PageAbsoluteLayout.Children.Add(pageGrid);

            // Add referral button
            var addReferralStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(addReferralStack, new Rectangle(0.7, 0.88, 0.8, 0.1));
            AbsoluteLayout.SetLayoutFlags(addReferralStack, AbsoluteLayoutFlags.All);

            BtnAddReferral = new Button
            {
                Text = "+",
                FontSize = 30,
                CornerRadius = 25,
                HeightRequest = 50,
                WidthRequest = 50,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                BorderWidth = 2
            };
            BtnAddReferral.SetBinding(Button.BorderColorProperty, "TextShadowColor");
            BtnAddReferral.Clicked += BtnAddReferral_Clicked;
            addReferralStack.Children.Add(BtnAddReferral);

            var addNewLabel = new Label
            {
                Text = "Add New",
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            addNewLabel.SetDynamicResource(Label.TextColorProperty, "NavigationBarColor");
            addReferralStack.Children.Add(addNewLabel);

            PageAbsoluteLayout.Children.Add(addReferralStack);

            Content = PageAbsoluteLayout;
        }

        /// <summary>
        /// Serves as the carousel template's LoadTemplate delegate.
        /// </summary>
        private sealed class CarouselItemTemplate
        {
            internal object[] parentValues;
            internal ReferralsListPage root;

            internal object LoadDataTemplate()
            {
                // BuildBannerTemplate runs for every item created, so each carousel item comes
                // from a fresh template.
                return root.BuildBannerTemplate().CreateContent();
            }
        }

        /// <summary>
        /// Serves as the list's LoadTemplate delegate and builds one referral row per call.
        /// </summary>
        private sealed class ReferralItemTemplate
        {
            internal object[] parentValues;
            internal ReferralsListPage root;

            internal object LoadDataTemplate()
            {
                // The colour is read once when the row is created, so unlike SetDynamicResource it
                // does not follow later resource changes.
                var frame = new Frame
                {
                    CornerRadius = 3f,
                    Margin = new Thickness(5, 4, 5, 5),
                    Padding = new Thickness(1),
                    HasShadow = true,
                    BackgroundColor = (Color)FindResource("FrameVoucherBackgroundColor")
                };

                var grid = new Grid
                {
                    RowSpacing = 1,
                    ColumnSpacing = 0,
                    Margin = new Thickness(5, 2, 5, 4)
                };
                // The top row holds reference number and date, the middle row the guest name, and
                // the bottom row status and mobile; the two 0.5-star columns split the width
                // evenly.
                grid.RowDefinitions.Add(new RowDefinition { Height = 20 });
                grid.RowDefinitions.Add(new RowDefinition { Height = 25 });
                grid.RowDefinitions.Add(new RowDefinition { Height = 25 });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.50, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.50, GridUnitType.Star) });

                var refNoStack = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.StartAndExpand };
                refNoStack.Children.Add(CreateLabel("Ref No. :", null, 14, new Thickness(5, 0, 0, 5), "LabelTextColor"));
                refNoStack.Children.Add(CreateLabel(null, "ReferralNo", 14, new Thickness(0, 0, 2, 5), "LabelTextColor"));
                grid.Children.Add(refNoStack, 0, 0);

                var dateStack = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.EndAndExpand };
                dateStack.Children.Add(CreateLabel("Date :", null, 14, new Thickness(5, 0, 0, 5), "LabelTextColor"));
                dateStack.Children.Add(CreateLabel(null, "ReferralDate", 14, new Thickness(0, 0, 2, 5), "LabelTextColor"));
                grid.Children.Add(dateStack, 1, 0);

                // Spans both columns so long guest names are not cut at the midpoint.
                var guestName = CreateLabel(null, "GuestName", 18, new Thickness(5, 0, 5, 0), "LabelIconColor");
                grid.Children.Add(guestName, 0, 1);
                Grid.SetColumnSpan(guestName, 2);

                var statusStack = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.StartAndExpand };
                statusStack.Children.Add(CreateLabel("Status :", null, 14, new Thickness(5, 0, 0, 5), "LabelTextColor"));
                statusStack.Children.Add(CreateLabel(null, "ReferralStatus", 14, new Thickness(0, 0, 2, 5), "LabelTextColor"));
                grid.Children.Add(statusStack, 0, 2);

                // Uses End without Expand so the mobile number hugs the right edge of column 1.
                var mobileStack = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.End };
                mobileStack.Children.Add(CreateLabel(null, "GuestMobile", 14, new Thickness(0, 0, 2, 5), "LabelTextColor"));
                grid.Children.Add(mobileStack, 1, 2);

                frame.Content = grid;
                return new ViewCell { View = frame };
            }

            /// <summary>
            /// Callers pass either literal text or a binding path, and a null argument skips that
            /// step.
            /// </summary>
            private static Label CreateLabel(string text, string bindingPath, double fontSize, Thickness padding, string colorKey)
            {
                var label = new Label
                {
                    FontSize = fontSize,
                    Padding = padding,
                    TextColor = (Color)FindResource(colorKey)
                };
                if (text != null)
                    label.Text = text;
                if (bindingPath != null)
                    label.SetBinding(Label.TextProperty, bindingPath);
                return label;
            }

            /// <summary>
            /// Searches only the application's resource dictionary and returns null when there is
            /// no current application or no matching key.
            /// </summary>
            private static object FindResource(string key)
            {
                object value = null;
                Application.Current?.Resources?.TryGetValue(key, out value);
                return value;
            }
        }
    }
}
