/*
 * Shows the first membership card and first voucher from a view-voucher result, collects a guest
 * name and mobile number, and posts a transfer request. The constructor builds every control in
 * code, widens the layout for tablets, and then fills labels and the request object from the
 * result. That order matters because DisplayVoucherDetailData writes into controls that exist only
 * after InitializeComponent. On success the transfer handler replaces the app's main page with a
 * new MasterPage showing CardDashbordPage, and GlobalVar carries the selected card ID between
 * pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BradeRen.Models;
using BradeRen.Services;
using BradeRen.Helpers;
using Xamarin.Essentials;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VoucherTransferPage : ContentPage
    {
        ApiService apiSerivce = new ApiService();
        /// <summary>
        /// Request object filled in two stages that share this instance: device, token, user, card
        /// and voucher fields in DisplayVoucherDetailData, and guest fields in BtnTransfer_Clicked
        /// just before posting.
        /// </summary>
        MemberVouchertransferPara vouchertransferPagePara = new MemberVouchertransferPara();

        private StackLayout StackLayoutNavigation;
        private Grid GridMenu;
        private Label LblNavigationTitle;
        private TapGestureRecognizer TapMenuNotifications;
        private Frame FrmMenuNotification;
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
        private Entry EntGuestName;
        private Label LblEntGuestNameError;
        private Entry EntGuestMobile;
        private Label LblEntGuestMobileError;
        private Button BtnCancel;
        private Button BtnTransfer;


        public VoucherTransferPage(MemberViewVoucherReturnObject returnObject)
        {
            InitializeComponent();
            SetPageUI();

            DisplayVoucherDetailData(returnObject);
        }

        void SetPageUI()
        {
            // Only tablets wider than 720 get a fixed 720-wide centre column with star side
            // columns; otherwise the side columns keep width 0, so content fills the screen. At
            // width 1024, each side column gets (1024 - 720) / 2 = 152.
            if (Device.Idiom == TargetIdiom.Tablet && GlobalVar.GlobalDevideScreenWidth > 720)
            {
                this.StackLayoutNavigation.WidthRequest = 720;

                gridColumn0.Width = new GridLength(1, GridUnitType.Star);
                gridColumn1.Width = new GridLength(720);
                gridColumn2.Width = new GridLength(1, GridUnitType.Star);
            }
        }

        void DisplayVoucherDetailData(MemberViewVoucherReturnObject viewVoucherReturnObject)
        {

            this.LblNavigationTitle.Text = "VOUCHER TRANSFER";
            // Expects at least one card and one voucher in the result; only the first of each is
            // shown and sent.
            List<MembershipCard> _memberCards = viewVoucherReturnObject.MemberCards.ToList();
            List<MemberViewVouchersList> _viewVouchersList = viewVoucherReturnObject.VoucherDetails.ToList();
            MembershipCard _temmembershipCard = (_memberCards).FirstOrDefault();

            this.LblCardNo.Text = _temmembershipCard.CardNo ?? "";
            this.LblCardExpiry.Text = _temmembershipCard.CardExpiry ?? "";

            // The badge is hidden for "0" or an empty string; any other text, such as "3", is
            // shown unchanged as the count.
            if (_temmembershipCard.NewMessages == "0" || _temmembershipCard.NewMessages == "")
            {
                this.FrmMenuNotification.IsVisible = false;
            }
            else
            {
                this.FrmMenuNotification.IsVisible = true;
                this.LblMenuNotifications.Text = _temmembershipCard.NewMessages;
            }


            MemberViewVouchersList _memberViewVouchersList = (_viewVouchersList).FirstOrDefault();


            this.LblVoucherNumber.Text = _memberViewVouchersList.VoucherNumber ?? "";
            this.LblVoucherValidTill.Text = _memberViewVouchersList.VoucherValidTill ?? "";
            this.LblVoucherStatus.Text = _memberViewVouchersList.VoucherStatus ?? "";
            this.ImgVoucher.Source = _memberViewVouchersList.VoucherImgURL ?? "";


            // The device ID comes from stored preferences and falls back to an empty string when
            // none was saved.
            vouchertransferPagePara.VCharDeviceID = Preferences.Get("AppUniqueID", string.Empty);
            vouchertransferPagePara.VCharTokenID = viewVoucherReturnObject.TokenID;
            vouchertransferPagePara.VCharUserID = viewVoucherReturnObject.UserID;
            vouchertransferPagePara.VCharUserCardID = _temmembershipCard.UserCardID;
            vouchertransferPagePara.VCharVoucherNumber = _memberViewVouchersList.VoucherNumber ?? "";
        }



        void BtnCancel_Clicked(System.Object sender, System.EventArgs e)
        {
            Navigation.PopAsync();
        }

        async void BtnTransfer_Clicked(System.Object sender, System.EventArgs e)
        {
            // The result is checked only after validation has updated both error labels.
            var checkForValidateFormFields = ValidateVoucherTransferForm();
            if (!checkForValidateFormFields)
            {
                await DisplayAlert("Oops!", "Enter Correct Data", "Close");
                return;
            }

            try
            {
                vouchertransferPagePara.VCharGuestName = this.EntGuestName.Text;
                vouchertransferPagePara.VCharGuestMobileNo = this.EntGuestMobile.Text;

                // A null response is reported as a connection failure; any status other than 200
                // shows the server's ErrorMessage and keeps the user on this page.
                var response = await apiSerivce.PostVoucherTransfer(vouchertransferPagePara);

                if (response == null)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                    return;
                }

                if (response.StatusCode != 200)
                {
                    await DisplayAlert("Oops!", response.ErrorMessage, "Close");
                    return;
                }

                await DisplayAlert("Update", "Voucher Transferred Successfully ","Close");

                // The card ID is set before the new MasterPage is built and again after it becomes
                // the main page, so it holds the transferred card when CardDashbordPage is
                // created.
                GlobalVar.GlobalUserCardID = vouchertransferPagePara.VCharUserCardID;

                MasterPage _masterPage = new MasterPage();

                _masterPage.UpdateMenuList("");

                Application.Current.MainPage = _masterPage;
                GlobalVar.GlobalUserCardID = vouchertransferPagePara.VCharUserCardID;
                _masterPage.Detail = new NavigationPage(new CardDashbordPage());
            }
            catch (ArgumentNullException)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }
            catch (Exception)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }
        }


        void TapMenuNotifications_Tapped(System.Object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new NotificationsListPage(GlobalVar.GlobalUserCardID));
        }

        void TapMenuHome_Tapped(System.Object sender, System.EventArgs e)
        {
            // Clears the selected card, then swaps in a fresh MasterPage over HomePage, which
            // discards this page's navigation stack.
            GlobalVar.GlobalUserCardID = null;
            MasterPage _masterPage = new MasterPage();
            Application.Current.MainPage = _masterPage;
            _masterPage.Detail = new NavigationPage(new HomePage());
        }



        Boolean ValidateVoucherTransferForm()
        {
            Boolean check = true;

            // Null entry text is checked as "". Both checks always run, with no short-circuit, so
            // each error label gets its message in the same pass.
            if (!ValidationHelper.CheckIsValidProfileName(this.EntGuestName.Text ?? "", true, this.LblEntGuestNameError, "Enter Correct Name"))
            {
                check = false;
            }

            if (!ValidationHelper.CheckIsValidMobile(this.EntGuestMobile.Text ?? "", true, this.LblEntGuestMobileError, "Incorrect Mobile Nubmer"))
            {
                check = false;
            }

            return check;
        }

        /// <summary>
        /// Casts an application resource to the requested type; a stored value of another type
        /// throws InvalidCastException.
        /// </summary>
        private static T Resource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// Builds the title view with the title, notification badge and home icon, then a
        /// three-column outer grid whose middle column holds four rows: card bar, voucher frame,
        /// guest entries and footer buttons. The bar is 35 high on Android and 45 elsewhere; the
        /// voucher area is 150 or 130 and its image 100 or 75 for tablet or phone.
        /// </summary>
        private void InitializeComponent()
        {
            double navigationHeight = Device.RuntimePlatform == Device.Android ? 35 : 45;
            double voucherAreaHeight = Device.Idiom == TargetIdiom.Tablet ? 150 : 130;
            double voucherImageHeight = Device.Idiom == TargetIdiom.Tablet ? 100 : 75;

            Visual = VisualMarker.Material;
            BackgroundColor = Resource<Color>("EntryPageBackgroundColor");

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
                Margin = new Thickness(0),
                BackgroundColor = Resource<Color>("NavigationBarColor")
            };
            GridMenu.RowDefinitions.Add(new RowDefinition { Height = new GridLength(navigationHeight) });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

            var titleLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(1),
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
                TextColor = Resource<Color>("NavigationBarLabelColor"),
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
                TextColor = Resource<Color>("NavigationBarLabelColor"),
                FontSize = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                FontFamily = Resource<string>("IcoFont")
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
                BackgroundColor = Resource<Color>("BadgeIconColor")
            };
            Grid.SetColumn(FrmMenuNotification, 1);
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
                TextColor = Resource<Color>("NavigationBarLabelColor"),
                FontSize = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = Resource<string>("IcoFont")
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
            gridColumn0 = new ColumnDefinition { Width = new GridLength(0) };
            gridColumn1 = new ColumnDefinition { Width = GridLength.Star };
            gridColumn2 = new ColumnDefinition { Width = new GridLength(0) };
            GridLoginPage.ColumnDefinitions.Add(gridColumn0);
            GridLoginPage.ColumnDefinitions.Add(gridColumn1);
            GridLoginPage.ColumnDefinitions.Add(gridColumn2);

            var mainGrid = new Grid
            {
                RowSpacing = 1,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            Grid.SetColumn(mainGrid, 1);
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(voucherAreaHeight) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            // Membership card bar
            var cardGrid = new Grid
            {
                RowSpacing = 0,
                Margin = new Thickness(0, 2, 0, 2),
                Padding = new Thickness(10, 0, 10, 0),
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Resource<Color>("NavigationBarColor"),
                HeightRequest = 35
            };
            Grid.SetRow(cardGrid, 0);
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
                TextColor = Resource<Color>("CardNumberTextColor"),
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
                TextColor = Resource<Color>("CardNumberTextColor"),
                FontSize = 18,
                HeightRequest = 30
            };
            Grid.SetColumn(LblCardNo, 1);
            cardGrid.Children.Add(LblCardNo);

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
            cardGrid.Children.Add(validTillLabel);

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
            cardGrid.Children.Add(LblCardExpiry);

            mainGrid.Children.Add(cardGrid);

            // Voucher
            var voucherLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = voucherAreaHeight,
                BackgroundColor = Resource<Color>("PageBackgroundColor")
            };
            Grid.SetRow(voucherLayout, 1);

            var voucherFrame = new Frame
            {
                IsVisible = true,
                CornerRadius = 0,
                Margin = new Thickness(4, 0, 4, 9),
                Padding = new Thickness(1),
                HasShadow = true,
                BackgroundColor = Resource<Color>("FrameVoucherBackgroundColor")
            };

            var voucherGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 1,
                Margin = new Thickness(0, 2, 0, 4)
            };
            voucherGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(voucherImageHeight) });
            voucherGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15) });
            voucherGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            voucherGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(65) });
            voucherGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            voucherGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            voucherGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80) });

            var voucherLabel = new Label
            {
                Text = "Voucher :",
                Style = Resource<Style>("LabelVouchersList"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(5, 0, 5, 0)
            };
            Grid.SetRow(voucherLabel, 1);
            Grid.SetColumn(voucherLabel, 0);
            voucherGrid.Children.Add(voucherLabel);

            LblVoucherNumber = new Label { FontSize = 14 };
            LblVoucherNumber.SetBinding(Label.TextProperty, "VoucherNumber");
            LblVoucherNumber.Style = Resource<Style>("LabelVouchersList");
            LblVoucherNumber.VerticalOptions = LayoutOptions.Center;
            LblVoucherNumber.HorizontalOptions = LayoutOptions.Start;
            LblVoucherNumber.Padding = new Thickness(0);
            Grid.SetRow(LblVoucherNumber, 1);
            Grid.SetColumn(LblVoucherNumber, 1);
            voucherGrid.Children.Add(LblVoucherNumber);

            var voucherValidTillLabel = new Label
            {
                Text = "Valid Till :",
                Style = Resource<Style>("LabelVouchersList"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(5, 0, 5, 0)
            };
            Grid.SetRow(voucherValidTillLabel, 1);
            Grid.SetColumn(voucherValidTillLabel, 2);
            voucherGrid.Children.Add(voucherValidTillLabel);

            LblVoucherValidTill = new Label();
            LblVoucherValidTill.SetBinding(Label.TextProperty, "VoucherValidTill");
            LblVoucherValidTill.Style = Resource<Style>("LabelVouchersList");
            LblVoucherValidTill.VerticalOptions = LayoutOptions.Center;
            LblVoucherValidTill.HorizontalOptions = LayoutOptions.EndAndExpand;
            LblVoucherValidTill.Padding = new Thickness(0, 0, 5, 0);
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
                Style = Resource<Style>("LabelVouchersList"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(5, 0, 5, 0)
            };
            Grid.SetRow(termsLabel, 2);
            Grid.SetColumn(termsLabel, 0);
            Grid.SetColumnSpan(termsLabel, 2);
            voucherGrid.Children.Add(termsLabel);

            var statusLabel = new Label
            {
                Text = "Status :",
                Style = Resource<Style>("LabelVouchersList"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Padding = new Thickness(5, 0, 5, 0)
            };
            Grid.SetRow(statusLabel, 2);
            Grid.SetColumn(statusLabel, 2);
            voucherGrid.Children.Add(statusLabel);

            LblVoucherStatus = new Label();
            LblVoucherStatus.SetBinding(Label.TextProperty, "VoucherStatus");
            LblVoucherStatus.Style = Resource<Style>("LabelVouchersList");
            LblVoucherStatus.HorizontalOptions = LayoutOptions.Center;
            LblVoucherStatus.Padding = new Thickness(0, 0, 5, 0);
            Grid.SetRow(LblVoucherStatus, 2);
            Grid.SetColumn(LblVoucherStatus, 3);
            voucherGrid.Children.Add(LblVoucherStatus);

            voucherFrame.Content = voucherGrid;
            voucherLayout.Children.Add(voucherFrame);
            mainGrid.Children.Add(voucherLayout);

            // Guest details
            var guestLayout = new StackLayout
            {
                Margin = new Thickness(20, 10, 20, 0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Vertical
            };
            Grid.SetRow(guestLayout, 2);

            guestLayout.Children.Add(new Label
            {
                Text = "Enter guest details to whom you want to transfer this voucher",
                LineHeight = 1.25,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(20, 10, 20, 10),
                FontSize = 18,
                LineBreakMode = LineBreakMode.WordWrap
            });

            var guestNameLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            guestNameLayout.Children.Add(new Label
            {
                Text = "\uEC8E",
                FontSize = 22,
                Style = Resource<Style>("LabelIcon"),
                FontFamily = Resource<string>("IcoFont")
            });
            EntGuestName = new Entry
            {
                Placeholder = "Guest Name",
                Keyboard = Keyboard.Text,
                MaxLength = 10
            };
            guestNameLayout.Children.Add(EntGuestName);
            guestLayout.Children.Add(guestNameLayout);

            LblEntGuestNameError = new Label
            {
                Padding = new Thickness(25, 0, 0, 0),
                IsVisible = false,
                Style = Resource<Style>("LabelError")
            };
            guestLayout.Children.Add(LblEntGuestNameError);

            var guestMobileLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            guestMobileLayout.Children.Add(new Label
            {
                Text = "\uEA3B",
                FontSize = 22,
                Style = Resource<Style>("LabelIcon"),
                FontFamily = Resource<string>("IcoFont")
            });
            EntGuestMobile = new Entry
            {
                Placeholder = "Guest Mobile Number",
                Keyboard = Keyboard.Numeric,
                MaxLength = 10
            };
            guestMobileLayout.Children.Add(EntGuestMobile);
            guestLayout.Children.Add(guestMobileLayout);

            LblEntGuestMobileError = new Label
            {
                Padding = new Thickness(25, 0, 0, 0),
                IsVisible = false,
                Style = Resource<Style>("LabelError")
            };
            guestLayout.Children.Add(LblEntGuestMobileError);

            mainGrid.Children.Add(guestLayout);

            // Footer buttons
            var footerLayout = new StackLayout { VerticalOptions = LayoutOptions.End };
            Grid.SetRow(footerLayout, 3);

            var footerFrame = new Frame
            {
                CornerRadius = 0,
                Margin = new Thickness(0, 4, 0, 4),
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

            BtnCancel = new Button
            {
                CornerRadius = 0,
                Margin = new Thickness(10, 0, 10, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Fill,
                Text = "CANCEL",
                BackgroundColor = Resource<Color>("PageFooterBarColor")
            };
            BtnCancel.Clicked += BtnCancel_Clicked;
            Grid.SetColumn(BtnCancel, 0);
            footerGrid.Children.Add(BtnCancel);

            BtnTransfer = new Button
            {
                CornerRadius = 0,
                Margin = new Thickness(10, 0, 10, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Fill,
                Text = "TRANSFER",
                BackgroundColor = Resource<Color>("PageFooterBarColor")
            };
            BtnTransfer.Clicked += BtnTransfer_Clicked;
            Grid.SetColumn(BtnTransfer, 1);
            footerGrid.Children.Add(BtnTransfer);

            footerFrame.Content = footerGrid;
            footerLayout.Children.Add(footerFrame);
            mainGrid.Children.Add(footerLayout);

            GridLoginPage.Children.Add(mainGrid);
            Content = GridLoginPage;
        }
    }
}
