/*
 * Application class whose behavior all comes from the WelsaRo base application.
 */
using System;
using System.Reflection;
using Android.App;
using Android.Runtime;
using ElvoRio;
using WelsaRoAndroid;

namespace CloudShowManager.Droid
{
    [Obfuscation(Exclude = true, ApplyToMembers = true, Feature = "renaming")]
    [Application(Label = "CloudShow Manager", Debuggable = false)]
    public class MainApplication : WelsaRoMainApplicationAndroid
    {
        /// <summary>
        /// The Android runtime uses this constructor signature to wrap an existing Java-side
        /// instance.
        /// </summary>
        public MainApplication(IntPtr handle, JniHandleOwnership transer) : base(handle, transer)
        { }
    }
}
