/*
 * Builds in code the whole visual tree of a page that lists voucher redemptions; the handlers it
 * wires up live in the other part of this partial class. InitializeComponent creates every field
 * control first, then configures and nests them. The result is a title view holding a title, a
 * notification icon with a hidden badge and a home icon, and a body holding a scrolling carousel
 * of banners, a membership strip and a voucher list, with a footer banner beneath. The carousel
 * and list items come from DataTemplate factories below; the nested RedemptionCellTemplate builds
 * each voucher cell.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace BradeRen.Pages
{
    public partial class RedemptionListPage : ContentPage
    {
        /// <summary>
        /// Each field is created once at the top of InitializeComponent; containers and fixed
        /// captions stay local to that method.
        /// </summary>
        private StackLayout StackLayoutNavigation;
        private Grid GridMenu;
        private Label LblNavigationTitle;
        /// <summary>
        /// This recognizer and TapFrmMenuNotifications both call TapMenuNotifications_Tapped, so
        /// tapping either the bell icon or the badge drawn over it has the same effect.
        /// </summary>
        private TapGestureRecognizer TapMenuNotifications;
        /// <summary>
        /// Badge that starts hidden. It is 25 by 25 with corner radius 12, which makes it round,
        /// and it shares grid column 1 with the bell icon, aligned top and end, so it overlaps the
        /// icon's corner.
        /// </summary>
        private Frame FrmMenuNotification;
        private TapGestureRecognizer TapFrmMenuNotifications;
        private Label LblMenuNotifications;
        private TapGestureRecognizer TapMenuHome;
        private Grid GridLoginPage;
        /// <summary>
        /// Columns of the outer page grid: the side columns get width 0 and the middle one a star,
        /// so the content grid in column 1 takes the full width.
        /// </summary>
        private ColumnDefinition gridColumn0;
        private ColumnDefinition gridColumn1;
        private ColumnDefinition gridColumn2;
        /// <summary>
        /// Sits in row 0 of the card grid; indicatorView is also placed in row 0, aligned to the
        /// bottom, so its dots overlay the banners.
        /// </summary>
        private CarouselView TheCarousel;
        private IndicatorView indicatorView;
        private Label LblCardNo;
        private Label LblCardExpiry;
        /// <summary>
        /// Row height is 180 on tablets and 150 otherwise, and each item comes from
        /// LoadVoucherItemTemplate.
        /// </summary>
        private ListView LvVouchersList;
        private TapGestureRecognizer TapFooterUrl;
        private Image ImgFooterBanner;

        /// <summary>
        /// The order of steps matters: all field controls are constructed before any setup because
        /// later steps link them, for example TheCarousel.IndicatorView is set to indicatorView
        /// before that view is configured. Colors, fonts and styles are read with the Resources
        /// indexer, which throws if a key is absent, so every key used must be in the application
        /// resources before this runs.
        /// </summary>
        private void InitializeComponent()
        {
            StackLayoutNavigation = new StackLayout();
            GridMenu = new Grid();
            LblNavigationTitle = new Label();
            TapMenuNotifications = new TapGestureRecognizer();
            FrmMenuNotification = new Frame();
            TapFrmMenuNotifications = new TapGestureRecognizer();
            LblMenuNotifications = new Label();
            TapMenuHome = new TapGestureRecognizer();
            GridLoginPage = new Grid();
            gridColumn0 = new ColumnDefinition();
            gridColumn1 = new ColumnDefinition();
            gridColumn2 = new ColumnDefinition();
            TheCarousel = new CarouselView();
            indicatorView = new IndicatorView();
            LblCardNo = new Label();
            LblCardExpiry = new Label();
            LvVouchersList = new ListView();
            TapFooterUrl = new TapGestureRecognizer();
            ImgFooterBanner = new Image();

            Visual = VisualMarker.Default;
            BackgroundColor = (Color)Application.Current.Resources["PageBackgroundColor"];

            StackLayoutNavigation.Orientation = StackOrientation.Vertical;
            StackLayoutNavigation.HorizontalOptions = LayoutOptions.CenterAndExpand;
            StackLayoutNavigation.Margin = new Thickness(0, 0, 0, 0);
            StackLayoutNavigation.Padding = new Thickness(0);
            StackLayoutNavigation.HeightRequest = Device.RuntimePlatform == Device.Android ? 35 : 45;

            GridMenu.ColumnSpacing = 0;
            GridMenu.Padding = new Thickness(0);
            GridMenu.Margin = new Thickness(0);
            GridMenu.BackgroundColor = (Color)Application.Current.Resources["NavigationBarColor"];
            GridMenu.RowDefinitions.Add(new RowDefinition { Height = Device.RuntimePlatform == Device.Android ? 35 : 45 });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

            var StackLayoutNavigationTitle = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(1),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(StackLayoutNavigationTitle, 0);
            LblNavigationTitle.Text = "";
            LblNavigationTitle.FontSize = 18;
            LblNavigationTitle.FontAttributes = FontAttributes.None;
            LblNavigationTitle.TextColor = (Color)Application.Current.Resources["NavigationBarLabelColor"];
            LblNavigationTitle.Margin = new Thickness(0, 5, 0, 0);
            LblNavigationTitle.HorizontalTextAlignment = TextAlignment.Start;
            StackLayoutNavigationTitle.Children.Add(LblNavigationTitle);
            GridMenu.Children.Add(StackLayoutNavigationTitle);

            var StackLayoutNotification = new StackLayout
            {
                Padding = new Thickness(3),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(StackLayoutNotification, 1);
            TapMenuNotifications.Tapped += TapMenuNotifications_Tapped;
            StackLayoutNotification.GestureRecognizers.Add(TapMenuNotifications);
            var LblNotificationIcon = new Label();
            LblNotificationIcon.Text = "\uEEA3";
            LblNotificationIcon.TextColor = (Color)Application.Current.Resources["NavigationBarLabelColor"];
            LblNotificationIcon.FontSize = 25;
            LblNotificationIcon.VerticalOptions = LayoutOptions.Center;
            LblNotificationIcon.HorizontalTextAlignment = TextAlignment.Start;
            LblNotificationIcon.FontFamily = (string)Application.Current.Resources["IcoFont"];
            StackLayoutNotification.Children.Add(LblNotificationIcon);
            GridMenu.Children.Add(StackLayoutNotification);

            FrmMenuNotification.IsVisible = false;
            Grid.SetColumn(FrmMenuNotification, 1);
            FrmMenuNotification.Padding = new Thickness(0);
            FrmMenuNotification.CornerRadius = 12;
            FrmMenuNotification.HeightRequest = 25;
            FrmMenuNotification.WidthRequest = 25;
            FrmMenuNotification.HasShadow = false;
            FrmMenuNotification.VerticalOptions = LayoutOptions.Start;
            FrmMenuNotification.HorizontalOptions = LayoutOptions.End;
            FrmMenuNotification.BackgroundColor = (Color)Application.Current.Resources["BadgeIconColor"];
            TapFrmMenuNotifications.Tapped += TapMenuNotifications_Tapped;
            FrmMenuNotification.GestureRecognizers.Add(TapFrmMenuNotifications);
            LblMenuNotifications.VerticalTextAlignment = TextAlignment.Center;
            LblMenuNotifications.HorizontalTextAlignment = TextAlignment.Center;
            LblMenuNotifications.Text = "";
            LblMenuNotifications.HeightRequest = 20;
            LblMenuNotifications.WidthRequest = 20;
            LblMenuNotifications.TextColor = Color.Black;
            FrmMenuNotification.Content = LblMenuNotifications;
            GridMenu.Children.Add(FrmMenuNotification);

            var StackLayoutHome = new StackLayout
            {
                Padding = new Thickness(3),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(StackLayoutHome, 2);
            TapMenuHome.Tapped += TapMenuHome_Tapped;
            StackLayoutHome.GestureRecognizers.Add(TapMenuHome);
            var LblMenuHome = new Label();
            LblMenuHome.Text = "\uEF47";
            LblMenuHome.TextColor = (Color)Application.Current.Resources["NavigationBarLabelColor"];
            LblMenuHome.FontSize = 25;
            LblMenuHome.VerticalOptions = LayoutOptions.Center;
            LblMenuHome.HorizontalTextAlignment = TextAlignment.Center;
            LblMenuHome.FontFamily = (string)Application.Current.Resources["IcoFont"];
            StackLayoutHome.Children.Add(LblMenuHome);
            GridMenu.Children.Add(StackLayoutHome);
            StackLayoutNavigation.Children.Add(GridMenu);
            NavigationPage.SetTitleView(this, StackLayoutNavigation);

            GridLoginPage.Padding = new Thickness(0);
            GridLoginPage.Margin = new Thickness(0);
            GridLoginPage.RowSpacing = 0;
            GridLoginPage.ColumnSpacing = 0;
            gridColumn0.Width = new GridLength(0);
            GridLoginPage.ColumnDefinitions.Add(gridColumn0);
            gridColumn1.Width = GridLength.Star;
            GridLoginPage.ColumnDefinitions.Add(gridColumn1);
            gridColumn2.Width = new GridLength(0);
            GridLoginPage.ColumnDefinitions.Add(gridColumn2);

            var TheContentGrid = new Grid
            {
                RowSpacing = 1,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            Grid.SetColumn(TheContentGrid, 1);
            TheContentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            TheContentGrid.RowDefinitions.Add(new RowDefinition { Height = Device.Idiom == TargetIdiom.Tablet ? 70 : 55 });

            var StackLayoutVoucherCardMain = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(StackLayoutVoucherCardMain, 0);

            var TheScollView = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };

            var TheCardGrid = new Grid
            {
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            TheCardGrid.RowDefinitions.Add(new RowDefinition { Height = Device.Idiom == TargetIdiom.Tablet ? 250 : 150 });
            TheCardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            TheCardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            Grid.SetRow(TheCarousel, 0);
            TheCarousel.Margin = new Thickness(0);
            TheCarousel.IndicatorView = indicatorView;
            TheCarousel.HorizontalOptions = LayoutOptions.FillAndExpand;
            TheCarousel.VerticalOptions = LayoutOptions.StartAndExpand;
            TheCarousel.ItemTemplate = new DataTemplate(LoadCarouselItemTemplate);
            TheCardGrid.Children.Add(TheCarousel);

            indicatorView.IndicatorColor = Color.White;
            indicatorView.SelectedIndicatorColor = (Color)Application.Current.Resources["NavigationBarColor"];
            indicatorView.HorizontalOptions = LayoutOptions.Center;
            Grid.SetRow(indicatorView, 0);
            indicatorView.Margin = new Thickness(0);
            indicatorView.Padding = new Thickness(15);
            indicatorView.VerticalOptions = LayoutOptions.End;
            TheCardGrid.Children.Add(indicatorView);

            var TheContentVoucherGrid = new Grid
            {
                RowSpacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(10, 0, 10, 0),
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(TheContentVoucherGrid, 1);
            TheContentVoucherGrid.BackgroundColor = (Color)Application.Current.Resources["NavigationBarColor"];
            TheContentVoucherGrid.HeightRequest = 35;
            TheContentVoucherGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });
            TheContentVoucherGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(112) });
            TheContentVoucherGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.50, GridUnitType.Star) });
            TheContentVoucherGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.18, GridUnitType.Star) });
            TheContentVoucherGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.32, GridUnitType.Star) });

            var LblCardMembership = new Label();
            Grid.SetColumn(LblCardMembership, 0);
            LblCardMembership.Text = "MEMBERSHIP :";
            LblCardMembership.HorizontalOptions = LayoutOptions.Start;
            LblCardMembership.VerticalOptions = LayoutOptions.Center;
            LblCardMembership.VerticalTextAlignment = TextAlignment.Center;
            LblCardMembership.HorizontalTextAlignment = TextAlignment.Start;
            LblCardMembership.TextColor = (Color)Application.Current.Resources["CardNumberTextColor"];
            LblCardMembership.FontSize = 16;
            LblCardMembership.HeightRequest = 30;
            TheContentVoucherGrid.Children.Add(LblCardMembership);

            Grid.SetColumn(LblCardNo, 1);
            LblCardNo.Text = "";
            LblCardNo.HorizontalOptions = LayoutOptions.Start;
            LblCardNo.VerticalOptions = LayoutOptions.Center;
            LblCardNo.VerticalTextAlignment = TextAlignment.Center;
            LblCardNo.HorizontalTextAlignment = TextAlignment.Start;
            LblCardNo.TextColor = (Color)Application.Current.Resources["CardNumberTextColor"];
            LblCardNo.FontSize = 18;
            LblCardNo.HeightRequest = 30;
            TheContentVoucherGrid.Children.Add(LblCardNo);

            var LblCardText = new Label();
            Grid.SetColumn(LblCardText, 2);
            LblCardText.Text = "VALID TILL";
            LblCardText.TextColor = (Color)Application.Current.Resources["CardNumberTextColor"];
            LblCardText.FontAttributes = FontAttributes.Bold;
            LblCardText.FontSize = 10;
            LblCardText.LineBreakMode = LineBreakMode.WordWrap;
            LblCardText.HorizontalOptions = LayoutOptions.End;
            LblCardText.HorizontalTextAlignment = TextAlignment.End;
            LblCardText.VerticalTextAlignment = TextAlignment.Center;
            LblCardText.HeightRequest = 30;
            LblCardText.WidthRequest = 30;
            TheContentVoucherGrid.Children.Add(LblCardText);

            Grid.SetColumn(LblCardExpiry, 3);
            LblCardExpiry.Text = "";
            LblCardExpiry.TextColor = (Color)Application.Current.Resources["CardNumberTextColor"];
            LblCardExpiry.VerticalOptions = LayoutOptions.Fill;
            LblCardExpiry.HorizontalOptions = LayoutOptions.End;
            LblCardExpiry.HorizontalTextAlignment = TextAlignment.End;
            LblCardExpiry.VerticalTextAlignment = TextAlignment.Center;
            LblCardExpiry.FontSize = 18;
            LblCardExpiry.HeightRequest = 30;
            LblCardExpiry.WidthRequest = 85;
            TheContentVoucherGrid.Children.Add(LblCardExpiry);
            TheCardGrid.Children.Add(TheContentVoucherGrid);

            var StackLayoutVouchers = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(StackLayoutVouchers, 2);
            LvVouchersList.ItemSelected += LvVouchersList_ItemSelected;
            LvVouchersList.SeparatorVisibility = SeparatorVisibility.None;
            LvVouchersList.RowHeight = Device.Idiom == TargetIdiom.Tablet ? 180 : 150;
            LvVouchersList.Margin = new Thickness(0);
            LvVouchersList.ItemTemplate = new DataTemplate(LoadVoucherItemTemplate);
            StackLayoutVouchers.Children.Add(LvVouchersList);
            TheCardGrid.Children.Add(StackLayoutVouchers);

            TheScollView.Content = TheCardGrid;
            StackLayoutVoucherCardMain.Children.Add(TheScollView);
            TheContentGrid.Children.Add(StackLayoutVoucherCardMain);

            var StackLayoutFooter = new StackLayout
            {
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(StackLayoutFooter, 1);
            var GridFooter = new Grid
            {
                Padding = new Thickness(0),
                Margin = new Thickness(1, 0, 1, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            GridFooter.BackgroundColor = (Color)Application.Current.Resources["PageFooterBarColor"];
            GridFooter.GestureRecognizers.Add(TapFooterUrl);
            var StackLayoutFooterBanner = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            ImgFooterBanner.IsAnimationPlaying = true;
            ImgFooterBanner.Style = (Style)Application.Current.Resources["DashboardImgFooterBanner"];
            StackLayoutFooterBanner.Children.Add(ImgFooterBanner);
            GridFooter.Children.Add(StackLayoutFooterBanner);
            StackLayoutFooter.Children.Add(GridFooter);
            TheContentGrid.Children.Add(StackLayoutFooter);

            GridLoginPage.Children.Add(TheContentGrid);
            Content = GridLoginPage;
        }

        /// <summary>
        /// Called by the carousel's DataTemplate for each item; it builds a fresh banner template
        /// and materializes its content, so each item gets its own view.
        /// </summary>
        private object LoadCarouselItemTemplate()
        {
            return CreateTopBannerTemplate().CreateContent();
        }

        private object LoadVoucherItemTemplate()
        {
            // A new RedemptionCellTemplate per call yields a separate ViewCell for every list row.
            return new RedemptionCellTemplate().LoadDataTemplate();
        }

        private DataTemplate CreateTopBannerTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                // The placeholder shows until the bound URL loads, and DownsampleToViewSize
                // decodes the image at the size of the view.
                var image = new CachedImage
                {
                    LoadingPlaceholder = "Banner.jpg",
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0),
                    DownsampleToViewSize = true
                };
                image.SetBinding(CachedImage.SourceProperty, "TopBannerURL");

                // These heights match row 0 of the card grid (150 or 250). An idiom that is
                // neither phone nor tablet sets no height here, while that row then uses 150.
                if (Device.Idiom == TargetIdiom.Phone)
                {
                    image.HeightRequest = 150;
                }
                else if (Device.Idiom == TargetIdiom.Tablet)
                {
                    image.HeightRequest = 250;
                }

                layout.Children.Add(image);
                return layout;
            });
        }

        private sealed partial class RedemptionCellTemplate
        {
            internal object LoadDataTemplate()
            {
                // FindResource yields null for a missing key, and a null Style leaves the labels
                // with default styling.
                var labelStyle = (Style)FindResource("LabelVouchersList");
                // The implicit conversion to double picks the value for the current idiom: 75 on a
                // phone, 100 on a tablet.
                var imageHeight = new OnIdiom<double> { Phone = 75, Tablet = 100 };

                var frame = new Frame
                {
                    IsVisible = true,
                    CornerRadius = 0f,
                    Margin = new Thickness(4, 4, 4, 9),
                    Padding = new Thickness(1),
                    HasShadow = true,
                    BackgroundColor = (Color)FindResource("FrameVoucherBackgroundColor")
                };

                var grid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 1,
                    Margin = new Thickness(0, 2, 0, 4)
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = 20 });
                // On a phone the four rows total 20 + 75 + 15 + 20 = 130, plus three 1-unit row
                // gaps.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength((double)imageHeight) });
                grid.RowDefinitions.Add(new RowDefinition { Height = 15 });
                grid.RowDefinitions.Add(new RowDefinition { Height = 20 });
                // The two fixed columns take 85 and 80 and the two star columns split the rest
                // equally; at width 360 each gets (360 - 85 - 80) / 2 = 97.5.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 85 });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 80 });

                var redemptionCaption = new Label
                {
                    Text = "Redemption :",
                    Style = labelStyle,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Padding = new Thickness(5, 0, 5, 0)
                };
                // Grid.Children.Add takes the column first, then the row.
                grid.Children.Add(redemptionCaption, 0, 0);

                var redemptionNumber = new Label
                {
                    FontSize = 14,
                    Style = labelStyle,
                    HorizontalOptions = LayoutOptions.Start,
                    Padding = new Thickness(0)
                };
                redemptionNumber.SetBinding(Label.TextProperty, "RedemptionNumber");
                grid.Children.Add(redemptionNumber, 1, 0);

                var statusCaption = new Label
                {
                    Text = "Status :",
                    Style = labelStyle,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Padding = new Thickness(5, 0, 5, 0)
                };
                grid.Children.Add(statusCaption, 2, 0);

                var redemptionStatus = new Label
                {
                    FontSize = 14,
                    Style = labelStyle,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Padding = new Thickness(0, 0, 5, 0)
                };
                redemptionStatus.SetBinding(Label.TextProperty, "RedemptionStatus");
                grid.Children.Add(redemptionStatus, 3, 0);

                var voucherImage = new CachedImage
                {
                    LoadingPlaceholder = ImageSource.FromFile("eVoucher.jpg"),
                    Aspect = Aspect.Fill,
                    HeightRequest = imageHeight,
                    DownsampleToViewSize = true
                };
                voucherImage.SetBinding(CachedImage.SourceProperty, "VoucherImgURL");
                grid.Children.Add(voucherImage, 0, 1);
                // The voucher image spans all four columns of row 1.
                Grid.SetColumnSpan(voucherImage, 4);

                // The caption and voucher number share one horizontal stack so the number follows
                // right after the caption rather than sitting at a column boundary.
                var voucherPanel = new StackLayout
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                voucherPanel.Children.Add(new Label
                {
                    Text = "Voucher :",
                    Style = labelStyle,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Padding = new Thickness(5, 0, 5, 0)
                });
                var voucherNumber = new Label
                {
                    FontSize = 14,
                    Style = labelStyle,
                    HorizontalOptions = LayoutOptions.Start,
                    Padding = new Thickness(0)
                };
                voucherNumber.SetBinding(Label.TextProperty, "VoucherNumber");
                voucherPanel.Children.Add(voucherNumber);
                grid.Children.Add(voucherPanel, 0, 2);
                // The span over columns 0 and 1 leaves columns 2 and 3 of row 2 for the expiry
                // caption and value.
                Grid.SetColumnSpan(voucherPanel, 2);

                var validTillCaption = new Label
                {
                    Text = "Valid Till :",
                    Style = labelStyle,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Padding = new Thickness(5, 0, 5, 0)
                };
                grid.Children.Add(validTillCaption, 2, 2);

                var voucherExpiry = new Label
                {
                    Style = labelStyle,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Padding = new Thickness(0, 0, 5, 0)
                };
                voucherExpiry.SetBinding(Label.TextProperty, "VoucherExpiry");
                grid.Children.Add(voucherExpiry, 3, 2);

                var termsNote = new Label
                {
                    Text = "* T & C Applicable",
                    Style = labelStyle,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Padding = new Thickness(5, 0, 5, 0)
                };
                grid.Children.Add(termsNote, 0, 3);
                Grid.SetColumnSpan(termsNote, 2);

                var transactionDateCaption = new Label
                {
                    Text = "Trans. Dt :",
                    Style = labelStyle,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Padding = new Thickness(5, 0, 5, 0)
                };
                grid.Children.Add(transactionDateCaption, 2, 3);

                var redeemedDate = new Label
                {
                    Style = labelStyle,
                    HorizontalOptions = LayoutOptions.Center,
                    Padding = new Thickness(0, 0, 5, 0)
                };
                redeemedDate.SetBinding(Label.TextProperty, "RedeemedDate");
                grid.Children.Add(redeemedDate, 3, 3);

                frame.Content = grid;
                // A ListView item template must produce a Cell, so the frame and grid are wrapped
                // in a ViewCell.
                return new ViewCell { View = frame };
            }

            /// <summary>
            /// Unlike the indexer used in InitializeComponent, this returns null rather than
            /// throwing when the application, its resources or the key is absent.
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
