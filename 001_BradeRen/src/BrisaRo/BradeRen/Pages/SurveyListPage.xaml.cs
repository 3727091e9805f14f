using System.Timers;
using PanCardView;
using PanCardView.Extensions;
using PanCardView.ViewModels;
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
        }

        private static ViewCell CreateSurveyCell()
        {
            var grid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 1,
                Margin = new Thickness(5, 2, 5, 4)
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(75) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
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
            frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameVoucherBackgroundColor");
            frame.Content = grid;

            return new ViewCell { View = frame };
        }

        private static Label CreateLabel(double fontSize, string colorKey, Thickness padding)
        {
            var label = new Label
            {
                FontSize = fontSize,
                Padding = padding
            };
            label.SetDynamicResource(Label.TextColorProperty, colorKey);
            return label;
        }
    }
}
