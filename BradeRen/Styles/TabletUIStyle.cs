namespace BradeRen.Styles
{
    //Styles that the pages look up and App.xaml does not hold (tablet: larger sizes); App merges SharedInstance
    public class TabletUIStyle : MobileUIStyle
    {
        /// <summary>
        /// Hides the base property, so MobileUIStyle.SharedInstance still returns the mobile
        /// instance.
        /// </summary>
        public static new TabletUIStyle SharedInstance { get; } = new TabletUIStyle();

        public TabletUIStyle() : base(4d / 3)
        {
        }
    }
}
