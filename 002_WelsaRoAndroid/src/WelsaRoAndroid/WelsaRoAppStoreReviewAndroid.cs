/*
 * Opens the Android store review page for this app's package. Any failure is passed to
 * WelsaRo.HandleErrorTHREADSAFE, which shows a toast and creates a new error log, instead of being
 * thrown.
 */
using ElvoRio;
using static ElvoRio.WelsaRoEnums;
using System;
using CrossStoreReview = Plugin.StoreReview.CrossStoreReview;

[assembly: Xamarin.Forms.Dependency(typeof(WelsaRoAndroid.WelsaRoAppStoreReviewAndroid))]

namespace WelsaRoAndroid
{
    public class WelsaRoAppStoreReviewAndroid : IWelsaRoAppStoreReview
    {
        public void OpenAppStoreReviewWindowMAINTHREADONLY()
        {
            try
            {
                var packageName = Android.App.Application.Context?.PackageName;
                // A missing context or a blank package name is turned into an exception, so it is
                // reported the same way as a store failure.
                if (string.IsNullOrWhiteSpace(packageName))
                {
                    throw new Exception("PackageName is NULL.");
                }

                CrossStoreReview.Current.OpenStoreReviewPage(packageName);
            }
            catch (Exception ex)
            {
                WelsaRo.HandleErrorTHREADSAFE("OpenAppStoreReviewWindow failed.", ex,
                   WelsaRoToastModeEnum.ShowToastWhenErrorLoggedErrorOccurs, WelsaRoSubmitToAppCenterModeEnum.CreateNewErrorLog);
            }
        }
    }
}
