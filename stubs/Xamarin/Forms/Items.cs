// Stand-in for Xamarin.Forms (written for this project; no renderer): templates and item controls.
// ListView / CollectionView / CarouselView realise every item at once: one element per item made from
// ItemTemplate (or a DataTemplateSelector's choice) with the item as its BindingContext, kept in
// ItemElements and in LogicalChildren (after Header, before Footer), and made again whenever ItemsSource,
// the template, or an INotifyCollectionChanged source changes.
// Hosts and tests pick a row the way a finger does with IItemsHost.SendItemTapped(index).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public class ElementTemplate : IDataTemplate
    {
        Func<object> _loadTemplate;

        internal ElementTemplate() { }
        internal ElementTemplate(Func<object> loadTemplate) { _loadTemplate = loadTemplate ?? throw new ArgumentNullException(nameof(loadTemplate)); }

        Func<object> IDataTemplate.LoadTemplate { get => _loadTemplate; set => _loadTemplate = value; }

        public object CreateContent()
        {
            if (_loadTemplate == null) throw new InvalidOperationException("LoadTemplate should not be null");
            var content = _loadTemplate();
            OnContentCreated(content);
            return content;
        }

        internal virtual void OnContentCreated(object content) { }
    }

    public class DataTemplate : ElementTemplate
    {
        public DataTemplate() { }
        public DataTemplate(Func<object> loadTemplate) : base(loadTemplate) { }

        public IDictionary<BindableProperty, BindingBase> Bindings { get; } = new Dictionary<BindableProperty, BindingBase>();
        public IDictionary<BindableProperty, object> Values { get; } = new Dictionary<BindableProperty, object>();

        internal override void OnContentCreated(object content)
        {
            if (!(content is BindableObject b)) return;
            foreach (var kv in Values) b.SetValue(kv.Key, kv.Value);
            foreach (var kv in Bindings) b.SetBinding(kv.Key, kv.Value);
        }
    }

    public abstract class DataTemplateSelector : DataTemplate
    {
        public DataTemplate SelectTemplate(object item, BindableObject container)
        {
            var template = OnSelectTemplate(item, container);
            if (template is DataTemplateSelector)
                throw new NotSupportedException("DataTemplateSelector.OnSelectTemplate must not return another DataTemplateSelector");
            return template;
        }

        protected abstract DataTemplate OnSelectTemplate(object item, BindableObject container);
    }

    public static class DataTemplateExtensions
    {
        public static DataTemplate SelectDataTemplate(this DataTemplate self, object item, BindableObject container) =>
            self is DataTemplateSelector selector ? selector.SelectTemplate(item, container) : self;
    }

    // ---------------------------------------------------------------- cells

    public abstract class Cell : Element
    {
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(Cell), true);

        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }

        public event EventHandler Tapped;

        protected internal virtual void OnTapped() => Tapped?.Invoke(this, EventArgs.Empty);
    }

    [ContentProperty(nameof(View))]
    public class ViewCell : Cell
    {
        View _view;

        public View View
        {
            get => _view;
            set
            {
                if (_view == value) return;
                OnPropertyChanging();
                ReplaceLogicalChild(_view, value);
                _view = value;
                OnPropertyChanged();
            }
        }
    }

    public class TextCell : Cell
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TextCell), null);
        /// <summary>
        /// Setting Command here does not tie IsEnabled to the command's CanExecute or its
        /// CanExecuteChanged event, as the Xamarin.Forms TextCell does. CanExecute is checked only
        /// when the cell is tapped.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TextCell), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TextCell), null);

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

        protected internal override void OnTapped()
        {
            base.OnTapped();
            var cmd = Command;
            if (cmd != null && cmd.CanExecute(CommandParameter)) cmd.Execute(CommandParameter);
        }
    }

    // ---------------------------------------------------------------- event args

    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object selectedItem, int selectedItemIndex) { SelectedItem = selectedItem; SelectedItemIndex = selectedItemIndex; }
        public object SelectedItem { get; }
        public int SelectedItemIndex { get; }
    }

    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object group, object item, int itemIndex) { Group = group; Item = item; ItemIndex = itemIndex; }
        public object Group { get; }
        public object Item { get; }
        public int ItemIndex { get; }
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(IReadOnlyList<object> previousSelection, IReadOnlyList<object> currentSelection)
        { PreviousSelection = previousSelection; CurrentSelection = currentSelection; }
        public IReadOnlyList<object> PreviousSelection { get; }
        public IReadOnlyList<object> CurrentSelection { get; }
    }

    public class CurrentItemChangedEventArgs : EventArgs
    {
        public CurrentItemChangedEventArgs(object previousItem, object currentItem) { PreviousItem = previousItem; CurrentItem = currentItem; }
        public object PreviousItem { get; }
        public object CurrentItem { get; }
    }

    public class PositionChangedEventArgs : EventArgs
    {
        public PositionChangedEventArgs(int previousPosition, int currentPosition) { PreviousPosition = previousPosition; CurrentPosition = currentPosition; }
        public int PreviousPosition { get; }
        public int CurrentPosition { get; }
    }

    // ---------------------------------------------------------------- realised items

    /// <summary>Stand-in extra: what a host or test uses to list and pick the rows of an items control.</summary>
    public interface IItemsHost
    {
        /// <summary>The items of ItemsSource, in order.</summary>
        IReadOnlyList<object> SourceItems { get; }

        /// <summary>One templated element per item (Cell for ListView, View for CollectionView/CarouselView).</summary>
        IReadOnlyList<Element> ItemElements { get; }

        /// <summary>A finger on row <paramref name="index"/>: selects it / raises the control's tap events.</summary>
        void SendItemTapped(int index);
    }

    /// <summary>Makes and keeps the per-item elements of one items control.</summary>
    internal sealed class ItemsRealizer
    {
        readonly Action _changed;
        INotifyCollectionChanged _observed;

        public ItemsRealizer(Action changed) { _changed = changed; }

        public List<object> Items { get; } = new List<object>();
        public List<Element> Elements { get; } = new List<Element>();

        public void SetSource(IEnumerable source)
        {
            if (_observed != null) _observed.CollectionChanged -= OnCollectionChanged;
            _observed = source as INotifyCollectionChanged;
            if (_observed != null) _observed.CollectionChanged += OnCollectionChanged;
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => _changed();

        /// <summary>
        /// Makes one element per item (template content, wrapped or replaced by `wrap`) with the item as
        /// BindingContext; Items and Elements stay index-aligned.
        /// </summary>
        public void Realize(IEnumerable source, DataTemplate template, BindableObject container, Func<object, object, Element> wrap)
        {
            Items.Clear();
            Elements.Clear();
            if (source == null) return;
            foreach (var item in source)
            {
                Items.Add(item);
                var content = template?.SelectDataTemplate(item, container)?.CreateContent();
                var element = wrap(item, content);
                element.BindingContext = item;
                Elements.Add(element);
            }
        }

        public int IndexOf(object item)
        {
            for (int i = 0; i < Items.Count; i++) if (Equals(Items[i], item)) return i;
            return -1;
        }
    }

    public class ListView : View, IItemsHost
    {
        readonly ItemsRealizer _realizer;

        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ListView), null,
            propertyChanged: (b, o, n) => { var l = (ListView)b; l._realizer.SetSource((IEnumerable)n); l.Regenerate(); });
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((ListView)b).Regenerate());
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(ListView), null, BindingMode.OneWayToSource,
            propertyChanged: (b, o, n) => ((ListView)b).OnSelectedItemChanged(n));
        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(ListViewSelectionMode), typeof(ListView), ListViewSelectionMode.Single);
        public static readonly BindableProperty RowHeightProperty = BindableProperty.Create(nameof(RowHeight), typeof(int), typeof(ListView), -1);
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(object), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((ListView)b).Regenerate());
        public static readonly BindableProperty FooterProperty = BindableProperty.Create(nameof(Footer), typeof(object), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((ListView)b).Regenerate());
        public static readonly BindableProperty SeparatorVisibilityProperty = BindableProperty.Create(nameof(SeparatorVisibility), typeof(SeparatorVisibility), typeof(ListView), SeparatorVisibility.Default);

        public ListView() { _realizer = new ItemsRealizer(Regenerate); }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public ListViewSelectionMode SelectionMode { get => (ListViewSelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public int RowHeight { get => (int)GetValue(RowHeightProperty); set => SetValue(RowHeightProperty, value); }
        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public object Footer { get => GetValue(FooterProperty); set => SetValue(FooterProperty, value); }
        public SeparatorVisibility SeparatorVisibility { get => (SeparatorVisibility)GetValue(SeparatorVisibilityProperty); set => SetValue(SeparatorVisibilityProperty, value); }

        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;
        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        public IReadOnlyList<object> SourceItems => _realizer.Items;
        public IReadOnlyList<Element> ItemElements => _realizer.Elements;

        void Regenerate()
        {
            ClearLogicalChildren();
            if (Header is Element header) AddLogicalChild(header);
            _realizer.Realize(ItemsSource, ItemTemplate, this, (item, content) =>
            {
                switch (content)
                {
                    case Cell cell: return cell;
                    case View view: return new ViewCell { View = view };
                    case null: return ItemTemplate == null ? new TextCell { Text = item?.ToString() } : (Element)new ViewCell();
                    default: throw new InvalidOperationException($"A ListView template must make a Cell, not {content.GetType().Name}");
                }
            });
            foreach (var cell in _realizer.Elements)
                AddLogicalChild(cell);
            if (Footer is Element footer) AddLogicalChild(footer);
        }

        void OnSelectedItemChanged(object item) =>
            ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(item, item == null ? -1 : _realizer.IndexOf(item)));

        /// <summary>A finger on row index: the row becomes SelectedItem (ItemSelected), then the cell and ItemTapped fire.</summary>
        public void SendItemTapped(int index) => UiThread.Run(() =>
        {
            if (!IsEnabled) return;
            var item = _realizer.Items[index];
            var cell = index < _realizer.Elements.Count ? _realizer.Elements[index] as Cell : null;
            if (cell != null && !cell.IsEnabled) return;
            if (SelectionMode != ListViewSelectionMode.None) SelectedItem = item;
            cell?.OnTapped();
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(null, item, index));
        });
    }

    // ---------------------------------------------------------------- CollectionView family

    public abstract class ItemsView : View, IItemsHost
    {
        internal readonly ItemsRealizer Realizer;

        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ItemsView), null,
            propertyChanged: (b, o, n) => { var v = (ItemsView)b; v.Realizer.SetSource((IEnumerable)n); v.Regenerate(); v.OnItemsSourceChanged(); });
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ItemsView), null,
            propertyChanged: (b, o, n) => ((ItemsView)b).Regenerate());
        public static readonly BindableProperty EmptyViewProperty = BindableProperty.Create(nameof(EmptyView), typeof(object), typeof(ItemsView), null,
            propertyChanged: (b, o, n) => ((ItemsView)b).Regenerate());

        protected ItemsView() { Realizer = new ItemsRealizer(() => { Regenerate(); OnItemsSourceChanged(); }); }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public object EmptyView { get => GetValue(EmptyViewProperty); set => SetValue(EmptyViewProperty, value); }

        public IReadOnlyList<object> SourceItems => Realizer.Items;
        public IReadOnlyList<Element> ItemElements => Realizer.Elements;

        internal virtual IEnumerable<Element> HeaderElements => Enumerable.Empty<Element>();
        internal virtual IEnumerable<Element> FooterElements => Enumerable.Empty<Element>();
        internal virtual void OnItemsSourceChanged() { }

        internal void Regenerate()
        {
            ClearLogicalChildren();
            foreach (var h in HeaderElements) AddLogicalChild(h);
            Realizer.Realize(ItemsSource, ItemTemplate, this, (item, content) =>
            {
                switch (content)
                {
                    case ViewCell cell: return Detach(cell) ?? new ContentView();
                    case View view: return view;
                    case null: return ItemTemplate == null ? new Label { Text = item?.ToString() } : (Element)new ContentView();
                    default: throw new InvalidOperationException($"An items template must make a View, not {content.GetType().Name}");
                }
            });
            foreach (var e in Realizer.Elements) AddLogicalChild(e);
            if (Realizer.Items.Count == 0 && EmptyView is Element empty) AddLogicalChild(empty);
            foreach (var f in FooterElements) AddLogicalChild(f);
        }

        static View Detach(ViewCell cell)
        {
            var v = cell.View;
            cell.View = null;
            if (v != null && NameScope.GetNameScope(cell) is INameScope scope) NameScope.SetNameScope(v, scope);
            return v;
        }

        public abstract void SendItemTapped(int index);
    }

    public abstract class StructuredItemsView : ItemsView
    {
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(object), typeof(StructuredItemsView), null,
            propertyChanged: (b, o, n) => ((ItemsView)b).Regenerate());
        public static readonly BindableProperty FooterProperty = BindableProperty.Create(nameof(Footer), typeof(object), typeof(StructuredItemsView), null,
            propertyChanged: (b, o, n) => ((ItemsView)b).Regenerate());

        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public object Footer { get => GetValue(FooterProperty); set => SetValue(FooterProperty, value); }

        internal override IEnumerable<Element> HeaderElements => Header is Element e ? new[] { e } : Enumerable.Empty<Element>();
        internal override IEnumerable<Element> FooterElements => Footer is Element e ? new[] { e } : Enumerable.Empty<Element>();
    }

    public class SelectableItemsView : StructuredItemsView
    {

        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SelectableItemsView), SelectionMode.None);
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SelectableItemsView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SelectableItemsView)b).OnSelectedItemChanged(o, n));
        public static readonly BindableProperty SelectionChangedCommandProperty = BindableProperty.Create(nameof(SelectionChangedCommand), typeof(ICommand), typeof(SelectableItemsView), null);
        public static readonly BindableProperty SelectionChangedCommandParameterProperty = BindableProperty.Create(nameof(SelectionChangedCommandParameter), typeof(object), typeof(SelectableItemsView), null);

        public SelectableItemsView()
        {
            var selected = new ObservableCollection<object>();
            selected.CollectionChanged += OnSelectedItemsChanged;
            SelectedItems = selected;
        }

        public SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        /// <summary>
        /// SelectedItems is a get-only list here, so it cannot be replaced, bound or styled. In
        /// Xamarin.Forms it is a bindable property with a setter.
        /// </summary>
        public IList<object> SelectedItems { get; }
        public ICommand SelectionChangedCommand { get => (ICommand)GetValue(SelectionChangedCommandProperty); set => SetValue(SelectionChangedCommandProperty, value); }
        public object SelectionChangedCommandParameter { get => GetValue(SelectionChangedCommandParameterProperty); set => SetValue(SelectionChangedCommandParameterProperty, value); }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        void OnSelectedItemChanged(object oldItem, object newItem)
        {
            var previous = oldItem == null ? new object[0] : new[] { oldItem };
            var current = newItem == null ? new object[0] : new[] { newItem };
            RaiseSelectionChanged(previous, current);
        }

        void OnSelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (SelectionMode != SelectionMode.Multiple) return;
            var current = SelectedItems.ToList();
            var previous = current.Except(e.NewItems?.Cast<object>() ?? new object[0]).Concat(e.OldItems?.Cast<object>() ?? new object[0]).ToList();
            RaiseSelectionChanged(previous, current);
        }

        void RaiseSelectionChanged(IReadOnlyList<object> previous, IReadOnlyList<object> current)
        {
            var cmd = SelectionChangedCommand;
            if (cmd != null && cmd.CanExecute(SelectionChangedCommandParameter)) cmd.Execute(SelectionChangedCommandParameter);
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(previous, current));
        }

        /// <summary>A finger on item index: selects it (Single), toggles it (Multiple), nothing when SelectionMode is None.</summary>
        public override void SendItemTapped(int index) => UiThread.Run(() =>
        {
            if (!IsEnabled) return;
            var item = Realizer.Items[index];
            if (SelectionMode == SelectionMode.Single) SelectedItem = item;
            else if (SelectionMode == SelectionMode.Multiple)
            {
                if (SelectedItems.Contains(item)) SelectedItems.Remove(item); else SelectedItems.Add(item);
            }
        });
    }

    public class GroupableItemsView : SelectableItemsView
    {
    }

    public class CollectionView : GroupableItemsView { }

    public class CarouselView : ItemsView
    {
        bool _syncing;

        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselView), 0, BindingMode.TwoWay,
            coerceValue: (b, v) => ((CarouselView)b).ClampPosition((int)v),
            propertyChanged: (b, o, n) => ((CarouselView)b).OnPositionChanged((int)o, (int)n));
        public static readonly BindableProperty CurrentItemProperty = BindableProperty.Create(nameof(CurrentItem), typeof(object), typeof(CarouselView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CarouselView)b).OnCurrentItemChanged(o, n));
        public static readonly BindableProperty IndicatorViewProperty = BindableProperty.Create(nameof(IndicatorView), typeof(IndicatorView), typeof(CarouselView), null,
            propertyChanged: (b, o, n) => ((CarouselView)b).LinkIndicator((IndicatorView)o, (IndicatorView)n));
        public static readonly BindableProperty IsSwipeEnabledProperty = BindableProperty.Create(nameof(IsSwipeEnabled), typeof(bool), typeof(CarouselView), true);
        public static readonly BindableProperty CurrentItemChangedCommandProperty = BindableProperty.Create(nameof(CurrentItemChangedCommand), typeof(ICommand), typeof(CarouselView), null);
        public static readonly BindableProperty PositionChangedCommandProperty = BindableProperty.Create(nameof(PositionChangedCommand), typeof(ICommand), typeof(CarouselView), null);

        public int Position { get => (int)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }
        public object CurrentItem { get => GetValue(CurrentItemProperty); set => SetValue(CurrentItemProperty, value); }
        [TypeConverter(typeof(ReferenceTypeConverter))]
        public IndicatorView IndicatorView { get => (IndicatorView)GetValue(IndicatorViewProperty); set => SetValue(IndicatorViewProperty, value); }
        public bool IsSwipeEnabled { get => (bool)GetValue(IsSwipeEnabledProperty); set => SetValue(IsSwipeEnabledProperty, value); }
        public ICommand CurrentItemChangedCommand { get => (ICommand)GetValue(CurrentItemChangedCommandProperty); set => SetValue(CurrentItemChangedCommandProperty, value); }
        /// <summary>
        /// This is a plain property here, so it cannot take a binding or a style setter; in
        /// Xamarin.Forms it is a bindable property.
        /// </summary>
        public object CurrentItemChangedCommandParameter { get; set; }
        public ICommand PositionChangedCommand { get => (ICommand)GetValue(PositionChangedCommandProperty); set => SetValue(PositionChangedCommandProperty, value); }
        /// <summary>
        /// This is a plain property here, so it cannot take a binding or a style setter; in
        /// Xamarin.Forms it is a bindable property.
        /// </summary>
        public object PositionChangedCommandParameter { get; set; }
        public bool IsDragging { get; private set; }

        public event EventHandler<CurrentItemChangedEventArgs> CurrentItemChanged;
        public event EventHandler<PositionChangedEventArgs> PositionChanged;

        int ClampPosition(int p)
        {
            int count = Realizer.Items.Count;
            if (count == 0) return 0;
            return p < 0 ? 0 : p >= count ? count - 1 : p;
        }

        internal override void OnItemsSourceChanged()
        {
            Position = ClampPosition(Position);
            _syncing = true;
            CurrentItem = Realizer.Items.Count > 0 ? Realizer.Items[Position] : null;
            _syncing = false;
        }

        void OnPositionChanged(int oldPosition, int newPosition)
        {
            if (!_syncing)
            {
                _syncing = true;
                CurrentItem = newPosition < Realizer.Items.Count ? Realizer.Items[newPosition] : null;
                _syncing = false;
            }
            var cmd = PositionChangedCommand;
            if (cmd != null && cmd.CanExecute(PositionChangedCommandParameter)) cmd.Execute(PositionChangedCommandParameter);
            PositionChanged?.Invoke(this, new PositionChangedEventArgs(oldPosition, newPosition));
        }

        void OnCurrentItemChanged(object oldItem, object newItem)
        {
            if (!_syncing)
            {
                int index = Realizer.IndexOf(newItem);
                if (index >= 0)
                {
                    _syncing = true;
                    Position = index;
                    _syncing = false;
                }
            }
            var cmd = CurrentItemChangedCommand;
            if (cmd != null && cmd.CanExecute(CurrentItemChangedCommandParameter)) cmd.Execute(CurrentItemChangedCommandParameter);
            CurrentItemChanged?.Invoke(this, new CurrentItemChangedEventArgs(oldItem, newItem));
        }

        void LinkIndicator(IndicatorView oldView, IndicatorView newView)
        {
            if (oldView != null)
            {
                oldView.RemoveBinding(IndicatorView.PositionProperty);
                oldView.RemoveBinding(IndicatorView.ItemsSourceProperty);
            }
            if (newView != null)
            {
                newView.SetBinding(IndicatorView.ItemsSourceProperty, new Binding(nameof(ItemsSource), BindingMode.OneWay, source: this));
                newView.SetBinding(IndicatorView.PositionProperty, new Binding(nameof(Position), BindingMode.TwoWay, source: this));
            }
        }

        /// <summary>A swipe to item index (Position and CurrentItem follow).</summary>
        public override void SendItemTapped(int index) => UiThread.Run(() =>
        {
            if (!IsEnabled || !IsSwipeEnabled) return;
            IsDragging = true;
            Position = index;
            IsDragging = false;
        });
    }

    public class IndicatorView : View
    {
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(int), typeof(IndicatorView), 0, BindingMode.TwoWay);
        public static readonly BindableProperty CountProperty = BindableProperty.Create(nameof(Count), typeof(int), typeof(IndicatorView), 0);
        /// <summary>
        /// Count is computed once, when ItemsSource is set, and does not follow later adds or
        /// removes on an observable source. The Xamarin.Forms IndicatorView listens for collection
        /// changes and recounts.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(IndicatorView), null,
            propertyChanged: (b, o, n) => ((IndicatorView)b).Count = (n as IEnumerable)?.Cast<object>().Count() ?? 0);
        public static readonly BindableProperty IndicatorColorProperty = BindableProperty.Create(nameof(IndicatorColor), typeof(Color), typeof(IndicatorView), Color.Default);
        public static readonly BindableProperty SelectedIndicatorColorProperty = BindableProperty.Create(nameof(SelectedIndicatorColor), typeof(Color), typeof(IndicatorView), Color.Default);
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(IndicatorView), default(Thickness));

        public int Position { get => (int)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }
        public int Count { get => (int)GetValue(CountProperty); set => SetValue(CountProperty, value); }
        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public Color IndicatorColor { get => (Color)GetValue(IndicatorColorProperty); set => SetValue(IndicatorColorProperty, value); }
        public Color SelectedIndicatorColor { get => (Color)GetValue(SelectedIndicatorColorProperty); set => SetValue(SelectedIndicatorColorProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
    }
}
