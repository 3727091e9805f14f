/*
 * A horizontal row of five star images that works as a rating input. The constructor builds the
 * stars once, and each tap stores that star's number as the two-way bound string
 * SelectedStarValue, then passes the same string to Command. Every bindable property except
 * Command triggers Redraw, which resizes all stars and picks the filled or empty image from the
 * parsed selection.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace BradeRen.Control
{
    //Star rating bar of the survey questions: one image per star, a tap on a star selects that many stars
    public class RattingBar : StackLayout
    {
        /// <summary>
        /// Sets how many Image children the constructor adds; Redraw casts each child back to
        /// Image.
        /// </summary>
        const int StarCount = 5;

        public static readonly BindableProperty ImageWidthProperty = BindableProperty.Create(nameof(ImageWidth), typeof(double), typeof(RattingBar), 20d, propertyChanged: Redraw);
        public static readonly BindableProperty ImageHeightProperty = BindableProperty.Create(nameof(ImageHeight), typeof(double), typeof(RattingBar), 20d, propertyChanged: Redraw);
        public static readonly BindableProperty FillStarImageProperty = BindableProperty.Create(nameof(FillStarImage), typeof(string), typeof(RattingBar), null, propertyChanged: Redraw);
        public static readonly BindableProperty EmptyStarImageProperty = BindableProperty.Create(nameof(EmptyStarImage), typeof(string), typeof(RattingBar), null, propertyChanged: Redraw);
        /// <summary>
        /// Two-way, so a tap writes the chosen star back to the bound source; the value is a string
        /// such as "3", not a number.
        /// </summary>
        public static readonly BindableProperty SelectedStarValueProperty = BindableProperty.Create(nameof(SelectedStarValue), typeof(string), typeof(RattingBar), null, BindingMode.TwoWay, propertyChanged: Redraw);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(RattingBar), null);

        public double ImageWidth { get => (double)GetValue(ImageWidthProperty); set => SetValue(ImageWidthProperty, value); }
        public double ImageHeight { get => (double)GetValue(ImageHeightProperty); set => SetValue(ImageHeightProperty, value); }
        public string FillStarImage { get => (string)GetValue(FillStarImageProperty); set => SetValue(FillStarImageProperty, value); }
        public string EmptyStarImage { get => (string)GetValue(EmptyStarImageProperty); set => SetValue(EmptyStarImageProperty, value); }
        public string SelectedStarValue { get => (string)GetValue(SelectedStarValueProperty); set => SetValue(SelectedStarValueProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }

        public RattingBar()
        {
            Orientation = StackOrientation.Horizontal;
            for (int i = 1; i <= StarCount; i++)
            {
                // Captured inside the loop so each star's handler keeps its own value: the third
                // star always reports "3".
                var value = i.ToString();
                var star = new Image();
                var tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) =>
                {
                    // Setting the value runs Redraw at once, so the stars are already repainted
                    // when Command receives the value; tapping the same star again raises no
                    // change.
                    SelectedStarValue = value;
                    Command?.Execute(value);
                };
                star.GestureRecognizers.Add(tap);
                Children.Add(star);
            }
            // Draws the stars with the default 20 by 20 size; their sources stay null until the
            // image properties are set.
            Redraw(this, null, null);
        }

        static void Redraw(BindableObject bindable, object oldValue, object newValue)
        {
            var bar = (RattingBar)bindable;
            // A null or non-numeric value leaves selected at 0, so all stars show empty. With "3",
            // children 0, 1 and 2 get FillStarImage and children 3 and 4 get EmptyStarImage.
            int.TryParse(bar.SelectedStarValue, out var selected);
            for (int i = 0; i < bar.Children.Count; i++)
            {
                var star = (Image)bar.Children[i];
                star.WidthRequest = bar.ImageWidth;
                star.HeightRequest = bar.ImageHeight;
                star.Source = i < selected ? bar.FillStarImage : bar.EmptyStarImage;
            }
        }
    }
}
