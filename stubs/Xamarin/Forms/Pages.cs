// Stand-in for Xamarin.Forms (written for this project; no renderer): pages, navigation, Application.
//
// Navigation: Page.Navigation (any element's Navigation) works on the nearest NavigationPage above it;
// modal pages live on Application.Current's modal stack. Which pages are "showing" is worked out by the
// Application (top modal page, else MainPage, following NavigationPage.CurrentPage and MasterDetailPage's
// Master and Detail); when that set changes, pages that left get OnDisappearing and pages that came get
// OnAppearing. On the UI thread (UiThread.Run) this happens on the next pump, as on a device where the
// platform shows the page after the current handler returns; elsewhere at once.
// For hosts: Application.VisiblePage (the page on top: modal, else Detail/CurrentPage followed down),
// Application.SendBackButtonPressed() (the Android back key).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public interface INavigation
    {
        Task<Page> PopAsync();
        Task<Page> PopModalAsync();
        Task PopToRootAsync();
        Task PushAsync(Page page);
        Task PushModalAsync(Page page);
    }

    internal sealed class NavigationProxy : INavigation
    {
        readonly Element _owner;

        public NavigationProxy(Element owner) { _owner = owner; }

        NavigationPage Find()
        {
            for (var e = _owner; e != null; e = e.Parent)
                if (e is NavigationPage np) return np;
            return null;
        }

        NavigationPage Nav(string what) =>
            Find() ?? throw new InvalidOperationException($"{what} is not supported globally on Android, please use a NavigationPage.");

        static Application App => Application.Current ?? throw new InvalidOperationException("There is no Application.Current");

        public Task<Page> PopAsync() => Nav("PopAsync").PopAsync();
        public Task<Page> PopModalAsync() => App.PopModalAsync();
        public Task PopToRootAsync() => Nav("PopToRootAsync").PopToRootAsync();
        public Task PushAsync(Page page) => Nav("PushAsync").PushAsync(page);
        public Task PushModalAsync(Page page) => App.PushModalAsync(page);
    }

    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(Page page) { Page = page; }
        public Page Page { get; }
    }

    public class Page : VisualElement
    {
        bool _appearing;
        View _titleView;

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Page), null);

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }

        protected virtual void OnAppearing() { }
        protected virtual void OnDisappearing() { }
        protected virtual bool OnBackButtonPressed() => false;

        public void SendAppearing()
        {
            if (_appearing) return;
            _appearing = true;
            OnAppearing();
        }

        public void SendDisappearing()
        {
            if (!_appearing) return;
            _appearing = false;
            OnDisappearing();
        }

        /// <summary>The back key reached this page: true when it was handled here (or below).</summary>
        public bool SendBackButtonPressed() => OnBackButtonPressed();

        /// <summary>NavigationPage.TitleView of this page, kept first among its logical children.</summary>
        internal void SetTitleViewChild(View view)
        {
            RemoveLogicalChild(_titleView);
            _titleView = view;
            AddLogicalChild(view, 0);
        }

        // ---- dialogs: each waits in Dialogs.Pending until a host or test answers it ----

        public Task DisplayAlert(string title, string message, string cancel) => DisplayAlert(title, message, null, cancel);

        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            if (string.IsNullOrEmpty(cancel)) throw new ArgumentNullException(nameof(cancel));
            var buttons = accept != null ? new[] { accept, cancel } : new[] { cancel };
            var d = new Dialog(DialogKind.Alert, this, title, message, buttons) { Accept = accept, Cancel = cancel };
            return Dialogs.Open(d).ContinueWith(t => accept != null && t.Result == accept, TaskContinuationOptions.ExecuteSynchronously);
        }

        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
        {
            var all = new List<string>();
            if (destruction != null) all.Add(destruction);
            if (buttons != null) all.AddRange(buttons.Where(b => b != null));
            if (cancel != null) all.Add(cancel);
            var d = new Dialog(DialogKind.ActionSheet, this, title, null, all) { Cancel = cancel, Destruction = destruction };
            return Dialogs.Open(d);
        }

        public Task<string> DisplayPromptAsync(string title, string message, string accept = "OK", string cancel = "Cancel",
            string placeholder = null, int maxLength = -1, Keyboard keyboard = default(Keyboard), string initialValue = "")
        {
            var d = new Dialog(DialogKind.Prompt, this, title, message, new[] { accept, cancel })
            {
                Accept = accept, Cancel = cancel, Placeholder = placeholder, MaxLength = maxLength,
                Keyboard = keyboard ?? Keyboard.Default, InitialValue = initialValue
            };
            return Dialogs.Open(d);
        }
    }

    public class TemplatedPage : Page { }

    [ContentProperty(nameof(Content))]
    public class ContentPage : TemplatedPage
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPage), null,
            propertyChanged: (b, o, n) => ((Element)b).ReplaceLogicalChild((Element)o, (Element)n));

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
    }

    public class NavigationPage : Page
    {
        readonly List<Page> _stack = new List<Page>();

        public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.CreateAttached("HasNavigationBar", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty TitleViewProperty = BindableProperty.CreateAttached("TitleView", typeof(View), typeof(NavigationPage), null,
            propertyChanged: (b, o, n) => { if (b is Page p) p.SetTitleViewChild((View)n); });

        public NavigationPage() { }

        public NavigationPage(Page root)
        {
            if (root == null) throw new ArgumentNullException(nameof(root));
            Add(root);
        }

        public Page CurrentPage => _stack.Count > 0 ? _stack[_stack.Count - 1] : null;
        public Page RootPage => _stack.Count > 0 ? _stack[0] : null;

        public event EventHandler<NavigationEventArgs> Pushed;
        public event EventHandler<NavigationEventArgs> Popped;
        public event EventHandler<NavigationEventArgs> PoppedToRoot;

        public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetValue(HasNavigationBarProperty, value);
        public static View GetTitleView(BindableObject bindable) => (View)bindable.GetValue(TitleViewProperty);
        public static void SetTitleView(BindableObject bindable, View value) => bindable.SetValue(TitleViewProperty, value);

        void Add(Page page)
        {
            if (_stack.Contains(page)) throw new InvalidOperationException("Page must not already be in the navigation stack");
            _stack.Add(page);
            AddLogicalChild(page);
        }

        public Task PushAsync(Page page) => PushAsync(page, true);

        /// <summary>
        /// The animated argument is ignored and the task returned here is already complete. In
        /// Xamarin.Forms the platform animates the push when animated is true, and the task
        /// completes only once the navigation has finished. The PopAsync and PopToRootAsync
        /// overloads below behave the same way.
        /// </summary>
        public Task PushAsync(Page page, bool animated)
        {
            if (page == null) throw new ArgumentNullException(nameof(page));
            Add(page);
            Pushed?.Invoke(this, new NavigationEventArgs(page));
            Application.Current?.RequestShowingUpdate();
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync() => PopAsync(true);

        public Task<Page> PopAsync(bool animated)
        {
            if (_stack.Count <= 1) return Task.FromResult<Page>(null);
            var page = CurrentPage;
            _stack.Remove(page);
            RemoveLogicalChild(page);
            Popped?.Invoke(this, new NavigationEventArgs(page));
            Application.Current?.RequestShowingUpdate();
            return Task.FromResult(page);
        }

        public Task PopToRootAsync() => PopToRootAsync(true);

        public Task PopToRootAsync(bool animated)
        {
            if (_stack.Count <= 1) return Task.CompletedTask;
            foreach (var page in _stack.Skip(1).ToList())
            {
                _stack.Remove(page);
                RemoveLogicalChild(page);
            }
            // Xamarin.Forms raises PoppedToRoot with a PoppedToRootEventArgs, which also lists the
            // removed pages in PoppedPages. This stub passes a plain NavigationEventArgs that
            // carries only the root page, so handlers cannot see which pages were popped.
            PoppedToRoot?.Invoke(this, new NavigationEventArgs(RootPage));
            Application.Current?.RequestShowingUpdate();
            return Task.CompletedTask;
        }

        protected override bool OnBackButtonPressed()
        {
            if (CurrentPage != null && CurrentPage.SendBackButtonPressed()) return true;
            if (_stack.Count > 1) { PopAsync(); return true; }
            return false;
        }
    }

    public class MasterDetailPage : Page
    {
        Page _master, _detail;

        public static readonly BindableProperty IsPresentedProperty = BindableProperty.Create(nameof(IsPresented), typeof(bool), typeof(MasterDetailPage), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((MasterDetailPage)b).IsPresentedChanged?.Invoke(b, EventArgs.Empty));
        public static readonly BindableProperty MasterBehaviorProperty = BindableProperty.Create(nameof(MasterBehavior), typeof(MasterBehavior), typeof(MasterDetailPage), MasterBehavior.Default);

        public Page Master
        {
            get => _master;
            set
            {
                if (value != null && value.Title == null) throw new InvalidOperationException("Title property must be set on Master page");
                if (_master == value) return;
                OnPropertyChanging();
                ReplaceLogicalChild(_master, value);
                _master = value;
                OnPropertyChanged();
                Application.Current?.RequestShowingUpdate();
            }
        }

        public Page Detail
        {
            get => _detail;
            set
            {
                if (_detail == value) return;
                OnPropertyChanging();
                ReplaceLogicalChild(_detail, value);
                _detail = value;
                OnPropertyChanged();
                Application.Current?.RequestShowingUpdate();
            }
        }

        public bool IsPresented { get => (bool)GetValue(IsPresentedProperty); set => SetValue(IsPresentedProperty, value); }
        public MasterBehavior MasterBehavior { get => (MasterBehavior)GetValue(MasterBehaviorProperty); set => SetValue(MasterBehaviorProperty, value); }

        public event EventHandler IsPresentedChanged;

        protected override bool OnBackButtonPressed()
        {
            if (IsPresented && MasterBehavior != MasterBehavior.Split)
            {
                IsPresented = false;
                return true;
            }
            return Detail != null && Detail.SendBackButtonPressed();
        }
    }

    public class Application : Element
    {
        static Application _current;
        Page _mainPage;
        readonly List<Page> _modalStack = new List<Page>();
        List<Page> _showing = new List<Page>();
        bool _updatePosted, _updating, _updateAgain;

        public Application()
        {
            Current = this;
        }

        public static Application Current
        {
            get => _current;
            set => _current = value;
        }

        public Page MainPage
        {
            get => _mainPage;
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                if (_mainPage == value) return;
                OnPropertyChanging();
                foreach (var modal in _modalStack) modal.Parent = null;
                _modalStack.Clear();
                ReplaceLogicalChild(_mainPage, value);
                _mainPage = value;
                OnPropertyChanged();
                RequestShowingUpdate();
            }
        }

        public ResourceDictionary Resources
        {
            get => OwnResources ?? (OwnResources = new ResourceDictionary());
            set => OwnResources = value;
        }

        protected virtual void OnStart() { }
        protected virtual void OnSleep() { }
        protected virtual void OnResume() { }

        /// <summary>
        /// The Android back key: the top modal page (popped unless it handles the key), else MainPage.
        /// False when nothing handled it (the app would go to the background).
        /// </summary>
        public bool SendBackButtonPressed() => UiThread.Run(() =>
        {
            if (_modalStack.Count > 0)
            {
                if (!_modalStack[_modalStack.Count - 1].SendBackButtonPressed()) PopModalAsync();
                return true;
            }
            return MainPage?.SendBackButtonPressed() ?? false;
        });

        /// <summary>The page a person sees: top modal page, else MainPage followed through Detail / CurrentPage.</summary>
        public Page VisiblePage
        {
            get
            {
                var page = _modalStack.Count > 0 ? _modalStack[_modalStack.Count - 1] : _mainPage;
                while (true)
                {
                    if (page is NavigationPage np && np.CurrentPage != null) page = np.CurrentPage;
                    else if (page is MasterDetailPage md && md.Detail != null) page = md.Detail;
                    else return page;
                }
            }
        }

        internal Task PushModalAsync(Page page)
        {
            if (page == null) throw new ArgumentNullException(nameof(page));
            _modalStack.Add(page);
            page.Parent = this;
            RequestShowingUpdate();
            return Task.CompletedTask;
        }

        internal Task<Page> PopModalAsync()
        {
            if (_modalStack.Count == 0) throw new InvalidOperationException("PopModalAsync failed because modal stack is currently empty.");
            var page = _modalStack[_modalStack.Count - 1];
            _modalStack.RemoveAt(_modalStack.Count - 1);
            page.Parent = null;
            RequestShowingUpdate();
            return Task.FromResult(page);
        }

        List<Page> ComputeShowing()
        {
            var list = new List<Page>();
            void Add(Page p)
            {
                if (p == null) return;
                list.Add(p);
                if (p is NavigationPage np) Add(np.CurrentPage);
                else if (p is MasterDetailPage md) { Add(md.Master); Add(md.Detail); }
            }
            Add(_modalStack.Count > 0 ? _modalStack[_modalStack.Count - 1] : _mainPage);
            return list;
        }

        /// <summary>Page appearing/disappearing after a navigation change: on the next pump on the UI thread, else now.</summary>
        internal void RequestShowingUpdate()
        {
            if (Current != this) return;
            if (!UiThread.IsCurrent) { UpdateShowing(); return; }
            if (_updatePosted) return;
            _updatePosted = true;
            UiThread.Post(() => { _updatePosted = false; UpdateShowing(); });
        }

        void UpdateShowing()
        {
            if (_updating) { _updateAgain = true; return; }
            _updating = true;
            try
            {
                do
                {
                    _updateAgain = false;
                    var now = ComputeShowing();
                    var gone = _showing.Where(p => !now.Contains(p)).Reverse().ToList();
                    var came = now.Where(p => !_showing.Contains(p)).ToList();
                    _showing = now;
                    foreach (var p in gone) p.SendDisappearing();
                    foreach (var p in came) p.SendAppearing();
                } while (_updateAgain);
            }
            finally { _updating = false; }
        }
    }
}
