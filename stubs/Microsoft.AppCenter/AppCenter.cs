// Stand-in for the App Center SDK (not served): the members the app calls. It prints what it is
// sent instead of sending it to the App Center service.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    public enum LogLevel { Verbose, Debug, Info, Warn, Error, Assert, None }

    public static class AppCenter
    {
        public static bool Configured { get; private set; }
        public static LogLevel LogLevel { get; set; } = LogLevel.Assert;

        public static void Start(string appSecret, params Type[] services)
        {
            Configured = true;
            Console.WriteLine("AppCenter: start " + appSecret + " [" + string.Join(", ", services.Select(s => s.Name)) + "]");
        }

        public static void SetUserId(string userId) => Console.WriteLine("AppCenter: user " + userId);
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null) => Console.WriteLine("AppCenter: event " + name);
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null) => Console.WriteLine("AppCenter: error " + exception?.Message);
    }
}
