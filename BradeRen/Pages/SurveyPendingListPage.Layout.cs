/*
 * Builds the survey list page's whole view tree in code instead of markup. It covers a title view
 * with a title label and home icon, a scrolling area with a feedback banner above a survey list,
 * and a footer of three tappable icons. Colours, styles and the icon font are read by key from the
 * application resources. Fields keep references to the views and recognizers that the rest of the
 * class works with after InitializeComponent has run.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using Xamarin.Forms.Internals;

namespace BradeRen.Pages
{
    public partial class SurveyPendingListPage : ContentPage
    {
        /// <summary>
        /// Set as the navigation title view; its height request is 35 on Android and 45 elsewhere,
        /// the same as the single row of GridMenu.
        /// </summary>
        private StackLayout StackLayoutNavigation;
        private Grid GridMenu;
        private Label LblNavigationTitle;
        private TapGestureRecognizer TapMenuHome;
        private Grid GridLoginPage;
        /// <summary>
        /// The outer columns start at width 0, so the star-sized middle column holds all the
        /// content; the fields let those widths be changed later.
        /// </summary>
        private ColumnDefinition gridColumn0;
        private ColumnDefinition gridColumn1;
        private ColumnDefinition gridColumn2;
        private Frame FrmPendingFeedbacks;
        private ListView LvOpenSurveyList;
        /// <summary>
        /// These are tap recognizers, not labels; each is attached only to its footer icon, so
        /// tapping the caption text below an icon does nothing.
        /// </summary>
        private TapGestureRecognizer LblJoinNow;
        private TapGestureRecognizer LblCallNow;
        private TapGestureRecognizer LblEmailUs;

        /// <summary>
        /// Each resource lookup is cast straight to Color, Style or string, so every key used here
        /// must exist with a value of that type.
        /// </summary>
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

        /// <summary>
        /// The list's DataTemplate calls this for each cell it creates, so each cell gets its own
        /// grid whose labels bind to the item's OutletCode, BillDate, SurveyTitle and
        /// SurveyTextMultiLines.
        /// </summary>
        private object LoadSurveyItemTemplate()
        {
            var grid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 1,
                Margin = new Thickness(5, 2, 5, 4)
            };
            // The third row is 75 high to hold up to four wrapped lines of survey text.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(75) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
            // The weights add up to 1, so a 300-wide grid splits into 75, 111 and 114.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.37, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.38, GridUnitType.Star) });

            var posLayout = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.StartAndExpand };
            posLayout.Children.Add(new Label { Text = "POS :", FontSize = 14, TextColor = (Color)Application.Current.Resources["LabelTextColor"], HorizontalOptions = LayoutOptions.Start, Padding = new Thickness(5, 0, 0, 5) });
            var posLabel = new Label { FontSize = 14, TextColor = (Color)Application.Current.Resources["LabelTextColor"], HorizontalOptions = LayoutOptions.Start };
            posLabel.SetBinding(Label.TextProperty, "OutletCode");
            posLayout.Children.Add(posLabel);
            // The POS block goes in column 0 and the date in column 2, which leaves column 1 empty
            // between them.
            grid.Children.Add(posLayout, 0, 0);

            var dateLayout = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.EndAndExpand };
            dateLayout.Children.Add(new Label { Text = "Date :", FontSize = 14, TextColor = (Color)Application.Current.Resources["LabelTextColor"], HorizontalOptions = LayoutOptions.End, Padding = new Thickness(5, 0, 0, 5) });
            var dateLabel = new Label { FontSize = 14, TextColor = (Color)Application.Current.Resources["LabelTextColor"], HorizontalOptions = LayoutOptions.End, Padding = new Thickness(0, 0, 0, 5) };
            dateLabel.SetBinding(Label.TextProperty, "BillDate");
            dateLayout.Children.Add(dateLabel);
            grid.Children.Add(dateLayout, 2, 0);

            var titleLabel = new Label { FontSize = 16, TextColor = (Color)Application.Current.Resources["LabelIconColor"], HorizontalOptions = LayoutOptions.StartAndExpand, Padding = new Thickness(5, 0, 5, 0) };
            titleLabel.SetBinding(Label.TextProperty, "SurveyTitle");
            grid.Children.Add(titleLabel, 0, 1);
            // The span is set after adding, so the title stretches across all three columns.
            Grid.SetColumnSpan(titleLabel, 3);

            var textLabel = new Label { FontSize = 14, TextColor = (Color)Application.Current.Resources["LabelTextColor"], HorizontalOptions = LayoutOptions.Start, Padding = new Thickness(5, 0, 2, 5), LineBreakMode = LineBreakMode.WordWrap, MaxLines = 4 };
            textLabel.SetBinding(Label.TextProperty, "SurveyTextMultiLines");
            grid.Children.Add(textLabel, 0, 2);
            Grid.SetColumnSpan(textLabel, 3);

            var promptLabel = new Label { Text = "Click here to share your feedback »", FontSize = 15, FontAttributes = FontAttributes.Italic, TextColor = (Color)Application.Current.Resources["LabelTextColor"], HorizontalOptions = LayoutOptions.EndAndExpand, Padding = new Thickness(5, 0, 0, 5) };
            grid.Children.Add(promptLabel, 0, 3);
            Grid.SetColumnSpan(promptLabel, 3);

            var frame = new Frame
            {
                CornerRadius = 3,
                Margin = new Thickness(5, 4, 5, 4),
                Padding = new Thickness(1),
                HasShadow = true,
                BackgroundColor = (Color)Application.Current.Resources["FrameVoucherBackgroundColor"],
                Content = grid
            };
            // The frame is wrapped in a ViewCell because ListView templates must produce a cell,
            // not a bare view.
            return new ViewCell { View = frame };
        }
    }
}
