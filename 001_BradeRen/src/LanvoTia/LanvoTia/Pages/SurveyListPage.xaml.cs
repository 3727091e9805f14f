using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BradeRen.DataStore;
using BradeRen.Model;
using BradeRen.Model.ExtendedModel;
using BradeRen.Resx;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurveyListPage : ContentPage
    {
        public SurveyListPage()
        {
            InitializeComponent();
            LvOpenSurveyList.ItemsSource = openSurveys;
            LvClosedSurveyList.ItemsSource = closedSurveys;

            GetUserIdFromDB();

            Service = HelperMethod.GetAzureClient();
        }

        private void InitializeComponent()
        {
            BackgroundColor = (Color)Application.Current.Resources["PageBackgroundColor"];

            double navigationHeight = Device.RuntimePlatform == Device.Android ? 35 : 45;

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
                BackgroundColor = (Color)Application.Current.Resources["NavigationBarColor"]
            };
            GridMenu.RowDefinitions.Add(new RowDefinition { Height = new GridLength(navigationHeight) });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

            LblNavigationTitle = new Label
            {
                Text = "",
                FontSize = 18,
                FontAttributes = FontAttributes.None,
                TextColor = (Color)Application.Current.Resources["NavigationBarLabelColor"],
                Margin = new Thickness(0, 5, 0, 0),
                HorizontalTextAlignment = TextAlignment.Start
            };
            var titleLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(3),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            titleLayout.Children.Add(LblNavigationTitle);
            Grid.SetColumn(titleLayout, 0);
            GridMenu.Children.Add(titleLayout);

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
                TextColor = (Color)Application.Current.Resources["NavigationBarLabelColor"],
                FontSize = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = (string)Application.Current.Resources["IcoFont"]
            };
            homeLayout.Children.Add(homeIcon);
            GridMenu.Children.Add(homeLayout);

            StackLayoutNavigation.Children.Add(GridMenu);
            NavigationPage.SetTitleView(this, StackLayoutNavigation);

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
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(Device.Idiom == TargetIdiom.Tablet ? 70 : 55) });

            var surveyLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(surveyLayout, 0);

            var surveyScroll = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };

            var surveyLists = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.Start
            };

            FrmPendingFeedbacks = CreateHeaderFrame("Feedback Pending");
            surveyLists.Children.Add(FrmPendingFeedbacks);

            LvOpenSurveyList = new ListView
            {
                SeparatorVisibility = SeparatorVisibility.None,
                RowHeight = 160,
                Margin = new Thickness(0)
            };
            LvOpenSurveyList.ItemSelected += LvOpenSurveyList_ItemSelected;
            surveyLists.Children.Add(LvOpenSurveyList);

            FrmClosedFeedbacks = CreateHeaderFrame("Feedbacks Shared");
            surveyLists.Children.Add(FrmClosedFeedbacks);

            LvClosedSurveyList = new ListView
            {
                SeparatorVisibility = SeparatorVisibility.None,
                RowHeight = 160
            };
            LvClosedSurveyList.ItemSelected += LvClosedSurveyList_ItemSelected;
            surveyLists.Children.Add(LvClosedSurveyList);

            surveyScroll.Content = surveyLists;
            surveyLayout.Children.Add(surveyScroll);
            contentGrid.Children.Add(surveyLayout);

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
                BackgroundColor = (Color)Application.Current.Resources["PageFooterBarColor"]
            };
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            LblJoinNow = new TapGestureRecognizer();
            LblJoinNow.Tapped += LblJoinNow_Tapped;
            var joinNowLayout = CreateFooterItem("\uEC8F", "Join Now", LblJoinNow, 0);
            joinNowLayout.Margin = new Thickness(0);
            joinNowLayout.Padding = new Thickness(0);
            footerGrid.Children.Add(joinNowLayout);

            LblCallNow = new TapGestureRecognizer();
            LblCallNow.Tapped += LblCallNow_Tapped;
            footerGrid.Children.Add(CreateFooterItem("\uEFBA", "Call Us", LblCallNow, 1));

            LblEmailUs = new TapGestureRecognizer();
            LblEmailUs.Tapped += LblEmailUs_Tapped;
            footerGrid.Children.Add(CreateFooterItem("\uEF12", "Email", LblEmailUs, 2));

            footerLayout.Children.Add(footerGrid);
            contentGrid.Children.Add(footerLayout);
            GridLoginPage.Children.Add(contentGrid);

            Content = GridLoginPage;
        }

        private static Frame CreateHeaderFrame(string title)
        {
            return new Frame
            {
                CornerRadius = 3,
                Margin = new Thickness(5, 4, 5, 0),
                Padding = new Thickness(1),
                HasShadow = true,
                BackgroundColor = (Color)Application.Current.Resources["PageFooterBarColor"],
                Content = new Label
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(10, 0, 10, 0),
                    Text = title,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = (Color)Application.Current.Resources["PageFooterIconColor"],
                    FontSize = 18,
                    HeightRequest = 32
                }
            };
        }

        private static StackLayout CreateFooterItem(string icon, string text, TapGestureRecognizer tap, int column)
        {
            var layout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(layout, column);

            var iconLabel = new Label
            {
                Text = icon,
                Style = (Style)Application.Current.Resources["LoginFooterLabelIcon"]
            };
            iconLabel.GestureRecognizers.Add(tap);
            layout.Children.Add(iconLabel);

            layout.Children.Add(new Label
            {
                Text = text,
                Style = (Style)Application.Current.Resources["LoginFooterLabelText"]
            });
            return layout;
        }

        UserDetail userDetailLogin;
        private async void GetUserIdFromDB()
        {
            userDetailLogin = await UserDetailService.GetUserDetail();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _ = RefreshUserSurvey("", userDetailLogin.userId);

        }

        private void LvOpenSurveyList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            var feedbackResultPage = new FeedBackPage((surveyDetailsResult)e.SelectedItem);
            Navigation.PushAsync(feedbackResultPage);
        }

        private void LvClosedSurveyList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            var feedbackResultPage = new FeedBackPage((surveyDetailsResult)e.SelectedItem);
            Navigation.PushAsync(feedbackResultPage);
        }

        public async Task RefreshUserSurvey(string surveyType, string userId)
        {
            try
            {
                openSurveys.Clear();
                closedSurveys.Clear();
                feedbacks.Clear();

                var respons = await Service.DefaultService.GetBackendResponseAsync(string.Concat(ServiceUrls.MOBILEAPP_DOMAIN_NAME, "/survey/getsurveyanalyzeresult?userId=", Uri.EscapeDataString(userId ?? ""), "&surveyType=", Uri.EscapeDataString(surveyType ?? "")), "GET", "");
                SurveyAnaliasisResult surveyAnaliasisResult = JsonConvert.DeserializeObject<SurveyAnaliasisResult>(respons);
                if (surveyAnaliasisResult.first == 0 && surveyAnaliasisResult.data.Length > 0)
                {
                    foreach (var item in surveyAnaliasisResult.data)
                    {
                        try
                        {
                            feedbacks.Add(item);
                            if (item.surveyStatus == 1)
                            {
                                openSurveys.Add(item);
                            }
                            else
                            {
                                closedSurveys.Add(item);
                            }
                        }
                        catch (Exception ex)
                        {

                        }
                    }

                    FrmPendingFeedbacks.IsVisible = true;
                    LvOpenSurveyList.IsVisible = true;

                    FrmClosedFeedbacks.IsVisible = true;
                    LvClosedSurveyList.IsVisible = true;
                }
                else
                {
                    FrmPendingFeedbacks.IsVisible = false;
                    LvOpenSurveyList.IsVisible = false;

                    FrmClosedFeedbacks.IsVisible = false;
                    LvClosedSurveyList.IsVisible = false;
                }
            }
            catch (Exception ex)
            {

            }
        }

        private void LblJoinNow_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new JoinNow());
        }

        private void LblCallNow_Tapped(object sender, EventArgs e)
        {
            try
            {
                PhoneDialer.Open("+915550100000");
            }
            catch (Exception ex)
            {

            }
        }

        private async void LblEmailUs_Tapped(object sender, EventArgs e)
        {
            try
            {
                var message = new EmailMessage
                {
                    Subject = "",
                    Body = "",
                    To = new System.Collections.Generic.List<string>() { "info@company.example" }
                };
                await Email.ComposeAsync(message);
            }
            catch (Exception ex)
            {

            }
        }
    }
}
