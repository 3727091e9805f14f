/*
 * Builds the home screen in code and fills it on each appearance. The screen has a title bar with
 * a logout tap, a card carousel overlaid with an empty-card placeholder and an add-card button, a
 * special-offers list, and a footer with join, call and email taps. InitializeComponent creates
 * the controls that OnAppearing and LoadDataAsync later fill, so it runs first, from the
 * constructor. Signed-out users get carousel and offer items from the master page's menu list.
 * Signed-in users get cards from an API call, and an empty or failed response sends them to
 * LoginPage. Logout clears stored login state and returns to LoginPage.
 */
using FFImageLoading.Forms;
using PanCardView;
using PanCardView.Controls;
using BradeRen.Models;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// Supplies the menu list that feeds the carousel and offers, and the navigation view that
        /// is reset on logout.
        /// </summary>
        readonly MasterPage masterPage;
        public HomePage(MasterPage master)
        {
            InitializeComponent();
            masterPage = master;
        }
        void InitializeComponent()
        {
            var activeIndicatorStyle = new Style(typeof(Frame));
            activeIndicatorStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#4867EA") });
            var inactiveIndicatorStyle = new Style(typeof(Frame));
            inactiveIndicatorStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
            inactiveIndicatorStyle.Setters.Add(new Setter { Property = Frame.OutlineColorProperty, Value = Color.FromHex("#bdbdbd") });
            Resources = new ResourceDictionary
            {
                { "ActiveIndicatorColor", activeIndicatorStyle },
                { "InactiveIndicatorColor", inactiveIndicatorStyle },
                { "colorPink", Color.FromHex("#FF1577") },
                { "colorWhite", Color.White }
            };
            Visual = VisualMarker.Default;
            BackgroundColor = AppResource<Color>("PageBackgroundColor");

            // Navigation bar
            StackLayoutNavigation = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0),
                HeightRequest = Device.RuntimePlatform == Device.Android ? 35 : 45
            };
            GridMenu = new Grid
            {
                ColumnSpacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                BackgroundColor = AppResource<Color>("NavigationBarColor")
            };
            GridMenu.RowDefinitions.Add(new RowDefinition { Height = Device.RuntimePlatform == Device.Android ? 35 : 45 });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = 50 });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });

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
                TextColor = AppResource<Color>("NavigationBarLabelColor"),
                Margin = new Thickness(0, 5, 0, 0),
                HorizontalTextAlignment = TextAlignment.Start
            };
            titleLayout.Children.Add(LblNavigationTitle);
            GridMenu.Children.Add(titleLayout);

            var logOutLayout = new StackLayout
            {
                Padding = new Thickness(3),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(logOutLayout, 2);
            TapMenuLogOut = new TapGestureRecognizer();
            TapMenuLogOut.Tapped += TapMenuLogOut_Tapped;
            logOutLayout.GestureRecognizers.Add(TapMenuLogOut);
            var logOutIcon = new Label
            {
                Text = "\uEFC4",
                TextColor = AppResource<Color>("NavigationBarLabelColor"),
                FontSize = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = AppResource<string>("IcoFont")
            };
            logOutLayout.Children.Add(logOutIcon);
            GridMenu.Children.Add(logOutLayout);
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

            var mainGrid = new Grid
            {
                RowSpacing = 1,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            Grid.SetColumn(mainGrid, 1);
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new OnIdiom<GridLength> { Phone = 55, Tablet = 70 } });

            var bodyLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(bodyLayout, 0);
            var bodyScroll = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            var bodyGrid = new Grid
            {
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, 10, 0, 0)
            };
            bodyGrid.RowDefinitions.Add(new RowDefinition { Height = new OnIdiom<GridLength> { Phone = 200, Tablet = 325 } });
            bodyGrid.RowDefinitions.Add(new RowDefinition { Height = 45 });
            bodyGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Empty card placeholder
            FrmEmptyCard = new StackLayout
            {
                IsVisible = false,
                Margin = new Thickness(0, 10, 0, 0)
            };
            Grid.SetRow(FrmEmptyCard, 0);
            var emptyCardView = new PancakeView
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent,
                CornerRadius = 15
            };
            var emptyCardGrid = new Grid
            {
                BackgroundColor = Color.FromHex("#F4EEEE"),
                Margin = new Thickness(0)
            };
            emptyCardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.30, GridUnitType.Star) });
            emptyCardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.40, GridUnitType.Star) });
            emptyCardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.30, GridUnitType.Star) });
            GrdTapEmptyCard = new TapGestureRecognizer();
            GrdTapEmptyCard.Tapped += BtnAddCard_Clicked;
            emptyCardGrid.GestureRecognizers.Add(GrdTapEmptyCard);
            FFImgEmptyCard = new CachedImage
            {
                LoadingPlaceholder = "AddCard.png",
                DownsampleToViewSize = true,
                Margin = new Thickness(0),
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Source = "AddCard.png"
            };
            Grid.SetRow(FFImgEmptyCard, 0);
            Grid.SetColumn(FFImgEmptyCard, 0);
            Grid.SetRowSpan(FFImgEmptyCard, 3);
            emptyCardGrid.Children.Add(FFImgEmptyCard);
            emptyCardView.Content = emptyCardGrid;
            FrmEmptyCard.Children.Add(emptyCardView);
            bodyGrid.Children.Add(FrmEmptyCard);

            // Card carousel
            CardView1 = new CoverFlowView
            {
                IsCyclical = false,
                PositionShiftValue = 65,
                ItemTemplate = new DataTemplate(CreateCardTemplate)
            };
            Grid.SetRow(CardView1, 0);
            var indicators = new IndicatorsControl
            {
                Margin = new Thickness(0, 0, 0, 10),
                IsVisible = true,
                SelectedIndicatorStyle = activeIndicatorStyle,
                UnselectedIndicatorStyle = inactiveIndicatorStyle
            };
            CardView1.Children.Add(indicators);
            bodyGrid.Children.Add(CardView1);

            // Add card button
            var addCardLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 5, 0)
            };
            Grid.SetRow(addCardLayout, 0);
            BtnAddCard = new Button
            {
                Text = "+",
                FontSize = 20,
                BackgroundColor = AppResource<Color>("GoldColor"),
                TextColor = AppResource<Color>("NavigationBarColor"),
                CornerRadius = 20,
                HeightRequest = 40,
                WidthRequest = 40,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                BorderWidth = 0
            };
            BtnAddCard.SetBinding(Button.BorderColorProperty, "TextShadowColor");
            BtnAddCard.Clicked += BtnAddCard_Clicked;
            addCardLayout.Children.Add(BtnAddCard);
            var addCardLabel = new Label
            {
                Text = "Add Card",
                TextColor = AppResource<Color>("NavigationBarColor"),
                FontSize = 14,
                FontAttributes = FontAttributes.None,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            addCardLayout.Children.Add(addCardLabel);
            bodyGrid.Children.Add(addCardLayout);

            // Special offers header
            var offersHeaderFrame = new Frame
            {
                CornerRadius = 2f,
                Margin = new Thickness(5),
                Padding = new Thickness(0, 0, 0, 0),
                HasShadow = true,
                BackgroundColor = AppResource<Color>("NavigationBarColor")
            };
            Grid.SetRow(offersHeaderFrame, 1);
            var offersHeaderGrid = new Grid
            {
                RowSpacing = 0,
                Margin = new Thickness(5, 0),
                Padding = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 45
            };
            offersHeaderGrid.RowDefinitions.Add(new RowDefinition { Height = 45 });
            offersHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.50, GridUnitType.Star) });
            offersHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.50, GridUnitType.Star) });
            var offersHeaderLabel = new Label
            {
                Text = "Special Offers ",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = AppResource<Color>("NavigationBarLabelColor"),
                FontAttributes = FontAttributes.None,
                FontSize = 18,
                HeightRequest = 40,
                Margin = new Thickness(0, 3, 0, 0)
            };
            Grid.SetColumn(offersHeaderLabel, 0);
            offersHeaderGrid.Children.Add(offersHeaderLabel);
            offersHeaderFrame.Content = offersHeaderGrid;
            bodyGrid.Children.Add(offersHeaderFrame);

            // Offers list
            var offersLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(offersLayout, 2);
            LvOffersList = new ListView
            {
                SeparatorVisibility = SeparatorVisibility.None,
                RowHeight = new OnIdiom<int> { Phone = 130, Tablet = 150 },
                Margin = new Thickness(0),
                ItemTemplate = new DataTemplate(CreateOfferTemplate)
            };
            LvOffersList.ItemSelected += LvOffersList_ItemSelected;
            offersLayout.Children.Add(LvOffersList);
            bodyGrid.Children.Add(offersLayout);

            bodyScroll.Content = bodyGrid;
            bodyLayout.Children.Add(bodyScroll);
            mainGrid.Children.Add(bodyLayout);

            // Footer
            var footerLayout = new StackLayout
            {
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(footerLayout, 1);
            var footerGrid = new Grid
            {
                ColumnSpacing = 1,
                Padding = new Thickness(0, 5, 0, 10),
                Margin = new Thickness(0, 0, 0, 0),
                BackgroundColor = AppResource<Color>("PageFooterBarColor")
            };
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var joinLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(joinLayout, 0);
            var joinIcon = new Label { Text = "\uEC8F", Style = AppResource<Style>("LoginFooterLabelIcon") };
            LblJoinNow = new TapGestureRecognizer();
            LblJoinNow.Tapped += LblJoinNow_Tapped;
            joinIcon.GestureRecognizers.Add(LblJoinNow);
            joinLayout.Children.Add(joinIcon);
            joinLayout.Children.Add(new Label { Text = "Join Now", Style = AppResource<Style>("LoginFooterLabelText") });
            footerGrid.Children.Add(joinLayout);

            var callLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(callLayout, 1);
            var callIcon = new Label { Text = "\uEFBA", Style = AppResource<Style>("LoginFooterLabelIcon") };
            LblCallNow = new TapGestureRecognizer();
            LblCallNow.Tapped += LblCallNow_Tapped;
            callIcon.GestureRecognizers.Add(LblCallNow);
            callLayout.Children.Add(callIcon);
            callLayout.Children.Add(new Label { Text = "Call Us", Style = AppResource<Style>("LoginFooterLabelText") });
            footerGrid.Children.Add(callLayout);

            var emailLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(emailLayout, 2);
            var emailIcon = new Label { Text = "\uEF12", Style = AppResource<Style>("LoginFooterLabelIcon") };
            LblEmailUs = new TapGestureRecognizer();
            LblEmailUs.Tapped += LblEmailUs_Tapped;
            emailIcon.GestureRecognizers.Add(LblEmailUs);
            emailLayout.Children.Add(emailIcon);
            emailLayout.Children.Add(new Label { Text = "Email", Style = AppResource<Style>("LoginFooterLabelText") });
            footerGrid.Children.Add(emailLayout);

            footerLayout.Children.Add(footerGrid);
            mainGrid.Children.Add(footerLayout);
            GridLoginPage.Children.Add(mainGrid);
            Content = GridLoginPage;
        }
        static T AppResource<T>(string key)
        {
            // Casts an application-wide resource by key, so a missing key or a mismatched type
            // throws while the page is being built.
            return (T)Application.Current.Resources[key];
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            NavigationPage.SetHasNavigationBar(this, true);            
            await LoadDataAsync();
            StackLayoutNavigation.HeightRequest = Common.BarHeight();
            // Runs after loading finishes; the placeholder is shown and the offers list enabled
            // only while Common.IsLoginSuccess is false.
            FrmEmptyCard.IsVisible = LvOffersList.IsEnabled = Common.IsLoginSuccess ? false : true;
        }
        async Task LoadDataAsync()
        {
            if (!Common.IsLoginSuccess)
            {
                // Selector 1 yields carousel items and selector 2 yields offer rows from the same
                // menu list.
                CardView1.Items = CommonFunctions.GetListHome(masterPage.masterPageHomeMenulList, 1);
                LvOffersList.ItemsSource = CommonFunctions.GetListHome(masterPage.masterPageHomeMenulList, 2);
            }
            else
            {
                // The query is built by appending personID, then "&member_no=" and memberNo.
                var _result = await Common.CallApiGetList(Common.API_GET_HOMEMINI + Common.CurrentProfile.personID + "&member_no=" + Common.CurrentProfile.memberNo);
                if (!string.IsNullOrEmpty(_result))
                {
                    var profileDetailResults = Newtonsoft.Json.JsonConvert.DeserializeObject<ProfileDetails_Root>(_result);
                    // Only a parsed result with status 200 fills the carousel with the returned
                    // cards; any other status or a null parse result falls back to LoginPage.
                    if (profileDetailResults != null && profileDetailResults.status == 200)
                    {
                        CardView1.Items = profileDetailResults.data.cards;
                        LvOffersList.ItemsSource = CommonFunctions.GetListOffers(masterPage.masterPageHomeMenulList);
                    }
                    else
                    {
                        Common.SetNavigateToPage(this, new LoginPage());
                    }

                }
                else
                {
                    Common.SetNavigateToPage(this, new LoginPage());
                }

            }
        }       
        private void LvOffersList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (LvOffersList.SelectedItem != null)
                Common.SetNavigateToPage(this, new OffersDetailNaviPage((((MasterPageModel)e.SelectedItem)).offerDescription, sender, false));
            // Clearing the selection lets the same offer be tapped again; the resulting
            // null-selection event is skipped by the check above.
            LvOffersList.SelectedItem = null;
        }
        private void BtnAddCard_Clicked(object sender, EventArgs e)
        {
            Common.SetNavigateToPage(this, new CartCapturePage());
        }
        private async void TapMenuLogOut_Tapped(object sender, EventArgs e)
        {
            // The loader stays up until after the try block, whether logout succeeds or throws.
            CommonFunctions.StartLoader(true, "Logging out...");
            try
            {
                // The flag is set first and reset to false in the catch if any later step fails.
                Preferences.Set("IsLogOut", true);
                Common.IsAddCardSuccess = Common.IsLoginNow = Common.IsLoginSuccess = Common.IsAPILogin = Common.IsRefreshMinHomeCounter = Common.IsRefreshPackage = Common.IsRefreshHomeFullList = Common.IsRefreshTransUren = false;
                Common.IsRefreshTransTranHist = Common.IsRefreshTransAppList = Common.IsRefreshTransAppListDeleting = Common.IsBackNavFromOfferAfterLogout = Common.IsBackNavFromPartner = false;
                Preferences.Set("IsLogInAfterExitApp", false);
                Preferences.Set("LoyaltyProfileResults", "");
                Preferences.Set("pPersonIDPref", "");
                Preferences.Set("pMemberNoPref", "");
                Common.pPersonID = "";
                Common.pMemberNo = "";
                Preferences.Set("IsAlreadyLoggedIn", false);

                Common.CurrentProfile = new ProfileModel();
                // Resets the master navigation stack to its root before pushing LoginPage onto
                // this page's navigation.
                await masterPage.MasterPageNavigationView.PopToRootAsync();
                await Navigation.PushAsync(new LoginPage());
            }
            catch (Exception ex)
            {
                Preferences.Set("IsLogOut", false);
            }
            CommonFunctions.StartLoader(false, "");
        }
        private void LblJoinNow_Tapped(object sender, EventArgs e)
        {
            Common.SetNavigateToPage(this, new SignUpIntro());
        }
        private async void LblCallNow_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Any dialer exception, such as on a device without phone support, is ignored.
                await PhoneDialer.OpenAsync("+15550100000");
            }
            catch (Exception) { }
        }
        private async void LblEmailUs_Tapped(object sender, EventArgs e)
        {
            await Launcher.OpenAsync(new Uri("https://loyalty.example/English/AboutLoyaltyProgram/ContactUs"));
        }
        void Handle_Clicked(object sender, System.EventArgs e)
        {
            CommonFunctions.ButtonClickAnimation((Button)sender);
        }
        private async void LblEmailUs_Tapped_1(object sender, EventArgs e)
        {
            await Launcher.OpenAsync(new Uri("https://loyalty.example/English/AboutLoyaltyProgram/SupportComplaints"));
        }
    }
}
