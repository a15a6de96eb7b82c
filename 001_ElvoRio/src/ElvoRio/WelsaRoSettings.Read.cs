using System;
using System.IO;
using System.Text;

namespace ElvoRio;

/// <summary>
/// Provides an abstraction to read and write application data.
/// </summary>
public static partial class WelsaRoSettings
{
    #region "PUBLIC METHODS - READ"

    /// <summary>
    /// Read a bool setting value with the given name from the local data.
    /// </summary>
    public static bool ReadSettingBool(string name)
    {
        // Only the stored text "1" reads as true; a missing, empty or other value reads as false.
        return ReadSettingString(name).ToInt() == 1;
    }

    /// <summary>
    /// Read a DateTime setting value with the given name from the local data.
    /// </summary>
    public static DateTime ReadSettingDateTime(string name)
    {
        // The text holds DateTime ticks as written by WriteSetting, so the value is read back
        // without any culture parsing.
        return ReadSettingString(name).ToDateTimeFromLong();
    }

    /// <summary>
    /// Read a Guid setting value with the given name from the local data.
    /// </summary>
    public static Guid ReadSettingGuid(string name)
    {
        return ReadSettingString(name).ToGuid();
    }

    /// <summary>
    /// Read a string setting value with the given name from the local data.
    /// </summary>
    public static string ReadSettingString(string name)
    {
        try
        {
            string filePath = GetFilePath(name);
            // A missing setting returns an empty string rather than null, so the typed readers
            // convert "" to their own defaults.
            if (!File.Exists(filePath))
                return "";

            // The value is trimmed on read, so leading or trailing whitespace is never preserved.
            return File.ReadAllText(filePath, Encoding.UTF8).ToStringTrim();
        }
        catch (Exception err)//DO NOT THROW ERROR!
        {
            WelsaRo.HandleErrorTHREADSAFE("Failed to call ReadSettingString: " + name, err, WelsaRoEnums.WelsaRoToastModeEnum.NoToast, WelsaRoEnums.WelsaRoSubmitToAppCenterModeEnum.SubmitToAppCenterAsError);
            return "";
        }
    }

    #endregion

    #region "PUBLIC PROPERTIES - READ"

    /// <summary>
    /// Gets the date and time when the app was first run, which will always be in UTC. This could be useful to determine trial status.
    /// </summary>
    public static DateTime AppFirstRunDateTimeUTC
    {
        get
        {
            //Return a prior version if it exists
            DateTime dt = ReadSettingDateTime("AppFirstRunDateTimeUTC");
            // MinValue means either no setting or one that could not be read; either way a new
            // first-run time is created.
            if (dt != DateTime.MinValue)
                return dt;

            //Create a new one
            dt = DateTime.UtcNow;
            // If this write fails, the next read creates a new UtcNow, so the first-run time can
            // move forward.
            WriteSetting("AppFirstRunDateTimeUTC", dt);

            //Return the new one
            return dt;
        }
    }

    /// <summary>
    /// Gets the date and time when the usesr last had the app open for a potential app store review prompt.
    /// </summary>
    public static DateTime AppStoreReviewDateTimeUTC
    {
        get { return ReadSettingDateTime("AppStoreReviewDateTimeUTC"); }
        set { WriteSetting("AppStoreReviewDateTimeUTC", value); }
    }

    /// <summary>
    /// Gets if the user has checked the box to "Never show this again", for displaying the app store review dialog.
    /// </summary>
    public static bool NeverShowAppStoreReviewPrompt
    {
        get { return ReadSettingBool("NeverShowAppStoreReviewPrompt"); }
        set { WriteSetting("NeverShowAppStoreReviewPrompt", value); }
    }

    /// <summary>
    /// Sets the push notification registration ID assigned by the device and other related stuff.
    /// </summary>
    public static void SetDevicePushRegistrationID(string mobilePushID, string mobilePushNativeDEBUGID)
    {
        // Both IDs are trimmed and stored as separate settings, and GetDevicePushRegistrationID
        // reads them back.
        WriteSetting("DevicePushRegistrationID", mobilePushID.ToStringTrim());
        WriteSetting("DevicePushRegistrationNativeDEBUGID", mobilePushNativeDEBUGID.ToStringTrim());
    }

    /// <summary>
    /// Gets the push notification registration ID assigned by the server as well as under debug the device push ID.
    /// </summary>
    public static string GetDevicePushRegistrationID(out string mobilePushNativeDEBUGID)
    {
        mobilePushNativeDEBUGID = ReadSettingString("DevicePushRegistrationNativeDEBUGID");
        return ReadSettingString("DevicePushRegistrationID");
    }

    #endregion
}
