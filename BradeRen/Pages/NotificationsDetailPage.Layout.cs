/*
 * Builds the notification detail page in code: navigation bar, card strip, message header, web
 * view body and footer.
 */
using Xamarin.Forms;

namespace BradeRen.Pages
{
    public partial class NotificationsDetailPage
    {
        static T GetResource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        void InitializeComponent()
        {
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
                Margin = new Thickness(0),
                BackgroundColor = GetResource<Color>("NavigationBarColor")
            };
            GridMenu.RowDefinitions.Add(new RowDefinition { Height = navigationHeight });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = 50 });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });

            var titleStack = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(1),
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
                TextColor = GetResource<Color>("NavigationBarLabelColor"),
                Margin = new Thickness(0, 5, 0, 0),
                HorizontalTextAlignment = TextAlignment.Start
            };
            titleStack.Children.Add(LblNavigationTitle);
            GridMenu.Children.Add(titleStack);

            var notificationsStack = new StackLayout
            {
                Padding = new Thickness(3),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(notificationsStack, 1);
            TapMenuNotifications = new TapGestureRecognizer();
            TapMenuNotifications.Tapped += TapMenuNotifications_Tapped;
            notificationsStack.GestureRecognizers.Add(TapMenuNotifications);
            var notificationsIcon = new Label
            {
                Text = "\uEEA3",
                TextColor = GetResource<Color>("NavigationBarLabelColor"),
                FontSize = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                FontFamily = GetResource<string>("IcoFont")
            };
            notificationsStack.Children.Add(notificationsIcon);
            GridMenu.Children.Add(notificationsStack);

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
                BackgroundColor = GetResource<Color>("BadgeIconColor")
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
                TextColor = GetResource<Color>("NavigationBarLabelColor"),
                FontSize = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = GetResource<string>("IcoFont")
            };
            homeStack.Children.Add(homeIcon);
            GridMenu.Children.Add(homeStack);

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
                RowSpacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            Grid.SetColumn(mainGrid, 1);
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = 50 });

            var messageGrid = new Grid
            {
                RowSpacing = 1,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            Grid.SetRow(messageGrid, 0);
            messageGrid.RowDefinitions.Add(new RowDefinition { Height = 35 });
            messageGrid.RowDefinitions.Add(new RowDefinition { Height = 80 });
            messageGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Card details
            var cardGrid = new Grid
            {
                RowSpacing = 0,
                Margin = new Thickness(0, 2, 0, 2),
                Padding = new Thickness(10, 0, 10, 0),
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = GetResource<Color>("NavigationBarColor"),
                HeightRequest = 35
            };
            Grid.SetRow(cardGrid, 0);
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = 30 });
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
                TextColor = GetResource<Color>("CardNumberTextColor"),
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
                TextColor = GetResource<Color>("CardNumberTextColor"),
                FontSize = 18,
                HeightRequest = 30
            };
            Grid.SetColumn(LblCardNo, 1);
            cardGrid.Children.Add(LblCardNo);

            var validTillLabel = new Label
            {
                Text = "VALID TILL",
                TextColor = GetResource<Color>("CardNumberTextColor"),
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
                TextColor = GetResource<Color>("CardNumberTextColor"),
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

            messageGrid.Children.Add(cardGrid);

            // Message header
            var messageFrame = new Frame
            {
                CornerRadius = 3,
                Margin = new Thickness(5, 4, 5, 9),
                Padding = new Thickness(1),
                HasShadow = true,
                BackgroundColor = GetResource<Color>("FrameVoucherBackgroundColor")
            };
            Grid.SetRow(messageFrame, 1);

            var messageHeaderGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 1,
                Margin = new Thickness(5, 2, 5, 4)
            };
            messageHeaderGrid.RowDefinitions.Add(new RowDefinition { Height = 40 });
            messageHeaderGrid.RowDefinitions.Add(new RowDefinition { Height = 20 });

            LblMessageTitle = new Label
            {
                FontSize = 16,
                Text = "",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                LineBreakMode = LineBreakMode.WordWrap,
                MaxLines = 2,
                Padding = new Thickness(5, 0, 5, 0)
            };
            Grid.SetRow(LblMessageTitle, 0);
            messageHeaderGrid.Children.Add(LblMessageTitle);

            var receivedStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(receivedStack, 1);
            var receivedLabel = new Label
            {
                FontSize = 14,
                Text = "Received :",
                TextColor = GetResource<Color>("NavigationBarColor"),
                HorizontalOptions = LayoutOptions.End,
                Padding = new Thickness(5, 0, 0, 5)
            };
            receivedStack.Children.Add(receivedLabel);
            LblMessageDate = new Label
            {
                FontSize = 14,
                Text = "",
                TextColor = GetResource<Color>("NavigationBarColor"),
                HorizontalOptions = LayoutOptions.End,
                Padding = new Thickness(0, 0, 2, 5)
            };
            receivedStack.Children.Add(LblMessageDate);
            messageHeaderGrid.Children.Add(receivedStack);

            messageFrame.Content = messageHeaderGrid;
            messageGrid.Children.Add(messageFrame);

            // Message body
            WebViewNotificationDetails = new WebView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10, 0, 10, 0)
            };
            Grid.SetRow(WebViewNotificationDetails, 2);
            messageGrid.Children.Add(WebViewNotificationDetails);

            mainGrid.Children.Add(messageGrid);

            // Footer
            var footerStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(footerStack, 1);

            var footerGrid = new Grid
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 50,
                BackgroundColor = GetResource<Color>("PageFooterBarColor")
            };
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            LblPreviousMsg = new Label
            {
                IsVisible = false,
                Text = "\uEA6C",
                TextColor = GetResource<Color>("PageFooterIconColor"),
                FontSize = 25,
                Margin = new Thickness(20, 0, 0, 0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                FontFamily = GetResource<string>("IcoFont")
            };
            Grid.SetColumn(LblPreviousMsg, 0);
            TapPrevious = new TapGestureRecognizer();
            TapPrevious.Tapped += TapPrevious_Tapped;
            LblPreviousMsg.GestureRecognizers.Add(TapPrevious);
            footerGrid.Children.Add(LblPreviousMsg);

            var deleteLabel = new Label
            {
                Text = "\uEE09",
                TextColor = GetResource<Color>("PageFooterIconColor"),
                FontSize = 25,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = GetResource<string>("IcoFont")
            };
            Grid.SetColumn(deleteLabel, 1);
            TapDelete = new TapGestureRecognizer();
            TapDelete.Tapped += TapDelete_Tapped;
            deleteLabel.GestureRecognizers.Add(TapDelete);
            footerGrid.Children.Add(deleteLabel);

            LblNextMsg = new Label
            {
                IsVisible = false,
                Text = "\uEA6D",
                TextColor = GetResource<Color>("PageFooterIconColor"),
                FontSize = 25,
                Margin = new Thickness(0, 0, 20, 0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.End,
                FontFamily = GetResource<string>("IcoFont")
            };
            Grid.SetColumn(LblNextMsg, 2);
            TapNext = new TapGestureRecognizer();
            TapNext.Tapped += TapNext_Tapped;
            LblNextMsg.GestureRecognizers.Add(TapNext);
            footerGrid.Children.Add(LblNextMsg);

            footerStack.Children.Add(footerGrid);
            mainGrid.Children.Add(footerStack);

            GridLoginPage.Children.Add(mainGrid);
            Content = GridLoginPage;
        }
    }
}
