/*
 * Builds a top banner template for the page: a factory returns a DataTemplate whose content is a
 * centered StackLayout holding one image bound to the item's TopBannerURL. A nested helper creates
 * one instance of that content through the page it holds.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BradeRen.Pages
{

    public partial class TransactionsPage : ContentPage 
    {
        private DataTemplate CreateTopBannerTemplate()
        {
            return new DataTemplate(() =>
            {
                // The height is picked by device idiom, 150 on phones and 250 on tablets, and
                // AspectFill crops the picture to fill that area.
                var bannerImage = new Image
                {
                    Aspect = Aspect.AspectFill,
                    HeightRequest = new OnIdiom<double> { Phone = 150, Tablet = 250 },
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0)
                };
                // The path is resolved against each created view's BindingContext, so the image
                // source follows whichever item the template is applied to.
                bannerImage.SetBinding(Image.SourceProperty, "TopBannerURL");

                var bannerLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                bannerLayout.Children.Add(bannerImage);
                return bannerLayout;
            });
        }

        private sealed class CarouselItemTemplate
        {
            internal object[] parentValues;
            internal TransactionsPage root;

            internal object LoadDataTemplate()
            {
                // Each call builds a new template and then its content, so root must be set before
                // this runs.
                return root.CreateTopBannerTemplate().CreateContent();
            }
        }

    }
}
