/*
 * Builds the survey list page's whole visual tree in code. It sets a custom navigation title view
 * with a title label and a home icon. The body is an outer grid whose side columns start at zero
 * width. Its centre column holds a scrolling area with two header frames and two list views, one
 * for pending feedback and one for shared feedback, and under that a three-item footer bar. Tap
 * and selection events go to handler methods of the same partial class. The cells from
 * CreateSurveyCell bind to the properties OutletCode, BillDate, SurveyTitle, SurveyTextMultiLines
 * and MemberAvgRating of each list item.
 */
using BradeRen.Helpers;
using BradeRen.Models;
using BradeRen.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages
{
    public partial class SurveyListPage : ContentPage
    {
        /// <summary>
        /// These controls are held as fields so the rest of the class can reach them after
        /// InitializeComponent has built them.
        /// </summary>
        private StackLayout StackLayoutNavigation;
        private Grid GridMenu;
        private Label LblNavigationTitle;
        private TapGestureRecognizer TapMenuHome;
        private Grid GridLoginPage;
        /// <summary>
        /// Only the outer grid's column definitions are kept as fields. Columns 0 and 2 start at
        /// zero width, so column 1 (star) gives the content the full page width.
        /// </summary>
        private ColumnDefinition gridColumn0;
        private ColumnDefinition gridColumn1;
        private ColumnDefinition gridColumn2;
        private Frame FrmPendingFeedbacks;
        private ListView LvOpenSurveyList;
        private Frame FrmClosedFeedbacks;
        private ListView LvClosedSurveyList;
        /// <summary>
        /// Despite the Lbl prefix, these three fields hold tap recognizers, each attached to a
        /// footer icon label.
        /// </summary>
        private TapGestureRecognizer LblJoinNow;
        private TapGestureRecognizer LblCallNow;
        private TapGestureRecognizer LblEmailUs;

        /// <summary>
        /// Builds each subtree, adds it to its parent, and assigns Content last. Colours are read
        /// once from Application.Current.Resources with a cast, so each key must exist and hold the
        /// matching type. The navigation height is 35 on Android and 45 elsewhere. That one value
        /// sizes both StackLayoutNavigation and GridMenu's single row, so the two stay equal. In
        /// GridMenu, the title sits in the star column 0 and the home icon in the 40-wide column 2,
        /// leaving the 50-wide column 1 as an empty gap. The footer row is 70 high on tablets and
        /// 55 otherwise, and the star row above it takes the remaining height.
        /// </summary>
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
            LvOpenSurveyList.ItemTemplate = new DataTemplate(CreateSurveyCell);
            LvOpenSurveyList.ItemSelected += LvOpenSurveyList_ItemSelected;
            surveyLists.Children.Add(LvOpenSurveyList);

            FrmClosedFeedbacks = CreateHeaderFrame("Feedbacks Shared");
            surveyLists.Children.Add(FrmClosedFeedbacks);

            LvClosedSurveyList = new ListView
            {
                SeparatorVisibility = SeparatorVisibility.None,
                RowHeight = 160
            };
            LvClosedSurveyList.ItemTemplate = new DataTemplate(CreateSurveyCell);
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

        /// <summary>
        /// Makes a shadowed section header for one list. The label asks for 32 of height, and the
        /// frame's padding of 1 on each side brings the header to 34.
        /// </summary>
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

        /// <summary>
        /// Builds one footer item: an icon glyph above a caption, each styled from a named resource
        /// style. The item is placed in the given column of the footer grid.
        /// </summary>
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
            // Only the icon label gets the tap recognizer, so a tap on the caption below it does
            // not raise the handler.
            iconLabel.GestureRecognizers.Add(tap);
            layout.Children.Add(iconLabel);

            layout.Children.Add(new Label
            {
                Text = text,
                Style = (Style)Application.Current.Resources["LoginFooterLabelText"]
            });
            return layout;
        }

        /// <summary>
        /// Used as the DataTemplate factory for both lists. It is called for each cell the ListView
        /// creates, so every cell gets its own controls. Bindings resolve against the cell's
        /// BindingContext, which is the list item.
        /// </summary>
        private static ViewCell CreateSurveyCell()
        {
            var grid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 1,
                Margin = new Thickness(5, 2, 5, 4)
            };
            // The fixed rows total 20+25+75+25 = 145. With a RowSpacing of 1 between the four
            // rows, the grid content comes to 148 high.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(75) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
            // The star shares sum to 1.0. On a grid 400 wide, the columns come out at 100, 148 and
            // 152.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.37, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.38, GridUnitType.Star) });

            // Outlet code
            var posStack = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.StartAndExpand };
            Grid.SetRow(posStack, 0);
            Grid.SetColumn(posStack, 0);
            var posCaption = CreateLabel(14, "LabelTextColor", new Thickness(5, 0, 0, 5));
            posCaption.Text = "POS :";
            posCaption.HorizontalOptions = LayoutOptions.Start;
            posCaption.HorizontalTextAlignment = TextAlignment.Start;
            posStack.Children.Add(posCaption);
            var posValue = CreateLabel(14, "LabelTextColor", new Thickness(0, 0, 2, 5));
            // Shows the item's OutletCode after the "POS :" caption. This binding uses the default
            // one-way mode for Label.Text.
            posValue.SetBinding(Label.TextProperty, "OutletCode");
            posValue.HorizontalOptions = LayoutOptions.Start;
            posValue.HorizontalTextAlignment = TextAlignment.Start;
            posStack.Children.Add(posValue);
            grid.Children.Add(posStack);

            var posStackSecond = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.StartAndExpand };
            Grid.SetRow(posStackSecond, 0);
            Grid.SetColumn(posStackSecond, 0);
            var posCaptionSecond = CreateLabel(14, "LabelTextColor", new Thickness(5, 0, 0, 5));
            posCaptionSecond.Text = "POS :";
            posCaptionSecond.HorizontalOptions = LayoutOptions.Start;
            posCaptionSecond.HorizontalTextAlignment = TextAlignment.Start;
            posStackSecond.Children.Add(posCaptionSecond);
            var posValueSecond = CreateLabel(14, "LabelTextColor", new Thickness(0, 0, 2, 5));
            posValueSecond.SetBinding(Label.TextProperty, "OutletCode");
            posValueSecond.HorizontalOptions = LayoutOptions.Start;
            posValueSecond.HorizontalTextAlignment = TextAlignment.Start;
            posStackSecond.Children.Add(posValueSecond);
            grid.Children.Add(posStackSecond);

            // Bill date
            var dateStack = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.EndAndExpand };
            Grid.SetRow(dateStack, 0);
            // The date goes in the widest column, 2, and EndAndExpand pushes it to the right edge
            // of the row.
            Grid.SetColumn(dateStack, 2);
            var dateCaption = CreateLabel(14, "LabelTextColor", new Thickness(5, 0, 0, 5));
            dateCaption.Text = "Date :";
            dateCaption.HorizontalOptions = LayoutOptions.End;
            dateStack.Children.Add(dateCaption);
            var dateValue = CreateLabel(14, "LabelTextColor", new Thickness(0, 0, 2, 5));
            dateValue.SetBinding(Label.TextProperty, "BillDate");
            dateValue.HorizontalOptions = LayoutOptions.End;
            dateStack.Children.Add(dateValue);
            grid.Children.Add(dateStack);

            // Survey title
            var titleStack = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand };
            Grid.SetRow(titleStack, 1);
            Grid.SetColumn(titleStack, 0);
            // The title spans all three columns, so its width does not depend on the star shares.
            Grid.SetColumnSpan(titleStack, 3);
            var titleLabel = CreateLabel(16, "LabelIconColor", new Thickness(5, 0, 5, 0));
            titleLabel.SetBinding(Label.TextProperty, "SurveyTitle");
            titleLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            titleStack.Children.Add(titleLabel);
            grid.Children.Add(titleStack);

            // Survey text
            var textStack = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.StartAndExpand };
            Grid.SetRow(textStack, 2);
            Grid.SetColumn(textStack, 0);
            Grid.SetColumnSpan(textStack, 3);
            var textLabel = CreateLabel(14, "LabelTextColor", new Thickness(5, 0, 2, 5));
            textLabel.SetBinding(Label.TextProperty, "SurveyTextMultiLines");
            textLabel.HorizontalOptions = LayoutOptions.Start;
            textLabel.HorizontalTextAlignment = TextAlignment.Start;
            textLabel.LineBreakMode = LineBreakMode.WordWrap;
            // The text wraps at word breaks and stops at four lines inside the 75-high row.
            textLabel.MaxLines = 4;
            textStack.Children.Add(textLabel);
            grid.Children.Add(textStack);

            // Overall rating
            var ratingStack = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.StartAndExpand };
            Grid.SetRow(ratingStack, 3);
            Grid.SetColumn(ratingStack, 0);
            Grid.SetColumnSpan(ratingStack, 3);
            var ratingCaption = CreateLabel(14, "LabelTextColor", new Thickness(5, 0, 0, 5));
            ratingCaption.Text = "Overall Rating: ";
            ratingCaption.VerticalTextAlignment = TextAlignment.Center;
            ratingCaption.HorizontalOptions = LayoutOptions.Start;
            ratingStack.Children.Add(ratingCaption);
            // The rating value takes its text colour from the PageFooterBarColor key, the same key
            // used for the header and footer backgrounds.
            var ratingValue = CreateLabel(16, "PageFooterBarColor", new Thickness(0, 0, 2, 5));
            ratingValue.SetBinding(Label.TextProperty, "MemberAvgRating");
            ratingValue.VerticalTextAlignment = TextAlignment.Start;
            ratingValue.HorizontalOptions = LayoutOptions.Start;
            ratingStack.Children.Add(ratingValue);
            grid.Children.Add(ratingStack);

            var frame = new Frame
            {
                CornerRadius = 3,
                Margin = new Thickness(5, 4, 5, 4),
                Padding = new Thickness(1),
                HasShadow = true
            };
            // With a dynamic resource, the frame's background follows later changes to
            // FrameVoucherBackgroundColor, unlike the one-time lookups in InitializeComponent.
            frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameVoucherBackgroundColor");
            frame.Content = grid;

            return new ViewCell { View = frame };
        }

        /// <summary>
        /// Makes a label with the given font size and padding, and ties its text colour to the
        /// named resource key. The third argument is applied as Padding.
        /// </summary>
        private static Label CreateLabel(double fontSize, string colorKey, Thickness padding)
        {
            var label = new Label
            {
                FontSize = fontSize,
                Padding = padding
            };
            // The colour key is linked rather than read, so the colour follows later changes to
            // that resource. If the key is not found, no exception is thrown here.
            label.SetDynamicResource(Label.TextColorProperty, colorKey);
            return label;
        }
    }
}
