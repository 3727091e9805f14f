/*
 * Builds a data template whose each instance is a centered layout holding one cached banner image,
 * bound to the item's TopBannerURL and sized by device type.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;
namespace BradeRen.Pages {
	public partial class ReferralsListPage {
		DataTemplate BuildBannerTemplate () {
			// The factory runs once per rendered item, so each item gets its own layout and image.
			return new DataTemplate (() => {
				var layout = new StackLayout () 
					{ VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };
				var image = new CachedImage () 
					{ LoadingPlaceholder = "Banner.jpg", Aspect = Aspect.AspectFill, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.StartAndExpand, Margin = new Thickness (0), DownsampleToViewSize = true };
				image.SetBinding (CachedImage.SourceProperty, "TopBannerURL");
				// On idioms other than phone or tablet, no height is requested and layout decides
				// the size.
				if (Device.Idiom == TargetIdiom.Phone)
					image.HeightRequest = 150;
				else if (Device.Idiom == TargetIdiom.Tablet)
					image.HeightRequest = 250;
				layout.Children.Add (image);
				return layout;
			});
		}
	}
}
