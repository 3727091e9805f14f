/*
 * Builds the page's view tree in code: a custom navigation title bar, a scrollable body with a
 * banner carousel, a membership bar and a voucher ListView, and a footer banner.
 * InitializeComponent creates the controls, keeps those other members use in fields, and attaches
 * the tap and selection handlers. CreateBannerTemplate and CreateVoucherTemplate supply the
 * per-item views, which bind to item properties by name.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages
{
	public partial class VouchersListPage : ContentPage
	{
		private StackLayout StackLayoutNavigation;
		private Grid GridMenu;
		private Label LblNavigationTitle;
		private TapGestureRecognizer TapMenuNotifications;
		/// <summary>
		/// Badge over the notifications icon; it starts hidden and has its own recognizer with the
		/// same TapMenuNotifications_Tapped handler, so tapping the badge or the icon has the same
		/// effect.
		/// </summary>
		private Frame FrmMenuNotification;
		private TapGestureRecognizer TapFrmMenuNotifications;
		private Label LblMenuNotifications;
		private TapGestureRecognizer TapMenuHome;
		private Grid GridLoginPage;
		/// <summary>
		/// Columns 0 and 2 start at zero width and column 1 at star, so mainGrid, placed in column
		/// 1, fills the whole width.
		/// </summary>
		private ColumnDefinition gridColumn0;
		private ColumnDefinition gridColumn1;
		private ColumnDefinition gridColumn2;
		private CarouselView TheCarousel;
		private IndicatorView indicatorView;
		private Label LblCardNo;
		private Label LblCardExpiry;
		private ListView LvVouchersList;
		private TapGestureRecognizer TapFooterUrl;
		private Image ImgFooterBanner;

		/// <summary>
		/// Casts the application-level value directly, so a value of another type throws
		/// InvalidCastException.
		/// </summary>
		private static T Resource<T>(string key)
		{
			return (T)Application.Current.Resources[key];
		}

		/// <summary>
		/// The navigation height is 35 on Android and 45 elsewhere. In the membership bar the first
		/// column is fixed at 112 and the rest is split 0.50/0.18/0.32. On a 400-wide page,
		/// removing 20 of padding and the fixed column leaves 268, which gives columns of about
		/// 134, 48 and 86.
		/// </summary>
		private void InitializeComponent()
		{
			double navigationHeight = Device.RuntimePlatform == Device.Android ? 35 : 45;
			bool isTablet = Device.Idiom == TargetIdiom.Tablet;

			Visual = VisualMarker.Default;
			BackgroundColor = Resource<Color>("PageBackgroundColor");

			// Navigation bar: title, notifications, home
			LblNavigationTitle = new Label
			{
				Text = "",
				FontSize = 18,
				FontAttributes = FontAttributes.None,
				TextColor = Resource<Color>("NavigationBarLabelColor"),
				Margin = new Thickness(0, 5, 0, 0),
				HorizontalTextAlignment = TextAlignment.Start
			};
			var titleStack = new StackLayout
			{
				Margin = 0,
				Padding = 1,
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Start
			};
			Grid.SetColumn(titleStack, 0);
			titleStack.Children.Add(LblNavigationTitle);

			TapMenuNotifications = new TapGestureRecognizer();
			TapMenuNotifications.Tapped += TapMenuNotifications_Tapped;
			var notificationsStack = new StackLayout
			{
				Padding = 3,
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Start
			};
			Grid.SetColumn(notificationsStack, 1);
			notificationsStack.GestureRecognizers.Add(TapMenuNotifications);
			notificationsStack.Children.Add(new Label
			{
				Text = "\uEEA3",
				TextColor = Resource<Color>("NavigationBarLabelColor"),
				FontSize = 25,
				VerticalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				FontFamily = Resource<string>("IcoFont")
			});

			LblMenuNotifications = new Label
			{
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				Text = "",
				HeightRequest = 20,
				WidthRequest = 20,
				TextColor = Color.Black
			};
			TapFrmMenuNotifications = new TapGestureRecognizer();
			TapFrmMenuNotifications.Tapped += TapMenuNotifications_Tapped;
			FrmMenuNotification = new Frame
			{
				IsVisible = false,
				Padding = 0,
				CornerRadius = 12,
				HeightRequest = 25,
				WidthRequest = 25,
				HasShadow = false,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.End,
				BackgroundColor = Resource<Color>("BadgeIconColor"),
				Content = LblMenuNotifications
			};
			Grid.SetColumn(FrmMenuNotification, 1);
			FrmMenuNotification.GestureRecognizers.Add(TapFrmMenuNotifications);

			TapMenuHome = new TapGestureRecognizer();
			TapMenuHome.Tapped += TapMenuHome_Tapped;
			var homeStack = new StackLayout
			{
				Padding = 3,
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Start
			};
			Grid.SetColumn(homeStack, 2);
			homeStack.GestureRecognizers.Add(TapMenuHome);
			homeStack.Children.Add(new Label
			{
				Text = "\uEF47",
				TextColor = Resource<Color>("NavigationBarLabelColor"),
				FontSize = 25,
				VerticalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				FontFamily = Resource<string>("IcoFont")
			});

			GridMenu = new Grid
			{
				ColumnSpacing = 0,
				Padding = 0,
				Margin = 0,
				BackgroundColor = Resource<Color>("NavigationBarColor")
			};
			GridMenu.RowDefinitions.Add(new RowDefinition { Height = new GridLength(navigationHeight) });
			GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
			GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
			GridMenu.Children.Add(titleStack);
			GridMenu.Children.Add(notificationsStack);
			GridMenu.Children.Add(FrmMenuNotification);
			GridMenu.Children.Add(homeStack);

			StackLayoutNavigation = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Margin = new Thickness(0, 0, 0, 0),
				Padding = 0,
				HeightRequest = navigationHeight
			};
			StackLayoutNavigation.Children.Add(GridMenu);
			NavigationPage.SetTitleView(this, StackLayoutNavigation);

			// Membership cards
			indicatorView = new IndicatorView
			{
				IndicatorColor = Color.White,
				SelectedIndicatorColor = Resource<Color>("NavigationBarColor"),
				HorizontalOptions = LayoutOptions.Center,
				Margin = 0,
				Padding = 15,
				VerticalOptions = LayoutOptions.End
			};
			Grid.SetRow(indicatorView, 0);

			TheCarousel = new CarouselView
			{
				Margin = 0,
				IndicatorView = indicatorView,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.StartAndExpand,
				ItemTemplate = CreateBannerTemplate()
			};
			Grid.SetRow(TheCarousel, 0);

			// Membership bar
			var membershipLabel = new Label
			{
				Text = "MEMBERSHIP :",
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				TextColor = Resource<Color>("CardNumberTextColor"),
				FontSize = 16,
				HeightRequest = 30
			};
			Grid.SetColumn(membershipLabel, 0);

			LblCardNo = new Label
			{
				Text = "",
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				TextColor = Resource<Color>("CardNumberTextColor"),
				FontSize = 18,
				HeightRequest = 30
			};
			Grid.SetColumn(LblCardNo, 1);

			var validTillLabel = new Label
			{
				Text = "VALID TILL",
				TextColor = Resource<Color>("CardNumberTextColor"),
				FontAttributes = FontAttributes.Bold,
				FontSize = 10,
				LineBreakMode = LineBreakMode.WordWrap,
				HorizontalOptions = LayoutOptions.End,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Center,
				HeightRequest = 30,
				WidthRequest = 30
			};
			Grid.SetColumn(validTillLabel, 2);

			LblCardExpiry = new Label
			{
				Text = "",
				TextColor = Resource<Color>("CardNumberTextColor"),
				VerticalOptions = LayoutOptions.Fill,
				HorizontalOptions = LayoutOptions.End,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = 18,
				HeightRequest = 30,
				WidthRequest = 85
			};
			Grid.SetColumn(LblCardExpiry, 3);

			var membershipGrid = new Grid
			{
				RowSpacing = 0,
				Margin = 0,
				Padding = new Thickness(10, 0, 10, 0),
				VerticalOptions = LayoutOptions.Start,
				BackgroundColor = Resource<Color>("NavigationBarColor"),
				HeightRequest = 35
			};
			Grid.SetRow(membershipGrid, 1);
			membershipGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });
			membershipGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(112) });
			membershipGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.50, GridUnitType.Star) });
			membershipGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.18, GridUnitType.Star) });
			membershipGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.32, GridUnitType.Star) });
			membershipGrid.Children.Add(membershipLabel);
			membershipGrid.Children.Add(LblCardNo);
			membershipGrid.Children.Add(validTillLabel);
			membershipGrid.Children.Add(LblCardExpiry);

			// Vouchers list
			LvVouchersList = new ListView
			{
				SeparatorVisibility = SeparatorVisibility.None,
				RowHeight = isTablet ? 150 : 130,
				Margin = 0,
				ItemTemplate = CreateVoucherTemplate()
			};
			LvVouchersList.ItemSelected += LvVouchersList_ItemSelected;

			var listStack = new StackLayout
			{
				Margin = 0,
				Padding = 0,
				VerticalOptions = LayoutOptions.StartAndExpand
			};
			Grid.SetRow(listStack, 2);
			listStack.Children.Add(LvVouchersList);

			var contentGrid = new Grid
			{
				RowSpacing = 0,
				VerticalOptions = LayoutOptions.StartAndExpand
			};
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(isTablet ? 250 : 150) });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			contentGrid.Children.Add(TheCarousel);
			contentGrid.Children.Add(indicatorView);
			contentGrid.Children.Add(membershipGrid);
			contentGrid.Children.Add(listStack);

			var scrollView = new ScrollView
			{
				Orientation = ScrollOrientation.Vertical,
				VerticalOptions = LayoutOptions.StartAndExpand,
				Margin = 0,
				Padding = 0,
				Content = contentGrid
			};

			var bodyStack = new StackLayout
			{
				Margin = 0,
				Padding = 0,
				VerticalOptions = LayoutOptions.StartAndExpand
			};
			Grid.SetRow(bodyStack, 0);
			bodyStack.Children.Add(scrollView);

			// Footer banner
			ImgFooterBanner = new Image
			{
				IsAnimationPlaying = true,
				Style = Resource<Style>("DashboardImgFooterBanner")
			};
			var footerImageStack = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			footerImageStack.Children.Add(ImgFooterBanner);

			TapFooterUrl = new TapGestureRecognizer();
			var footerGrid = new Grid
			{
				Padding = 0,
				Margin = new Thickness(1, 0, 1, 0),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Resource<Color>("PageFooterBarColor")
			};
			footerGrid.GestureRecognizers.Add(TapFooterUrl);
			footerGrid.Children.Add(footerImageStack);

			var footerStack = new StackLayout
			{
				VerticalOptions = LayoutOptions.End
			};
			Grid.SetRow(footerStack, 1);
			footerStack.Children.Add(footerGrid);

			var mainGrid = new Grid
			{
				RowSpacing = 1,
				Margin = 0,
				Padding = 0
			};
			Grid.SetColumn(mainGrid, 1);
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(isTablet ? 70 : 55) });
			mainGrid.Children.Add(bodyStack);
			mainGrid.Children.Add(footerStack);

			gridColumn0 = new ColumnDefinition { Width = new GridLength(0) };
			gridColumn1 = new ColumnDefinition { Width = GridLength.Star };
			gridColumn2 = new ColumnDefinition { Width = new GridLength(0) };

			GridLoginPage = new Grid
			{
				Padding = 0,
				Margin = 0,
				RowSpacing = 0,
				ColumnSpacing = 0
			};
			GridLoginPage.ColumnDefinitions.Add(gridColumn0);
			GridLoginPage.ColumnDefinitions.Add(gridColumn1);
			GridLoginPage.ColumnDefinitions.Add(gridColumn2);
			GridLoginPage.Children.Add(mainGrid);

			Content = GridLoginPage;
		}

		private DataTemplate CreateBannerTemplate()
		{
			return new DataTemplate(() =>
			{
				var bannerImage = new CachedImage
				{
					LoadingPlaceholder = "Banner.jpg",
					Aspect = Aspect.AspectFill,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.StartAndExpand,
					Margin = new Thickness(0),
					DownsampleToViewSize = true
				};
				bannerImage.SetBinding(CachedImage.SourceProperty, "TopBannerURL");

				// These heights match the carousel row of contentGrid (150 on phone, 250 on
				// tablet); other idioms leave HeightRequest unset.
				if (Device.Idiom == TargetIdiom.Phone)
					bannerImage.HeightRequest = 150;
				else if (Device.Idiom == TargetIdiom.Tablet)
					bannerImage.HeightRequest = 250;

				var bannerLayout = new StackLayout
				{
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand
				};
				bannerLayout.Children.Add(bannerImage);
				return bannerLayout;
			});
		}

		private object FindPageResource(string key)
		{
			// Checks the page's own dictionary first and falls back to the application dictionary
			// when Resources is null or lacks the key.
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
				// On a phone, the 75, 15 and 20 rows plus two 1-unit row gaps make the card grid
				// 112 high before margins and frame padding.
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
				// Spans all four columns so the image covers the card's full width above the
				// caption rows.
				Grid.SetColumnSpan(voucherImage, 4);
				grid.Children.Add(voucherImage);

				var voucherCaption = CreateVoucherLabel(1, 0, LayoutOptions.StartAndExpand, new Thickness(5, 0, 5, 0));
				voucherCaption.Text = "Voucher :";
				grid.Children.Add(voucherCaption);

				var voucherNumber = CreateVoucherLabel(1, 1, LayoutOptions.Start, new Thickness(0));
				voucherNumber.FontSize = 14;
				// List items must expose VoucherNumber, VoucherValidTill and VoucherStatus, which
				// are bound here and below.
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

				// A ListView item template must produce a Cell, so the frame is wrapped in a
				// ViewCell.
				return new ViewCell { View = frame };
			});
		}
	}
}
