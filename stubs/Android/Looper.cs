// Stand-in for Android's main looper: the one UI thread. Posted actions and timers run on it, and
// it is the SynchronizationContext there, so awaits come back to it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    public sealed class Looper : SynchronizationContext
    {
        public static Looper MainLooper { get; private set; }

        private readonly BlockingCollection<Action> Queue = new BlockingCollection<Action>();
        private readonly List<(DateTime Due, Action Action)> Delayed = new List<(DateTime, Action)>();
        private Thread UIThread;

        private Looper(Thread thread) { UIThread = thread; }

        /// <summary>Makes the calling thread the UI thread.</summary>
        public static Looper Prepare()
        {
            MainLooper = new Looper(Thread.CurrentThread);
            SetSynchronizationContext(MainLooper);
            return MainLooper;
        }

        public bool IsCurrentThread => Thread.CurrentThread == UIThread;

        /// <summary>When the last action or timer ran, so a caller can tell the app has settled.</summary>
        public DateTime LastActivityUtc { get; private set; } = DateTime.UtcNow;

        public void Post(Action action) => Queue.Add(action);

        public void PostDelayed(Action action, TimeSpan delay)
        {
            lock (Delayed) Delayed.Add((DateTime.UtcNow + delay, action));
        }

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrentThread)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Post(() => { try { d(state); } finally { done.Set(); } });
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Runs what is due, waiting up to maxWait for something to do. True if anything ran.</summary>
        public bool RunOnce(TimeSpan maxWait)
        {
            // Whichever thread runs the loop is the UI thread.
            UIThread = Thread.CurrentThread;
            SetSynchronizationContext(this);
            bool ran = false;
            List<Action> due = new List<Action>();
            lock (Delayed)
            {
                var now = DateTime.UtcNow;
                for (int i = Delayed.Count - 1; i >= 0; i--)
                {
                    if (Delayed[i].Due <= now)
                    {
                        due.Insert(0, Delayed[i].Action);
                        Delayed.RemoveAt(i);
                    }
                }
            }
            foreach (var action in due)
            {
                Run(action);
                ran = true;
            }
            while (Queue.TryTake(out var action, ran ? TimeSpan.Zero : maxWait))
            {
                Run(action);
                ran = true;
            }
            return ran;
        }

        private void Run(Action action)
        {
            LastActivityUtc = DateTime.UtcNow;
            try
            {
                action();
            }
            catch (Exception ex)
            {
                StandIn.Phone.Show("log E/AndroidRuntime: " + ex);
            }
            LastActivityUtc = DateTime.UtcNow;
        }
    }
}
