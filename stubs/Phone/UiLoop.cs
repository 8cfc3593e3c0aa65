// Stand-in for the phone's main (UI) thread and its looper: one thread that runs posted work in
// order, with its own SynchronizationContext, so that awaits on it come back to it.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Phone
{
    /// <summary>The single UI thread: work posted to it runs there, one item at a time, in order.</summary>
    public sealed class UiLoop : SynchronizationContext
    {
        private readonly BlockingCollection<(SendOrPostCallback Callback, object State, bool Ambient)> queue =
            new BlockingCollection<(SendOrPostCallback, object, bool)>();
        private int pending;        // posted and not yet finished (the running one included)
        private int asyncOperations; // async void methods started on this context and not finished
        private long lastActivity = Stopwatch.GetTimestamp();

        /// <summary>Called on the UI thread after each work item (the platform checks the page on top).</summary>
        public Action AfterEachItem { get; set; }

        /// <summary>Called with what a work item threw (an unhandled exception on the UI thread).</summary>
        public Action<Exception> Unhandled { get; set; }

        public Thread Thread { get; }

        public UiLoop()
        {
            Thread = new Thread(Loop) { IsBackground = true, Name = "UI thread" };
            Thread.Start();
        }

        public bool IsOnLoop => Thread.CurrentThread == Thread;

        /// <summary>Async void methods started on the UI thread that have not ended yet.</summary>
        public int AsyncOperations => Volatile.Read(ref asyncOperations);

        /// <summary>How long no work item has been queued or running.</summary>
        public TimeSpan QuietFor => Volatile.Read(ref pending) > 0
            ? TimeSpan.Zero
            : Stopwatch.GetElapsedTime(Volatile.Read(ref lastActivity));

        private void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var (callback, state, ambient) in queue.GetConsumingEnumerable())
            {
                try
                {
                    callback(state);
                    AfterEachItem?.Invoke();
                }
                catch (Exception ex)
                {
                    Report(ex);
                }
                finally
                {
                    if (!ambient)
                    {
                        Volatile.Write(ref lastActivity, Stopwatch.GetTimestamp());
                        Interlocked.Decrement(ref pending);
                    }
                }
            }
        }

        private void Report(Exception ex)
        {
            try { Unhandled?.Invoke(ex); } catch { }
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            Interlocked.Increment(ref pending);
            Volatile.Write(ref lastActivity, Stopwatch.GetTimestamp());
            queue.Add((d, state, false));
        }

        /// <summary>
        /// Posts a clock's tick (Device.StartTimer, the animation ticker): it runs like any work but
        /// does not count as activity, so a ticking clock on the screen does not keep the phone busy.
        /// What the tick posts or starts in turn does count.
        /// </summary>
        public void PostAmbient(SendOrPostCallback d, object state) => queue.Add((d, state, true));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsOnLoop)
            {
                d(state);
                return;
            }
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(_ =>
                {
                    try
                    {
                        d(state);
                        AfterEachItem?.Invoke();
                    }
                    catch (Exception ex) { error = ExceptionDispatchInfo.Capture(ex); }
                    finally { done.Set(); }
                }, null);
                done.Wait();
            }
            error?.Throw();
        }

        public override SynchronizationContext CreateCopy() => this;

        public override void OperationStarted() => Interlocked.Increment(ref asyncOperations);

        public override void OperationCompleted() => Interlocked.Decrement(ref asyncOperations);
    }
}
