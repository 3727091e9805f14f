/*
 * Builds, in code, the ViewCell for one reservation option: a framed grid with a bold title and
 * black rule, a wrapping body text, and a "BOOK NOW" label in the lower right half. The title and
 * body text come from bindings to ReservationTitle and ReservationText on the cell's binding
 * context. Colours are looked up by key through GetResourceColor, first in the page's resources,
 * then the application's, and otherwise fall back to Color.Default.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages
{
    public partial class ReservationOptionsPage : ContentPage
    {
        private ViewCell CreateReservationOptionCell()
        {
            var grid = new Grid
            {
                ColumnSpacing = 0d,
                RowSpacing = 0d,
                Margin = new Thickness(0d)
            };
            // Rows have absolute heights (40 for the title block, 50 for the text, 50 for the book
            // label), so the cell's height does not change with how far the text wraps.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40d) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50d) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50d) });
            // Two equal star columns each take half the width; only the book label uses a single
            // column, so it fills the right half of the last row.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.50d, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.50d, GridUnitType.Star) });

            var titleLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = GetResourceColor("PlaceholderTextColor"),
                FontSize = 16d,
                FontAttributes = FontAttributes.Bold,
                HeightRequest = 30d,
                Padding = new Thickness(10d, 0d, 10d, 0d)
            };
            // The path resolves against whatever object becomes the cell's BindingContext.
            titleLabel.SetBinding(Label.TextProperty, "ReservationTitle");

            var separator = new BoxView
            {
                HeightRequest = 1d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Black
            };

            var titleStack = new StackLayout
            {
                Margin = new Thickness(0d),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            titleStack.Children.Add(titleLabel);
            titleStack.Children.Add(separator);
            Grid.SetRow(titleStack, 0);
            Grid.SetColumn(titleStack, 0);
            // Spanning both columns lets the title and its separator stretch the full width of the
            // card.
            Grid.SetColumnSpan(titleStack, 2);
            grid.Children.Add(titleStack);

            var textLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = 16d,
                LineBreakMode = LineBreakMode.WordWrap,
                Padding = new Thickness(10d, 0d, 10d, 0d)
            };
            textLabel.SetBinding(Label.TextProperty, "ReservationText");
            Grid.SetRow(textLabel, 1);
            Grid.SetColumn(textLabel, 0);
            Grid.SetColumnSpan(textLabel, 2);
            grid.Children.Add(textLabel);

            // A HeightRequest of 40 centred in a 50-high row leaves 5 above and 5 below.
            var bookLabel = new Label
            {
                HeightRequest = 40d,
                FontSize = 16d,
                Margin = new Thickness(5d, 0d, 5d, 0d),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "BOOK NOW",
                BackgroundColor = GetResourceColor("PageFooterBarColor"),
                TextColor = Color.White
            };
            Grid.SetRow(bookLabel, 2);
            Grid.SetColumn(bookLabel, 1);
            grid.Children.Add(bookLabel);

            // Padding 1 leaves a thin edge of frame background around the grid; a bottom margin of
            // 9 plus the next cell's top margin of 4 spaces cards 13 apart.
            var frame = new Frame
            {
                CornerRadius = 3f,
                Margin = new Thickness(5d, 4d, 5d, 9d),
                Padding = new Thickness(1d),
                HasShadow = true,
                BackgroundColor = GetResourceColor("FrameVoucherBackgroundColor"),
                Content = grid
            };

            return new ViewCell { View = frame };
        }

        private Color GetResourceColor(string key)
        {
            // The cast requires the stored resource to be a Color; any other type throws
            // InvalidCastException rather than falling through.
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return (Color)value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return (Color)value;
            // Color.Default lets each control keep its platform default colour when neither
            // dictionary has the key.
            return Color.Default;
        }
    }
}
