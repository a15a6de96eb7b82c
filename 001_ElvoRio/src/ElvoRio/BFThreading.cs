/*
 * A lock-guarded FIFO queue of value types and a helper that starts a repeating timer. Each queue
 * operation takes BFSafeLock with a label built from the queue name and the operation, and
 * releases it when the using block ends.
 */
using System;
using System.Collections.Generic;
using System.Threading;
namespace ElvoRio
{
	public class BFThreadSafeQueue<T> where T : struct
	{
		private readonly string Name = "";
		private readonly BFSafeLock LockValues = new BFSafeLock("LockValues");
		private readonly Queue<T> Values = new Queue<T>();
		public BFThreadSafeQueue(string name)
		{
			Name = name;
		}
		public bool HasItem(T item) { using (var lockvalues = LockValues.Lock(Name + ":HasItem")) { return Values.Contains(item); } }
		public void AddItem(T item) { using (var lockvalues = LockValues.Lock(Name + ":AddItem")) { Values.Enqueue(item); } }
		/// <summary>
		/// The check and the enqueue share one lock hold, so concurrent callers cannot both add an
		/// equal value.
		/// </summary>
		public void AddItemIfNotExists(T item)
		{
			using (var lockvalues = LockValues.Lock(Name + ":AddItemIfNotExists"))
			{
				if (Values.Contains(item)) return;
				Values.Enqueue(item);
			}
		}
		public bool RemoveItem(out T item)
		{
			using (var lockvalues = LockValues.Lock(Name + ":RemoveItem"))
			{
				// An empty queue yields false and default(T) instead of throwing.
				if (Values.Count == 0)
				{
					item = default(T);
					return false;
				}
				item = Values.Dequeue();
				return true;
			}
		}
		public override string ToString()
		{
			using (var lockvalues = LockValues.Lock(Name + ":ToString")) { return Name + ": " + Values.Count.ToStringInvariant(); }
		}
	}


	public static class BFTimerThreading
	{
		public static Timer GetTimer(TimerCallback callback, BFInterval interval)
		{
			// Due time and period are both the interval, so the callback first runs after one
			// interval and then repeats; disposing the returned timer stops it.
			return new Timer(callback, null, interval.ValueAsMS, interval.ValueAsMS);
		}
	}
}
