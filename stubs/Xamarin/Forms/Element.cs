// Stand-in for Xamarin.Forms (written for this project; no renderer): the element tree.
// Element.Parent / Element.LogicalChildren form the tree a host walks; BindingContext flows down it,
// resources ({StaticResource}/{DynamicResource}) are looked up up it, and x:Name lives in the name
// scope of the nearest element that has one (NameScopeExtensions.FindByName).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Internals
{
    public interface INameScope
    {
        object FindByName(string name);
        void RegisterName(string name, object scopedElement);
    }

    public class NameScope : INameScope
    {
        readonly Dictionary<string, object> _names = new Dictionary<string, object>();

        public static readonly BindableProperty NameScopeProperty =
            BindableProperty.CreateAttached("NameScope", typeof(INameScope), typeof(NameScope), null);

        public static INameScope GetNameScope(BindableObject bindable) => (INameScope)bindable.GetValue(NameScopeProperty);
        public static void SetNameScope(BindableObject bindable, INameScope value) => bindable.SetValue(NameScopeProperty, value);

        public object FindByName(string name) => _names.TryGetValue(name, out var o) ? o : null;

        public void RegisterName(string name, object scopedElement)
        {
            if (_names.ContainsKey(name))
                throw new ArgumentException($"An element with the name \"{name}\" already exists in this NameScope");
            _names[name] = scopedElement;
        }
    }

    public interface IDataTemplate
    {
        Func<object> LoadTemplate { get; set; }
    }
}

namespace Xamarin.Forms
{
    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name)
        {
            var o = element.FindByName(name);
            // A found object of another type gives default(T) in this stub; Xamarin.Forms casts
            // the object to T and throws InvalidCastException.
            return o is T t ? t : default(T);
        }
    }

    public class ElementEventArgs : EventArgs
    {
        public ElementEventArgs(Element element) { Element = element; }
        public Element Element { get; }
    }

    public abstract class Element : BindableObject
    {
        readonly List<Element> _logicalChildren = new List<Element>();
        Element _parent;

        public static readonly BindableProperty ClassIdProperty =
            BindableProperty.Create(nameof(ClassId), typeof(string), typeof(Element), null);

        public string ClassId { get => (string)GetValue(ClassIdProperty); set => SetValue(ClassIdProperty, value); }
        public string StyleId { get; set; }

        public event EventHandler<ElementEventArgs> ChildAdded;
        public event EventHandler<ElementEventArgs> ChildRemoved;
        public event EventHandler<ElementEventArgs> DescendantAdded;
        public event EventHandler<ElementEventArgs> DescendantRemoved;

        public Element Parent
        {
            get => _parent;
            set
            {
                if (_parent == value) return;
                OnPropertyChanging(nameof(Parent));
                _parent = value;
                if (value != null) SetInheritedBindingContext(this, value.BindingContext);
                OnParentSet();
                OnPropertyChanged(nameof(Parent));
            }
        }

        /// <summary>The children a host walks: layout children, Content, cells, pages of a container...</summary>
        public IReadOnlyList<Element> LogicalChildren => _logicalChildren;

        protected virtual void OnParentSet() => RefreshResources();

        protected virtual void OnChildAdded(Element child)
        {
            ChildAdded?.Invoke(this, new ElementEventArgs(child));
            // DescendantAdded here is raised only for the added child itself; Xamarin.Forms also
            // raises it for each element already below that child.
            for (Element e = this; e != null; e = e.Parent)
                e.DescendantAdded?.Invoke(e, new ElementEventArgs(child));
        }

        protected virtual void OnChildRemoved(Element child)
        {
            ChildRemoved?.Invoke(this, new ElementEventArgs(child));
            // DescendantRemoved here is raised only for the removed child itself; Xamarin.Forms
            // also raises it for each element below that child.
            for (Element e = this; e != null; e = e.Parent)
                e.DescendantRemoved?.Invoke(e, new ElementEventArgs(child));
        }

        internal void AddLogicalChild(Element child, int index = -1)
        {
            if (child == null) return;
            if (index < 0 || index > _logicalChildren.Count) _logicalChildren.Add(child);
            else _logicalChildren.Insert(index, child);
            child.Parent = this;
            OnChildAdded(child);
        }

        internal void RemoveLogicalChild(Element child)
        {
            if (child == null || !_logicalChildren.Remove(child)) return;
            if (child.Parent == this) child.Parent = null;
            OnChildRemoved(child);
        }

        internal void ClearLogicalChildren()
        {
            foreach (var c in _logicalChildren.ToArray()) RemoveLogicalChild(c);
        }

        /// <summary>Keeps one "slot" child (Content, Detail...) in the logical children.</summary>
        internal void ReplaceLogicalChild(Element oldChild, Element newChild)
        {
            int index = oldChild != null ? _logicalChildren.IndexOf(oldChild) : -1;
            RemoveLogicalChild(oldChild);
            AddLogicalChild(newChild, index);
        }

        protected override void OnBindingContextChanged()
        {
            foreach (var child in _logicalChildren.ToArray())
                SetInheritedBindingContext(child, BindingContext);
            foreach (var other in OtherInheritors())
                SetInheritedBindingContext(other, BindingContext);
            base.OnBindingContextChanged();
        }

        /// <summary>Elements that take this element's BindingContext without being logical children.</summary>
        internal virtual IEnumerable<BindableObject> OtherInheritors() => Array.Empty<BindableObject>();

        public object FindByName(string name)
        {
            for (Element e = this; e != null; e = e.Parent)
            {
                var scope = NameScope.GetNameScope(e);
                if (scope != null) return scope.FindByName(name);
            }
            // An element with no name scope on its own chain of parents gives null in this stub,
            // where Xamarin.Forms throws InvalidOperationException.
            return null;
        }

        // ---- resources ----

        ResourceDictionary _ownResources;

        /// <summary>The element's own resources (an Application's or VisualElement's Resources, null until used); a change refreshes the subtree.</summary>
        internal ResourceDictionary OwnResources
        {
            get => _ownResources;
            set
            {
                if (_ownResources != null) _ownResources.ValuesChanged -= OnOwnResourcesChanged;
                _ownResources = value;
                if (_ownResources != null) _ownResources.ValuesChanged += OnOwnResourcesChanged;
                RefreshResources();
            }
        }

        void OnOwnResourcesChanged(object sender, EventArgs e) => RefreshResources();

        /// <summary>Looks a key up in this element's resources, its parents', then Application.Current's.</summary>
        public bool TryFindResource(string key, out object value)
        {
            bool sawApp = false;
            for (Element e = this; e != null; e = e.Parent)
            {
                if (e is Application) sawApp = true;
                var rd = e.OwnResources;
                if (rd != null && rd.TryGetValue(key, out value)) return true;
            }
            var app = Application.Current;
            if (!sawApp && app != null && app.Resources.TryGetValue(key, out value)) return true;
            value = null;
            return false;
        }

        public void SetDynamicResource(BindableProperty property, string key)
        {
            SetDynamicResourceKey(property, key);
            ApplyDynamicResource(property, key);
        }

        void ApplyDynamicResource(BindableProperty property, string key)
        {
            if (TryFindResource(key, out var value))
                SetValueCore(property, value, ValueSource.DynamicResource);
        }

        /// <summary>Re-reads the dynamic resources of this element and everything below it.</summary>
        internal void RefreshResources()
        {
            foreach (var kv in new List<KeyValuePair<BindableProperty, Slot>>(Slots))
                if (kv.Value.DynamicResourceKey != null)
                    ApplyDynamicResource(kv.Key, kv.Value.DynamicResourceKey);
            OnResourcesRefreshed();
            foreach (var child in _logicalChildren.ToArray()) child.RefreshResources();
        }

        internal virtual void OnResourcesRefreshed() { }
    }

    /// <summary>A list whose items become logical children of their owner (Layout.Children and the like).</summary>
    internal class ElementCollection<T> : Collection<T> where T : Element
    {
        readonly Element _owner;
        readonly Action<T> _added, _removed;

        public ElementCollection(Element owner, Action<T> added = null, Action<T> removed = null)
        {
            _owner = owner; _added = added; _removed = removed;
        }

        protected override void InsertItem(int index, T item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            base.InsertItem(index, item);
            _owner.AddLogicalChild(item, LogicalIndex(index));
            _added?.Invoke(item);
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            _owner.RemoveLogicalChild(item);
            _removed?.Invoke(item);
        }

        protected override void SetItem(int index, T item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }

        protected override void ClearItems()
        {
            while (Count > 0) RemoveItem(Count - 1);
        }

        int LogicalIndex(int index)
        {
            // place after the previous item of this collection in the owner's logical children
            if (index == 0)
            {
                if (Count > 1) return IndexInOwner(this[1]);
                return -1;
            }
            var prev = IndexInOwner(this[index - 1]);
            return prev < 0 ? -1 : prev + 1;
        }

        int IndexInOwner(Element e)
        {
            var list = _owner.LogicalChildren;
            for (int i = 0; i < list.Count; i++) if (list[i] == e) return i;
            return -1;
        }
    }
}
