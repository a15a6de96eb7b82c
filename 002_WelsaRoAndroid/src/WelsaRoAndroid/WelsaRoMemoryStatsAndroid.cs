/*
 * Reports memory figures in bytes for shared code through IWelsaRoMemoryStats, registered with the
 * DependencyService. Device figures come from ActivityManager memory info reached through
 * WelsaRoAndroid.MainActivity, so they return -1 until the main activity is set; heap figures come
 * from the Java runtime. Every getter logs any failure and returns -1, so callers must treat -1 as
 * unknown. The device total is read once and cached in _DeviceTotal by whichever of DeviceTotal or
 * TotalUsage succeeds first.
 */
using ElvoRio;
using System;
using System.Runtime;

[assembly: Xamarin.Forms.Dependency(typeof(WelsaRoAndroid.WelsaRoMemoryStatsAndroid))]

namespace WelsaRoAndroid
{
    public class WelsaRoMemoryStatsAndroid : IWelsaRoMemoryStats
    {
        /// <summary>
        /// -1 means not yet read; it also stays -1 when TotalMem is unavailable, so a later call
        /// retries.
        /// </summary>
        private long _DeviceTotal = -1;

        public long DeviceTotal
        {
            get
            {
                try
                {
                    if (_DeviceTotal != -1) return _DeviceTotal;

                    var info = new global::Android.App.ActivityManager.MemoryInfo();
                    var activityManager = WelsaRoAndroid.MainActivity?.GetSystemService(global::Android.Content.Context.ActivityService) as global::Android.App.ActivityManager;
                    if (activityManager == null) throw new Exception("ActivityManager is NULL");

                    activityManager.GetMemoryInfo(info);

                    _DeviceTotal = info?.TotalMem ?? -1;
                    return _DeviceTotal;
                }
                catch (Exception ex)
                {
                    WelsaRo.WriteLogLineErrorTHREADSAFE($"{nameof(WelsaRoMemoryStatsAndroid)}::{nameof(DeviceTotal)}", ex);
                    return -1;
                }
            }
        }
        public long HeapTotal
        {
            get
            {
                try
                {
                    var runInfo = Java.Lang.Runtime.GetRuntime();
                    if (runInfo == null) throw new Exception("Runtime is NULL");

                    // MaxMemory is the most the Java heap may grow to, not its current size.
                    return runInfo.MaxMemory();
                }
                catch (Exception ex)
                {
                    WelsaRo.WriteLogLineErrorTHREADSAFE($"{nameof(WelsaRoMemoryStatsAndroid)}::{nameof(HeapTotal)}", ex);
                    return -1;
                }
            }
        }
        public long TotalUsage
        {
            get
            {
                try
                {
                    var info = new global::Android.App.ActivityManager.MemoryInfo();
                    var activityManager = WelsaRoAndroid.MainActivity?.GetSystemService(global::Android.Content.Context.ActivityService) as global::Android.App.ActivityManager;
                    if (activityManager == null) throw new Exception("ActivityManager is NULL");

                    activityManager.GetMemoryInfo(info);

                    // Fills the cache from this reading so the DeviceTotal call below returns it
                    // without a second query.
                    if (_DeviceTotal == -1)
                        _DeviceTotal = info.TotalMem;

                    // Used memory is total minus available; e.g. 4,000,000,000 total and
                    // 1,500,000,000 available give 2,500,000,000.
                    return DeviceTotal - info.AvailMem;
                }
                catch (Exception ex)
                {
                    WelsaRo.WriteLogLineErrorTHREADSAFE($"{nameof(WelsaRoMemoryStatsAndroid)}::{nameof(TotalUsage)}", ex);
                    return -1;
                }
            }
        }
        public long AppUsage
        {
            get
            {
                try
                {
                    var runInfo = Java.Lang.Runtime.GetRuntime();
                    if (runInfo == null) throw new Exception("Runtime is NULL");

                    // Live Java heap use is allocated heap minus its free part; e.g. 64 MB total
                    // and 20 MB free give 44 MB. Native memory outside the Java heap is not
                    // included.
                    return runInfo.TotalMemory() - runInfo.FreeMemory();
                }
                catch (Exception ex)
                {
                    WelsaRo.WriteLogLineErrorTHREADSAFE($"{nameof(WelsaRoMemoryStatsAndroid)}::{nameof(AppUsage)}", ex);
                    return -1;
                }
            }
        }
    }
}
