/*
 * Device and app memory figures as four long values, supplied by the platform.
 */
namespace ElvoRio
{
	public interface IWelsaRoMemoryStats
	{
		long DeviceTotal { get; }
		long HeapTotal { get; }
		long TotalUsage { get; }
		long AppUsage { get; }
	}
}
