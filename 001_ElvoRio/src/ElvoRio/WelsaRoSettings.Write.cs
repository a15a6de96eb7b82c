using System;
using System.IO;
using System.Text;

namespace ElvoRio;

/// <summary>
/// Provides an abstraction to read and write application data.
/// </summary>
public static partial class WelsaRoSettings
{
    #region "PUBLIC METHODS - WRITE"

    /// <summary>
    /// Write a bool setting value with the given name to the local data.
    /// </summary>
    public static bool WriteSetting(string name, bool value)
    {
        // Bools are stored as "1" or "0", which ReadSettingBool reads back.
        return WriteSetting(name, BFConvert.ToInt(value).ToStringInvariant());
    }

    /// <summary>
    /// Write a DateTime setting value with the given name to the local data.
    /// </summary>
    public static bool WriteSetting(string name, DateTime value)
    {
        // Ticks keep DateTimeKind out of the file, so a value round-trips as the same instant only
        // when callers always write UTC.
        return WriteSetting(name, value.Ticks.ToStringInvariant());
    }

    /// <summary>
    /// Write a Guid setting value with the given name to the local data.
    /// </summary>
    public static bool WriteSetting(string name, Guid value)
    {
        return WriteSetting(name, value.ToStringLowerInvariant());
    }

    /// <summary>
    /// Write a string setting value with the given name to the local data.
    /// </summary>
    public static bool WriteSetting(string name, string value)
    {
        try
        {
            // WriteAllText replaces the whole file, so the last writer wins.
            File.WriteAllText(GetFilePath(name), value, Encoding.UTF8);
            return true;
        }
        catch (IOException err)
        {
            // A sharing violation means another write has the file open; it returns false without
            // reporting the error. This relies on the platform's message text.
            if (err.Message.StartsWithOrdinalIgnoreCase("Sharing violation on path"))
            {
                return false;
            }
            //Else another issue so submit all this normally.
            WelsaRo.HandleErrorTHREADSAFE("Failed to call WriteSetting: " + name, err, WelsaRoEnums.WelsaRoToastModeEnum.NoToast, WelsaRoEnums.WelsaRoSubmitToAppCenterModeEnum.SubmitToAppCenterAsError);
            return false;
        }
        catch (Exception err)
        {
            WelsaRo.HandleErrorTHREADSAFE("Failed to call WriteSetting: " + name, err, WelsaRoEnums.WelsaRoToastModeEnum.NoToast, WelsaRoEnums.WelsaRoSubmitToAppCenterModeEnum.SubmitToAppCenterAsError);
            return false;
        }
    }

    #endregion
}
