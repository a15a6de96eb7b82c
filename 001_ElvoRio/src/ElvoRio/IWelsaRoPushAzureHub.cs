using System.Threading.Tasks;

namespace ElvoRio
{
	public interface IWelsaRoPushAzureHub
	{
		Task<bool> ArePushServicesAvailableAsync(bool showMessageOnError);
		/// <summary>
		/// With callSyncWithServerAfter the new ID is also sent to the server, which builds a request
		/// that asks for this ID again: callers building a request leave it false.
		/// </summary>
		Task<string> GetDeviceRegistrationIdFromAzureHubServerAsync(bool callSyncWithServerAfter = false);
	}
}
