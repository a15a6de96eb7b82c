using System.Diagnostics;

namespace ElvoRio
{
	/// <summary>
	/// A thread-safe stopwatch. The parameterless constructor starts it at once; the other starts
	/// it only when asked.
	/// </summary>
	public sealed class BFSafeTimer
	{
		public readonly string Name = "";
		private readonly Stopwatch Watch = new Stopwatch();
		private readonly object LockWatch = new object();

		public BFSafeTimer() : this(true, "")
		{
		}

		public BFSafeTimer(bool startNow, string name)
		{
			Name = name;
			if (startNow)
			{
				Watch.Start();
			}
		}

		public bool IsRunning
		{
			get { lock (LockWatch) { return Watch.IsRunning; } }
		}

		/// <summary>
		/// Milliseconds since the last start; 0 while it has never run.
		/// </summary>
		public long AgeMS
		{
			get { lock (LockWatch) { return Watch.ElapsedMilliseconds; } }
		}

		public bool IsUnder(BFInterval interval)
		{
			return AgeMS < interval.ValueAsMSDEC;
		}

		public bool IsUnderMS(long ms)
		{
			return AgeMS < ms;
		}

		public bool IsOverMS(long ms)
		{
			return AgeMS > ms;
		}

		public void StartWithReset()
		{
			lock (LockWatch) { Watch.Restart(); }
		}

		public override string ToString()
		{
			return Name + ": " + AgeMS.ToStringInvariant() + "ms";
		}
	}
}
