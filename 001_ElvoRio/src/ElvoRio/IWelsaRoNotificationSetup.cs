/*
 * Platform hooks that open a channel's notification settings and resolve a sound's URI.
 */
namespace ElvoRio
{
	public interface IWelsaRoNotificationSetup
	{
		void OpenNotificationSettings(string channelID);
		string GetSoundResourceUri(string sound);
	}
}
