// Stand-in for Xamarin.Forms (written for this project; no renderer): MessagingCenter and
// DependencyService.
// DependencyService is a real registry: Register<T>(), Register<TIface, TImpl>(), RegisterSingleton(instance)
// (what a host uses for platform services), [assembly: Dependency(typeof(X))] found on first miss;
// Get<T>() gives one shared instance (or a new one with DependencyFetchTarget.NewInstance), null if none.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.Forms
{
    /// <summary>
    /// Imitates two Xamarin.Forms services: MessagingCenter, a publish/subscribe keyed by message,
    /// sender type and argument type that holds subscribers through weak references, and
    /// DependencyService, a static registry that maps interfaces to implementations and hands out
    /// shared or new instances, scanning loaded assemblies for Dependency attributes on the first
    /// lookup that finds nothing.
    /// </summary>
    public interface IMessagingCenter
    {
        void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class;
        void Send<TSender>(TSender sender, string message) where TSender : class;
        void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class;
        void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class;
        void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class;
        void Unsubscribe<TSender>(object subscriber, string message) where TSender : class;
    }

    /// <summary>Publish/subscribe by (message, sender type, argument type), delivered synchronously in subscription order.</summary>
    public class MessagingCenter : IMessagingCenter
    {
        sealed class Subscription
        {
            public WeakReference Subscriber;
            public object Source;
            public Action<object, object> Callback;
        }

        readonly Dictionary<(string, Type, Type), List<Subscription>> _subscriptions = new Dictionary<(string, Type, Type), List<Subscription>>();

        public static IMessagingCenter Instance { get; } = new MessagingCenter();

        public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class =>
            Instance.Send(sender, message, args);
        public static void Send<TSender>(TSender sender, string message) where TSender : class =>
            Instance.Send(sender, message);
        public static void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class =>
            Instance.Subscribe(subscriber, message, callback, source);
        public static void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class =>
            Instance.Subscribe(subscriber, message, callback, source);
        public static void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class =>
            Instance.Unsubscribe<TSender, TArgs>(subscriber, message);
        public static void Unsubscribe<TSender>(object subscriber, string message) where TSender : class =>
            Instance.Unsubscribe<TSender>(subscriber, message);

        /// <summary>
        /// A null sender or null message is passed on here without a check, unlike Xamarin.Forms,
        /// which throws ArgumentNullException for either.
        /// </summary>
        void IMessagingCenter.Send<TSender, TArgs>(TSender sender, string message, TArgs args) => Deliver(message, typeof(TSender), typeof(TArgs), sender, args);
        void IMessagingCenter.Send<TSender>(TSender sender, string message) => Deliver(message, typeof(TSender), null, sender, null);

        void IMessagingCenter.Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source) =>
            Add(message, typeof(TSender), typeof(TArgs), subscriber, source, (s, a) => callback((TSender)s, (TArgs)a));
        void IMessagingCenter.Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source) =>
            Add(message, typeof(TSender), null, subscriber, source, (s, a) => callback((TSender)s));

        void IMessagingCenter.Unsubscribe<TSender, TArgs>(object subscriber, string message) => Remove(message, typeof(TSender), typeof(TArgs), subscriber);
        void IMessagingCenter.Unsubscribe<TSender>(object subscriber, string message) => Remove(message, typeof(TSender), null, subscriber);

        void Add(string message, Type sender, Type args, object subscriber, object source, Action<object, object> callback)
        {
            if (subscriber == null) throw new ArgumentNullException(nameof(subscriber));
            if (callback == null) throw new ArgumentNullException(nameof(callback));
            var key = (message, sender, args);
            lock (_subscriptions)
            {
                if (!_subscriptions.TryGetValue(key, out var list)) _subscriptions[key] = list = new List<Subscription>();
                list.Add(new Subscription { Subscriber = new WeakReference(subscriber), Source = source, Callback = callback });
            }
        }

        void Remove(string message, Type sender, Type args, object subscriber)
        {
            lock (_subscriptions)
                if (_subscriptions.TryGetValue((message, sender, args), out var list))
                    list.RemoveAll(s => !s.Subscriber.IsAlive || s.Subscriber.Target == subscriber);
        }

        void Deliver(string message, Type sender, Type argsType, object senderObj, object args)
        {
            List<Subscription> targets;
            lock (_subscriptions)
            {
                if (!_subscriptions.TryGetValue((message, sender, argsType), out var list)) return;
                list.RemoveAll(s => !s.Subscriber.IsAlive);
                targets = list.ToList();
            }
            foreach (var s in targets)
                if (s.Source == null || ReferenceEquals(s.Source, senderObj))
                    s.Callback(senderObj, args);
        }

        /// <summary>Drops every subscription (between tests).</summary>
        public static void ClearSubscribers()
        {
            var mc = (MessagingCenter)Instance;
            lock (mc._subscriptions) mc._subscriptions.Clear();
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class DependencyAttribute : Attribute
    {
        public DependencyAttribute(Type implementorType) { Implementor = implementorType; }
        internal Type Implementor { get; }
    }

    public static class DependencyService
    {
        static readonly List<Type> _types = new List<Type>();
        static readonly Dictionary<Type, Type> _mapped = new Dictionary<Type, Type>();
        static readonly Dictionary<Type, object> _instances = new Dictionary<Type, object>();
        static bool _scanned;

        public static void Register<T>() where T : class => Register(typeof(T));

        public static void Register<T, TImpl>() where T : class where TImpl : class, T
        {
            lock (_types) _mapped[typeof(T)] = typeof(TImpl);
        }

        /// <summary>Registers an existing instance for T and everything it implements (a host's platform services).</summary>
        public static void RegisterSingleton<T>(T instance) where T : class
        {
            // Unlike Xamarin.Forms, which files the instance under T alone, this stub also adds
            // the concrete type to _types and _instances, so Get of any other interface the
            // instance implements finds it by IsAssignableFrom in FindImplementation and returns
            // this same object.
            lock (_types)
            {
                _instances[typeof(T)] = instance;
                if (!_types.Contains(instance.GetType())) _types.Add(instance.GetType());
                _instances[instance.GetType()] = instance;
            }
        }

        static void Register(Type type)
        {
            lock (_types) if (!_types.Contains(type)) _types.Add(type);
        }

        public static T Get<T>(DependencyFetchTarget fetchTarget = DependencyFetchTarget.GlobalInstance) where T : class
        {
            lock (_types)
            {
                var impl = FindImplementation(typeof(T));
                if (impl == null && !_scanned)
                {
                    ScanAssemblies();
                    impl = FindImplementation(typeof(T));
                }
                if (_instances.TryGetValue(typeof(T), out var existing) && fetchTarget == DependencyFetchTarget.GlobalInstance)
                    return (T)existing;
                if (impl == null) return null;
                if (fetchTarget == DependencyFetchTarget.NewInstance) return (T)Activator.CreateInstance(impl);
                if (!_instances.TryGetValue(impl, out var instance))
                    _instances[impl] = instance = Activator.CreateInstance(impl);
                return (T)instance;
            }
        }

        static Type FindImplementation(Type t)
        {
            if (_mapped.TryGetValue(t, out var m)) return m;
            if (_instances.TryGetValue(t, out var inst)) return inst.GetType();
            return _types.FirstOrDefault(x => t.IsAssignableFrom(x));
        }

        static void ScanAssemblies()
        {
            _scanned = true;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                IEnumerable<DependencyAttribute> attrs;
                try { attrs = asm.GetCustomAttributes<DependencyAttribute>(); }
                catch (Exception) { continue; }
                foreach (var a in attrs) Register(a.Implementor);
            }
        }

        /// <summary>Forgets every registration and instance (between tests).</summary>
        public static void Reset()
        {
            lock (_types) { _types.Clear(); _mapped.Clear(); _instances.Clear(); _scanned = false; }
        }
    }
}
