/*
 * Builds a resource dictionary of named label, button and image styles that pages look up by key.
 * Font sizes and the footer image height are multiplied by a scale given to the protected
 * constructor. The public constructor passes 1 and TabletUIStyle passes 4/3, so LabelError's font
 * goes from 12 to 16 and the footer banner from 60 to 80 high. Colours, alignment and font family
 * do not scale. Each class keeps one shared instance in SharedInstance; TabletUIStyle hides this
 * one with new, so the dictionary returned depends on the class named when it is read.
 */
using Xamarin.Forms;

namespace BradeRen.Styles
{
    //Styles that the pages look up and App.xaml does not hold (phone sizes); App merges SharedInstance
    public class MobileUIStyle : ResourceDictionary
    {
        /// <summary>
        /// Android finds the font by asset file and family after '#', other platforms by family
        /// name alone. Static initializers run in textual order, so this must stay above
        /// SharedInstance, whose constructor reads it; moved below, the icon styles would get a
        /// null font family.
        /// </summary>
        static readonly string IcoFont = Device.RuntimePlatform == Device.Android ? "icofont.ttf#IcoFont" : "IcoFont";

        /// <summary>
        /// Built once when the class is initialized; every read returns the same dictionary.
        /// </summary>
        public static MobileUIStyle SharedInstance { get; } = new MobileUIStyle();

        /// <summary>
        /// Scale 1 gives the phone sizes written in the setters below.
        /// </summary>
        public MobileUIStyle() : this(1)
        {
        }

        //scale: font sizes and heights (TabletUIStyle uses larger ones)
        protected MobileUIStyle(double scale)
        {
            //Error message under an entry
            Add("LabelError", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#0003FF") },
                    new Setter { Property = Label.FontSizeProperty, Value = 12 * scale }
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
                    new Setter { Property = Label.FontSizeProperty, Value = 22 * scale },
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
                    new Setter { Property = Label.FontSizeProperty, Value = 22 * scale },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#EDAD50") },
                    new Setter { Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.Center }
                }
            });

            //Join Now / Call Us / Email footer: text
            Add("LoginFooterLabelText", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontSizeProperty, Value = 12 * scale },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#EDAD50") },
                    new Setter { Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.Center }
                }
            });

            //Voucher rows
            Add("LabelVouchersList", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontSizeProperty, Value = 14 * scale },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#181818") }
                }
            });

            //Round icon button
            Add("ButtonIcon", new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter { Property = Button.FontFamilyProperty, Value = IcoFont },
                    new Setter { Property = Button.FontSizeProperty, Value = 14 * scale },
                    new Setter { Property = Button.BackgroundColorProperty, Value = Color.FromHex("#EDAD50") }
                }
            });

            //Banner image in the page footer
            Add("DashboardImgFooterBanner", new Style(typeof(Image))
            {
                Setters =
                {
                    new Setter { Property = Image.AspectProperty, Value = Aspect.AspectFill },
                    new Setter { Property = Image.HeightRequestProperty, Value = 60 * scale },
                    new Setter { Property = Image.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand }
                }
            });
        }
    }
}
