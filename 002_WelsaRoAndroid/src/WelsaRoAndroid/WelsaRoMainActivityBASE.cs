/*
 * Serves as the base for the app's main Android activity, fixing the start-up order for
 * Xamarin.Forms and its plugins and routing back presses, permission results and new intents.
 * OnCreate runs subclass hooks around base.OnCreate, publishes the activity in
 * WelsaRoAndroid.MainActivity, initialises the popup plugin, Xamarin.Essentials and Xamarin.Forms,
 * and only then asks the subclass to load the application. Back presses go to an open popup first,
 * then to the app's async handler on the UI thread, then to the default behaviour. Intent extras,
 * such as those ShowSystemNotification puts on its launch intent, become push data passed to the
 * current app.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using ElvoRio;
using static ElvoRio.WelsaRoPush;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup;
using System;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace WelsaRoAndroid
{
    [Obfuscation(Feature = "renaming", ApplyToMembers = false, Exclude = true)]
    public abstract class WelsaRoMainActivityBASE : FormsAppCompatActivity
    {
        /// <summary>
        /// Set while a back press is being processed so presses arriving during the awaits are
        /// ignored; the finally block resets it even when handling throws.
        /// </summary>
        private bool IsCurrentlyIn_OnBackPressed = false;

        /// <summary>
        /// OnCreateBefore runs before base.OnCreate; OnCreateDuring runs after MainActivity is set
        /// but before the Forms libraries are initialised, so neither may use Forms.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            OnCreateBefore();

            base.OnCreate(savedInstanceState);

            //Set main activity
            WelsaRoAndroid.MainActivity = this;
            
            //Handle custom OnCreate stuff
            OnCreateDuring();

            //Handle standard initialisations
            Xamarin.Forms.Forms.SetFlags("Brush_Experimental", "AppTheme_Experimental", "SwipeView_Experimental", "Shell_UWP_Experimental");
            // All three Init calls precede OnCreateLoadApplication because loading a Forms
            // application requires Forms to be initialised.
            Popup.Init(this);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            Xamarin.Forms.Forms.Init(this, savedInstanceState);

            //Call abstract methods
            OnCreateLoadApplication();

            //Handle custom OnCreate stuff
            OnCreateAfter();
        }
        protected virtual void OnCreateBefore() { }
        protected virtual void OnCreateDuring() { }
        protected virtual void OnCreateAfter() { }

        protected abstract void OnCreateLoadApplication();

        /// <summary>
        /// Forwards results to Xamarin.Essentials first so its pending permission requests
        /// complete, then to the base activity.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] global::Android.Content.PM.Permission[] grantResults)
        {
            //Let Xamarin handle it first
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        /// <summary>
        /// Async void because it overrides a void callback; exceptions are caught inside since they
        /// cannot reach a caller.
        /// </summary>
        public override async void OnBackPressed()
        {
            //If we are busy handling back pressed, return (ie. user pressed back button multiple times quickly in succession)
            if (IsCurrentlyIn_OnBackPressed) return;

            //Handle very quick succesion calls to this callback
            try
            {
                //Mark as busy
                IsCurrentlyIn_OnBackPressed = true;

                //If popup has handled, return 
#pragma warning disable CS0618 // Type or member is obsolete
                if (Popup.SendBackPressed(null))
#pragma warning restore CS0618 // Type or member is obsolete
                {
                    // The popup consumed the press, so the top popup is removed and the activity
                    // does not go back.
                    await PopupNavigation.Instance.PopAsync();
                    return;
                }
                else
                {
                    //Handle on UI thread in app
                    var handled = await Device.InvokeOnMainThreadAsync<bool>(async () => { 
                        // The app handler returns true to consume the press; false falls through
                        // to base.OnBackPressed.
                        var blnHandled = await OnBackPressedAppHandlerAsync(); 
                        if (blnHandled) return true; 
                        return false; 
                    });

                    //Done if handled
                    if (handled) return;

                    //Otherwise handle on base
                    base.OnBackPressed();
                    return;
                }
            }
            catch (Exception ex)
            {
                WelsaRo.HandleErrorTHREADSAFE("Failed to call OnBackPressed.", ex, WelsaRoEnums.WelsaRoToastModeEnum.ShouldShowToast);
            }
            finally
            {
                //Reset
                IsCurrentlyIn_OnBackPressed = false;
            }
        }
        /// <summary>
        /// Default leaves every back press to the popup check and base behaviour.
        /// </summary>
        protected virtual Task<bool> OnBackPressedAppHandlerAsync() { return Task.FromResult(false);  }

        protected override async void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // Hands the extras of an intent delivered to the running activity on as push data.
            await ProcessIntentAndHandlePushNotificationIfNeededAsync(intent);
        }

        /// <summary>
        /// Every extra is read with GetString, so extras that are not strings arrive as null
        /// values; errors are logged, not rethrown.
        /// </summary>
        protected static async Task ProcessIntentAndHandlePushNotificationIfNeededAsync(Intent intent)
        {
            try
            {
                if ((intent != null) && (intent.Extras != null))
                {
                    var data = new PushNotificationEventArgs(
                        PushNotificationEventArgs.PushNotificationModeEnum.BFPush,
                        PushNotificationEventArgs.PushCallbackSourceEnum.UserNotification);

                    var keys = intent.Extras.KeySet();
                    if (keys != null)
                    {
                        foreach (var key in keys)
                        {
                            data.CustomData.Add(key, intent.Extras.GetString(key));
                        }
                    }

                    // Marks the source as UserNotification, unlike the AppRunning source used by
                    // the messaging service, and awaits the app handler on the UI thread.
                    await Device.InvokeOnMainThreadAsync(async () => await WelsaRoAppBASE.CurrentApp.PushReceivedAsyncUITHREADONLY(data));
                }
            }
            catch (Exception ex)
            {
                global::Android.Util.Log.Error("BFMainActivityAndroid:" + nameof(ProcessIntentAndHandlePushNotificationIfNeededAsync), ex.Message);
            }
        }
    }
}
