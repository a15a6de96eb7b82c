using System;

namespace ElvoRio
{
	/// <summary>
	/// The app's own platform resources, registered by the head.
	/// </summary>
	public interface IWelsaRoResources
	{
		Type GetMainAppType();
		int GetAndroidResourceID(WelsaRoEnums.WelsaRoResourceEnum value);
	}
}
