using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VouchersListPage : ContentPage
	{
		private object FindPageResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			return Application.Current.Resources[key];
		}

		private Label CreateVoucherLabel(int row, int column, LayoutOptions horizontalOptions, Thickness padding)
		{
			var label = new Label
			{
				Style = (Style)FindPageResource("LabelVouchersList"),
				HorizontalOptions = horizontalOptions,
				Padding = padding
			};
			Grid.SetRow(label, row);
			Grid.SetColumn(label, column);
			return label;
		}

		private DataTemplate CreateVoucherTemplate()
		{
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					ColumnSpacing = 0,
					RowSpacing = 1,
					Margin = new Thickness(0, 2, 0, 2)
				};
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(new OnIdiom<double> { Phone = 75, Tablet = 100 }) });
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15) });
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(65) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80) });

				var voucherImage = new CachedImage
				{
					LoadingPlaceholder = ImageSource.FromFile("eVoucher.jpg"),
					Aspect = Aspect.Fill,
					HeightRequest = new OnIdiom<double> { Phone = 75, Tablet = 100 },
					DownsampleToViewSize = true
				};
				voucherImage.SetBinding(CachedImage.SourceProperty, "VoucherImgURL");
				Grid.SetRow(voucherImage, 0);
				Grid.SetColumn(voucherImage, 0);
				Grid.SetColumnSpan(voucherImage, 4);
				grid.Children.Add(voucherImage);

				var voucherCaption = CreateVoucherLabel(1, 0, LayoutOptions.StartAndExpand, new Thickness(5, 0, 5, 0));
				voucherCaption.Text = "Voucher :";
				grid.Children.Add(voucherCaption);

				var voucherNumber = CreateVoucherLabel(1, 1, LayoutOptions.Start, new Thickness(0));
				voucherNumber.FontSize = 14;
				voucherNumber.SetBinding(Label.TextProperty, "VoucherNumber");
				grid.Children.Add(voucherNumber);

				var validTillCaption = CreateVoucherLabel(1, 2, LayoutOptions.EndAndExpand, new Thickness(5, 0, 5, 0));
				validTillCaption.Text = "Valid Till :";
				grid.Children.Add(validTillCaption);

				var validTill = CreateVoucherLabel(1, 3, LayoutOptions.EndAndExpand, new Thickness(0, 0, 5, 0));
				validTill.SetBinding(Label.TextProperty, "VoucherValidTill");
				grid.Children.Add(validTill);

				var termsLabel = CreateVoucherLabel(2, 0, LayoutOptions.StartAndExpand, new Thickness(5, 0, 5, 0));
				Grid.SetColumnSpan(termsLabel, 2);
				termsLabel.Text = "* T & C Applicable";
				grid.Children.Add(termsLabel);

				var statusCaption = CreateVoucherLabel(2, 2, LayoutOptions.EndAndExpand, new Thickness(5, 0, 5, 0));
				statusCaption.Text = "Status :";
				grid.Children.Add(statusCaption);

				var status = CreateVoucherLabel(2, 3, LayoutOptions.Center, new Thickness(0, 0, 5, 0));
				status.SetBinding(Label.TextProperty, "VoucherStatus");
				grid.Children.Add(status);

				var frame = new Frame
				{
					IsVisible = true,
					CornerRadius = 0,
					Margin = new Thickness(4, 4, 4, 4),
					Padding = new Thickness(1),
					HasShadow = true,
					BackgroundColor = (Color)FindPageResource("FrameVoucherBackgroundColor"),
					Content = grid
				};

				return new ViewCell { View = frame };
			});
		}
	}
}
