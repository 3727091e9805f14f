using Xamarin.Forms;
using Newtonsoft.Json.Linq;
using Xamarin.Forms.Xaml;
using BradeRen.CoreApiService.Models;
using BradeRen.Contexts;
using BradeRen.Helpers;
using Xamarin.Forms.PancakeView;
using BradeRen.ViewModels;
using Xamarin.Forms.Internals;
using BradeRen.Control;

namespace BradeRen.Pages
{
    public partial class SurveyViewUpdatePage : ContentPage
    {
        private DataTemplate CreateRatingQuestionTemplate()
        {
            return new DataTemplate(() =>
            {
                var viewCell = new ViewCell();
                var ratingBar = new RattingBar();

                var nameScope = new NameScope();
                NameScope.SetNameScope(viewCell, nameScope);
                ((INameScope)nameScope).RegisterName("customRattingBar", ratingBar);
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
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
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
                ratingBar.SetBinding(RattingBar.CommandProperty, new Binding("rattingBarCommand"));
                ratingBar.SetBinding(RattingBar.SelectedStarValueProperty, new Binding("MemberRating") { Mode = BindingMode.TwoWay });
                ratingBar.SetValue(RattingBar.FillStarImageProperty, "fillstar");
                ratingBar.SetValue(RattingBar.EmptyStarImageProperty, "emptystar");
                ratingLayout.Children.Add(ratingBar);
                grid.Children.Add(ratingLayout);

                cardFrame.Content = grid;
                viewCell.View = cardFrame;
                return viewCell;
            });
        }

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
