using System;
using Xamarin.Forms;
using System.Collections.Generic;
using ServiceModel;
using Xamarin.Forms.Internals;
using BradeRen.CustomViews;

namespace BradeRen.Pages
{
    public partial class SurveyPendingListPage : ContentPage
    {
        public SurveyPendingListPage()
        {
            InitializeComponent();

        }

        private void InitializeComponent()
        {
            BackgroundColor = (Color)Application.Current.Resources["PageBackgroundColor"];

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
            Grid.SetColumn(titleLayout, 0);
            titleLayout.Children.Add(LblNavigationTitle);

            TapMenuHome = new TapGestureRecognizer();
            TapMenuHome.Tapped += TapMenuHome_Tapped;
            var homeIcon = new Label
            {
                Text = "\uEF47",
                TextColor = (Color)Application.Current.Resources["NavigationBarLabelColor"],
                FontSize = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = (string)Application.Current.Resources["IcoFont"]
            };
            var homeLayout = new StackLayout
            {
                Padding = new Thickness(3),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(homeLayout, 2);
            homeLayout.GestureRecognizers.Add(TapMenuHome);
            homeLayout.Children.Add(homeIcon);

            GridMenu = new Grid
            {
                ColumnSpacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                BackgroundColor = (Color)Application.Current.Resources["NavigationBarColor"]
            };
            GridMenu.RowDefinitions.Add(new RowDefinition { Height = new GridLength(Device.RuntimePlatform == Device.Android ? 35 : 45) });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
            GridMenu.Children.Add(titleLayout);
            GridMenu.Children.Add(homeLayout);

            StackLayoutNavigation = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0),
                HeightRequest = Device.RuntimePlatform == Device.Android ? 35 : 45
            };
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

            var listArea = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(listArea, 0);

            var scrollView = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };

            var listContent = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.Start
            };

            var feedbackLabel = new Label
            {
                Margin = new Thickness(0),
                Padding = new Thickness(10, 0, 10, 0),
                Text = "Please share your valuable feedback to us.",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = (Color)Application.Current.Resources["PageFooterIconColor"],
                FontSize = 16,
                LineBreakMode = LineBreakMode.WordWrap,
                MinimumHeightRequest = 32
            };
            FrmPendingFeedbacks = new Frame
            {
                CornerRadius = 3,
                Margin = new Thickness(5, 4, 5, 0),
                Padding = new Thickness(1),
                HasShadow = true,
                BackgroundColor = (Color)Application.Current.Resources["PageFooterBarColor"],
                HeightRequest = 32,
                Content = feedbackLabel
            };
            listContent.Children.Add(FrmPendingFeedbacks);

            LvOpenSurveyList = new ListView
            {
                SeparatorVisibility = SeparatorVisibility.None,
                RowHeight = 165,
                Margin = new Thickness(0),
                ItemTemplate = new DataTemplate(LoadSurveyItemTemplate)
            };
            LvOpenSurveyList.ItemSelected += LvOpenSurveyList_ItemSelected;
            listContent.Children.Add(LvOpenSurveyList);

            scrollView.Content = listContent;
            listArea.Children.Add(scrollView);
            contentGrid.Children.Add(listArea);

            var footerArea = new StackLayout
            {
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(footerArea, 1);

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

            var joinLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(joinLayout, 0);
            LblJoinNow = new TapGestureRecognizer();
            LblJoinNow.Tapped += LblJoinNow_Tapped;
            var joinIcon = new Label
            {
                Text = "\uEC8F",
                Style = (Style)Application.Current.Resources["LoginFooterLabelIcon"]
            };
            joinIcon.GestureRecognizers.Add(LblJoinNow);
            joinLayout.Children.Add(joinIcon);
            joinLayout.Children.Add(new Label
            {
                Text = "Join Now",
                Style = (Style)Application.Current.Resources["LoginFooterLabelText"]
            });
            footerGrid.Children.Add(joinLayout);

            var callLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(callLayout, 1);
            LblCallNow = new TapGestureRecognizer();
            LblCallNow.Tapped += LblCallNow_Tapped;
            var callIcon = new Label
            {
                Text = "\uEFBA",
                Style = (Style)Application.Current.Resources["LoginFooterLabelIcon"]
            };
            callIcon.GestureRecognizers.Add(LblCallNow);
            callLayout.Children.Add(callIcon);
            callLayout.Children.Add(new Label
            {
                Text = "Call Us",
                Style = (Style)Application.Current.Resources["LoginFooterLabelText"]
            });
            footerGrid.Children.Add(callLayout);

            var emailLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(emailLayout, 2);
            LblEmailUs = new TapGestureRecognizer();
            LblEmailUs.Tapped += LblEmailUs_Tapped;
            var emailIcon = new Label
            {
                Text = "\uEF12",
                Style = (Style)Application.Current.Resources["LoginFooterLabelIcon"]
            };
            emailIcon.GestureRecognizers.Add(LblEmailUs);
            emailLayout.Children.Add(emailIcon);
            emailLayout.Children.Add(new Label
            {
                Text = "Email",
                Style = (Style)Application.Current.Resources["LoginFooterLabelText"]
            });
            footerGrid.Children.Add(emailLayout);

            footerArea.Children.Add(footerGrid);
            contentGrid.Children.Add(footerArea);
            GridLoginPage.Children.Add(contentGrid);

            Content = GridLoginPage;
        }

        protected override void OnAppearing()
        {
            
            base.OnAppearing();
            OnRefreshing();
        }

        private async void LvOpenSurveyList_ItemSelected(object sender, EventArgs e)
        {
        }

        private async void OnRefreshing()
        {
                LvOpenSurveyList.ItemsSource = null;
                List<SurveyListData> sll = new List<SurveyListData>();
                sll.Add(new SurveyListData { Question = "Do you feel the need for more training and support in this area? \r EXPECTATIONS OF BENEFITS AND RISKS OF OTHER ADAPTATION OPTIONS" });

                LvOpenSurveyList.ItemsSource = sll;
        }

        private async void LblJoinNow_Tapped(object sender, EventArgs e)
        {
            await App.Current.MainPage.DisplayAlert("Join Now", "To enroll with your institution download B-ACT. Make sure you have your institution's login and PIN before you start the new program.", "OK");
            await Xamarin.Essentials.Browser.OpenAsync("https://docs.example/enrollment-guide", Xamarin.Essentials.BrowserLaunchMode.SystemPreferred);

        }

        private async void LblCallNow_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (await DisplayAlert("Call Now", "Dr.Jordan Vale \n 555-0100 \n\nDr.Casey Lorne \n 555-0101", "Ok", "Cancel"))
                {
                    await Xamarin.Essentials.PhoneDialer.OpenAsync("5550100");
                }
            }
            catch (Exception ex)
            {

            }
        }

        private async void LblEmailUs_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (await DisplayAlert("Email Us", "Jordan Vale\n jordan.vale@contact.example \n\nCasey Lorne\n casey.lorne@contact.example", "Ok", "Cancel"))
                {
                    var message = new Xamarin.Essentials.EmailMessage
                    {
                        Subject = "",
                        Body = "",
                        To = new List<string> { "info@contact.example" },
                    };
                    await Xamarin.Essentials.Email.ComposeAsync(message);
                }
            }
            catch (Exception ex)
            {

            }
        }

        private async void TapMenuHome_Tapped(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}
