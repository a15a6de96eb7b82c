/*
 * Custom Android Application subclass whose (IntPtr, JniHandleOwnership) constructor lets the
 * runtime create its managed wrapper.
 */
using System;
using Android.App;
using Android.Runtime;

namespace WelsaRoAndroid
{
    [System.Reflection.Obfuscation(Feature = "renaming", ApplyToMembers = false, Exclude = true)]
    public class WelsaRoMainApplicationAndroid : Android.App.Application
    {
        public WelsaRoMainApplicationAndroid(IntPtr handle, JniHandleOwnership transer)
          : base(handle, transer)
        {
        }
    }
}
