/*
 * Builds the whole survey update page in code. It sets up a title view with a title label and a
 * home tap target. The scrolling body holds transaction details, a list of star-rated questions, a
 * comment editor and a submit button, with a three-icon footer below. Labels, list and editor are
 * kept in fields so the rest of the class can fill and read them, and taps and clicks go to the
 * class's handlers. Colors and styles are looked up by resource key and cast, so a missing key or
 * a value of the wrong type throws while the page is being built.
 */
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Xamarin.Forms.PancakeView;
using PanCardView;
using Newtonsoft.Json;
using static BradeRen.Models.SurveyModel;
using BradeRen.Models;
using Xamarin.Forms.Internals;
using BradeRen.Control;

namespace BradeRen.Pages
{
    public partial class SurveyViewUpdatePage : ContentPage
    {
        /// <summary>
        /// Title view parts, shown through NavigationPage.SetTitleView; the title label starts
        /// empty.
        /// </summary>
        private StackLayout StackLayoutNavigation;
        private Grid GridMenu;
        private Label LblNavigationTitle;
        private TapGestureRecognizer TapMenuHome;
        private Grid GridLoginPage;
        /// <summary>
        /// Side columns of the outer grid start at zero width and the middle one fills the rest;
        /// they are kept as fields so their widths can be changed later.
        /// </summary>
        private ColumnDefinition gridColumn0;
        private ColumnDefinition gridColumn1;
        private ColumnDefinition gridColumn2;
        /// <summary>
        /// Transaction and survey labels all start with empty text and are meant to be filled after
        /// construction.
        /// </summary>
        private Label LblOutletCode;
        private Label LblBillDate;
        private Label LblSurveyTitle;
        private Label LblSurveyTextMultiLine;
        /// <summary>
        /// Each row is built by CreateRatingQuestionTemplate at a fixed height of 90.
        /// </summary>
        private ListView LvSurveyQuestionsList;
        /// <summary>
        /// MaxLength caps the comment at 500 characters.
        /// </summary>
        private Editor EntMemberFeedback;
        private Button BtnUpdate;
        private TapGestureRecognizer LblJoinNow;
        private TapGestureRecognizer LblCallNow;
        private TapGestureRecognizer LblEmailUs;

        /// <summary>
        /// Reads only application-level resources and casts the value to T, unlike
        /// FindColorResource, which checks page resources first.
        /// </summary>
        private static T FromResources<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// Builds the view tree top to bottom and must run before any field above is used. The
        /// title height is 35 on Android and 45 elsewhere; it is used for both the stack and the
        /// grid row so they match. The main grid gives the body a star row and the footer a fixed
        /// row of 70 on tablets, 55 otherwise.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = FromResources<Color>("PageBackgroundColor");

            // Navigation bar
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
                BackgroundColor = FromResources<Color>("NavigationBarColor")
            };
            GridMenu.RowDefinitions.Add(new RowDefinition { Height = new GridLength(navigationHeight) });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

            var titleStack = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(3),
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
                TextColor = FromResources<Color>("NavigationBarLabelColor"),
                Margin = new Thickness(0, 5, 0, 0),
                HorizontalTextAlignment = TextAlignment.Start
            };
            titleStack.Children.Add(LblNavigationTitle);
            GridMenu.Children.Add(titleStack);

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
                TextColor = FromResources<Color>("NavigationBarLabelColor"),
                FontSize = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = FromResources<string>("IcoFont")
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
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(Device.Idiom == TargetIdiom.Tablet ? 70 : 55) });

            var bodyStack = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(bodyStack, 0);

            var scrollView = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };

            var contentStack = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.Start
            };

            // Transaction header
            var transactionHeaderFrame = new Frame
            {
                CornerRadius = 3,
                Margin = new Thickness(5, 4, 5, 0),
                Padding = new Thickness(1),
                HasShadow = true,
                BackgroundColor = FromResources<Color>("PageFooterBarColor"),
                Content = new Label
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(10, 0, 10, 0),
                    Text = "Transaction Details",
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = FromResources<Color>("PageFooterIconColor"),
                    FontSize = 18,
                    HeightRequest = 32
                }
            };
            contentStack.Children.Add(transactionHeaderFrame);

            // Transaction details
            var transactionFrame = new Frame
            {
                CornerRadius = 3,
                Margin = new Thickness(5, 4, 5, 4),
                Padding = new Thickness(1),
                HasShadow = true,
                BackgroundColor = FromResources<Color>("FrameVoucherBackgroundColor")
            };

            var transactionGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 1,
                Margin = new Thickness(5, 2, 5, 4)
            };
            transactionGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            transactionGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
            transactionGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(75) });
            transactionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
            transactionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.37, GridUnitType.Star) });
            transactionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.38, GridUnitType.Star) });

            var outletStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(outletStack, 0);
            Grid.SetColumn(outletStack, 0);
            outletStack.Children.Add(new Label
            {
                FontSize = 14,
                Text = "POS :",
                TextColor = FromResources<Color>("LabelTextColor"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                Padding = new Thickness(5, 0, 0, 5)
            });
            LblOutletCode = new Label
            {
                FontSize = 14,
                Text = "",
                TextColor = FromResources<Color>("LabelTextColor"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                Padding = new Thickness(0, 0, 0, 5)
            };
            outletStack.Children.Add(LblOutletCode);
            transactionGrid.Children.Add(outletStack);

            var dateStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(dateStack, 0);
            Grid.SetColumn(dateStack, 2);
            dateStack.Children.Add(new Label
            {
                FontSize = 14,
                Text = "Date :",
                TextColor = FromResources<Color>("NavigationBarColor"),
                HorizontalOptions = LayoutOptions.End,
                Padding = new Thickness(5, 0, 0, 5)
            });
            LblBillDate = new Label
            {
                FontSize = 14,
                Text = "",
                TextColor = FromResources<Color>("LabelTextColor"),
                HorizontalOptions = LayoutOptions.End,
                Padding = new Thickness(0, 0, 2, 5)
            };
            dateStack.Children.Add(LblBillDate);
            transactionGrid.Children.Add(dateStack);

            var surveyTitleStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(surveyTitleStack, 1);
            Grid.SetColumn(surveyTitleStack, 0);
            Grid.SetColumnSpan(surveyTitleStack, 3);
            LblSurveyTitle = new Label
            {
                FontSize = 16,
                Text = "",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = FromResources<Color>("LabelIconColor"),
                Padding = new Thickness(5, 0, 5, 0)
            };
            surveyTitleStack.Children.Add(LblSurveyTitle);
            transactionGrid.Children.Add(surveyTitleStack);

            var surveyTextStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(surveyTextStack, 2);
            Grid.SetColumn(surveyTextStack, 0);
            Grid.SetColumnSpan(surveyTextStack, 3);
            LblSurveyTextMultiLine = new Label
            {
                FontSize = 14,
                Text = "",
                TextColor = FromResources<Color>("LabelTextColor"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                Padding = new Thickness(5, 0, 2, 5),
                LineBreakMode = LineBreakMode.WordWrap,
                MaxLines = 4
            };
            surveyTextStack.Children.Add(LblSurveyTextMultiLine);
            transactionGrid.Children.Add(surveyTextStack);

            transactionFrame.Content = transactionGrid;
            contentStack.Children.Add(transactionFrame);

            // Rating header
            var ratingHeaderFrame = new Frame
            {
                CornerRadius = 3,
                Margin = new Thickness(5, 4, 5, 0),
                Padding = new Thickness(1),
                HasShadow = true,
                BackgroundColor = FromResources<Color>("PageFooterBarColor"),
                Content = new Label
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(10, 0, 10, 0),
                    Text = "Rating: ★=Poor, ★★★★★= Excellent",
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = FromResources<Color>("PageFooterIconColor"),
                    FontSize = 16,
                    HeightRequest = 32
                }
            };
            contentStack.Children.Add(ratingHeaderFrame);

            // Survey questions
            LvSurveyQuestionsList = new ListView
            {
                SeparatorVisibility = SeparatorVisibility.None,
                RowHeight = 90,
                ItemTemplate = CreateRatingQuestionTemplate()
            };
            contentStack.Children.Add(LvSurveyQuestionsList);

            // Member feedback
            var feedbackStack = new StackLayout
            {
                Margin = new Thickness(5, 4, 5, 5),
                BackgroundColor = FromResources<Color>("FrameVoucherBackgroundColor")
            };
            feedbackStack.Children.Add(new Label
            {
                FontSize = 14,
                Text = "Member Suggestions / Comments: ",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = FromResources<Color>("LabelTextColor"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(5, 0, 0, 0)
            });
            EntMemberFeedback = new Editor
            {
                Placeholder = "Please write your comments here",
                Text = "",
                FontSize = 14,
                HeightRequest = 100,
                MaxLength = 500,
                Margin = new Thickness(5, 0, 5, 5),
                BackgroundColor = Color.FromHex("#DDDDDD"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                AutoSize = EditorAutoSizeOption.TextChanges
            };
            feedbackStack.Children.Add(EntMemberFeedback);
            feedbackStack.Children.Add(new Label
            {
                FontSize = 12,
                Text = " Mandatory Question",
                IsVisible = false,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.Red,
                HorizontalOptions = LayoutOptions.Start,
                Padding = new Thickness(5, 0, 0, 5)
            });
            contentStack.Children.Add(feedbackStack);

            BtnUpdate = new Button
            {
                Text = "Submit Rating",
                Margin = new Thickness(5, 4, 5, 25)
            };
            BtnUpdate.Clicked += BtnUpdate_Clicked;
            contentStack.Children.Add(BtnUpdate);

            scrollView.Content = contentStack;
            bodyStack.Children.Add(scrollView);
            mainGrid.Children.Add(bodyStack);

            // Footer
            var footerStack = new StackLayout
            {
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(footerStack, 1);

            var footerGrid = new Grid
            {
                ColumnSpacing = 1,
                Padding = new Thickness(0, 5, 0, 10),
                Margin = new Thickness(0, 0, 0, 0),
                BackgroundColor = FromResources<Color>("PageFooterBarColor")
            };
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var joinStack = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(joinStack, 0);
            var joinIcon = new Label
            {
                Text = "\uEC8F",
                Style = FromResources<Style>("LoginFooterLabelIcon")
            };
            LblJoinNow = new TapGestureRecognizer();
            LblJoinNow.Tapped += LblJoinNow_Tapped;
            joinIcon.GestureRecognizers.Add(LblJoinNow);
            joinStack.Children.Add(joinIcon);
            joinStack.Children.Add(new Label
            {
                Text = "Join Now",
                Style = FromResources<Style>("LoginFooterLabelText")
            });
            footerGrid.Children.Add(joinStack);

            var callStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(callStack, 1);
            var callIcon = new Label
            {
                Text = "\uEFBA",
                Style = FromResources<Style>("LoginFooterLabelIcon")
            };
            LblCallNow = new TapGestureRecognizer();
            LblCallNow.Tapped += LblCallNow_Tapped;
            callIcon.GestureRecognizers.Add(LblCallNow);
            callStack.Children.Add(callIcon);
            callStack.Children.Add(new Label
            {
                Text = "Call Us",
                Style = FromResources<Style>("LoginFooterLabelText")
            });
            footerGrid.Children.Add(callStack);

            var emailStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(emailStack, 2);
            var emailIcon = new Label
            {
                Text = "\uEF12",
                Style = FromResources<Style>("LoginFooterLabelIcon")
            };
            LblEmailUs = new TapGestureRecognizer();
            LblEmailUs.Tapped += LblEmailUs_Tapped;
            emailIcon.GestureRecognizers.Add(LblEmailUs);
            emailStack.Children.Add(emailIcon);
            emailStack.Children.Add(new Label
            {
                Text = "Email",
                Style = FromResources<Style>("LoginFooterLabelText")
            });
            footerGrid.Children.Add(emailStack);

            footerStack.Children.Add(footerGrid);
            mainGrid.Children.Add(footerStack);
            GridLoginPage.Children.Add(mainGrid);

            Content = GridLoginPage;
        }

        /// <summary>
        /// Returns a template whose factory runs for each cell the list creates, so every row gets
        /// its own rating bar, name scope and labels.
        /// </summary>
        private DataTemplate CreateRatingQuestionTemplate()
        {
            return new DataTemplate(() =>
            {
                var viewCell = new ViewCell();
                var ratingBar = new RattingBar();

                // A separate name scope per cell lets "customRattingBar" be registered once in
                // every cell without clashing.
                var nameScope = new NameScope();
                NameScope.SetNameScope(viewCell, nameScope);
                ((INameScope)nameScope).RegisterName("customRattingBar", ratingBar);
                // StyleId is given the same name only when it has none yet.
                if (ratingBar.StyleId == null)
                {
                    ratingBar.StyleId = "customRattingBar";
                }

                var cardFrame = new Frame
                {
                    CornerRadius = 3f,
                    Margin = new Thickness(5, 4, 5, 4),
                    Padding = new Thickness(1),
                    HasShadow = true,
                    BackgroundColor = FindColorResource("FrameVoucherBackgroundColor"),
                    VerticalOptions = LayoutOptions.Start,
                };

                var grid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 1,
                    Margin = new Thickness(5, 2, 5, 4),
                };
                // Two rows of 40 each: the question on top, the mandatory note and the rating
                // below.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
                // Width is split 45 to 55; for example, on a 300-wide grid that is 135 and 165.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.45, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.55, GridUnitType.Star) });

                var questionFrame = new Frame
                {
                    CornerRadius = 3f,
                    Margin = new Thickness(0, 0, 0, 0),
                    Padding = new Thickness(1),
                    HasShadow = true,
                    BackgroundColor = FindColorResource("FrameVoucherBackgroundColor"),
                };
                // The question spans both columns of the top row.
                Grid.SetRow(questionFrame, 0);
                Grid.SetColumn(questionFrame, 0);
                Grid.SetColumnSpan(questionFrame, 2);

                var questionLabel = new Label
                {
                    FontSize = 14,
                    TextColor = FindColorResource("LabelTextColor"),
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Padding = new Thickness(0, 0, 2, 5),
                    LineBreakMode = LineBreakMode.WordWrap,
                    MaxLines = 2,
                };
                // The path resolves against the row's item, so each item needs a
                // SurveyQuestionText property for text to show.
                questionLabel.SetBinding(Label.TextProperty, new Binding("SurveyQuestionText"));
                questionFrame.Content = questionLabel;
                grid.Children.Add(questionFrame);

                var mandatoryLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Start,
                };
                Grid.SetRow(mandatoryLayout, 1);
                Grid.SetColumn(mandatoryLayout, 0);

                var mandatoryLabel = new Label
                {
                    FontSize = 12,
                    Text = " Mandatory Question",
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = Color.Red,
                    HorizontalOptions = LayoutOptions.Start,
                    Padding = new Thickness(5, 0, 0, 5),
                };
                // The note shows only while the item's IsShowError is true.
                mandatoryLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsShowError"));
                mandatoryLayout.Children.Add(mandatoryLabel);
                grid.Children.Add(mandatoryLayout);

                var ratingLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.End,
                };
                Grid.SetRow(ratingLayout, 1);
                Grid.SetColumn(ratingLayout, 1);

                var ratingLabel = new Label
                {
                    FontSize = 14,
                    Text = "Rating: ",
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.End,
                    TextColor = FindColorResource("LabelTextColor"),
                    HorizontalOptions = LayoutOptions.End,
                    Padding = new Thickness(0, 0, 0, 5),
                };
                ratingLayout.Children.Add(ratingLabel);

                ratingBar.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                ratingBar.SetValue(RattingBar.ImageWidthProperty, 20d);
                ratingBar.SetValue(RattingBar.ImageHeightProperty, 20d);
                // The command comes from the item, and the two-way SelectedStarValue binding
                // writes the chosen star count back to the item's MemberRating.
                ratingBar.SetBinding(RattingBar.CommandProperty, new Binding("rattingBarCommand"));
                ratingBar.SetBinding(RattingBar.SelectedStarValueProperty, new Binding("MemberRating") { Mode = BindingMode.TwoWay });
                // Filled and empty star images are given by name.
                ratingBar.SetValue(RattingBar.FillStarImageProperty, "fillstar");
                ratingBar.SetValue(RattingBar.EmptyStarImageProperty, "emptystar");
                ratingLayout.Children.Add(ratingBar);
                grid.Children.Add(ratingLayout);

                cardFrame.Content = grid;
                viewCell.View = cardFrame;
                return viewCell;
            });
        }

        /// <summary>
        /// Page resources win over application resources with the same key. If the page has no
        /// "LabelTextColor", the application's value is used. The cast throws if the value is not a
        /// Color.
        /// </summary>
        private Color FindColorResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return (Color)value;
            }
            return (Color)Application.Current.Resources[key];
        }
    }
}
