/*
 * Reads and sets screen orientation for shared code through IWelsaRoScreenOrientation, registered
 * with the DependencyService. The getter reads the default display's current rotation from the
 * window manager and maps it to the shared orientation enum; the setter maps the enum to an
 * Android requested orientation on the main activity. The two mappings pair up the same four
 * values, and null or unknown values map to null on read and to User on write.
 */
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using ElvoRio;
using static ElvoRio.WelsaRoPush;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.Dependency(typeof(WelsaRoAndroid.WelsaRoScreenOrientationAndroid))]

namespace WelsaRoAndroid
{
    public class WelsaRoScreenOrientationAndroid : ElvoRio.IWelsaRoScreenOrientation
    {
        public BFPublicEnums.BFMonitorOrientationEnum? Orientation
        {
            get
            {
                // JavaCast turns the returned Java object into IWindowManager; a missing service
                // gives null rather than an orientation.
                var windowManager = global::Android.App.Application.Context.GetSystemService(global::Android.Content.Context.WindowService)?.JavaCast<IWindowManager>();
                if (windowManager == null)
                    return null;

                return AndroidRotationToBFMonitorOrientationEnum(windowManager.DefaultDisplay?.Rotation);
            }
            set
            {
                //Ignore if main activity is null
                if (WelsaRoAndroid.MainActivity == null) return;

                WelsaRoAndroid.MainActivity.RequestedOrientation = BFMonitorOrientationEnumToAndroidRotation(value);
            }
        }

        /// <summary>
        /// Rotation is relative to the device's natural orientation; e.g. Rotation90 maps to
        /// LandscapeLeft and Rotation270 to LandscapeRight.
        /// </summary>
        private static BFPublicEnums.BFMonitorOrientationEnum? AndroidRotationToBFMonitorOrientationEnum(SurfaceOrientation? orientation)
        {
            if (orientation == null)
                return null;

            switch (orientation)
            {
                case SurfaceOrientation.Rotation0:
                    return BFPublicEnums.BFMonitorOrientationEnum.PortraitTop;
                case SurfaceOrientation.Rotation180:
                    return BFPublicEnums.BFMonitorOrientationEnum.PortraitBottom;
                case SurfaceOrientation.Rotation270:
                    return BFPublicEnums.BFMonitorOrientationEnum.LandscapeRight;
                case SurfaceOrientation.Rotation90:
                    return BFPublicEnums.BFMonitorOrientationEnum.LandscapeLeft;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Null selects User, which replaces any orientation forced earlier; e.g. PortraitBottom
        /// requests ReversePortrait.
        /// </summary>
        private static ScreenOrientation BFMonitorOrientationEnumToAndroidRotation(BFPublicEnums.BFMonitorOrientationEnum? orientation)
        {
            if (orientation == null)
                return ScreenOrientation.User;

            switch (orientation)
            {
                case BFPublicEnums.BFMonitorOrientationEnum.LandscapeLeft:
                    return ScreenOrientation.Landscape;
                case BFPublicEnums.BFMonitorOrientationEnum.PortraitBottom:
                    return ScreenOrientation.ReversePortrait;
                case BFPublicEnums.BFMonitorOrientationEnum.PortraitTop:
                    return ScreenOrientation.Portrait;
                case BFPublicEnums.BFMonitorOrientationEnum.LandscapeRight:
                    return ScreenOrientation.ReverseLandscape;

                default:
                    return ScreenOrientation.User;
            }
        }
    }
}
