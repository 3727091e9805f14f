/*
 * Builds the row template for the page's list in code: each row is a shadowed card with a two-line
 * text label in a framed top row and a right-aligned "Rating: " caption with star text below it.
 * Colors come from a lookup that prefers the page's own resources and falls back to the
 * application's. Text and star color are bound by property name, so each bound item must expose
 * SurveyQuestionText, MemberRatingStars and StarColor.
 */
using System.Collections.Generic;
using BradeRen.Cells;
using BradeRen.Models;
using BradeRen.Models.ResponseClasses;
using BradeRen.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurveyViewPage : ContentPage
    {
        Survey surveyPage;
        int surveyPageNum = 0;
        List<Torrelix_Response> responseList = new List<Torrelix_Response>();
        public SurveyViewPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads the key from the page's Resources when present; otherwise the application indexer
        /// is used, which throws KeyNotFoundException if the key is missing there too. The cast
        /// throws if the resource is not a Color.
        /// </summary>
        Color ResourceColor(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (Color)value;
            return (Color)Application.Current.Resources[key];
        }

        DataTemplate CreateSurveyQuestionTemplate()
        {
            // The factory runs for each cell the list creates, so every row gets its own controls
            // and resource colors are read then, not when the template is built.
            return new DataTemplate(() =>
            {
                var questionLabel = new Label
                {
                    FontSize = 14,
                    TextColor = ResourceColor("LabelTextColor"),
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Padding = new Thickness(0, 0, 2, 5),
                    LineBreakMode = LineBreakMode.WordWrap,
                    MaxLines = 2
                };
                // Binding paths resolve against the cell's BindingContext, the list item for that
                // row.
                questionLabel.SetBinding(Label.TextProperty, "SurveyQuestionText");

                var questionFrame = new Frame
                {
                    CornerRadius = 3,
                    Margin = new Thickness(0, 0, 0, 0),
                    Padding = new Thickness(1),
                    HasShadow = true,
                    BackgroundColor = ResourceColor("FrameVoucherBackgroundColor"),
                    Content = questionLabel
                };
                // Row 0 is fixed at 40 units, so MaxLines 2 with word wrap cuts off longer text
                // instead of growing the card.
                Grid.SetRow(questionFrame, 0);

                var ratingCaption = new Label
                {
                    FontSize = 14,
                    Text = "Rating: ",
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = ResourceColor("LabelTextColor"),
                    HorizontalOptions = LayoutOptions.Start,
                    Padding = new Thickness(5, 0, 0, 5)
                };

                var starsLabel = new Label
                {
                    FontSize = 18,
                    VerticalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Padding = new Thickness(0, 0, 2, 5)
                };
                starsLabel.SetBinding(Label.TextProperty, "MemberRatingStars");
                // Star color comes from each item rather than from resources, so it can differ per
                // row.
                starsLabel.SetBinding(Label.TextColorProperty, "StarColor");

                var ratingLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                // EndAndExpand pushes the caption and stars to the right edge of row 1.
                Grid.SetRow(ratingLayout, 1);
                ratingLayout.Children.Add(ratingCaption);
                ratingLayout.Children.Add(starsLabel);

                var grid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 1,
                    Margin = new Thickness(5, 2, 5, 4)
                };
                // Fixed row heights give every card the same inner height: 40 + 1 row spacing + 30
                // = 71 units, plus margins.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                grid.Children.Add(questionFrame);
                grid.Children.Add(ratingLayout);

                var cardFrame = new Frame
                {
                    CornerRadius = 3,
                    Margin = new Thickness(5, 4, 5, 4),
                    Padding = new Thickness(1),
                    HasShadow = true,
                    BackgroundColor = ResourceColor("FrameVoucherBackgroundColor"),
                    VerticalOptions = LayoutOptions.Start,
                    Content = grid
                };

                // The card is wrapped in a ViewCell because list templates must produce cells, not
                // bare views.
                return new ViewCell { View = cardFrame };
            });
        }
    }
}
