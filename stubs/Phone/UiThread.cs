// The phone's main (UI) thread: one loop that runs posted work in order, as Android's main looper.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace DalviDex.Phone
{
    public sealed class UiThread : SynchronizationContext
    {
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private int threadId = -1;

        public bool IsCurrent
        {
            get { return Thread.CurrentThread.ManagedThreadId == threadId; }
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            Post(() => d(state));
        }

        public void Post(Action action)
        {
            try
            {
                queue.Add(action);
            }
            catch (InvalidOperationException)
            {
                // The loop has ended (the app was closed); work posted later is dropped.
            }
        }

        /// <summary>
        /// Unlike the base SynchronizationContext, which runs the callback on the calling thread,
        /// this runs it on the loop and blocks the caller until it finishes.
        /// </summary>
        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { d(state); }
                    finally { done.Set(); }
                });
                done.Wait();
            }
        }

        /// <summary>
        /// Returns this instance, not a new context as the base class does.
        /// </summary>
        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        /// <summary>Runs the loop on the calling thread until Complete; onIdle runs whenever the queue empties.</summary>
        public void Run(Action onIdle, Action<Exception> onError)
        {
            threadId = Thread.CurrentThread.ManagedThreadId;
            var previous = Current;
            SetSynchronizationContext(this);
            try
            {
                foreach (var action in queue.GetConsumingEnumerable())
                {
                    try
                    {
                        action();
                        if (queue.Count == 0)
                            onIdle();
                    }
                    catch (Exception ex)
                    {
                        onError(ex);
                    }
                }
            }
            finally
            {
                SetSynchronizationContext(previous);
            }
        }

        public void Complete()
        {
            queue.CompleteAdding();
        }
    }
}
