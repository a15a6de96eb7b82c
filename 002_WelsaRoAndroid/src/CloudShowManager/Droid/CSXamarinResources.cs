using System;
using ElvoRio;

[assembly: Xamarin.Forms.Dependency(typeof(CloudShowManager.Droid.CSXamarinResources))]

namespace CloudShowManager.Droid
{
    public class CSXamarinResources : IWelsaRoResources
    {
        public Type GetMainAppType()
        {
            return typeof(MainActivity);
        }

        /// <summary>
        /// Only the splash screen and notification icon resources are mapped; any other enum value
        /// throws, so each new resource value needs a case here.
        /// </summary>
        public int GetAndroidResourceID(WelsaRoEnums.WelsaRoResourceEnum value)
        {
            if (value == WelsaRoEnums.WelsaRoResourceEnum.SplashScreen)
                return Resource.Drawable.CS2SplashIcon;
            if (value == WelsaRoEnums.WelsaRoResourceEnum.AppIconNotificationAndroid)
                return Resource.Drawable.CS2NotificationIcon;

            throw new Exception("Unhandled resource value: " + value.ToString());
        }
    }
}
