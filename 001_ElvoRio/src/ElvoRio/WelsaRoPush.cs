/*
 * Holds the shared push notification types. PushNotificationConfig carries Android settings: the
 * main activity type plus icon and colour resource IDs. PushNotificationEventArgs describes one
 * notification: its mode, where the callback came from, a title, a message and a dictionary of
 * custom data. The application base hands it to the derived push worker.
 */
using System;
using System.Collections.Generic;

namespace ElvoRio
{
    public static class WelsaRoPush
    {
        /// <summary>
        /// Fixed to true; nothing here switches it.
        /// </summary>
        public static bool AppSupportsPushNotifications => true;

        public class PushNotificationConfig
        {
            public readonly Type AndroidMainActivity;
            public readonly int AndroidResourceIcon;
            public readonly int AndroidResourceColor;

            public PushNotificationConfig(Type androidMainActivity, int androidResourceIcon, int androidResourceColor)
            {
                AndroidMainActivity = androidMainActivity;
                AndroidResourceIcon = androidResourceIcon;
                AndroidResourceColor = androidResourceColor;
            }
        }

        public class PushNotificationEventArgs
        {
            #region Settings

            public readonly PushCallbackSourceEnum PushCallbackSource;
            public readonly PushNotificationModeEnum PushNotificationMode;

            /// <summary>
            /// Defaults to empty so that instances built with the two-argument constructor still
            /// print cleanly in ToString.
            /// </summary>
            public string Title = "";
            public string Message = "";

            /// <summary>
            /// The reference is readonly but its contents are not, so callers fill it after
            /// construction.
            /// </summary>
            public readonly Dictionary<string, string> CustomData = new Dictionary<string, string>();

            public enum PushCallbackSourceEnum { AppRunning, UserNotification }
            public enum PushNotificationModeEnum { BFPush, LocalNotification }

            /////////////////////////////////////////////////////////////////

            #endregion
            #region Constructor

            public PushNotificationEventArgs(PushNotificationModeEnum pushNotificationMode, PushCallbackSourceEnum pushCallbackSource)
            {
                PushNotificationMode = pushNotificationMode;
                PushCallbackSource = pushCallbackSource;
            }

            public PushNotificationEventArgs(string title, string message, PushNotificationModeEnum pushNotificationMode, PushCallbackSourceEnum pushCallbackSource)
            {
                // Title and message are trimmed here; instances built with the other constructor
                // keep whatever is later assigned.
                Title = BFConvert.ToStringTrim(title);
                Message = BFConvert.ToStringTrim(message);
                PushNotificationMode = pushNotificationMode;
                PushCallbackSource = pushCallbackSource;
            }

            /// <summary>
            /// For example "Hi: Sent, AppRunning, BFPush, Data: 2" for a notification with two
            /// custom data entries.
            /// </summary>
            public override string ToString() => $"{Title}: {Message}, {PushCallbackSource}, {PushNotificationMode}, Data: {CustomData.Count.ToStringInvariant()}";

            /////////////////////////////////////////////////////////////////

            #endregion
        }
    }
}
