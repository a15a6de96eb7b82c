/*
 * Declares the setting keys for SecureStorage and the cache keys for Preferences, along with the
 * key mapping and removal shared by the read and write halves of GalriRixSettings.
 */
using ElvoRio;
using System;
using Xamarin.Essentials;

namespace GalriRix
{
    public static partial class GalriRixSettings
    {
        /// <summary>
        /// Each member's name is used as its stored key, so renaming a member orphans the value
        /// saved under the old name.
        /// </summary>
        public enum SettingKeyEnum
        {
            // Personal API login
            APILogin_UserIDInt,
            APILogin_UserIDGuid,
            APILogin_UserEmailAddress,
            APILogin_UserPassword,
            APILogin_UserLoginToken,
            APILogin_UserAlias,

            // Mobile Push Registration ID
            DevicePushRegistrationID,
            DevicePushRegistrationNativeDEBUGID,

            // App usage statistics
            AppFirstRunDateTimeUTC,
            AppStoreReviewDateTimeUTC,
            NeverShowAppStoreReviewPrompt
        }

        #region Cache Keys

        /// <summary>
        /// Each access builds a new key object, yet equal names produce the same CACHE_-prefixed
        /// storage key.
        /// </summary>
        public static GalriRixCacheKey CacheKey_LastOwnerID { get { return new GalriRixCacheKey("LastOwnerID"); } }

        public static GalriRixCacheKey CacheKey_CC_UserColours { get { return new GalriRixCacheKey("CC_UserColours"); } }
        #endregion

        private static string SettingKey(SettingKeyEnum key)
        {
            return key.ToString();
        }

        #region SecureStorage settings
        public static bool RemoveSetting(SettingKeyEnum key)
        {
            try
            {
                // Returns SecureStorage's result for whether a value was removed, and returns
                // false after a reported error.
                return SecureStorage.Remove(SettingKey(key));
            }
            catch (Exception ex)
            {
                WelsaRo.HandleErrorTHREADSAFE("Failed to call RemoveValueAsync: " + key, ex);
            }
            return false;
        }
        #endregion
    }
}
