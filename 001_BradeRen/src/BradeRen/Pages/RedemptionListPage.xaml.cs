using Xamarin.Forms;
using BradeRen.Model;
using BradeRen.Service;
using Xamarin.Essentials;
using FFImageLoading.Forms;

namespace BradeRen.Pages
{
    public partial class RedemptionListPage : ContentPage
    {
        public RedemptionListPage()
        {

            InitializeComponent();

            Title = "Redemptions";
        }

        public class Currency
        {

            public string Name { get; set; }

            
            public Color BackgroundColor { get; set; }

        }

        private sealed partial class RedemptionCellTemplate
        {
            internal object LoadDataTemplate()
            {
                var labelStyle = (Style)FindResource("LabelVouchersList");
                var imageHeight = new OnIdiom<double> { Phone = 75, Tablet = 100 };

                var frame = new Frame
                {
                    IsVisible = true,
                    CornerRadius = 0f,
                    Margin = new Thickness(4, 4, 4, 9),
                    Padding = new Thickness(1),
                    HasShadow = true,
                    BackgroundColor = (Color)FindResource("FrameVoucherBackgroundColor")
                };

                var grid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 1,
                    Margin = new Thickness(0, 2, 0, 4)
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = 20 });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength((double)imageHeight) });
                grid.RowDefinitions.Add(new RowDefinition { Height = 15 });
                grid.RowDefinitions.Add(new RowDefinition { Height = 20 });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 85 });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 80 });

                var redemptionCaption = new Label
                {
                    Text = "Redemption :",
                    Style = labelStyle,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Padding = new Thickness(5, 0, 5, 0)
                };
                grid.Children.Add(redemptionCaption, 0, 0);

                var redemptionNumber = new Label
                {
                    FontSize = 14,
                    Style = labelStyle,
                    HorizontalOptions = LayoutOptions.Start,
                    Padding = new Thickness(0)
                };
                redemptionNumber.SetBinding(Label.TextProperty, "RedemptionNumber");
                grid.Children.Add(redemptionNumber, 1, 0);

                var statusCaption = new Label
                {
                    Text = "Status :",
                    Style = labelStyle,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Padding = new Thickness(5, 0, 5, 0)
                };
                grid.Children.Add(statusCaption, 2, 0);

                var redemptionStatus = new Label
                {
                    FontSize = 14,
                    Style = labelStyle,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Padding = new Thickness(0, 0, 5, 0)
                };
                redemptionStatus.SetBinding(Label.TextProperty, "RedemptionStatus");
                grid.Children.Add(redemptionStatus, 3, 0);

                var voucherImage = new CachedImage
                {
                    LoadingPlaceholder = ImageSource.FromFile("eVoucher.jpg"),
                    Aspect = Aspect.Fill,
                    HeightRequest = imageHeight,
                    DownsampleToViewSize = true
                };
                voucherImage.SetBinding(CachedImage.SourceProperty, "VoucherImgURL");
                grid.Children.Add(voucherImage, 0, 1);
                Grid.SetColumnSpan(voucherImage, 4);

                var voucherPanel = new StackLayout
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                voucherPanel.Children.Add(new Label
                {
                    Text = "Voucher :",
                    Style = labelStyle,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Padding = new Thickness(5, 0, 5, 0)
                });
                var voucherNumber = new Label
                {
                    FontSize = 14,
                    Style = labelStyle,
                    HorizontalOptions = LayoutOptions.Start,
                    Padding = new Thickness(0)
                };
                voucherNumber.SetBinding(Label.TextProperty, "VoucherNumber");
                voucherPanel.Children.Add(voucherNumber);
                grid.Children.Add(voucherPanel, 0, 2);
                Grid.SetColumnSpan(voucherPanel, 2);

                var validTillCaption = new Label
                {
                    Text = "Valid Till :",
                    Style = labelStyle,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Padding = new Thickness(5, 0, 5, 0)
                };
                grid.Children.Add(validTillCaption, 2, 2);

                var voucherExpiry = new Label
                {
                    Style = labelStyle,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Padding = new Thickness(0, 0, 5, 0)
                };
                voucherExpiry.SetBinding(Label.TextProperty, "VoucherExpiry");
                grid.Children.Add(voucherExpiry, 3, 2);

                var termsNote = new Label
                {
                    Text = "* T & C Applicable",
                    Style = labelStyle,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Padding = new Thickness(5, 0, 5, 0)
                };
                grid.Children.Add(termsNote, 0, 3);
                Grid.SetColumnSpan(termsNote, 2);

                var transactionDateCaption = new Label
                {
                    Text = "Trans. Dt :",
                    Style = labelStyle,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Padding = new Thickness(5, 0, 5, 0)
                };
                grid.Children.Add(transactionDateCaption, 2, 3);

                var redeemedDate = new Label
                {
                    Style = labelStyle,
                    HorizontalOptions = LayoutOptions.Center,
                    Padding = new Thickness(0, 0, 5, 0)
                };
                redeemedDate.SetBinding(Label.TextProperty, "RedeemedDate");
                grid.Children.Add(redeemedDate, 3, 3);

                frame.Content = grid;
                return new ViewCell { View = frame };
            }

            private static object FindResource(string key)
            {
                object value = null;
                Application.Current?.Resources?.TryGetValue(key, out value);
                return value;
            }
        }

    }
}
