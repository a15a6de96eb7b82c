/*
 * Reads typed app settings from Xamarin.Essentials SecureStorage and cache values from
 * Preferences. Every typed read goes through ReadSettingAsync, which looks up the enum member's
 * name and returns the default when the value is missing or when an exception occurs, after
 * reporting the exception. The typed helpers parse strings in the forms the WriteSettingAsync
 * overloads produce, such as tick counts for dates. Credential saves and checks start all their
 * reads or writes at once and then wait for them together. A check that finds any credential
 * missing wipes all secure storage and all preferences, including cached values.
 */
using ElvoRio;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace GalriRix
{
    public static partial class GalriRixSettings
    {
        public static async Task<bool> ReadSettingBoolAsync(SettingKeyEnum key)
        {
            return BFConvert.ToBool(await ReadSettingAsync(key));
        }

        public static async Task<int> ReadSettingIntAsync(SettingKeyEnum key)
        {
            return BFConvert.ToInt(await ReadSettingAsync(key));
        }

        public static async Task<DateTime> ReadSettingDateTimeAsync(SettingKeyEnum key)
        {
            // The DateTime write overload stores tick counts, so the string is read back as a long
            // number of ticks.
            return BFConvert.ToDateTimeFromLong(await ReadSettingAsync(key));
        }

        public static async Task<Guid> ReadSettingGuidAsync(SettingKeyEnum key)
        {
            return BFConvert.ToGuid(await ReadSettingAsync(key));
        }

        public static async Task<string> ReadSettingAsync(SettingKeyEnum key, string defaultValue = "")
        {
            try
            {
                // SecureStorage.GetAsync yields null for an unknown key, and that null falls back
                // to defaultValue.
                return await SecureStorage.GetAsync(SettingKey(key)) ?? defaultValue;
            }
            catch (Exception ex)
            {
                WelsaRo.HandleErrorTHREADSAFE("Failed to call ReadSettingAsync: " + key, ex);
            }
            return defaultValue;
        }

        /// <summary>
        /// Clear this any time there is a login/logout activity
        /// </summary>
        public static string ReadCacheValue(GalriRixCacheKey cacheKey, string defaultValue = "")
        {
            try
            {
                // The implicit string conversion passes the CACHE_-prefixed value as the
                // Preferences key.
                return Preferences.Get(cacheKey, defaultValue);
            }
            catch (Exception ex)
            {
                WelsaRo.HandleErrorTHREADSAFE("Failed to call ReadUserSettingAsync: " + cacheKey, ex);
            }
            return defaultValue;
        }

        public static async Task<DateTime> CheckAppFirstRunDateTimeUTCAsync()
        {
            DateTime originInstall = await GalriRixSettings.ReadSettingDateTimeAsync(SettingKeyEnum.AppFirstRunDateTimeUTC);

            // A result of DateTime.MinValue is taken to mean no first-run time is stored yet; on
            // that first run the current UTC time is recorded and returned.
            if (originInstall != DateTime.MinValue)
                return originInstall;

            originInstall = DateTime.UtcNow;

            await GalriRixSettings.WriteSettingAsync(SettingKeyEnum.AppFirstRunDateTimeUTC, originInstall); // First time run

            return originInstall;
        }

        public static Task<DateTime> GetAppStoreReviewDateTimeUTCAsync()
        {
            return ReadSettingDateTimeAsync(SettingKeyEnum.AppStoreReviewDateTimeUTC);
        }

        public static Task SetAppStoreReviewDateTimeUTCAsync(DateTime value)
        {
            return WriteSettingAsync(SettingKeyEnum.AppStoreReviewDateTimeUTC, value);
        }

        public static Task<bool> GetNeverShowAppStoreReviewPrompt()
        {
            return GalriRixSettings.ReadSettingBoolAsync(SettingKeyEnum.NeverShowAppStoreReviewPrompt);
        }

        public static Task SetNeverShowAppStoreReviewPrompt(bool value)
        {
            return WriteSettingAsync(SettingKeyEnum.NeverShowAppStoreReviewPrompt, value);
        }

        public static Task SetDevicePushRegistrationIDAsync(string mobilePushID, string mobilePushNativeDEBUGID)
        {
            // Both writes start at once. An ID that converts to an empty string removes its
            // setting instead of being stored.
            Task taskSavePushId = WriteSettingAsync(SettingKeyEnum.DevicePushRegistrationID, BFConvert.ToStringTrim(mobilePushID));
            Task taskSavePushNativeDEBUGId = WriteSettingAsync(SettingKeyEnum.DevicePushRegistrationNativeDEBUGID, BFConvert.ToStringTrim(mobilePushNativeDEBUGID));

            return Task.WhenAll(new[] { taskSavePushId, taskSavePushNativeDEBUGId });
        }

        public static Task<string> GetDevicePushRegistrationDebugIDAsync()
        {
            return ReadSettingAsync(SettingKeyEnum.DevicePushRegistrationNativeDEBUGID);
        }

        public static Task<string> GetDevicePushRegistrationIDAsync()
        {
            return ReadSettingAsync(SettingKeyEnum.DevicePushRegistrationID);
        }

        public static Task SaveUserCredentialsAsync(BFAPIUser user, string email, string password, string loginToken)
        {
            // Save the credentials
            Task taskSaveUserID = WriteSettingAsync(SettingKeyEnum.APILogin_UserIDInt, user.IDInt);
            Task taskSaveUserIDGuid = WriteSettingAsync(SettingKeyEnum.APILogin_UserIDGuid, user.IDGuid);
            Task taskSaveUserAlias = WriteSettingAsync(SettingKeyEnum.APILogin_UserAlias, user.Alias);
            Task taskSaveEmail = WriteSettingAsync(SettingKeyEnum.APILogin_UserEmailAddress, email);
            Task taskSavePassword = WriteSettingAsync(SettingKeyEnum.APILogin_UserPassword, password);
            Task taskSaveLogin = WriteSettingAsync(SettingKeyEnum.APILogin_UserLoginToken, loginToken);

            // The six writes run concurrently, and the returned task completes when all of them
            // finish. Any empty value deletes its setting, so a later HasCredentials returns
            // false.
            return Task.WhenAll(new[] { taskSaveUserID, taskSaveUserIDGuid, taskSaveUserAlias, taskSaveEmail, taskSavePassword, taskSaveLogin });
        }

        public static async Task<bool> HasCredentials()
        {
            Task<string> taskUserIDInt = ReadSettingAsync(SettingKeyEnum.APILogin_UserIDInt);
            Task<string> taskUserIDGuid = ReadSettingAsync(SettingKeyEnum.APILogin_UserIDGuid);
            Task<string> taskUserEmailAddress = ReadSettingAsync(SettingKeyEnum.APILogin_UserEmailAddress);
            Task<string> taskUserPassword = ReadSettingAsync(SettingKeyEnum.APILogin_UserPassword);
            Task<string> taskUserLoginToken = ReadSettingAsync(SettingKeyEnum.APILogin_UserLoginToken);
            Task<string> taskUserAlias = ReadSettingAsync(SettingKeyEnum.APILogin_UserAlias);

            // All six reads were started above, so awaiting them in turn waits only for the
            // slowest one.
            string userIDInt = await taskUserIDInt;
            string userIDGuid = await taskUserIDGuid;
            string userEmailAddress = await taskUserEmailAddress;
            string userPassword = await taskUserPassword;
            string userLoginToken = await taskUserLoginToken;
            string userAlias = await taskUserAlias;

            // Credentials count only when all six are non-empty, so a partial set is treated as
            // none; Length is read directly because ReadSettingAsync substitutes its empty default
            // for null.
            bool hasCredentials = userIDInt.Length > 0 && userIDGuid.Length > 0 && userEmailAddress.Length > 0 && userPassword.Length > 0 && userLoginToken.Length > 0 && userAlias.Length > 0;

            if (hasCredentials == false)
                RemoveCredentials();

            return hasCredentials;
        }

        public static void RemoveCredentials()
        {
            // Removes every SecureStorage and Preferences entry, not only the credentials, so push
            // IDs, the first-run and review settings and all cached values go as well.
            SecureStorage.RemoveAll();
            Preferences.Clear();

            BFMicrosoftAppCenter.SetUserData("");
        }
    }
}
