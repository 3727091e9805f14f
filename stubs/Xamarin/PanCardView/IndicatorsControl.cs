// Stand-in for PanCardView.Controls.IndicatorsControl (package CardsView): the row of dots under a
// CardsView. Nothing is drawn; added to a CardsView's Children it follows the view's SelectedIndex and
// item count, and keeps the styles the app gives for the selected and the other dots.
using Xamarin.Forms;

namespace PanCardView.Controls
{
    public class IndicatorsControl : StackLayout
    {
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(IndicatorsControl), -1);

        public static readonly BindableProperty ItemsCountProperty =
            BindableProperty.Create(nameof(ItemsCount), typeof(int), typeof(IndicatorsControl), 0);

        public IndicatorsControl()
        {
            Orientation = StackOrientation.Horizontal;
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public int ItemsCount
        {
            get => (int)GetValue(ItemsCountProperty);
            set => SetValue(ItemsCountProperty, value);
        }

        internal void Follow(CardsView cards)
        {
            ItemsCount = cards.SourceItems.Count;
            SelectedIndex = cards.SelectedIndex;
        }
    }
}
