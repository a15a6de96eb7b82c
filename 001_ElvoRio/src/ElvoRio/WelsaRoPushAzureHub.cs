/*
 * Exposes the Azure Hub push service through DependencyService and returns a fixed hub name and
 * listen connection string through out parameters.
 */
using System;
using Xamarin.Forms;

namespace ElvoRio
{
    public static class WelsaRoPushAzureHub
    {
        /// <summary>
        /// Resolved through DependencyService.Get on every access.
        /// </summary>
        public static IWelsaRoPushAzureHub Push => new Lazy<IWelsaRoPushAzureHub>(() => DependencyService.Get<IWelsaRoPushAzureHub>()).Value;

        public static void GetAzureHubSettingsTHROWS(out string hubName, out string defaultListenSharedAccessSignature)
        {
            hubName = "EVVONEX-NotificationHub-CloudShowManager";
            defaultListenSharedAccessSignature = "Endpoint=sb://example-namespace.servicebus.example/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=YOUR_SHARED_ACCESS_KEY";
        }
    }
}
