using System;
using System.Threading;

namespace ElvoRio
{
	/// <summary>
	/// A named lock for using blocks: using (lockX.Lock("Reason")) { ... }. It is re-entrant on
	/// the thread that holds it.
	/// </summary>
	public sealed class BFSafeLock
	{
		public readonly string Name;
		private readonly object LockObject = new object();

		public BFSafeLock(string name)
		{
			Name = name;
		}

		public IDisposable Lock(string reason)
		{
			Monitor.Enter(LockObject);
			return new Releaser(LockObject);
		}

		public override string ToString()
		{
			return Name;
		}

		private sealed class Releaser : IDisposable
		{
			private object LockObject;

			public Releaser(object lockObject)
			{
				LockObject = lockObject;
			}

			public void Dispose()
			{
				// Released once, however often Dispose is called.
				var lockObject = Interlocked.Exchange(ref LockObject, null);
				if (lockObject != null)
				{
					Monitor.Exit(lockObject);
				}
			}
		}
	}
}
