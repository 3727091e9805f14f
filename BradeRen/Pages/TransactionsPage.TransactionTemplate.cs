/*
 * Builds, in code, the list cell that shows one transaction: a shadowed frame around a three-row,
 * three-column grid whose labels are bound to the item's properties. CreateTransactionCell lays
 * out the grid and calls CreateRowStack to put small horizontal stacks of labels into grid cells.
 * Caption labels carry fixed text, while value labels bind their text to one property path each.
 * Every color comes from GetResourceColor, which checks page resources first, then application
 * resources, then falls back to Color.Default. The nested TransactionItemTemplate returns a new
 * cell from its page on every call.
 */
using Xamarin.Forms;

namespace BradeRen.Pages
{
    public partial class TransactionsPage : ContentPage
    {
        private StackLayout StackLayoutNavigation;
        private Grid GridMenu;
        private Label LblNavigationTitle;
        private TapGestureRecognizer TapMenuNotifications;
        private Frame FrmMenuNotification;
        private TapGestureRecognizer TapFrmMenuNotifications;
        private Label LblMenuNotifications;
        private TapGestureRecognizer TapMenuHome;
        private Grid GridLoginPage;
        private ColumnDefinition gridColumn0;
        private ColumnDefinition gridColumn1;
        private ColumnDefinition gridColumn2;
        private IndicatorView indicatorView;
        private CarouselView TheCarousel;
        private Label LblCardNo;
        private Label LblCardExpiry;
        private ListView LvTransactionsList;
        private TapGestureRecognizer TapFooterUrl;
        private Image ImgFooterBanner;

        /// <summary>
        /// Each call returns a fresh ViewCell with its own views, and the bound paths resolve
        /// against whatever BindingContext that cell receives.
        /// </summary>
        private ViewCell CreateTransactionCell()
        {
            var frame = new Frame
            {
                CornerRadius = 3f,
                Margin = new Thickness(5, 4, 5, 4),
                Padding = new Thickness(1),
                HasShadow = true,
                BackgroundColor = GetResourceColor("FrameVoucherBackgroundColor")
            };

            var grid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 1,
                Margin = new Thickness(5, 2, 5, 4)
            };
            // Row heights are fixed at 20, 25 and 20 units; the taller middle row holds the outlet
            // name at font size 16.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            // Star weights 0.25, 0.37 and 0.38 add up to 1 and ColumnSpacing is 0, so a
            // 400-unit-wide grid gives columns of 100, 148 and 152.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.37, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.38, GridUnitType.Star) });

            // The top row uses only columns 0 and 2: POS at the left and Date pushed to the right,
            // with column 1 left empty.
            var posCaption = CreateCaptionLabel("POS :", LayoutOptions.Start);
            posCaption.HorizontalTextAlignment = TextAlignment.Start;
            var posValue = CreateValueLabel("POSCode", LayoutOptions.Start);
            posValue.HorizontalTextAlignment = TextAlignment.Start;
            grid.Children.Add(CreateRowStack(0, 0, LayoutOptions.StartAndExpand, posCaption, posValue));

            grid.Children.Add(CreateRowStack(0, 2, LayoutOptions.EndAndExpand,
                CreateCaptionLabel("Date :", LayoutOptions.End),
                CreateValueLabel("TransactionDate", LayoutOptions.End)));

            var outletName = new Label
            {
                FontSize = 16,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = GetResourceColor("CardNumberTextColor"),
                Padding = new Thickness(5, 0, 5, 0)
            };
            outletName.SetBinding(Label.TextProperty, "OutletName");
            var outletStack = CreateRowStack(1, 0, LayoutOptions.FillAndExpand, outletName);
            // Spanning all three columns gives the outlet name the full width instead of the
            // narrow first column.
            Grid.SetColumnSpan(outletStack, 3);
            grid.Children.Add(outletStack);

            // The bottom row spreads pax, bill amount and discount across the left, centre and
            // right columns.
            grid.Children.Add(CreateRowStack(2, 0, LayoutOptions.StartAndExpand,
                CreateCaptionLabel("Pax :", LayoutOptions.Start),
                CreateValueLabel("OutletPax", LayoutOptions.Start)));

            grid.Children.Add(CreateRowStack(2, 1, LayoutOptions.CenterAndExpand,
                CreateCaptionLabel("Bill Amt:", LayoutOptions.Start),
                CreateValueLabel("OutletBillAmount", LayoutOptions.Start)));

            grid.Children.Add(CreateRowStack(2, 2, LayoutOptions.EndAndExpand,
                CreateCaptionLabel("Discount :", LayoutOptions.End),
                CreateValueLabel("OutletBillDiscount", LayoutOptions.End)));

            frame.Content = grid;
            return new ViewCell { View = frame };
        }

        /// <summary>
        /// Setting the Grid row and column on the stack lets the plain Children.Add call above
        /// place it in that cell, and the children appear left to right in argument order.
        /// </summary>
        private StackLayout CreateRowStack(int row, int column, LayoutOptions horizontalOptions, params View[] children)
        {
            var stack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = horizontalOptions
            };
            Grid.SetRow(stack, row);
            Grid.SetColumn(stack, column);
            foreach (var child in children)
            {
                stack.Children.Add(child);
            }
            return stack;
        }

        /// <summary>
        /// Caption text is fixed; its padding leaves 5 units on the left and below.
        /// </summary>
        private Label CreateCaptionLabel(string text, LayoutOptions horizontalOptions)
        {
            return new Label
            {
                FontSize = 14,
                Text = text,
                TextColor = GetResourceColor("NavigationBarColor"),
                HorizontalOptions = horizontalOptions,
                Padding = new Thickness(5, 0, 0, 5)
            };
        }

        private Label CreateValueLabel(string path, LayoutOptions horizontalOptions)
        {
            var label = new Label
            {
                FontSize = 14,
                TextColor = GetResourceColor("NavigationBarColor"),
                HorizontalOptions = horizontalOptions,
                Padding = new Thickness(0, 0, 2, 5)
            };
            // The path is resolved against the cell's BindingContext, not against the page.
            label.SetBinding(Label.TextProperty, path);
            return label;
        }

        private Color GetResourceColor(string key)
        {
            object value;
            // Page resources are checked first, so a page entry overrides an application entry
            // with the same key, and an entry that is not a Color is skipped.
            if (Resources != null && Resources.TryGetValue(key, out value) && value is Color)
            {
                return (Color)value;
            }
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value) && value is Color)
            {
                return (Color)value;
            }
            // With no matching Color in either dictionary, the view keeps its default color.
            return Color.Default;
        }

        /// <summary>
        /// Every LoadDataTemplate call builds a new cell through the page, so root must be set
        /// before the first call.
        /// </summary>
        private sealed class TransactionItemTemplate
        {
            internal object[] parentValues;
            internal TransactionsPage root;

            internal object LoadDataTemplate()
            {
                return root.CreateTransactionCell();
            }
        }
    }
}
