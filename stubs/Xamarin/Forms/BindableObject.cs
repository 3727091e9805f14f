// Stand-in for Xamarin.Forms (written for this project; no renderer): bindable properties.
// A BindableObject keeps one slot per property: the value, where it came from (local, style, binding,
// dynamic resource), the binding attached to it and the dynamic-resource key. Precedence as in Forms:
// a local value beats a style value; a local SetValue removes a OneWay binding and a dynamic resource;
// TwoWay/OneWayToSource bindings push local changes back to their source.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;
using PropertyChangedEventHandler = System.ComponentModel.PropertyChangedEventHandler;
using PropertyChangingEventArgs = System.ComponentModel.PropertyChangingEventArgs;
using PropertyChangingEventHandler = System.ComponentModel.PropertyChangingEventHandler;

namespace Xamarin.Forms
{
    public enum BindingMode { Default, TwoWay, OneWay, OneWayToSource, OneTime }

    public sealed class BindableProperty
    {
        public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);
        public delegate object CoerceValueDelegate(BindableObject bindable, object value);
        public delegate object CreateDefaultValueDelegate(BindableObject bindable);
        public delegate bool ValidateValueDelegate(BindableObject bindable, object value);

        /// <summary>Marker a Binding/Style can use to say "leave the value alone".</summary>
        public static readonly object UnsetValue = new object();

        BindableProperty(string propertyName, Type returnType, Type declaringType, object defaultValue, BindingMode defaultBindingMode,
            ValidateValueDelegate validateValue, BindingPropertyChangedDelegate propertyChanged,
            CoerceValueDelegate coerceValue, CreateDefaultValueDelegate defaultValueCreator, bool isReadOnly, bool isAttached)
        {
            PropertyName = propertyName ?? throw new ArgumentNullException(nameof(propertyName));
            ReturnType = returnType ?? throw new ArgumentNullException(nameof(returnType));
            DeclaringType = declaringType;
            if (defaultValue == null && returnType.IsValueType && Nullable.GetUnderlyingType(returnType) == null)
                defaultValue = Activator.CreateInstance(returnType);
            DefaultValue = defaultValue;
            DefaultBindingMode = defaultBindingMode == BindingMode.Default ? BindingMode.OneWay : defaultBindingMode;
            ValidateValue = validateValue;
            PropertyChanged = propertyChanged;
            CoerceValue = coerceValue;
            DefaultValueCreator = defaultValueCreator;
            IsReadOnly = isReadOnly;
            IsAttached = isAttached;
        }

        public string PropertyName { get; }
        public Type ReturnType { get; }
        public Type DeclaringType { get; }
        public object DefaultValue { get; }
        public BindingMode DefaultBindingMode { get; }
        public bool IsReadOnly { get; }
        internal bool IsAttached { get; }
        internal ValidateValueDelegate ValidateValue { get; }
        internal BindingPropertyChangedDelegate PropertyChanged { get; }
        internal CoerceValueDelegate CoerceValue { get; }
        internal CreateDefaultValueDelegate DefaultValueCreator { get; }

        /// <summary>
        /// Forms' Create also takes a propertyChanging callback between propertyChanged and
        /// coerceValue, so positional arguments after propertyChanged land on different parameters
        /// here than in Forms.
        /// </summary>
        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null) =>
            new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue,
                propertyChanged, coerceValue, defaultValueCreator, false, false);

        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue,
            BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null) =>
            new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue,
                propertyChanged, coerceValue, defaultValueCreator, false, true);

        /// <summary>
        /// Forms also has CreateAttachedReadOnly, which this stub lacks.
        /// </summary>
        public static BindablePropertyKey CreateReadOnly(string propertyName, Type returnType, Type declaringType, object defaultValue,
            BindingMode defaultBindingMode = BindingMode.OneWayToSource, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null) =>
            new BindablePropertyKey(new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode,
                validateValue, propertyChanged, coerceValue, defaultValueCreator, true, false));

        public override string ToString() => (DeclaringType?.Name ?? "?") + "." + PropertyName;
    }

    public sealed class BindablePropertyKey
    {
        internal BindablePropertyKey(BindableProperty property) { BindableProperty = property; }
        public BindableProperty BindableProperty { get; }
    }

    public abstract class BindableObject : System.ComponentModel.INotifyPropertyChanged
    {
        internal enum ValueSource { Default, Local, Style, Binding, DynamicResource }

        internal sealed class Slot
        {
            public object Value;
            public ValueSource Source;
            public BindingExpression Binding;
            public string DynamicResourceKey;
            public bool DefaultCreated;
        }

        readonly Dictionary<BindableProperty, Slot> _slots = new Dictionary<BindableProperty, Slot>();
        object _inheritedContext;

        public static readonly BindableProperty BindingContextProperty =
            BindableProperty.Create(nameof(BindingContext), typeof(object), typeof(BindableObject), null);

        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;
        public event EventHandler BindingContextChanged;

        public object BindingContext
        {
            get => GetValue(BindingContextProperty);
            set => SetValue(BindingContextProperty, value);
        }

        public object GetValue(BindableProperty property)
        {
            if (property == null) throw new ArgumentNullException(nameof(property));
            if (property == BindingContextProperty)
                return _slots.TryGetValue(property, out var c) && c.Source != ValueSource.Default ? c.Value : _inheritedContext;
            if (_slots.TryGetValue(property, out var slot) && (slot.Source != ValueSource.Default || slot.DefaultCreated))
                return slot.Value;
            if (property.DefaultValueCreator != null)
            {
                slot = GetSlot(property);
                slot.Value = property.DefaultValueCreator(this);
                slot.DefaultCreated = true;
                return slot.Value;
            }
            return property.DefaultValue;
        }

        public void SetValue(BindableProperty property, object value)
        {
            if (property == null) throw new ArgumentNullException(nameof(property));
            if (property.IsReadOnly) throw new InvalidOperationException($"The BindableProperty \"{property.PropertyName}\" is readonly.");
            SetValueCore(property, value, ValueSource.Local);
        }

        /// <summary>
        /// A null key gives NullReferenceException here, where Forms throws ArgumentNullException.
        /// </summary>
        public void SetValue(BindablePropertyKey propertyKey, object value) =>
            SetValueCore(propertyKey.BindableProperty, value, ValueSource.Local);

        /// <summary>
        /// Unlike Forms, this does not refuse a read-only property, and there is no ClearValue
        /// overload taking a BindablePropertyKey.
        /// </summary>
        public void ClearValue(BindableProperty property)
        {
            if (!_slots.TryGetValue(property, out var slot)) return;
            var old = GetValue(property);
            slot.Source = ValueSource.Default;
            slot.DefaultCreated = false;
            slot.Value = null;
            var now = GetValue(property);
            if (!Equals(old, now)) RaiseChanged(property, old, now);
        }

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            if (targetProperty == null) throw new ArgumentNullException(nameof(targetProperty));
            if (binding == null) throw new ArgumentNullException(nameof(binding));
            var slot = GetSlot(targetProperty);
            slot.Binding?.Detach();
            slot.DynamicResourceKey = null;
            slot.Binding = new BindingExpression(binding, this, targetProperty);
            slot.Binding.Apply(ContextFor(targetProperty));
        }

        public void RemoveBinding(BindableProperty property)
        {
            if (_slots.TryGetValue(property, out var slot) && slot.Binding != null)
            {
                slot.Binding.Detach();
                slot.Binding = null;
            }
        }

        public static void SetInheritedBindingContext(BindableObject bindable, object value)
        {
            if (bindable._slots.TryGetValue(BindingContextProperty, out var slot) && slot.Source != ValueSource.Default)
            {
                // an explicit context wins; a binding on BindingContext itself reads the inherited one
                bindable._inheritedContext = value;
                slot.Binding?.Apply(value);
                return;
            }
            if (ReferenceEquals(bindable._inheritedContext, value)) return;
            var old = bindable._inheritedContext;
            bindable._inheritedContext = value;
            bindable.BindingContextChangedInternal(old, value);
        }

        protected void ApplyBindings()
        {
            foreach (var kv in new List<KeyValuePair<BindableProperty, Slot>>(_slots))
                if (kv.Value.Binding != null) kv.Value.Binding.Apply(ContextFor(kv.Key));
        }

        protected virtual void OnBindingContextChanged() => BindingContextChanged?.Invoke(this, EventArgs.Empty);

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        protected virtual void OnPropertyChanging([CallerMemberName] string propertyName = null) =>
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));

        // ---- internals used by bindings, styles and dynamic resources ----

        object ContextFor(BindableProperty property) =>
            property == BindingContextProperty ? _inheritedContext : BindingContext;

        Slot GetSlot(BindableProperty property)
        {
            if (!_slots.TryGetValue(property, out var slot))
                _slots[property] = slot = new Slot();
            return slot;
        }

        internal Slot TryGetSlot(BindableProperty property) => _slots.TryGetValue(property, out var s) ? s : null;

        internal IEnumerable<KeyValuePair<BindableProperty, Slot>> Slots => _slots;

        internal void SetValueCore(BindableProperty property, object value, ValueSource source)
        {
            var slot = GetSlot(property);
            if (source == ValueSource.Style && slot.Source != ValueSource.Default && slot.Source != ValueSource.Style)
                return; // a local (or bound) value beats a style
            if (source == ValueSource.Local)
            {
                if (slot.Binding != null && slot.Binding.Mode == BindingMode.OneWay)
                {
                    slot.Binding.Detach();
                    slot.Binding = null;
                }
                slot.DynamicResourceKey = null;
            }

            value = ValueConverter.ConvertTo(value, property.ReturnType);
            if (property.CoerceValue != null) value = property.CoerceValue(this, value);
            if (property.ValidateValue != null && !property.ValidateValue(this, value))
                throw new ArgumentException($"Value is an invalid value for {property.PropertyName}", nameof(value));

            var old = GetValue(property);
            bool same = Equals(old, value);
            if (!same)
                OnPropertyChanging(property.PropertyName);
            slot.Value = value;
            slot.Source = source;
            if (!same)
                RaiseChanged(property, old, value);
            if (source != ValueSource.Binding && slot.Binding != null &&
                (slot.Binding.Mode == BindingMode.TwoWay || slot.Binding.Mode == BindingMode.OneWayToSource))
                slot.Binding.UpdateSource(value);
        }

        void RaiseChanged(BindableProperty property, object old, object value)
        {
            if (property == BindingContextProperty)
            {
                BindingContextChangedInternal(old, value);
                return;
            }
            property.PropertyChanged?.Invoke(this, old, value);
            OnPropertyChanged(property.PropertyName);
        }

        void BindingContextChangedInternal(object old, object value)
        {
            BindingContextProperty.PropertyChanged?.Invoke(this, old, value);
            ApplyBindings();
            OnPropertyChanged(nameof(BindingContext));
            OnBindingContextChanged();
        }

        internal void SetDynamicResourceKey(BindableProperty property, string key)
        {
            var slot = GetSlot(property);
            slot.Binding?.Detach();
            slot.Binding = null;
            slot.DynamicResourceKey = key;
        }
    }
}
