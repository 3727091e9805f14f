// Stand-in for Xamarin.Forms (written for this project; no renderer): the single UI thread.
//
// There is no platform main loop, so the UI "thread" is whichever thread a host or test lends to the
// dispatcher below. Everything the app posts to the main thread — Device.BeginInvokeOnMainThread,
// Device.StartTimer callbacks, and the continuations of `await` in the app's async (void) handlers —
// waits in one queue and runs only while the host pumps, so a run is deterministic.
//
// Public API (Xamarin.Forms.UiThread):
//   UiThread.Run(Action) / Run<T>(Func<T>)   run code "on the UI thread": the UI SynchronizationContext is
//                                            installed on the calling thread for the call (so awaits in
//                                            the app come back to the queue). Create the App and do every
//                                            tap/type/pick inside Run.
//   UiThread.PumpUntilIdle(TimeSpan timeout) run queued callbacks and due timers until the queue is empty
//                                            AND no async-void operation is outstanding but those that
//                                            await an open dialog (see Dialogs), held for QuietPeriod
//                                            (50 ms, so HTTP continuations coming back from the thread pool
//                                            get posted). Returns false when the timeout passes first.
//                                            Timers due later are not waited for.
//   UiThread.Post(Action)                    queue work (what Device.BeginInvokeOnMainThread does).
//   UiThread.IsCurrent / OutstandingOperations, Reset().
// The user-input helpers (Button.SendClicked, View.SendTap, InputView.SendTextInput, IItemsHost.SendItemTapped,
// Application.SendBackButtonPressed...) run themselves inside UiThread.Run; plain property sets that stand
// for a pick (Picker.SelectedIndex = n, DatePicker.Date = d, ...) should be made inside Run too.
// An exception thrown by a queued callback (e.g. an async void handler that throws) propagates out of
// PumpUntilIdle, as an unhandled exception would crash the app on a device.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Xamarin.Forms
{
    public static class UiThread
    {
        sealed class UiContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Enqueue(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsCurrent) { d(state); return; }
                using (var done = new ManualResetEventSlim())
                {
                    Exception error = null;
                    Enqueue(() => { try { d(state); } catch (Exception ex) { error = ex; } finally { done.Set(); } });
                    done.Wait();
                    if (error != null) throw error;
                }
            }

            public override SynchronizationContext CreateCopy() => this;
            public override void OperationStarted() => Interlocked.Increment(ref _operations);
            public override void OperationCompleted() => Interlocked.Decrement(ref _operations);
        }

        sealed class Timer
        {
            public TimeSpan Due;
            public TimeSpan Interval;
            public Func<bool> Callback;
        }

        static readonly UiContext _context = new UiContext();
        static readonly ConcurrentQueue<Action> _queue = new ConcurrentQueue<Action>();
        static readonly AutoResetEvent _posted = new AutoResetEvent(false);
        static readonly List<Timer> _timers = new List<Timer>();
        static readonly Stopwatch _clock = Stopwatch.StartNew();
        static int _operations;

        public static TimeSpan QuietPeriod { get; set; } = TimeSpan.FromMilliseconds(50);

        public static bool IsCurrent => SynchronizationContext.Current == _context;
        public static int OutstandingOperations => Volatile.Read(ref _operations);

        static TimeSpan Now => _clock.Elapsed;

        static void Enqueue(Action action)
        {
            _queue.Enqueue(action);
            _posted.Set();
        }

        public static void Post(Action action) => Enqueue(action ?? throw new ArgumentNullException(nameof(action)));

        public static void Run(Action action) => Run<object>(() => { action(); return null; });

        public static T Run<T>(Func<T> func)
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(_context);
            try { return func(); }
            finally { SynchronizationContext.SetSynchronizationContext(previous); }
        }

        public static bool PumpUntilIdle(TimeSpan timeout)
        {
            var deadline = _clock.Elapsed + timeout;
            TimeSpan? quietSince = null;
            while (true)
            {
                if (_clock.Elapsed >= deadline) return false;
                if (RunOne())
                {
                    quietSince = null;
                    continue;
                }
                // each open dialog holds the async handler that awaits it
                bool idle = OutstandingOperations <= Dialogs.Pending.Count;
                if (idle)
                {
                    if (quietSince == null) quietSince = _clock.Elapsed;
                    else if (_clock.Elapsed - quietSince.Value >= QuietPeriod) return true;
                }
                else quietSince = null;
                _posted.WaitOne(TimeSpan.FromMilliseconds(5));
            }
        }

        /// <summary>Runs one queued callback or one due timer; false when there was none.</summary>
        static bool RunOne()
        {
            if (_queue.TryDequeue(out var action))
            {
                Run(action);
                return true;
            }
            Timer due = null;
            lock (_timers)
            {
                var now = Now;
                foreach (var t in _timers)
                    if (t.Due <= now) { due = t; break; }
                if (due != null) _timers.Remove(due);
            }
            if (due == null) return false;
            if (Run(due.Callback))
            {
                due.Due = Now + due.Interval;
                lock (_timers) _timers.Add(due);
            }
            return true;
        }

        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            lock (_timers) _timers.Add(new Timer { Due = Now + interval, Interval = interval, Callback = callback });
            _posted.Set();
        }

        /// <summary>Drops queued work, timers and the operation count (between tests).</summary>
        public static void Reset()
        {
            while (_queue.TryDequeue(out _)) { }
            lock (_timers) _timers.Clear();
            Interlocked.Exchange(ref _operations, 0);
        }
    }
}
