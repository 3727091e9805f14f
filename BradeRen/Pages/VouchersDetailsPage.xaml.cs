/*
 * Shows one member voucher. InitializeComponent builds the navigation bar, card bar, voucher
 * frame, terms web view and footer buttons in code. SetPageUI then centres the content on wide
 * tablets, and ViewVoucherDetailData asks ApiService for the voucher and fills those controls.
 * Only the first member card and the first voucher of the first returned object are shown. That
 * returned object is kept in a field and passed to the transfer and redeem pages when their
 * buttons are clicked, while the header taps open notifications or reset the app to the home page.
 */
using BradeRen.Models;
using BradeRen.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VouchersDetailsPage : ContentPage
    {
        /// <summary>
        /// Set only after a successful load, and passed unchanged to the transfer and redeem pages.
        /// </summary>
        MemberViewVoucherReturnObject viewVoucherReturnObject;
        Models.MembershipCard memberCard;
        Models.MemberViewVouchersList selectedVoucher;

        ApiService apiSerivce = new ApiService();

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
        private Label LblCardNo;
        private Label LblCardExpiry;
        private Label LblVoucherNumber;
        private Label LblVoucherValidTill;
        private Image ImgVoucher;
        private Label LblVoucherStatus;
        private WebView WebViewVoucherDetails;
        private Button BtnTransfer;
        private Button BtnRedeem;

        public VouchersDetailsPage(MemberViewVoucherPara vouchersDetailsPagePara)
        {
            // The controls must exist before SetPageUI and the data load use these fields.
            // ViewVoucherDetailData is async void, so the constructor returns before the voucher
            // arrives and the labels fill in later.
            InitializeComponent();
            SetPageUI();
            ViewVoucherDetailData(vouchersDetailsPagePara);
        }

        private void SetPageUI()
        {
            // Only tablets wider than 720 get a fixed middle column. For example, a width of 1024
            // leaves 304, split as 152 on each star side. Otherwise the side columns keep width 0
            // and the middle column fills the page.
            if (Device.Idiom == TargetIdiom.Tablet && Helpers.GlobalVar.GlobalDevideScreenWidth > 720)
            {
                StackLayoutNavigation.WidthRequest = 720;

                gridColumn0.Width = new GridLength(1, GridUnitType.Star);
                gridColumn1.Width = new GridLength(720);
                gridColumn2.Width = new GridLength(1, GridUnitType.Star);
            }
        }

        /// <summary>
        /// A null response, a status other than 200, or an empty list each show an alert and
        /// return, leaving the controls blank. Exceptions show a message through ValidationHelper
        /// instead of an alert.
        /// </summary>
        private async void ViewVoucherDetailData(MemberViewVoucherPara vouchersDetailsPagePara)
        {
            try
            {
                MemberViewVoucher memberViewVoucher = await apiSerivce.GetVoucherDetails(vouchersDetailsPagePara);

                if (memberViewVoucher == null)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                    return;
                }

                if (memberViewVoucher.StatusCode != 200)
                {
                    await DisplayAlert("Oops!", memberViewVoucher.ErrorMessage, "Close");
                    return;
                }

                List<MemberViewVoucherReturnObject> memberViewVoucherReturnObject = memberViewVoucher.ReturnObject;

                if (memberViewVoucherReturnObject == null || memberViewVoucherReturnObject.Count == 0)
                {
                    await DisplayAlert("Oops!", "Data Not Found", "Close");
                    return;
                }

                viewVoucherReturnObject = memberViewVoucherReturnObject.FirstOrDefault();
                // Null titles become empty strings, so the label never receives null.
                LblNavigationTitle.Text = viewVoucherReturnObject.ScreenTitle ?? "";

                List<MembershipCard> memberCards = viewVoucherReturnObject.MemberCards?.ToList();
                List<MemberViewVouchersList> memberViewVouchersList = viewVoucherReturnObject.VoucherDetails?.ToList();

                if (memberCards != null && memberCards.Count > 0)
                {
                    memberCard = memberCards.FirstOrDefault();

                    LblCardNo.Text = memberCard.CardNo ?? "";
                    LblCardExpiry.Text = memberCard.CardExpiry ?? "";

                    // The badge is hidden for "0" or "". Any other value, such as "3", shows the
                    // frame with that text.
                    if (memberCard.NewMessages == "0" || memberCard.NewMessages == "")
                    {
                        FrmMenuNotification.IsVisible = false;
                    }
                    else
                    {
                        FrmMenuNotification.IsVisible = true;
                        LblMenuNotifications.Text = memberCard.NewMessages;
                    }
                }

                if (memberViewVouchersList != null && memberViewVouchersList.Count > 0)
                {
                    selectedVoucher = memberViewVouchersList.FirstOrDefault();

                    LblVoucherNumber.Text = selectedVoucher.VoucherNumber ?? "";
                    LblVoucherValidTill.Text = selectedVoucher.VoucherValidTill ?? "";
                    LblVoucherStatus.Text = selectedVoucher.VoucherStatus ?? "";
                    ImgVoucher.Source = selectedVoucher.VoucherImgURL ?? "";
                    // The flag is a string compared exactly, so only "True" shows the transfer
                    // button. "true" or null hides it.
                    if (selectedVoucher.Istransferable == "True")
                    {
                        BtnTransfer.IsVisible = true;
                    }
                    else
                    {
                        BtnTransfer.IsVisible = false;
                    }

                    HtmlWebViewSource htmlWebViewSource = new HtmlWebViewSource();
                    // The terms come from the response as HTML and are rendered directly by the
                    // web view.
                    htmlWebViewSource.Html = selectedVoucher.VoucherTChtml;
                    WebViewVoucherDetails.Source = htmlWebViewSource;
                }
            }
            catch (ArgumentNullException)
            {
                Helpers.ValidationHelper.ShowErrorMsg("Connection Failed");
            }
            catch (Exception)
            {
                Helpers.ValidationHelper.ShowErrorMsg("Connection Failed");
            }
        }

        private void BtnTransfer_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new VoucherTransferPage(viewVoucherReturnObject));
        }

        private void BtnRedeem_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new VoucherRedeemPage(viewVoucherReturnObject));
        }

        private void TapMenuNotifications_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new NotificationsListPage(Helpers.GlobalVar.GlobalUserCardID));
        }

        private void TapMenuHome_Tapped(object sender, EventArgs e)
        {
            // Clears the selected card, then replaces the whole root with a new master page, so
            // the current navigation stack is dropped rather than popped.
            Helpers.GlobalVar.GlobalUserCardID = null;
            MasterPage mainPage = new MasterPage();
            Application.Current.MainPage = mainPage;
            mainPage.Detail = new NavigationPage(new HomePage());
        }

        //---------------------------------------------------------------------------------------------
        private static T GetStaticResource<T>(string key)
        {
            object value = Application.Current.Resources[key];
            // Resources defined per platform arrive as OnPlatform<T>, whose implicit conversion
            // yields the current platform's value. Any other resource is cast directly and throws
            // if its type differs.
            if (value is OnPlatform<T> platformValue)
                return platformValue;
            return (T)value;
        }
        //---------------------------------------------------------------------------------------------
        private void InitializeComponent()
        {
            Visual = VisualMarker.Default;
            BackgroundColor = GetStaticResource<Color>("EntryPageBackgroundColor");

            double navigationBarHeight = Device.RuntimePlatform == Device.Android ? 35 : 45;
            double voucherAreaHeight = Device.Idiom == TargetIdiom.Tablet ? 150 : 130;
            double voucherImageHeight = Device.Idiom == TargetIdiom.Tablet ? 100 : 75;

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
                Margin = new Thickness(0),
                BackgroundColor = GetStaticResource<Color>("NavigationBarColor")
            };
            GridMenu.RowDefinitions.Add(new RowDefinition { Height = navigationBarHeight });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = 50 });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });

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
                TextColor = GetStaticResource<Color>("NavigationBarLabelColor"),
                Margin = new Thickness(0, 5, 0, 0),
                HorizontalTextAlignment = TextAlignment.Start
            };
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
            notificationsLayout.Children.Add(new Label
            {
                Text = "\uEEA3",
                TextColor = GetStaticResource<Color>("NavigationBarLabelColor"),
                FontSize = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                FontFamily = GetStaticResource<string>("IcoFont")
            });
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
                HorizontalOptions = LayoutOptions.End,
                BackgroundColor = GetStaticResource<Color>("BadgeIconColor")
            };
            Grid.SetColumn(FrmMenuNotification, 1);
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
            homeLayout.Children.Add(new Label
            {
                Text = "\uEF47",
                TextColor = GetStaticResource<Color>("NavigationBarLabelColor"),
                FontSize = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = GetStaticResource<string>("IcoFont")
            });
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
            gridColumn0 = new ColumnDefinition { Width = 0 };
            gridColumn1 = new ColumnDefinition { Width = GridLength.Star };
            gridColumn2 = new ColumnDefinition { Width = 0 };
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
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = 40 });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = voucherAreaHeight });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = 50 });

            // Card bar
            var cardGrid = new Grid
            {
                RowSpacing = 0,
                Margin = new Thickness(0, 2, 0, 2),
                Padding = new Thickness(10, 0, 10, 0),
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = GetStaticResource<Color>("NavigationBarColor"),
                HeightRequest = 35
            };
            Grid.SetRow(cardGrid, 0);
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = 35 });
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 112 });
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
                TextColor = GetStaticResource<Color>("CardNumberTextColor"),
                FontSize = 16,
                HeightRequest = 30
            };
            Grid.SetColumn(membershipLabel, 0);
            cardGrid.Children.Add(membershipLabel);

            LblCardNo = new Label
            {
                Text = "",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = GetStaticResource<Color>("CardNumberTextColor"),
                FontSize = 18,
                HeightRequest = 30
            };
            Grid.SetColumn(LblCardNo, 1);
            cardGrid.Children.Add(LblCardNo);

            var validTillCaption = new Label
            {
                Text = "VALID TILL",
                TextColor = GetStaticResource<Color>("CardNumberTextColor"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 10,
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                HeightRequest = 30,
                WidthRequest = 30
            };
            Grid.SetColumn(validTillCaption, 2);
            cardGrid.Children.Add(validTillCaption);

            LblCardExpiry = new Label
            {
                Text = "",
                TextColor = GetStaticResource<Color>("CardNumberTextColor"),
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 18,
                HeightRequest = 30,
                WidthRequest = 85
            };
            Grid.SetColumn(LblCardExpiry, 3);
            cardGrid.Children.Add(LblCardExpiry);

            contentGrid.Children.Add(cardGrid);

            // Voucher
            var voucherLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = voucherAreaHeight,
                BackgroundColor = GetStaticResource<Color>("PageBackgroundColor")
            };
            Grid.SetRow(voucherLayout, 1);

            var voucherFrame = new Frame
            {
                IsVisible = true,
                CornerRadius = 0,
                Margin = new Thickness(4, 0, 4, 9),
                Padding = new Thickness(1),
                HasShadow = true,
                BackgroundColor = GetStaticResource<Color>("FrameVoucherBackgroundColor")
            };

            var voucherGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 1,
                Margin = new Thickness(0, 2, 0, 4)
            };
            voucherGrid.RowDefinitions.Add(new RowDefinition { Height = voucherImageHeight });
            voucherGrid.RowDefinitions.Add(new RowDefinition { Height = 15 });
            voucherGrid.RowDefinitions.Add(new RowDefinition { Height = 20 });
            voucherGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 65 });
            voucherGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            voucherGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            voucherGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 80 });

            var voucherCaption = new Label
            {
                Text = "Voucher :",
                Style = GetStaticResource<Style>("LabelVouchersList"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(5, 0, 5, 0)
            };
            Grid.SetRow(voucherCaption, 1);
            Grid.SetColumn(voucherCaption, 0);
            voucherGrid.Children.Add(voucherCaption);

            LblVoucherNumber = new Label
            {
                FontSize = 14,
                Text = "",
                Style = GetStaticResource<Style>("LabelVouchersList"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Padding = new Thickness(0)
            };
            Grid.SetRow(LblVoucherNumber, 1);
            Grid.SetColumn(LblVoucherNumber, 1);
            voucherGrid.Children.Add(LblVoucherNumber);

            var validTillLabel = new Label
            {
                Text = "Valid Till :",
                Style = GetStaticResource<Style>("LabelVouchersList"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(5, 0, 5, 0)
            };
            Grid.SetRow(validTillLabel, 1);
            Grid.SetColumn(validTillLabel, 2);
            voucherGrid.Children.Add(validTillLabel);

            LblVoucherValidTill = new Label
            {
                Text = "",
                Style = GetStaticResource<Style>("LabelVouchersList"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Padding = new Thickness(0, 0, 5, 0)
            };
            Grid.SetRow(LblVoucherValidTill, 1);
            Grid.SetColumn(LblVoucherValidTill, 3);
            voucherGrid.Children.Add(LblVoucherValidTill);

            ImgVoucher = new Image
            {
                Aspect = Aspect.Fill,
                HeightRequest = voucherImageHeight,
                Margin = new Thickness(0, 0, 0, 0)
            };
            Grid.SetRow(ImgVoucher, 0);
            Grid.SetColumn(ImgVoucher, 0);
            Grid.SetColumnSpan(ImgVoucher, 4);
            voucherGrid.Children.Add(ImgVoucher);

            var termsLabel = new Label
            {
                Text = "* T & C Applicable",
                Style = GetStaticResource<Style>("LabelVouchersList"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(5, 0, 5, 0)
            };
            Grid.SetRow(termsLabel, 2);
            Grid.SetColumn(termsLabel, 0);
            Grid.SetColumnSpan(termsLabel, 2);
            voucherGrid.Children.Add(termsLabel);

            var statusCaption = new Label
            {
                Text = "Status :",
                Style = GetStaticResource<Style>("LabelVouchersList"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Padding = new Thickness(5, 0, 5, 0)
            };
            Grid.SetRow(statusCaption, 2);
            Grid.SetColumn(statusCaption, 2);
            voucherGrid.Children.Add(statusCaption);

            LblVoucherStatus = new Label
            {
                Text = "",
                Style = GetStaticResource<Style>("LabelVouchersList"),
                HorizontalOptions = LayoutOptions.Center,
                Padding = new Thickness(0, 0, 5, 0)
            };
            Grid.SetRow(LblVoucherStatus, 2);
            Grid.SetColumn(LblVoucherStatus, 3);
            voucherGrid.Children.Add(LblVoucherStatus);

            voucherFrame.Content = voucherGrid;
            voucherLayout.Children.Add(voucherFrame);
            contentGrid.Children.Add(voucherLayout);

            // Terms and conditions
            WebViewVoucherDetails = new WebView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(4, 0, 4, 0)
            };
            Grid.SetRow(WebViewVoucherDetails, 2);
            contentGrid.Children.Add(WebViewVoucherDetails);

            // Footer buttons
            var footerLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(footerLayout, 3);

            var footerFrame = new Frame
            {
                CornerRadius = 0,
                Margin = new Thickness(0, 4, 0, 0),
                Padding = new Thickness(0),
                HasShadow = true
            };

            var footerGrid = new Grid
            {
                ColumnSpacing = 1,
                Padding = new Thickness(1),
                Margin = new Thickness(1)
            };
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            BtnTransfer = new Button
            {
                CornerRadius = 0,
                Margin = new Thickness(10, 0, 10, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Fill,
                Text = "TRANSFER",
                BackgroundColor = GetStaticResource<Color>("PageFooterBarColor"),
                IsVisible = false
            };
            BtnTransfer.Clicked += BtnTransfer_Clicked;
            Grid.SetColumn(BtnTransfer, 0);
            footerGrid.Children.Add(BtnTransfer);

            BtnRedeem = new Button
            {
                CornerRadius = 0,
                Margin = new Thickness(10, 0, 10, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Fill,
                Text = "REDEEM",
                BackgroundColor = GetStaticResource<Color>("PageFooterBarColor")
            };
            BtnRedeem.Clicked += BtnRedeem_Clicked;
            Grid.SetColumn(BtnRedeem, 1);
            footerGrid.Children.Add(BtnRedeem);

            footerFrame.Content = footerGrid;
            footerLayout.Children.Add(footerFrame);
            contentGrid.Children.Add(footerLayout);

            GridLoginPage.Children.Add(contentGrid);
            Content = GridLoginPage;
        }
    }
}
