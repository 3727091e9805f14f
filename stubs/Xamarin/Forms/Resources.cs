// Stand-in for Xamarin.Forms (written for this project; no renderer): resources and styles.
// ResourceDictionary looks keys up in itself and then in its merged dictionaries (last merged first,
// recursively). A Style's setters (BasedOn first) are applied with style precedence when
// VisualElement.Style is set, and taken back when it is replaced.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Xamarin.Forms
{
    public class ResourceDictionary : IDictionary<string, object>
    {
        readonly Dictionary<string, object> _inner = new Dictionary<string, object>();
        readonly ObservableCollection<ResourceDictionary> _merged = new ObservableCollection<ResourceDictionary>();

        public ResourceDictionary()
        {
            _merged.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null) foreach (ResourceDictionary rd in e.NewItems) rd.ValuesChanged += OnMergedChanged;
                if (e.OldItems != null) foreach (ResourceDictionary rd in e.OldItems) rd.ValuesChanged -= OnMergedChanged;
                OnValuesChanged();
            };
        }

        void OnMergedChanged(object sender, EventArgs e) => OnValuesChanged();

        /// <summary>Raised when a value is added or replaced here or in a merged dictionary.</summary>
        internal event EventHandler ValuesChanged;
        /// <summary>
        /// ValuesChanged carries only EventArgs.Empty, so listeners learn that something changed
        /// but not which key. Forms passes the changed entries in a ResourcesChangedEventArgs.
        /// </summary>
        void OnValuesChanged() => ValuesChanged?.Invoke(this, EventArgs.Empty);

        public ICollection<ResourceDictionary> MergedDictionaries => _merged;

        public object this[string key]
        {
            get
            {
                if (TryGetValue(key, out var v)) return v;
                throw new KeyNotFoundException($"The resource '{key}' is not present in the dictionary.");
            }
            set { _inner[key] = value; OnValuesChanged(); }
        }

        public void Add(string key, object value)
        {
            if (_inner.ContainsKey(key))
                throw new ArgumentException($"A resource with the key '{key}' is already present in the ResourceDictionary.");
            _inner.Add(key, value);
            OnValuesChanged();
        }

        /// <summary>An implicit style (keyed by its target type's full name).</summary>
        public void Add(Style style) => this[style.Class ?? style.TargetType.FullName] = style;

        /// <summary>This dictionary's own keys only, as in Forms (the indexer and TryGetValue also search merged ones).</summary>
        public bool ContainsKey(string key) => _inner.ContainsKey(key);

        public bool TryGetValue(string key, out object value)
        {
            if (_inner.TryGetValue(key, out value)) return true;
            foreach (var rd in _merged.Reverse())
                if (rd.TryGetValue(key, out value)) return true;
            value = null;
            return false;
        }

        public bool Remove(string key) { var r = _inner.Remove(key); if (r) OnValuesChanged(); return r; }
        public void Clear() { _inner.Clear(); OnValuesChanged(); }
        public int Count => _inner.Count;
        public ICollection<string> Keys => _inner.Keys;
        public ICollection<object> Values => _inner.Values;
        public bool IsReadOnly => false;

        void ICollection<KeyValuePair<string, object>>.Add(KeyValuePair<string, object> item) => Add(item.Key, item.Value);
        bool ICollection<KeyValuePair<string, object>>.Contains(KeyValuePair<string, object> item) =>
            ((ICollection<KeyValuePair<string, object>>)_inner).Contains(item);
        void ICollection<KeyValuePair<string, object>>.CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) =>
            ((ICollection<KeyValuePair<string, object>>)_inner).CopyTo(array, arrayIndex);
        bool ICollection<KeyValuePair<string, object>>.Remove(KeyValuePair<string, object> item) => Remove(item.Key);
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _inner.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    [ContentProperty(nameof(Value))]
    public sealed class Setter
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }
    }

    public interface IStyle
    {
    }

    [ContentProperty(nameof(Setters))]
    public sealed class Style : IStyle
    {
        public Style(Type targetType) { TargetType = targetType ?? throw new ArgumentNullException(nameof(targetType)); }

        public Type TargetType { get; }
        public IList<Setter> Setters { get; } = new List<Setter>();
        public Style BasedOn { get; set; }
        public string Class { get; set; }

        IEnumerable<Setter> AllSetters()
        {
            var chain = new List<Style>();
            for (var s = this; s != null; s = s.BasedOn) chain.Insert(0, s);
            return chain.SelectMany(s => s.Setters);
        }

        /// <summary>
        /// Only setters are applied. This stub Style has no Triggers or Behaviors, which a Forms
        /// Style also attaches to its target.
        /// </summary>
        internal void Apply(BindableObject target)
        {
            foreach (var setter in AllSetters())
            {
                if (setter.Property == null) continue;
                if (setter.Value is BindingBase binding)
                    target.SetBinding(setter.Property, binding);
                else if (setter.Value is DynamicResourceValue dr && target is Element el)
                    el.SetDynamicResource(setter.Property, dr.Key);
                else
                    target.SetValueCore(setter.Property, ValueConverter.ConvertTo(setter.Value, setter.Property.ReturnType, setter.Property),
                        BindableObject.ValueSource.Style);
            }
        }

        internal void Unapply(BindableObject target)
        {
            foreach (var setter in AllSetters())
            {
                if (setter.Property == null) continue;
                var slot = target.TryGetSlot(setter.Property);
                if (slot != null && slot.Source == BindableObject.ValueSource.Style) target.ClearValue(setter.Property);
            }
        }
    }

    /// <summary>A {DynamicResource key} kept as a Setter value.</summary>
    internal sealed class DynamicResourceValue
    {
        public DynamicResourceValue(string key) { Key = key; }
        public string Key { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; }
    }
}
