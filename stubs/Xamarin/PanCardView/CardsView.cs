// Stand-in for PanCardView's CardsView, CarouselView and CoverFlowView (package CardsView by AndreiMisiukevich).
// Nothing is drawn or animated. ItemsSource + ItemTemplate make one view per item at once (the template's
// content, or a Label with the item's text when there is no template) with the item as its BindingContext;
// those views come first in LogicalChildren, before Children (indicators and other controls the app adds).
// SelectedIndex / SelectedItem say which card is in front; a host or test swipes to a card with
// IItemsHost.SendItemTapped(index) (or by setting SelectedIndex), and IndicatorsControl children follow.
using System;
using System.Collections;
using System.Collections.Generic;
using PanCardView.Controls;
using Xamarin.Forms;

namespace PanCardView
{
    public class CardsView : AbsoluteLayout, IItemsHost
    {
        readonly ItemsRealizer _realizer;
        readonly List<Element> _itemViews = new List<Element>();
        bool _syncing;

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(CardsView), null,
                propertyChanged: (b, o, n) => { var v = (CardsView)b; v._realizer.SetSource((IList)n); v.Regenerate(); });

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CardsView), null,
                propertyChanged: (b, o, n) => ((CardsView)b).Regenerate());

        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(CardsView), -1, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((CardsView)b).OnSelectedIndexChanged((int)n));

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(CardsView), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((CardsView)b).OnSelectedItemChanged(n));

        public static readonly BindableProperty IsCyclicalProperty =
            BindableProperty.Create(nameof(IsCyclical), typeof(bool), typeof(CardsView), false);

        public CardsView()
        {
            _realizer = new ItemsRealizer(Regenerate);
        }

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public bool IsCyclical
        {
            get => (bool)GetValue(IsCyclicalProperty);
            set => SetValue(IsCyclicalProperty, value);
        }

        public IReadOnlyList<object> SourceItems => _realizer.Items;

        public IReadOnlyList<Element> ItemElements => _realizer.Elements;

        /// <summary>A swipe that brings card <paramref name="index"/> to the front.</summary>
        public void SendItemTapped(int index)
        {
            if (!IsEnabled) return;
            if (index < 0 || index >= _realizer.Items.Count)
                throw new ArgumentOutOfRangeException(nameof(index), $"{GetType().Name} has {_realizer.Items.Count} items");
            SelectedIndex = index;
        }

        protected override void OnAdded(View view)
        {
            base.OnAdded(view);
            if (view is IndicatorsControl indicators)
                indicators.Follow(this);
        }

        void Regenerate()
        {
            foreach (var old in _itemViews)
                RemoveLogicalChild(old);
            _itemViews.Clear();

            _realizer.Realize(ItemsSource, ItemTemplate, this, (item, content) =>
                content is ViewCell cell ? Detach(cell)
                : content as View ?? (content == null && ItemTemplate == null ? new Label { Text = item?.ToString() } : null));

            // The cards go first, in item order; Children (indicators...) stay after them.
            for (int i = 0; i < _realizer.Elements.Count; i++)
            {
                var view = _realizer.Elements[i];
                _itemViews.Add(view);
                AddLogicalChild(view, i);
            }

            var count = _realizer.Items.Count;
            var index = SelectedIndex;
            if (count == 0)
                index = -1;
            else if (index < 0 || index >= count)
                index = 0;
            if (index != SelectedIndex)
                SelectedIndex = index;
            else
                SyncSelectedItem();
            UpdateIndicators();
        }

        static View Detach(ViewCell cell)
        {
            var view = cell.View;
            cell.View = null;
            return view;
        }

        void OnSelectedIndexChanged(int index)
        {
            var count = _realizer.Items.Count;
            if (count > 0 && (index < 0 || index >= count))
            {
                // A swipe past either end: wraps round when cyclical, stops at the end otherwise.
                SelectedIndex = IsCyclical ? ((index % count) + count) % count : Math.Max(0, Math.Min(count - 1, index));
                return;
            }
            SyncSelectedItem();
            UpdateIndicators();
        }

        void SyncSelectedItem()
        {
            if (_syncing) return;
            _syncing = true;
            try
            {
                var index = SelectedIndex;
                SelectedItem = index >= 0 && index < _realizer.Items.Count ? _realizer.Items[index] : null;
            }
            finally
            {
                _syncing = false;
            }
        }

        void OnSelectedItemChanged(object item)
        {
            if (_syncing) return;
            var index = _realizer.IndexOf(item);
            if (index < 0) return;
            _syncing = true;
            try
            {
                SelectedIndex = index;
            }
            finally
            {
                _syncing = false;
            }
            UpdateIndicators();
        }

        void UpdateIndicators()
        {
            foreach (var child in Children)
                if (child is IndicatorsControl indicators)
                    indicators.Follow(this);
        }
    }

    public class CarouselView : CardsView
    {
    }

    public class CoverFlowView : CarouselView
    {
        public static readonly BindableProperty PositionShiftValueProperty =
            BindableProperty.Create(nameof(PositionShiftValue), typeof(double), typeof(CoverFlowView), 0d);

        /// <summary>How far (in device units) the neighbouring cards peek out on each side.</summary>
        public double PositionShiftValue
        {
            get => (double)GetValue(PositionShiftValueProperty);
            set => SetValue(PositionShiftValueProperty, value);
        }
    }
}
