using System.Threading;

namespace ElvoRio
{
	public static class BFDispose
	{
		/// <summary>
		/// Stops and disposes the timer, and sets the field to null so it is not used again.
		/// </summary>
		public static void Dispose(ref Timer timer)
		{
			var value = Interlocked.Exchange(ref timer, null);
			value?.Dispose();
		}
	}
}
