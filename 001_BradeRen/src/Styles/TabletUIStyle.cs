using Xamarin.Forms;

namespace BradeRen.Styles
{
    //Styles that the pages look up and App.xaml does not hold (tablet: larger sizes); App merges SharedInstance
    public class TabletUIStyle : ResourceDictionary
    {
        static readonly string IcoFont = Device.RuntimePlatform == Device.Android ? "icofont.ttf#IcoFont" : "IcoFont";

        public static TabletUIStyle SharedInstance { get; } = new TabletUIStyle();

        public TabletUIStyle()
        {
            //Colours
            Add("BorderTextColor", Color.FromHex("#3F3C3D"));
            Add("PageFooterBarTextColor", Color.FromHex("#EDAD50"));

            //Error message under an entry
            Add("LabelError", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#0003FF") },
                    new Setter { Property = Label.FontSizeProperty, Value = 16d }
                }
            });

            //Icon beside an entry (font set by the page)
            Add("LabelIcon", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#3F3C3D") },
                    new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.Center }
                }
            });

            //Icon beside an entry
            Add("LabelEntryIcon", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = IcoFont },
                    new Setter { Property = Label.FontSizeProperty, Value = 28d },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#3F3C3D") },
                    new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.Center }
                }
            });

            //Join Now / Call Us / Email footer: icon
            Add("LoginFooterLabelIcon", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = IcoFont },
                    new Setter { Property = Label.FontSizeProperty, Value = 28d },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#EDAD50") },
                    new Setter { Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.Center }
                }
            });

            //Join Now / Call Us / Email footer: text
            Add("LoginFooterLabelText", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontSizeProperty, Value = 16d },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#EDAD50") },
                    new Setter { Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.Center }
                }
            });

            //Voucher rows
            Add("LabelVouchersList", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontSizeProperty, Value = 18d },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#181818") }
                }
            });

            //Round icon button
            Add("ButtonIcon", new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter { Property = Button.FontFamilyProperty, Value = IcoFont },
                    new Setter { Property = Button.FontSizeProperty, Value = 18d },
                    new Setter { Property = Button.BackgroundColorProperty, Value = Color.FromHex("#EDAD50") }
                }
            });

            //Banner image in the page footer
            Add("DashboardImgFooterBanner", new Style(typeof(Image))
            {
                Setters =
                {
                    new Setter { Property = Image.AspectProperty, Value = Aspect.AspectFill },
                    new Setter { Property = Image.HeightRequestProperty, Value = 90d },
                    new Setter { Property = Image.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand }
                }
            });
        }
    }
}
