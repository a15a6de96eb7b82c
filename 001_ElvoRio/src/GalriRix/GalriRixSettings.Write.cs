/*
 * Writes typed settings by turning each value into an invariant string and passing it to the
 * string overload, which stores it in SecureStorage under the enum member's name. Also sets and
 * removes Preferences cache values, reporting errors and swallowing them.
 */
using ElvoRio;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace GalriRix
{
    public static partial class GalriRixSettings
    {
        public static Task WriteSettingAsync(SettingKeyEnum key, int value)
        {
            return WriteSettingAsync(key, value.ToStringInvariant());
        }

        public static Task WriteSettingAsync(SettingKeyEnum key, bool value)
        {
            return WriteSettingAsync(key, BFConvert.ToInt(value).ToStringInvariant());
        }

        public static Task WriteSettingAsync(SettingKeyEnum key, DateTime value)
        {
            // Ticks keep full precision for ReadSettingDateTimeAsync, but the DateTime Kind is not
            // stored.
            return WriteSettingAsync(key, value.Ticks.ToStringInvariant());
        }

        public static Task WriteSettingAsync(SettingKeyEnum key, Guid value)
        {
            return WriteSettingAsync(key, value.ToStringLowerInvariant());
        }

        public static Task WriteSettingAsync(SettingKeyEnum key, string value)
        {
            try
            {
                // Null or empty means delete, so writing an empty value removes the key; the
                // removal runs synchronously.
                if (string.IsNullOrEmpty(value))
                {
                    RemoveSetting(key);
                    return Task.CompletedTask;
                }

                return SecureStorage.SetAsync(SettingKey(key), value);
            }
            catch (Exception ex)
            {
                WelsaRo.HandleErrorTHREADSAFE("Failed to call WriteSettingAsync: " + key, ex);
                // The failure is reported and is also carried by the returned task, so callers
                // that await it see the exception.
                return Task.FromException(ex);
            }
        }

        #region Preferences settings
        public static void WriteCacheValue(GalriRixCacheKey key, string value)
        {
            try
            {
                Preferences.Set(key, value);
            }
            catch (Exception ex)
            {
                WelsaRo.HandleErrorTHREADSAFE("Failed to call WriteCacheValue: " + key, ex);
            }
        }

        public static void RemoveCacheValue(GalriRixCacheKey key)
        {
            try
            {
                Preferences.Remove(key);
            }
            catch (Exception ex)
            {
                WelsaRo.HandleErrorTHREADSAFE("Failed to call RemoveCacheValue: " + key, ex);
            }
        }
        #endregion
    }
}
