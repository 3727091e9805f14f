using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BradeRen.Pages;
using BradeRen.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VouchersDetailsPage : ContentPage
    {
        public double WidthIs = 240;
        public double HeightIs = 170;
        public double CenterXIs = 0.5;
        public double CenterYIs = 0.5;
        public double DurationIs = 300;

        public double WidthXandYIs = 160;


        string LanguageIs = "EN";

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

        public VouchersDetailsPage()
        {
            InitializeComponent();
        }
        //---------------------------------------------------------------------------------------------
        private static T GetStaticResource<T>(string key)
        {
            object value = Application.Current.Resources[key];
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
        //---------------------------------------------------------------------------------------------
        async protected override void OnAppearing()
        {
            try
            {
                Functions.ShowLoader();

                string Card = Functions.GetCurrntCardNo();
                var obj = new APICalls();
                List<Vouchers> list = await obj.GetVouchersList(Card);

                string VouchersNo = Functions.GetCurrntVoucherNo();
                if (list.Count > 0)
                {
                    string CurrentImg = "";
                    string CurrentTransferOption = "", CurrentRedeemeOption = "", Voucher_Status = "";
                    string CurrentVoucherNo = "", CurrentValidTill = "", CurrentTitleTC = "";
                    string CurrentTitleTCAR = "", CurrentTC_URL = "", CurrentTC_URL_AR = "";

                    foreach (Vouchers V in list)
                    {
                        if (VouchersNo == V.voucher_Number)
                        {
                            CurrentVoucherNo = V.voucher_Number;
                            CurrentValidTill = V.valid_Till;
                            CurrentTransferOption = V.vouchers_Transfer;
                            CurrentRedeemeOption = V.vouchers_Redeem;
                            Voucher_Status = V.voucher_Status.ToUpper();
                            CurrentImg = V.img;
                            CurrentTitleTC = V.title_TC;
                            CurrentTitleTCAR = V.title_TC_AR;
                            CurrentTC_URL = V.tC_URL;
                            CurrentTC_URL_AR = V.tC_URL_AR;
                            break;
                        }
                    }

                    string previwUrl = Constants.Image_Url + CurrentImg;
                    var img = System.Drawing.Image.FromStream(Functions.GetStreamFromUrlAsync(previwUrl).Result);
                    var w = img.Width;
                    var h = img.Height;

                    double woi = WidthIs;
                    double hoi = (woi * h) / w;

                    LblVoucherNumber.Text = CurrentVoucherNo;
                    double l = CurrentVoucherNo.Length;

                    if (l <= 16)
                        LblVoucherNumber.FontSize = 14;
                    else if (l <= 18)
                        LblVoucherNumber.FontSize = 13;
                    else if (l <= 20)
                        LblVoucherNumber.FontSize = 12;
                    else if (l <= 22)
                        LblVoucherNumber.FontSize = 11;
                    else if (l <= 24)
                        LblVoucherNumber.FontSize = 10;
                    else if (l <= 26)
                        LblVoucherNumber.FontSize = 9;
                    else if (l <= 28)
                        LblVoucherNumber.FontSize = 8;

                    LblVoucherValidTill.Text = CurrentValidTill;
                    LblCardNo.Text = Card;

                    string NewFullCardNo = Card;
                    var arrPrintCardNo = NewFullCardNo.Split('|');
                    string finalPrintCardNo = "";
                    for (int a = 0; a < arrPrintCardNo.Length; a++)
                    {
                        finalPrintCardNo = finalPrintCardNo + "\n" + arrPrintCardNo[a];
                    }
                    LblCardNo.Text = finalPrintCardNo.Trim();

                    if(! Functions.IsEnglish())
                    {
                        CurrentTitleTC = CurrentTitleTCAR;
                        CurrentTC_URL = CurrentTC_URL_AR;
                    }

                    UrlWebViewSource source = new UrlWebViewSource();
                    source.Url = CurrentTC_URL;
                    WebViewVoucherDetails.Source = source;

                    ImgVoucher.Source = CurrentImg;
                    ImgVoucher.HeightRequest = hoi;

                    LblVoucherStatus.Text = Voucher_Status;
                    BtnRedeem.IsVisible = false;
                    BtnTransfer.IsVisible = false;

                    if (Voucher_Status == "GREEN" || Voucher_Status == "AVAILABLE" || Voucher_Status == "DÉTENU")
                    {
                        if (CurrentTransferOption != "N" && CurrentTransferOption != "n")
                            BtnTransfer.IsVisible = true;
                        if (CurrentRedeemeOption != "N" && CurrentRedeemeOption != "n")
                            BtnRedeem.IsVisible = true;
                    }
                }

                Functions.HideLoader();
            }
            catch (Exception JP)
            {
                await Navigation.PushAsync(new LoginPage());
                Functions.HideLoader();
            }
        }
        //---------------------------------------------------------------------------------------------
        async public void BtnTransfer_Clicked(object sender, EventArgs e)
        {
            try
            {
                Functions.ShowLoader();

                string Card = Functions.GetCurrntCardNo();
                string VNO = Functions.GetCurrntVoucherNo();

                Transfer_Voucher obj = new Transfer_Voucher();
                obj.Token = Functions.GetMyToken();
                obj.Card_Number = Card;
                obj.Voucher_Number = VNO;
                obj.Access_Token = ConstantsElnetix.Access_Token;
                obj.Advancedtag = "";
                obj.Imagedidtag = "";
                try
                {
                    obj.Transfer_Token = Preferences.Get("FCMToken", "");
                }
                catch
                {
                    obj.Transfer_Token = "";
                }
                obj.Userid = Card;
                obj.UDID = Functions.GetUDID();

                AccountPage.touchstart = 0;
                AccountPage.touchend = 0;

                APICalls Restobj = new APICalls();

                bool isSuccess = await Restobj.TransferVoucher(obj);
                string MessageIdEn = "", MessageIdAr = "";

                if (isSuccess)
                {
                    MessageIdEn = "Voucher successfuly transfered";
                    MessageIdAr = "تم تحويل القسيمة بنجاح";

                var vourchers = await LoadVouchers();
                    if (vourchers.Count <= 0)
                    {
                        Functions.SetVouchersModified(VNO);
                        vourchers = await LoadVouchers();
                    }
                }
                else
                {
                    MessageIdEn = "Failed to transfer.";
                    MessageIdAr = "فشل نقل القسيمة.";
                }

                Functions.HideLoader();
                bool isEN = Functions.IsEnglish();

                if (isEN)
                {
                    await DisplayAlert("Voucher Transfer:", MessageIdEn, "OK");
                }
                else
                {
                    await DisplayAlert(MessageIdAr, "تحويل القسيمة:", "نعم");
                }
            }
            catch (Exception err)
            {
                await DisplayAlert("คำเตือน: ", "" + err.Message, "OK");
            }
            finally
            {
                Functions.HideLoader();
            }
        }
        //---------------------------------------------------------------------------------------------
        async public Task<List<Vouchers>> LoadVouchers()
        {
			string Card = Functions.GetCurrntCardNo();
			var obj = new APICalls();
			List<Vouchers> list = await obj.GetVouchersList(Card);
            return list;
        }
        //---------------------------------------------------------------------------------------------
        async public void BtnRedeem_Clicked(object sender, EventArgs e)
        {
            try
            {
                Functions.ShowLoader();

                string Card = Functions.GetCurrntCardNo();
                string VNO = Functions.GetCurrntVoucherNo();
                APICalls Restobj = new APICalls();

                bool isSuccess = await Restobj.Redeem_Voucher(VNO, Card);
                string MessageIdEn = "", MessageIdAr = "";
                if (isSuccess)
                {
                    MessageIdEn = "Voucher successfuly Redeemed";
                    MessageIdAr = "تم استرداد القسيمة بنجاح";

					var vourchers = await LoadVouchers();
					if (vourchers.Count <= 0)
                    {
                        Functions.SetVouchersModified(VNO);
                        vourchers = await LoadVouchers();
                    }
                }
                else
                {
                    MessageIdEn = "Failed to redeem.";
                    MessageIdAr = "فشل استرداد القسيمة.";
                }
                Functions.HideLoader();
                bool isEN = Functions.IsEnglish();

                if (isEN)
                {
                    await DisplayAlert("Voucher Redeem:", MessageIdEn, "OK");
                }
                else
                {
                    await DisplayAlert(MessageIdAr, "استرداد القسيمة:", "نعم");
                }
            }
            catch (Exception err)
            {
                await DisplayAlert("คำเตือน: ", "" + err.Message, "OK");
            }
            finally
            {
                Functions.HideLoader();
            }
        }
        //---------------------------------------------------------------------------------------------
        private void TapMenuHome_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new VouchersMenuPage());
        }
        //---------------------------------------------------------------------------------------------
        private void TapMenuNotifications_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new NotificationsPage());
        }
        //---------------------------------------------------------------------------------------------
    }
}
